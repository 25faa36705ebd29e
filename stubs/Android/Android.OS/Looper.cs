// Stand-in for the Android host (Mono.Android): the message loop of a thread. The main looper is
// the UI thread's queue (see Android.App.ActivityThread): work posted to it runs, in order, when the
// launcher pumps it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public sealed partial class Looper : Java.Lang.Object
    {
        private static Looper mainLooper;

        [ThreadStatic]
        private static Looper threadLooper;

        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly object gate = new object();
        private int pendingDelayed;

        private Looper(Thread thread)
        {
            Thread = thread;
        }

        internal Thread Thread { get; }

        internal bool IsCurrentThread => Thread == System.Threading.Thread.CurrentThread;

        public static Looper MyLooper() { return threadLooper; }

        internal static Looper MainLooper => mainLooper;

        /// <summary>Makes the calling thread the UI thread.</summary>
        internal static void PrepareMainLooper()
        {
            mainLooper = new Looper(System.Threading.Thread.CurrentThread);
            threadLooper = mainLooper;
        }

        internal void Post(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Posts after the delay; a short delay counts as pending work until it is posted.</summary>
        internal void PostDelayed(Action action, long delayMillis, Func<bool> stillWanted)
        {
            if (delayMillis <= 0)
            {
                Post(action);
                return;
            }

            bool counted = delayMillis <= ShortDelayMillis;
            if (counted)
            {
                Interlocked.Increment(ref pendingDelayed);
            }

            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                if (counted)
                {
                    Interlocked.Decrement(ref pendingDelayed);
                }

                if (stillWanted())
                {
                    Post(action);
                }
                else
                {
                    Post(() => { });
                }
            }, null, delayMillis, Timeout.Infinite);
        }

        /// <summary>Delays up to this long are waited for before the UI counts as idle.</summary>
        internal const long ShortDelayMillis = 2000;

        internal bool HasPendingDelayed => Volatile.Read(ref pendingDelayed) > 0;

        /// <summary>Takes the next queued action, waiting up to the timeout for one.</summary>
        internal Action Next(int timeoutMillis)
        {
            lock (gate)
            {
                if (queue.Count == 0 && timeoutMillis > 0)
                {
                    Monitor.Wait(gate, timeoutMillis);
                }

                return queue.Count > 0 ? queue.Dequeue() : null;
            }
        }
    }
}
