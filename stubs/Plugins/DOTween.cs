// Stand-in for DOTween (DG.Tweening): DOLocalMoveX tweens with an ease and OnComplete, run each frame by a hidden
// "[DOTween]" object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutBack }

    public delegate void TweenCallback();

    public class Tweener
    {
        private readonly Transform _target;
        private readonly Action<float> _set;
        private readonly float _from, _to, _duration;
        private float _elapsed;
        private Ease _ease = Ease.OutQuad;
        private TweenCallback _onComplete;

        internal Tweener(Transform target, float from, float to, float duration, Action<float> set)
        {
            _target = target;
            _from = from;
            _to = to;
            _duration = duration;
            _set = set;
            DOTweenComponent.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        // False once finished; a tween whose target was destroyed just stops.
        internal bool Step(float delta)
        {
            if (_target == null)
            {
                return false;
            }
            _elapsed += delta;
            float t = _duration <= 0f ? 1f : Mathf.Clamp01(_elapsed / _duration);
            _set(_from + (_to - _from) * Evaluate(t));
            if (t < 1f)
            {
                return true;
            }
            if (_onComplete != null)
            {
                _onComplete();
            }
            return false;
        }

        private float Evaluate(float t)
        {
            const float s = 1.70158f;
            switch (_ease)
            {
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                default: return -t * (t - 2f);
            }
        }
    }

    public static class ShortcutExtensions
    {
        // From the current local x to endValue in duration seconds.
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            // The start x is read when the tween is created, while DOTween reads it when the tween
            // first starts, so a move made in between would change DOTween's starting point but
            // not this one.
            return new Tweener(target, target.localPosition.x, endValue, duration, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            });
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent _instance;
        private static readonly List<Tweener> Tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (_instance == null)
            {
                Tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DOTweenComponent>();
            }
            Tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tweener tween in Tweens.ToArray())
            {
                if (!tween.Step(Time.deltaTime))
                {
                    Tweens.Remove(tween);
                }
            }
        }
    }
}
