// Stand-in for Unity's EventTrigger (UnityEngine.EventSystems): per-event callbacks; this stand-in handles BeginDrag, Drag and EndDrag.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
    /// <summary>
    /// Only the three drag types exist, numbered from 0, so their int values differ from Unity's
    /// enum, which lists the pointer types first.
    /// </summary>
    public enum EventTriggerType { BeginDrag, Drag, EndDrag }

    public class EventTrigger : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates;

        public List<Entry> triggers {
            get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
            set { m_Delegates = value; }
        }

        void Execute(EventTriggerType id, BaseEventData eventData) {
            foreach (var entry in triggers.ToArray()) {
                if (entry != null && entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
    }
}
