// Stand-in for the Android host (Mono.Android): wraps managed callbacks that Java calls through JNI.
using System;

namespace Android.Runtime
{
    public static partial class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) { return dlg; }
    }
}
