// Replacement for DOTween (DG.Tweening): a small working tween engine, not the real package.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
    public enum ShakeRandomnessMode { Full, Harmonic }

    // One tween: waits its delay, takes its start value, runs its loops, completes and (autoKill) dies.
    public abstract class Tween {
        public object id;
        public TweenCallback onUpdate, onComplete, onKill;
        public bool active { get; internal set; } = true;

        internal object target;
        internal Ease easeType = Ease.OutQuad;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true, isSpeedBased, isIndependentUpdate;

        internal float delay, duration, realDuration, delayElapsed, elapsed;
        internal int loops = 1, completedLoops;
        internal AnimationCurve curve;
        internal bool playing = true, started, complete;
        internal int createdFrame;

        // Captures the start value; returns the distance a speed-based tween covers.
        internal abstract float Startup();
        // Writes the value for an eased position; loop counts finished plays (Incremental only).
        internal abstract void Apply(float eased, int loop);

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;
        bool Infinite => loops < 0;
        int TotalLoops => loops == 0 ? 1 : loops;

        // One frame of dt seconds (scaled or unscaled, as set).
        internal void Advance(float dt) {
            if (!started) {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                Begin();
            }
            elapsed += dt;
            if (realDuration <= 0f) {
                if (!Infinite) { Finish(); return; }
                ApplyAt(1f, 0);
            } else {
                while (elapsed >= realDuration) {
                    elapsed -= realDuration;
                    completedLoops++;
                    if (!Infinite && completedLoops >= TotalLoops) { Finish(); return; }
                }
                ApplyAt(elapsed / realDuration, completedLoops);
            }
            Call(onUpdate);
        }

        internal void Begin() {
            started = true;
            float distance = Startup();
            realDuration = isSpeedBased ? (duration > 0f ? distance / duration : 0f) : duration;
        }

        void ApplyAt(float raw, int loop) {
            // A Yoyo runs its odd plays backwards in time.
            float p = loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - raw : raw;
            float eased = curve != null ? curve.Evaluate(p) : EaseManager.Evaluate(easeType, p);
            Apply(eased, loopType == LoopType.Incremental ? loop : 0);
        }

        // Jumps to the end of the last play (or of this play when infinite) and completes.
        void Finish() {
            int last = Infinite ? completedLoops : TotalLoops - 1;
            completedLoops = Infinite ? completedLoops : TotalLoops;
            elapsed = realDuration;
            if (!TargetDestroyed) ApplyAt(1f, last);
            complete = true;
            playing = false;
            Call(onUpdate);
            Call(onComplete);
            if (autoKill) DoKill();
        }

        internal void DoKill(bool andComplete = false) {
            if (!active) return;
            if (andComplete && !complete && !TargetDestroyed) {
                if (!started) Begin();
                bool keep = autoKill;
                autoKill = false;
                Finish();
                autoKill = keep;
            }
            active = false;
            playing = false;
            TweenManager.tweens.Remove(this);
            Call(onKill);
        }

        // A failing callback is logged and the tween goes on, as DOTween's safe mode does.
        static void Call(TweenCallback callback) {
            if (callback == null) return;
            try { callback(); } catch (Exception e) { Debug.LogError("DOTween callback error: " + e); }
        }
    }

    public abstract class Tweener : Tween { }

    // A tweener built from two closures: the shortcuts and DOTween.To make these.
    internal sealed class FuncTweener : Tweener {
        readonly Func<float> startup;
        readonly Action<float, int> apply;

        internal FuncTweener(Func<float> startup, Action<float, int> apply) { this.startup = startup; this.apply = apply; }
        internal override float Startup() => startup();
        internal override void Apply(float eased, int loop) => apply(eased, loop);
    }

    internal static class TweenManager {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Create(object target, float duration, Func<float> startup, Action<float, int> apply) {
            var t = new FuncTweener(startup, apply) { target = target, duration = duration, createdFrame = Time.frameCount };
            tweens.Add(t);
            return t;
        }

        // A tween made during frame N first advances in frame N + 1; a destroyed target kills it.
        internal static void Step() {
            foreach (var t in tweens.ToArray()) {
                if (!t.active) continue;
                if (t.TargetDestroyed) { t.DoKill(); continue; }
                if (!t.playing || t.complete || t.createdFrame >= Time.frameCount) continue;
                try {
                    t.Advance(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                } catch (Exception e) {
                    Debug.LogWarning("DOTween: tween killed after an error: " + e);
                    t.DoKill();
                }
            }
        }

        internal static void Reset() {
            foreach (var t in tweens) { t.active = false; t.playing = false; }
            tweens.Clear();
        }
    }

    public static class DOTween {
        // A virtual tween: the setter gets the value from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) {
            return TweenManager.Create(null, duration, () => Math.Abs(endValue - startValue),
                (e, loop) => setter(startValue + (endValue - startValue) * (e + loop)));
        }
    }
}
