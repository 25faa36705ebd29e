/*
 * Wraps a Java view-finder class for managed code and offers two ways to create a Java instance.
 * One constructor takes three arguments; the other takes four, with another ViewFinderBase placed
 * third. Both follow the same steps: return at once if a handle is already bound, pack the
 * arguments, then create the object. A managed subclass is created from its runtime type, and this
 * exact type calls the Java constructor through a method ID cached for each signature. Both
 * constructors share one lazily found class handle.
 */
using System;
using Android.Runtime;
namespace Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui.viewfinder']/class[@name='ViewFinder']"
	[global::Android.Runtime.Register ("com/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinder", DoNotGenerateAcw=true)]
	public class ViewFinder : global::Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder.ViewFinderBase {
		/// <summary>
		/// Filled on the first read of class_ref and shared by both constructors and the threshold
		/// properties.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinder", ref java_class_handle);
			}
		}

		/// <summary>
		/// Gives the base wrapper this class's Java handle, so member lookups resolve against
		/// ViewFinder.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Pairs with ThresholdClass; the base wrapper compares this type with the runtime type
		/// when deciding which class to resolve members on.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ViewFinder); }
		}

		/// <summary>
		/// Binds to a Java object that already exists; no Java constructor runs on this path.
		/// </summary>
		protected ViewFinder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID for the three-argument constructor; kept apart from the four-argument ID
		/// because each signature resolves to its own constructor.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_ZI;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui.viewfinder']/class[@name='ViewFinder']/constructor[@name='ViewFinder' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='boolean'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;ZI)V", "")]
		public unsafe ViewFinder (global::Android.Content.Context p0, bool p1, int p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a handle is already set, so no duplicate Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// Packed as Context, boolean, int, matching the "(Landroid/content/Context;ZI)V"
			// signature position by position.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			// A managed subclass is created from its own runtime type, because the Java object
			// must be that subclass's peer rather than a plain ViewFinder.
			if (GetType () != typeof (ViewFinder)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;ZI)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;ZI)V", __args);
				return;
			}

			// Looked up once; every later ViewFinder created with three arguments reuses it.
			if (id_ctor_Landroid_content_Context_ZI == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ZI = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;ZI)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_ZI, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_ZI, __args);
			// Only p0 is a reference; the boolean and int were copied into the argument block, so
			// they need no keep-alive.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Cached ID for the four-argument constructor; it stays zero until that constructor first
		/// runs for this exact type.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui.viewfinder']/class[@name='ViewFinder']/constructor[@name='ViewFinder' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='boolean'] and parameter[3][@type='com.evsanix.barcodepicker.internal.gui.viewfinder.ViewFinderBase'] and parameter[4][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;ZLcom/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase;I)V", "")]
		public unsafe ViewFinder (global::Android.Content.Context p0, bool p1, global::Com.Evsanix.Barcodepicker.Internal.Gui.Viewfinder.ViewFinderBase p2, int p3)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the three-argument form: an existing handle means nothing more is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// The extra ViewFinderBase sits third, between the boolean and the int, as the
			// signature string orders it.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			// The subclass path passes only the signature, so this path skips the cached method
			// ID.
			if (GetType () != typeof (ViewFinder)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;ZLcom/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase;I)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;ZLcom/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase;I)V", __args);
				return;
			}

			// Resolved from class_ref, which also triggers the class lookup if nothing has read it
			// before.
			if (id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;ZLcom/evsanix/barcodepicker/internal/gui/viewfinder/ViewFinderBase;I)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_ZLcom_evsanix_barcodepicker_internal_gui_viewfinder_ViewFinderBase_I, __args);
			// Both reference arguments stay reachable until the Java constructor call that used
			// their handles is finished.
			GC.KeepAlive (p0);
			GC.KeepAlive (p2);
		}

	}
}
