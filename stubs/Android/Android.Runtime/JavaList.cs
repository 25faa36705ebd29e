// Stand-in for the Android host (Mono.Android): a java.util.List seen from C#. No Java VM runs here,
// so a handle converts to null and a list to IntPtr.Zero.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public partial class JavaList<T> : Java.Lang.Object
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) { return null; }
        public static IntPtr ToLocalJniHandle(IList<T> items) { return IntPtr.Zero; }
    }
}
