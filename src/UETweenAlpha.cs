/*
 * Tweens the alpha of a UI object and all the CanvasRenderers below it, including those on
 * inactive children, on top of the UETweener base. OnUpdate lerps from from to to by the tween
 * factor and writes the result through value, which sets the alpha on each cached renderer and
 * keeps its RGB. The renderer list is cached lazily and rebuilt when a forward play starts, and
 * the cache flag is cleared when the tween ends. In Awake, a template node of the same type can
 * supply the settings.
 */
namespace DRABELIA
{
    using UnityEngine;
    /// <summary>
    /// Tween the alpha of the canvas renderers.
    /// </summary>

    public class UETweenAlpha : UETweener
    {
        [Range(0f, 1f)]
        public float from = 1f;
        [Range(0f, 1f)]
        public float to = 1f;


        bool mCached = false;
        CanvasRenderer[] renderArr = null;
        void Cache()
        {
            mCached = true;
            // Renderers on inactive children are included, so they get the alpha as well.
            renderArr = GetComponentsInChildren<CanvasRenderer>(true);
            if (GetComponent<CanvasRenderer>() == null)
            {
                hasCanvasRenderer = false;
            }
            else
            {
                hasCanvasRenderer = true;
            }
        }

        public float value
        {
            get
            {
                if (!mCached) Cache();
                // The value is read from this object's own renderer when it has one; otherwise the
                // last value written is returned, which starts at 1.
                if (hasCanvasRenderer)
                {
                    curAlpha = GetComponent<CanvasRenderer>().GetColor().a;
                }
                return curAlpha;
            }
            set
            {
                if (!mCached) Cache();

                curAlpha = value;

                if (hasCanvasRenderer)
                {
                    var c = GetComponent<CanvasRenderer>().GetColor();
                    GetComponent<CanvasRenderer>().SetColor(new Color(c.r, c.g, c.b, curAlpha));
                }
                foreach (var renderer in renderArr)
                {
                    var c = renderer.GetColor();
                    renderer.SetColor(new Color(c.r, c.g, c.b, curAlpha));
                }
            }
        }

        private float curAlpha = 1;
        private bool hasCanvasRenderer = false;
        private void Awake()
        {
            // From, to, style, curve and duration are copied only from a template of the same
            // type, and a template of another type is ignored.
            if (templateNode != null)
            {
                if (templateNode is UETweenAlpha)
                {
                    from = (templateNode as UETweenAlpha).from;
                    to = (templateNode as UETweenAlpha).to;
                    style = (templateNode as UETweenAlpha).style;
                    animationCurve = (templateNode as UETweenAlpha).animationCurve;
                    duration = (templateNode as UETweenAlpha).duration;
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

        static public UETweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
        {
            UETweenAlpha comp = UETweener.Begin<UETweenAlpha>(go, duration, delay);
            // The tween starts from the alpha shown now. Example: a current alpha of 0.3 and a
            // target of 1 gives a 0.3 to 1 tween.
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
            // Clearing the flag makes the next value access rebuild the renderer list, which picks
            // up renderers added since.
            mCached = false;
        }
        public override void PlayForward()
        {
            // The list is rebuilt before every forward play, so newly added child renderers are
            // tweened too.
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
