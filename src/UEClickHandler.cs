/*
 * Passes pointer click, down and up on to UnityEvents and runs long-press actions while a press
 * lasts. OnPointerDown records the press start in unscaled time and clears every fired count;
 * Update then compares the time held with each action's interval and fires it when the next
 * multiple is reached. OnPointerUp stops the firing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRABELIA {
    /// <summary>
    /// Relays click, pointer down and pointer up to events, and runs long-press actions while the
    /// pointer is held: each fires once the press has lasted its interval, then every interval
    /// unless it is a once action.
    /// </summary>
    public class UEClickHandler : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
        public UnityEvent onClick = new UnityEvent();
        public UnityEvent<BaseEventData> clickEvent = new UnityEvent<BaseEventData>();
        public UnityEvent<BaseEventData> downEvent = new UnityEvent<BaseEventData>();
        public UnityEvent<BaseEventData> upEvent = new UnityEvent<BaseEventData>();

        private class LongPress {
            public UnityAction action;
            public float intervalTime;
            public bool isOnceAction;
            /// <summary>
            /// Number of times the action has fired during the current press; OnPointerDown clears
            /// it.
            /// </summary>
            public int fired;
        }

        private readonly List<LongPress> longPressList = new List<LongPress>();
        private bool pressed = false;
        /// <summary>
        /// Unscaled time, so a paused or slowed Time.timeScale does not stretch a long press.
        /// </summary>
        private float pressStart;

        public void AddLongPressAction(UnityAction action, float intervalTime, bool isOnceAction) {
            longPressList.Add(new LongPress { action = action, intervalTime = intervalTime, isOnceAction = isOnceAction });
        }

        public void RemoveLongPressAction(UnityAction action) {
            longPressList.RemoveAll(a => a.action == action);
        }

        public void OnPointerClick(PointerEventData eventData) {
            onClick.Invoke();
            clickEvent.Invoke(eventData);
        }

        public void OnPointerDown(PointerEventData eventData) {
            downEvent.Invoke(eventData);
            pressed = true;
            pressStart = Time.unscaledTime;
            foreach (var a in longPressList) a.fired = 0;
        }

        public void OnPointerUp(PointerEventData eventData) {
            upEvent.Invoke(eventData);
            pressed = false;
        }

        void Update() {
            if (!pressed) return;
            float held = Time.unscaledTime - pressStart;
            // Iterating over a copy lets an action add or remove long-press actions while the loop
            // runs.
            foreach (var a in longPressList.ToArray()) {
                if (a.fired > 0 && a.isOnceAction) continue;
                // Each action fires at most once per frame. With interval 0.5 and 1.2 s held, the
                // first check fires at 0.5, the second at 1.0, and the third waits for 1.5. An
                // interval of 0 or less fires once per press, on the first Update.
                if (a.intervalTime > 0f ? held >= a.intervalTime * (a.fired + 1) : a.fired == 0) {
                    a.fired++;
                    a.action.Invoke();
                }
            }
        }
    }
}
