// Stand-in for the Android host (Mono.Android): java.lang.ref.WeakReference.
using System;
using Android.Runtime;

namespace Java.Lang.Ref
{
    public partial class WeakReference : Java.Lang.Object
    {
        protected WeakReference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
