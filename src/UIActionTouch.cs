/*
 * Sets the isTouch flag on a UEElement and completes at once, saving the earlier flag so Revert
 * can restore it; unlike UIActionSetGray it has no SetParam override.
 */
using System;
using DRABELIA;
using UnityEngine;

namespace DRABELIA
{
    public class UIActionTouch : UIAction
    {
        public bool isTouch;
        private bool oriIsTouch;
        public UIActionTouch(GameObject go,bool touch):base(go)
        {
            isTouch = touch;
        }
        public override void DoAction(object param, Action call)
        {
            base.DoAction(param, call);
            // With no UEElement nothing changes but EndAction still runs; oriIsTouch then keeps
            // its previous value.
            if (actionGo.GetComponent<UEElement>() != null)
            {
                oriIsTouch = actionGo.GetComponent<UEElement>().isTouch;
                actionGo.GetComponent<UEElement>().isTouch = isTouch;
            }
            EndAction();
        }

        public override void Revert()
        {
            base.Revert();
            if (actionGo.GetComponent<UEElement>() != null)
            {
                actionGo.GetComponent<UEElement>().isTouch = oriIsTouch;
            }
        }
    }
}
