// Stand-in for Unity's ExecuteEvents (UnityEngine.EventSystems): sends an event to the handlers on an object or up its hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    public static class ExecuteEvents {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(Pointer(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(Pointer(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(Pointer(d));
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(Pointer(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(Pointer(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(Pointer(d));

        static PointerEventData Pointer(BaseEventData data) {
            if (data is PointerEventData p) return p;
            throw new ArgumentException("a pointer event needs PointerEventData, not " + (data == null ? "null" : data.GetType().Name));
        }

        // The components of that one object that handle T and may receive it (a Behaviour only when active and enabled).
        static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler {
            var list = new List<T>();
            if (target == null || !target.activeInHierarchy) return list;
            foreach (var c in target.m_Components) {
                if (c.m_Destroyed || !(c is T h)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                list.Add(h);
            }
            return list;
        }

        // Runs the functor on every handler of the target itself; an exception in one is logged and the rest still run.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers) {
                try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        // Executes on the first object, from root upwards, that handles T, and returns it (null when none does).
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler {
            var go = GetEventHandler<T>(root);
            if (go != null) Execute(go, eventData, callbackFunction);
            return go;
        }

        static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }

        // The first object, from root upwards, that handles T, without executing anything.
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler {
            if (root == null) return null;
            for (var t = root.transform; t != null; t = t.m_Parent) {
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            }
            return null;
        }
    }
}
