/*
 * Serializable description of one UI action; UIActionFactory switches on actionType and uses only
 * the fields that type needs, copying the tween settings into an animation action.
 */
using DG.Tweening;
using System;
using UnityEngine;
namespace DRABELIA
{   [Serializable]
    public class UIActionData
    {
        public UIActionType actionType;

        public string gameObjectPath;

        /// <summary>
        /// Not serialized, so after loading it stays null until code assigns it, and the factory
        /// then returns null for every type except PlayAudio and Event.
        /// </summary>
        [NonSerialized]
        public GameObject go;

        public bool boolParam = false;

        public string stringParam;

        public Vector3 vecParam;

        public bool isShow;

        public Vector3 posValue;

        public bool byAnim = false;

        public string audioId;


        /// <summary>
        /// Tween length in seconds for Position actions; animation actions get duration instead.
        /// </summary>
        public float animTime = 1f;

        public bool isGray = false;

        public UEAnimationType animationType;

        public float delay = 0f;

        public float duration = 1f;

        public Ease easeType = Ease.OutQuad;

        /// <summary>
        /// Kept in a serializable wrapper; the factory passes its AnimCurve on to the action.
        /// </summary>
        public SerializeAnimationCurve easeCurve = new SerializeAnimationCurve();

        public LoopType loopType = LoopType.Restart;

        public int loops = 1;

        public string id = "";

        public bool isRelative;

        public bool isFrom;

        public bool isIndependentUpdate;

        /// <summary>
        /// Not serialized and not copied by the factory.
        /// </summary>
        [NonSerialized]
        public Component target;

        public bool useTargetAsV3;

        public bool customBeginValue;

        public MoveType moveType = MoveType.MoveTo;

        public float xFloat;

        public float yFloat;

        /// <summary>
        /// The factory copies this into the action's beginValueFloat.
        /// </summary>
        public float beginValudeFloat;

        public float endValueFloat;

        public Vector3 beginValueV3;

        public Vector3 endValueV3;

        public Vector2 endValueV2;

        public Color beginValueColor = new Color(1f, 1f, 1f, 1f);

        public Color endValueColor = new Color(1f, 1f, 1f, 1f);

        public string endValueString = "";

        public Rect endValueRect = new Rect(0f, 0f, 0f, 0f);

        /// <summary>
        /// Not serialized, so it is null after loading unless it is set at runtime before the
        /// factory copies it.
        /// </summary>
        [NonSerialized]
        public Transform endValueTransform;

        public bool optionalBool0 = false;

        public bool optionalBool1 = false;

        public float optionalFloat0 = 0f;

        public int optionalInt0 = 0;

        public RotateMode optionalRotationMode = RotateMode.Fast;

        public ScrambleMode optionalScrambleMode = ScrambleMode.None;

        public ShakeRandomnessMode optionalShakeRandomnessMode = ShakeRandomnessMode.Full;

        public string optionalString = "";

        public bool isTouch = false;
    }
}
