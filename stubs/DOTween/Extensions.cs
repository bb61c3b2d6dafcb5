// Replacement for DOTween (DG.Tweening): settings and controls, chained as DOTween's are.
using UnityEngine;

namespace DG.Tweening {
    // Settings; each returns the tween. Those read at start (delay, speed-based) apply until the tween starts.
    public static class TweenSettingsExtensions {
        public static T SetDelay<T>(this T t, float delay) where T : Tween {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }
        // loops counts plays: 2 plays twice, -1 forever (0 plays once).
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween {
            if (t != null) { t.loops = loops; t.loopType = loopType; }
            return t;
        }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }
        // The duration given becomes a speed (units a second); the real duration is set at start.
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween {
            if (t != null && !t.started) t.isSpeedBased = isSpeedBased;
            return t;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween {
            if (t != null) { t.easeType = ease == Ease.Unset ? Ease.OutQuad : ease; t.curve = null; }
            return t;
        }
        // The curve is evaluated at the normalized time; the tween reports Ease.INTERNAL_Custom.
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween {
            if (t != null) { t.easeType = Ease.INTERNAL_Custom; t.curve = animCurve; }
            return t;
        }
        public static T SetId<T>(this T t, object objectId) where T : Tween {
            if (t != null) t.id = objectId;
            return t;
        }
        // true: advances by unscaled time, so Time.timeScale does not hold it.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween {
            if (t != null) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            if (t != null) t.onComplete = action;
            return t;
        }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween {
            if (t != null) t.onKill = action;
            return t;
        }
    }

    // Controls.
    public static class TweenExtensions {
        public static T Play<T>(this T t) where T : Tween {
            if (t != null && t.active && !t.complete) t.playing = true;
            return t;
        }
        public static T Pause<T>(this T t) where T : Tween {
            if (t != null && t.active) t.playing = false;
            return t;
        }
        // Kill(true) first jumps to the end and completes.
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
    }
}
