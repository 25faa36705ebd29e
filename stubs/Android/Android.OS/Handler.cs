// Stand-in for the Android host (Mono.Android): posts work to the UI thread's message loop.
using System;

namespace Android.OS
{
    public partial class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }

        // Posts removed by RemoveCallbacksAndMessages do not run.
        private int generation;

        public bool Post(Action action)
        {
            int posted = generation;
            Android.App.ActivityThread.Post(() => { if (posted == generation) action(); });
            return true;
        }

        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { generation++; }
    }
}
