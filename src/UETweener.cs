using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// Base of the UE tweeners: after delay, moves a factor from 0 to 1 over duration and samples
    /// it through animationCurve; Once ends there, Loop starts over, PingPong turns at each end.
    /// </summary>
    public abstract class UETweener : MonoBehaviour
    {
        public enum Style
        {
            Once,
            Loop,
            PingPong,
        }

        public Style style = Style.Once;
        public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        public float duration = 1f;
        public float delay = 0f;

        /// <summary>
        /// UETweenAlpha and UETweenSlider copy their settings from this tweener at Awake when it is
        /// of their type; UETweenLayoutGroup does not read it.
        /// </summary>
        public UETweener templateNode;

        /// <summary>
        /// Executed in order when a Once tween ends.
        /// </summary>
        public List<EventDelegate> onFinished = new List<EventDelegate>();

        public bool mEnded = false;

        private float mFactor = 0f;
        private float mDirection = 1f;
        private bool mStarted = false;
        private float mDelayLeft = 0f;

        protected abstract void OnUpdate(float factor, bool isFinished);

        public void Sample(float factor, bool isFinished)
        {
            OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor, isFinished);
        }

        /// <summary>
        /// Plays from the current factor towards 1.
        /// </summary>
        public virtual void PlayForward()
        {
            mDirection = 1f;
            mStarted = false;
            mEnded = false;
            enabled = true;
        }

        public void ResetPlay()
        {
            mFactor = 0f;
            Sample(0f, false);
            PlayForward();
        }

        public virtual void EndEvent()
        {
            mEnded = true;
            foreach (var e in onFinished.ToArray())
            {
                if (e != null) e.Execute();
            }
        }

        public virtual void SetStartToCurrentValue() { }

        public virtual void SetEndToCurrentValue() { }

        void Update()
        {
            if (!mStarted)
            {
                mStarted = true;
                mDelayLeft = delay;
            }
            if (mDelayLeft > 0f)
            {
                mDelayLeft -= Time.deltaTime;
                return;
            }
            mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
            if (style == Style.Once)
            {
                if (mFactor >= 1f)
                {
                    mFactor = 1f;
                    Sample(1f, true);
                    enabled = false;
                    EndEvent();
                    return;
                }
            }
            else if (style == Style.Loop)
            {
                if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            }
            else if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -1f;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = 1f;
            }
            Sample(mFactor, false);
        }

        /// <summary>
        /// Gets or adds the tweener on go and starts it from factor 0.
        /// </summary>
        public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UETweener
        {
            T comp = go.GetComponent<T>();
            if (comp == null) comp = go.AddComponent<T>();
            comp.duration = duration;
            comp.delay = delay;
            comp.mFactor = 0f;
            comp.PlayForward();
            return comp;
        }
    }

    /// <summary>
    /// Calls a public parameterless method of target by name, e.g. target B, "PlayForward".
    /// </summary>
    [Serializable]
    public class EventDelegate
    {
        public MonoBehaviour target;
        public string methodName;

        public void Execute()
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            if (method != null) method.Invoke(target, null);
        }
    }
}
