/*
 * Binds a Java camera profile class that adds two model-name constants, a string field read and
 * written over JNI, and a static settings getter to the overridable
 * setupCameraParameters(Camera.Parameters, float) method. The method and field IDs are looked up
 * lazily and cached in static fields, so all instances share them. A managed call to
 * SetupCameraParameters goes to Java through a virtual or nonvirtual call. A call from Java comes
 * back through the n_ callback to the managed method, which is where a managed subclass override
 * takes effect.
 */
using System;
using Android.Runtime;

namespace Com.Evsanix.Base.Camera.Profiles {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='PhaseAfProfile']"
	[global::Android.Runtime.Register ("com/evsanix/base/camera/profiles/PhaseAfProfile", DoNotGenerateAcw=true)]
	public class PhaseAfProfile : global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='PhaseAfProfile']/field[@name='INITIAL_FOCUS_MODEL']"
		[Register ("INITIAL_FOCUS_MODEL")]
		public const string InitialFocusModel = (string) "evsanix-phase_af-initial_trigger";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='PhaseAfProfile']/field[@name='MODEL']"
		[Register ("MODEL")]
		public const string Model = (string) "evsanix-phase_af";
		/// <summary>
		/// Field ID shared by the getter and setter of MModel; whichever accessor runs first looks
		/// it up.
		/// </summary>
		static IntPtr mModel_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='PhaseAfProfile']/field[@name='mModel']"
		[Register ("mModel")]
		protected string MModel {
			get {
				if (mModel_jfieldId == IntPtr.Zero)
					mModel_jfieldId = JNIEnv.GetFieldID (class_ref, "mModel", "Ljava/lang/String;");
				// TransferLocalRef lets GetString release the local reference returned by
				// GetObjectField once the string has been copied into managed memory.
				return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, mModel_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mModel_jfieldId == IntPtr.Zero)
					mModel_jfieldId = JNIEnv.GetFieldID (class_ref, "mModel", "Ljava/lang/String;");
				// NewString makes a local Java string reference that this setter owns. The finally
				// block deletes it even when SetField throws, so repeated writes do not pile up
				// local references.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JNIEnv.SetField (Handle, mModel_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Hides the base class's cached handle so FindClass resolves and stores this subclass's
		/// own Java class.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/base/camera/profiles/PhaseAfProfile", ref java_class_handle);
			}
		}
		/// <summary>
		/// Both overrides name this exact class so the type check in SetupCameraParameters can tell
		/// a direct instance from a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		protected override global::System.Type ThresholdType {
			get { return typeof (PhaseAfProfile); }
		}
		/// <summary>
		/// Builds a wrapper around a Java object that already exists; transfer says who owns the
		/// reference.
		/// </summary>
		protected PhaseAfProfile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		static IntPtr id_getSettings;
		/// <summary>
		/// Each read calls Java's static getSettings; the returned local reference is handed to the
		/// wrapper with TransferLocalRef, so the caller has nothing to free.
		/// </summary>
		protected static unsafe  global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile.Settings Settings {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='PhaseAfProfile']/method[@name='getSettings' and count(parameter)=0]"
			[Register ("getSettings", "()Lcom/evsanix/base/camera/profiles/DeviceProfile$Settings;", "GetGetSettingsHandler")]
			get {
				if (id_getSettings == IntPtr.Zero)
					id_getSettings = JNIEnv.GetStaticMethodID (class_ref, "getSettings", "()Lcom/evsanix/base/camera/profiles/DeviceProfile$Settings;");
				return global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile.Settings> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getSettings), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute below points at this method. It returns the cached delegate that
		/// lets Java reach a managed override.
		/// </summary>
		static Delegate GetSetupCameraParameters_Landroid_hardware_Camera_Parameters_FHandler ()
		{
			if (cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F == null)
				cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_SetupCameraParameters_Landroid_hardware_Camera_Parameters_F);
			return cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
		}

		/// <summary>
		/// Entry point from Java: the caller's references are only borrowed, so DoNotTransfer, and
		/// then the virtual call runs whichever managed override the object has.
		/// </summary>
		static void n_SetupCameraParameters_Landroid_hardware_Camera_Parameters_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1)
		{
			PhaseAfProfile __this = global::Java.Lang.Object.GetObject<PhaseAfProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Hardware.Camera.Parameters p0 = global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera.Parameters> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetupCameraParameters (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='PhaseAfProfile']/method[@name='setupCameraParameters' and count(parameter)=2 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='float']]"
		[Register ("setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V", "GetSetupCameraParameters_Landroid_hardware_Camera_Parameters_FHandler")]
		public override unsafe void SetupCameraParameters (global::Android.Hardware.Camera.Parameters p0, float p1)
		{
			if (id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F == IntPtr.Zero)
				id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F = JNIEnv.GetMethodID (class_ref, "setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// A direct instance uses a virtual call. For a managed subclass, a nonvirtual call
			// pinned to this Java class stops a base call in the override from recursing through
			// Java.
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V"), __args);
			// p0 must stay alive while __args holds its raw handle during the call.
			GC.KeepAlive (p0);
		}

	}
}
