// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition
{
    public abstract partial class NativeHandle : Java.Lang.Object
    {
        protected NativeHandle(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected abstract void Release(long p0);
    }
}
