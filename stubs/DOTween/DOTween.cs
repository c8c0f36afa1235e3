// Stand-in for DOTween (DG.Tweening tween library): tweens run over frames on the engine's player loop; called members only.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutBack }

    public enum LoopType { Restart, Yoyo }

    /// <summary>A tween from the value at its first step to an end value, eased, looped.</summary>
    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;
        internal bool active = true, started;

        public void Kill(bool complete = false)
        {
            if (!active) return;
            active = false;
            if (complete) Finish();
        }

        void Begin()
        {
            if (started) return;
            started = true;
            begin();
        }

        void Finish()
        {
            Begin();
            apply(Eval(loops > 0 && loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1));
            if (onComplete != null) onComplete();
        }

        float Eval(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
                default: return t * (2 - t);
            }
        }

        internal void Step(float dt)
        {
            Object o = target as Object;
            if (!ReferenceEquals(o, null) && o == null)
            {
                active = false;
                return;
            }
            Begin();
            elapsed += dt;
            if (duration <= 0 || (loops > 0 && elapsed >= duration * loops))
            {
                active = false;
                Finish();
                return;
            }
            int loop = (int)(elapsed / duration);
            float t = elapsed / duration - loop;
            apply(Eval(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t));
        }
    }

    /// <summary>Hidden object whose Update advances every running tween.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner sRunner;
        readonly List<Tweener> mTweens = new List<Tweener>();

        internal static Tweener Add(object target, float duration, Action begin, Action<float> apply)
        {
            if (sRunner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                sRunner = go.AddComponent<TweenRunner>();
            }
            Tweener t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            sRunner.mTweens.Add(t);
            return t;
        }

        internal static int Kill(object target, bool complete)
        {
            if (sRunner == null || target == null) return 0;
            int n = 0;
            foreach (Tweener t in sRunner.mTweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        void Update()
        {
            foreach (Tweener t in mTweens.ToArray())
            {
                if (t.active) t.Step(Time.deltaTime);
            }
            mTweens.RemoveAll(t => !t.active);
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return TweenRunner.Add(target, duration, () => from = target.localScale, t => target.localScale = Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return TweenRunner.Add(target, duration, () => from = target.position, t => target.position = Lerp(from, endValue, t));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return TweenRunner.Add(target, duration, () => from = target.localPosition, t => target.localPosition = Lerp(from, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return TweenRunner.Add(target, duration, () => from = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = from + (endValue - from) * t;
                target.localPosition = p;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = Vector2.zero;
            return TweenRunner.Add(target, duration, () => from = target.anchoredPosition, t => target.anchoredPosition = Lerp(from, endValue, t));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float from = 0;
            return TweenRunner.Add(target, duration, () => from = target.anchoredPosition.y, t =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = from + (endValue - from) * t;
                target.anchoredPosition = p;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color a = Color.white;
            return TweenRunner.Add(target, duration, () => a = target.color, t => target.color =
                new Color(a.r + (endValue.r - a.r) * t, a.g + (endValue.g - a.g) * t, a.b + (endValue.b - a.b) * t, a.a + (endValue.a - a.a) * t));
        }

        /// <summary>Kills the tweens running on target (completing them first if asked); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) { return TweenRunner.Kill(target, complete); }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tweener
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops -1 repeats for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tweener
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }
}
