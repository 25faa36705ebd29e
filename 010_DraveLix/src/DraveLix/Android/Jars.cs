/*
 * Lets C# code drive a Java barcode-scanning class through JNI and lets Java call back into C#
 * subclasses. Each Java method is reached through a cached JNI method ID and a stackalloc'd
 * argument array. The call is a virtual JNI call when the wrapper is exactly ScanCase, and a
 * nonvirtual call into the Java implementation when it is a C# subclass. Each overridable member
 * also has a static n_ callback and a lazily built delegate; the Register attribute names that
 * delegate's getter so Java calls can reach C# overrides. All method IDs depend on class_ref,
 * which resolves and caches the Java class on first use.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']"
	[global::Android.Runtime.Register ("com/evsanix/barcodepicker/ScanCase", DoNotGenerateAcw=true)]
	public class ScanCase : global::Java.Lang.Object, global::DraveLix.Android.IOnScanListener {

		/// <summary>
		/// The Register attribute ties each constant to the Java static field of the same name, so
		/// the C# value must equal the Java one; these two mode values are ints passed as-is to the
		/// Java methods that take ints.
		/// </summary>
		[Register ("MODE_FACE_DOWNWARD")]
		public const int ModeFaceDownward = 2;

		[Register ("MODE_FACE_FORWARD")]
		public const int ModeFaceForward = 1;

		/// <summary>
		/// The three state constants follow the same Java field mapping; nothing in this class
		/// checks that State or SetTimeout only receive one of these values.
		/// </summary>
		[Register ("STATE_ACTIVE")]
		public const int StateActive = 3;

		[Register ("STATE_OFF")]
		public const int StateOff = 1;

		[Register ("STATE_STANDBY")]
		public const int StateStandby = 2;

		/// <summary>
		/// JNI class reference filled in by FindClass on first access to class_ref, so the class
		/// lookup runs once and later accesses reuse the stored handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every GetMethodID and GetStaticMethodID in this class resolves against this reference,
		/// so any member's first call triggers the class lookup if it has not yet happened.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/ScanCase", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class used for nonvirtual calls; when a C# subclass wraps the object, calls go
		/// through this class so the Java implementation of ScanCase runs rather than the subclass
		/// override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The member wrappers compare GetType() to this; equality means no C# subclass is
		/// involved, so ordinary virtual JNI dispatch is enough.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ScanCase); }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer tells the base class whether the wrapper takes
		/// ownership of javaReference or only refers to it.
		/// </summary>
		protected ScanCase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached delegate for the Java-to-C# getCameraPreview callback; it stays null until the
		/// runtime asks for it through the handler below.
		/// </summary>
		static Delegate cb_getCameraPreview;
		/// <summary>
		/// The Register attribute on CameraPreview names this method; it builds the native-callable
		/// wrapper once and returns the same instance on later calls.
		/// </summary>
		static Delegate GetGetCameraPreviewHandler ()
		{
			if (cb_getCameraPreview == null)
				cb_getCameraPreview = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCameraPreview);
			return cb_getCameraPreview;
		}

		/// <summary>
		/// Entry point when Java calls getCameraPreview on an object backed by a C# subclass; it
		/// reads the virtual CameraPreview property so any override supplies the value.
		/// </summary>
		static IntPtr n_GetCameraPreview (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the Java caller; the wrapper must not
			// free it.
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java expects a raw JNI reference back, so the managed RelativeLayout is turned into
			// a new local reference for the caller.
			return JNIEnv.ToLocalJniHandle (__this.CameraPreview);
		}

		/// <summary>
		/// jmethodID for getCameraPreview, looked up once against class_ref and reused by every
		/// later get.
		/// </summary>
		static IntPtr id_getCameraPreview;
		public virtual global::Android.Widget.RelativeLayout CameraPreview {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='getCameraPreview' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getCameraPreview", "()Landroid/widget/RelativeLayout;", "GetGetCameraPreviewHandler")]
			get {
				const string __id = "getCameraPreview.()Landroid/widget/RelativeLayout;";
				// IntPtr.Zero marks an ID not yet looked up; the nonvirtual branch below does its
				// own GetMethodID on each call instead of reading this field.
				if (id_getCameraPreview == IntPtr.Zero)
					id_getCameraPreview = JNIEnv.GetMethodID (class_ref, "getCameraPreview", "()Landroid/widget/RelativeLayout;");
				// For example, a plain ScanCase wrapper has GetType() == ScanCase and calls
				// virtually; for a subclass that overrides CameraPreview and calls
				// base.CameraPreview, the nonvirtual call reaches Java's getCameraPreview directly
				// instead of looping back into the override.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Widget.RelativeLayout> (JNIEnv.CallObjectMethod (Handle, id_getCameraPreview), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Widget.RelativeLayout> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCameraPreview", "()Landroid/widget/RelativeLayout;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for the isHardwareButtonToScanEnabled callback, built once by the handler
		/// below.
		/// </summary>
		static Delegate cb_isHardwareButtonToScanEnabled;
		static Delegate GetIsHardwareButtonToScanEnabledHandler ()
		{
			if (cb_isHardwareButtonToScanEnabled == null)
				cb_isHardwareButtonToScanEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsHardwareButtonToScanEnabled);
			return cb_isHardwareButtonToScanEnabled;
		}

		/// <summary>
		/// Called from Java with the receiver's JNI reference; returns the possibly overridden
		/// HardwareButtonToScanEnabled getter.
		/// </summary>
		static bool n_IsHardwareButtonToScanEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HardwareButtonToScanEnabled;
		}

		static Delegate cb_setHardwareButtonToScanEnabled_Z;
		static Delegate GetSetHardwareButtonToScanEnabled_ZHandler ()
		{
			if (cb_setHardwareButtonToScanEnabled_Z == null)
				cb_setHardwareButtonToScanEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetHardwareButtonToScanEnabled_Z);
			return cb_setHardwareButtonToScanEnabled_Z;
		}

		/// <summary>
		/// Callback for setHardwareButtonToScanEnabled from Java; p0 arrives as a plain bool and
		/// goes to the property setter, so a C# override sees the Java-side write.
		/// </summary>
		static void n_SetHardwareButtonToScanEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HardwareButtonToScanEnabled = p0;
		}

		/// <summary>
		/// The getter and setter map to two different Java methods ("()Z" and "(Z)V"), so each
		/// keeps its own cached method ID.
		/// </summary>
		static IntPtr id_isHardwareButtonToScanEnabled;
		static IntPtr id_setHardwareButtonToScanEnabled_Z;
		/// <summary>
		/// The property's value lives only in the Java object; each get and set is a JNI round trip
		/// with no C# field.
		/// </summary>
		public virtual unsafe bool HardwareButtonToScanEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='isHardwareButtonToScanEnabled' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isHardwareButtonToScanEnabled", "()Z", "GetIsHardwareButtonToScanEnabledHandler")]
			get {
				const string __id = "isHardwareButtonToScanEnabled.()Z";
				if (id_isHardwareButtonToScanEnabled == IntPtr.Zero)
					id_isHardwareButtonToScanEnabled = JNIEnv.GetMethodID (class_ref, "isHardwareButtonToScanEnabled", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isHardwareButtonToScanEnabled);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isHardwareButtonToScanEnabled", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setHardwareButtonToScanEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setHardwareButtonToScanEnabled", "(Z)V", "GetSetHardwareButtonToScanEnabled_ZHandler")]
			set {
				const string __id = "setHardwareButtonToScanEnabled.(Z)V";
				if (id_setHardwareButtonToScanEnabled_Z == IntPtr.Zero)
					id_setHardwareButtonToScanEnabled_Z = JNIEnv.GetMethodID (class_ref, "setHardwareButtonToScanEnabled", "(Z)V");
				// A one-slot argument block on the stack, freed when the setter returns; JNI reads
				// the bool from it during the call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// Same dispatch rule as the getter: virtual call for an exact ScanCase, nonvirtual
				// call into the Java class for a subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setHardwareButtonToScanEnabled_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHardwareButtonToScanEnabled", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Delegate cache for the getState callback.
		/// </summary>
		static Delegate cb_getState;
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetState);
			return cb_getState;
		}

		/// <summary>
		/// Returns the int from the virtual State property to the Java caller; no range check is
		/// applied.
		/// </summary>
		static int n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.State;
		}

		static Delegate cb_setState_I;
		static Delegate GetSetState_IHandler ()
		{
			if (cb_setState_I == null)
				cb_setState_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetState_I);
			return cb_setState_I;
		}

		/// <summary>
		/// Java-side setState calls land here and pass the raw int to the State setter.
		/// </summary>
		static void n_SetState_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.State = p0;
		}

		static IntPtr id_getState;
		static IntPtr id_setState_I;
		/// <summary>
		/// Backed by Java getState and setState; any int goes through unchanged, including values
		/// other than the STATE_ constants.
		/// </summary>
		public virtual unsafe int State {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='getState' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getState", "()I", "GetGetStateHandler")]
			get {
				const string __id = "getState.()I";
				if (id_getState == IntPtr.Zero)
					id_getState = JNIEnv.GetMethodID (class_ref, "getState", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getState);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getState", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setState' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setState", "(I)V", "GetSetState_IHandler")]
			set {
				const string __id = "setState.(I)V";
				if (id_setState_I == IntPtr.Zero)
					id_setState_I = JNIEnv.GetMethodID (class_ref, "setState", "(I)V");
				// The int value is boxed into a JValue; for a value type no GC.KeepAlive is needed
				// after the call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setState_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setState", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Delegate cache for isVolumeButtonToScanEnabled, matching the hardware-button member.
		/// </summary>
		static Delegate cb_isVolumeButtonToScanEnabled;
		static Delegate GetIsVolumeButtonToScanEnabledHandler ()
		{
			if (cb_isVolumeButtonToScanEnabled == null)
				cb_isVolumeButtonToScanEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVolumeButtonToScanEnabled);
			return cb_isVolumeButtonToScanEnabled;
		}

		static bool n_IsVolumeButtonToScanEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VolumeButtonToScanEnabled;
		}

		static Delegate cb_setVolumeButtonToScanEnabled_Z;
		static Delegate GetSetVolumeButtonToScanEnabled_ZHandler ()
		{
			if (cb_setVolumeButtonToScanEnabled_Z == null)
				cb_setVolumeButtonToScanEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetVolumeButtonToScanEnabled_Z);
			return cb_setVolumeButtonToScanEnabled_Z;
		}

		/// <summary>
		/// Forwards a Java-side setVolumeButtonToScanEnabled call to the virtual setter.
		/// </summary>
		static void n_SetVolumeButtonToScanEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.VolumeButtonToScanEnabled = p0;
		}

		static IntPtr id_isVolumeButtonToScanEnabled;
		static IntPtr id_setVolumeButtonToScanEnabled_Z;
		/// <summary>
		/// Reads and writes the Java object's volume-button flag through JNI, with the same split
		/// between virtual and nonvirtual dispatch as the other properties.
		/// </summary>
		public virtual unsafe bool VolumeButtonToScanEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='isVolumeButtonToScanEnabled' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isVolumeButtonToScanEnabled", "()Z", "GetIsVolumeButtonToScanEnabledHandler")]
			get {
				const string __id = "isVolumeButtonToScanEnabled.()Z";
				if (id_isVolumeButtonToScanEnabled == IntPtr.Zero)
					id_isVolumeButtonToScanEnabled = JNIEnv.GetMethodID (class_ref, "isVolumeButtonToScanEnabled", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isVolumeButtonToScanEnabled);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isVolumeButtonToScanEnabled", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setVolumeButtonToScanEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setVolumeButtonToScanEnabled", "(Z)V", "GetSetVolumeButtonToScanEnabled_ZHandler")]
			set {
				const string __id = "setVolumeButtonToScanEnabled.(Z)V";
				if (id_setVolumeButtonToScanEnabled_Z == IntPtr.Zero)
					id_setVolumeButtonToScanEnabled_Z = JNIEnv.GetMethodID (class_ref, "setVolumeButtonToScanEnabled", "(Z)V");
				// One JValue holding the bool argument for "(Z)V".
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setVolumeButtonToScanEnabled_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVolumeButtonToScanEnabled", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// jmethodID for the static acquire method; static methods need GetStaticMethodID, which is
		/// why this ID is looked up differently from the instance ones.
		/// </summary>
		static IntPtr id_acquire_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanCaseSettings_Lcom_evsanix_barcodepicker_ScanCaseListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='acquire' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.evsanix.barcodepicker.ScanCaseSettings'] and parameter[3][@type='com.evsanix.barcodepicker.ScanCaseListener']]"
		[global::Android.Runtime.Register ("acquire", "(Landroid/content/Context;Lcom/evsanix/barcodepicker/ScanCaseSettings;Lcom/evsanix/barcodepicker/ScanCaseListener;)Lcom/evsanix/barcodepicker/ScanCase;", "")]
		public static unsafe global::DraveLix.Android.ScanCase Acquire (global::Android.Content.Context p0, global::DraveLix.Android.ScanCaseSettings p1, global::DraveLix.Android.IScanCaseListener p2)
		{
			const string __id = "acquire.(Landroid/content/Context;Lcom/evsanix/barcodepicker/ScanCaseSettings;Lcom/evsanix/barcodepicker/ScanCaseListener;)Lcom/evsanix/barcodepicker/ScanCase;";
			// Looked up on first call only; the descriptor lists the three parameter types and the
			// ScanCase return type, and it must match the Java method exactly or the lookup fails.
			if (id_acquire_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanCaseSettings_Lcom_evsanix_barcodepicker_ScanCaseListener_ == IntPtr.Zero)
				id_acquire_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanCaseSettings_Lcom_evsanix_barcodepicker_ScanCaseListener_ = JNIEnv.GetStaticMethodID (class_ref, "acquire", "(Landroid/content/Context;Lcom/evsanix/barcodepicker/ScanCaseSettings;Lcom/evsanix/barcodepicker/ScanCaseListener;)Lcom/evsanix/barcodepicker/ScanCase;");
			// Three JValues carry the three object references in declaration order: context,
			// settings, listener.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			// Static calls have no receiver to dispatch on, so there is no GetType check;
			// TransferLocalRef lets the returned wrapper own and later release the local reference
			// the call returned.
			var __rm = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (JNIEnv.CallStaticObjectMethod  (class_ref, id_acquire_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanCaseSettings_Lcom_evsanix_barcodepicker_ScanCaseListener_, __args), JniHandleOwnership.TransferLocalRef);
			// The JValues hold only raw handles, so these calls keep the three managed wrappers,
			// and with them their Java references, alive until the JNI call has finished.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			GC.KeepAlive (p2);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the applySettings callback, created once on first request.
		/// </summary>
		static Delegate cb_applySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_;
		static Delegate GetApplySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_Handler ()
		{
			if (cb_applySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_ == null)
				cb_applySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ApplySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_);
			return cb_applySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_;
		}

		/// <summary>
		/// Rewraps both Java arguments without taking ownership, then calls the virtual
		/// ApplySettings so a subclass override receives managed objects.
		/// </summary>
		static void n_ApplySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DraveLix.Android.ScanCaseSettings p0 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCaseSettings> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.IRunnable p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.ApplySettings (p0, p1);
		}

		static IntPtr id_applySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='applySettings' and count(parameter)=2 and parameter[1][@type='com.evsanix.barcodepicker.ScanCaseSettings'] and parameter[2][@type='java.lang.Runnable']]"
		[global::Android.Runtime.Register ("applySettings", "(Lcom/evsanix/barcodepicker/ScanCaseSettings;Ljava/lang/Runnable;)V", "GetApplySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_Handler")]
		public virtual unsafe void ApplySettings (global::DraveLix.Android.ScanCaseSettings p0, global::Java.Lang.IRunnable p1)
		{
			const string __id = "applySettings.(Lcom/evsanix/barcodepicker/ScanCaseSettings;Ljava/lang/Runnable;)V";
			if (id_applySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_ == IntPtr.Zero)
				id_applySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "applySettings", "(Lcom/evsanix/barcodepicker/ScanCaseSettings;Ljava/lang/Runnable;)V");
			// Two JValues: the settings object first, the Runnable second, matching the descriptor
			// order.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_applySettings_Lcom_evsanix_barcodepicker_ScanCaseSettings_Ljava_lang_Runnable_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "applySettings", "(Lcom/evsanix/barcodepicker/ScanCaseSettings;Ljava/lang/Runnable;)V"), __args);
			// Keeps both argument wrappers reachable until the Java call has returned so their
			// references cannot be collected mid-call.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Delegate cache for didScan, the method this class has as part of IOnScanListener.
		/// </summary>
		static Delegate cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
		static Delegate GetDidScan_Lcom_evsanix_barcodepicker_ScanSession_Handler ()
		{
			if (cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_ == null)
				cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidScan_Lcom_evsanix_barcodepicker_ScanSession_);
			return cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
		}

		/// <summary>
		/// Java calls didScan with a session object; it is wrapped as IScanSession and handed to
		/// the virtual DidScan.
		/// </summary>
		static void n_DidScan_Lcom_evsanix_barcodepicker_ScanSession_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DraveLix.Android.IScanSession p0 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.IScanSession> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DidScan (p0);
		}

		/// <summary>
		/// Method ID for didScan, looked up lazily on class_ref.
		/// </summary>
		static IntPtr id_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='didScan' and count(parameter)=1 and parameter[1][@type='com.evsanix.barcodepicker.ScanSession']]"
		[global::Android.Runtime.Register ("didScan", "(Lcom/evsanix/barcodepicker/ScanSession;)V", "GetDidScan_Lcom_evsanix_barcodepicker_ScanSession_Handler")]
		public virtual unsafe void DidScan (global::DraveLix.Android.IScanSession p0)
		{
			const string __id = "didScan.(Lcom/evsanix/barcodepicker/ScanSession;)V";
			if (id_didScan_Lcom_evsanix_barcodepicker_ScanSession_ == IntPtr.Zero)
				id_didScan_Lcom_evsanix_barcodepicker_ScanSession_ = JNIEnv.GetMethodID (class_ref, "didScan", "(Lcom/evsanix/barcodepicker/ScanSession;)V");
			// Single JValue carrying the session reference.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_didScan_Lcom_evsanix_barcodepicker_ScanSession_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "didScan", "(Lcom/evsanix/barcodepicker/ScanSession;)V"), __args);
			// Only the session argument is an object, so it is the only one kept alive past the
			// call.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Delegate cache for onKeyDown; its Func type has a bool result because Java's onKeyDown
		/// returns boolean.
		/// </summary>
		static Delegate cb_onKeyDown_ILandroid_view_KeyEvent_;
		static Delegate GetOnKeyDown_ILandroid_view_KeyEvent_Handler ()
		{
			if (cb_onKeyDown_ILandroid_view_KeyEvent_ == null)
				cb_onKeyDown_ILandroid_view_KeyEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr, bool>) n_OnKeyDown_ILandroid_view_KeyEvent_);
			return cb_onKeyDown_ILandroid_view_KeyEvent_;
		}

		/// <summary>
		/// The int key code crosses JNI as-is, while the KeyEvent reference is wrapped; the bool
		/// returned by the virtual OnKeyDown goes back to Java.
		/// </summary>
		static bool n_OnKeyDown_ILandroid_view_KeyEvent_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.KeyEvent p1 = global::Java.Lang.Object.GetObject<global::Android.Views.KeyEvent> (native_p1, JniHandleOwnership.DoNotTransfer);
			return __this.OnKeyDown (p0, p1);
		}

		static IntPtr id_onKeyDown_ILandroid_view_KeyEvent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='onKeyDown' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='android.view.KeyEvent']]"
		[global::Android.Runtime.Register ("onKeyDown", "(ILandroid/view/KeyEvent;)Z", "GetOnKeyDown_ILandroid_view_KeyEvent_Handler")]
		public virtual unsafe bool OnKeyDown (int p0, global::Android.Views.KeyEvent p1)
		{
			const string __id = "onKeyDown.(ILandroid/view/KeyEvent;)Z";
			if (id_onKeyDown_ILandroid_view_KeyEvent_ == IntPtr.Zero)
				id_onKeyDown_ILandroid_view_KeyEvent_ = JNIEnv.GetMethodID (class_ref, "onKeyDown", "(ILandroid/view/KeyEvent;)Z");
			// Two JValues: the int key code and the KeyEvent reference.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The result is held in a local so GC.KeepAlive can run after the call and before the
			// return.
			bool __rm;
			if (GetType () == ThresholdType)
				__rm = JNIEnv.CallBooleanMethod  (Handle, id_onKeyDown_ILandroid_view_KeyEvent_, __args);
			else
				__rm = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onKeyDown", "(ILandroid/view/KeyEvent;)Z"), __args);
			// p0 is an int and needs no keep-alive; only the KeyEvent wrapper must stay reachable
			// through the call.
			GC.KeepAlive (p1);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for onKeyUp, the same shape as onKeyDown.
		/// </summary>
		static Delegate cb_onKeyUp_ILandroid_view_KeyEvent_;
		static Delegate GetOnKeyUp_ILandroid_view_KeyEvent_Handler ()
		{
			if (cb_onKeyUp_ILandroid_view_KeyEvent_ == null)
				cb_onKeyUp_ILandroid_view_KeyEvent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr, bool>) n_OnKeyUp_ILandroid_view_KeyEvent_);
			return cb_onKeyUp_ILandroid_view_KeyEvent_;
		}

		/// <summary>
		/// Wraps the KeyEvent and returns the virtual OnKeyUp result to Java.
		/// </summary>
		static bool n_OnKeyUp_ILandroid_view_KeyEvent_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.KeyEvent p1 = global::Java.Lang.Object.GetObject<global::Android.Views.KeyEvent> (native_p1, JniHandleOwnership.DoNotTransfer);
			return __this.OnKeyUp (p0, p1);
		}

		static IntPtr id_onKeyUp_ILandroid_view_KeyEvent_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='onKeyUp' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='android.view.KeyEvent']]"
		[global::Android.Runtime.Register ("onKeyUp", "(ILandroid/view/KeyEvent;)Z", "GetOnKeyUp_ILandroid_view_KeyEvent_Handler")]
		public virtual unsafe bool OnKeyUp (int p0, global::Android.Views.KeyEvent p1)
		{
			const string __id = "onKeyUp.(ILandroid/view/KeyEvent;)Z";
			if (id_onKeyUp_ILandroid_view_KeyEvent_ == IntPtr.Zero)
				id_onKeyUp_ILandroid_view_KeyEvent_ = JNIEnv.GetMethodID (class_ref, "onKeyUp", "(ILandroid/view/KeyEvent;)Z");
			// Arguments in the same order as OnKeyDown: key code, then event.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			bool __rm;
			if (GetType () == ThresholdType)
				__rm = JNIEnv.CallBooleanMethod  (Handle, id_onKeyUp_ILandroid_view_KeyEvent_, __args);
			else
				__rm = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onKeyUp", "(ILandroid/view/KeyEvent;)Z"), __args);
			// As in OnKeyDown, only the object argument is kept alive until the call returns.
			GC.KeepAlive (p1);
			return __rm;
		}

		/// <summary>
		/// Delegate cache for the removeTimeoutFromState callback.
		/// </summary>
		static Delegate cb_removeTimeoutFromState_I;
		static Delegate GetRemoveTimeoutFromState_IHandler ()
		{
			if (cb_removeTimeoutFromState_I == null)
				cb_removeTimeoutFromState_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_RemoveTimeoutFromState_I);
			return cb_removeTimeoutFromState_I;
		}

		/// <summary>
		/// Forwards the int argument from Java to the virtual RemoveTimeoutFromState.
		/// </summary>
		static void n_RemoveTimeoutFromState_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RemoveTimeoutFromState (p0);
		}

		/// <summary>
		/// Method ID for removeTimeoutFromState with descriptor "(I)V".
		/// </summary>
		static IntPtr id_removeTimeoutFromState_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='removeTimeoutFromState' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("removeTimeoutFromState", "(I)V", "GetRemoveTimeoutFromState_IHandler")]
		public virtual unsafe void RemoveTimeoutFromState (int p0)
		{
			const string __id = "removeTimeoutFromState.(I)V";
			if (id_removeTimeoutFromState_I == IntPtr.Zero)
				id_removeTimeoutFromState_I = JNIEnv.GetMethodID (class_ref, "removeTimeoutFromState", "(I)V");
			// The int goes in one JValue; there is no object argument, so nothing needs
			// GC.KeepAlive.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_removeTimeoutFromState_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "removeTimeoutFromState", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setErrorSoundEnabled.
		/// </summary>
		static Delegate cb_setErrorSoundEnabled_Z;
		static Delegate GetSetErrorSoundEnabled_ZHandler ()
		{
			if (cb_setErrorSoundEnabled_Z == null)
				cb_setErrorSoundEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetErrorSoundEnabled_Z);
			return cb_setErrorSoundEnabled_Z;
		}

		/// <summary>
		/// Routes a Java-side setErrorSoundEnabled call to the virtual method.
		/// </summary>
		static void n_SetErrorSoundEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetErrorSoundEnabled (p0);
		}

		/// <summary>
		/// Method ID for setErrorSoundEnabled, looked up once.
		/// </summary>
		static IntPtr id_setErrorSoundEnabled_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setErrorSoundEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setErrorSoundEnabled", "(Z)V", "GetSetErrorSoundEnabled_ZHandler")]
		public virtual unsafe void SetErrorSoundEnabled (bool p0)
		{
			const string __id = "setErrorSoundEnabled.(Z)V";
			if (id_setErrorSoundEnabled_Z == IntPtr.Zero)
				id_setErrorSoundEnabled_Z = JNIEnv.GetMethodID (class_ref, "setErrorSoundEnabled", "(Z)V");
			// One JValue carrying the bool flag.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setErrorSoundEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setErrorSoundEnabled", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setErrorSoundResource.
		/// </summary>
		static Delegate cb_setErrorSoundResource_I;
		static Delegate GetSetErrorSoundResource_IHandler ()
		{
			if (cb_setErrorSoundResource_I == null)
				cb_setErrorSoundResource_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetErrorSoundResource_I);
			return cb_setErrorSoundResource_I;
		}

		/// <summary>
		/// Passes the int resource value from Java to the virtual method unchanged.
		/// </summary>
		static void n_SetErrorSoundResource_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetErrorSoundResource (p0);
		}

		/// <summary>
		/// Method ID for setErrorSoundResource with descriptor "(I)V".
		/// </summary>
		static IntPtr id_setErrorSoundResource_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setErrorSoundResource' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setErrorSoundResource", "(I)V", "GetSetErrorSoundResource_IHandler")]
		public virtual unsafe void SetErrorSoundResource (int p0)
		{
			const string __id = "setErrorSoundResource.(I)V";
			if (id_setErrorSoundResource_I == IntPtr.Zero)
				id_setErrorSoundResource_I = JNIEnv.GetMethodID (class_ref, "setErrorSoundResource", "(I)V");
			// The resource int is passed through with no validation on this side.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setErrorSoundResource_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setErrorSoundResource", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setListener.
		/// </summary>
		static Delegate cb_setListener_Lcom_evsanix_barcodepicker_ScanCaseListener_;
		static Delegate GetSetListener_Lcom_evsanix_barcodepicker_ScanCaseListener_Handler ()
		{
			if (cb_setListener_Lcom_evsanix_barcodepicker_ScanCaseListener_ == null)
				cb_setListener_Lcom_evsanix_barcodepicker_ScanCaseListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetListener_Lcom_evsanix_barcodepicker_ScanCaseListener_);
			return cb_setListener_Lcom_evsanix_barcodepicker_ScanCaseListener_;
		}

		/// <summary>
		/// Wraps the Java listener as IScanCaseListener without taking ownership and calls the
		/// virtual SetListener.
		/// </summary>
		static void n_SetListener_Lcom_evsanix_barcodepicker_ScanCaseListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::DraveLix.Android.IScanCaseListener p0 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.IScanCaseListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetListener (p0);
		}

		/// <summary>
		/// Method ID for setListener, looked up lazily.
		/// </summary>
		static IntPtr id_setListener_Lcom_evsanix_barcodepicker_ScanCaseListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setListener' and count(parameter)=1 and parameter[1][@type='com.evsanix.barcodepicker.ScanCaseListener']]"
		[global::Android.Runtime.Register ("setListener", "(Lcom/evsanix/barcodepicker/ScanCaseListener;)V", "GetSetListener_Lcom_evsanix_barcodepicker_ScanCaseListener_Handler")]
		public virtual unsafe void SetListener (global::DraveLix.Android.IScanCaseListener p0)
		{
			const string __id = "setListener.(Lcom/evsanix/barcodepicker/ScanCaseListener;)V";
			if (id_setListener_Lcom_evsanix_barcodepicker_ScanCaseListener_ == IntPtr.Zero)
				id_setListener_Lcom_evsanix_barcodepicker_ScanCaseListener_ = JNIEnv.GetMethodID (class_ref, "setListener", "(Lcom/evsanix/barcodepicker/ScanCaseListener;)V");
			// One JValue holding the listener's reference.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setListener_Lcom_evsanix_barcodepicker_ScanCaseListener_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setListener", "(Lcom/evsanix/barcodepicker/ScanCaseListener;)V"), __args);
			// Keeps the listener wrapper alive until Java has received it.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Delegate cache for setScanBeepEnabled.
		/// </summary>
		static Delegate cb_setScanBeepEnabled_Z;
		static Delegate GetSetScanBeepEnabled_ZHandler ()
		{
			if (cb_setScanBeepEnabled_Z == null)
				cb_setScanBeepEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetScanBeepEnabled_Z);
			return cb_setScanBeepEnabled_Z;
		}

		/// <summary>
		/// Forwards a Java-side setScanBeepEnabled call to the virtual method.
		/// </summary>
		static void n_SetScanBeepEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScanBeepEnabled (p0);
		}

		/// <summary>
		/// Method ID for setScanBeepEnabled with descriptor "(Z)V".
		/// </summary>
		static IntPtr id_setScanBeepEnabled_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setScanBeepEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setScanBeepEnabled", "(Z)V", "GetSetScanBeepEnabled_ZHandler")]
		public virtual unsafe void SetScanBeepEnabled (bool p0)
		{
			const string __id = "setScanBeepEnabled.(Z)V";
			if (id_setScanBeepEnabled_Z == IntPtr.Zero)
				id_setScanBeepEnabled_Z = JNIEnv.GetMethodID (class_ref, "setScanBeepEnabled", "(Z)V");
			// The bool flag in a single JValue.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setScanBeepEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScanBeepEnabled", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for the one-argument setScanCaseMode; the overload below needs its own
		/// cache because its JNI descriptor differs.
		/// </summary>
		static Delegate cb_setScanCaseMode_I;
		static Delegate GetSetScanCaseMode_IHandler ()
		{
			if (cb_setScanCaseMode_I == null)
				cb_setScanCaseMode_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetScanCaseMode_I);
			return cb_setScanCaseMode_I;
		}

		/// <summary>
		/// Passes the int mode from Java to the virtual one-argument overload.
		/// </summary>
		static void n_SetScanCaseMode_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScanCaseMode (p0);
		}

		/// <summary>
		/// Keyed to "(I)V"; it cannot be shared with the two-argument overload, whose descriptor is
		/// "(ILjava/lang/Runnable;)V".
		/// </summary>
		static IntPtr id_setScanCaseMode_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setScanCaseMode' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setScanCaseMode", "(I)V", "GetSetScanCaseMode_IHandler")]
		public virtual unsafe void SetScanCaseMode (int p0)
		{
			const string __id = "setScanCaseMode.(I)V";
			if (id_setScanCaseMode_I == IntPtr.Zero)
				id_setScanCaseMode_I = JNIEnv.GetMethodID (class_ref, "setScanCaseMode", "(I)V");
			// The mode int is sent as-is, for example ModeFaceForward (1) or ModeFaceDownward (2).
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setScanCaseMode_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScanCaseMode", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for the setScanCaseMode overload that also takes a Runnable.
		/// </summary>
		static Delegate cb_setScanCaseMode_ILjava_lang_Runnable_;
		static Delegate GetSetScanCaseMode_ILjava_lang_Runnable_Handler ()
		{
			if (cb_setScanCaseMode_ILjava_lang_Runnable_ == null)
				cb_setScanCaseMode_ILjava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_SetScanCaseMode_ILjava_lang_Runnable_);
			return cb_setScanCaseMode_ILjava_lang_Runnable_;
		}

		/// <summary>
		/// Wraps the Runnable and calls the two-argument virtual overload, so overriding one
		/// overload does not intercept Java calls to the other.
		/// </summary>
		static void n_SetScanCaseMode_ILjava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.IRunnable p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetScanCaseMode (p0, p1);
		}

		/// <summary>
		/// Separate method ID for the Runnable overload, looked up with its own descriptor.
		/// </summary>
		static IntPtr id_setScanCaseMode_ILjava_lang_Runnable_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setScanCaseMode' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.Runnable']]"
		[global::Android.Runtime.Register ("setScanCaseMode", "(ILjava/lang/Runnable;)V", "GetSetScanCaseMode_ILjava_lang_Runnable_Handler")]
		public virtual unsafe void SetScanCaseMode (int p0, global::Java.Lang.IRunnable p1)
		{
			const string __id = "setScanCaseMode.(ILjava/lang/Runnable;)V";
			if (id_setScanCaseMode_ILjava_lang_Runnable_ == IntPtr.Zero)
				id_setScanCaseMode_ILjava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "setScanCaseMode", "(ILjava/lang/Runnable;)V");
			// Two JValues: the mode int, then the Runnable reference.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setScanCaseMode_ILjava_lang_Runnable_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScanCaseMode", "(ILjava/lang/Runnable;)V"), __args);
			// Only the Runnable is an object reference, so only it is kept alive.
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Delegate cache for setScanSoundResource.
		/// </summary>
		static Delegate cb_setScanSoundResource_I;
		static Delegate GetSetScanSoundResource_IHandler ()
		{
			if (cb_setScanSoundResource_I == null)
				cb_setScanSoundResource_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetScanSoundResource_I);
			return cb_setScanSoundResource_I;
		}

		/// <summary>
		/// Forwards the int from Java to the virtual SetScanSoundResource.
		/// </summary>
		static void n_SetScanSoundResource_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScanSoundResource (p0);
		}

		/// <summary>
		/// Method ID for setScanSoundResource with descriptor "(I)V".
		/// </summary>
		static IntPtr id_setScanSoundResource_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setScanSoundResource' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setScanSoundResource", "(I)V", "GetSetScanSoundResource_IHandler")]
		public virtual unsafe void SetScanSoundResource (int p0)
		{
			const string __id = "setScanSoundResource.(I)V";
			if (id_setScanSoundResource_I == IntPtr.Zero)
				id_setScanSoundResource_I = JNIEnv.GetMethodID (class_ref, "setScanSoundResource", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setScanSoundResource_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScanSoundResource", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setTimeout; the Action takes int, int, long because the descriptor
		/// "(IIJ)" uses J for a Java long.
		/// </summary>
		static Delegate cb_setTimeout_IIJ;
		static Delegate GetSetTimeout_IIJHandler ()
		{
			if (cb_setTimeout_IIJ == null)
				cb_setTimeout_IIJ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, long>) n_SetTimeout_IIJ);
			return cb_setTimeout_IIJ;
		}

		/// <summary>
		/// The three primitive arguments pass from Java to the virtual SetTimeout unchanged.
		/// </summary>
		static void n_SetTimeout_IIJ (IntPtr jnienv, IntPtr native__this, int p0, int p1, long p2)
		{
			global::DraveLix.Android.ScanCase __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanCase> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTimeout (p0, p1, p2);
		}

		/// <summary>
		/// Method ID for setTimeout, resolved once against class_ref.
		/// </summary>
		static IntPtr id_setTimeout_IIJ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='ScanCase']/method[@name='setTimeout' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='long']]"
		[global::Android.Runtime.Register ("setTimeout", "(IIJ)V", "GetSetTimeout_IIJHandler")]
		public virtual unsafe void SetTimeout (int p0, int p1, long p2)
		{
			const string __id = "setTimeout.(IIJ)V";
			if (id_setTimeout_IIJ == IntPtr.Zero)
				id_setTimeout_IIJ = JNIEnv.GetMethodID (class_ref, "setTimeout", "(IIJ)V");
			// Three JValues in descriptor order: int, int, then the 64-bit long in the third slot.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTimeout_IIJ, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTimeout", "(IIJ)V"), __args);
		}

		/// <summary>
		/// Builds an IScanCaseListenerImplementor bound to this instance; it is not public, so only
		/// code inside this assembly can reach it.
		/// </summary>
		global::DraveLix.Android.IScanCaseListenerImplementor __CreateIScanCaseListenerImplementor ()
		{
			return new global::DraveLix.Android.IScanCaseListenerImplementor (this);
		}
	}
}
