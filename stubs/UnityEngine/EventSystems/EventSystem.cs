// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): the current system, the selection, raycasts against Graphics, and the input module's frame.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
    public class EventSystem : UIBehaviour {
        // Enabled systems in the order they were enabled; the first is current.
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[0] : null; } }

        GameObject m_CurrentSelected;

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        public void SetSelectedGameObject(GameObject selected) { m_CurrentSelected = selected; }

        protected override void OnEnable() {
            base.OnEnable();
            if (!s_Systems.Contains(this)) s_Systems.Add(this);
        }

        protected override void OnDisable() {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        internal static void ResetAll() { s_Systems.Clear(); }

        // The current system runs the first enabled input module on its object.
        protected virtual void Update() {
            if (current != this) return;
            foreach (var module in GetComponents<BaseInputModule>()) {
                if (module.isActiveAndEnabled) { module.Process(); break; }
            }
        }

        // Every active, enabled Graphic with raycastTarget, under a Canvas that raycasts, whose screen rect (less
        // its raycastPadding) holds the position, nearest first: higher canvas sortingOrder first, then later in
        // drawing order first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
            raycastResults.Clear();
            var hits = new List<(int order, int draw, Graphic graphic)>();
            int draw = 0;
            foreach (var root in EngineLoop.Roots) Collect(root.transform, eventData.position, hits, ref draw);
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : b.draw.CompareTo(a.draw));
            foreach (var h in hits) raycastResults.Add(new RaycastResult { gameObject = h.graphic.gameObject });
        }

        // Depth-first, pre-order: the drawing order.
        static void Collect(Transform t, Vector2 position, List<(int, int, Graphic)> hits, ref int draw) {
            var go = t.gameObject;
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.m_Components) {
                if (!(c is Graphic g) || c.m_Destroyed) continue;
                int index = draw++;
                if (!g.isActiveAndEnabled || !g.raycastTarget || !Raycasts(t) || !(t is RectTransform rt)) continue;
                if (ScreenSpace.Of(rt, g.raycastPadding).Contains(position)) hits.Add((SortingOrder(t), index, g));
            }
            foreach (var child in t.m_Children.ToArray()) Collect(child, position, hits, ref draw);
        }

        // Each Canvas raycasts only its own Graphics, those it is the nearest enabled Canvas of, and only through
        // an enabled GraphicRaycaster on it.
        static bool Raycasts(Transform t) {
            for (; t != null; t = t.m_Parent) {
                var canvas = t.gameObject.GetComponent<Canvas>();
                if (canvas == null || !canvas.enabled) continue;
                var raycaster = t.gameObject.GetComponent<GraphicRaycaster>();
                return raycaster != null && raycaster.enabled;
            }
            return false;
        }

        // The sortingOrder of the nearest Canvas that overrides sorting or is a root; 0 without one.
        static int SortingOrder(Transform t) {
            for (; t != null; t = t.m_Parent) {
                var canvas = t.gameObject.GetComponent<Canvas>();
                if (canvas != null && (canvas.overrideSorting || canvas.isRootCanvas)) return canvas.sortingOrder;
            }
            return 0;
        }
    }
}
