/*
 * Base for one step of a UI sequence: an override of DoAction calls the base to store the
 * completion callback, applies its change, then calls EndAction to fire that callback, and Revert
 * undoes the change.
 */
using System;
using UnityEngine;

namespace DRABELIA
{
    public class UIAction
    {
        public object openParam;
        public UIActionType actionType;
        protected GameObject actionGo;
        //完成回调
        protected Action doneCallBack;

        public UIAction()
        {

        }
        public UIAction(GameObject go)
        {
            actionGo = go;
        }
        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="param"></param>
        public virtual void SetParam(object param)
        {
            openParam = param;
        }
        /// <summary>
        /// 执行动作
        /// </summary>
        /// <param name="call"></param>
        public virtual void DoAction(object param,Action call)
        {
            // Overrides must run this before EndAction, or EndAction finds no callback and the
            // caller is never told the step finished.
            doneCallBack = call;
        }
        /// <summary>
        /// 动作结束
        /// </summary>
        public virtual void EndAction()
        {
            if (doneCallBack != null)
                doneCallBack();
        }
        public void DoAction(Action call)
        {
            // Passes whatever SetParam stored last, which is null if SetParam was never called.
            DoAction(openParam, call);
        }
        public virtual void Reset()
        {
        }
        /// <summary>
        /// 还原动作
        /// </summary>
        public virtual void Revert()
        {

        }
    }
}
