/*
 * Builds one DOTween tween on the action's GameObject, chosen by animationType, configures it, and
 * then plays or pauses it. It can also put back the value that the target had before the
 * animation. DoAction first runs the base action, then calls CreateTween, then applies delay,
 * loops, ease, id, update mode and completion to the result. Completion invokes onComplete, and
 * the constructor makes EndAction that event's first listener. When no tween can be built,
 * EndAction runs at once. CreateTween saves the original value that Revert later writes back, so
 * Revert only makes sense after CreateTween ran with the same animationType.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using TMPro;
using static UnityEngine.UI.GridLayoutGroup;

namespace DRABELIA
{
    //动画动作ActionData
    public class UIActionPlayAnimation : UIAction
    {
        public float duration = 1;          //动作播放的持续时间
        public Ease easeType = Ease.OutQuad; //动画曲线       
        /// <summary>
        /// Read only when easeType is Ease.INTERNAL_Custom; otherwise the preset easeType is used.
        /// </summary>
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)); //值变化缓动曲线  
        public LoopType loopType = LoopType.Restart; //循环周期 
        public int loops = 1;                            //循环次数 -1无限循环  0动画无效 1动画播放一次  2播放2次
        /// <summary>
        /// Applied through SetId only when the string is non-empty.
        /// </summary>
        public string id = "";                         //动画id，用于同源动画id的序列上下文，由Sequence管理
        public bool isIndependentUpdate = false;        //true表示为独立更新，不受Time.time影响，不受全局DOTween.timeScale影响。为false的时候表示插值运动过程，受Time.time和DOTween.timeScale的全局影响
        /// <summary>
        /// When false the tween outlives its completion, so the OnKill hook that clears the tween
        /// field does not fire on its own.
        /// </summary>
        public bool autoKill = true;                    //tweener自动判断是否生命周期是否结束，true表示自动结束，false表示手动结束
        public bool autoGenerate = true;                //播放动画时，是否自动生成Tween数据，如果is false的话要自己实现tween数据的创建时机
        public bool autoPlay = true;                    //自动play控制动画播放，否则暂不播放动画，只生产tween动画数据
                                                        //---------------生成动作需要的数据------------------
        public UEAnimationType animationType = UEAnimationType.None; //动画类型
        /// <summary>
        /// Passed to SetDelay in DoAction; the SetDelay method below only writes this field.
        /// </summary>
        public float delay;                                         //延迟时间
        public bool isRelative;                                         //true表示相对
        public bool isFrom = false;
        public UnityEngine.Component target;                                //目标GameObject
        public bool useTargetAsV3;
        /// <summary>
        /// When true, CreateTween writes the begin value onto the component before building the
        /// tween, so the tween starts from it.
        /// </summary>
        public bool customBeginValue;                               //是否自定义设置动画起始值

        /// <summary>
        /// Only MoveTo uses endValueV3 as an absolute target; any other value offsets the current
        /// local position by xFloat and yFloat.
        /// </summary>
        public MoveType moveType = MoveType.MoveTo;                 //目标位置类型 
        public float xFloat;                                            //x偏移值
        public float yFloat;                                            //y偏移值
        /// <summary>
        /// Begin alpha for Fade, and the uniform begin scale for Scale when optionalBool0 is set.
        /// </summary>
        public float beginValueFloat;                                   //float值动画起点
        public Color endValueColor = new Color(1, 1, 1, 1);          //停止动作的数值color
        /// <summary>
        /// End alpha for Fade, uniform end scale for Scale when optionalBool0 is set, and end value
        /// for Slider.
        /// </summary>
        public float endValueFloat;                                     //停止动作的数值float   
        /// <summary>
        /// Begin local position for LocalMove, begin Euler angles for LocalRotate, and begin scale
        /// for Scale when optionalBool0 is false.
        /// </summary>
        public UnityEngine.Vector3 beginValueV3;                        //vector3值动画起点
        /// <summary>
        /// Absolute move target, Euler rotation target, non-uniform end scale, or shake strength,
        /// depending on animationType.
        /// </summary>
        public UnityEngine.Vector3 endValueV3;                            //停止动作的数值vec3     
        public UnityEngine.Vector2 endValueV2;                            //停止动作的数值vec2
        public Color beginValueColor;                               //color值动画起点        
        public UnityEngine.Transform endValueTransform;                   //停止动作的目标Transform
        /// <summary>
        /// End text for the Text animation type.
        /// </summary>
        public string endValueString = "";                            //停止动作的数值string
        public UnityEngine.Rect endValueRect = new Rect(0, 0, 0, 0);         //停止动作的数值rect
        //以下是一些参数变化的或有或没有的特例参数
        public bool optionalBool0;
        /// <summary>
        /// Fills the fadeOut argument of all three shake tweens.
        /// </summary>
        public bool optionalBool1;
        /// <summary>
        /// Randomness argument for all three shake tweens.
        /// </summary>
        public float optionalFloat0;
        /// <summary>
        /// Vibrato for the shakes, and the final number for TextNum.
        /// </summary>
        public int optionalInt0;
        /// <summary>
        /// Scramble characters passed to DOText.
        /// </summary>
        public string optionalString;
        public RotateMode optionalRotationMode = RotateMode.Fast;
        public ScrambleMode optionalScrambleMode = ScrambleMode.None;
        public ShakeRandomnessMode optionalShakeRandomnessMode = ShakeRandomnessMode.Full;

        /// <summary>
        /// When true, SetSpeedBased makes DOTween treat duration as a speed rather than a time.
        /// </summary>
        public bool isSpeedBased;

        //无参数设置
        public Tween tween;

        /// <summary>
        /// DoAction passes this event's Invoke to the tween's OnComplete, so every listener here
        /// runs when the tween completes.
        /// </summary>
        public UnityEvent onComplete = new UnityEvent(); //动画完成时回调

        /// <summary>
        /// CreateTween writes the ori* fields for the current type and Revert reads them. LocalMove
        /// and Scale share oriValueV3, so only the last capture is kept.
        /// </summary>
        private Vector3 oriValueV3; //保存原始值        
        private Quaternion oriLocalRotate; //保存原始值        
        private Color oriValueColor; //保存原始值        
        private float oriValueFloat; //保存原始值        
        private string oriValueString; //保存原始值        
        private int oriValueInt; //保存原始值        

        /// <summary>
        /// Clearing first guarantees EndAction is the first registered listener; AddCompleteAction
        /// appends others after it.
        /// </summary>
        public UIActionPlayAnimation(GameObject go) : base(go)
        {
            onComplete.RemoveAllListeners();
            onComplete.AddListener(EndAction);
        }

        /// <summary>
        /// Each call rebuilds the tween, because CreateTween is called with regenerateIfExists
        /// true.
        /// </summary>
        public override void DoAction(object param, Action call)
        {
            //父类执行
            Debug.Log("播放动画UIActionDataPlayAnimation" + animationType.ToString() + "-" + param);
            base.DoAction(param, call);


            //判断情况生成动画
            CreateTween(true, false);
            // The tween is null for None, for unhandled types, or when the needed component is
            // missing. The action then ends now instead of waiting for a completion that cannot
            // happen.
            if (tween == null)
            {
                EndAction();
                return;
            }
            else
            {
                // Clearing the field on kill lets the next CreateTween see no tween and build a
                // new one.
                tween.
                        SetDelay(delay).
                        SetLoops(loops, loopType).
                        SetAutoKill(autoKill).
                        OnKill(() => tween = null); //播放动画前先生成tween动画数据

                if (isSpeedBased)
                {
                    tween.SetSpeedBased();
                }
                //执行通用设置方法
                if (easeType == Ease.INTERNAL_Custom)
                {
                    // Ease.INTERNAL_Custom selects the AnimationCurve overload instead of a preset
                    // ease.
                    tween.SetEase(easeCurve);
                }
                else
                {
                    tween.SetEase(easeType);
                }
                if (!string.IsNullOrEmpty(id))
                {
                    tween.SetId(id);
                }
                // true makes the tween ignore Time.timeScale and run on unscaled time.
                tween.SetUpdate(isIndependentUpdate);
                tween.OnComplete(onComplete.Invoke);
                // When paused, the tween holds at its start, but any custom begin value has
                // already been written onto the target.
                if (autoPlay == true)
                {
                    //设置自动播放tween
                    tween.Play();
                }
                else
                {
                    tween.Pause();
                }




            }



        }




        /// <summary>
        /// 根据动画类型创建合适的tween动画
        /// </summary>
        public void CreateTween(bool regenerateIfExists = false, bool andPlay = true)
        {
            // A reference to a tween that is no longer active is just dropped. An active one is
            // killed only when regeneration is requested; otherwise the method keeps it and
            // returns.
            if (tween != null)
            {
                if (tween.active)
                {  //已经生成了但是还在播放，那么判断是否需要重新生成动画
                    if (regenerateIfExists == true)
                        tween.Kill();
                    else
                        return;

                }
                tween = null;
            }
            Image image;
            Text text;
            CanvasGroup canGroup;

            switch (animationType)
            {
                case UEAnimationType.None:

                    break;
                case UEAnimationType.LocalMove:
                    // The original is captured before any begin value is applied, so Revert
                    // restores the pre-animation position, not beginValueV3.
                    oriValueV3 = actionGo.transform.localPosition;

                    switch (moveType)
                    {
                        case MoveType.MoveTo:
                            if (customBeginValue)
                                actionGo.transform.localPosition = beginValueV3;
                            tween = actionGo.transform.
                                        DOLocalMove(endValueV3, duration, optionalBool0);
                            break;
                        default:
                            if (customBeginValue)
                                actionGo.transform.localPosition = beginValueV3;
                            // Example: local position (10,5,0) with xFloat 20 and yFloat 0 gives
                            // the end (30,5,0); a zero offset leaves its axis alone.
                            Vector3 endpos = actionGo.transform.localPosition;
                            if (xFloat != 0)
                                endpos = endpos.SetX(endpos.x + xFloat);
                            if (yFloat != 0)
                                endpos = endpos.SetY(endpos.y + yFloat);

                            tween = actionGo.transform.DOLocalMove(endpos, duration, optionalBool0);
                            break;
                    }




                    break;
                case UEAnimationType.LocalRotate:
                    // The rotation is stored as a Quaternion, while the begin and end values are
                    // Euler angles.
                    oriLocalRotate = actionGo.transform.localRotation;
                    if (customBeginValue)
                        actionGo.transform.localRotation = Quaternion.Euler(beginValueV3);
                    tween = actionGo.transform.
                                        DOLocalRotate(endValueV3, duration, optionalRotationMode);
                    break;
                case UEAnimationType.Scale:
                    oriValueV3 = actionGo.transform.localScale;
                    if (customBeginValue)
                        actionGo.transform.localScale = optionalBool0 ? Vector3.one * beginValueFloat : beginValueV3;
                    tween = actionGo.transform.
                                        DOScale(optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);

                    break;

                case UEAnimationType.Color:
                    // Image takes priority over Text. With neither, the tween stays null and
                    // DoAction ends the action.
                    if (actionGo.HasComponent<Image>(out image, false))
                    {
                        oriValueColor = image.color;
                        if (customBeginValue)
                            image.color = beginValueColor;
                        tween = image.DOColor(endValueColor, duration);
                    }
                    else if (actionGo.HasComponent<Text>(out text, false))
                    {
                        oriValueColor = text.color;

                        if (customBeginValue)
                            text.color = beginValueColor;
                        tween = text.DOColor(endValueColor, duration);
                    }
                    break;
                case UEAnimationType.Fade:
                    canGroup = null;
                    // Priority is CanvasGroup, then Image, then Text; only the first match is
                    // animated.
                    if (actionGo.HasComponent<CanvasGroup>(out canGroup, false))
                    {
                        oriValueFloat = canGroup.alpha;
                        if (customBeginValue)
                            canGroup.alpha = beginValueFloat;
                        tween = canGroup.DOFade(endValueFloat, duration);
                    }
                    else if (actionGo.HasComponent<Image>(out image, false))
                    {
                        // Only alpha is captured, so Revert keeps whatever RGB the component has
                        // at that moment.
                        oriValueFloat = image.color.a;

                        if (customBeginValue)
                            image.color = image.color.SetA(beginValueFloat);
                        tween = image.DOFade(endValueFloat, duration);
                    }
                    else if (actionGo.HasComponent<Text>(out text, false))
                    {
                        oriValueFloat = text.color.a;

                        if (customBeginValue)
                            text.color = text.color.SetA(beginValueFloat);
                        tween = text.DOFade(endValueFloat, duration);
                    }
                    break;
                case UEAnimationType.Text:
                    text = null;
                    if (actionGo.HasComponent(out text, false))
                    {
                        oriValueString = text.text;

                        // optionalBool0 is DOText's richText flag; the scramble mode and
                        // characters come from the optional fields.
                        tween = text.DOText(endValueString, duration, optionalBool0, optionalScrambleMode, optionalString);
                    }
                    break;
                case UEAnimationType.TextNum:
                    if (actionGo.HasComponent<Text>(false))
                    {
                        // The current text must parse as an integer, such as "120"; otherwise
                        // int.Parse throws a FormatException and no tween is built.
                        oriValueInt = int.Parse(actionGo.GetComponent<Text>().text);
                        // Example: from 120 to optionalInt0 200, an interpolated value of 150.7 is
                        // floored and shown as "150".
                        tween = DOTween.To(
                        (a) =>
                        {
                            var ceilOrFloorNum = Mathf.FloorToInt(a); // or Ceil
                            actionGo.GetComponent<Text>().text = ceilOrFloorNum.ToString();
                        },
                        oriValueInt,
                        optionalInt0,
                        duration);
                    }
                    break;
                case UEAnimationType.ShakePosition:
                    // Shakes the anchored position, so the transform must be a RectTransform.
                    // optionalBool0 is the snapping flag.
                    tween = (actionGo.transform as RectTransform).DOShakeAnchorPos(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool0, optionalBool1, optionalShakeRandomnessMode);
                    break;
                case UEAnimationType.ShakeRotation:
                    tween = actionGo.transform.DOShakeRotation(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool1, optionalShakeRandomnessMode);
                    break;
                case UEAnimationType.ShakeScale:
                    tween = actionGo.transform.DOShakeScale(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool1, optionalShakeRandomnessMode);
                    break;
                case UEAnimationType.Slider:
                    Slider slider = null;
                    if (actionGo.HasComponent(out slider, false))
                    {
                        oriValueFloat = slider.value;

                        // false turns off snapping, so the slider moves through fractional values.
                        tween = slider.DOValue(endValueFloat, duration, false);
                    }
                    break;
                default:
                    break;
            }

        }


        //撤销动作
        public override void Revert()
        {
            // The base revert runs first, then the captured value is written back for the current
            // animationType.
            base.Revert();
            switch (animationType)
            {
                case UEAnimationType.None:

                    break;
                case UEAnimationType.LocalMove:
                    actionGo.transform.localPosition = oriValueV3;
                    break;
                case UEAnimationType.LocalRotate:
                    actionGo.transform.localRotation = oriLocalRotate;
                    break;
                case UEAnimationType.Scale:
                    actionGo.transform.localScale = oriValueV3;
                    break;

                case UEAnimationType.Color:
                    // The component checks use the same priority order as CreateTween, so the
                    // value goes back to the component it was read from.
                    if (actionGo.HasComponent<Image>(false))
                    {
                        actionGo.GetComponent<Image>().color = oriValueColor;
                    }
                    else if (actionGo.HasComponent<Text>(false))
                    {
                        actionGo.GetComponent<Text>().color = oriValueColor;
                    }
                    break;
                case UEAnimationType.Fade:
                    if (actionGo.HasComponent<CanvasGroup>(false))
                    {
                        actionGo.GetComponent<CanvasGroup>().alpha = oriValueFloat;
                    }
                    else if (actionGo.HasComponent<Image>(false))
                    {
                        var color = actionGo.GetComponent<Image>().color;
                        // Only alpha is restored; the current RGB is kept.
                        actionGo.GetComponent<Image>().color = new Color(color.r, color.g, color.b, oriValueFloat);
                    }
                    else if (actionGo.HasComponent<Text>(false))
                    {
                        var color = actionGo.GetComponent<Text>().color;
                        actionGo.GetComponent<Text>().color = new Color(color.r, color.g, color.b, oriValueFloat);
                    }
                    break;
                case UEAnimationType.Text:
                    Text text = null;
                    if (actionGo.HasComponent(out text, false))
                    {
                        text.text = oriValueString;

                    }
                    break;
                case UEAnimationType.TextNum:
                    if (actionGo.HasComponent<Text>(false))
                    {
                        // Writes back the integer that was parsed before counting.
                        actionGo.GetComponent<Text>().text = oriValueInt.ToString();
                    }
                    break;
                // No original is captured for the shake types, so Revert writes nothing for them.
                case UEAnimationType.ShakePosition:

                    break;
                case UEAnimationType.ShakeRotation:


                    break;
                case UEAnimationType.ShakeScale:

                    break;
                case UEAnimationType.Slider:
                    Slider slider = null;
                    if (actionGo.HasComponent(out slider, false))
                    {
                        slider.value = oriValueFloat;
                    }
                    break;
                default:
                    break;
            }


        }


        /// <summary>
        /// Adds no behaviour of its own; the param is handled by the base class.
        /// </summary>
        public override void SetParam(object param)
        {
            base.SetParam(param);
        }


        /// <summary>
        /// Like the other setters, this only writes a field, and the value takes effect at the next
        /// CreateTween.
        /// </summary>
        public void SetDelay(float value)
        {
            delay = value;
        }


        public void SetDuration(float value)
        {
            duration = value;
        }


        /// <summary>
        /// SetPos, SetScale and SetRotation all write endValueV3, so the last call wins, and
        /// animationType decides how the value is read.
        /// </summary>
        public void SetPos(Vector3 value)
        {
            endValueV3 = value;
        }


        public void SetScale(Vector3 value)
        {
            endValueV3 = value;
        }
        public void SetRotation(Vector3 value)
        {
            endValueV3 = value;
        }


        /// <summary>
        /// Listeners added here run after EndAction. Each call adds another listener, so calling it
        /// on every play stacks duplicates.
        /// </summary>
        public void AddCompleteAction(UnityAction action)
        {
            onComplete.AddListener(action);
        }






    }



}
