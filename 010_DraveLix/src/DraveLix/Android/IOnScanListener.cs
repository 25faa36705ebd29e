/*
 * Bridges a Java listener interface in both directions. IOnScanListenerInvoker wraps a Java object
 * that implements the interface, so managed code can call DidScan on it.
 * IOnScanListenerImplementor is the reverse: a Java-visible object whose DidScan raises a managed
 * EventHandler, passing its stored sender and a ScanEventArgs that holds the session. __IsEmpty
 * reports when that handler has no subscribers left.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DraveLix.Android {
	[global::Android.Runtime.Register ("com/evsanix/barcodepicker/OnScanListener", DoNotGenerateAcw = true)]
	class IOnScanListenerInvoker : global::Java.Lang.Object, IOnScanListener {

		/// <summary>
		/// Looked up once when the type initialises, and used only by Validate for the type check.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/evsanix/barcodepicker/OnScanListener");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IOnScanListenerInvoker); }
		}

		/// <summary>
		/// Per-instance global reference to the runtime class of the wrapped object. Method IDs are
		/// resolved against it, and Dispose frees it.
		/// </summary>
		IntPtr class_ref;

		public static IOnScanListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IOnScanListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor takes the handle. A handle that is not an instance
			// of the interface throws InvalidCastException, and the message names the object's
			// actual class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.evsanix.barcodepicker.OnScanListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference once and zeroes it, so a second Dispose does not
			// free it again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnScanListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass is promoted to a global reference, so
			// it outlives this constructor's JNI frame. The local reference is then deleted.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}


		static Delegate? cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
#pragma warning disable 0169
		static Delegate GetDidScan_Lcom_evsanix_barcodepicker_ScanSession_Handler ()
		{
			if (cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_ == null)
				cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidScan_Lcom_evsanix_barcodepicker_ScanSession_);
			return cb_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
		}

		/// <summary>
		/// The session wrapper is not null-forgiven here, so a Java null reaches DidScan as null.
		/// </summary>
		static void n_DidScan_Lcom_evsanix_barcodepicker_ScanSession_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IOnScanListener __this = global::Java.Lang.Object.GetObject<IOnScanListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::DraveLix.Android.IScanSession? p0 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.IScanSession> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.DidScan (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// An instance field rather than static, because it is resolved against this object's own
		/// class_ref.
		/// </summary>
		IntPtr id_didScan_Lcom_evsanix_barcodepicker_ScanSession_;
		public unsafe void DidScan (global::DraveLix.Android.IScanSession? p0)
		{
			if (id_didScan_Lcom_evsanix_barcodepicker_ScanSession_ == IntPtr.Zero)
				id_didScan_Lcom_evsanix_barcodepicker_ScanSession_ = JNIEnv.GetMethodID (class_ref, "didScan", "(Lcom/evsanix/barcodepicker/ScanSession;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Always a virtual JNI call, so the wrapped Java object's own didScan runs.
			JNIEnv.CallVoidMethod (Handle, id_didScan_Lcom_evsanix_barcodepicker_ScanSession_, __args);
		}
	}

	/// <summary>
	/// Carries the session passed to DidScan. P0 returns it unchanged, including null.
	/// </summary>
	public class ScanEventArgs : global::System.EventArgs {
		global::DraveLix.Android.IScanSession? p0;

		public ScanEventArgs (global::DraveLix.Android.IScanSession? p0)
		{
			this.p0 = p0;
		}

		public global::DraveLix.Android.IScanSession P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Instances are backed by the Java class named here, which the constructor creates by that
	/// name.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/evsanix/barcodepicker/OnScanListenerImplementor")]
	internal sealed class IOnScanListenerImplementor : global::Java.Lang.Object, IOnScanListener
	{
		object sender;

		public EventHandler<ScanEventArgs>? Handler;

		/// <summary>
		/// Creates the Java object with its no-argument constructor. The sender is stored and
		/// passed to every handler call.
		/// </summary>
		public IOnScanListenerImplementor (object sender)
			: base (global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evsanix/barcodepicker/OnScanListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

		public void DidScan (global::DraveLix.Android.IScanSession? p0)
		{
			// Copying Handler to a local first means a subscriber removed between the null check
			// and the call cannot cause a null invocation.
			var __h = Handler;
			if (__h != null)
				__h (sender, new ScanEventArgs (p0));
		}

		/// <summary>
		/// True once every handler has been removed, meaning no managed code is listening for
		/// scans.
		/// </summary>
		internal static bool __IsEmpty (IOnScanListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
