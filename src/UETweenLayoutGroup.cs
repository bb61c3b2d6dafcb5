using UnityEngine.UI;

namespace DRABELIA
{
    using UnityEngine;
    /// <summary>
    /// Tween the layout group padding.
    /// </summary>

    [RequireComponent(typeof(UnityEngine.UI.LayoutGroup))]
    public class UETweenLayoutGroup : UETweener
    {
        /// <summary>
        /// If from or to is null, OnUpdate leaves the padding untouched.
        /// </summary>
        public RectOffset from = null;

        public RectOffset to = null;

        private LayoutGroup mLayoutGroup;

        /// <summary>
        /// Cached version of LayoutGroup.
        /// </summary>

        public LayoutGroup cachedLayoutGroup
        {
            get

            {
                // Looked up lazily, so value also works when it is reached before Awake runs.
                if (mLayoutGroup == null)
                    mLayoutGroup = GetComponent<LayoutGroup>();

                return mLayoutGroup;
            }
        }

        /// <summary>
        /// Tween the value.
        /// </summary>
        [System.Obsolete("Use 'value' instead")]

        public RectOffset position
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }



        /// <summary>
        /// Tween the value.
        /// </summary>



        public RectOffset value
        {
            // Reads and writes the LayoutGroup padding directly. There is no separate stored
            // value.
            get
            {
                return cachedLayoutGroup.padding;
            }
            set
            {
                cachedLayoutGroup.padding = value;
            }
        }

        /// <summary>
        /// Cache the layout group to work with.
        /// </summary>

        void Awake()
        {
            mLayoutGroup = GetComponent<LayoutGroup>();
        }

        /// <summary>
        /// Tween the value.
        /// </summary>

        protected override void OnUpdate(float factor, bool isFinished)
        {
            // Each side is interpolated, then truncated toward zero. Example: left 10→20 at factor
            // 0.25 gives 12.5, which becomes 12.
            if (from != null && to != null)
            {
                int l = (int)(from.left * (1f - factor) + to.left * factor);
                int r = (int)(from.right * (1f - factor) + to.right * factor);
                int t = (int)(from.top * (1f - factor) + to.top * factor);
                int b = (int)(from.bottom * (1f - factor) + to.bottom * factor);
                // Assigns a new RectOffset every frame.
                value = new RectOffset(l, r, t, b);
            }
        }

        /// <summary>
        /// Start the tweening operation.
        /// </summary>
        static public UETweenLayoutGroup Begin(GameObject go, float duration, RectOffset pos)
        {
            UETweenLayoutGroup comp = Begin<UETweenLayoutGroup>(go, duration);
            // The tween starts from the padding the group has now.
            comp.from = comp.value;
            comp.to = pos;

            // A zero or negative duration jumps straight to the end and disables the tween.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        /// <summary>
        /// Set the 'from' value to the current one.
        /// </summary>
        [ContextMenu("Set 'From' to current value")]
        public override void SetStartToCurrentValue()
        {
            from = value;
        }

        /// <summary>
        /// Set the 'to' value to the current one.
        /// </summary>
        [ContextMenu("Set 'To' to current value")]
        public override void SetEndToCurrentValue() { to = value; }

        /// <summary>
        /// Assume the value of the 'from' field.
        /// </summary>
        [ContextMenu("Assume value of 'From'")]
        void SetCurrentValueToStart()
        {
            value = from;
        }

        /// <summary>
        /// Assume the value of the 'to' field.
        /// </summary>

        [ContextMenu("Assume value of 'To'")]
        void SetCurrentValueToEnd()
        {
            value = to;
        }
    }
}
