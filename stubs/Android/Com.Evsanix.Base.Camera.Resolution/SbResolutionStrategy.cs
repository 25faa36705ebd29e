// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Evsanix.Base.Camera.Resolution
{
    public abstract partial class SbResolutionStrategy : Java.Lang.Object
    {
        static IntPtr java_class_handle;
        protected static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("com/evsanix/base/camera/resolution/SbResolutionStrategy", ref java_class_handle); }
        }

        protected SbResolutionStrategy(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int GetIndexOfBestFittingResolution(IList<Size> p0, int p1, int p2);

        public partial class Size : Java.Lang.Object
        {
        }
    }
}
