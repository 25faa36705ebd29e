/*
 * Concrete C# wrapper for Java ViewFinderBase objects. It only passes the handle and ownership to
 * the base and reports its own type as ThresholdType.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder {
	[global::Android.Runtime.RegisterAttribute ("com/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase", DoNotGenerateAcw=true)]
	internal class ViewFinderBaseInvoker : Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder.ViewFinderBase {

		public ViewFinderBaseInvoker (System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		protected override Type ThresholdType {
			get { return typeof (ViewFinderBaseInvoker); }
		}
	}
}
