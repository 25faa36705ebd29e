// Stand-in for the Android host (Mono.Android): java.lang.RuntimeException.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class RuntimeException : Exception
    {
        public RuntimeException() { }
        protected RuntimeException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
