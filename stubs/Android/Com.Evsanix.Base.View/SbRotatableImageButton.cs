// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System;
using Android.Runtime;

namespace Com.Evsanix.Base.View
{
    public partial class SbRotatableImageButton : global::Android.Views.View
    {
        protected SbRotatableImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
