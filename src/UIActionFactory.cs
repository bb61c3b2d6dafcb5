/*
 * Turns a UIActionData into a runnable UIAction by switching on actionType and passing the fields
 * that type uses to its constructor; play-animation actions get the full set of tween settings
 * copied across.
 */
using DRABELIA;
using UnityEngine;
namespace DRABELIA
{
	public class UIActionFactory
	{
		public static UIAction CreateUIAction(UIActionData data)
		{
			// Stays null when the type has no case or when a GameObject-based type has no go, so
			// callers must check the result.
			UIAction result = null;
			switch (data.actionType)
			{
			case UIActionType.Display:
				if (data.go != null)
				{
					result = new UIActionDisplay(data.go, data.isShow);
				}
				break;
			case UIActionType.Position:
				if (data.go != null)
				{
					result = new UIActionPosition(data.go, data.posValue, data.byAnim, data.animTime);
				}
				break;
	        case UIActionType.SetGray:
	            if (data.go != null)
	            {
	                result = new UIActionSetGray(data.go, data.isGray);
	            }
	            break;
	        // PlayAudio and Event need no GameObject, so they are built even when go is null.
	        case UIActionType.PlayAudio:
	            result = new UIActionPlayAudio()
	            {
	                audioId = data.audioId
	            };
	            break;
			case UIActionType.PlayEffect:
				if (data.go != null)
				{
					result = new UIActionPlayEffect(data.go);
				}
				break;
			case UIActionType.PlayAnimation:
				if (data.go != null)
				{
					// The constructor takes only the GameObject; every tween setting is copied
					// afterwards.
					UIActionPlayAnimation uIActionPlayAnimation = new UIActionPlayAnimation(data.go);
					SetAnimationData(uIActionPlayAnimation, data);
					result = uIActionPlayAnimation;
				}
				break;
	        case UIActionType.Touch:
	            if(data.go != null)
	            {
	                result = new UIActionTouch(data.go, data.isTouch);
	            }
	            break;
			case UIActionType.Event:
				result = new UIActionEvent();
				break;
			}
			return result;
		}

		/// <summary>
		/// Copies each tween field one to one, so a field added to both classes must also be added
		/// here or the action keeps its default.
		/// </summary>
		private static void SetAnimationData(UIActionPlayAnimation action, UIActionData data)
		{
			//动画相关
			action.animationType = data.animationType;
			action.delay = data.delay;
			action.duration = data.duration;
			action.easeType = data.easeType;
			// easeCurve must be non-null here or this line throws; a new UIActionData starts with
			// one.
			action.easeCurve = data.easeCurve.AnimCurve;
			action.loopType = data.loopType;
			action.loops = data.loops;
			action.id = data.id;
			action.isRelative = data.isRelative;
			action.isFrom = data.isFrom;
			action.isIndependentUpdate = data.isIndependentUpdate;
			action.useTargetAsV3 = data.useTargetAsV3;
			action.customBeginValue = data.customBeginValue;
			action.moveType = data.moveType;
			action.xFloat = data.xFloat;
			action.yFloat = data.yFloat;
			// The data field is spelled beginValudeFloat, so the two names differ only on this
			// line.
			action.beginValueFloat = data.beginValudeFloat;
			action.endValueFloat = data.endValueFloat;
			action.beginValueV3 = data.beginValueV3;
			action.endValueV3 = data.endValueV3;
			action.endValueV2 = data.endValueV2;
			action.beginValueColor = data.beginValueColor;
			action.endValueColor = data.endValueColor;
			action.endValueString = data.endValueString;
			action.endValueRect = data.endValueRect;
			// endValueTransform is not serialized on the data, so this is null unless it was set
			// at runtime.
			action.endValueTransform = data.endValueTransform;
			action.optionalBool0 = data.optionalBool0;
			action.optionalBool1 = data.optionalBool1;
			action.optionalFloat0 = data.optionalFloat0;
			action.optionalInt0 = data.optionalInt0;
			action.optionalRotationMode = data.optionalRotationMode;
			action.optionalScrambleMode = data.optionalScrambleMode;
			action.optionalShakeRandomnessMode = data.optionalShakeRandomnessMode;
			action.optionalString = data.optionalString;
		}
	}
}
