/*
 * Provides null-tolerant helpers for Unity objects. The destroy calls return early on a null or
 * already destroyed object, and the parent component lookup can also search inactive objects by
 * walking the transform chain upward.
 */
using UnityEngine;

namespace DRABELIA
{
    internal static class Misc
    {
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            GameObject.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            GameObject.DestroyImmediate(obj);
        }

        public static T GetComponentInParent<T>(this Component self, bool includeInactive) where T : Component
        {
            if (!self)
            {
                return null;
            }
            if (!includeInactive)
            {
                return self.GetComponentInParent<T>();
            }

            // include inactive - slow path
            for (var t = self.transform; t; t = t.parent)
            {
                // Each transform from self up to the root is checked whether it is active or not,
                // and the first match is returned; null comes back if none has one.
                var component = t.GetComponent<T>();
                if (component)
                {
                    return component;
                }
            }
            return null;
        }
    }
}
