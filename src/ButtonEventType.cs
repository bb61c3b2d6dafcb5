/*
 * Names the pointer interactions a button can respond to: click, long press, press, release and
 * the three drag phases.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRABELIA
{
    public enum ButtonEventType
    {
        ClickAction,
        LongPressAction,
        PointerDownAction,
        PointerUpAction,
        BeginDragAction,
        DragAction,
        EndDragAction,
    }
}
