/*
 * Gives a UI element press feedback. On pointer down the target transform is tweened with DOTween
 * to its start scale times pressed, and on pointer up it is tweened back. Start caches the target,
 * its starting scale, the UEElement whose pointer down and up actions trigger the tweens, and a
 * Button on the target if there is one. While such a Button is pressed, its graphic's raycast
 * padding is enlarged so that the hit area keeps its unscaled on-screen size as the graphic
 * shrinks. The saved padding is put back on release or disable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRABELIA
{
    [AddComponentMenu("UE/UE Scale")]
    public class UEScale : MonoBehaviour
    {
        public Transform tweenTarget;
        public Vector3 hover = Vector3.one;
        public Vector3 pressed = new Vector3(0.9f, 0.9f, 0.9f);
        public float duration = 0.05f;

        private UEElement UICom;
        private Vector3 mScale;
        /// <summary>
        /// Guards Start, so the handlers and OnDisable can call it and its setup still runs at most
        /// once.
        /// </summary>
        private bool mStarted = false;

        
        private Button btn = null;
        private Vector4 initPadding = Vector4.zero;
        private Vector4 newPadding = Vector4.zero;

        private bool bSet = false;

        private void Start()
        {
            if (!mStarted)
            {
                mStarted = true;

                if (tweenTarget == null) tweenTarget = transform;
                mScale = tweenTarget.localScale;
                if (UICom == null) UICom = GetComponent<UEElement>();

                if(tweenTarget != null && tweenTarget.GetComponent<Button>() != null)
                {
                    btn = tweenTarget.GetComponent<Button>();
                }

                if (UICom != null)
                {
                    UICom.AddPointerDownAction(OnPointerDown);
                    UICom.AddPointerUpAction(OnPointerUp);
                }
            }
        }


        private bool bTouch = false;

        private int touchIndex = -1;
        private void OnPointerDown(BaseEventData data)
        {
            if (this.enabled)
            {
                // A press made while more than one finger is down is ignored entirely, and bTouch
                // is not set.
                if (Input.touchCount > 1)
                {
                    return;
                }
                bTouch = true;
                if (UICom != null && UICom.enabled)
                {
                    if(btn != null)
                    {
                        // The Button's own padding is captured only on the first press, so a later
                        // press never saves an already enlarged value as the original.
                        if(!bSet)
                        {
                            initPadding = btn.targetGraphic.raycastPadding;
                            bSet = true;
                        }
                        
                        var size = btn.targetGraphic.GetComponent<RectTransform>().GetUISize();
                        // growX = 1/s − 1, so pressed.x and pressed.y must be non-zero. Example: s =
                        // 0.9 gives growX ≈ 0.111.
                        var growX = (1 - pressed.x) / pressed.x;
                        var growY = (1 - pressed.y) / pressed.y;



                        // Negative padding grows the hit area. Example: a 200x100 graphic with
                        // pressed 0.9 gets about −11.1 on the left and right and −5.6 on the top
                        // and bottom, giving a 222x111 area that covers about 200x100 on screen at
                        // 0.9 scale.
                        Vector4 enlargePadding = new Vector4((-1f) * size.x / 2f * growX, (-1f) * size.y / 2f * growY, (-1f) * size.x / 2f * growX, (-1f) * size.y / 2f * growY);
                        // Existing padding is multiplied by 1+grow, which equals 1/s, so it also
                        // keeps its on-screen size after shrinking.
                        newPadding = enlargePadding + new Vector4(initPadding.x * (1 + growX), initPadding.y * (1 + growY), initPadding.z * (1 + growX), initPadding.w * (1 + growY));
                       
                    }
                    if (!mStarted) Start();
                    // The enlarged padding is written from the tween's update callback, so it
                    // takes effect once the shrink tween is running.
                    tweenTarget.DOScale(Vector3.Scale(mScale, pressed), duration).onUpdate = delegate {
                        if(btn != null && bSet)
                        {
                            btn.targetGraphic.raycastPadding = newPadding;
                        }
                    };
                    
                }
            }
        }

        private void OnPointerUp(BaseEventData data)
        {
            RestoreScale();
        }

        private void RestoreScale()
        {
            if (this.enabled)
            {
                bTouch = false;
                if (UICom != null && UICom.enabled)
                {
                    if (!mStarted) Start();
                    // The original padding comes back only when the grow-back tween completes, so
                    // the enlarged hit area stays in place during the release animation.
                    tweenTarget.DOScale(mScale, duration).onComplete = delegate {
                        if(btn != null && bSet)
                        {
                            btn.targetGraphic.raycastPadding = initPadding;
                        }
                    };
                }
            }
        }

        private void Update()
        {

        }

        private void OnDisable()
        {
            
            if (UICom != null)
            {
                if (!mStarted) Start();
                // On disable the scale is set straight to hover, not to the cached start scale,
                // and the padding is reset without a tween.
                tweenTarget.localScale = hover;
                if (btn != null && bSet)
                {
                    btn.targetGraphic.raycastPadding = initPadding;
                }
            }
        }
    }
}
