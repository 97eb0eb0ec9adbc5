// Stand-in for DOTween: the settings, controls and shortcuts the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // As DOTween does, settings on a missing or killed tween are ignored.
        internal static bool Live(Tween t) { return t != null && !t.m_Killed; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (!Live(t)) return t;
            t.m_Loops = loops == 0 ? 1 : loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (Live(t)) t.m_Ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (Live(t)) t.m_Delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (Live(t)) t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (Live(t)) t.m_Unscaled = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (Live(t)) t.m_OnStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (Live(t)) t.m_OnPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (Live(t)) t.m_OnPause = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Live(t)) t.m_OnStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Live(t)) t.m_OnComplete = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (Live(t)) t.m_OnRewind = action; return t; }
    }

    public static class TweenExtensions
    {
        // As DOTween does, a control on a missing tween only warns.
        static bool Valid(Tween t)
        {
            if (t == null) Debug.LogWarning("DOTween: this Tween is null, the call is ignored");
            return t != null;
        }

        public static T Play<T>(this T t) where T : Tween { if (Valid(t)) t.DoPlay(); return t; }
        public static T Pause<T>(this T t) where T : Tween { if (Valid(t)) t.DoPause(); return t; }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) { if (Valid(t)) t.DoRestart(includeDelay, changeDelayTo); }
        public static void Rewind(this Tween t, bool includeDelay = true) { if (Valid(t)) t.DoRewind(includeDelay); }
        public static void Complete(this Tween t) { if (Valid(t)) t.DoComplete(true); }
        public static void Complete(this Tween t, bool withCallbacks) { if (Valid(t)) t.DoComplete(withCallbacks); }
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Valid(t) || t.m_Killed) return;
            if (complete) t.DoComplete(true);
            t.Kill();
        }

        public static void PlayForward(this Tween t)
        {
            if (!Valid(t) || t.m_Killed) return;
            t.m_Backwards = false;
            if (t.m_Position < t.FullDuration) t.DoPlay();
        }

        public static void PlayBackwards(this Tween t)
        {
            if (!Valid(t) || t.m_Killed) return;
            t.m_Backwards = true;
            if (t.m_Position > 0) t.DoPlay();
        }

        public static bool IsPlaying(this Tween t) { return Valid(t) && !t.m_Killed && t.m_Playing; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<Action<float>> setup)
        {
            return TweenManager.Add(new Tweener { m_Target = target, m_Duration = duration, m_Setup = setup });
        }

        static Tweener To(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> end)
        {
            return To(target, duration, () =>
            {
                var start = getter();
                var to = end(start);
                return t => setter(Vector3.Lerp(start, to, t));
            });
        }

        // Transform
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, s => endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, s => new Vector3(s.x, endValue, s.z));
        }

        /// <summary>
        /// snapping is ignored here and in every other shortcut in this stub that takes it, while
        /// DOTween rounds the values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, v => target.position = v, s => endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, s => new Vector3(s.x, endValue, s.z));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v), s =>
            {
                if (mode == RotateMode.LocalAxisAdd) return s + endValue;
                if (mode == RotateMode.FastBeyond360) return endValue;
                return s + new Vector3(Shortest(s.x, endValue.x), Shortest(s.y, endValue.y), Shortest(s.z, endValue.z));
            });
        }

        static float Shortest(float from, float to)
        {
            float delta = ((to - from) % 360f + 540f) % 360f - 180f;
            return delta;
        }

        /// <summary>
        /// randomness and snapping are ignored, and each step jumps straight to its offset; DOTween
        /// uses randomness to vary the shake direction and moves smoothly between shake points. The
        /// rotation and scale shakes below ignore randomness the same way.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, duration, () => target.localPosition, v => target.localPosition = v, strength, vibrato, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Shake(target, duration, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v), strength, vibrato, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Shake(target, duration, () => target.localScale, v => target.localScale = v, new Vector3(strength, strength, strength), vibrato, fadeOut);
        }

        // A shake: a new random offset each of the vibrato steps, fading out, back at the start at the end.
        static Tweener Shake(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 strength, int vibrato, bool fadeOut)
        {
            var tween = To(target, duration, () =>
            {
                var start = getter();
                int steps = Math.Max(1, vibrato);
                var offsets = new Vector3[steps];
                for (int i = 0; i < steps; i++)
                    offsets[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f));
                return t => setter(t >= 1f ? start : start + offsets[Math.Min(steps - 1, (int)(t * steps))] * (fadeOut ? 1f - t : 1f));
            });
            tween.m_Ease = Ease.Linear;
            return tween;
        }

        /// <summary>
        /// elasticity is ignored here; DOTween uses it to set how far the punch swings back past
        /// the start.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var tween = To(target, duration, () =>
            {
                var start = target.localRotation.eulerAngles;
                return t => target.localRotation = Quaternion.Euler(start + punch * (Mathf.Sin(t * Math.Max(1, vibrato) * Mathf.PI) * (1f - t)));
            });
            tween.m_Ease = Ease.Linear;
            return tween;
        }

        // RectTransform
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => endValue);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => new Vector3(endValue, s.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => new Vector3(s.x, endValue));
        }

        /// <summary>
        /// This stub returns a Tweener, where DOTween returns a Sequence for this jump.
        /// </summary>
        public static Tweener DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var tween = To(target, duration, () =>
            {
                var start = target.anchoredPosition;
                int jumps = Math.Max(1, numJumps);
                return t =>
                {
                    float f = t >= 1f ? 0f : t * jumps % 1f;
                    target.anchoredPosition = Vector2.Lerp(start, endValue, t) + new Vector2(0, jumpPower * 4f * f * (1f - f));
                };
            });
            tween.m_Ease = Ease.Linear;
            return tween;
        }

        // Graphics
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, duration, () =>
            {
                float start = target.color.a;
                return t => { var c = target.color; c.a = Mathf.Lerp(start, endValue, t); target.color = c; };
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return To(target, duration, () =>
            {
                var start = target.color;
                return t => target.color = Color.Lerp(start, endValue, t);
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return To(target, duration, () =>
            {
                float start = target.fillAmount;
                return t => target.fillAmount = Mathf.Clamp01(Mathf.Lerp(start, endValue, t));
            });
        }

        // Writes the text in, one character after another; a scramble shows random characters where the rest will come.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled is ignored, so rich-text tags are written in one character at a time
            // like any other text, while DOTween keeps tags whole when it is true.
            const string scramble = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var tween = To(target, duration, () =>
            {
                string start = target.text ?? "";
                string chars = string.IsNullOrEmpty(scrambleChars) ? scramble : scrambleChars;
                return t =>
                {
                    int shown = t >= 1f ? endValue.Length : (int)(endValue.Length * t);
                    string rest;
                    if (scrambleMode == ScrambleMode.None)
                        rest = start.Length > shown ? start.Substring(shown) : "";
                    else
                    {
                        var random = new char[endValue.Length - shown];
                        for (int i = 0; i < random.Length; i++) random[i] = chars[UnityEngine.Random.Range(0, chars.Length)];
                        rest = new string(random);
                    }
                    target.text = endValue.Substring(0, shown) + rest;
                };
            });
            tween.m_Ease = Ease.Linear;
            return tween;
        }

        // Any component
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.ForTarget(target, t => t.Kill(complete));
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return TweenManager.ForTarget(target, t => t.DoComplete(withCallbacks));
        }
    }
}
