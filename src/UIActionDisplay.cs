/*
 * Sets a GameObject active or inactive and completes at once; DoAction saves the prior activeSelf
 * so Revert can restore it.
 */
using System;
using DRABELIA;
using UnityEngine;
namespace DRABELIA
{
	public class UIActionDisplay : UIAction
	{
		public bool isShow;

		private bool oriIsShow;

		public UIActionDisplay(GameObject go, bool show)
			: base(go)
		{
			isShow = show;
		}

		public override void DoAction(object param, Action call)
		{
			base.DoAction(param, call);
			oriIsShow = actionGo.activeSelf;
			actionGo.SetActive(isShow);
			EndAction();
		}

		public override void SetParam(object param)
		{
			base.SetParam(param);
			// The cast throws unless the parameter is a bool.
			isShow = (bool)param;
		}

		public override void Revert()
		{
			actionGo.SetActive(oriIsShow);
		}
	}
}
