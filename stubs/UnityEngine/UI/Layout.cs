// Stand-in for Unity's UI layout (UnityEngine.UI): LayoutGroup, GridLayoutGroup, VerticalLayoutGroup and
// ContentSizeFitter, applied by EngineLoop's layout pass at the start and end of each frame.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    // The layout pass runs every frame here, so a layout marked for rebuild has nothing more to do.
    public static class LayoutRebuilder {
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

        internal RectTransform Rect { get { return transform as RectTransform; } }

        // The active children with a RectTransform, in sibling order.
        internal List<RectTransform> Children() {
            var list = new List<RectTransform>();
            foreach (var c in transform.m_Children) if (c is RectTransform r && c.gameObject.activeSelf) list.Add(r);
            return list;
        }

        // Puts a child's top-left corner at (left, -top) from the group's top-left, at the given size.
        internal static void PlaceTopLeft(RectTransform child, float left, float top, Vector2 size) {
            child.anchorMin = child.anchorMax = new Vector2(0, 1);
            child.sizeDelta = size;
            child.anchoredPosition = new Vector2(left + child.pivot.x * size.x, -top - (1 - child.pivot.y) * size.y);
        }

        internal abstract void PlaceChildren();
        // What the group needs to hold its children: padding included.
        internal abstract Vector2 NeededSize();

        internal RectOffset Pad { get { return m_Padding ?? new RectOffset(); } }
    }

    // Places its active children in cells of cellSize from the top left, row by row.
    public class GridLayoutGroup : LayoutGroup {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] Vector2 m_Spacing;
        [SerializeField] Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }

        // Columns: the constraint's count, ceil(n / rows) for fixed rows, else as many as fit the width.
        int Columns(int n) {
            if (m_Constraint == Constraint.FixedColumnCount) return m_ConstraintCount;
            if (m_Constraint == Constraint.FixedRowCount) return Mathf.CeilToInt(n / (float)m_ConstraintCount);
            float step = m_CellSize.x + m_Spacing.x;
            float width = Rect.rect.width - Pad.horizontal;
            int fit = step > 0 ? Mathf.FloorToInt((width + m_Spacing.x) / step + 0.001f) : n;
            return Mathf.Max(1, Mathf.Min(fit, n));
        }

        internal override void PlaceChildren() {
            var children = Children();
            int cols = Mathf.Max(1, Columns(children.Count));
            for (int i = 0; i < children.Count; i++) {
                int col = i % cols, row = i / cols;
                PlaceTopLeft(children[i], Pad.left + col * (m_CellSize.x + m_Spacing.x), Pad.top + row * (m_CellSize.y + m_Spacing.y), m_CellSize);
            }
        }

        // Fixed columns need that many columns and fixed rows that many rows, however few the children.
        internal override Vector2 NeededSize() {
            int n = Children().Count;
            int cols = n == 0 && m_Constraint != Constraint.FixedColumnCount ? 0 : Columns(n);
            int rows = m_Constraint == Constraint.FixedRowCount ? m_ConstraintCount : cols > 0 ? Mathf.CeilToInt(n / (float)cols) : 0;
            return new Vector2(Pad.horizontal + Span(cols, m_CellSize.x, m_Spacing.x), Pad.vertical + Span(rows, m_CellSize.y, m_Spacing.y));
        }

        static float Span(int count, float cell, float spacing) { return count > 0 ? count * cell + (count - 1) * spacing : 0; }
    }

    // Stacks its active children from the top: each keeps its size, gets anchors (0,1)-(0,1) and its
    // top-left corner at padding.left, below the one before it and spacing.
    public class VerticalLayoutGroup : LayoutGroup {
        [SerializeField] float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        internal override void PlaceChildren() {
            float y = Pad.top;
            foreach (var child in Children()) {
                var size = child.rect.size;
                PlaceTopLeft(child, Pad.left, y, size);
                y += size.y + m_Spacing;
            }
        }

        // The widest child across, the children and the spacing between them down.
        internal override Vector2 NeededSize() {
            var children = Children();
            float width = 0, height = 0;
            foreach (var child in children) {
                var size = child.rect.size;
                width = Mathf.Max(width, size.x);
                height += size.y;
            }
            if (children.Count > 1) height += (children.Count - 1) * m_Spacing;
            return new Vector2(Pad.horizontal + width, Pad.vertical + height);
        }
    }

    // PreferredSize sizes that axis to what the layout group on the same object needs; Unconstrained
    // leaves the size as it is, and so does a fitter without a layout group.
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour {
        public enum FitMode { Unconstrained, PreferredSize }

        [SerializeField] FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }

        // Sets the size through sizeDelta: on a stretched axis, the needed size less the parent's span.
        internal void Fit(LayoutGroup group) {
            var rt = transform as RectTransform;
            if (group == null || rt == null) return;
            var need = group.NeededSize();
            var parentSize = rt.ParentRect.size;
            var size = rt.sizeDelta;
            if (m_HorizontalFit == FitMode.PreferredSize) size.x = need.x - parentSize.x * (rt.anchorMax.x - rt.anchorMin.x);
            if (m_VerticalFit == FitMode.PreferredSize) size.y = need.y - parentSize.y * (rt.anchorMax.y - rt.anchorMin.y);
            rt.sizeDelta = size;
        }
    }
}
