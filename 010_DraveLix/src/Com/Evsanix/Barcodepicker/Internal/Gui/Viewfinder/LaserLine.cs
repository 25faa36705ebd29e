/*
 * Wraps a Java view-finder class so managed code can hold and create its instances through JNI.
 * The Java class handle is looked up on first use and cached in a static field. ThresholdClass and
 * ThresholdType give that class and this managed type to the base wrapper. The four-argument
 * constructor creates the Java object: a managed subclass is created by its runtime type, and this
 * exact type calls the Java constructor through a cached method ID.
 */
using System;
using Android.Runtime;
namespace Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui.viewfinder']/class[@name='LaserLine']"
	[global::Android.Runtime.Register ("com/evsanix/barcodepicker/internal/gui/viewfinder/LaserLine", DoNotGenerateAcw=true)]
	public class LaserLine : global::Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder.ViewFinderBase {
		/// <summary>
		/// Zero until class_ref first runs; FindClass fills it through the ref argument, so later
		/// reads reuse the stored handle.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/internal/gui/viewfinder/LaserLine", ref java_class_handle);
			}
		}

		/// <summary>
		/// Reports this class's Java handle so base-class lookups resolve against LaserLine instead
		/// of ViewFinderBase.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (LaserLine); }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one; transfer decides whether this
		/// wrapper takes over the given JNI reference.
		/// </summary>
		protected LaserLine (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui.viewfinder']/class[@name='LaserLine']/constructor[@name='LaserLine' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='boolean'] and parameter[3][@type='com.evsanix.barcodepicker.internal.gui.viewfinder.ViewFinderBase'] and parameter[4][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;ZLcom/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase;I)V", "")]
		public unsafe LaserLine (global::Android.Content.Context p0, bool p1, global::Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder.ViewFinderBase p2, int p3)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already bound, so a second one is not
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// Arguments are packed in the order of the signature string (Context, boolean,
			// ViewFinderBase, int), so reordering either one breaks the call.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			// A managed subclass needs a Java object of its own peer type, so it is created from
			// GetType() and the signature instead of this class's cached constructor ID.
			if (GetType () != typeof (LaserLine)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;ZLcom/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase;I)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;ZLcom/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase;I)V", __args);
				return;
			}

			// Resolved once and then reused by every later construction of this exact type.
			if (id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;ZLcom/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase;I)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I, __args);
			// Keeps both reference arguments reachable until the JNI call that read their handles
			// has returned.
			GC.KeepAlive (p0);
			GC.KeepAlive (p2);
		}

	}
}
