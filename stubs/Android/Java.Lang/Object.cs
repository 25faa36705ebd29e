// Stand-in for the Android host (Mono.Android): Java.Lang.Object, the base of every bound Java type.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object : IDisposable, IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }
        public IntPtr Handle { get; }
        public virtual void Dispose() { }
    }
}
