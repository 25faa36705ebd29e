// Stand-in for the Android host (Mono.Android): java.lang.Exception.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        protected Exception(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
