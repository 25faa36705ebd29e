/*
 * Wraps a Java object that implements the ScanStateUpdateCallback interface so that managed code
 * can hold it as an IScanStateUpdateCallback. Calls run in two directions. Each public method
 * looks up its Java method ID on the object's own class and invokes it through JNI. Each static n_
 * method receives a call from Java, finds the managed peer for the target handle and calls the
 * matching interface method on it. The constructor checks the handle's type and keeps its runtime
 * class in a global reference; Dispose releases that reference, so the public calls need an
 * instance that has not been disposed.
 */
using System;
using Android.Runtime;

namespace Com.Evsanix.Barcodepicker.Internal
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.evsanix.barcodepicker.internal']/interface[@name='ScanStateUpdateCallback']"
	[Register ("com/evsanix/barcodepicker/internal/ScanStateUpdateCallback", DoNotGenerateAcw=true)]
	internal class IScanStateUpdateCallbackInvoker : Java.Lang.Object, IScanStateUpdateCallback {

		/// <summary>
		/// Resolved once, when the type is first used, and shared by every instance; Validate
		/// checks incoming handles against it.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/evsanix/barcodepicker/internal/ScanStateUpdateCallback");

		/// <summary>
		/// Global reference to the wrapped object's actual runtime class, not the interface class;
		/// every method ID below is looked up on it. It is zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Gives the base object the per-instance runtime class rather than the shared interface
		/// class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IScanStateUpdateCallbackInvoker); }
		}

		/// <summary>Creates a managed representation of the object specified by <paramref name="handle" />.</summary>
		/// <remarks>Creates a managed representation of the object specified by <paramref name="handle" />.</remarks>
		/// <param name="handle">A <see cref="T:System.IntPtr" /> that references a JNI object (<c>jobject</c>).</param>
		public static new IScanStateUpdateCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			// Returns the managed peer for the handle; transfer decides whether the caller's JNI
			// reference is taken over or left with the caller.
			return Java.Lang.Object.GetObject<IScanStateUpdateCallback> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// A handle whose object does not implement the interface is refused here, before the
			// base constructor stores it, so no half-built wrapper is left behind.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.evsanix.barcodepicker.internal.ScanStateUpdateCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The guard stops a second Dispose from deleting the same global reference twice;
			// zeroing the field afterwards is what keeps the guard working.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs as the argument to the base constructor, so the type check happens before
		/// the handle is adopted.
		/// </summary>
		public IScanStateUpdateCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only for the current JNI
			// frame. It is promoted to a global reference so later calls from any frame can use
			// it. The local reference is then freed so it does not stay in the local reference
			// table.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Created on the first request and never reset afterwards, so Java is handed the same
		/// delegate on every later request.
		/// </summary>
		static Delegate cb_onError_Lcom_evsanix_recognition_ContextStatusException_;
		#pragma warning disable 0169
		static Delegate GetOnError_Lcom_evsanix_recognition_ContextStatusException_Handler ()
		{
			if (cb_onError_Lcom_evsanix_recognition_ContextStatusException_ == null)
				cb_onError_Lcom_evsanix_recognition_ContextStatusException_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnError_Lcom_evsanix_recognition_ContextStatusException_);
			return cb_onError_Lcom_evsanix_recognition_ContextStatusException_;
		}

		/// <summary>
		/// Entry point when Java calls onError. Both handles still belong to the JNI caller, hence
		/// DoNotTransfer, and each is mapped to its managed peer before the call is forwarded.
		/// </summary>
		static void n_OnError_Lcom_evsanix_recognition_ContextStatusException_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			DraveLix.Android.Recognition.ContextStatusException p0 = global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.ContextStatusException> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnError (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the method ID, where zero means it has not been looked up yet. The
		/// ID comes from class_ref, which is per instance, so the cache is kept on the instance
		/// instead of being shared.
		/// </summary>
		IntPtr id_onError_Lcom_evsanix_recognition_ContextStatusException_;
		public unsafe void OnError (DraveLix.Android.Recognition.ContextStatusException p0)
		{
			// The descriptor declares one ContextStatusException argument and a void result; it
			// must match the Java declaration or the lookup fails.
			if (id_onError_Lcom_evsanix_recognition_ContextStatusException_ == IntPtr.Zero)
				id_onError_Lcom_evsanix_recognition_ContextStatusException_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/evsanix/recognition/ContextStatusException;)V");
			// A one-element argument array on the stack, released when the method returns; this is
			// why the method is marked unsafe.
			JValue *__args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onError_Lcom_evsanix_recognition_ContextStatusException_, __args);
		}

		static Delegate cb_onFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_;
#pragma warning disable 0169
		static Delegate GetOnFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_Handler ()
		{
			if (cb_onFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_ == null)
				cb_onFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_);
			return cb_onFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_;
		}

		static void n_OnFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The session handle is wrapped as IScanSession, the managed form of the Java
			// ScanSession named in the descriptor.
			DraveLix.Android.IScanSession p0 = global::Java.Lang.Object.GetObject<DraveLix.Android.IScanSession> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnFrameCompleted (p0);
		}
#pragma warning restore 0169

		IntPtr id_onFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_;
		public unsafe void OnFrameCompleted (DraveLix.Android.IScanSession p0)
		{
			if (id_onFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_ == IntPtr.Zero)
				id_onFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_ = JNIEnv.GetMethodID (class_ref, "onFrameCompleted", "(Lcom/evsanix/barcodepicker/ScanSession;)V");
			JValue *__args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onFrameCompleted_Lcom_evsanix_barcodepicker_ScanSession_, __args);
		}

		static Delegate cb_onNoCameraAccess;
#pragma warning disable 0169
		static Delegate GetOnNoCameraAccessHandler ()
		{
			if (cb_onNoCameraAccess == null)
				cb_onNoCameraAccess = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnNoCameraAccess);
			return cb_onNoCameraAccess;
		}

		/// <summary>
		/// Java passes nothing beyond the two JNI handles here, so the delegate type is
		/// Action&lt;IntPtr, IntPtr&gt;.
		/// </summary>
		static void n_OnNoCameraAccess (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnNoCameraAccess ();
		}
#pragma warning restore 0169

		IntPtr id_onNoCameraAccess;
		public void OnNoCameraAccess ()
		{
			if (id_onNoCameraAccess == IntPtr.Zero)
				id_onNoCameraAccess = JNIEnv.GetMethodID (class_ref, "onNoCameraAccess", "()V");
			// With no arguments, the CallVoidMethod overload without an argument array is used and
			// no stackalloc is needed.
			JNIEnv.CallVoidMethod (Handle, id_onNoCameraAccess);
		}

		static Delegate cb_onOrientationChange;
#pragma warning disable 0169
		static Delegate GetOnOrientationChangeHandler ()
		{
			if (cb_onOrientationChange == null)
				cb_onOrientationChange = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnOrientationChange);
			return cb_onOrientationChange;
		}

		static void n_OnOrientationChange (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnOrientationChange ();
		}
#pragma warning restore 0169

		IntPtr id_onOrientationChange;
		public void OnOrientationChange ()
		{
			if (id_onOrientationChange == IntPtr.Zero)
				id_onOrientationChange = JNIEnv.GetMethodID (class_ref, "onOrientationChange", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onOrientationChange);
		}

		static Delegate cb_onScanStateChanged_I;
#pragma warning disable 0169
		static Delegate GetOnScanStateChanged_IHandler ()
		{
			if (cb_onScanStateChanged_I == null)
				cb_onScanStateChanged_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnScanStateChanged_I);
			return cb_onScanStateChanged_I;
		}

		/// <summary>
		/// The Java int arrives as a plain int and is passed on unchanged, so no peer lookup is
		/// needed for it.
		/// </summary>
		static void n_OnScanStateChanged_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.IScanStateUpdateCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnScanStateChanged (p0);
		}
#pragma warning restore 0169

		IntPtr id_onScanStateChanged_I;
		public unsafe void OnScanStateChanged (int p0)
		{
			if (id_onScanStateChanged_I == IntPtr.Zero)
				id_onScanStateChanged_I = JNIEnv.GetMethodID (class_ref, "onScanStateChanged", "(I)V");
			JValue *__args = stackalloc JValue [1];
			// p0 travels as a Java int inside the JValue, matching the (I)V descriptor.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_onScanStateChanged_I, __args);
		}

	}
}
