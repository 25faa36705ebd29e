/*
 * Binds a Java subclass of the picker activity. It inherits every bound hook and adds one more
 * constant. Its own class_ref, ThresholdClass and ThresholdType make the inherited wrappers
 * dispatch virtually on this exact type. For a managed subclass of it, they call this Java class
 * non-virtually.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerExternalActivity']"
	[global::Android.Runtime.Register ("com/evsanix/barcodepicker/BarcodePickerExternalActivity", DoNotGenerateAcw=true)]
	public class BarcodePickerExternalActivity : global::DraveLix.Android.BarcodePickerActivity {

		/// <summary>
		/// Compile-time mirror of the Java field in the Register attribute; it must match the Java
		/// string.
		/// </summary>
		[Register ("EXTRA_SECONDARY_APP_KEY")]
		public const string ExtraSecondaryAppKey = "secondaryAppKey";

		/// <summary>
		/// Hides the parent's cached handle, so this binding looks up its own Java class.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/BarcodePickerExternalActivity", ref java_class_handle);
			}
		}

		/// <summary>
		/// Inherited hook wrappers compare GetType() with this ThresholdType, not the parent's.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BarcodePickerExternalActivity); }
		}

		protected BarcodePickerExternalActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker']/class[@name='BarcodePickerExternalActivity']/constructor[@name='BarcodePickerExternalActivity' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BarcodePickerExternalActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already bound.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass gets a Java object of its own type. Otherwise the no-argument
				// constructor of this Java class is used.
				if (GetType () != typeof (BarcodePickerExternalActivity)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V", new JValue[0]),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue[0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

	}
}
