/*
 * Forwards calls to the Java-side resolution strategy through JNI. The invoker wraps an existing
 * Java object handle. Its one method turns the list of sizes into a JNI reference, passes it with
 * the two ints, and returns the int that Java gives back.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Evsanix.Base.Camera.Resolution
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.base.camera.resolution']/class[@name='SbResolutionStrategy']"
	[global::Android.Runtime.Register ("com/evsanix/base/camera/resolution/SbResolutionStrategy", DoNotGenerateAcw=true)]
	internal class SbResolutionStrategyInvoker : Com.Evsanix.Base.Camera.Resolution.SbResolutionStrategy {
		/// <summary>
		/// Cached JNI method ID, looked up on the first call and reused by every later call.
		/// </summary>
		static IntPtr id_getIndexOfBestFittingResolution_Ljava_util_List_II;

		/// <summary>
		/// Wraps an existing Java object; transfer states who owns the given handle.
		/// </summary>
		public SbResolutionStrategyInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		protected override Type ThresholdType {
			get { return typeof (SbResolutionStrategyInvoker); }
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.resolution']/class[@name='SbResolutionStrategy']/method[@name='getIndexOfBestFittingResolution' and count(parameter)=3 and parameter[1][@type='java.util.List'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("getIndexOfBestFittingResolution", "(Ljava/util/List;II)I", "GetGetIndexOfBestFittingResolution_Ljava_util_List_IIHandler")]
		public override unsafe int GetIndexOfBestFittingResolution (System.Collections.Generic.IList<Com.Evsanix.Base.Camera.Resolution.SbResolutionStrategy.Size> p0, int p1, int p2)
		{
			if (id_getIndexOfBestFittingResolution_Ljava_util_List_II == IntPtr.Zero)
				id_getIndexOfBestFittingResolution_Ljava_util_List_II = JNIEnv.GetMethodID (class_ref, "getIndexOfBestFittingResolution", "(Ljava/util/List;II)I");
			IntPtr native_p0 = JavaList<Com.Evsanix.Base.Camera.Resolution.SbResolutionStrategy.Size>.ToLocalJniHandle (p0);
			try {
				// Three argument slots, in the signature's order: List, int, int.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				var __rm = JNIEnv.CallIntMethod  (Handle, id_getIndexOfBestFittingResolution_Ljava_util_List_II, __args);
				return __rm;
			} finally {
				// Runs even if the Java call throws, so the local reference is always released;
				// KeepAlive keeps p0 reachable until the call has finished.
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}

	}
}
