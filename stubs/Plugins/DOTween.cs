// Stand-in for the DOTween plug-in: tweens run over the host's frames, eased by an Ease or a curve,
// and call OnComplete at their end. A tween whose target is destroyed dies with it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { InSine, OutSine, InQuad }

    public delegate void TweenCallback();

    public class Tween
    {
        private static readonly List<Tween> Running = new List<Tween>();
        private readonly UnityEngine.Object _target;
        private readonly float _duration;
        private readonly Action<float> _apply;
        private float _elapsed;
        /// <summary>
        /// Tweens start linear here, while DOTween's default ease is OutQuad.
        /// </summary>
        private Func<float, float> _ease = t => t;
        private TweenCallback _onComplete;

        static Tween()
        {
            Host.Updating += () =>
            {
                foreach (var tween in Running.ToList()) tween.Step(Time.deltaTime);
            };
        }

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            _target = target;
            _duration = duration;
            _apply = apply;
            Running.Add(this);
        }

        public void Kill() => Running.Remove(this);

        internal static int Kill(UnityEngine.Object target) => Running.RemoveAll(t => ReferenceEquals(t._target, target));

        public Tween SetEase(AnimationCurve curve)
        {
            _ease = curve.Evaluate;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            _ease = ease switch
            {
                Ease.InSine => t => 1 - Mathf.Cos(t * Mathf.PI / 2),
                Ease.OutSine => t => Mathf.Sin(t * Mathf.PI / 2),
                Ease.InQuad => t => t * t,
                _ => t => t,
            };
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        private void Step(float deltaTime)
        {
            if (_target == null)
            {
                Kill();
                return;
            }
            _elapsed += deltaTime;
            var t = _duration <= 0 ? 1 : Mathf.Clamp01(_elapsed / _duration);
            _apply(_ease(t));
            if (t < 1) return;
            Kill();
            _onComplete?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills the tweens running on the target, without their OnComplete; returns how many.</summary>
        public static int DOKill(this Component target) => Tween.Kill(target);

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            var start = target.color;
            return new Tween(target, duration, e => target.color = Color.LerpUnclamped(start, endValue, e));
        }

        /// <summary>
        /// This is a plain DOColor here; DOTween's blendable tween instead adds its change onto
        /// other colour tweens running on the same target.
        /// </summary>
        public static Tween DOBlendableColor(this SpriteRenderer target, Color endValue, float duration) => target.DOColor(endValue, duration);

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            var start = target.position;
            return new Tween(target, duration, e => target.position = new Vector3(start.x, start.y + (endValue - start.y) * e, start.z));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.localPosition;
            return new Tween(target, duration, e => target.localPosition = Vector3.LerpUnclamped(start, endValue, e));
        }
    }
}
