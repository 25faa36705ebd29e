// Stand-in for the Android host (Mono.Android): a Java array seen from C#. No Java VM runs here, so a
// handle converts to null.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public sealed partial class JavaArray<T> : Java.Lang.Object
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) { return null; }
    }
}
