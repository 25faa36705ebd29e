/*
 * Exposes a Java activity class to .NET through JNI, so managed code can create it, read and write
 * its picker field, and call or override its scan hooks. Each bound method looks up its JNI method
 * ID once, caches it in a static field, packs its arguments into a stack-allocated JValue array
 * and calls into Java. Java calls into managed code through static n_ methods, which the runtime
 * finds by the handler names in the Register attributes. These methods wrap the raw handles in
 * managed objects and dispatch to the virtual methods, so a managed subclass can override them.
 * ThresholdClass and ThresholdType decide whether a call dispatches virtually or goes straight to
 * this class's Java implementation.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerActivity']"
	[global::Android.Runtime.Register ("com/evsanix/barcodepicker/BarcodePickerActivity", DoNotGenerateAcw=true)]
	public class BarcodePickerActivity : global::Android.App.Activity, global::DraveLix.Android.IOnScanListener {

		/// <summary>
		/// Each constant mirrors the Java static field named in its Register attribute. It is a C#
		/// compile-time value and is never read through JNI, so it must equal the Java string or
		/// the two sides will use different keys.
		/// </summary>
		[Register ("EXTRA_APP_KEY")]
		public const string ExtraAppKey = "appKey";

		[Register ("EXTRA_CAMERA_FACING_PREFERENCE")]
		public const string ExtraCameraFacingPreference = "cameraFacingPreference";

		[Register ("EXTRA_CAMERA_SWITCH_VISIBILITY")]
		public const string ExtraCameraSwitchVisibility = "cameraSwitchVisibility";

		[Register ("EXTRA_ENABLED_SYMBOLOGIES")]
		public const string ExtraEnabledSymbologies = "enabledSymbologies";

		[Register ("EXTRA_GUI_STYLE")]
		public const string ExtraGuiStyle = "guiStyle";

		[Register ("EXTRA_RESTRICT_SCANNING_AREA")]
		public const string ExtraRestrictScanningArea = "restrictScanningArea";

		[Register ("EXTRA_SCANNING_AREA_HEIGHT")]
		public const string ExtraScanningAreaHeight = "scanningAreaHeight";

		[Register ("EXTRA_SHOW_TORCH_BUTTON")]
		public const string ExtraShowTorchButton = "showTorchButton";

		/// <summary>
		/// Cached JNI field ID for mBarcodePicker, shared by the getter and setter. It stays zero
		/// until the property is first used, and is then resolved once against class_ref.
		/// </summary>
		static IntPtr mBarcodePicker_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerActivity']/field[@name='mBarcodePicker']"
		[Register ("mBarcodePicker")]
		protected global::DraveLix.Android.BarcodePicker MBarcodePicker {
			// GetObjectField returns a new local reference. TransferLocalRef hands that reference
			// to GetObject, which takes ownership, so the getter does not delete it.
			get {
				if (mBarcodePicker_jfieldId == IntPtr.Zero)
					mBarcodePicker_jfieldId = JNIEnv.GetFieldID (class_ref, "mBarcodePicker", "Lcom/evsanix/barcodepicker/BarcodePicker;");
				return global::Java.Lang.Object.GetObject<global::DraveLix.Android.BarcodePicker> (JNIEnv.GetObjectField (Handle, mBarcodePicker_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			// ToLocalJniHandle makes a local reference for the managed value. The finally block
			// deletes it even if SetField throws, so repeated writes do not pile up local
			// references.
			set {
				if (mBarcodePicker_jfieldId == IntPtr.Zero)
					mBarcodePicker_jfieldId = JNIEnv.GetFieldID (class_ref, "mBarcodePicker", "Lcom/evsanix/barcodepicker/BarcodePicker;");
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mBarcodePicker_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}
		/// <summary>
		/// Filled in by FindClass the first time class_ref is read. The new modifier hides the base
		/// binding's member of the same name, so this class caches its own Java class and not the
		/// parent's.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/BarcodePickerActivity", ref java_class_handle);
			}
		}

		/// <summary>
		/// Bound methods compare GetType() with ThresholdType. When a managed subclass is the
		/// caller, they call the Java method on ThresholdClass non-virtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BarcodePickerActivity); }
		}

		/// <summary>
		/// Used when an existing Java instance is wrapped. The transfer value says whether this
		/// wrapper takes over javaReference.
		/// </summary>
		protected BarcodePickerActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerActivity']/constructor[@name='BarcodePickerActivity' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BarcodePickerActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already bound to this wrapper, for example
			// when the Java side created it. In that case no second Java instance is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java object is created from the subclass type, so
				// Java calls reach the subclass's overrides. Creation is split into Start and
				// Finish calls, and the handle is set between them.
				if (GetType () != typeof (BarcodePickerActivity)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V", new JValue[0]),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// For the exact bound type, the Java no-argument constructor is called through its
				// cached <init> method ID.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue[0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// The delegate is built once and kept in a static field. The runtime registers it as the
		/// Java native method, and the static field keeps it from being collected.
		/// </summary>
		static Delegate cb_buildCancelResult_Landroid_content_Intent_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime calls this by the name given as the third argument of the Register attribute
		/// on BuildCancelResult.
		/// </summary>
		static Delegate GetBuildCancelResult_Landroid_content_Intent_Handler ()
		{
			if (cb_buildCancelResult_Landroid_content_Intent_ == null)
				cb_buildCancelResult_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_BuildCancelResult_Landroid_content_Intent_);
			return cb_buildCancelResult_Landroid_content_Intent_;
		}

		/// <summary>
		/// Java enters here. DoNotTransfer is used because the incoming references belong to the
		/// JNI call frame and are released when the call returns. The wrapped activity is then
		/// given the virtual call, so any managed override runs.
		/// </summary>
		static void n_BuildCancelResult_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DraveLix.Android.BarcodePickerActivity __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.BarcodePickerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Intent p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.BuildCancelResult (p0);
		}
#pragma warning restore 0169

		static IntPtr id_buildCancelResult_Landroid_content_Intent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerActivity']/method[@name='buildCancelResult' and count(parameter)=1 and parameter[1][@type='android.content.Intent']]"
		[Register ("buildCancelResult", "(Landroid/content/Intent;)V", "GetBuildCancelResult_Landroid_content_Intent_Handler")]
		protected virtual unsafe void BuildCancelResult (global::Android.Content.Intent? p0)
		{
			if (id_buildCancelResult_Landroid_content_Intent_ == IntPtr.Zero)
				id_buildCancelResult_Landroid_content_Intent_ = JNIEnv.GetMethodID (class_ref, "buildCancelResult", "(Landroid/content/Intent;)V");
			// One JValue slot per Java parameter, in signature order. stackalloc avoids a heap
			// allocation on each call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			// On the exact bound type, the call dispatches virtually in Java. On a managed
			// subclass, a virtual call would come back through n_BuildCancelResult to the override
			// and recurse. So this branch calls this class's Java implementation directly, and
			// looks up its method ID on every call.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_buildCancelResult_Landroid_content_Intent_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "buildCancelResult", "(Landroid/content/Intent;)V"), __args);
			// Keeps the managed Intent wrapper reachable until the Java call has returned, so its
			// Java reference stays valid while JNI uses it.
			GC.KeepAlive (p0);
		}

		static Delegate cb_buildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_;
#pragma warning disable 0169
		static Delegate GetBuildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_Handler ()
		{
			if (cb_buildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_ == null)
				cb_buildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_BuildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_);
			return cb_buildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_;
		}

		/// <summary>
		/// Same entry pattern as the cancel callback, but it wraps two handles: the Intent, and the
		/// session as IScanSession.
		/// </summary>
		static void n_BuildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::DraveLix.Android.BarcodePickerActivity __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.BarcodePickerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Intent p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::DraveLix.Android.IScanSession p1 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.IScanSession> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.BuildSuccessResult (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_buildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerActivity']/method[@name='buildSuccessResult' and count(parameter)=2 and parameter[1][@type='android.content.Intent'] and parameter[2][@type='com.evsanix.barcodepicker.ScanSession']]"
		[Register ("buildSuccessResult", "(Landroid/content/Intent;Lcom/evsanix/barcodepicker/ScanSession;)V", "GetBuildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_Handler")]
		protected virtual unsafe void BuildSuccessResult (global::Android.Content.Intent p0, global::DraveLix.Android.IScanSession? p1)
		{
			if (id_buildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_ == IntPtr.Zero)
				id_buildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_ = JNIEnv.GetMethodID (class_ref, "buildSuccessResult", "(Landroid/content/Intent;Lcom/evsanix/barcodepicker/ScanSession;)V");
			// Slot 0 is the Intent and slot 1 is the session. Java reads them in this order, which
			// must match the signature string.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_buildSuccessResult_Landroid_content_Intent_Lcom_evsanix_barcodepicker_ScanSession_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "buildSuccessResult", "(Landroid/content/Intent;Lcom/evsanix/barcodepicker/ScanSession;)V"), __args);
			// Both wrappers are kept alive until the Java call has finished with their references.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		static Delegate cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
#pragma warning disable 0169
		/// <summary>
		/// Registered for didScan, the method that also implements the listener interface. Java can
		/// therefore deliver scan results to this activity both as a listener and as an overridable
		/// hook.
		/// </summary>
		static Delegate GetDidScan_Lcom_evsanix_barcodepicker_ScanSession_Handler ()
		{
			if (cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_ == null)
				cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidScan_Lcom_evsanix_barcodepicker_ScanSession_);
			return cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
		}

		static void n_DidScan_Lcom_evsanix_barcodepicker_ScanSession_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DraveLix.Android.BarcodePickerActivity __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.BarcodePickerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DraveLix.Android.IScanSession p0 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.IScanSession> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches to the virtual DidScan, so a managed override of the listener callback
			// receives the session.
			__this.DidScan (p0);
		}
#pragma warning restore 0169

		static IntPtr id_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerActivity']/method[@name='didScan' and count(parameter)=1 and parameter[1][@type='com.evsanix.barcodepicker.ScanSession']]"
		[Register ("didScan", "(Lcom/evsanix/barcodepicker/ScanSession;)V", "GetDidScan_Lcom_evsanix_barcodepicker_ScanSession_Handler")]
		public virtual unsafe void DidScan (global::DraveLix.Android.IScanSession? p0)
		{
			if (id_didScan_Lcom_evsanix_barcodepicker_ScanSession_ == IntPtr.Zero)
				id_didScan_Lcom_evsanix_barcodepicker_ScanSession_ = JNIEnv.GetMethodID (class_ref, "didScan", "(Lcom/evsanix/barcodepicker/ScanSession;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			// Same virtual or non-virtual choice as the other hooks. A managed subclass that calls
			// base.DidScan reaches the Java implementation without re-entering itself.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_didScan_Lcom_evsanix_barcodepicker_ScanSession_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "didScan", "(Lcom/evsanix/barcodepicker/ScanSession;)V"), __args);
			GC.KeepAlive (p0);
		}

		static Delegate cb_settingsFromIntent_Landroid_content_Intent_;
#pragma warning disable 0169
		static Delegate GetSettingsFromIntent_Landroid_content_Intent_Handler ()
		{
			if (cb_settingsFromIntent_Landroid_content_Intent_ == null)
				cb_settingsFromIntent_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SettingsFromIntent_Landroid_content_Intent_);
			return cb_settingsFromIntent_Landroid_content_Intent_;
		}

		/// <summary>
		/// The managed result goes back to Java as a new local reference from ToLocalJniHandle. The
		/// JNI frame releases that reference when this native method returns.
		/// </summary>
		static IntPtr n_SettingsFromIntent_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DraveLix.Android.BarcodePickerActivity __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.BarcodePickerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Intent p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SettingsFromIntent (p0));
		}
#pragma warning restore 0169

		static IntPtr id_settingsFromIntent_Landroid_content_Intent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerActivity']/method[@name='settingsFromIntent' and count(parameter)=1 and parameter[1][@type='android.content.Intent']]"
		[Register ("settingsFromIntent", "(Landroid/content/Intent;)Lcom/evsanix/barcodepicker/ScanSettings;", "GetSettingsFromIntent_Landroid_content_Intent_Handler")]
		protected virtual unsafe global::DraveLix.Android.ScanSettings? SettingsFromIntent (global::Android.Content.Intent? p0)
		{
			// Only the return handling differs from the void hooks. The ID is cached like the
			// others.
			if (id_settingsFromIntent_Landroid_content_Intent_ == IntPtr.Zero)
				id_settingsFromIntent_Landroid_content_Intent_ = JNIEnv.GetMethodID (class_ref, "settingsFromIntent", "(Landroid/content/Intent;)Lcom/evsanix/barcodepicker/ScanSettings;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);

			global::DraveLix.Android.ScanSettings __ret;
			// CallObjectMethod returns a local reference, and TransferLocalRef lets GetObject take
			// ownership of it. A null Java result comes back as a null ScanSettings.
			if (GetType () == ThresholdType)
				__ret = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanSettings> (JNIEnv.CallObjectMethod  (Handle, id_settingsFromIntent_Landroid_content_Intent_, __args), JniHandleOwnership.TransferLocalRef)!;
			else
				__ret = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanSettings> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "settingsFromIntent", "(Landroid/content/Intent;)Lcom/evsanix/barcodepicker/ScanSettings;"), __args), JniHandleOwnership.TransferLocalRef)!;
			GC.KeepAlive (p0);
			return __ret;
		}

		static Delegate cb_setupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_;
#pragma warning disable 0169
		static Delegate GetSetupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_Handler ()
		{
			if (cb_setupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_ == null)
				cb_setupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_);
			return cb_setupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_;
		}

		/// <summary>
		/// The Java side passes the picker first and the Intent second. The wrapped objects are
		/// forwarded in that order to the virtual SetupScanUIFromIntent.
		/// </summary>
		static void n_SetupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::DraveLix.Android.BarcodePickerActivity __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.BarcodePickerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DraveLix.Android.BarcodePicker p0 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.BarcodePicker> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::Android.Content.Intent p1 = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.SetupScanUIFromIntent (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerActivity']/method[@name='setupScanUIFromIntent' and count(parameter)=2 and parameter[1][@type='com.evsanix.barcodepicker.BarcodePicker'] and parameter[2][@type='android.content.Intent']]"
		[Register ("setupScanUIFromIntent", "(Lcom/evsanix/barcodepicker/BarcodePicker;Landroid/content/Intent;)V", "GetSetupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_Handler")]
		protected virtual unsafe void SetupScanUIFromIntent (global::DraveLix.Android.BarcodePicker? p0, global::Android.Content.Intent? p1)
		{
			if (id_setupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_ == IntPtr.Zero)
				id_setupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_ = JNIEnv.GetMethodID (class_ref, "setupScanUIFromIntent", "(Lcom/evsanix/barcodepicker/BarcodePicker;Landroid/content/Intent;)V");
			// The picker goes in slot 0 and the Intent in slot 1, matching the signature string.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);

			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setupScanUIFromIntent_Lcom_evsanix_barcodepicker_BarcodePicker_Landroid_content_Intent_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setupScanUIFromIntent", "(Lcom/evsanix/barcodepicker/BarcodePicker;Landroid/content/Intent;)V"), __args);
			// Both arguments stay reachable until the Java call has returned.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

	}
}
