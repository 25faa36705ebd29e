/*
 * Binds a Java camera profile class so managed code can call, and override, its
 * setupCameraParameters(Camera.Parameters, float) method over JNI. A managed call looks up the
 * Java method ID once, packs both arguments into a JValue array and invokes the Java method. A
 * call that starts in Java enters through the static n_ callback, which finds the managed wrapper
 * for the Java object and runs the managed method. The class handle, method ID and callback
 * delegate are static, filled on first use and shared by all instances.
 */
using System;
using Android.Runtime;

namespace Com.Evsanix.Base.Camera.Profiles {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='Nexus5Profile']"
	[global::Android.Runtime.Register ("com/evsanix/base/camera/profiles/Nexus5Profile", DoNotGenerateAcw=true)]
	public class Nexus5Profile : global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile {
		/// <summary>
		/// Declared with new so this type keeps its own Java class reference apart from the base
		/// class's; FindClass fills it on first use and reuses it after that.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/base/camera/profiles/Nexus5Profile", ref java_class_handle);
			}
		}
		/// <summary>
		/// The dispatch test in SetupCameraParameters compares against this class and type to
		/// choose between a virtual and a nonvirtual Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		protected override global::System.Type ThresholdType {
			get { return typeof (Nexus5Profile); }
		}
		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this wrapper takes over the JNI
		/// reference or only borrows it.
		/// </summary>
		protected Nexus5Profile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		static Delegate cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on SetupCameraParameters names this method, so the runtime can
		/// fetch the Java-to-managed callback for managed overrides; the delegate is built once and
		/// kept in the static field.
		/// </summary>
		static Delegate GetSetupCameraParameters_Landroid_hardware_Camera_Parameters_FHandler ()
		{
			if (cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F == null)
				cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_SetupCameraParameters_Landroid_hardware_Camera_Parameters_F);
			return cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
		}

		static void n_SetupCameraParameters_Landroid_hardware_Camera_Parameters_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1)
		{
			// DoNotTransfer on both lookups because the Java caller owns these references and the
			// callback must not release them.
			Nexus5Profile __this = global::Java.Lang.Object.GetObject<Nexus5Profile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Hardware.Camera.Parameters p0 = global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera.Parameters> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetupCameraParameters (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='Nexus5Profile']/method[@name='setupCameraParameters' and count(parameter)=2 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='float']]"
		[Register ("setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V", "GetSetupCameraParameters_Landroid_hardware_Camera_Parameters_FHandler")]
		public override unsafe void SetupCameraParameters (global::Android.Hardware.Camera.Parameters p0, float p1)
		{
			if (id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F == IntPtr.Zero)
				id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F = JNIEnv.GetMethodID (class_ref, "setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// When the object is exactly this type, a normal virtual call is made. For a managed
			// subclass, the call is nonvirtual and bound to this class's Java body, so a subclass
			// override that calls base does not route back into itself through Java.
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V"), __args);
			// Keeps p0 reachable until the JNI call has finished with its handle.
			GC.KeepAlive (p0);
		}

	}
}
