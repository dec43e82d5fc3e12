// Stand-in for DOTween's shortcut extensions on engine objects (DG.Tweening.ShortcutExtensions):
// Transform.DOScale, DOLocalMoveY, DOShakeScale and Component.DOKill, each tween targeting the transform.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.Create<Vector3, Vector3, VectorOptions>(
                () => target.localScale, x => target.localScale = x, endValue, duration, Lerp);
            t.target = target;
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Moves only the local y; x and z stay as they are at each step.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.Create<Vector3, Vector3, VectorOptions>(
                () => target.localPosition,
                x =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(p.x, x.y, p.z);
                },
                new Vector3(0, endValue, 0), duration,
                (a, b, e) => new Vector3(a.x, a.y + (b.y - a.y) * e, a.z));
            t.target = target;
            return t;
        }

        /// <summary>
        /// Shakes the scale around its value at the start: about vibrato random offsets a second,
        /// up to strength, fading out to the start value.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10)
        {
            // This method takes no randomness or fadeOut arguments, unlike DOTween's, and it
            // always fades out. The point count is vibrato times duration with a floor of 2.
            ShakeScaleTweener t = new ShakeScaleTweener(target, strength, Math.Max(2, (int)(vibrato * duration)));
            t.duration = duration;
            t.target = target;
            t.ease = Ease.Linear;
            DOTween.AddActive(t);
            return t;
        }

        /// <summary>
        /// This method takes no complete flag, unlike DOTween's DOKill(complete), so killed tweens
        /// stop where they are and never jump to their end.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }

        private sealed class ShakeScaleTweener : Tweener
        {
            private readonly Transform transform;
            private readonly float strength;
            private readonly Vector3[] points;
            private Vector3 startScale;

            public ShakeScaleTweener(Transform transform, float strength, int count)
            {
                this.transform = transform;
                this.strength = strength;
                points = new Vector3[count + 1];
            }

            internal override void Startup()
            {
                startScale = transform.localScale;
                int count = points.Length - 1;
                for (int i = 0; i < count; i++)
                {
                    float size = strength * (1f - (float)i / count);
                    points[i] = new Vector3(UnityEngine.Random.Range(-size, size), UnityEngine.Random.Range(-size, size),
                        UnityEngine.Random.Range(-size, size));
                }
                points[0] = new Vector3(0, 0, 0);
                points[count] = new Vector3(0, 0, 0);
            }

            internal override void Apply(float e, float t)
            {
                float segment = e * (points.Length - 1);
                int i = Math.Min((int)segment, points.Length - 2);
                Vector3 offset = Lerp(points[i], points[i + 1], segment - i);
                transform.localScale = new Vector3(startScale.x + offset.x, startScale.y + offset.y, startScale.z + offset.z);
            }
        }
    }
}
