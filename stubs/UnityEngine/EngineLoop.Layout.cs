// Stand-in for Unity's UI layout rebuild (UnityEngine): the pass over layout groups, content size
// fitters and scroll rects, at the end of each frame (and, for groups and fitters, at its start).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine {
    public static partial class EngineLoop {
        // Children before parents, so a parent's group sees its children's fitted sizes; on one object
        // the fitter sizes it before its group places the children. A content whose LoopScrollRect has
        // live cells is left to it. Then each LoopScrollRect moves and recycles its cells, and last each
        // scroll rect reports a moved content (so a move made by this pass is reported this frame).
        // At the start of a frame only the groups and fitters run, laying out what changed between frames.
        static partial void StepLayout(bool endOfFrame) {
            var layouts = new List<RectTransform>();
            var scrolls = new List<ScrollRect>();
            foreach (var root in Roots) CollectLayout(root.transform, layouts, scrolls);
            var owned = new HashSet<RectTransform>();
            foreach (var s in scrolls) if (s.OwnsContentLayout && s.content != null) owned.Add(s.content);
            foreach (var rt in layouts) {
                if (rt == null || owned.Contains(rt) || !rt.gameObject.activeInHierarchy) continue;
                var group = Enabled<LayoutGroup>(rt);
                var fitter = Enabled<ContentSizeFitter>(rt);
                if (fitter != null) fitter.Fit(group);
                if (group != null) group.PlaceChildren();
            }
            if (!endOfFrame) return;
            foreach (var s in scrolls) if (s != null && s.isActiveAndEnabled) s.StepCells();
            foreach (var s in scrolls) if (s != null && s.isActiveAndEnabled) s.CheckMoved();
        }

        static T Enabled<T>(Component c) where T : Behaviour {
            foreach (var b in c.GetComponents<T>()) if (b.enabled) return b;
            return null;
        }

        // Active objects only: scroll rects top-down, layout objects children first.
        static void CollectLayout(Transform t, List<RectTransform> layouts, List<ScrollRect> scrolls) {
            if (!t.gameObject.activeSelf) return;
            foreach (var s in t.gameObject.GetComponents<ScrollRect>()) if (s.enabled) scrolls.Add(s);
            foreach (var child in t.m_Children.ToArray()) CollectLayout(child, layouts, scrolls);
            if (t is RectTransform rt && (Enabled<LayoutGroup>(rt) != null || Enabled<ContentSizeFitter>(rt) != null)) layouts.Add(rt);
        }
    }
}
