// Stand-in for the Evsanix barcode SDK's bound Java types: a device that is not here.
using System;
using Android.Runtime;

namespace Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder
{
    public abstract partial class ViewFinderBase : Java.Lang.Object
    {
        protected ViewFinderBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
