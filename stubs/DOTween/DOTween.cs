// Stand-in for DOTween (DG.Tweening): a small working replacement for the calls the game makes.
// Tweens move a float linearly to its end value, or only wait, and advance in the engine
// stand-in's frames, on scaled time unless SetUpdate(true) asks for unscaled time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate float DOGetter();
    public delegate void DOSetter(float value);
    public delegate void TweenCallback();

    public class Tween
    {
        internal object id;
        internal bool isIndependentUpdate;
        internal float duration;
        internal float elapsed;
        internal bool isStarted;
        internal float startValue;
        internal float endValue;
        internal DOGetter getter;
        internal DOSetter setter;
        internal TweenCallback onComplete;

        public Tween SetId(object id)
        {
            this.id = id;
            return this;
        }

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            this.isIndependentUpdate = isIndependentUpdate;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Moves to the end, then calls OnComplete.
        internal void Complete()
        {
            if (setter != null) { setter(endValue); }
            if (onComplete != null) { onComplete(); }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.FrameUpdated += Update;
        }

        public static Tween To(DOGetter getter, DOSetter setter, float endValue, float duration)
        {
            Tween tween = new Tween();
            tween.getter = getter;
            tween.setter = setter;
            tween.endValue = endValue;
            tween.duration = duration;
            return Add(tween);
        }

        internal static Tween Add(Tween tween)
        {
            _tweens.Add(tween);
            return tween;
        }

        public static void Kill(object id, bool complete = false)
        {
            foreach (Tween tween in _tweens.FindAll(t => object.Equals(t.id, id)))
            {
                _tweens.Remove(tween);
                if (complete) { tween.Complete(); }
            }
        }

        private static void Update()
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (!_tweens.Contains(tween)) { continue; }
                if (!tween.isStarted && tween.getter != null) { tween.startValue = tween.getter(); }
                tween.isStarted = true;
                tween.elapsed += tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                if (tween.elapsed >= tween.duration)
                {
                    _tweens.Remove(tween);
                    tween.Complete();
                }
                else if (tween.setter != null)
                {
                    tween.setter(tween.startValue + (tween.endValue - tween.startValue) * tween.elapsed / tween.duration);
                }
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tween tween = new Tween();
            tween.duration = delay;
            tween.onComplete = callback;
            tween.isIndependentUpdate = ignoreTimeScale;
            return DOTween.Add(tween);
        }
    }
}
