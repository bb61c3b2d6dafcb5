/*
 * Activates a GameObject, plays its ParticleSystem when it has one, and completes at once; the
 * prior active state is saved so Revert can restore it.
 */
using System;
using DRABELIA;
using UnityEngine;
namespace DRABELIA
{
	public class UIActionPlayEffect : UIAction
	{
		public string effectID;

		public bool oriActive;

		public UIActionPlayEffect(GameObject go)
			: base(go)
		{
		}

		public override void DoAction(object param, Action call)
		{
			base.DoAction(param, call);
			oriActive = actionGo.activeSelf;
			actionGo.SetActive(value: true);
			if (actionGo.HasComponent<ParticleSystem>(out ParticleSystem component))
			{
				component.Play();
			}
			EndAction();
		}

		public override void Revert()
		{
			base.Revert();
			actionGo.SetActive(oriActive);
		}
	}
}
