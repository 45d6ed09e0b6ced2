// A small working replacement of DOTween (DG.Tweening), written for this project: the calls the
// scripts make. Tweens play at once, advance each engine frame in scaled time from a hidden
// behaviour's Update, ease, loop, and call OnUpdate at each step and OnComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine, InOutQuint, OutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal bool killed;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 from, to;
        float duration, delay, time;
        int loops = 1, loop;
        bool begun;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        AnimationCurve curve;
        TweenCallback onComplete, onUpdate;

        internal Tween(Component target, float duration)
        {
            this.target = target;
            this.duration = duration;
            TweenRunner.Play(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetEase(AnimationCurve curve) { this.curve = curve; return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }

        /// <summary>Advances by dt; returns the time left over once it has ended, else -1.</summary>
        internal virtual float Run(float dt)
        {
            time += dt;
            if (time < delay) return -1;
            Begin();
            while (time - delay >= duration)
            {
                Apply(1);
                if (loops >= 0 && ++loop >= loops)
                {
                    onComplete?.Invoke();
                    return time - delay - duration;
                }
                time -= duration;
                if (loopType == LoopType.Incremental) (from, to) = (to, to + to - from);
                if (loopType == LoopType.Yoyo) (from, to) = (to, from);
            }
            Apply((time - delay) / duration);
            return -1;
        }

        internal void Complete()
        {
            Begin();
            Apply(1);
            onComplete?.Invoke();
        }

        void Begin()
        {
            if (begun) return;
            begun = true;
            if (getter != null) from = getter();
        }

        void Apply(float t)
        {
            if (setter == null) return;
            float e = curve != null ? curve.Evaluate(t)
                : ease == Ease.Linear ? t
                : ease == Ease.InOutSine ? (float)(1 - Math.Cos(Math.PI * t)) / 2
                : ease == Ease.InOutQuint ? (t < 0.5f ? 16 * t * t * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 5) / 2)
                : 1 - (1 - t) * (1 - t);
            setter(Vector3.LerpUnclamped(from, to, e));
            onUpdate?.Invoke();
        }
    }

    /// <summary>Plays its tweens one after another, each after its own delay.</summary>
    public class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        int index;

        internal Sequence() : base(null, 0) { }

        public Sequence Append(Tween tween)
        {
            TweenRunner.tweens.Remove(tween);
            tweens.Add(tween);
            return this;
        }

        internal override float Run(float dt)
        {
            for (; index < tweens.Count; index++, dt = 0)
            {
                dt = tweens[index].Run(dt);
                if (dt < 0) return -1;
            }
            return dt;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class ShortcutExtensions
    {
        static Tween To(Component target, Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration) =>
            new Tween(target, duration) { getter = getter, setter = setter, to = to };

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            To(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tween DOMoveX(this Transform target, float endValue, float duration) =>
            To(target, () => target.position, v => target.position = new Vector3(v.x, target.position.y, target.position.z),
                new Vector3(endValue, 0), duration);

        /// <summary>
        /// The mode argument is ignored and the Euler angles are lerped straight, so a turn from
        /// 350 to 10 degrees sweeps back through 180. DOTween's Fast mode takes the shortest way
        /// round.
        /// </summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            To(target, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v.x, v.y, v.z), endValue, duration);

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, () => new Vector3(target.sizeDelta.x, target.sizeDelta.y), v => target.sizeDelta = new Vector2(v.x, v.y),
                new Vector3(endValue.x, endValue.y), duration);

        /// <summary>Kills the tweens made on that component, first completing them when asked.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            var killed = TweenRunner.tweens.FindAll(t => t.target == target && !t.killed);
            foreach (var tween in killed)
            {
                tween.killed = true;
                if (complete) tween.Complete();
            }
            TweenRunner.tweens.RemoveAll(t => t.killed);
            return killed.Count;
        }
    }

    /// <summary>The hidden behaviour that advances every playing tween once a frame.</summary>
    class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static void Play(Tween tween)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || (tween.target != null && !tween.target.gameObject.Alive) || tween.Run(Time.deltaTime) >= 0)
                {
                    tween.killed = true;
                    tweens.Remove(tween);
                }
            }
        }
    }
}
