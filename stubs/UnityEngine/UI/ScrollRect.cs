// Stand-in for Unity's ScrollRect (UnityEngine.UI): dragging moves the content; onValueChanged reports a
// move at the end of the frame. No inertia, no elasticity, no scroll bars.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        RectTransform m_SeenContent;   // the content whose position was last seen by the layout pass
        Vector2 m_SeenPosition;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // The viewport, else this object's own rect.
        internal RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        // Moves the content by the pointer's delta on the enabled axes.
        public virtual void OnDrag(PointerEventData eventData) {
            if (!isActiveAndEnabled || m_Content == null) return;
            var d = eventData.delta;
            m_Content.anchoredPosition += new Vector2(m_Horizontal ? d.x : 0, m_Vertical ? d.y : 0);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }

        // Whether the layout pass leaves the content's layout group and fitter to this scroll rect.
        internal virtual bool OwnsContentLayout { get { return false; } }

        // The layout pass's turn for a scroll rect that lays out its own cells.
        internal virtual void StepCells() { }

        // The layout pass: onValueChanged when the content moved since the pass before. The first
        // look at a content only notes where it is.
        internal void CheckMoved() {
            if (m_Content == null) { m_SeenContent = null; return; }
            var pos = m_Content.anchoredPosition;
            if (m_SeenContent != m_Content) { m_SeenContent = m_Content; m_SeenPosition = pos; return; }
            if (pos == m_SeenPosition) return;
            m_SeenPosition = pos;
            m_OnValueChanged.Invoke(NormalizedPosition());
        }

        // 0..1 on each axis: x 0 with the content's left edge at the viewport's, y 1 with its top edge at
        // the viewport's top. An axis where the content doesn't overflow reads 0.
        Vector2 NormalizedPosition() {
            var view = ViewRect;
            if (view == null) return Vector2.zero;
            var cmin = SpaceOf(m_Content, view) + m_Content.rect.min;
            var vr = view.rect;
            var hidden = m_Content.rect.size - vr.size;
            float x = hidden.x > 0 ? Mathf.Clamp01((vr.xMin - cmin.x) / hidden.x) : 0;
            float y = hidden.y > 0 ? Mathf.Clamp01((vr.yMin - cmin.y) / hidden.y) : 0;
            return new Vector2(x, y);
        }

        // Where rt's origin sits in view's space, by local positions only (no scale or rotation).
        internal static Vector2 SpaceOf(RectTransform rt, RectTransform view) {
            return Origin(rt) - Origin(view);
        }
        static Vector2 Origin(Transform t) {
            var p = Vector2.zero;
            for (; t != null; t = t.parent) p += (Vector2)t.localPosition;
            return p;
        }
    }
}
