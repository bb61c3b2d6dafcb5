/*
 * Turns EventSystem pointer down and up events into two UnityEvents that listeners can subscribe
 * to, and both handlers are virtual so subclasses can extend them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace DRABELIA
{
    public class UEPointerHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public UnityEvent downEvent = new UnityEvent();
        public UnityEvent upEvent = new UnityEvent();

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            downEvent.Invoke();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            upEvent.Invoke();
        }
    }
}
