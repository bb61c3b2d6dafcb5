/*
 * Restricts pointer dragging: the standard drag processing runs only when the dragged object has a
 * ScrollRect, LoopScrollRect or UEDragHandler component, and other drags are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRABELIA
{
    public class CustomInputModule : StandaloneInputModule
    {
        protected override void ProcessDrag(PointerEventData pointerEvent)
        {
            if (pointerEvent.pointerDrag != null && (pointerEvent.pointerDrag.GetComponent<ScrollRect>() != null || pointerEvent.pointerDrag.GetComponent<LoopScrollRect>() != null || pointerEvent.pointerDrag.GetComponent<UEDragHandler>()))
            {
                base.ProcessDrag(pointerEvent);
            }
        }
    }
}
