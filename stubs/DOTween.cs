// Stand-in for DOTween (DG.Tweening): linear tweens of a Transform on the player loop's clock.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public enum LoopType { Restart }

    public class Tweener
    {
        readonly Transform target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 to;
        readonly float duration, shake;
        readonly double created = PlayerLoop.time;
        float delay;
        int loops = 1;
        Action done;
        bool started;
        Vector3 from;

        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration, float shake = 0)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.to = to;
            this.duration = duration;
            this.shake = shake;
            PlayerLoop.tweens.Add(Step);
        }

        /// <summary>
        /// The ease is ignored here, so every tween is linear; DOTween's default ease is OutQuad.
        /// </summary>
        public Tweener SetEase(Ease ease) => this;

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        // -1 loops forever; each loop starts again from the start value.
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            done = action;
            return this;
        }

        bool Step()
        {
            double t = (PlayerLoop.time - created - delay) / duration;
            if (target.destroyed || t < 0)
                return !target.destroyed;
            if (!started)
                from = get();
            started = true;
            int loop = (int)t;
            bool end = loops >= 0 && loop >= loops;
            var random = UnityEngine.Random.random;
            if (shake > 0)
                set(end ? from : from + new Vector3((float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1)) * shake);
            else
                set(from + (to - from) * (end ? 1 : (float)(t - loop)));
            if (end)
                done?.Invoke();
            return !end;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here; DOTween rounds the values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            new Tweener(target, () => new Vector3(target.position.x, 0), v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        // Moves by random offsets within strength, and back where it was at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping) =>
            new Tweener(target, () => target.localPosition, v => target.localPosition = v, default, duration, strength);
    }
}
