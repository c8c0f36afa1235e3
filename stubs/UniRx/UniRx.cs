// Stand-in for UniRx (reactive extensions for Unity): observables that run on the engine's player loop; called members only.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public static class Observable
    {
        class AnyObservable<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> mSubscribe;
            public AnyObservable(Func<IObserver<T>, IDisposable> subscribe) { mSubscribe = subscribe; }
            public IDisposable Subscribe(IObserver<T> observer) { return mSubscribe(observer); }
        }

        class AnyObserver<T> : IObserver<T>
        {
            readonly Action<T> mOnNext;
            readonly Action mOnCompleted;
            public AnyObserver(Action<T> onNext, Action onCompleted = null) { mOnNext = onNext; mOnCompleted = onCompleted; }
            public void OnNext(T value) { mOnNext(value); }
            public void OnError(Exception error) { throw error; }
            public void OnCompleted() { if (mOnCompleted != null) mOnCompleted(); }
        }

        internal class AnyDisposable : IDisposable
        {
            Action mDispose;
            public AnyDisposable(Action dispose) { mDispose = dispose; }
            public void Dispose()
            {
                Action d = mDispose;
                mDispose = null;
                if (d != null) d();
            }
        }

        /// <summary>Runs the coroutine on subscribe; emits one Unit and completes when it ends.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return new AnyObservable<Unit>(o =>
            {
                RxRunner runner = RxRunner.Get();
                Coroutine c = runner.StartCoroutine(Run(coroutine(), o));
                return new AnyDisposable(() => { if (runner != null) runner.StopCoroutine(c); });
            });
        }

        static IEnumerator Run(IEnumerator routine, IObserver<Unit> o)
        {
            while (routine.MoveNext()) yield return routine.Current;
            o.OnNext(Unit.Default);
            o.OnCompleted();
        }

        /// <summary>Emits the count of updates since subscribing, once per Update.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return new AnyObservable<long>(o =>
            {
                long n = 0;
                Action tick = () => o.OnNext(n++);
                RxRunner runner = RxRunner.Get();
                runner.Ticks.Add(tick);
                return new AnyDisposable(() => runner.Ticks.Remove(tick));
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new AnyObservable<T>(o => source.Subscribe(new AnyObserver<T>(x => { if (predicate(x)) o.OnNext(x); }, o.OnCompleted)));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(new AnyObserver<T>(_ => { }));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnyObserver<T>(onNext));
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes the subscription once the component is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            RxRunner.Get().Owned.Add(new KeyValuePair<Component, IDisposable>(component, disposable));
            return disposable;
        }
    }

    /// <summary>Hidden object that runs the coroutines and update streams.</summary>
    internal class RxRunner : MonoBehaviour
    {
        static RxRunner sRunner;
        internal readonly List<Action> Ticks = new List<Action>();
        internal readonly List<KeyValuePair<Component, IDisposable>> Owned = new List<KeyValuePair<Component, IDisposable>>();

        internal static RxRunner Get()
        {
            if (sRunner == null)
            {
                GameObject go = new GameObject("[UniRx]");
                DontDestroyOnLoad(go);
                sRunner = go.AddComponent<RxRunner>();
            }
            return sRunner;
        }

        void Update()
        {
            foreach (KeyValuePair<Component, IDisposable> p in Owned.ToArray())
            {
                if (p.Key == null)
                {
                    Owned.Remove(p);
                    p.Value.Dispose();
                }
            }
            foreach (Action tick in Ticks.ToArray())
            {
                if (Ticks.Contains(tick)) tick();
            }
        }
    }
}
