// Stand-in for Unity's event system (UnityEngine.EventSystems): where a RectTransform sits on screen, for raycasts.
namespace UnityEngine.EventSystems {
    // Screen space is the root canvas's space: a root sits at its anchoredPosition (a plain Transform at its
    // localPosition); a child's pivot is its parent's pivot plus its localPosition scaled by the parent's
    // accumulated localScale. Rotation and z are ignored.
    internal static class ScreenSpace {
        // The accumulated localScale (x, y) of t and all its parents.
        internal static Vector2 Scale(Transform t) {
            var s = new Vector2(1, 1);
            for (; t != null; t = t.m_Parent) s = new Vector2(s.x * t.m_LocalScale.x, s.y * t.m_LocalScale.y);
            return s;
        }

        // Where t's pivot sits on screen.
        internal static Vector2 Pivot(Transform t) {
            if (t.m_Parent == null) return t is RectTransform r ? r.anchoredPosition : (Vector2)t.localPosition;
            var s = Scale(t.m_Parent);
            var lp = t.localPosition;
            return Pivot(t.m_Parent) + new Vector2(lp.x * s.x, lp.y * s.y);
        }

        // rt.rect on screen: around the pivot, scaled by the accumulated scale including rt's own, and shrunk
        // first, in rt's own units, by a padding (x = left, y = bottom, z = right, w = top; a negative padding
        // grows it), so that a padding keeps its meaning when rt is scaled.
        internal static Rect Of(RectTransform rt, Vector4 padding) {
            var p = Pivot(rt);
            var s = Scale(rt);
            var r = rt.rect;
            float lx0 = r.xMin + padding.x, lx1 = Mathf.Max(lx0, r.xMax - padding.z);
            float ly0 = r.yMin + padding.y, ly1 = Mathf.Max(ly0, r.yMax - padding.w);
            float x0 = p.x + lx0 * s.x, x1 = p.x + lx1 * s.x;
            float y0 = p.y + ly0 * s.y, y1 = p.y + ly1 * s.y;
            if (x1 < x0) { var t = x0; x0 = x1; x1 = t; }
            if (y1 < y0) { var t = y0; y0 = y1; y1 = t; }
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }
    }
}
