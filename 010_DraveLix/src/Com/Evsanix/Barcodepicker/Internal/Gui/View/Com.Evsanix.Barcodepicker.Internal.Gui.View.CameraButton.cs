/*
 * Wraps a Java button class through JNI so C# can construct it, call its methods and read or write
 * its int field, and so Java can call back into C# overrides of those methods. Each outgoing call
 * looks up a JNI method ID once and caches it in a static field, packs arguments into a
 * stack-allocated JValue array, and then calls either virtually or non-virtually depending on
 * whether the runtime type is exactly CameraButton. Incoming calls arrive at the static n_
 * methods, which find the existing C# peer and forward to its virtual member. The Get...Handler
 * methods build and cache those callback delegates, and each Register attribute names the handler
 * for its member.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Evsanix.Barcodepicker.Internal.Gui.View {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']"
	[global::Android.Runtime.Register ("com/evsanix/barcodepicker/internal/gui/view/CameraButton", DoNotGenerateAcw=true)]
	public class CameraButton : global::Com.Evsanix.Base.View.SbRotatableImageButton {
		/// <summary>
		/// Cached JNI class reference, zero until first use; FindClass takes it by ref, so the
		/// lookup runs once and later reads of class_ref reuse the stored handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/internal/gui/view/CameraButton", ref java_class_handle);
			}
		}

		/// <summary>
		/// Constructor method ID for the (Context, boolean, boolean, boolean) signature, filled
		/// only on the first construction whose runtime type is exactly CameraButton.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_ZZZ;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/constructor[@name='CameraButton' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
		[Register (".ctor", "(Landroid/content/Context;ZZZ)V", "")]
		public unsafe CameraButton (global::Android.Content.Context p0, bool p1, bool p2, bool p3)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes IntPtr.Zero, so a nonzero Handle here means a Java object is
			// already bound to this peer; construction stops without creating a second one.
			if (Handle != IntPtr.Zero)
				return;

			// Four slots match the descriptor: one Context object then three booleans (each Z).
			// The array lives on the stack and is valid only during this constructor.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			// For a C# subclass, the instance is created from the subclass type and the signature
			// string instead of the cached ID, so the Java object matches the subclass rather than
			// this class.
			if (GetType () != typeof (CameraButton)) {
				// SetHandle between the start and finish steps binds this peer to the new object;
				// TransferLocalRef hands the returned local reference to the peer.
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;ZZZ)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;ZZZ)V", __args);
				return;
			}

			// Exact-type path: the cached constructor ID is resolved against class_ref only once
			// and reused for later instances.
			if (id_ctor_Landroid_content_Context_ZZZ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ZZZ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;ZZZ)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_ZZZ, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_ZZZ, __args);
			// Keeps the Context wrapper reachable until after the Java constructor has used its
			// handle.
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Cached delegate that Java uses to reach the C# getter; null until
		/// GetGetVisibilityIfAvailableHandler first runs.
		/// </summary>
		static Delegate cb_getVisibilityIfAvailable;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate on first request through JNINativeWrapper.CreateDelegate
		/// and returns the same instance on every later request.
		/// </summary>
		static Delegate GetGetVisibilityIfAvailableHandler ()
		{
			if (cb_getVisibilityIfAvailable == null)
				cb_getVisibilityIfAvailable = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetVisibilityIfAvailable));
			return cb_getVisibilityIfAvailable;
		}

		/// <summary>
		/// Java-to-C# entry: resolves the existing C# peer for native__this without taking over the
		/// reference, then reads the virtual property, so a C# override supplies the value.
		/// </summary>
		static int n_GetVisibilityIfAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.VisibilityIfAvailable;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for Java calls to the setter, filled lazily by
		/// GetSetVisibilityIfAvailable_IHandler.
		/// </summary>
		static Delegate cb_setVisibilityIfAvailable_I;
#pragma warning disable 0169
		static Delegate GetSetVisibilityIfAvailable_IHandler ()
		{
			if (cb_setVisibilityIfAvailable_I == null)
				cb_setVisibilityIfAvailable_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetVisibilityIfAvailable_I));
			return cb_setVisibilityIfAvailable_I;
		}

		/// <summary>
		/// Forwards an int written from Java to the virtual setter of the matching C# peer.
		/// </summary>
		static void n_SetVisibilityIfAvailable_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.VisibilityIfAvailable = p0;
		}
#pragma warning restore 0169

		static IntPtr id_getVisibilityIfAvailable;
		static IntPtr id_setVisibilityIfAvailable_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/method[@name='getVisibilityIfAvailable' and count(parameter)=0]"
		public virtual unsafe int VisibilityIfAvailable {
			[Register ("getVisibilityIfAvailable", "()I", "GetGetVisibilityIfAvailableHandler")]
			get {
				if (id_getVisibilityIfAvailable == IntPtr.Zero)
					id_getVisibilityIfAvailable = JNIEnv.GetMethodID (class_ref, "getVisibilityIfAvailable", "()I");
				// When the runtime type is exactly CameraButton the Java method is called
				// virtually. For a C# subclass it calls the Java implementation on ThresholdClass
				// non-virtually, so a subclass override that calls base does not loop back into
				// itself through Java; that path looks up the method ID on every call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getVisibilityIfAvailable);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getVisibilityIfAvailable", "()I"));
			}
			[Register ("setVisibilityIfAvailable", "(I)V", "GetSetVisibilityIfAvailable_IHandler")]
			set  {
				if (id_setVisibilityIfAvailable_I == IntPtr.Zero)
					id_setVisibilityIfAvailable_I = JNIEnv.GetMethodID (class_ref, "setVisibilityIfAvailable", "(I)V");
				// Single slot carries the new int value.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setVisibilityIfAvailable_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setVisibilityIfAvailable", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to adjustPlacement, created on first request.
		/// </summary>
		static Delegate cb_adjustPlacement_II;
#pragma warning disable 0169
		static Delegate GetAdjustPlacement_IIHandler ()
		{
			if (cb_adjustPlacement_II == null)
				cb_adjustPlacement_II = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int, int> (n_AdjustPlacement_II));
			return cb_adjustPlacement_II;
		}

		/// <summary>
		/// Passes both ints from Java unchanged to the virtual AdjustPlacement on the C# peer.
		/// </summary>
		static void n_AdjustPlacement_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AdjustPlacement (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for adjustPlacement with descriptor (II)V, meaning two ints and no result.
		/// </summary>
		static IntPtr id_adjustPlacement_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/method[@name='adjustPlacement' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("adjustPlacement", "(II)V", "GetAdjustPlacement_IIHandler")]
		public virtual unsafe void AdjustPlacement (int p0, int p1)
		{
			if (id_adjustPlacement_II == IntPtr.Zero)
				id_adjustPlacement_II = JNIEnv.GetMethodID (class_ref, "adjustPlacement", "(II)V");
			// Two slots hold p0 and p1 in declaration order, matching the descriptor.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The same virtual versus non-virtual choice as in VisibilityIfAvailable.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_adjustPlacement_II, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "adjustPlacement", "(II)V"), __args);
		}

		static Delegate cb_restoreDefaults_Landroid_content_Context_;
#pragma warning disable 0169
		static Delegate GetRestoreDefaults_Landroid_content_Context_Handler ()
		{
			if (cb_restoreDefaults_Landroid_content_Context_ == null)
				cb_restoreDefaults_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_RestoreDefaults_Landroid_content_Context_));
			return cb_restoreDefaults_Landroid_content_Context_;
		}

		/// <summary>
		/// Resolves both the receiver and the Context argument to C# wrappers before forwarding, so
		/// an override receives a managed Context.
		/// </summary>
		static void n_RestoreDefaults_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RestoreDefaults (p0);
		}
#pragma warning restore 0169

		static IntPtr id_restoreDefaults_Landroid_content_Context_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/method[@name='restoreDefaults' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("restoreDefaults", "(Landroid/content/Context;)V", "GetRestoreDefaults_Landroid_content_Context_Handler")]
		public virtual unsafe void RestoreDefaults (global::Android.Content.Context p0)
		{
			if (id_restoreDefaults_Landroid_content_Context_ == IntPtr.Zero)
				id_restoreDefaults_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "restoreDefaults", "(Landroid/content/Context;)V");
			// The Context is packed as an object reference in one slot.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_restoreDefaults_Landroid_content_Context_, __args);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "restoreDefaults", "(Landroid/content/Context;)V"), __args);
			// Keeps the Context wrapper reachable until the non-virtual call returns.
			GC.KeepAlive (p0);
		}

		static Delegate cb_setCameraFacingDirection_I;
#pragma warning disable 0169
		static Delegate GetSetCameraFacingDirection_IHandler ()
		{
			if (cb_setCameraFacingDirection_I == null)
				cb_setCameraFacingDirection_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetCameraFacingDirection_I));
			return cb_setCameraFacingDirection_I;
		}

		/// <summary>
		/// Forwards the int from Java to the virtual SetCameraFacingDirection on the C# peer.
		/// </summary>
		static void n_SetCameraFacingDirection_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetCameraFacingDirection (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setCameraFacingDirection_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/method[@name='setCameraFacingDirection' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setCameraFacingDirection", "(I)V", "GetSetCameraFacingDirection_IHandler")]
		public virtual unsafe void SetCameraFacingDirection (int p0)
		{
			// Method ID cached on first call and shared by all instances.
			if (id_setCameraFacingDirection_I == IntPtr.Zero)
				id_setCameraFacingDirection_I = JNIEnv.GetMethodID (class_ref, "setCameraFacingDirection", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setCameraFacingDirection_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCameraFacingDirection", "(I)V"), __args);
		}

		static Delegate cb_setContentDescriptionWhenBack_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetContentDescriptionWhenBack_Ljava_lang_String_Handler ()
		{
			if (cb_setContentDescriptionWhenBack_Ljava_lang_String_ == null)
				cb_setContentDescriptionWhenBack_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetContentDescriptionWhenBack_Ljava_lang_String_));
			return cb_setContentDescriptionWhenBack_Ljava_lang_String_;
		}

		static void n_SetContentDescriptionWhenBack_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the incoming Java string into a C# string; DoNotTransfer leaves the
			// caller's reference alone.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetContentDescriptionWhenBack (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setContentDescriptionWhenBack_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/method[@name='setContentDescriptionWhenBack' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setContentDescriptionWhenBack", "(Ljava/lang/String;)V", "GetSetContentDescriptionWhenBack_Ljava_lang_String_Handler")]
		public virtual unsafe void SetContentDescriptionWhenBack (string p0)
		{
			if (id_setContentDescriptionWhenBack_Ljava_lang_String_ == IntPtr.Zero)
				id_setContentDescriptionWhenBack_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setContentDescriptionWhenBack", "(Ljava/lang/String;)V");
			// Creates a Java string local reference for the argument; the finally block deletes it
			// whether the call returns or throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setContentDescriptionWhenBack_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setContentDescriptionWhenBack", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_setContentDescriptionWhenFront_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetContentDescriptionWhenFront_Ljava_lang_String_Handler ()
		{
			if (cb_setContentDescriptionWhenFront_Ljava_lang_String_ == null)
				cb_setContentDescriptionWhenFront_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetContentDescriptionWhenFront_Ljava_lang_String_));
			return cb_setContentDescriptionWhenFront_Ljava_lang_String_;
		}

		static void n_SetContentDescriptionWhenFront_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same conversion as the back-facing variant, forwarded to
			// SetContentDescriptionWhenFront.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetContentDescriptionWhenFront (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setContentDescriptionWhenFront_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/method[@name='setContentDescriptionWhenFront' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setContentDescriptionWhenFront", "(Ljava/lang/String;)V", "GetSetContentDescriptionWhenFront_Ljava_lang_String_Handler")]
		public virtual unsafe void SetContentDescriptionWhenFront (string p0)
		{
			if (id_setContentDescriptionWhenFront_Ljava_lang_String_ == IntPtr.Zero)
				id_setContentDescriptionWhenFront_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setContentDescriptionWhenFront", "(Ljava/lang/String;)V");
			// The Java string copy lives only for this call and is released in the finally block
			// below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			try {
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setContentDescriptionWhenFront_Ljava_lang_String_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setContentDescriptionWhenFront", "(Ljava/lang/String;)V"), __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate cb_setRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_;
#pragma warning disable 0169
		static Delegate GetSetRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_Handler ()
		{
			if (cb_setRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_ == null)
				cb_setRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_));
			return cb_setRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_;
		}

		/// <summary>
		/// Java entry that resolves both the receiver and the SbRectangle argument to C# wrappers
		/// before calling the virtual method.
		/// </summary>
		static void n_SetRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Barcodepicker.Internal.Gui.View.CameraButton> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Evsanix.Base.Geometry.SbRectangle p0 = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Geometry.SbRectangle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetRelativeRect (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/method[@name='setRelativeRect' and count(parameter)=1 and parameter[1][@type='com.evsanix.base.geometry.SbRectangle']]"
		[Register ("setRelativeRect", "(Lcom/evsanix/base/geometry/SbRectangle;)V", "GetSetRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_Handler")]
		public virtual unsafe void SetRelativeRect (global::Com.Evsanix.Base.Geometry.SbRectangle p0)
		{
			if (id_setRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_ == IntPtr.Zero)
				id_setRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_ = JNIEnv.GetMethodID (class_ref, "setRelativeRect", "(Lcom/evsanix/base/geometry/SbRectangle;)V");
			// Packs the rectangle wrapper as an object reference in one slot.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType) {
				JNIEnv.CallVoidMethod (Handle, id_setRelativeRect_Lcom_evsanix_base_geometry_SbRectangle_, __args);
				return;
			}
			JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRelativeRect", "(Lcom/evsanix/base/geometry/SbRectangle;)V"), __args);
			// Keeps the rectangle wrapper reachable until after the non-virtual call.
			GC.KeepAlive (p0);
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/field[@name='mCameraFacingDirection']"
		[Register ("mCameraFacingDirection")]
		public int MCameraFacingDirection {
			// Reads the Java field directly through its field ID with the int type descriptor "I",
			// with no virtual dispatch or ThresholdType check.
			get {
				if (mCameraFacingDirection_jfieldId == IntPtr.Zero)
					mCameraFacingDirection_jfieldId = JNIEnv.GetFieldID (class_ref, "mCameraFacingDirection", "I");
				return JNIEnv.GetIntField (Handle, mCameraFacingDirection_jfieldId);
			}
			// Writes the Java field directly; the cached field ID is shared with the getter, so
			// whichever accessor runs first fills it.
			set {
				if (mCameraFacingDirection_jfieldId == IntPtr.Zero)
					mCameraFacingDirection_jfieldId = JNIEnv.GetFieldID (class_ref, "mCameraFacingDirection", "I");
				JNIEnv.SetField (Handle, mCameraFacingDirection_jfieldId, value);
			}
		}
		/// <summary>
		/// Field ID cache for mCameraFacingDirection, zero until either accessor first runs.
		/// </summary>
		static IntPtr mCameraFacingDirection_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/field[@name='STATE_NORMAL']"
		[Register ("STATE_NORMAL")]
		public const string StateNormal = (string) "normal";
		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.barcodepicker']/internal/class[@name='CameraButton']/field[@name='STATE_PRESSED']"
		[Register ("STATE_PRESSED")]
		public const string StatePressed = (string) "pressed";

		/// <summary>
		/// Java class used as the target of the non-virtual calls made on behalf of C# subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared against GetType() in every wrapped method to choose virtual dispatch (exact
		/// match) or a non-virtual call.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (CameraButton); }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer states how ownership of javaReference passes to
		/// this peer. No Java constructor runs here.
		/// </summary>
		protected CameraButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
