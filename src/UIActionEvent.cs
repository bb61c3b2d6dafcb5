/*
 * Logs a message and completes at once; it changes no state, so Revert has nothing to undo.
 */
using DRABELIA;
using UnityEngine;
namespace DRABELIA
{
	public class UIActionEvent : UIAction
	{
		public override void DoAction(object param, System.Action call)
		{
			Debug.Log("UIActionDataEvent");
			base.DoAction(param, call);
			EndAction();
		}

		public override void Revert()
		{
			base.Revert();
		}
	}
}
