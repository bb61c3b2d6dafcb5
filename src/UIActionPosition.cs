/*
 * Moves a RectTransform's local position either at once or through a DOTween tween, saving the
 * start position so Revert can put it back.
 */
using DG.Tweening;
using System;
using DRABELIA;
using UnityEngine;
namespace DRABELIA
{
	public class UIActionPosition : UIAction
	{
		public Vector3 pos;

		public bool byAnim = false;

		public float animTime = 1f;

		public Vector3 oriPos = Vector3.zero;

		public UIActionPosition(GameObject go, Vector3 vec, bool anim, float time)
			: base(go)
		{
			pos = vec;
			byAnim = anim;
			animTime = time;
		}

		public override void DoAction(object param, Action call)
		{
			base.DoAction(param, call);
			// Captured on each run, so Revert returns to where the latest run began.
			oriPos = actionGo.GetComponent<RectTransform>().localPosition;
			if (byAnim)
			{
				// EndAction is deferred to the tween's completion, so the callback fires only
				// after animTime seconds.
				actionGo.GetComponent<RectTransform>().DOLocalMove(pos, animTime).OnComplete(EndAction);
			}
			else
			{
				actionGo.GetComponent<RectTransform>().localPosition = pos;
				EndAction();
			}
		}

		public override void SetParam(object param)
		{
			base.SetParam(param);
			pos = (Vector3)param;
		}

		public override void Revert()
		{
			base.Revert();
			actionGo.GetComponent<RectTransform>().localPosition = oriPos;
		}
	}
}
