/*
 * Wraps a Java recognition class so .NET code can read its static status codes and version string,
 * create instances, feed them camera frames, and set a framework name and a pair of float
 * coordinates. Every member resolves its JNI field or method ID on first use and keeps it in a
 * static field, then calls through JNIEnv against the class reference from class_ref. Instances
 * come only from the static Create overloads, which wrap the returned Java object in a
 * RecognitionContext. Frame processing and sequence control are instance calls on Handle; any
 * required order among StartNewFrameSequence, ProcessFrame and EndFrameSequence is enforced on the
 * Java side, not here.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition
{
	[global::Android.Runtime.Register ("com/evsanix/recognition/RecognitionContext", DoNotGenerateAcw=true)]
	public sealed class RecognitionContext : NativeHandle {
		/// <summary>
		/// Cached JNI field ID for the Java static int; IntPtr.Zero means not yet looked up. The
		/// same caching pattern is repeated for every status property below.
		/// </summary>
		static IntPtr STATUS_FRAME_SEQUENCE_NOT_STARTED_jfieldId;

		/// <summary>
		/// Only the field ID is cached. The int itself is read from Java on every get, so the
		/// property always reflects the Java field's current value.
		/// </summary>
		[global::Android.Runtime.Register ("STATUS_FRAME_SEQUENCE_NOT_STARTED")]
		public static int StatusFrameSequenceNotStarted {
			get {
				// Lazy lookup: the first get resolves the ID by field name and the JNI type
				// descriptor "I" (int). Two threads racing here both look up and store an ID for
				// the same field.
				if (STATUS_FRAME_SEQUENCE_NOT_STARTED_jfieldId == IntPtr.Zero)
					STATUS_FRAME_SEQUENCE_NOT_STARTED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_FRAME_SEQUENCE_NOT_STARTED", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_FRAME_SEQUENCE_NOT_STARTED_jfieldId);
			}
		}

		static IntPtr STATUS_INCONSISTENT_IMAGE_DATA_jfieldId;

		/// <summary>
		/// Same lazy field-ID lookup and per-call read as StatusFrameSequenceNotStarted, for a
		/// different static int field.
		/// </summary>
		[global::Android.Runtime.Register ("STATUS_INCONSISTENT_IMAGE_DATA")]
		public static int StatusInconsistentImageData {
			get {
				if (STATUS_INCONSISTENT_IMAGE_DATA_jfieldId == IntPtr.Zero)
					STATUS_INCONSISTENT_IMAGE_DATA_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_INCONSISTENT_IMAGE_DATA", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_INCONSISTENT_IMAGE_DATA_jfieldId);
			}
		}

		static IntPtr STATUS_INTERNAL_ERROR_jfieldId;

		[global::Android.Runtime.Register ("STATUS_INTERNAL_ERROR")]
		public static int StatusInternalError {
			get {
				if (STATUS_INTERNAL_ERROR_jfieldId == IntPtr.Zero)
					STATUS_INTERNAL_ERROR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_INTERNAL_ERROR", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_INTERNAL_ERROR_jfieldId);
			}
		}

		static IntPtr STATUS_INVALID_APP_ID_jfieldId;

		[global::Android.Runtime.Register ("STATUS_INVALID_APP_ID")]
		public static int StatusInvalidAppId {
			get {
				if (STATUS_INVALID_APP_ID_jfieldId == IntPtr.Zero)
					STATUS_INVALID_APP_ID_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_INVALID_APP_ID", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_INVALID_APP_ID_jfieldId);
			}
		}

		static IntPtr STATUS_INVALID_DEVICE_jfieldId;

		[global::Android.Runtime.Register ("STATUS_INVALID_DEVICE")]
		public static int StatusInvalidDevice {
			get {
				if (STATUS_INVALID_DEVICE_jfieldId == IntPtr.Zero)
					STATUS_INVALID_DEVICE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_INVALID_DEVICE", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_INVALID_DEVICE_jfieldId);
			}
		}

		static IntPtr STATUS_INVALID_PLATFORM_jfieldId;

		/// <summary>
		/// The numeric values of these status codes live only in the Java class; compare results
		/// against these properties rather than against literal numbers.
		/// </summary>
		[global::Android.Runtime.Register ("STATUS_INVALID_PLATFORM")]
		public static int StatusInvalidPlatform {
			get {
				if (STATUS_INVALID_PLATFORM_jfieldId == IntPtr.Zero)
					STATUS_INVALID_PLATFORM_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_INVALID_PLATFORM", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_INVALID_PLATFORM_jfieldId);
			}
		}

		static IntPtr STATUS_INVALID_SDK_VERSION_jfieldId;

		[global::Android.Runtime.Register ("STATUS_INVALID_SDK_VERSION")]
		public static int StatusInvalidSdkVersion {
			get {
				if (STATUS_INVALID_SDK_VERSION_jfieldId == IntPtr.Zero)
					STATUS_INVALID_SDK_VERSION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_INVALID_SDK_VERSION", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_INVALID_SDK_VERSION_jfieldId);
			}
		}

		static IntPtr STATUS_LICENSE_KEY_EXPIRED_jfieldId;

		[global::Android.Runtime.Register ("STATUS_LICENSE_KEY_EXPIRED")]
		public static int StatusLicenseKeyExpired {
			get {
				if (STATUS_LICENSE_KEY_EXPIRED_jfieldId == IntPtr.Zero)
					STATUS_LICENSE_KEY_EXPIRED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_LICENSE_KEY_EXPIRED", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_LICENSE_KEY_EXPIRED_jfieldId);
			}
		}

		static IntPtr STATUS_LICENSE_KEY_MISSING_jfieldId;

		[global::Android.Runtime.Register ("STATUS_LICENSE_KEY_MISSING")]
		public static int StatusLicenseKeyMissing {
			get {
				if (STATUS_LICENSE_KEY_MISSING_jfieldId == IntPtr.Zero)
					STATUS_LICENSE_KEY_MISSING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_LICENSE_KEY_MISSING", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_LICENSE_KEY_MISSING_jfieldId);
			}
		}

		static IntPtr STATUS_LICENSE_VALIDATION_FAILED_400_jfieldId;

		/// <summary>
		/// The 400 and 403 variants are separate Java fields with their own cached IDs, even though
		/// their names differ only in the suffix.
		/// </summary>
		[global::Android.Runtime.Register ("STATUS_LICENSE_VALIDATION_FAILED_400")]
		public static int StatusLicenseValidationFailed400 {
			get {
				if (STATUS_LICENSE_VALIDATION_FAILED_400_jfieldId == IntPtr.Zero)
					STATUS_LICENSE_VALIDATION_FAILED_400_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_LICENSE_VALIDATION_FAILED_400", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_LICENSE_VALIDATION_FAILED_400_jfieldId);
			}
		}

		static IntPtr STATUS_LICENSE_VALIDATION_FAILED_403_jfieldId;

		[global::Android.Runtime.Register ("STATUS_LICENSE_VALIDATION_FAILED_403")]
		public static int StatusLicenseValidationFailed403 {
			get {
				if (STATUS_LICENSE_VALIDATION_FAILED_403_jfieldId == IntPtr.Zero)
					STATUS_LICENSE_VALIDATION_FAILED_403_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_LICENSE_VALIDATION_FAILED_403", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_LICENSE_VALIDATION_FAILED_403_jfieldId);
			}
		}

		static IntPtr STATUS_NO_NETWORK_CONNECTION_jfieldId;

		[global::Android.Runtime.Register ("STATUS_NO_NETWORK_CONNECTION")]
		public static int StatusNoNetworkConnection {
			get {
				if (STATUS_NO_NETWORK_CONNECTION_jfieldId == IntPtr.Zero)
					STATUS_NO_NETWORK_CONNECTION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_NO_NETWORK_CONNECTION", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_NO_NETWORK_CONNECTION_jfieldId);
			}
		}

		static IntPtr STATUS_SUCCESS_jfieldId;

		/// <summary>
		/// Read like the other status codes; nothing on the .NET side assumes any particular value
		/// for success.
		/// </summary>
		[global::Android.Runtime.Register ("STATUS_SUCCESS")]
		public static int StatusSuccess {
			get {
				if (STATUS_SUCCESS_jfieldId == IntPtr.Zero)
					STATUS_SUCCESS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_SUCCESS", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_SUCCESS_jfieldId);
			}
		}

		static IntPtr STATUS_UNKNOWN_jfieldId;

		[global::Android.Runtime.Register ("STATUS_UNKNOWN")]
		public static int StatusUnknown {
			get {
				if (STATUS_UNKNOWN_jfieldId == IntPtr.Zero)
					STATUS_UNKNOWN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_UNKNOWN", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_UNKNOWN_jfieldId);
			}
		}

		static IntPtr STATUS_UNSUPPORTED_IMAGE_DATA_jfieldId;

		[global::Android.Runtime.Register ("STATUS_UNSUPPORTED_IMAGE_DATA")]
		public static int StatusUnsupportedImageData {
			get {
				if (STATUS_UNSUPPORTED_IMAGE_DATA_jfieldId == IntPtr.Zero)
					STATUS_UNSUPPORTED_IMAGE_DATA_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_UNSUPPORTED_IMAGE_DATA", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_UNSUPPORTED_IMAGE_DATA_jfieldId);
			}
		}

		static IntPtr STATUS_VALIDATION_FAILED_jfieldId;

		[global::Android.Runtime.Register ("STATUS_VALIDATION_FAILED")]
		public static int StatusValidationFailed {
			get {
				if (STATUS_VALIDATION_FAILED_jfieldId == IntPtr.Zero)
					STATUS_VALIDATION_FAILED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "STATUS_VALIDATION_FAILED", "I");
				return JNIEnv.GetStaticIntField (class_ref, STATUS_VALIDATION_FAILED_jfieldId);
			}
		}

		static IntPtr VERSION_jfieldId;

		[global::Android.Runtime.Register ("VERSION")]
		public static string Version {
			get {
				if (VERSION_jfieldId == IntPtr.Zero)
					VERSION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "VERSION", "Ljava/lang/String;");
				// GetStaticObjectField returns a local reference. TransferLocalRef lets GetString
				// take ownership of it and release it after copying the characters, so repeated
				// reads do not pile up local references.
				return JNIEnv.GetString (JNIEnv.GetStaticObjectField (class_ref, VERSION_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cache slot that JNIEnv.FindClass fills with the Java class handle on first lookup; 'new'
		/// hides the member of the same name inherited from the base.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Every field and method lookup in this class goes through this property. FindClass takes
		/// the handle by ref, so the class is resolved by its JNI name once and the cached value is
		/// returned after that.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/recognition/RecognitionContext", ref java_class_handle);
			}
		}

		/// <summary>
		/// Reports this wrapper's Java class and .NET type to the base class, which uses them when
		/// dispatching calls for this binding.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RecognitionContext); }
		}

		/// <summary>
		/// Internal: callers obtain instances through Create. Java.Lang.Object.GetObject uses this
		/// constructor to wrap an existing Java reference, and the transfer value says whether the
		/// wrapper takes ownership of that reference.
		/// </summary>
		internal RecognitionContext (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_create_Landroid_content_Context_Ljava_lang_String_Ljava_io_File_;
		/// <summary>
		/// Register ties this overload to the Java static method by name and full JNI signature;
		/// the three-argument and four-argument overloads each keep their own cached method ID.
		/// </summary>
		[global::Android.Runtime.Register ("create", "(Landroid/content/Context;Ljava/lang/String;Ljava/io/File;)Lcom/evsanix/recognition/RecognitionContext;", "")]
		public static unsafe global::DraveLix.Android.Recognition.RecognitionContext Create (global::Android.Content.Context p0, string p1, global::Java.IO.File p2)
		{
			// Static method ID, resolved once by name plus signature. The signature is required
			// because Java also has a four-argument create.
			if (id_create_Landroid_content_Context_Ljava_lang_String_Ljava_io_File_ == IntPtr.Zero)
				id_create_Landroid_content_Context_Ljava_lang_String_Ljava_io_File_ = JNIEnv.GetStaticMethodID (class_ref, "create", "(Landroid/content/Context;Ljava/lang/String;Ljava/io/File;)Lcom/evsanix/recognition/RecognitionContext;");
			// The .NET string is copied into a new Java string as a local reference, which must be
			// freed in the finally block whatever the call's outcome.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// JNI arguments go in a stack-allocated JValue array in Java parameter order:
				// context, string, file.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				// The static call returns a local reference to the new Java object;
				// TransferLocalRef hands it to the wrapper so this method does not free it.
				global::DraveLix.Android.Recognition.RecognitionContext __ret = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.RecognitionContext> (JNIEnv.CallStaticObjectMethod  (class_ref, id_create_Landroid_content_Context_Ljava_lang_String_Ljava_io_File_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// KeepAlive keeps the managed wrappers of p0 and p2 reachable until the Java call
				// has returned, so their Java objects stay valid while in use; the string's local
				// reference is deleted here rather than left to accumulate.
				GC.KeepAlive (p0);
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p2);
			}
		}

		static IntPtr id_create_Landroid_content_Context_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_;
		[global::Android.Runtime.Register ("create", "(Landroid/content/Context;Ljava/lang/String;Ljava/io/File;Ljava/lang/String;)Lcom/evsanix/recognition/RecognitionContext;", "")]
		public static unsafe global::DraveLix.Android.Recognition.RecognitionContext Create (global::Android.Content.Context p0, string p1, global::Java.IO.File p2, string p3)
		{
			// Second create overload with a trailing String parameter; its method ID has its own
			// cache field because the JNI signature differs.
			if (id_create_Landroid_content_Context_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_ == IntPtr.Zero)
				id_create_Landroid_content_Context_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "create", "(Landroid/content/Context;Ljava/lang/String;Ljava/io/File;Ljava/lang/String;)Lcom/evsanix/recognition/RecognitionContext;");
			// Both strings become Java local references before the try, and both are deleted in
			// the finally block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				// Four JValues in Java parameter order: context, string, file, string.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (native_p3);
				global::DraveLix.Android.Recognition.RecognitionContext __ret = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.RecognitionContext> (JNIEnv.CallStaticObjectMethod  (class_ref, id_create_Landroid_content_Context_Ljava_lang_String_Ljava_io_File_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				GC.KeepAlive (p0);
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p2);
				JNIEnv.DeleteLocalRef (native_p3);
			}
		}

		static IntPtr id_endFrameSequence;
		[global::Android.Runtime.Register ("endFrameSequence", "()V", "")]
		public unsafe void EndFrameSequence ()
		{
			// Instance method ID; the call is then made on this object's Handle, not on the class.
			if (id_endFrameSequence == IntPtr.Zero)
				id_endFrameSequence = JNIEnv.GetMethodID (class_ref, "endFrameSequence", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_endFrameSequence);
		}

		static IntPtr id_processFrame_Landroid_media_Image_;
		[global::Android.Runtime.Register ("processFrame", "(Landroid/media/Image;)V", "")]
		public unsafe void ProcessFrame (global::Android.Media.Image p0)
		{
			// Overload taking an Android media Image, resolved by its own signature so it does not
			// clash with the ImageDescription overload.
			if (id_processFrame_Landroid_media_Image_ == IntPtr.Zero)
				id_processFrame_Landroid_media_Image_ = JNIEnv.GetMethodID (class_ref, "processFrame", "(Landroid/media/Image;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_processFrame_Landroid_media_Image_, __args);
			// Keeps p0 reachable until after the Java call so its underlying Java image is not
			// collected mid-call.
			GC.KeepAlive (p0);
		}

		static IntPtr id_processFrame_Lcom_evsanix_recognition_ImageDescription_arrayB;
		[global::Android.Runtime.Register ("processFrame", "(Lcom/evsanix/recognition/ImageDescription;[B)V", "")]
		public unsafe void ProcessFrame (global::DraveLix.Android.Recognition.ImageDescription p0, byte[] p1)
		{
			// Overload taking a description object and a raw byte buffer, with JNI signature
			// "(Lcom/evsanix/recognition/ImageDescription;[B)V".
			if (id_processFrame_Lcom_evsanix_recognition_ImageDescription_arrayB == IntPtr.Zero)
				id_processFrame_Lcom_evsanix_recognition_ImageDescription_arrayB = JNIEnv.GetMethodID (class_ref, "processFrame", "(Lcom/evsanix/recognition/ImageDescription;[B)V");
			// NewArray copies the managed bytes into a new Java byte[]; the Java method sees that
			// copy, not p1 itself.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				JNIEnv.CallVoidMethod  (Handle, id_processFrame_Lcom_evsanix_recognition_ImageDescription_arrayB, __args);
			} finally {
				// The null check skips the copy-back and the delete when p1 is null. Otherwise
				// CopyArray writes the Java array's contents back into p1, so changes the Java
				// side made to the buffer appear in the caller's array, and the local reference is
				// then freed.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		static IntPtr id_release_J;
		[global::Android.Runtime.Register ("release", "(J)V", "")]
		protected override unsafe void Release (long p0)
		{
			if (id_release_J == IntPtr.Zero)
				id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (Handle, id_release_J, __args);
		}

		static IntPtr id_setFrameworkName_Ljava_lang_String_;
		[global::Android.Runtime.Register ("setFrameworkName", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetFrameworkName (string p0)
		{
			if (id_setFrameworkName_Ljava_lang_String_ == IntPtr.Zero)
				id_setFrameworkName_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "setFrameworkName", "(Ljava/lang/String;)V");
			// Converted to a Java local reference and always deleted in finally, even if the Java
			// call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallStaticVoidMethod  (class_ref, id_setFrameworkName_Ljava_lang_String_, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_setGeographicalLocation_FF;
		[global::Android.Runtime.Register ("setGeographicalLocation", "(FF)V", "")]
		public unsafe void SetGeographicalLocation (float p0, float p1)
		{
			if (id_setGeographicalLocation_FF == IntPtr.Zero)
				id_setGeographicalLocation_FF = JNIEnv.GetMethodID (class_ref, "setGeographicalLocation", "(FF)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod  (Handle, id_setGeographicalLocation_FF, __args);
		}

		static IntPtr id_startNewFrameSequence;
		[global::Android.Runtime.Register ("startNewFrameSequence", "()V", "")]
		public unsafe void StartNewFrameSequence ()
		{
			if (id_startNewFrameSequence == IntPtr.Zero)
				id_startNewFrameSequence = JNIEnv.GetMethodID (class_ref, "startNewFrameSequence", "()V");
			JNIEnv.CallVoidMethod  (Handle, id_startNewFrameSequence);
		}

	}
}
