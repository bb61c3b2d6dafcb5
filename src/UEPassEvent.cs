using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DRABELIA
{
    [AddComponentMenu("UE/UEPassEvent")]
    public class UEPassEvent : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public bool passAll = false;//穿透所有的事件
        public void OnPointerDown(PointerEventData eventData)
        {
            PassEvent(eventData, ExecuteEvents.pointerDownHandler);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            PassEvent(eventData, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>
        /// A click is passed on as a click, and as a submit to a handler that takes no click (a
        /// Button takes both and would answer twice), to the object below.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            //执行穿透点击
            PassEvent<ISubmitHandler>(eventData, (handler, data) =>
            {
                if (!(handler is IPointerClickHandler))
                    handler.OnSubmit(data);
            });
            PassEvent(eventData, ExecuteEvents.pointerClickHandler);

        }
        /// <summary>
        /// 传递事件,可传递到任何支持事件的脚本中。
        /// <para>Param1：PointerEventData：事件</para>
        /// <para>Param2：执行的委托事件</para>
        /// </summary>
        public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
        {
            // RaycastAll returns hits nearest first. The object that received the event is
            // skipped.
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, results);
            var current = data.pointerCurrentRaycast.gameObject;
            for (int i = 0; i < results.Count; i++)
            {
                if (current != results[i].gameObject)
                {
                    // Execute runs handlers only on that exact object, not its parents. Unless
                    // passAll is set, only the first other hit gets a try, even if it has no
                    // matching handler.
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    if (!passAll)
                    {
                        break;
                    }
                }
            }
        }
    }
}
