// Stand-in for the Android host (Mono.Android): java.lang.RuntimeException.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        protected RuntimeException(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
