/*
 * Wraps a Java scan-overlay class so managed code can call it through JNI, and lets Java calls on
 * managed subclasses reach managed overrides. Each Java member has a matching set of statics: a
 * cached method ID for outbound calls, a delegate built on first use, a handler getter named in
 * the Register attribute, and a static n_ entry point. The n_ entry point turns raw JNI pointers
 * into managed values and calls the virtual managed member. Outbound calls use virtual dispatch
 * when the object is exactly ScanOverlayImpl, and non-virtual dispatch on the Java class for
 * managed subclasses. The statics are the class reference, method and field IDs, and callback
 * delegates, and each is filled on first use. Arguments travel as stack-allocated JValue arrays;
 * string arguments become temporary local references that are deleted afterwards, and object
 * arguments are kept alive until the Java call returns.
 */
using System;
using Android.Runtime;

namespace Com.Evsanix.Barcodepicker.Internal.Gui
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']"
	[global::Android.Runtime.Register ("com/evsanix/barcodepicker/internal/gui/ScanOverlayImpl", DoNotGenerateAcw=true)]
	public class ScanOverlayImpl : global::Com.Evsanix.Barcodepicker.Internal.ScanOverlayInternal
	{
		/// <summary>
		/// Every non-virtual branch below resolves method IDs against this Java class. That makes
		/// the Java implementation of this class run, not a Java override added for a managed
		/// subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared with GetType() in each call to choose the dispatch route. For an instance whose
		/// runtime type is exactly ScanOverlayImpl the check matches and the cached virtual call is
		/// used. For a managed type deriving from it, the check fails and the non-virtual route is
		/// taken.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ScanOverlayImpl); }
		}

		/// <summary>
		/// Field ID for the Java field read and written by MLandscapeToViewTransform. It stays
		/// IntPtr.Zero until the first get or set resolves it, and the getter and setter then share
		/// it.
		/// </summary>
		static IntPtr mLandscapeToViewTransform_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/field[@name='mLandscapeToViewTransform']"
		[Register ("mLandscapeToViewTransform")]
		protected global::Android.Graphics.Matrix MLandscapeToViewTransform {
			// Reads the Java field directly, so no Java getter runs. It can therefore differ from
			// LandscapeToViewTransform if a subclass overrides getLandscapeToViewTransform.
			get {
				// The field is looked up by name and the descriptor Landroid/graphics/Matrix;.
				// Both must match the Java declaration exactly, or the lookup fails at run time.
				if (mLandscapeToViewTransform_jfieldId == IntPtr.Zero)
					mLandscapeToViewTransform_jfieldId = JNIEnv.GetFieldID (class_ref, "mLandscapeToViewTransform", "Landroid/graphics/Matrix;");
				// GetObjectField returns a new local reference. TransferLocalRef gives it to the
				// wrapper lookup, which releases it, so the caller owns nothing extra.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.GetObjectField (Handle, mLandscapeToViewTransform_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			// The setter repeats the lazy field-ID lookup because a set can happen before any get.
			set {
				if (mLandscapeToViewTransform_jfieldId == IntPtr.Zero)
					mLandscapeToViewTransform_jfieldId = JNIEnv.GetFieldID (class_ref, "mLandscapeToViewTransform", "Landroid/graphics/Matrix;");

				// Makes a local JNI reference to the Java peer of value. SetField needs a raw
				// handle, not a managed wrapper.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					// After this store the Java field holds its own reference to the matrix, so
					// the temporary local reference is no longer needed.
					JNIEnv.SetField (Handle, mLandscapeToViewTransform_jfieldId, native_value);
				} finally {
					// Deleted in finally so the local reference is released even when SetField
					// throws. Repeated sets then do not fill the thread's local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Holds the Java class handle once FindClass has resolved it. class_ref passes it by ref
		/// so that later reads can reuse it.
		/// </summary>
		static IntPtr java_class_handle;
		/// <summary>
		/// Internal and static, so every member of this type, and other code in the assembly,
		/// shares one class lookup. ThresholdClass simply returns this value.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				// The slash-separated name is the JNI form of the Java class name and must match
				// the Java class exactly. The ref argument lets the cached handle be reused after
				// the first lookup.
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/internal/gui/ScanOverlayImpl", ref java_class_handle);
			}
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one. transfer states whether
		/// this wrapper takes ownership of javaReference or leaves it to the caller, and the base
		/// class applies that choice.
		/// </summary>
		protected ScanOverlayImpl (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Kept in a static field once created, so the same delegate is returned to native
		/// registration on every request and stays reachable while Java can call it.
		/// </summary>
		static Delegate cb_getLandscapeToViewTransform;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on LandscapeToViewTransform names this method as its handler.
		/// Native method registration calls it by that name; no code in this file calls it
		/// directly.
		/// </summary>
		static Delegate GetGetLandscapeToViewTransformHandler ()
		{
			// Built once. JNINativeWrapper.CreateDelegate wraps n_GetLandscapeToViewTransform so
			// that Java can invoke it as a native method taking (JNIEnv*, jobject) and returning a
			// jobject.
			if (cb_getLandscapeToViewTransform == null)
				cb_getLandscapeToViewTransform = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLandscapeToViewTransform);
			return cb_getLandscapeToViewTransform;
		}

		/// <summary>
		/// Entry point when Java calls getLandscapeToViewTransform on an object whose class is
		/// registered with this handler. It runs the managed property, so a managed override
		/// decides the result.
		/// </summary>
		static IntPtr n_GetLandscapeToViewTransform (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the Java caller owns native__this. The wrapper only looks up
			// or creates the managed peer and must not release the caller's reference.
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed Matrix into a new local reference, which JNI hands back to the
			// Java caller as the method's return value.
			return JNIEnv.ToLocalJniHandle (__this.LandscapeToViewTransform);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the virtual route of the getter, resolved on first read and reused
		/// afterwards.
		/// </summary>
		static IntPtr id_getLandscapeToViewTransform;
		/// <summary>
		/// Virtual, so managed subclasses can override it. Java calls from such a subclass come
		/// back here through n_GetLandscapeToViewTransform.
		/// </summary>
		public virtual unsafe global::Android.Graphics.Matrix LandscapeToViewTransform {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='getLandscapeToViewTransform' and count(parameter)=0]"
			[Register ("getLandscapeToViewTransform", "()Landroid/graphics/Matrix;", "GetGetLandscapeToViewTransformHandler")]
			get {
				// The descriptor ()Landroid/graphics/Matrix; means no parameters and a Matrix
				// return. The ID is cached only for the virtual route.
				if (id_getLandscapeToViewTransform == IntPtr.Zero)
					id_getLandscapeToViewTransform = JNIEnv.GetMethodID (class_ref, "getLandscapeToViewTransform", "()Landroid/graphics/Matrix;");
				// The non-virtual branch looks up its method ID again on every call instead of
				// caching it. Both branches give the returned local reference to the wrapper with
				// TransferLocalRef.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.CallObjectMethod  (Handle, id_getLandscapeToViewTransform), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Matrix> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLandscapeToViewTransform", "()Landroid/graphics/Matrix;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed path of getMissingCameraPermissionInfoText,
		/// filled on first request.
		/// </summary>
		static Delegate cb_getMissingCameraPermissionInfoText;
#pragma warning disable 0169
		/// <summary>
		/// Called by name from the Register attribute on MissingCameraPermissionInfoText when the
		/// Java class registers its native methods.
		/// </summary>
		static Delegate GetGetMissingCameraPermissionInfoTextHandler ()
		{
			if (cb_getMissingCameraPermissionInfoText == null)
				cb_getMissingCameraPermissionInfoText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMissingCameraPermissionInfoText);
			return cb_getMissingCameraPermissionInfoText;
		}

		/// <summary>
		/// Runs when Java asks a managed subclass for the text. It reads the managed property,
		/// which may be overridden.
		/// </summary>
		static IntPtr n_GetMissingCameraPermissionInfoText (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString builds a Java string from the managed value and returns it as a local
			// reference. That reference becomes the return value the Java caller receives.
			return JNIEnv.NewString (__this.MissingCameraPermissionInfoText);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached method ID for the virtual getter call, shared by every instance.
		/// </summary>
		static IntPtr id_getMissingCameraPermissionInfoText;
		/// <summary>
		/// Overrides the base class member and forwards to Java. The managed result is a copy made
		/// from the returned Java string.
		/// </summary>
		public override unsafe string MissingCameraPermissionInfoText {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='getMissingCameraPermissionInfoText' and count(parameter)=0]"
			[Register ("getMissingCameraPermissionInfoText", "()Ljava/lang/String;", "GetGetMissingCameraPermissionInfoTextHandler")]
			get {
				// Descriptor ()Ljava/lang/String;: no arguments, returns a Java string.
				if (id_getMissingCameraPermissionInfoText == IntPtr.Zero)
					id_getMissingCameraPermissionInfoText = JNIEnv.GetMethodID (class_ref, "getMissingCameraPermissionInfoText", "()Ljava/lang/String;");
				// GetString with TransferLocalRef converts the returned Java string to a managed
				// string and releases the local reference in the same step.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getMissingCameraPermissionInfoText), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMissingCameraPermissionInfoText", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed route of didFail(String).
		/// </summary>
		static Delegate cb_didFail_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the delegate that Java uses when it calls didFail on a managed subclass. It is
		/// created once and then reused.
		/// </summary>
		static Delegate GetDidFail_Ljava_lang_String_Handler ()
		{
			if (cb_didFail_Ljava_lang_String_ == null)
				cb_didFail_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_DidFail_Ljava_lang_String_);
			return cb_didFail_Ljava_lang_String_;
		}

		/// <summary>
		/// native_p0 is a jstring owned by the Java caller. It is read here but not deleted.
		/// </summary>
		static void n_DidFail_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer converts the Java string to a managed copy and leaves the caller's
			// reference alone. Deleting it here would invalidate a reference Java still owns.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual DidFail, so a managed override sees the message. The base
			// implementation forwards it back to Java.
			__this.DidFail (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for didFail with descriptor (Ljava/lang/String;)V: one String argument, no
		/// return value.
		/// </summary>
		static IntPtr id_didFail_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='didFail' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("didFail", "(Ljava/lang/String;)V", "GetDidFail_Ljava_lang_String_Handler")]
		public virtual unsafe void DidFail (string p0)
		{
			// Resolved on first use against class_ref, so every instance reuses the same ID.
			if (id_didFail_Ljava_lang_String_ == IntPtr.Zero)
				id_didFail_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "didFail", "(Ljava/lang/String;)V");
			// Creates a local reference to a new Java string holding p0. It is deleted in the
			// finally block once the call has completed.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// JNI takes arguments as a JValue array. stackalloc puts the single slot on the
				// stack, and it is freed when the method returns.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// An object created as exactly ScanOverlayImpl takes the virtual call with the
				// cached ID. A managed subclass takes the non-virtual call on ThresholdClass, so a
				// base call from its override runs the Java implementation instead of looping
				// back.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_didFail_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "didFail", "(Ljava/lang/String;)V"), __args);
			} finally {
				// The temporary string reference is released whether the Java call returns
				// normally or throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for Java calls to drawViewfinder(boolean) on managed subclasses.
		/// </summary>
		static Delegate cb_drawViewfinder_Z;
#pragma warning disable 0169
		static Delegate GetDrawViewfinder_ZHandler ()
		{
			if (cb_drawViewfinder_Z == null)
				cb_drawViewfinder_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_DrawViewfinder_Z);
			return cb_drawViewfinder_Z;
		}

		/// <summary>
		/// JNI's boolean arrives already marshalled as a managed bool, so only the object wrapper
		/// has to be resolved before the managed call.
		/// </summary>
		static void n_DrawViewfinder_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DrawViewfinder (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for drawViewfinder, descriptor (Z)V: Z is the JNI code for boolean, V for
		/// void.
		/// </summary>
		static IntPtr id_drawViewfinder_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='drawViewfinder' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("drawViewfinder", "(Z)V", "GetDrawViewfinder_ZHandler")]
		public virtual unsafe void DrawViewfinder (bool p0)
		{
			// Looked up once and kept in a static field, so later calls skip the name lookup.
			if (id_drawViewfinder_Z == IntPtr.Zero)
				id_drawViewfinder_Z = JNIEnv.GetMethodID (class_ref, "drawViewfinder", "(Z)V");
			// One argument slot for one boolean. A value type needs no local reference and
			// therefore no cleanup.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The runtime type decides the route: exact ScanOverlayImpl uses virtual dispatch, a
			// managed subclass is forced onto the Java class's own implementation.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_drawViewfinder_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "drawViewfinder", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for the parameterless handleFailure callback.
		/// </summary>
		static Delegate cb_handleFailure;
#pragma warning disable 0169
		static Delegate GetHandleFailureHandler ()
		{
			if (cb_handleFailure == null)
				cb_handleFailure = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_HandleFailure);
			return cb_handleFailure;
		}

		/// <summary>
		/// Only the receiver needs converting, because handleFailure takes no arguments. The
		/// managed HandleFailure then runs, including any override.
		/// </summary>
		static void n_HandleFailure (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HandleFailure ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for handleFailure with descriptor ()V.
		/// </summary>
		static IntPtr id_handleFailure;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='handleFailure' and count(parameter)=0]"
		[Register ("handleFailure", "()V", "GetHandleFailureHandler")]
		public virtual void HandleFailure ()
		{
			// HandleFailure is the only member here that is not marked unsafe, because it passes
			// no argument array.
			if (id_handleFailure == IntPtr.Zero)
				id_handleFailure = JNIEnv.GetMethodID (class_ref, "handleFailure", "()V");
			// With no arguments the overloads without a JValue pointer are used. Dispatch follows
			// the same type test as the other members.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_handleFailure);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "handleFailure", "()V"));
		}

		/// <summary>
		/// Delegate cache for setAutoFocusOnTapEnabled(boolean) calls coming from Java.
		/// </summary>
		static Delegate cb_setAutoFocusOnTapEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetAutoFocusOnTapEnabled_ZHandler ()
		{
			if (cb_setAutoFocusOnTapEnabled_Z == null)
				cb_setAutoFocusOnTapEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoFocusOnTapEnabled_Z);
			return cb_setAutoFocusOnTapEnabled_Z;
		}

		/// <summary>
		/// Passes the boolean unchanged to the managed override point.
		/// </summary>
		static void n_SetAutoFocusOnTapEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAutoFocusOnTapEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the virtual route of setAutoFocusOnTapEnabled, descriptor (Z)V.
		/// </summary>
		static IntPtr id_setAutoFocusOnTapEnabled_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setAutoFocusOnTapEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setAutoFocusOnTapEnabled", "(Z)V", "GetSetAutoFocusOnTapEnabled_ZHandler")]
		public override unsafe void SetAutoFocusOnTapEnabled (bool p0)
		{
			if (id_setAutoFocusOnTapEnabled_Z == IntPtr.Zero)
				id_setAutoFocusOnTapEnabled_Z = JNIEnv.GetMethodID (class_ref, "setAutoFocusOnTapEnabled", "(Z)V");
			// One slot, holding the boolean.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setAutoFocusOnTapEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAutoFocusOnTapEnabled", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setBeepEnabled(boolean) arriving from Java.
		/// </summary>
		static Delegate cb_setBeepEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetBeepEnabled_ZHandler ()
		{
			if (cb_setBeepEnabled_Z == null)
				cb_setBeepEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetBeepEnabled_Z);
			return cb_setBeepEnabled_Z;
		}

		/// <summary>
		/// Converts the receiver and forwards the boolean. No references are created, so nothing
		/// needs releasing.
		/// </summary>
		static void n_SetBeepEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBeepEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for setBeepEnabled (Z)V, filled on the first managed call.
		/// </summary>
		static IntPtr id_setBeepEnabled_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setBeepEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setBeepEnabled", "(Z)V", "GetSetBeepEnabled_ZHandler")]
		public override unsafe void SetBeepEnabled (bool p0)
		{
			if (id_setBeepEnabled_Z == IntPtr.Zero)
				id_setBeepEnabled_Z = JNIEnv.GetMethodID (class_ref, "setBeepEnabled", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setBeepEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBeepEnabled", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed path of
		/// setCameraSwitchBackContentDescription(String).
		/// </summary>
		static Delegate cb_setCameraSwitchBackContentDescription_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCameraSwitchBackContentDescription_Ljava_lang_String_Handler ()
		{
			if (cb_setCameraSwitchBackContentDescription_Ljava_lang_String_ == null)
				cb_setCameraSwitchBackContentDescription_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCameraSwitchBackContentDescription_Ljava_lang_String_);
			return cb_setCameraSwitchBackContentDescription_Ljava_lang_String_;
		}

		/// <summary>
		/// The incoming jstring is copied with DoNotTransfer, because its ownership stays with the
		/// Java caller.
		/// </summary>
		static void n_SetCameraSwitchBackContentDescription_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCameraSwitchBackContentDescription (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setCameraSwitchBackContentDescription with one String argument.
		/// </summary>
		static IntPtr id_setCameraSwitchBackContentDescription_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setCameraSwitchBackContentDescription' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setCameraSwitchBackContentDescription", "(Ljava/lang/String;)V", "GetSetCameraSwitchBackContentDescription_Ljava_lang_String_Handler")]
		public override unsafe void SetCameraSwitchBackContentDescription (string p0)
		{
			if (id_setCameraSwitchBackContentDescription_Ljava_lang_String_ == IntPtr.Zero)
				id_setCameraSwitchBackContentDescription_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setCameraSwitchBackContentDescription", "(Ljava/lang/String;)V");
			// Local reference for the new Java string. The try/finally below releases it even if
			// the call fails.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setCameraSwitchBackContentDescription_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCameraSwitchBackContentDescription", "(Ljava/lang/String;)V"), __args);
			} finally {
				// Local references are limited per native frame, so each string created here is
				// deleted right after use.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setCameraSwitchButtonMarginsAndSize(int, int, int, int).
		/// </summary>
		static Delegate cb_setCameraSwitchButtonMarginsAndSize_IIII;
#pragma warning disable 0169
		static Delegate GetSetCameraSwitchButtonMarginsAndSize_IIIIHandler ()
		{
			if (cb_setCameraSwitchButtonMarginsAndSize_IIII == null)
				cb_setCameraSwitchButtonMarginsAndSize_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_SetCameraSwitchButtonMarginsAndSize_IIII);
			return cb_setCameraSwitchButtonMarginsAndSize_IIII;
		}

		/// <summary>
		/// The four ints arrive in Java parameter order and are passed on unchanged as p0 to p3.
		/// </summary>
		static void n_SetCameraSwitchButtonMarginsAndSize_IIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCameraSwitchButtonMarginsAndSize (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for descriptor (IIII)V: four ints, void return.
		/// </summary>
		static IntPtr id_setCameraSwitchButtonMarginsAndSize_IIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setCameraSwitchButtonMarginsAndSize' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("setCameraSwitchButtonMarginsAndSize", "(IIII)V", "GetSetCameraSwitchButtonMarginsAndSize_IIIIHandler")]
		public override unsafe void SetCameraSwitchButtonMarginsAndSize (int p0, int p1, int p2, int p3)
		{
			// First call only: resolves the ID from class_ref and the exact descriptor.
			if (id_setCameraSwitchButtonMarginsAndSize_IIII == IntPtr.Zero)
				id_setCameraSwitchButtonMarginsAndSize_IIII = JNIEnv.GetMethodID (class_ref, "setCameraSwitchButtonMarginsAndSize", "(IIII)V");
			// Four slots, one per int in (IIII)V. For example, arguments (a, b, c, d) fill slots
			// 0, 1, 2 and 3. The count and order must match the descriptor, or Java reads the
			// wrong values.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setCameraSwitchButtonMarginsAndSize_IIII, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCameraSwitchButtonMarginsAndSize", "(IIII)V"), __args);
		}

		/// <summary>
		/// Delegate cache for Java calls to setCameraSwitchFrontContentDescription(String).
		/// </summary>
		static Delegate cb_setCameraSwitchFrontContentDescription_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCameraSwitchFrontContentDescription_Ljava_lang_String_Handler ()
		{
			if (cb_setCameraSwitchFrontContentDescription_Ljava_lang_String_ == null)
				cb_setCameraSwitchFrontContentDescription_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCameraSwitchFrontContentDescription_Ljava_lang_String_);
			return cb_setCameraSwitchFrontContentDescription_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the Java string into a managed string without taking ownership, then calls the
		/// managed member.
		/// </summary>
		static void n_SetCameraSwitchFrontContentDescription_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCameraSwitchFrontContentDescription (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setCameraSwitchFrontContentDescription, descriptor (Ljava/lang/String;)V.
		/// </summary>
		static IntPtr id_setCameraSwitchFrontContentDescription_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setCameraSwitchFrontContentDescription' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setCameraSwitchFrontContentDescription", "(Ljava/lang/String;)V", "GetSetCameraSwitchFrontContentDescription_Ljava_lang_String_Handler")]
		public override unsafe void SetCameraSwitchFrontContentDescription (string p0)
		{
			if (id_setCameraSwitchFrontContentDescription_Ljava_lang_String_ == IntPtr.Zero)
				id_setCameraSwitchFrontContentDescription_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setCameraSwitchFrontContentDescription", "(Ljava/lang/String;)V");
			// The Java string created here exists only for this call and is deleted in the finally
			// block.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setCameraSwitchFrontContentDescription_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCameraSwitchFrontContentDescription", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setCameraSwitchImage with two Bitmap parameters.
		/// </summary>
		static Delegate cb_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
		static Delegate GetSetCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler ()
		{
			if (cb_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == null)
				cb_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_);
			return cb_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		}

		/// <summary>
		/// Both bitmap pointers are owned by the Java caller, and each is wrapped without taking
		/// ownership.
		/// </summary>
		static void n_SetCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetObject returns the existing managed peer for this Java object, or a new wrapper,
			// so the override receives Bitmap objects rather than raw handles.
			global::Android.Graphics.Bitmap p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetCameraSwitchImage (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setCameraSwitchImage, descriptor
		/// (Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V.
		/// </summary>
		static IntPtr id_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setCameraSwitchImage' and count(parameter)=2 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='android.graphics.Bitmap']]"
		[Register ("setCameraSwitchImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V", "GetSetCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetCameraSwitchImage (global::Android.Graphics.Bitmap p0, global::Android.Graphics.Bitmap p1)
		{
			// Cached once. The descriptor must list both Bitmap parameters to select this
			// two-argument method.
			if (id_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setCameraSwitchImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V");
			// Two slots. Each JValue holds the JNI handle of a Bitmap, not a new reference, so
			// nothing is deleted afterwards.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCameraSwitchImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V"), __args);
			// Keeps the managed bitmaps reachable until after the Java call. If the garbage
			// collector finalized them first, the handles copied into the JValue slots could
			// already have been released.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Delegate cache for setCameraSwitchVisibility(int).
		/// </summary>
		static Delegate cb_setCameraSwitchVisibility_I;
#pragma warning disable 0169
		static Delegate GetSetCameraSwitchVisibility_IHandler ()
		{
			if (cb_setCameraSwitchVisibility_I == null)
				cb_setCameraSwitchVisibility_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCameraSwitchVisibility_I);
			return cb_setCameraSwitchVisibility_I;
		}

		/// <summary>
		/// The int arrives directly from Java and is forwarded unchanged.
		/// </summary>
		static void n_SetCameraSwitchVisibility_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCameraSwitchVisibility (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setCameraSwitchVisibility, descriptor (I)V.
		/// </summary>
		static IntPtr id_setCameraSwitchVisibility_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setCameraSwitchVisibility' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setCameraSwitchVisibility", "(I)V", "GetSetCameraSwitchVisibility_IHandler")]
		public override unsafe void SetCameraSwitchVisibility (int p0)
		{
			if (id_setCameraSwitchVisibility_I == IntPtr.Zero)
				id_setCameraSwitchVisibility_I = JNIEnv.GetMethodID (class_ref, "setCameraSwitchVisibility", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setCameraSwitchVisibility_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCameraSwitchVisibility", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setFailedScanSoundResource(int).
		/// </summary>
		static Delegate cb_setFailedScanSoundResource_I;
#pragma warning disable 0169
		static Delegate GetSetFailedScanSoundResource_IHandler ()
		{
			if (cb_setFailedScanSoundResource_I == null)
				cb_setFailedScanSoundResource_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFailedScanSoundResource_I);
			return cb_setFailedScanSoundResource_I;
		}

		/// <summary>
		/// Forwards the int to the managed virtual method, so a subclass override can intercept it.
		/// </summary>
		static void n_SetFailedScanSoundResource_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetFailedScanSoundResource (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setFailedScanSoundResource (I)V. This member is virtual in managed code
		/// rather than an override of the base class.
		/// </summary>
		static IntPtr id_setFailedScanSoundResource_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setFailedScanSoundResource' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setFailedScanSoundResource", "(I)V", "GetSetFailedScanSoundResource_IHandler")]
		public virtual unsafe void SetFailedScanSoundResource (int p0)
		{
			if (id_setFailedScanSoundResource_I == IntPtr.Zero)
				id_setFailedScanSoundResource_I = JNIEnv.GetMethodID (class_ref, "setFailedScanSoundResource", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setFailedScanSoundResource_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFailedScanSoundResource", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setGuiStyle(int).
		/// </summary>
		static Delegate cb_setGuiStyle_I;
#pragma warning disable 0169
		static Delegate GetSetGuiStyle_IHandler ()
		{
			if (cb_setGuiStyle_I == null)
				cb_setGuiStyle_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetGuiStyle_I);
			return cb_setGuiStyle_I;
		}

		/// <summary>
		/// Calls the managed SetGuiStyle, which can be overridden, with the raw int from Java.
		/// </summary>
		static void n_SetGuiStyle_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetGuiStyle (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setGuiStyle, descriptor (I)V, resolved on first call.
		/// </summary>
		static IntPtr id_setGuiStyle_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setGuiStyle' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setGuiStyle", "(I)V", "GetSetGuiStyle_IHandler")]
		public override unsafe void SetGuiStyle (int p0)
		{
			if (id_setGuiStyle_I == IntPtr.Zero)
				id_setGuiStyle_I = JNIEnv.GetMethodID (class_ref, "setGuiStyle", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setGuiStyle_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setGuiStyle", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setMatrixScanHighlightingColor(int, int).
		/// </summary>
		static Delegate cb_setMatrixScanHighlightingColor_II;
#pragma warning disable 0169
		static Delegate GetSetMatrixScanHighlightingColor_IIHandler ()
		{
			if (cb_setMatrixScanHighlightingColor_II == null)
				cb_setMatrixScanHighlightingColor_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetMatrixScanHighlightingColor_II);
			return cb_setMatrixScanHighlightingColor_II;
		}

		/// <summary>
		/// The two ints keep their Java order as p0 and p1.
		/// </summary>
		static void n_SetMatrixScanHighlightingColor_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMatrixScanHighlightingColor (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for descriptor (II)V: two ints, no return.
		/// </summary>
		static IntPtr id_setMatrixScanHighlightingColor_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setMatrixScanHighlightingColor' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setMatrixScanHighlightingColor", "(II)V", "GetSetMatrixScanHighlightingColor_IIHandler")]
		public override unsafe void SetMatrixScanHighlightingColor (int p0, int p1)
		{
			if (id_setMatrixScanHighlightingColor_II == IntPtr.Zero)
				id_setMatrixScanHighlightingColor_II = JNIEnv.GetMethodID (class_ref, "setMatrixScanHighlightingColor", "(II)V");
			// Two slots in parameter order; both are value types, so no reference cleanup is
			// needed.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setMatrixScanHighlightingColor_II, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMatrixScanHighlightingColor", "(II)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setMissingCameraPermissionInfoText(String) arriving from Java.
		/// </summary>
		static Delegate cb_setMissingCameraPermissionInfoText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetMissingCameraPermissionInfoText_Ljava_lang_String_Handler ()
		{
			if (cb_setMissingCameraPermissionInfoText_Ljava_lang_String_ == null)
				cb_setMissingCameraPermissionInfoText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMissingCameraPermissionInfoText_Ljava_lang_String_);
			return cb_setMissingCameraPermissionInfoText_Ljava_lang_String_;
		}

		/// <summary>
		/// Reads the caller-owned jstring into a managed copy and forwards it.
		/// </summary>
		static void n_SetMissingCameraPermissionInfoText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetMissingCameraPermissionInfoText (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the setter that pairs with the MissingCameraPermissionInfoText getter
		/// above.
		/// </summary>
		static IntPtr id_setMissingCameraPermissionInfoText_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setMissingCameraPermissionInfoText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setMissingCameraPermissionInfoText", "(Ljava/lang/String;)V", "GetSetMissingCameraPermissionInfoText_Ljava_lang_String_Handler")]
		public override unsafe void SetMissingCameraPermissionInfoText (string p0)
		{
			if (id_setMissingCameraPermissionInfoText_Ljava_lang_String_ == IntPtr.Zero)
				id_setMissingCameraPermissionInfoText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setMissingCameraPermissionInfoText", "(Ljava/lang/String;)V");
			// A new Java string is made for the call and released in finally.
			// MissingCameraPermissionInfoText reads the value back from the Java side as a fresh
			// copy.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setMissingCameraPermissionInfoText_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMissingCameraPermissionInfoText", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPinchToZoomEnabled(boolean).
		/// </summary>
		static Delegate cb_setPinchToZoomEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetPinchToZoomEnabled_ZHandler ()
		{
			if (cb_setPinchToZoomEnabled_Z == null)
				cb_setPinchToZoomEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetPinchToZoomEnabled_Z);
			return cb_setPinchToZoomEnabled_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the managed override point.
		/// </summary>
		static void n_SetPinchToZoomEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPinchToZoomEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setPinchToZoomEnabled (Z)V.
		/// </summary>
		static IntPtr id_setPinchToZoomEnabled_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setPinchToZoomEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setPinchToZoomEnabled", "(Z)V", "GetSetPinchToZoomEnabled_ZHandler")]
		public override unsafe void SetPinchToZoomEnabled (bool p0)
		{
			if (id_setPinchToZoomEnabled_Z == IntPtr.Zero)
				id_setPinchToZoomEnabled_Z = JNIEnv.GetMethodID (class_ref, "setPinchToZoomEnabled", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setPinchToZoomEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPinchToZoomEnabled", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setPreviewMargins(int, int).
		/// </summary>
		static Delegate cb_setPreviewMargins_II;
#pragma warning disable 0169
		static Delegate GetSetPreviewMargins_IIHandler ()
		{
			if (cb_setPreviewMargins_II == null)
				cb_setPreviewMargins_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetPreviewMargins_II);
			return cb_setPreviewMargins_II;
		}

		/// <summary>
		/// Passes both ints on in their Java order.
		/// </summary>
		static void n_SetPreviewMargins_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetPreviewMargins (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setPreviewMargins, descriptor (II)V.
		/// </summary>
		static IntPtr id_setPreviewMargins_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setPreviewMargins' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setPreviewMargins", "(II)V", "GetSetPreviewMargins_IIHandler")]
		public override unsafe void SetPreviewMargins (int p0, int p1)
		{
			if (id_setPreviewMargins_II == IntPtr.Zero)
				id_setPreviewMargins_II = JNIEnv.GetMethodID (class_ref, "setPreviewMargins", "(II)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setPreviewMargins_II, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPreviewMargins", "(II)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setProperty(String, Object), the one member here that takes an
		/// untyped Java object.
		/// </summary>
		static Delegate cb_setProperty_Ljava_lang_String_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetSetProperty_Ljava_lang_String_Ljava_lang_Object_Handler ()
		{
			if (cb_setProperty_Ljava_lang_String_Ljava_lang_Object_ == null)
				cb_setProperty_Ljava_lang_String_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetProperty_Ljava_lang_String_Ljava_lang_Object_);
			return cb_setProperty_Ljava_lang_String_Ljava_lang_Object_;
		}

		/// <summary>
		/// Mixed arguments: the string is copied out, and the object is wrapped as a plain
		/// Java.Lang.Object. Neither takes ownership of the caller's reference.
		/// </summary>
		static void n_SetProperty_Ljava_lang_String_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// Wrapped as Java.Lang.Object, so a managed override must check or cast the value
			// itself to use a specific type.
			global::Java.Lang.Object p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetProperty (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for descriptor (Ljava/lang/String;Ljava/lang/Object;)V.
		/// </summary>
		static IntPtr id_setProperty_Ljava_lang_String_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setProperty' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Object']]"
		[Register ("setProperty", "(Ljava/lang/String;Ljava/lang/Object;)V", "GetSetProperty_Ljava_lang_String_Ljava_lang_Object_Handler")]
		public override unsafe void SetProperty (string p0, global::Java.Lang.Object p1)
		{
			if (id_setProperty_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
				id_setProperty_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "setProperty", "(Ljava/lang/String;Ljava/lang/Object;)V");
			// Only the string needs a new local reference. The object argument already has a Java
			// handle through its wrapper.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (native_p0);
				// Slot 1 takes the handle of p1 directly, with no new reference and so no
				// deletion.
				__args [1] = new JValue (p1);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setProperty_Ljava_lang_String_Ljava_lang_Object_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setProperty", "(Ljava/lang/String;Ljava/lang/Object;)V"), __args);
			} finally {
				// Releases the temporary string reference created for slot 0.
				JNIEnv.DeleteLocalRef (native_p0);
				// Keeps p1's wrapper reachable until after the Java call. Placing it in finally
				// holds it alive through the call even when that call throws.
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Delegate cache for setScanSoundResource(int).
		/// </summary>
		static Delegate cb_setScanSoundResource_I;
#pragma warning disable 0169
		static Delegate GetSetScanSoundResource_IHandler ()
		{
			if (cb_setScanSoundResource_I == null)
				cb_setScanSoundResource_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetScanSoundResource_I);
			return cb_setScanSoundResource_I;
		}

		/// <summary>
		/// Forwards the int from Java to the managed member.
		/// </summary>
		static void n_SetScanSoundResource_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScanSoundResource (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setScanSoundResource (I)V.
		/// </summary>
		static IntPtr id_setScanSoundResource_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setScanSoundResource' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setScanSoundResource", "(I)V", "GetSetScanSoundResource_IHandler")]
		public override unsafe void SetScanSoundResource (int p0)
		{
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
		/// Delegate cache for setScanningActive(boolean).
		/// </summary>
		static Delegate cb_setScanningActive_Z;
#pragma warning disable 0169
		static Delegate GetSetScanningActive_ZHandler ()
		{
			if (cb_setScanningActive_Z == null)
				cb_setScanningActive_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetScanningActive_Z);
			return cb_setScanningActive_Z;
		}

		/// <summary>
		/// Forwards the boolean to the managed override point.
		/// </summary>
		static void n_SetScanningActive_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetScanningActive (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setScanningActive, descriptor (Z)V.
		/// </summary>
		static IntPtr id_setScanningActive_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setScanningActive' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setScanningActive", "(Z)V", "GetSetScanningActive_ZHandler")]
		public override unsafe void SetScanningActive (bool p0)
		{
			if (id_setScanningActive_Z == IntPtr.Zero)
				id_setScanningActive_Z = JNIEnv.GetMethodID (class_ref, "setScanningActive", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setScanningActive_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScanningActive", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setTextRecognitionSwitchVisible(boolean).
		/// </summary>
		static Delegate cb_setTextRecognitionSwitchVisible_Z;
#pragma warning disable 0169
		static Delegate GetSetTextRecognitionSwitchVisible_ZHandler ()
		{
			if (cb_setTextRecognitionSwitchVisible_Z == null)
				cb_setTextRecognitionSwitchVisible_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetTextRecognitionSwitchVisible_Z);
			return cb_setTextRecognitionSwitchVisible_Z;
		}

		/// <summary>
		/// Converts the receiver and forwards the boolean.
		/// </summary>
		static void n_SetTextRecognitionSwitchVisible_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTextRecognitionSwitchVisible (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setTextRecognitionSwitchVisible (Z)V.
		/// </summary>
		static IntPtr id_setTextRecognitionSwitchVisible_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTextRecognitionSwitchVisible' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setTextRecognitionSwitchVisible", "(Z)V", "GetSetTextRecognitionSwitchVisible_ZHandler")]
		public override unsafe void SetTextRecognitionSwitchVisible (bool p0)
		{
			if (id_setTextRecognitionSwitchVisible_Z == IntPtr.Zero)
				id_setTextRecognitionSwitchVisible_Z = JNIEnv.GetMethodID (class_ref, "setTextRecognitionSwitchVisible", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTextRecognitionSwitchVisible_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextRecognitionSwitchVisible", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setTorchButtonMarginsAndSize(int, int, int, int).
		/// </summary>
		static Delegate cb_setTorchButtonMarginsAndSize_IIII;
#pragma warning disable 0169
		static Delegate GetSetTorchButtonMarginsAndSize_IIIIHandler ()
		{
			if (cb_setTorchButtonMarginsAndSize_IIII == null)
				cb_setTorchButtonMarginsAndSize_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_SetTorchButtonMarginsAndSize_IIII);
			return cb_setTorchButtonMarginsAndSize_IIII;
		}

		/// <summary>
		/// The four ints keep their Java positions as p0 to p3.
		/// </summary>
		static void n_SetTorchButtonMarginsAndSize_IIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTorchButtonMarginsAndSize (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setTorchButtonMarginsAndSize, descriptor (IIII)V.
		/// </summary>
		static IntPtr id_setTorchButtonMarginsAndSize_IIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTorchButtonMarginsAndSize' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("setTorchButtonMarginsAndSize", "(IIII)V", "GetSetTorchButtonMarginsAndSize_IIIIHandler")]
		public override unsafe void SetTorchButtonMarginsAndSize (int p0, int p1, int p2, int p3)
		{
			if (id_setTorchButtonMarginsAndSize_IIII == IntPtr.Zero)
				id_setTorchButtonMarginsAndSize_IIII = JNIEnv.GetMethodID (class_ref, "setTorchButtonMarginsAndSize", "(IIII)V");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTorchButtonMarginsAndSize_IIII, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTorchButtonMarginsAndSize", "(IIII)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setTorchEnabled(boolean).
		/// </summary>
		static Delegate cb_setTorchEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetTorchEnabled_ZHandler ()
		{
			if (cb_setTorchEnabled_Z == null)
				cb_setTorchEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetTorchEnabled_Z);
			return cb_setTorchEnabled_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the managed SetTorchEnabled.
		/// </summary>
		static void n_SetTorchEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetTorchEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setTorchEnabled (Z)V.
		/// </summary>
		static IntPtr id_setTorchEnabled_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTorchEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setTorchEnabled", "(Z)V", "GetSetTorchEnabled_ZHandler")]
		public override unsafe void SetTorchEnabled (bool p0)
		{
			if (id_setTorchEnabled_Z == IntPtr.Zero)
				id_setTorchEnabled_Z = JNIEnv.GetMethodID (class_ref, "setTorchEnabled", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTorchEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTorchEnabled", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setTorchOffContentDescription(String).
		/// </summary>
		static Delegate cb_setTorchOffContentDescription_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetTorchOffContentDescription_Ljava_lang_String_Handler ()
		{
			if (cb_setTorchOffContentDescription_Ljava_lang_String_ == null)
				cb_setTorchOffContentDescription_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTorchOffContentDescription_Ljava_lang_String_);
			return cb_setTorchOffContentDescription_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the caller-owned Java string and forwards the managed copy.
		/// </summary>
		static void n_SetTorchOffContentDescription_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTorchOffContentDescription (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setTorchOffContentDescription, one String argument.
		/// </summary>
		static IntPtr id_setTorchOffContentDescription_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTorchOffContentDescription' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setTorchOffContentDescription", "(Ljava/lang/String;)V", "GetSetTorchOffContentDescription_Ljava_lang_String_Handler")]
		public override unsafe void SetTorchOffContentDescription (string p0)
		{
			if (id_setTorchOffContentDescription_Ljava_lang_String_ == IntPtr.Zero)
				id_setTorchOffContentDescription_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setTorchOffContentDescription", "(Ljava/lang/String;)V");
			// The temporary Java string lives only until the finally block below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTorchOffContentDescription_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTorchOffContentDescription", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for the one-Bitmap overload of setTorchOffImage. The two-Bitmap overload
		/// has separate statics because JNI tells overloads apart by descriptor.
		/// </summary>
		static Delegate cb_setTorchOffImage_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
		static Delegate GetSetTorchOffImage_Landroid_graphics_Bitmap_Handler ()
		{
			if (cb_setTorchOffImage_Landroid_graphics_Bitmap_ == null)
				cb_setTorchOffImage_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTorchOffImage_Landroid_graphics_Bitmap_);
			return cb_setTorchOffImage_Landroid_graphics_Bitmap_;
		}

		/// <summary>
		/// Wraps the single bitmap without taking ownership, then calls the one-argument managed
		/// overload.
		/// </summary>
		static void n_SetTorchOffImage_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTorchOffImage (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setTorchOffImage (Landroid/graphics/Bitmap;)V. It is a different ID from
		/// the two-argument overload's, even though the name is the same.
		/// </summary>
		static IntPtr id_setTorchOffImage_Landroid_graphics_Bitmap_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTorchOffImage' and count(parameter)=1 and parameter[1][@type='android.graphics.Bitmap']]"
		[Register ("setTorchOffImage", "(Landroid/graphics/Bitmap;)V", "GetSetTorchOffImage_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetTorchOffImage (global::Android.Graphics.Bitmap p0)
		{
			if (id_setTorchOffImage_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setTorchOffImage_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setTorchOffImage", "(Landroid/graphics/Bitmap;)V");
			JValue* __args = stackalloc JValue [1];
			// The slot holds the bitmap's existing handle, so no reference is created or deleted.
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTorchOffImage_Landroid_graphics_Bitmap_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTorchOffImage", "(Landroid/graphics/Bitmap;)V"), __args);
			// Holds the bitmap wrapper until the Java call has returned, so its handle stays valid
			// while Java uses it.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Delegate cache for the two-Bitmap overload of setTorchOffImage.
		/// </summary>
		static Delegate cb_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
		static Delegate GetSetTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler ()
		{
			if (cb_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == null)
				cb_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_);
			return cb_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		}

		/// <summary>
		/// Both bitmaps are wrapped without ownership and passed to the two-argument managed
		/// overload.
		/// </summary>
		static void n_SetTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetTorchOffImage (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the (Bitmap, Bitmap) overload. Using the one-argument ID here would call a
		/// method with the wrong parameter count.
		/// </summary>
		static IntPtr id_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTorchOffImage' and count(parameter)=2 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='android.graphics.Bitmap']]"
		[Register ("setTorchOffImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V", "GetSetTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetTorchOffImage (global::Android.Graphics.Bitmap p0, global::Android.Graphics.Bitmap p1)
		{
			if (id_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setTorchOffImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V");
			// Two slots, one handle per bitmap, in parameter order.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTorchOffImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V"), __args);
			// Both wrappers are kept reachable past the Java call, for the same reason as in the
			// single-bitmap overload.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Delegate cache for setTorchOnContentDescription(String).
		/// </summary>
		static Delegate cb_setTorchOnContentDescription_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetTorchOnContentDescription_Ljava_lang_String_Handler ()
		{
			if (cb_setTorchOnContentDescription_Ljava_lang_String_ == null)
				cb_setTorchOnContentDescription_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTorchOnContentDescription_Ljava_lang_String_);
			return cb_setTorchOnContentDescription_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies the caller's Java string into managed memory and forwards it.
		/// </summary>
		static void n_SetTorchOnContentDescription_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTorchOnContentDescription (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setTorchOnContentDescription, descriptor (Ljava/lang/String;)V.
		/// </summary>
		static IntPtr id_setTorchOnContentDescription_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTorchOnContentDescription' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setTorchOnContentDescription", "(Ljava/lang/String;)V", "GetSetTorchOnContentDescription_Ljava_lang_String_Handler")]
		public override unsafe void SetTorchOnContentDescription (string p0)
		{
			if (id_setTorchOnContentDescription_Ljava_lang_String_ == IntPtr.Zero)
				id_setTorchOnContentDescription_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setTorchOnContentDescription", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTorchOnContentDescription_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTorchOnContentDescription", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for the one-Bitmap overload of setTorchOnImage.
		/// </summary>
		static Delegate cb_setTorchOnImage_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
		static Delegate GetSetTorchOnImage_Landroid_graphics_Bitmap_Handler ()
		{
			if (cb_setTorchOnImage_Landroid_graphics_Bitmap_ == null)
				cb_setTorchOnImage_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTorchOnImage_Landroid_graphics_Bitmap_);
			return cb_setTorchOnImage_Landroid_graphics_Bitmap_;
		}

		/// <summary>
		/// Wraps the single bitmap and calls the one-argument managed overload.
		/// </summary>
		static void n_SetTorchOnImage_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTorchOnImage (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setTorchOnImage with one Bitmap. It is kept apart from the two-Bitmap ID.
		/// </summary>
		static IntPtr id_setTorchOnImage_Landroid_graphics_Bitmap_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTorchOnImage' and count(parameter)=1 and parameter[1][@type='android.graphics.Bitmap']]"
		[Register ("setTorchOnImage", "(Landroid/graphics/Bitmap;)V", "GetSetTorchOnImage_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetTorchOnImage (global::Android.Graphics.Bitmap p0)
		{
			if (id_setTorchOnImage_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setTorchOnImage_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setTorchOnImage", "(Landroid/graphics/Bitmap;)V");
			// One slot holding the bitmap's handle.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTorchOnImage_Landroid_graphics_Bitmap_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTorchOnImage", "(Landroid/graphics/Bitmap;)V"), __args);
			// Keeps the bitmap wrapper reachable until Java has finished with the handle.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Delegate cache for the two-Bitmap overload of setTorchOnImage.
		/// </summary>
		static Delegate cb_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
#pragma warning disable 0169
		static Delegate GetSetTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler ()
		{
			if (cb_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == null)
				cb_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_);
			return cb_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		}

		/// <summary>
		/// Wraps both caller-owned bitmaps and forwards them to the two-argument managed overload.
		/// </summary>
		static void n_SetTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Bitmap p1 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetTorchOnImage (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the (Bitmap, Bitmap) overload of setTorchOnImage.
		/// </summary>
		static IntPtr id_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setTorchOnImage' and count(parameter)=2 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='android.graphics.Bitmap']]"
		[Register ("setTorchOnImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V", "GetSetTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetTorchOnImage (global::Android.Graphics.Bitmap p0, global::Android.Graphics.Bitmap p1)
		{
			if (id_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setTorchOnImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTorchOnImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V"), __args);
			// Both bitmaps stay reachable until after the Java call completes.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// Delegate cache for setVibrateEnabled(boolean).
		/// </summary>
		static Delegate cb_setVibrateEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetVibrateEnabled_ZHandler ()
		{
			if (cb_setVibrateEnabled_Z == null)
				cb_setVibrateEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetVibrateEnabled_Z);
			return cb_setVibrateEnabled_Z;
		}

		/// <summary>
		/// Forwards the boolean from Java to the managed member.
		/// </summary>
		static void n_SetVibrateEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetVibrateEnabled (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setVibrateEnabled (Z)V.
		/// </summary>
		static IntPtr id_setVibrateEnabled_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setVibrateEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setVibrateEnabled", "(Z)V", "GetSetVibrateEnabled_ZHandler")]
		public override unsafe void SetVibrateEnabled (bool p0)
		{
			if (id_setVibrateEnabled_Z == IntPtr.Zero)
				id_setVibrateEnabled_Z = JNIEnv.GetMethodID (class_ref, "setVibrateEnabled", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setVibrateEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVibrateEnabled", "(Z)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setViewfinderCenter(PointF).
		/// </summary>
		static Delegate cb_setViewfinderCenter_Landroid_graphics_PointF_;
#pragma warning disable 0169
		static Delegate GetSetViewfinderCenter_Landroid_graphics_PointF_Handler ()
		{
			if (cb_setViewfinderCenter_Landroid_graphics_PointF_ == null)
				cb_setViewfinderCenter_Landroid_graphics_PointF_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetViewfinderCenter_Landroid_graphics_PointF_);
			return cb_setViewfinderCenter_Landroid_graphics_PointF_;
		}

		/// <summary>
		/// The PointF pointer belongs to the Java caller and is only wrapped here.
		/// </summary>
		static void n_SetViewfinderCenter_Landroid_graphics_PointF_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wrapped as an Android.Graphics.PointF, so the override receives a managed object
			// bound to the same Java instance.
			global::Android.Graphics.PointF p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderCenter (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setViewfinderCenter, descriptor (Landroid/graphics/PointF;)V.
		/// </summary>
		static IntPtr id_setViewfinderCenter_Landroid_graphics_PointF_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderCenter' and count(parameter)=1 and parameter[1][@type='android.graphics.PointF']]"
		[Register ("setViewfinderCenter", "(Landroid/graphics/PointF;)V", "GetSetViewfinderCenter_Landroid_graphics_PointF_Handler")]
		public override unsafe void SetViewfinderCenter (global::Android.Graphics.PointF p0)
		{
			if (id_setViewfinderCenter_Landroid_graphics_PointF_ == IntPtr.Zero)
				id_setViewfinderCenter_Landroid_graphics_PointF_ = JNIEnv.GetMethodID (class_ref, "setViewfinderCenter", "(Landroid/graphics/PointF;)V");
			JValue* __args = stackalloc JValue [1];
			// The slot takes the point's existing JNI handle, so no local reference is created.
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderCenter_Landroid_graphics_PointF_, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderCenter", "(Landroid/graphics/PointF;)V"), __args);
			// Keeps the PointF wrapper alive through the Java call so that its handle stays valid.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Delegate cache for setViewfinderColor(float, float, float).
		/// </summary>
		static Delegate cb_setViewfinderColor_FFF;
#pragma warning disable 0169
		static Delegate GetSetViewfinderColor_FFFHandler ()
		{
			if (cb_setViewfinderColor_FFF == null)
				cb_setViewfinderColor_FFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float>) n_SetViewfinderColor_FFF);
			return cb_setViewfinderColor_FFF;
		}

		/// <summary>
		/// The three floats are forwarded in their Java order.
		/// </summary>
		static void n_SetViewfinderColor_FFF (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderColor (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for descriptor (FFF)V: three floats, no return.
		/// </summary>
		static IntPtr id_setViewfinderColor_FFF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderColor' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register ("setViewfinderColor", "(FFF)V", "GetSetViewfinderColor_FFFHandler")]
		public override unsafe void SetViewfinderColor (float p0, float p1, float p2)
		{
			if (id_setViewfinderColor_FFF == IntPtr.Zero)
				id_setViewfinderColor_FFF = JNIEnv.GetMethodID (class_ref, "setViewfinderColor", "(FFF)V");
			// Three slots, filled in the same order as the F codes in the descriptor.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderColor_FFF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderColor", "(FFF)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setViewfinderCornerRadius(int).
		/// </summary>
		static Delegate cb_setViewfinderCornerRadius_I;
#pragma warning disable 0169
		static Delegate GetSetViewfinderCornerRadius_IHandler ()
		{
			if (cb_setViewfinderCornerRadius_I == null)
				cb_setViewfinderCornerRadius_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetViewfinderCornerRadius_I);
			return cb_setViewfinderCornerRadius_I;
		}

		/// <summary>
		/// Forwards the int to the managed virtual member.
		/// </summary>
		static void n_SetViewfinderCornerRadius_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderCornerRadius (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setViewfinderCornerRadius (I)V. This member is virtual here rather than an
		/// override of the base class.
		/// </summary>
		static IntPtr id_setViewfinderCornerRadius_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderCornerRadius' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setViewfinderCornerRadius", "(I)V", "GetSetViewfinderCornerRadius_IHandler")]
		public virtual unsafe void SetViewfinderCornerRadius (int p0)
		{
			if (id_setViewfinderCornerRadius_I == IntPtr.Zero)
				id_setViewfinderCornerRadius_I = JNIEnv.GetMethodID (class_ref, "setViewfinderCornerRadius", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderCornerRadius_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderCornerRadius", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setViewfinderDecodedColor(float, float, float).
		/// </summary>
		static Delegate cb_setViewfinderDecodedColor_FFF;
#pragma warning disable 0169
		static Delegate GetSetViewfinderDecodedColor_FFFHandler ()
		{
			if (cb_setViewfinderDecodedColor_FFF == null)
				cb_setViewfinderDecodedColor_FFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float>) n_SetViewfinderDecodedColor_FFF);
			return cb_setViewfinderDecodedColor_FFF;
		}

		/// <summary>
		/// Forwards the three floats unchanged and in order.
		/// </summary>
		static void n_SetViewfinderDecodedColor_FFF (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderDecodedColor (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setViewfinderDecodedColor, descriptor (FFF)V.
		/// </summary>
		static IntPtr id_setViewfinderDecodedColor_FFF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderDecodedColor' and count(parameter)=3 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float']]"
		[Register ("setViewfinderDecodedColor", "(FFF)V", "GetSetViewfinderDecodedColor_FFFHandler")]
		public override unsafe void SetViewfinderDecodedColor (float p0, float p1, float p2)
		{
			if (id_setViewfinderDecodedColor_FFF == IntPtr.Zero)
				id_setViewfinderDecodedColor_FFF = JNIEnv.GetMethodID (class_ref, "setViewfinderDecodedColor", "(FFF)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderDecodedColor_FFF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderDecodedColor", "(FFF)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setViewfinderDecodedLineWidth(int).
		/// </summary>
		static Delegate cb_setViewfinderDecodedLineWidth_I;
#pragma warning disable 0169
		static Delegate GetSetViewfinderDecodedLineWidth_IHandler ()
		{
			if (cb_setViewfinderDecodedLineWidth_I == null)
				cb_setViewfinderDecodedLineWidth_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetViewfinderDecodedLineWidth_I);
			return cb_setViewfinderDecodedLineWidth_I;
		}

		/// <summary>
		/// Forwards the int to the managed virtual member.
		/// </summary>
		static void n_SetViewfinderDecodedLineWidth_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderDecodedLineWidth (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setViewfinderDecodedLineWidth (I)V.
		/// </summary>
		static IntPtr id_setViewfinderDecodedLineWidth_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderDecodedLineWidth' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setViewfinderDecodedLineWidth", "(I)V", "GetSetViewfinderDecodedLineWidth_IHandler")]
		public virtual unsafe void SetViewfinderDecodedLineWidth (int p0)
		{
			if (id_setViewfinderDecodedLineWidth_I == IntPtr.Zero)
				id_setViewfinderDecodedLineWidth_I = JNIEnv.GetMethodID (class_ref, "setViewfinderDecodedLineWidth", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderDecodedLineWidth_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderDecodedLineWidth", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setViewfinderDimension(float, float, float, float).
		/// </summary>
		static Delegate cb_setViewfinderDimension_FFFF;
#pragma warning disable 0169
		static Delegate GetSetViewfinderDimension_FFFFHandler ()
		{
			if (cb_setViewfinderDimension_FFFF == null)
				cb_setViewfinderDimension_FFFF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float, float, float>) n_SetViewfinderDimension_FFFF);
			return cb_setViewfinderDimension_FFFF;
		}

		/// <summary>
		/// Passes all four floats on in their Java positions.
		/// </summary>
		static void n_SetViewfinderDimension_FFFF (IntPtr jnienv, IntPtr native__this, float p0, float p1, float p2, float p3)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderDimension (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for descriptor (FFFF)V: four floats, no return.
		/// </summary>
		static IntPtr id_setViewfinderDimension_FFFF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderDimension' and count(parameter)=4 and parameter[1][@type='float'] and parameter[2][@type='float'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
		[Register ("setViewfinderDimension", "(FFFF)V", "GetSetViewfinderDimension_FFFFHandler")]
		public override unsafe void SetViewfinderDimension (float p0, float p1, float p2, float p3)
		{
			if (id_setViewfinderDimension_FFFF == IntPtr.Zero)
				id_setViewfinderDimension_FFFF = JNIEnv.GetMethodID (class_ref, "setViewfinderDimension", "(FFFF)V");
			// Four slots; for example, arguments (w, x, y, z) fill slots 0 to 3 in that order, as
			// the four F codes require.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderDimension_FFFF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderDimension", "(FFFF)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setViewfinderLandscapeDimension(float, float).
		/// </summary>
		static Delegate cb_setViewfinderLandscapeDimension_FF;
#pragma warning disable 0169
		static Delegate GetSetViewfinderLandscapeDimension_FFHandler ()
		{
			if (cb_setViewfinderLandscapeDimension_FF == null)
				cb_setViewfinderLandscapeDimension_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_SetViewfinderLandscapeDimension_FF);
			return cb_setViewfinderLandscapeDimension_FF;
		}

		/// <summary>
		/// Forwards both floats in order to the managed override point.
		/// </summary>
		static void n_SetViewfinderLandscapeDimension_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderLandscapeDimension (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setViewfinderLandscapeDimension, descriptor (FF)V.
		/// </summary>
		static IntPtr id_setViewfinderLandscapeDimension_FF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderLandscapeDimension' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register ("setViewfinderLandscapeDimension", "(FF)V", "GetSetViewfinderLandscapeDimension_FFHandler")]
		public override unsafe void SetViewfinderLandscapeDimension (float p0, float p1)
		{
			if (id_setViewfinderLandscapeDimension_FF == IntPtr.Zero)
				id_setViewfinderLandscapeDimension_FF = JNIEnv.GetMethodID (class_ref, "setViewfinderLandscapeDimension", "(FF)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderLandscapeDimension_FF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderLandscapeDimension", "(FF)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setViewfinderLineWidth(int).
		/// </summary>
		static Delegate cb_setViewfinderLineWidth_I;
#pragma warning disable 0169
		static Delegate GetSetViewfinderLineWidth_IHandler ()
		{
			if (cb_setViewfinderLineWidth_I == null)
				cb_setViewfinderLineWidth_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetViewfinderLineWidth_I);
			return cb_setViewfinderLineWidth_I;
		}

		/// <summary>
		/// Forwards the int to the managed virtual member.
		/// </summary>
		static void n_SetViewfinderLineWidth_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderLineWidth (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setViewfinderLineWidth (I)V.
		/// </summary>
		static IntPtr id_setViewfinderLineWidth_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderLineWidth' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setViewfinderLineWidth", "(I)V", "GetSetViewfinderLineWidth_IHandler")]
		public virtual unsafe void SetViewfinderLineWidth (int p0)
		{
			if (id_setViewfinderLineWidth_I == IntPtr.Zero)
				id_setViewfinderLineWidth_I = JNIEnv.GetMethodID (class_ref, "setViewfinderLineWidth", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderLineWidth_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderLineWidth", "(I)V"), __args);
		}

		/// <summary>
		/// Delegate cache for setViewfinderPortraitDimension(float, float).
		/// </summary>
		static Delegate cb_setViewfinderPortraitDimension_FF;
#pragma warning disable 0169
		static Delegate GetSetViewfinderPortraitDimension_FFHandler ()
		{
			if (cb_setViewfinderPortraitDimension_FF == null)
				cb_setViewfinderPortraitDimension_FF = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float, float>) n_SetViewfinderPortraitDimension_FF);
			return cb_setViewfinderPortraitDimension_FF;
		}

		/// <summary>
		/// Forwards both floats in order to the managed member.
		/// </summary>
		static void n_SetViewfinderPortraitDimension_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.ScanOverlayImpl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetViewfinderPortraitDimension (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for setViewfinderPortraitDimension, descriptor (FF)V, resolved on first call
		/// like all the other IDs here.
		/// </summary>
		static IntPtr id_setViewfinderPortraitDimension_FF;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.internal.gui']/class[@name='ScanOverlayImpl']/method[@name='setViewfinderPortraitDimension' and count(parameter)=2 and parameter[1][@type='float'] and parameter[2][@type='float']]"
		[Register ("setViewfinderPortraitDimension", "(FF)V", "GetSetViewfinderPortraitDimension_FFHandler")]
		public override unsafe void SetViewfinderPortraitDimension (float p0, float p1)
		{
			if (id_setViewfinderPortraitDimension_FF == IntPtr.Zero)
				id_setViewfinderPortraitDimension_FF = JNIEnv.GetMethodID (class_ref, "setViewfinderPortraitDimension", "(FF)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setViewfinderPortraitDimension_FF, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setViewfinderPortraitDimension", "(FF)V"), __args);
		}

	}
}
