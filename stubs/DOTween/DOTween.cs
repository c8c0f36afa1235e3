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

    public enum LoopType { Yoyo }

    /// <summary>A tween from the value at its first step to an end value, eased, looped (every other loop backwards).</summary>
    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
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
            apply(Eval(loops > 0 && loops % 2 == 0 ? 0 : 1));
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
            apply(Eval(loop % 2 == 1 ? 1 - t : t));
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
        static Tweener To(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            Vector3 from = Vector3.zero;
            return TweenRunner.Add(target, duration, () => from = get(), t => set(from + (endValue - from) * t));
        }

        /// <summary>Tweens only y; the other parts are read afresh each step.</summary>
        static Tweener ToY(Object target, float duration, Func<Vector3> get, Action<Vector3> set, float endValue)
        {
            float from = 0;
            return TweenRunner.Add(target, duration, () => from = get().y, t =>
            {
                Vector3 p = get();
                p.y = from + (endValue - from) * t;
                set(p);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return ToY(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return ToY(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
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
        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops -1 repeats for ever; Yoyo is the only loop type.</summary>
        public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType)
        {
            // The loopType argument is ignored and every loop runs as Yoyo, whereas DOTween also
            // plays Restart, its default, and Incremental loops.
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }
    }
}
