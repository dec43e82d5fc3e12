// Stand-in for DOTween's static entry point (DG.Tweening.DOTween): To, Sequence, IsTweening, Kill,
// Pause, Play. Tweens are kept here and advanced each frame by a hidden DOTweenRunner object made
// with the first tween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> activeTweens = new List<Tween>();
        private static DOTweenRunner runner;

        static DOTween()
        {
            // The host's Reset destroys every object: the tweens of that world go with them.
            EngineHost.Resetting += () =>
            {
                activeTweens.Clear();
                runner = null;
            };
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Create<int, int, NoOptions>(getter, setter, endValue, duration,
                (a, b, e) => (int)Math.Round(a + (b - a) * e));
        }

        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
        {
            return Create<Vector4, Vector4, VectorOptions>(getter, setter, endValue, duration,
                (a, b, e) => new Vector4(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e, a.w + (b.w - a.w) * e));
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            AddActive(sequence);
            return sequence;
        }

        /// <summary>
        /// True if a running or paused tween has this target or id.
        /// </summary>
        public static bool IsTweening(object targetOrId)
        {
            foreach (Tween t in activeTweens)
            {
                if (t.isActive && t.Matches(targetOrId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops the tweens with this target or id where they are, without their OnComplete.
        /// </summary>
        public static int Kill(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in activeTweens)
            {
                if (t.isActive && t.Matches(targetOrId))
                {
                    t.isActive = false;
                    count++;
                }
            }
            activeTweens.RemoveAll(t => !t.isActive);
            return count;
        }

        public static int Pause(object targetOrId)
        {
            return SetPlaying(targetOrId, false);
        }

        public static int Play(object targetOrId)
        {
            return SetPlaying(targetOrId, true);
        }

        private static int SetPlaying(object targetOrId, bool playing)
        {
            int count = 0;
            foreach (Tween t in activeTweens)
            {
                if (t.isActive && t.isPlaying != playing && t.Matches(targetOrId))
                {
                    t.isPlaying = playing;
                    count++;
                }
            }
            return count;
        }

        internal static TweenerCore<T1, T2, TPlugOptions> Create<T1, T2, TPlugOptions>(DOGetter<T1> getter, DOSetter<T1> setter,
            T2 endValue, float duration, Func<T1, T2, float, T1> interpolate) where TPlugOptions : struct
        {
            TweenerCore<T1, T2, TPlugOptions> tweener = new TweenerCore<T1, T2, TPlugOptions>();
            tweener.getter = getter;
            tweener.setter = setter;
            tweener.endValue = endValue;
            tweener.duration = duration;
            tweener.interpolate = interpolate;
            AddActive(tweener);
            return tweener;
        }

        internal static void AddActive(Tween t)
        {
            if (runner == null)
            {
                // A new runner means a new world (first tween, or the old objects were all
                // destroyed): tweens left from before are dropped.
                activeTweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenRunner>();
            }
            activeTweens.Add(t);
        }

        internal static void RemoveActive(Tween t)
        {
            activeTweens.Remove(t);
        }

        /// <summary>
        /// One frame: every playing tween moves on by deltaTime; finished and killed ones are dropped.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            Tween[] tweens = activeTweens.ToArray();
            foreach (Tween t in tweens)
            {
                if (t.isActive && t.isPlaying)
                {
                    t.Step(deltaTime);
                }
            }
            activeTweens.RemoveAll(t => !t.isActive);
        }

        internal static void Clear(DOTweenRunner destroyed)
        {
            if (ReferenceEquals(runner, destroyed) || ReferenceEquals(runner, null))
            {
                activeTweens.Clear();
                runner = null;
            }
        }
    }

    /// <summary>
    /// The hidden object's component that drives the tweens on the frame loop.
    /// </summary>
    public class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            DOTween.Clear(this);
        }
    }
}
