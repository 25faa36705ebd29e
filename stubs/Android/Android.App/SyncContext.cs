// Stand-in for the Android host (Mono.Android): the UI thread's synchronization context. An `await`
// begun on the UI thread comes back through the main looper; async void methods (OnCreate, event
// handlers) count as running until they end, so the launcher waits for them.
using System.Threading;
using Android.OS;

namespace Android.App
{
    internal sealed partial class SyncContext : SynchronizationContext
    {
        private static int runningOperations;

        internal static int RunningOperations => Volatile.Read(ref runningOperations);

        public override void Post(SendOrPostCallback d, object state)
        {
            Looper.MainLooper.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Post(() =>
                {
                    try { d(state); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref runningOperations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref runningOperations);
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
