/*
 * Wraps a Java object of class com/evsanix/recognition/ObjectTracker so managed code can toggle
 * it, read its map of tracked barcodes keyed by java.lang.Long, clear it, query it and pass a long
 * to its release method. Each member calls into Java through JNI with a method ID looked up once
 * and kept in a static field. It picks virtual or nonvirtual dispatch by comparing the runtime
 * type with ThresholdType. In the other direction, each n_ method is the entry point Java uses
 * when a managed subclass overrides a member: it finds the managed peer for the Java this pointer
 * and forwards to the virtual member, through a delegate built once by the matching Get...Handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

using Android.Runtime;

namespace DraveLix.Android.Recognition {
	/// <summary>
	/// DoNotGenerateAcw=true tells the Android build not to emit a Java callable wrapper for this
	/// type, because the Java class named here already exists and this type only binds to it.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/evsanix/recognition/ObjectTracker", DoNotGenerateAcw=true)]
	public class ObjectTracker : NativeHandle {
		/// <summary>
		/// Cache for the class reference; FindClass fills it on first use and returns the cached
		/// value afterwards, so class_ref is cheap after the first call.
		/// </summary>
		internal static nint java_class_handle;

		internal static nint class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/recognition/ObjectTracker", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType drive dispatch in every member below. When GetType() is
		/// exactly ObjectTracker, the call goes through the cached ID virtually. For a managed
		/// subclass, the call is made nonvirtually on this Java class, so a subclass override that
		/// calls base reaches the Java implementation instead of dispatching back into itself.
		/// </summary>
		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ObjectTracker); }
		}

		/// <summary>
		/// Used to wrap a Java object that already exists; transfer says whether this wrapper takes
		/// over the given JNI reference.
		/// </summary>
		protected ObjectTracker (nint javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Constructor method ID for &lt;init&gt;(RecognitionContext), resolved only when an exact
		/// ObjectTracker is first constructed.
		/// </summary>
		static nint id_ctor_Lcom_evsanix_recognition_RecognitionContext_;
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/evsanix/recognition/RecognitionContext;)V", "")]
		public unsafe ObjectTracker (global::DraveLix.Android.Recognition.RecognitionContext p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle here means the peer already exists, as when the Java side created
			// the object and its managed counterpart is being activated, so no second Java
			// instance is made.
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// For a managed subclass, the Java instance is created from the subclass type, so the
			// peer is the subclass's own Java class; the cached constructor ID below applies only
			// to the exact ObjectTracker type.
			if (GetType () != typeof (ObjectTracker)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/evsanix/recognition/RecognitionContext;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/evsanix/recognition/RecognitionContext;)V", __args);
				// The JValue holds only the raw handle of p0, so KeepAlive keeps the managed
				// wrapper, and with it that reference, alive until the Java constructor has
				// returned.
				GC.KeepAlive (p0);
				return;
			}

			if (id_ctor_Lcom_evsanix_recognition_RecognitionContext_ == IntPtr.Zero)
				id_ctor_Lcom_evsanix_recognition_RecognitionContext_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/evsanix/recognition/RecognitionContext;)V");
			// TransferLocalRef hands the local reference from StartCreateInstance to this object,
			// which then owns it; FinishCreateInstance then runs the Java constructor on that
			// instance.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_evsanix_recognition_RecognitionContext_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_evsanix_recognition_RecognitionContext_, __args);
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Delegate for Java-to-managed calls of isEnabled, created lazily by GetIsEnabledHandler
		/// and reused for every later request.
		/// </summary>
		static Delegate cb_isEnabled;
#pragma warning disable 0169
		static Delegate GetIsEnabledHandler ()
		{
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsEnabled);
			return cb_isEnabled;
		}

		/// <summary>
		/// Runs when Java calls isEnabled on an instance whose managed type overrides Enabled.
		/// DoNotTransfer leaves ownership of native__this with the JNI caller, and reading the
		/// virtual property reaches the override.
		/// </summary>
		static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::DraveLix.Android.Recognition.ObjectTracker __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.ObjectTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Enabled;
		}
#pragma warning restore 0169

		static Delegate cb_setEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetEnabled_ZHandler ()
		{
			if (cb_setEnabled_Z == null)
				cb_setEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetEnabled_Z);
			return cb_setEnabled_Z;
		}

		static void n_SetEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::DraveLix.Android.Recognition.ObjectTracker __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.ObjectTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Enabled = p0;
		}
#pragma warning restore 0169

		static IntPtr id_isEnabled;
		static IntPtr id_setEnabled_Z;
		/// <summary>
		/// Reads and writes the Java enabled state; both accessors cache their method ID on first
		/// use, while the nonvirtual branch looks its ID up again on every call.
		/// </summary>
		public virtual unsafe bool Enabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='ObjectTracker']/method[@name='isEnabled' and count(parameter)=0]"
			[Register ("isEnabled", "()Z", "GetIsEnabledHandler")]
			get {
				if (id_isEnabled == IntPtr.Zero)
					id_isEnabled = JNIEnv.GetMethodID (class_ref, "isEnabled", "()Z");
				// Example: on a plain ObjectTracker, GetType() equals ThresholdType and
				// CallBooleanMethod is used; on a managed subclass the same getter calls
				// CallNonvirtualBooleanMethod against ThresholdClass.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isEnabled);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isEnabled", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='ObjectTracker']/method[@name='setEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setEnabled", "(Z)V", "GetSetEnabled_ZHandler")]
			set {
				if (id_setEnabled_Z == IntPtr.Zero)
					id_setEnabled_Z = JNIEnv.GetMethodID (class_ref, "setEnabled", "(Z)V");
				// The setter packs value into a one-element JValue buffer on the stack, which
				// lives only for this call, and passes it to setEnabled(boolean).
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setEnabled_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setEnabled", "(Z)V"), __args);
			}
		}

		static Delegate cb_getTrackedBarcodes;
#pragma warning disable 0169
		static Delegate GetGetTrackedBarcodesHandler ()
		{
			if (cb_getTrackedBarcodes == null)
				cb_getTrackedBarcodes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTrackedBarcodes);
			return cb_getTrackedBarcodes;
		}

		/// <summary>
		/// Converts the dictionary returned by the managed override into a local JNI handle, which
		/// Java receives as the java.util.Map result.
		/// </summary>
		static IntPtr n_GetTrackedBarcodes (IntPtr jnienv, IntPtr native__this)
		{
			global::DraveLix.Android.Recognition.ObjectTracker __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.ObjectTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaDictionary<global::Java.Lang.Long, global::DraveLix.Android.Recognition.TrackedBarcode>.ToLocalJniHandle (__this.TrackedBarcodes);
		}
#pragma warning restore 0169

		static IntPtr id_getTrackedBarcodes;
		public virtual unsafe IDictionary<global::Java.Lang.Long, global::DraveLix.Android.Recognition.TrackedBarcode> TrackedBarcodes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='ObjectTracker']/method[@name='getTrackedBarcodes' and count(parameter)=0]"
			[Register ("getTrackedBarcodes", "()Ljava/util/Map;", "GetGetTrackedBarcodesHandler")]
			get {
				if (id_getTrackedBarcodes == IntPtr.Zero)
					id_getTrackedBarcodes = JNIEnv.GetMethodID (class_ref, "getTrackedBarcodes", "()Ljava/util/Map;");
				// The map returned by getTrackedBarcodes is wrapped as a managed IDictionary;
				// TransferLocalRef gives the wrapper ownership of the local reference the call
				// returned.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaDictionary<global::Java.Lang.Long, global::DraveLix.Android.Recognition.TrackedBarcode>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getTrackedBarcodes), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaDictionary<global::Java.Lang.Long, global::DraveLix.Android.Recognition.TrackedBarcode>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTrackedBarcodes", "()Ljava/util/Map;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_clear;
#pragma warning disable 0169
		static Delegate GetClearHandler ()
		{
			if (cb_clear == null)
				cb_clear = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Clear);
			return cb_clear;
		}

		static void n_Clear (IntPtr jnienv, IntPtr native__this)
		{
			// Java entry point for clear(), forwarding to the virtual Clear so that a subclass
			// override runs.
			global::DraveLix.Android.Recognition.ObjectTracker __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.ObjectTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Clear ();
		}
#pragma warning restore 0169

		static IntPtr id_clear;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='ObjectTracker']/method[@name='clear' and count(parameter)=0]"
		[Register ("clear", "()V", "GetClearHandler")]
		public virtual unsafe void Clear ()
		{
			// Calls Java clear() on the wrapped tracker, dispatching virtually or nonvirtually by
			// the ThresholdType check.
			if (id_clear == IntPtr.Zero)
				id_clear = JNIEnv.GetMethodID (class_ref, "clear", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_clear);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clear", "()V"));
		}

		static Delegate cb_didSeeNewTrackThenReset;
#pragma warning disable 0169
		static Delegate GetDidSeeNewTrackThenResetHandler ()
		{
			if (cb_didSeeNewTrackThenReset == null)
				cb_didSeeNewTrackThenReset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_DidSeeNewTrackThenReset);
			return cb_didSeeNewTrackThenReset;
		}

		static bool n_DidSeeNewTrackThenReset (IntPtr jnienv, IntPtr native__this)
		{
			// Java entry point for didSeeNewTrackThenReset(), returning the managed override's
			// result as the Java boolean.
			global::DraveLix.Android.Recognition.ObjectTracker __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.ObjectTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DidSeeNewTrackThenReset ();
		}
#pragma warning restore 0169

		static IntPtr id_didSeeNewTrackThenReset;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='ObjectTracker']/method[@name='didSeeNewTrackThenReset' and count(parameter)=0]"
		[Register ("didSeeNewTrackThenReset", "()Z", "GetDidSeeNewTrackThenResetHandler")]
		public virtual unsafe bool DidSeeNewTrackThenReset ()
		{
			// Only forwards the call; both the result and any effect on tracker state come from
			// the Java implementation.
			if (id_didSeeNewTrackThenReset == IntPtr.Zero)
				id_didSeeNewTrackThenReset = JNIEnv.GetMethodID (class_ref, "didSeeNewTrackThenReset", "()Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod  (Handle, id_didSeeNewTrackThenReset);
			else
				return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "didSeeNewTrackThenReset", "()Z"));
		}

		static Delegate cb_release_J;
#pragma warning disable 0169
		static Delegate GetRelease_JHandler ()
		{
			if (cb_release_J == null)
				cb_release_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_Release_J);
			return cb_release_J;
		}

		static void n_Release_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			// Java entry point for release(long), passing p0 through unchanged to the managed
			// Release.
			global::DraveLix.Android.Recognition.ObjectTracker __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.ObjectTracker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Release (p0);
		}
#pragma warning restore 0169

		static IntPtr id_release_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='ObjectTracker']/method[@name='release' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("release", "(J)V", "GetRelease_JHandler")]
		protected override unsafe void Release (long p0)
		{
			// Release overrides the base class member and passes p0 as a JNI long (signature J) to
			// Java release; the value is not checked here.
			if (id_release_J == IntPtr.Zero)
				id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_release_J, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "release", "(J)V"), __args);
		}
	}
}
