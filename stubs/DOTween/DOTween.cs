// Stands in for DOTween: tweens of position, scale, rotation and fade that advance each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        InBack,
        OutBack,
        OutBounce,
        OutElastic,
        InExpo,
        OutExpo,
        OutCubic
    }

    public class Tweener
    {
        public TweenCallback onComplete;
        internal object target;
        float duration;
        float delay;
        float elapsed;
        bool started;
        Action start;
        Action<float> apply;

        internal Tweener(object target, float duration, Action start, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            this.apply = apply;
            DOTween.tweens.Add(this);
        }

        /// <summary>
        /// The ease is ignored, so every tween in this stub moves linearly; DOTween itself shapes
        /// progress with the chosen curve.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                start();
            }
            float done = Math.Min(1f, (elapsed - delay) / duration);
            apply(done);
            if (done < 1f)
            {
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();

        internal static void Update(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tweens.Contains(tween) && (tween.target is UnityEngine.Object target && !target || tween.Step(deltaTime)))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration) => To(t, duration, () => t.position, v => t.position = v, to);
        public static Tweener DOMoveY(this Transform t, float to, float duration) => To(t, duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), to);
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) => To(t, duration, () => t.localScale, v => t.localScale = v, to);
        public static Tweener DORotate(this Transform t, Vector3 to, float duration) => To(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, to);
        public static Tweener DOFade(this Material m, float to, float duration) => To(m, duration, () => m.color.a, a => m.color.a = a, to);

        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 by, float duration)
        {
            float done = 0f;
            return To(t, duration, () => 0f, d => { t.position += (d - done) * by; done = d; }, 1f);
        }

        /// <summary>
        /// Matching tweens are removed outright and the number removed is returned, whereas
        /// DOTween's DOPause keeps them paused so they can be resumed.
        /// </summary>
        public static int DOPause(this Transform t)
        {
            return DOTween.tweens.RemoveAll(tween => ReferenceEquals(tween.target, t));
        }

        static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = get(), d => set(Vector3.Lerp(from, to, d)));
        }

        static Tweener To(object target, float duration, Func<float> get, Action<float> set, float to)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = get(), d => set(from + (to - from) * d));
        }
    }
}
