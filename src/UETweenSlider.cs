/*
 * Tweens the value of the Slider on the same object between from and to, on top of the UETweener
 * base. OnUpdate lerps by the tween factor and writes through value, which looks up the Slider on
 * every get and set. Begin starts a tween from the slider's current value. In Awake, a template
 * node of the same type can supply the settings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRABELIA
{
    /// <summary>
    /// Tween the slider's value.
    /// </summary>
    public class UETweenSlider : UETweener
    {
        [Range(0f, 1f)]
        public float from = 1f;
        [Range(0f, 1f)]
        public float to = 1f;


        bool mCached = false;
        private float CurSliderValue = 1f;
        private void Cache()
        {
            mCached = true;
        }

        /// <summary>
        /// Current value of the slider.
        /// </summary>

        public float value
        {
            get
            {
                if (!mCached) Cache();
                // The live slider is read on every get, so the result reflects user changes as
                // well as tween writes.
                CurSliderValue = GetComponent<Slider>().value;
                return CurSliderValue;
            }
            set
            {
                if (!mCached) Cache();
                CurSliderValue = value;
                // The Slider clamps the value to its own min and max; the 0 to 1 limit on from and
                // to applies only in the Inspector.
                GetComponent<Slider>().value = value;
            }
        }

        private void Awake()
        {
            if (templateNode != null)
            {
                if (templateNode is UETweenSlider)
                {
                    // Settings are copied only from a template of the same type.
                    from = (templateNode as UETweenSlider).from;
                    to = (templateNode as UETweenSlider).to;
                    style = (templateNode as UETweenSlider).style;
                    animationCurve = (templateNode as UETweenSlider).animationCurve;
                    duration = (templateNode as UETweenSlider).duration;
                }
            }
        }

        /// <summary>
        /// Tween the value.
        /// </summary>

        protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

        /// <summary>
        /// Start the tweening operation.
        /// </summary>

        static public UETweenSlider Begin(GameObject go, float duration, float alpha, float delay = 0f)
        {
            UETweenSlider comp = UETweener.Begin<UETweenSlider>(go, duration, delay);
            // Example: a slider at 0.2 and Begin(go, d, 0.8f) tween 0.2 to 0.8. The parameter
            // named alpha is the target slider value.
            comp.from = comp.value;
            comp.to = alpha;

            // A zero or negative duration applies the end value at once and disables the
            // component.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        public override void EndEvent()
        {
            base.EndEvent();
            mCached = false;
        }
        public override void PlayForward()
        {
            Cache();
            base.PlayForward();
        }
        /// <summary>
        /// Set the 'from' number to the current value.
        /// </summary>

        public override void SetStartToCurrentValue() { from = value; }

        /// <summary>
        /// Set the 'to' number to the current value.
        /// </summary>

        public override void SetEndToCurrentValue() { to = value; }
    }
}
