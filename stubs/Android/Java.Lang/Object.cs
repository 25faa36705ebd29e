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

        // JNI peer members bound types use; no Java VM runs here, so no handle is ever set.
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { }
        protected virtual IntPtr ThresholdClass { get { return IntPtr.Zero; } }
        protected virtual Type ThresholdType { get { return GetType(); } }
        protected virtual void Dispose(bool disposing) { }
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject { return null; }
        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject { return null; }

        public Class Class { get; }

        public virtual bool Equals(Object obj) { return base.Equals(obj); }

        // Java boxes a value put where an object is expected (a view's Tag, an adapter's item); the box
        // hands the value back on the explicit conversion.
        private object boxedValue;
        public static implicit operator Object(int value) { return new Object { boxedValue = value }; }
        public static implicit operator Object(string value) { return value == null ? null : new Object { boxedValue = value }; }
        public static explicit operator int(Object value) { return (int)value.boxedValue; }
        public static explicit operator string(Object value) { return value == null ? null : value.boxedValue as string ?? value.ToString(); }
        public override string ToString() { return boxedValue != null ? boxedValue.ToString() : base.ToString(); }
    }
}
