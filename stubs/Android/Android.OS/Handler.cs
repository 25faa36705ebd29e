// Stand-in for the Android host (Mono.Android): posts work to a thread's message loop.
using System;

namespace Android.OS
{
    public partial class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }
        public bool Post(Action action) { return true; }

        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
    }
}
