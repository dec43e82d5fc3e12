// Stand-in for the DOTween tween library (DG.Tweening): the tween types and their chained settings
// (SetEase, SetDelay, SetId, OnComplete, OnUpdate, Play) as the game's scripts call them.
// A tween waits its delay, takes its start value then, and moves to its end value over its duration
// with the chosen ease (default OutQuad, as DOTween's); it is advanced each frame by DOTweenRunner.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutCubic,
        OutBack
    }

    /// <summary>
    /// A tween or a sequence. Step returns the time left over once it completes, or -1 while running.
    /// </summary>
    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal bool isPlaying = true;
        internal bool isActive = true;
        internal bool isSequenced;
        private float elapsedDelay;

        internal float Step(float deltaTime)
        {
            if (IsTargetDestroyed())
            {
                // A tween whose object is gone does nothing more; inside a sequence it is skipped.
                if (isSequenced)
                {
                    return deltaTime;
                }
                isActive = false;
                return -1;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                {
                    return -1;
                }
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            float leftover;
            bool complete = Run(deltaTime, out leftover);
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (!complete)
            {
                return -1;
            }
            isActive = false;
            if (onComplete != null)
            {
                onComplete();
            }
            return leftover;
        }

        /// <summary>
        /// Advances by deltaTime after the delay; true when the end is reached.
        /// </summary>
        internal abstract bool Run(float deltaTime, out float leftover);

        internal bool Matches(object targetOrId)
        {
            if (ReferenceEquals(targetOrId, null))
            {
                return false;
            }
            return Equals(id, targetOrId) || ReferenceEquals(target, targetOrId);
        }

        private bool IsTargetDestroyed()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutCubic:
                    t -= 1;
                    return t * t * t + 1;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }

    /// <summary>
    /// A tween of one value from its start (read when it starts) to an end value.
    /// </summary>
    public abstract class Tweener : Tween
    {
        internal float duration;
        private float position;
        private bool started;

        internal override bool Run(float deltaTime, out float leftover)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            position += deltaTime;
            bool complete = position >= duration;
            float t = complete || duration <= 0 ? 1 : position / duration;
            Apply(complete ? 1 : Evaluate(ease, t), t);
            leftover = complete ? Math.Max(0, position - duration) : 0;
            return complete;
        }

        /// <summary>Takes the start value.</summary>
        internal abstract void Startup();

        /// <summary>Sets the value for eased progress e (raw progress t).</summary>
        internal abstract void Apply(float e, float t);
    }

    /// <summary>
    /// Tweens appended one after another; each starts when the one before has finished.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> tweens = new List<Tween>();
        private int current;

        public Sequence Append(Tween t)
        {
            DOTween.RemoveActive(t);
            t.isSequenced = true;
            t.isPlaying = true;
            tweens.Add(t);
            return this;
        }

        internal override bool Run(float deltaTime, out float leftover)
        {
            while (current < tweens.Count)
            {
                float left = tweens[current].Step(deltaTime);
                if (left < 0)
                {
                    leftover = 0;
                    return false;
                }
                current++;
                deltaTime = left;
            }
            leftover = deltaTime;
            return true;
        }
    }

    /// <summary>
    /// The chained settings; each returns the tween it was called on.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.isPlaying = true;
            return t;
        }
    }
}
