/*
 * Makes a Java camera profile class usable from managed code, with its
 * setupCameraParameters(Camera.Parameters, float) method callable and overridable across JNI.
 * Managed calls go out through SetupCameraParameters, which caches the Java method ID and passes
 * the two arguments as JValues. Calls from Java come in through the static n_ callback, which
 * wraps the native references and runs the managed method. The class reference, method ID and
 * callback delegate are static, looked up once and shared by every instance.
 */
using System;
using Android.Runtime;

namespace Com.Evsanix.Base.Camera.Profiles {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='VuzixProfile']"
	[global::Android.Runtime.Register ("com/evsanix/base/camera/profiles/VuzixProfile", DoNotGenerateAcw=true)]
	public class VuzixProfile : global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile {
		/// <summary>
		/// new hides the inherited class handle; FindClass fills this one for this type on first
		/// access.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/base/camera/profiles/VuzixProfile", ref java_class_handle);
			}
		}
		/// <summary>
		/// Used by the dispatch branch in SetupCameraParameters to tell a direct instance from a
		/// managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		protected override global::System.Type ThresholdType {
			get { return typeof (VuzixProfile); }
		}
		/// <summary>
		/// Adopts an existing Java object; transfer decides whether the wrapper owns the JNI
		/// reference.
		/// </summary>
		protected VuzixProfile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		static Delegate cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on SetupCameraParameters. It creates the Java-to-managed
		/// delegate on the first request and returns the same one after that.
		/// </summary>
		static Delegate GetSetupCameraParameters_Landroid_hardware_Camera_Parameters_FHandler ()
		{
			if (cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F == null)
				cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_SetupCameraParameters_Landroid_hardware_Camera_Parameters_F);
			return cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
		}

		static void n_SetupCameraParameters_Landroid_hardware_Camera_Parameters_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1)
		{
			// Borrowed references from the Java caller, hence DoNotTransfer; the virtual call then
			// reaches any managed override.
			VuzixProfile __this = global::Java.Lang.Object.GetObject<VuzixProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Hardware.Camera.Parameters p0 = global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera.Parameters> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetupCameraParameters (p0, p1);
		}
#pragma warning restore 0169

		static IntPtr id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='VuzixProfile']/method[@name='setupCameraParameters' and count(parameter)=2 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='float']]"
		[Register ("setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V", "GetSetupCameraParameters_Landroid_hardware_Camera_Parameters_FHandler")]
		public override unsafe void SetupCameraParameters (global::Android.Hardware.Camera.Parameters p0, float p1)
		{
			if (id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F == IntPtr.Zero)
				id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F = JNIEnv.GetMethodID (class_ref, "setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// An exact-type instance calls Java virtually. A subclass calls this class's Java body
			// nonvirtually, so its override calling base does not loop back through Java.
			if (((object) this).GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setupCameraParameters_Landroid_hardware_Camera_Parameters_F, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V"), __args);
			// Holds p0 alive until the JNI call that uses its handle returns.
			GC.KeepAlive (p0);
		}

	}
}
