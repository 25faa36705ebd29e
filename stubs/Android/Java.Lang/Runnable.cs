// Stand-in for the Android host (Mono.Android): java.lang.Runnable over a managed action.
using System;

namespace Java.Lang
{
    public sealed partial class Runnable : Object, IRunnable
    {
        public Runnable(Action handler) { this.handler = handler; }
        private readonly Action handler;
        public void Run() { handler?.Invoke(); }
    }
}
