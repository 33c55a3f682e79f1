// The phone's UI thread: the app's work posted to it runs here, one piece after the other.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace brivinix.Phone
{
    /// <summary>
    /// Posting never runs work, only queues it. Nothing runs until RunNext is called, one item at a
    /// time in posting order.
    /// </summary>
    public class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public override void Post(SendOrPostCallback callback, object state)
        {
            queue.Add(() => callback(state));
        }

        // Work sent from another thread runs on the UI thread in its turn; the sender waits for it.
        public override void Send(SendOrPostCallback callback, object state)
        {
            // On the UI thread itself the work runs inline. Waiting there would never end, since
            // only this thread drains the queue.
            if (Current == this)
            {
                callback(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Post(s => { callback(s); done.Set(); }, state);
            done.Wait();
        }

        public bool RunNext(int waitMilliseconds)
        {
            // False when nothing arrives within the wait; the work is not run then.
            if (!queue.TryTake(out var work, waitMilliseconds))
            {
                return false;
            }
            work();
            return true;
        }

        // The app is settled when nothing waits for the UI thread, no timer runs and no background work is left.
        public static bool BackgroundIdle()
        {
            ThreadPool.GetAvailableThreads(out var availableWorkers, out _);
            ThreadPool.GetMaxThreads(out var maxWorkers, out _);
            return Timer.ActiveCount == 0 && ThreadPool.PendingWorkItemCount == 0 && availableWorkers == maxWorkers;
        }
    }
}
