// Stand-in for the Android host (Mono.Android): Java.Lang.Throwable, the base of bound Java exceptions.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        /// <summary>
        /// Unlike Mono.Android, this stub drops the handle and the Java message.
        /// </summary>
        protected Throwable(IntPtr javaReference, JniHandleOwnership transfer) { }
        public IntPtr Handle { get; }
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { }
        protected virtual IntPtr ThresholdClass { get { return IntPtr.Zero; } }
        protected virtual Type ThresholdType { get { return GetType(); } }
        public void Dispose() { }
    }
}
