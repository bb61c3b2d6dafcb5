// Stand-in for Unity's input modules (UnityEngine.EventSystems): BaseInputModule and StandaloneInputModule, mouse button 0 only.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : UIBehaviour {
        public abstract void Process();
    }

    public class StandaloneInputModule : BaseInputModule {
        PointerEventData m_Pointer;
        bool m_Pressed;
        int m_LastFrame = -1;
        readonly List<RaycastResult> m_Hits = new List<RaycastResult>();

        // Reads mouse button 0 and the mouse position once per frame.
        public override void Process() {
            if (m_LastFrame == Time.frameCount) return;
            m_LastFrame = Time.frameCount;
            var system = EventSystem.current;
            if (system == null) return;
            if (m_Pointer == null) m_Pointer = new PointerEventData(system);
            Vector2 position = Input.mousePosition;

            if (Input.GetMouseButtonDown(0)) Press(system, position);
            else if (m_Pressed && Input.GetMouseButton(0)) {
                // Any movement starts the drag here; Unity's module waits until the pointer has
                // moved past the event system's pixel drag threshold.
                if (position != m_Pointer.position) {
                    m_Pointer.delta = position - m_Pointer.position;
                    m_Pointer.position = position;
                    Raycast(system);
                    ProcessDrag(m_Pointer);
                }
            } else if (m_Pressed && !Input.GetMouseButton(0)) Release(system, position);
        }

        void Raycast(EventSystem system) {
            system.RaycastAll(m_Pointer, m_Hits);
            m_Pointer.pointerCurrentRaycast = m_Hits.Count > 0 ? m_Hits[0] : new RaycastResult();
        }

        void Press(EventSystem system, Vector2 position) {
            var p = m_Pointer;
            m_Pressed = true;
            p.position = position;
            p.delta = Vector2.zero;
            p.dragging = false;
            Raycast(system);
            var hit = p.pointerCurrentRaycast.gameObject;
            p.eligibleForClick = true;
            // A press on another selectable than the selected one clears the selection; a Selectable selects itself on its pointer-down.
            var selectable = hit == null ? null : hit.GetComponentInParent<UnityEngine.UI.Selectable>();
            if ((selectable != null ? selectable.gameObject : null) != system.currentSelectedGameObject) system.SetSelectedGameObject(null);
            var press = ExecuteEvents.ExecuteHierarchy(hit, p, ExecuteEvents.pointerDownHandler);
            if (press == null) press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            p.pointerPress = press;
            // No InitializePotentialDrag event is sent to this drag handler, unlike Unity's
            // module, and no pointer enter or exit events are sent at all.
            p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
        }

        void Release(EventSystem system, Vector2 position) {
            var p = m_Pointer;
            m_Pressed = false;
            p.delta = position - p.position;
            p.position = position;
            Raycast(system);
            ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(p.pointerCurrentRaycast.gameObject);
            if (p.pointerPress != null && p.pointerPress == clickHandler && p.eligibleForClick)
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
            // No drop event goes to the object under the pointer before EndDrag here, unlike
            // Unity's module.
            if (p.dragging && p.pointerDrag != null) ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
            p.eligibleForClick = false;
            p.pointerPress = null;
            p.pointerDrag = null;
            p.dragging = false;
        }

        // Called when the held pointer moved: begins the drag on the first call of a press, then drags. A drag that
        // begins on another object than the pressed one ends the press there (pointer up, no click).
        protected virtual void ProcessDrag(PointerEventData pointerEvent) {
            if (pointerEvent.pointerDrag == null) return;
            if (!pointerEvent.dragging) {
                ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.beginDragHandler);
                pointerEvent.dragging = true;
                if (pointerEvent.pointerPress != null && pointerEvent.pointerPress != pointerEvent.pointerDrag) {
                    ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                    pointerEvent.eligibleForClick = false;
                    pointerEvent.pointerPress = null;
                }
            }
            ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.dragHandler);
        }
    }
}
