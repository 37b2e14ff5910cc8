// Stand-in for the DOTween package: each tween really moves its target, advanced every frame by
// Time.deltaTime from a hidden updater object. A zero duration lands at once; shakes and punches
// end where they started.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, InSine, InOutSine, InBack, OutBack, InOutBack, InOutCirc, InOutFlash }

    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target, id;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool killed;

        public Tween SetEase(Ease value) { ease = value; return this; }
        public Tween SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tween SetId(object value) { id = value; return this; }
        public Tween OnComplete(TweenCallback callback) { onComplete = callback; return this; }

        /// <summary>Moves the tween on by dt and tells whether it has finished.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            int loop = duration > 0 ? (int)(elapsed / duration) : 0;
            if (duration <= 0 || (loops != -1 && loop >= loops))
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                return true;
            }
            float t = elapsed % duration / duration;
            apply(Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t));
            return false;
        }

        private float Evaluate(float t)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.Linear:
                // InOutFlash eases linearly in this stub; in DOTween it makes the value flash back
                // and forth.
                case Ease.InOutFlash:
                    return t;
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InBack:
                    return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack:
                    return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? (2 * t) * (2 * t) * ((c2 + 1) * 2 * t - c2) / 2
                        : ((2 * t - 2) * (2 * t - 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2
                        : ((float)Math.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1) / 2;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenUpdater updater;

        /// <summary>Kills the tweens whose target or id is the given object.</summary>
        public static void Kill(object targetOrId)
        {
            foreach (Tween t in tweens)
            {
                t.killed |= Equals(t.target, targetOrId) || Equals(t.id, targetOrId);
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static void KillAll()
        {
            tweens.ForEach(t => t.killed = true);
            tweens.Clear();
        }

        internal static Tween To(object target, float duration, Action<float> apply, Ease ease = Ease.OutQuad)
        {
            if (updater == null)
            {
                updater = new GameObject("[DOTween]").AddComponent<DOTweenUpdater>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply, ease = ease };
            tweens.Add(tween);
            if (duration <= 0)
            {
                apply(1);
            }
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && t.Advance(dt))
                {
                    t.killed = true;
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    internal class DOTweenUpdater : MonoBehaviour
    {
        private void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class ShortcutExtensions
    {
        private static readonly System.Random random = new System.Random();

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        private static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.To(target, duration, t => target.position = Lerp(from, endValue, t));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return DOTween.To(target, duration, t => target.localPosition = Lerp(from, endValue, t));
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.position.x;
            return DOTween.To(target, duration, t => target.position = new Vector3(Lerp(from, endValue, t), target.position.y, target.position.z));
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.position.y;
            return DOTween.To(target, duration, t => target.position = new Vector3(target.position.x, Lerp(from, endValue, t), target.position.z));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.To(target, duration, t => target.localScale = Lerp(from, endValue, t));
        }

        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = target.localScale;
            // vibrato and elasticity are ignored in this stub, which gives a single swell and
            // return; DOTween's punch vibrates vibrato times, with elasticity setting how far it
            // swings back past the start.
            return DOTween.To(target, duration, t => target.localScale = from + punch * ((float)Math.Sin(t * Math.PI) * (1 - t)), Ease.Linear);
        }

        public static Tween DOShakePosition(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            target.DOShakePosition(duration, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut);

        public static Tween DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = target.position;
            return DOTween.To(target, duration, t =>
            {
                float amount = t >= 1 ? 0 : fadeOut ? 1 - t : 1;
                // A new random offset is drawn on every update, and vibrato, randomness and
                // snapping are ignored; DOTween's shake uses vibrato for how many shakes it makes,
                // randomness for their direction and snapping to round to whole numbers.
                var offset = new Vector3(strength.x * Jolt(), strength.y * Jolt(), strength.z * Jolt());
                target.position = from + offset * amount;
            }, Ease.Linear);
        }

        private static float Jolt() => (float)random.NextDouble() * 2 - 1;

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = target.color.a;
            return DOTween.To(target, duration, t => target.color = new Color(target.color.r, target.color.g, target.color.b, Lerp(from, endValue, t)));
        }

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.To(target, duration, t => target.color = new Color(
                Lerp(from.r, endValue.r, t), Lerp(from.g, endValue.g, t), Lerp(from.b, endValue.b, t), Lerp(from.a, endValue.a, t)));
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return DOTween.To(target, duration, t => target.alpha = Lerp(from, endValue, t));
        }
    }
}
