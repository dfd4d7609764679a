// Stand-in for the DOTween tweening asset (no registry serves it): float and int tweens and
// Transform.DOMove, run in game time once a frame after the coroutines; delay, ease, loops and
// callbacks; tweens given a target can be killed by it. A tween reads its start value when it
// starts, after its delay, and ends on its end value exactly. Loading a scene kills the running
// tweens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        InOutSine,
        InQuad,
        OutQuad
    }

    public class Tweener
    {
        readonly Action start;
        readonly Action<float> apply;
        readonly float duration;
        float delay;
        float elapsed;
        int loops = 1;
        bool started;
        Ease ease = Ease.OutQuad;
        Action onUpdate;
        Action onComplete;
        internal object target;
        internal bool killed;

        internal Tweener(Action start, Action<float> apply, float duration)
        {
            this.start = start;
            this.apply = apply;
            this.duration = duration;
        }

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        /// <summary>Restarts from the start value each loop; -1 loops for ever.</summary>
        public Tweener SetLoops(int loops) { this.loops = loops; return this; }
        public Tweener OnUpdate(Action action) { onUpdate = action; return this; }
        public Tweener OnComplete(Action action) { onComplete = action; return this; }
        public Tweener SetTarget(object target) { this.target = target; return this; }

        /// <summary>Advances the tween; true once it has completed.</summary>
        internal bool Advance(float deltaTime)
        {
            if (killed) return true;
            elapsed += deltaTime;
            float position = elapsed - delay;
            if (position < 0) return false;
            if (!started)
            {
                started = true;
                start();
            }
            if (loops >= 0 && position >= duration * loops - 1e-5f)
            {
                apply(1f);
                onUpdate?.Invoke();
                onComplete?.Invoke();
                return true;
            }
            float t = (position % duration) / duration;
            apply(Evaluate(ease, t));
            onUpdate?.Invoke();
            return false;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                default: return t * (2f - t);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> running = new List<Tweener>();

        static DOTween()
        {
            Engine.Tick += Update;
            SceneManager.sceneUnloaded += scene => running.Clear();
        }

        static void Update(float deltaTime)
        {
            foreach (Tweener tween in running.ToList())
            {
                bool done;
                try { done = tween.Advance(deltaTime); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                }
                if (done) running.Remove(tween);
            }
        }

        internal static Tweener Add(Tweener tween)
        {
            running.Add(tween);
            return tween;
        }

        /// <summary>Stops the running tweens with this target where they are.</summary>
        public static void Kill(object target)
        {
            foreach (Tweener tween in running.Where(t => t.target == target)) tween.killed = true;
            running.RemoveAll(t => t.killed);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener(() => from = getter(), t => setter(t >= 1f ? endValue : from + (endValue - from) * t), duration));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(new Tweener(() => from = getter(), t => setter(t >= 1f ? endValue : (int)Math.Round(from + (endValue - from) * t)), duration));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(() => from = target.position,
                t => target.position = t >= 1f ? endValue : from + (endValue - from) * t, duration));
        }
    }
}
