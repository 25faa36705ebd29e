/*
 * Wraps the Java TrackedBarcode, a Barcode subtype with a tracking ID, a predicted location, the
 * time delta for that prediction and a flag for animating between states. Each getter looks up its
 * JNI method ID on first use, keeps it, and then calls the Java method on Handle directly. Because
 * the class is sealed there is no managed-subclass dispatch check. Instances come only from
 * existing Java references through the internal constructor.
 */
using System;

using Android.Runtime;

using Java.Interop;

namespace DraveLix.Android.Recognition {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedBarcode']"
	[global::Android.Runtime.Register ("com/evsanix/recognition/TrackedBarcode", DoNotGenerateAcw=true)]
	public sealed partial class TrackedBarcode : global::DraveLix.Android.Recognition.Barcode {

		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return JNIEnv.FindClass ("com/evsanix/recognition/TrackedBarcode", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return typeof (TrackedBarcode); }
		}
		
		/// <summary>
		/// Only constructor, and it wraps a Java reference, so instances are obtained from Java and
		/// never created here.
		/// </summary>
		internal TrackedBarcode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}
		static IntPtr id_getDeltaTimeForPrediction;
		public unsafe long DeltaTimeForPrediction {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedBarcode']/method[@name='getDeltaTimeForPrediction' and count(parameter)=0]"
			[Register ("getDeltaTimeForPrediction", "()J", "GetGetDeltaTimeForPredictionHandler")]
			get {
				// The method ID is looked up on the first read and reused by later reads.
				if (id_getDeltaTimeForPrediction == IntPtr.Zero)
					id_getDeltaTimeForPrediction = JNIEnv.GetMethodID (class_ref, "getDeltaTimeForPrediction", "()J");
				// Every read is a fresh JNI call, so the value reflects the Java object's state at
				// that moment.
				return JNIEnv.CallLongMethod  (Handle, id_getDeltaTimeForPrediction);
			}
		}

		static IntPtr id_getId;
		public unsafe long Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedBarcode']/method[@name='getId' and count(parameter)=0]"
			[Register ("getId", "()J", "GetGetIdHandler")]
			get {
				if (id_getId == IntPtr.Zero)
					id_getId = JNIEnv.GetMethodID (class_ref, "getId", "()J");
				// Same lazy method-ID pattern, returning the Java long ID unchanged.
				return JNIEnv.CallLongMethod  (Handle, id_getId);
			}
		}

		static IntPtr id_getPredictedLocation;
		public unsafe global::DraveLix.Android.Recognition.Quadrilateral PredictedLocation {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedBarcode']/method[@name='getPredictedLocation' and count(parameter)=0]"
			[Register ("getPredictedLocation", "()Lcom/evsanix/recognition/Quadrilateral;", "GetGetPredictedLocationHandler")]
			get {
				if (id_getPredictedLocation == IntPtr.Zero)
					id_getPredictedLocation = JNIEnv.GetMethodID (class_ref, "getPredictedLocation", "()Lcom/evsanix/recognition/Quadrilateral;");
				// Wraps the returned Quadrilateral and takes over its local reference; each read
				// makes a JNI call and a wrapper lookup, so keep the result if it is used several
				// times.
				return GetObject<global::DraveLix.Android.Recognition.Quadrilateral> (JNIEnv.CallObjectMethod  (Handle, id_getPredictedLocation), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr id_shouldAnimateFromPreviousToNextState;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedBarcode']/method[@name='shouldAnimateFromPreviousToNextState' and count(parameter)=0]"
		[Register ("shouldAnimateFromPreviousToNextState", "()Z", "")]
		public unsafe bool ShouldAnimateFromPreviousToNextState ()
		{
			if (id_shouldAnimateFromPreviousToNextState == IntPtr.Zero)
				id_shouldAnimateFromPreviousToNextState = JNIEnv.GetMethodID (class_ref, "shouldAnimateFromPreviousToNextState", "()Z");
			// JNI call whose Java boolean result is returned as a bool.
			return JNIEnv.CallBooleanMethod  (Handle, id_shouldAnimateFromPreviousToNextState);
		}

	}
}
