/*
 * Gives managed code an abstract base for the Java ScanOverlayInternal class, which is itself a
 * ScanOverlay; a subclass overrides its six abstract members. Java reaches those overrides through
 * the Register attributes on the abstract members. Each attribute names a static getter that
 * builds a delegate once around a static n_ method, and that method maps the JNI handles to
 * managed peers and calls the override. The Context constructor creates the Java object in two
 * steps, allocation and then construction, and sets the peer's handle between them. The Java class
 * reference is looked up lazily and shared by all instances.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Android.Runtime;

using Android.Graphics;
using Android.OS;
using Android.Views;

using Android.Content;
using DraveLix.Android;

namespace Com.Evsanix.Barcodepicker.Internal
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/class[@name='ScanOverlayInternal']"
	[Register ("com/evsanix/barcodepicker/internal/ScanOverlayInternal", DoNotGenerateAcw=true)]
	public abstract class ScanOverlayInternal : ScanOverlay {
		/// <summary>
		/// Cache for the class lookup; it stays zero until class_ref is first read.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass with a ref argument fills java_class_handle on the first read and hands back
		/// the cached value after that, so the lookup happens once.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/internal/ScanOverlayInternal", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both name ScanOverlayInternal itself. The callback
		/// invoker above differs, because it reports each object's runtime class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override System.Type ThresholdType {
			get { return typeof (ScanOverlayInternal); }
		}

		/// <summary>
		/// Used when a managed peer is needed for a Java object that already exists; the handle and
		/// its ownership pass straight to the base.
		/// </summary>
		protected ScanOverlayInternal (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared across instances; it stays zero until the exact-type branch of the Context
		/// constructor first runs.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/class[@name='ScanOverlayInternal']/constructor[@name='ScanOverlayInternal' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe ScanOverlayInternal (Android.Content.Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already attached to this peer, and creating
			// another would replace it, so the constructor stops here.
			if (Handle != IntPtr.Zero)
				return;

			JValue *__args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// For a managed subclass, GetType() is passed so that the Java counterpart of that
			// subclass is instantiated rather than the base Java class. That constructor is found
			// from the descriptor string.
			if (GetType () != typeof (ScanOverlayInternal)) {
				// TransferLocalRef hands the local reference from the allocation step to the peer,
				// which owns it from then on.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				// The Java constructor runs only here, after SetHandle. The peer therefore already
				// holds its handle if that constructor calls back into overridden members.
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", __args);
				return;
			}

			// When the runtime type is this class itself, the constructor ID is fetched once and
			// kept in the static field.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, __args),
				JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, __args);
		}

		/// <summary>
		/// Each cb_ field holds its delegate once it has been created. The matching Get...Handler
		/// method is the one named in a Register attribute on an abstract member below.
		/// </summary>
		static Delegate cb_getMissingCameraPermissionInfoText;
#pragma warning disable 0169
		static Delegate GetGetMissingCameraPermissionInfoTextHandler ()
		{
			if (cb_getMissingCameraPermissionInfoText == null)
				cb_getMissingCameraPermissionInfoText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMissingCameraPermissionInfoText);
			return cb_getMissingCameraPermissionInfoText;
		}

		/// <summary>
		/// A Java call to getMissingCameraPermissionInfoText lands here. The override supplies a
		/// managed string, which is copied into a new Java string, and that string's handle is
		/// returned to the caller.
		/// </summary>
		static IntPtr n_GetMissingCameraPermissionInfoText (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.MissingCameraPermissionInfoText);
		}
#pragma warning restore 0169

		static Delegate cb_setAutoFocusOnTapEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetAutoFocusOnTapEnabled_ZHandler ()
		{
			if (cb_setAutoFocusOnTapEnabled_Z == null)
				cb_setAutoFocusOnTapEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoFocusOnTapEnabled_Z);
			return cb_setAutoFocusOnTapEnabled_Z;
		}

		/// <summary>
		/// The JNI boolean arrives already as a bool and is forwarded unchanged to the override.
		/// </summary>
		static void n_SetAutoFocusOnTapEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAutoFocusOnTapEnabled (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setPinchToZoomEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetPinchToZoomEnabled_ZHandler ()
		{
			if (cb_setPinchToZoomEnabled_Z == null)
				cb_setPinchToZoomEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetPinchToZoomEnabled_Z);
			return cb_setPinchToZoomEnabled_Z;
		}

		static void n_SetPinchToZoomEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPinchToZoomEnabled (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setPreviewMargins_II;
#pragma warning disable 0169
		static Delegate GetSetPreviewMargins_IIHandler ()
		{
			if (cb_setPreviewMargins_II == null)
				cb_setPreviewMargins_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetPreviewMargins_II);
			return cb_setPreviewMargins_II;
		}

		/// <summary>
		/// Both ints are forwarded in their original order; what each margin means is up to the
		/// override.
		/// </summary>
		static void n_SetPreviewMargins_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPreviewMargins (p0, p1);
		}
#pragma warning restore 0169

		static Delegate cb_setScanningActive_Z;
#pragma warning disable 0169
		static Delegate GetSetScanningActive_ZHandler ()
		{
			if (cb_setScanningActive_Z == null)
				cb_setScanningActive_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetScanningActive_Z);
			return cb_setScanningActive_Z;
		}

		/// <summary>
		/// Relays a Java call to setScanningActive to the subclass override. The peer is found from
		/// native__this without taking over its reference.
		/// </summary>
		static void n_SetScanningActive_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScanningActive (p0);
		}
#pragma warning restore 0169

		static Delegate cb_setViewfinderCenter_Landroid_graphics_PointF_;
#pragma warning disable 0169
		static Delegate GetSetViewfinderCenter_Landroid_graphics_PointF_Handler ()
		{
			if (cb_setViewfinderCenter_Landroid_graphics_PointF_ == null)
				cb_setViewfinderCenter_Landroid_graphics_PointF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetViewfinderCenter_Landroid_graphics_PointF_);
			return cb_setViewfinderCenter_Landroid_graphics_PointF_;
		}

		static void n_SetViewfinderCenter_Landroid_graphics_PointF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The point handle belongs to the caller, so the PointF peer is created with
			// DoNotTransfer and does not own the reference.
			Android.Graphics.PointF p0 = global::Java.Lang.Object.GetObject<Android.Graphics.PointF> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderCenter (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/class[@name='ScanOverlayInternal']/method[@name='getMissingCameraPermissionInfoText' and count(parameter)=0]"
		public abstract string MissingCameraPermissionInfoText {
			// The attribute sits on the getter because on the Java side this is the method
			// getMissingCameraPermissionInfoText. Its descriptor ()Ljava/lang/String; marks a
			// method that takes no arguments and returns a String.
			[Register ("getMissingCameraPermissionInfoText", "()Ljava/lang/String;", "GetGetMissingCameraPermissionInfoTextHandler")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/class[@name='ScanOverlayInternal']/method[@name='setAutoFocusOnTapEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setAutoFocusOnTapEnabled", "(Z)V", "GetSetAutoFocusOnTapEnabled_ZHandler")]
		public abstract void SetAutoFocusOnTapEnabled (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/class[@name='ScanOverlayInternal']/method[@name='setPinchToZoomEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setPinchToZoomEnabled", "(Z)V", "GetSetPinchToZoomEnabled_ZHandler")]
		public abstract void SetPinchToZoomEnabled (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/class[@name='ScanOverlayInternal']/method[@name='setPreviewMargins' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setPreviewMargins", "(II)V", "GetSetPreviewMargins_IIHandler")]
		public abstract void SetPreviewMargins (int p0, int p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/class[@name='ScanOverlayInternal']/method[@name='setScanningActive' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setScanningActive", "(Z)V", "GetSetScanningActive_ZHandler")]
		public abstract void SetScanningActive (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/class[@name='ScanOverlayInternal']/method[@name='setViewfinderCenter' and count(parameter)=1 and parameter[1][@type='android.graphics.PointF']]"
		[Register ("setViewfinderCenter", "(Landroid/graphics/PointF;)V", "GetSetViewfinderCenter_Landroid_graphics_PointF_Handler")]
		public abstract void SetViewfinderCenter (Android.Graphics.PointF p0);
	}
}
