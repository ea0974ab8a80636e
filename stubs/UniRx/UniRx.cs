// Stand-in for UniRx (no registry serves it): the timer, disposables and AddTo the scripts call.
// Timers run on System.Reactive, on a scheduler whose clock the Host's frame loop advances, as
// UniRx's main-thread scheduler follows Unity's frames.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;

namespace UniRx
{
    public class MainThreadScheduler : HistoricalScheduler { }

    public static class Scheduler
    {
        public static MainThreadScheduler MainThread = new MainThreadScheduler();
    }

    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return System.Reactive.Linq.Observable.Timer(dueTime, Scheduler.MainThread);
        }
    }

    /// <summary>Clear disposes everything added so far and starts empty.</summary>
    public class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> mDisposables = new List<IDisposable>();

        public void Add(IDisposable item) { mDisposables.Add(item); }

        public void Clear()
        {
            var items = mDisposables.ToArray();
            mDisposables.Clear();
            foreach (var item in items)
            {
                item.Dispose();
            }
        }

        public void Dispose() { Clear(); }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }
}
