// Stand-in for Unity's Transform and RectTransform (UnityEngine): local values and the hierarchy only.
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        public virtual Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) {
            if (index < 0 || index >= m_Children.Count) throw new UnityException(name + " has no child " + index);
            return m_Children[index];
        }
        public void SetAsLastSibling() {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        // Finds a descendant by a "a/b" path of names, inactive ones included.
        public Transform Find(string path) {
            var t = this;
            foreach (var part in path.Split('/')) {
                Transform next = null;
                foreach (var c in t.m_Children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// Keeps the local position, rotation and scale as they are, so the world placement
        /// changes. Unity's SetParent(p) keeps the world placement by default and recomputes the
        /// local values.
        /// </summary>
        public void SetParent(Transform p) {
            SetParentNoNotify(p);
            GameObject.Propagate(gameObject);
        }
        internal void SetParentNoNotify(Transform p) {
            for (var a = p; a != null; a = a.m_Parent) if (a == this) return;
            Detach();
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
        }
        internal void Detach() {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = null;
        }

        internal virtual void CopyLocal(Transform src) {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
        }

        // The rect of the parent, or an empty one at the origin.
        internal Rect ParentRect { get { return m_Parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }
    }

    public sealed class RectTransform : Transform {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100, 100);
        internal Vector2 m_AnchoredPosition;

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }

        public Rect rect {
            get {
                var size = m_SizeDelta;
                if (m_Parent is RectTransform p) {
                    var ps = p.rect.size;
                    size += new Vector2(ps.x * (m_AnchorMax.x - m_AnchorMin.x), ps.y * (m_AnchorMax.y - m_AnchorMin.y));
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        // Where the pivot sits in the parent's space when anchoredPosition is zero.
        Vector2 AnchorReference {
            get {
                var pr = ParentRect;
                var a = new Vector2(Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
                return pr.min + new Vector2(pr.size.x * a.x, pr.size.y * a.y);
            }
        }

        public override Vector3 localPosition {
            get { var p = AnchorReference + m_AnchoredPosition; return new Vector3(p.x, p.y, m_LocalPosition.z); }
            set { m_AnchoredPosition = new Vector2(value.x, value.y) - AnchorReference; m_LocalPosition = new Vector3(0, 0, value.z); }
        }

        public Vector2 offsetMin {
            get { return m_AnchoredPosition - new Vector2(m_SizeDelta.x * m_Pivot.x, m_SizeDelta.y * m_Pivot.y); }
            set {
                var d = value - offsetMin;
                m_SizeDelta -= d;
                m_AnchoredPosition += new Vector2(d.x * (1 - m_Pivot.x), d.y * (1 - m_Pivot.y));
            }
        }
        public Vector2 offsetMax {
            get { return m_AnchoredPosition + new Vector2(m_SizeDelta.x * (1 - m_Pivot.x), m_SizeDelta.y * (1 - m_Pivot.y)); }
            set {
                var d = value - offsetMax;
                m_SizeDelta += d;
                m_AnchoredPosition += new Vector2(d.x * m_Pivot.x, d.y * m_Pivot.y);
            }
        }

        internal override void CopyLocal(Transform src) {
            base.CopyLocal(src);
            if (!(src is RectTransform r)) return;
            m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_Pivot = r.m_Pivot;
            m_SizeDelta = r.m_SizeDelta; m_AnchoredPosition = r.m_AnchoredPosition;
        }
    }

    public class UnityException : System.Exception {
        public UnityException(string message) : base(message) { }
    }
}
