/*
 * Sets or clears the isGray flag on a UEElement and completes at once, saving the earlier flag so
 * Revert can restore it.
 */
using System;
using DRABELIA;
using UnityEngine;

namespace DRABELIA
{
    public class UIActionSetGray : UIAction
    {
        public bool isGray;
        private bool oriIsGray = false;
        public UIActionSetGray(GameObject go,bool isGray):base(go)
        {
            this.isGray = isGray;
        }
        public override void DoAction(object param, Action call)
        {
            base.DoAction(param, call);
            // Without a UEElement nothing changes and oriIsGray keeps its previous value, false at
            // first, yet EndAction still runs so the sequence continues.
            if (actionGo.GetComponent<UEElement>() != null)
            {
                oriIsGray = actionGo.GetComponent<UEElement>().isGray;
                actionGo.GetComponent<UEElement>().isGray = isGray;
            }
            Debug.Log("置灰控制播放" + isGray);
            EndAction();
        }
        public override void SetParam(object param)
        {
            base.SetParam(param);
            // The cast throws unless the parameter is a bool.
            this.isGray = (bool)param;
        }

        public override void Revert()
        {
            base.Revert();
            if (actionGo.GetComponent<UEElement>() != null)
            {
                actionGo.GetComponent<UEElement>().isGray = oriIsGray;
            }
        }
    }
}
