using System;
using System.Collections.Generic;
using Android.Runtime;

namespace DraveLix.Android.Recognition
{
	/// <summary>
	/// Barcode scanner.
	/// </summary>
	[Register("com/evsanix/recognition/BarcodeScanner", DoNotGenerateAcw=true)]
	public sealed class BarcodeScanner : NativeHandle
	{
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Direction will be given from bottom to top.
		/// </summary>
		[Register("CODE_DIRECTION_BOTTOM_TO_TOP")]
		public static int CodeDirectionBottomToTop {
			get {
				// The field ID is resolved once and then cached in a static. A zero value means it
				// has not been resolved yet. The value itself is read from Java on every access.
				if (CODE_DIRECTION_BOTTOM_TO_TOP_jfieldId == IntPtr.Zero)
					CODE_DIRECTION_BOTTOM_TO_TOP_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CODE_DIRECTION_BOTTOM_TO_TOP", "I");
				return JNIEnv.GetStaticIntField (class_ref, CODE_DIRECTION_BOTTOM_TO_TOP_jfieldId);
			}
		}
		static IntPtr CODE_DIRECTION_BOTTOM_TO_TOP_jfieldId;

		/// <summary>
		/// Direction will be given in the camera frame,
        /// independent of the device orientation.
		/// </summary>
		[Register("CODE_DIRECTION_HORIZONTAL")]
		public static int CodeDirectionHorizontal {
			get {
				if (CODE_DIRECTION_HORIZONTAL_jfieldId == IntPtr.Zero)
					CODE_DIRECTION_HORIZONTAL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CODE_DIRECTION_HORIZONTAL", "I");
				return JNIEnv.GetStaticIntField (class_ref, CODE_DIRECTION_HORIZONTAL_jfieldId);
			}
		}
		static IntPtr CODE_DIRECTION_HORIZONTAL_jfieldId;

		/// <summary>
		/// Direction will be given from left to right, viewed on screen.
		/// </summary>
		[Register("CODE_DIRECTION_LEFT_TO_RIGHT")]
		public static int CodeDirectionLeftToRight {
			get {
				if (CODE_DIRECTION_LEFT_TO_RIGHT_jfieldId == IntPtr.Zero)
					CODE_DIRECTION_LEFT_TO_RIGHT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CODE_DIRECTION_LEFT_TO_RIGHT", "I");
				return JNIEnv.GetStaticIntField (class_ref, CODE_DIRECTION_LEFT_TO_RIGHT_jfieldId);
			}
		}
		static IntPtr CODE_DIRECTION_LEFT_TO_RIGHT_jfieldId;

		/// <summary>
		/// Direction could not be extracted.
		/// </summary>
		[Register("CODE_DIRECTION_NONE")]
		public static int CodeDirectionNone {
			get {
				if (CODE_DIRECTION_NONE_jfieldId == IntPtr.Zero)
					CODE_DIRECTION_NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CODE_DIRECTION_NONE", "I");
				return JNIEnv.GetStaticIntField (class_ref, CODE_DIRECTION_NONE_jfieldId);
			}
		}
		static IntPtr CODE_DIRECTION_NONE_jfieldId;

		/// <summary>
		/// Direction will be given from right to left, viewed on screen.
		/// </summary>
		[Register("CODE_DIRECTION_RIGHT_TO_LEFT")]
		public static int CodeDirectionRightToLeft {
			get {
				if (CODE_DIRECTION_RIGHT_TO_LEFT_jfieldId == IntPtr.Zero)
					CODE_DIRECTION_RIGHT_TO_LEFT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CODE_DIRECTION_RIGHT_TO_LEFT", "I");
				return JNIEnv.GetStaticIntField (class_ref, CODE_DIRECTION_RIGHT_TO_LEFT_jfieldId);
			}
		}
		static IntPtr CODE_DIRECTION_RIGHT_TO_LEFT_jfieldId;

		/// <summary>
		/// Direction will be given from top to bottom.
		/// </summary>
		[Register("CODE_DIRECTION_TOP_TO_BOTTOM")]
		public static int CodeDirectionTopToBottom {
			get {
				if (CODE_DIRECTION_TOP_TO_BOTTOM_jfieldId == IntPtr.Zero)
					CODE_DIRECTION_TOP_TO_BOTTOM_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CODE_DIRECTION_TOP_TO_BOTTOM", "I");
				return JNIEnv.GetStaticIntField (class_ref, CODE_DIRECTION_TOP_TO_BOTTOM_jfieldId);
			}
		}
		static IntPtr CODE_DIRECTION_TOP_TO_BOTTOM_jfieldId;

		/// <summary>
		/// Direction will be given in the camera frame,
        /// independent of the device orientation.
		/// </summary>
		[Register("CODE_DIRECTION_VERTICAL")]
		public static int CodeDirectionVertical {
			get {
				if (CODE_DIRECTION_VERTICAL_jfieldId == IntPtr.Zero)
					CODE_DIRECTION_VERTICAL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CODE_DIRECTION_VERTICAL", "I");
				return JNIEnv.GetStaticIntField (class_ref, CODE_DIRECTION_VERTICAL_jfieldId);
			}
		}
		static IntPtr CODE_DIRECTION_VERTICAL_jfieldId;

		/// <summary>
		/// FindClass caches the class handle in java_class_handle after the first lookup. Later
		/// calls reuse that handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/recognition/BarcodeScanner", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark the boundary between the generated binding and
		/// managed subclasses. The session getters compare GetType() against ThresholdType for this
		/// reason.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BarcodeScanner); }
		}

		/// <summary>
		/// The constructor is internal and the class is sealed, so instances come only from Create
		/// or from wrapping Java references inside this assembly.
		/// </summary>
		internal BarcodeScanner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		
		static IntPtr id_getContext;
		/// <summary>
		/// Get the context associated to this instance.
		/// </summary>

		public RecognitionContext Context
		{
			[Register("getContext", "()Lcom/evsanix/recognition/RecognitionContext;", "GetGetContextHandler")]
			get {
				// The method ID is cached in a static on first use. A zero value means it has not
				// been looked up yet.
				if (id_getContext == IntPtr.Zero)
					id_getContext = JNIEnv.GetMethodID (class_ref, "getContext", "()Lcom/evsanix/recognition/RecognitionContext;");
				// The local reference from Java is handed to the wrapper, which owns it from then
				// on.
				return GetObject<RecognitionContext> (JNIEnv.CallObjectMethod  (Handle, id_getContext), JniHandleOwnership.TransferLocalRef);
			}
		}
		
		static IntPtr id_isSetupComplete;
		/// <summary>
		/// Checks if the scanner has finished initial setup.
		/// </summary>
		/// <returns><c>true</c>, if the scanner has been setup completely, <c>false</c> otherwise.</returns>
		public bool IsSetupComplete {
			[Register("isSetupComplete", "()Z", "GetIsSetupCompleteHandler")]
			get {
				if (id_isSetupComplete == IntPtr.Zero)
					id_isSetupComplete = JNIEnv.GetMethodID (class_ref, "isSetupComplete", "()Z");
				// This returns the current state without blocking. WaitForSetupCompleted blocks
				// until setup is done.
				return JNIEnv.CallBooleanMethod (Handle, id_isSetupComplete);
			}
		}
		
		static IntPtr id_getSession;
		/// <summary>
		/// Get the session object managed by the barcode scanner.
		/// </summary>
		/// <returns>The session object.</returns>
		public BarcodeScannerSession Session
		{
			[Register("getSession", "()Lcom/evsanix/recognition/BarcodeScannerSession;", "GetGetSessionHandler")]
			get {
				if (id_getSession == IntPtr.Zero)
					id_getSession = JNIEnv.GetMethodID (class_ref, "getSession", "()Lcom/evsanix/recognition/BarcodeScannerSession;");
				return GetObject<BarcodeScannerSession> (JNIEnv.CallObjectMethod  (Handle, id_getSession), JniHandleOwnership.TransferLocalRef);
			}
		}
		
		static IntPtr id_getSettings;
		/// <summary>
		/// Get the settings object used by the barcode scanner.
		/// </summary>
		/// <returns>The settings object.</returns>
		public BarcodeScannerSettings Settings
		{
			[Register("getSettings", "()Lcom/evsanix/recognition/BarcodeScannerSettings;", "GetGetSettingsHandler")]
			get {
				if (id_getSettings == IntPtr.Zero)
					id_getSettings = JNIEnv.GetMethodID (class_ref, "getSettings", "()Lcom/evsanix/recognition/BarcodeScannerSettings;");
				return GetObject<BarcodeScannerSettings> (JNIEnv.CallObjectMethod  (Handle, id_getSettings), JniHandleOwnership.TransferLocalRef);
			}
		}
		
		static IntPtr id_applySettings_Lcom_evsanix_recognition_BarcodeScannerSettings_;
		/// <summary>
		/// Apply the barcode scanner settings.
		/// </summary>
		/// <param name="p0">The settings to apply.</param>
		[Register("applySettings", "(Lcom/evsanix/recognition/BarcodeScannerSettings;)V", "")]
		public unsafe void ApplySettings (BarcodeScannerSettings p0)
		{
			if (id_applySettings_Lcom_evsanix_recognition_BarcodeScannerSettings_ == IntPtr.Zero)
				id_applySettings_Lcom_evsanix_recognition_BarcodeScannerSettings_ = JNIEnv.GetMethodID (class_ref, "applySettings", "(Lcom/evsanix/recognition/BarcodeScannerSettings;)V");
			// A single stack slot is enough because applySettings takes exactly one object
			// argument. The slot is only valid for the duration of this method.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_applySettings_Lcom_evsanix_recognition_BarcodeScannerSettings_, __args);
			// Keeps p0 reachable until the Java call has returned. Otherwise the managed wrapper
			// could be collected and its handle freed while the JValue still points at it.
			GC.KeepAlive (p0);
		}
		
		static IntPtr id_create_Lcom_evsanix_recognition_RecognitionContext_Lcom_evsanix_recognition_BarcodeScannerSettings_;
		/// <summary>
		/// Create a new barcode scanner given a context and barcode
        /// scanner settings. It is the responsibility of the user to ensure
        /// that the resulting barcode scanner is released by calling
        /// BarcodeScanner::release().
		/// </summary>
		/// <returns>The barcode scanner that was created.</returns>
		/// <param name="p0">The context called.</param>
		/// <param name="p1">Parameter of type BarcodeScannerSettings holding picker settings.</param>
		[Register("create", "(Lcom/evsanix/recognition/RecognitionContext;Lcom/evsanix/recognition/BarcodeScannerSettings;)Lcom/evsanix/recognition/BarcodeScanner;", "")]
		public unsafe static BarcodeScanner Create (RecognitionContext p0, BarcodeScannerSettings p1)
		{
			if (id_create_Lcom_evsanix_recognition_RecognitionContext_Lcom_evsanix_recognition_BarcodeScannerSettings_ == IntPtr.Zero)
				id_create_Lcom_evsanix_recognition_RecognitionContext_Lcom_evsanix_recognition_BarcodeScannerSettings_ = JNIEnv.GetStaticMethodID (class_ref, "create", "(Lcom/evsanix/recognition/RecognitionContext;Lcom/evsanix/recognition/BarcodeScannerSettings;)Lcom/evsanix/recognition/BarcodeScanner;");
			// There are two slots, filled in the order the Java signature declares them: the
			// context first, then the settings.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// TransferLocalRef hands the returned local reference to the wrapper, which then owns
			// and frees it. The caller is still responsible for releasing the scanner.
			var __rsval = GetObject<BarcodeScanner> (JNIEnv.CallStaticObjectMethod  (class_ref, id_create_Lcom_evsanix_recognition_RecognitionContext_Lcom_evsanix_recognition_BarcodeScannerSettings_, __args), JniHandleOwnership.TransferLocalRef);
			// Both arguments must stay alive until the static call has returned, for the same
			// reason as in ApplySettings.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			return __rsval;
		}
		
		static IntPtr id_release_J;
		/// <summary>
		/// Release the given barcode scanner instance.
		/// 
		/// This call should stop all threads spawned from within the
		/// given barcode scanner and clean all associated resources.
        ///  
        /// This method is called when the garbage collector of Java determines
		/// that the object is not longer in use.
		/// It should never be called by the user directly.
        /// 
		/// </summary>
		/// <param name="p0"> the pointer to the barcode scanner implementation. May be 0.
		/// </param>
		[Register("release", "(J)V", "")]
		protected unsafe override void Release (long p0)
		{
			if (id_release_J == IntPtr.Zero)
				id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");
			JValue* __args = stackalloc JValue [1];
			// p0 is passed as a Java long, so it can hold a full 64-bit native address. A value of
			// 0 is allowed.
			__args [0] = new JValue (p0);
			// This always makes a virtual call, unlike the session's Release, because the class is
			// sealed and no managed subclass can reach it.
			JNIEnv.CallVoidMethod(Handle, id_release_J, __args);
		}
		
		static IntPtr id_waitForSetupCompleted;
		/// <summary>
		/// Wait for the scanner setup to be completed.
		/// </summary>
		/// <remarks>
		/// <para>Blocks until the scanner has finished its setup procedure.</para>
		/// </remarks>
		[Register("waitForSetupCompleted", "()Z", "")]
		public bool WaitForSetupCompleted ()
		{
			if (id_waitForSetupCompleted == IntPtr.Zero)
				id_waitForSetupCompleted = JNIEnv.GetMethodID (class_ref, "waitForSetupCompleted", "()Z");
			// This call blocks the calling thread until setup is done, so it should not be made on
			// a thread that must stay responsive.
			return JNIEnv.CallBooleanMethod  (Handle, id_waitForSetupCompleted);
		}
	}

	[Register ("com/evsanix/recognition/BarcodeScannerSession", DoNotGenerateAcw=true)]
	public class BarcodeScannerSession : NativeHandle
	{
		internal static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/recognition/BarcodeScannerSession", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (BarcodeScannerSession); }
		}

		/// <summary>
		/// This constructor is protected rather than internal so that managed subclasses can wrap
		/// existing Java sessions.
		/// </summary>
		protected BarcodeScannerSession (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate cb_getAllRecognizedCodes;
		/// <summary>
		/// The delegate is created lazily and then cached in a static. This keeps it alive for as
		/// long as the Java side may call it.
		/// </summary>
		static Delegate GetGetAllRecognizedCodesHandler ()
		{
			if (cb_getAllRecognizedCodes == null)
				cb_getAllRecognizedCodes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAllRecognizedCodes);
			return cb_getAllRecognizedCodes;
		}

		static IntPtr n_GetAllRecognizedCodes (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because Java still owns native__this during a callback. Taking
			// ownership here would delete a reference the Java caller keeps using.
			BarcodeScannerSession __this = GetObject<BarcodeScannerSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed list is copied into a new Java list. Its local reference is returned to
			// Java, which owns it from then on.
			return JavaList<Barcode>.ToLocalJniHandle(__this.AllRecognizedCodes);
		}
		static IntPtr id_getAllRecognizedCodes;
		/// <summary>
		/// Get a list of all barcodes currently recognized by the barcode
		/// scanner.
		/// </summary>
		/// <returns>A list of all barcodes.</returns>
		public virtual global::System.Collections.Generic.IList<Barcode> AllRecognizedCodes {
			[Register("getAllRecognizedCodes", "()Ljava/util/List;", "GetGetAllRecognizedCodesHandler")]
			get {
				if (id_getAllRecognizedCodes == IntPtr.Zero)
					id_getAllRecognizedCodes = JNIEnv.GetMethodID (class_ref, "getAllRecognizedCodes", "()Ljava/util/List;");
				// Calls through an override would loop back into this getter, so only an exact
				// BarcodeScannerSession uses a virtual call. A subclass instead makes a nonvirtual
				// call bound to this Java class, which skips any managed override.
				if (GetType () == ThresholdType)
					return JavaList<Barcode>.FromJniHandle(JNIEnv.CallObjectMethod (Handle, id_getAllRecognizedCodes), JniHandleOwnership.TransferLocalRef);
				else
					return JavaList<Barcode>.FromJniHandle(JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAllRecognizedCodes", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getLastProcessedFrameId;
		static Delegate GetGetLastProcessedFrameIdHandler ()
		{
			if (cb_getLastProcessedFrameId == null)
				cb_getLastProcessedFrameId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetLastProcessedFrameId);
			return cb_getLastProcessedFrameId;
		}

		static long n_GetLastProcessedFrameId (IntPtr jnienv, IntPtr native__this)
		{
			BarcodeScannerSession __this = GetObject<BarcodeScannerSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LastProcessedFrameId;
		}
		static IntPtr id_getLastProcessedFrameId;
		/// <summary>
		/// Getter for lastProcessedFrameId.
		/// </summary>
		/// <returns>The last processed frame id.</returns>
		public virtual long LastProcessedFrameId {
			[Register("getLastProcessedFrameId", "()J", "GetGetLastProcessedFrameIdHandler")]
			get {
				if (id_getLastProcessedFrameId == IntPtr.Zero)
					id_getLastProcessedFrameId = JNIEnv.GetMethodID (class_ref, "getLastProcessedFrameId", "()J");
				// This uses the same exact-type check as AllRecognizedCodes, so a subclass
				// override never calls back into itself.
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod (Handle, id_getLastProcessedFrameId);
				else
					return JNIEnv.CallNonvirtualLongMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLastProcessedFrameId", "()J"));
			}
		}

		static Delegate cb_getNewlyLocalizedCodes;
		static Delegate GetGetNewlyLocalizedCodesHandler ()
		{
			if (cb_getNewlyLocalizedCodes == null)
				cb_getNewlyLocalizedCodes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNewlyLocalizedCodes);
			return cb_getNewlyLocalizedCodes;
		}

		static IntPtr n_GetNewlyLocalizedCodes (IntPtr jnienv, IntPtr native__this)
		{
			BarcodeScannerSession __this = GetObject<BarcodeScannerSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaList<Barcode>.ToLocalJniHandle(__this.NewlyLocalizedCodes);
		}
		static IntPtr id_getNewlyLocalizedCodes;
		/// <summary>
		/// Get a list of all barcodes that were localized for the first time in the newly processed frame(s).
		/// </summary>
		/// <returns>A list of barcodes newly localized.</returns>
		public virtual global::System.Collections.Generic.IList<Barcode> NewlyLocalizedCodes {
			[Register("getNewlyLocalizedCodes", "()Ljava/util/List;", "GetGetNewlyLocalizedCodesHandler")]
			get {
				if (id_getNewlyLocalizedCodes == IntPtr.Zero)
					id_getNewlyLocalizedCodes = JNIEnv.GetMethodID (class_ref, "getNewlyLocalizedCodes", "()Ljava/util/List;");
				if (GetType () == ThresholdType)
					return JavaList<Barcode>.FromJniHandle(JNIEnv.CallObjectMethod (Handle, id_getNewlyLocalizedCodes), JniHandleOwnership.TransferLocalRef);
				else
					return JavaList<Barcode>.FromJniHandle(JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getNewlyLocalizedCodes", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getNewlyRecognizedCodes;
		static Delegate GetGetNewlyRecognizedCodesHandler ()
		{
			if (cb_getNewlyRecognizedCodes == null)
				cb_getNewlyRecognizedCodes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNewlyRecognizedCodes);
			return cb_getNewlyRecognizedCodes;
		}

		static IntPtr n_GetNewlyRecognizedCodes (IntPtr jnienv, IntPtr native__this)
		{
			BarcodeScannerSession __this = GetObject<BarcodeScannerSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaList<Barcode>.ToLocalJniHandle(__this.NewlyRecognizedCodes);
		}
		static IntPtr id_getNewlyRecognizedCodes;
		/// <summary>
		/// Get a list of all barcodes that were recognized for the first time in the newly processed frame(s).
		/// </summary>
		/// <returns>A list of barcodes newly recognized.</returns>
		public virtual global::System.Collections.Generic.IList<Barcode> NewlyRecognizedCodes {
			[Register("getNewlyRecognizedCodes", "()Ljava/util/List;", "GetGetNewlyRecognizedCodesHandler")]
			get {
				if (id_getNewlyRecognizedCodes == IntPtr.Zero)
					id_getNewlyRecognizedCodes = JNIEnv.GetMethodID (class_ref, "getNewlyRecognizedCodes", "()Ljava/util/List;");
				if (GetType () == ThresholdType)
					return JavaList<Barcode>.FromJniHandle(JNIEnv.CallObjectMethod (Handle, id_getNewlyRecognizedCodes), JniHandleOwnership.TransferLocalRef);
				else
					return JavaList<Barcode>.FromJniHandle(JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getNewlyRecognizedCodes", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_clear;
		static Delegate GetClearHandler ()
		{
			if (cb_clear == null)
				cb_clear = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Clear);
			return cb_clear;
		}

		static void n_Clear (IntPtr jnienv, IntPtr native__this)
		{
			BarcodeScannerSession __this = GetObject<BarcodeScannerSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Clear ();
		}
		static IntPtr id_clear;
		/// <summary>
		/// Clears (removes) all entries from the codes cache maintained in the session.
		/// </summary>
		[Register("clear", "()V", "GetClearHandler")]
		public virtual void Clear ()
		{
			if (id_clear == IntPtr.Zero)
				id_clear = JNIEnv.GetMethodID (class_ref, "clear", "()V");
			// Clearing follows the same virtual-versus-nonvirtual split. A subclass that overrides
			// Clear and calls base reaches the Java clear directly.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_clear);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clear", "()V"));
		}

		static Delegate cb_convertNativeToJavaBarcodeList_J;
		static Delegate GetConvertNativeToJavaBarcodeList_JHandler ()
		{
			if (cb_convertNativeToJavaBarcodeList_J == null)
				cb_convertNativeToJavaBarcodeList_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_ConvertNativeToJavaBarcodeList_J);
			return cb_convertNativeToJavaBarcodeList_J;
		}

		static IntPtr n_ConvertNativeToJavaBarcodeList_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			BarcodeScannerSession __this = GetObject<BarcodeScannerSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// p0 is forwarded unchanged as the address of a native barcode list. No check is made
			// that it is nonzero.
			return JavaList<Barcode>.ToLocalJniHandle(__this.ConvertNativeToJavaBarcodeList (p0));
		}
		static IntPtr id_convertNativeToJavaBarcodeList_J;
		/// <summary>
		/// Convert a barcode list in its native form to a list of Barcode objects.
		/// </summary>
		/// <returns>A list of barcodes.</returns>
		/// <param name="p0">The address of the barcode list.</param>
		[Register("convertNativeToJavaBarcodeList", "(J)Ljava/util/List;", "GetConvertNativeToJavaBarcodeList_JHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<Barcode> ConvertNativeToJavaBarcodeList (long p0)
		{
			if (id_convertNativeToJavaBarcodeList_J == IntPtr.Zero)
				id_convertNativeToJavaBarcodeList_J = JNIEnv.GetMethodID (class_ref, "convertNativeToJavaBarcodeList", "(J)Ljava/util/List;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The argument array is built before the branch so that both call forms share it. Both
			// paths pass the same native address in p0.
			if (GetType () == ThresholdType)
				return JavaList<Barcode>.FromJniHandle(JNIEnv.CallObjectMethod (Handle, id_convertNativeToJavaBarcodeList_J, __args), JniHandleOwnership.TransferLocalRef);
			else
				return JavaList<Barcode>.FromJniHandle(JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "convertNativeToJavaBarcodeList", "(J)Ljava/util/List;"), __args), JniHandleOwnership.TransferLocalRef);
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
			BarcodeScannerSession __this = GetObject<BarcodeScannerSession> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java invokes this path when it releases the session, and it is routed to the managed
			// Release override.
			__this.Release (p0);
		}
		#pragma warning restore 0169

		static IntPtr id_release_J;
		/// <summary>
		/// Releases a specific barcode scanner session instance.
		/// 
        /// This method is called when the garbage collector of Java determines
		/// that the object is not longer in use.
		/// It should never be called by the user directly.
		/// </summary>
		/// <param name="p0"> the pointer to the barcode scanner session implementation. May be 0.
		/// </param>
		[Register("release", "(J)V", "GetRelease_JHandler")]
		protected override unsafe void Release (long p0)
		{
			if (id_release_J == IntPtr.Zero)
				id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Release follows the same exact-type rule, so a subclass override that calls base
			// does not recurse.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_release_J, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "release", "(J)V"), __args);
		}

		/// <summary>
		/// This class adds no members of its own. It only binds the nested Java weak-reference type
		/// so it can be used from C#.
		/// </summary>
		[Register ("com/evsanix/recognition/BarcodeScannerSession$WeakBarcodeReference", DoNotGenerateAcw=true)]
		public class WeakBarcodeReference : global::Java.Lang.Ref.WeakReference
		{
			protected WeakBarcodeReference (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}
