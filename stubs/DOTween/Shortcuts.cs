// Replacement for DOTween's shortcuts (DG.Tweening): the DO* extensions the library calls.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public static class ShortcutExtensions {
        /// <summary>
        /// Shake offsets and scrambled characters come from this unseeded generator, so
        /// UnityEngine.Random.InitState does not make the shakes repeat here, unlike DOTween, whose
        /// shakes draw on UnityEngine.Random.
        /// </summary>
        static readonly System.Random random = new System.Random();

        // Each shortcut reads its target's value when the tween starts; loop counts finished plays (Incremental).
        static Tweener Make(UnityEngine.Object target, float duration, Func<float> startup, Action<float, int> apply) {
            return TweenManager.Create(target, duration, startup, apply);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
        static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        // ---- Transform ----
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
            Vector3 s = default;
            return Make(target, duration, () => { s = target.localPosition; return (endValue - s).magnitude; },
                (e, loop) => target.localPosition = Snap(Lerp(s, endValue, e + loop), snapping));
        }

        // Fast takes the short way on each Euler axis, FastBeyond360 the full Euler difference;
        // LocalAxisAdd and WorldAxisAdd turn by endValue about the local or world axes.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            Quaternion q = default;
            Vector3 s = default, change = default;
            return Make(target, duration, () => {
                q = target.localRotation;
                s = q.eulerAngles;
                if (mode == RotateMode.Fast)
                    change = new Vector3(Mathf.DeltaAngle(s.x, endValue.x), Mathf.DeltaAngle(s.y, endValue.y), Mathf.DeltaAngle(s.z, endValue.z));
                else change = mode == RotateMode.FastBeyond360 ? endValue - s : endValue;
                return change.magnitude;
            }, (e, loop) => {
                Quaternion turn = Quaternion.Euler(change * (e + loop));
                target.localRotation = mode == RotateMode.LocalAxisAdd ? q * turn
                    : mode == RotateMode.WorldAxisAdd ? turn * q : Quaternion.Euler(s + change * (e + loop));
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            Vector3 s = default;
            return Make(target, duration, () => { s = target.localScale; return (endValue - s).magnitude; },
                (e, loop) => target.localScale = Lerp(s, endValue, e + loop));
        }

        // Shakes end back on their start value.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            Shake(target, duration, strength, vibrato, randomness, fadeOut, randomnessMode, () => target.localRotation,
                (s, o) => target.localRotation = s * Quaternion.Euler(o));

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            Shake(target, duration, strength, vibrato, randomness, fadeOut, randomnessMode, () => target.localScale,
                (s, o) => target.localScale = s + o);

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            Shake(target, duration, strength, vibrato, randomness, fadeOut, randomnessMode, () => target.anchoredPosition,
                (s, o) => target.anchoredPosition = Snap((Vector3)s + o, snapping));

        // A shake of the value that read gives when the tween starts; write sets it moved by an offset.
        static Tweener Shake<T>(UnityEngine.Object target, float duration, Vector3 strength, int vibrato, float randomness,
            bool fadeOut, ShakeRandomnessMode mode, Func<T> read, Action<T, Vector3> write) {
            T s = default;
            Vector3[] points = null;
            return Make(target, duration, () => {
                s = read();
                points = ShakePoints(duration, strength, vibrato, randomness, fadeOut, mode);
                return strength.magnitude;
            }, (e, loop) => write(s, ShakeAt(points, e)));
        }

        // The shake's offsets: zero at both ends and vibrato × duration points between, alternating in
        // sign, each within strength and (fadeOut) shrinking towards the end. Harmonic keeps the full
        // alternating amplitude; Full blends in a random offset by randomness / 180.
        static Vector3[] ShakePoints(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut, ShakeRandomnessMode mode) {
            int count = Math.Max(0, (int)Math.Round(vibrato * duration));
            var points = new Vector3[count + 2];
            float r = mode == ShakeRandomnessMode.Harmonic ? 0f : Mathf.Clamp(randomness, 0f, 180f) / 180f;
            for (int i = 1; i <= count; i++) {
                float fade = fadeOut ? 1f - (float)i / (count + 1) : 1f, sign = i % 2 == 1 ? 1f : -1f;
                float Axis(float str) => str * fade * (sign + ((float)random.NextDouble() * 2f - 1f - sign) * r);
                points[i] = new Vector3(Axis(strength.x), Axis(strength.y), Axis(strength.z));
            }
            return points;
        }

        static Vector3 ShakeAt(Vector3[] points, float e) {
            float x = Mathf.Clamp01(e) * (points.Length - 1);
            int k = Math.Min((int)x, points.Length - 2);
            return Lerp(points[k], points[k + 1], x - k);
        }

        // ---- Graphics ----
        public static Tweener DOColor(this Image target, Color endValue, float duration) => DOColor((Graphic)target, endValue, duration);
        public static Tweener DOColor(this Text target, Color endValue, float duration) => DOColor((Graphic)target, endValue, duration);
        public static Tweener DOFade(this Image target, float endValue, float duration) => DOFade((Graphic)target, endValue, duration);
        public static Tweener DOFade(this Text target, float endValue, float duration) => DOFade((Graphic)target, endValue, duration);

        static Tweener DOColor(Graphic target, Color endValue, float duration) {
            Color s = default;
            return Make(target, duration, () => { s = target.color; return MathF.Sqrt(((Vector4)(endValue - s)).sqrMagnitude); },
                (e, loop) => target.color = s + (endValue - s) * (e + loop));
        }

        // Fades the alpha only, keeping the current r, g, b.
        static Tweener DOFade(Graphic target, float endValue, float duration) {
            float s = 0f;
            return Make(target, duration, () => { s = target.color.a; return Math.Abs(endValue - s); }, (e, loop) => {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, s + (endValue - s) * (e + loop));
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
            float s = 0f;
            return Make(target, duration, () => { s = target.alpha; return Math.Abs(endValue - s); },
                (e, loop) => target.alpha = s + (endValue - s) * (e + loop));
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false) {
            float s = 0f;
            return Make(target, duration, () => { s = target.value; return Math.Abs(endValue - s); }, (e, loop) => {
                float v = s + (endValue - s) * (e + loop);
                target.value = snapping ? Mathf.Round(v) : v;
            });
        }

        // ---- Text ----
        // Reveals endValue character by character (rich-text tags count as none when richTextEnabled);
        // the rest shows the old text from that point, or random characters of the scramble set.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) {
            endValue = endValue ?? "";
            string start = "";
            IndexAfter(endValue, int.MaxValue, richTextEnabled, out int total);
            return Make(target, duration, () => { start = target.text ?? ""; return total; }, (e, loop) => {
                int n = Math.Clamp((int)(e * total), 0, total);
                if (e >= 1f || n >= total) { target.text = endValue; return; }
                string shown = endValue.Substring(0, IndexAfter(endValue, n, richTextEnabled, out _));
                target.text = scrambleMode != ScrambleMode.None
                    ? shown + Scramble(total - n, scrambleMode, scrambleChars)
                    : shown + start.Substring(IndexAfter(start, n, richTextEnabled, out _));
            });
        }

        // The index just after the first n visible characters of s; visible is how many were passed.
        static int IndexAfter(string s, int n, bool rich, out int visible) {
            int i = 0;
            visible = 0;
            while (i < s.Length && visible < n) {
                int close = rich && s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (close > 0) i = close + 1;
                else { i++; visible++; }
            }
            return i;
        }

        const string Upper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ", Lower = "abcdefghijklmnopqrstuvwxyz", Digits = "0123456789";

        static string Scramble(int count, ScrambleMode mode, string custom) {
            string set = mode == ScrambleMode.Uppercase ? Upper : mode == ScrambleMode.Lowercase ? Lower
                : mode == ScrambleMode.Numerals ? Digits
                : mode == ScrambleMode.Custom && !string.IsNullOrEmpty(custom) ? custom : Upper + Lower + Digits;
            var sb = new StringBuilder(count);
            for (int i = 0; i < count; i++) sb.Append(set[random.Next(set.Length)]);
            return sb.ToString();
        }
    }
}
