// Stand-in for the Android host (Mono.Android): the flags of a window.
using System;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        Fullscreen = 1024,
        Secure = 8192,
    }
}
