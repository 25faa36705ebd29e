// Stand-in for the Android host (Mono.Android): a java.util.Map seen from C#. No Java VM runs here,
// so a handle converts to null and a dictionary to IntPtr.Zero.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public partial class JavaDictionary<K, V> : Java.Lang.Object
    {
        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) { return null; }
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary) { return IntPtr.Zero; }
    }
}
