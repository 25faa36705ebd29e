// Stand-in for the Android host (Mono.Android): one JNI call argument.
using System;

namespace Android.Runtime
{
    public partial struct JValue
    {
        public JValue(bool value) { }
        public JValue(int value) { }
        public JValue(long value) { }
        public JValue(float value) { }
        public JValue(IntPtr value) { }
        public JValue(IJavaObject value) { }
    }
}
