// Stand-in for the Android host (Mono.Android): a JNI object reference (Java.Interop).
using System;

namespace Java.Interop
{
    public partial struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
        public bool IsValid { get { return Handle != IntPtr.Zero; } }
    }
}
