/*
 * Wraps an existing Java overlay object so .NET code can drive it through JNI. Each override first
 * looks up its Java method on first use and caches the method ID in a static field. It then puts
 * its .NET arguments into a stack array of JValue and calls the method on the wrapped Handle.
 * Strings are copied into Java local references that are deleted after the call, and Java-backed
 * arguments are kept reachable with GC.KeepAlive until the call returns. Apart from the one
 * permission-text getter, every overridden method is a void setter, and the class keeps no state
 * of its own besides the cached method IDs.
 */
using System;

using Android.Runtime;
using Android.Graphics;
using Java.Lang;

namespace Com.Evsanix.Barcodepicker.Internal
{
	/// <summary>
	/// The attribute maps this class to the named Java type, and DoNotGenerateAcw stops a Java
	/// wrapper class from being emitted for it, so that Java type must already exist; the only
	/// constructor takes an existing handle, so instances wrap objects created elsewhere.
	/// </summary>
	[Register ("com/evsanix/barcodepicker/internal/ScanOverlayInternal", DoNotGenerateAcw = true)]
	internal class ScanOverlayInternalInvoker : ScanOverlayInternal
	{
		static IntPtr id_getMissingCameraPermissionInfoText;
		static IntPtr id_setAutoFocusOnTapEnabled_Z;
		static IntPtr id_setPinchToZoomEnabled_Z;
		static IntPtr id_setPreviewMargins_II;
		static IntPtr id_setScanningActive_Z;
		static IntPtr id_setViewfinderCenter_Landroid_graphics_PointF_;
		static IntPtr id_setBeepEnabled_Z;
		static IntPtr id_setCameraSwitchBackContentDescription_Ljava_lang_String_;
		static IntPtr id_setCameraSwitchButtonMarginsAndSize_IIII;
		static IntPtr id_setCameraSwitchFrontContentDescription_Ljava_lang_String_;
		static IntPtr id_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		static IntPtr id_setCameraSwitchVisibility_I;
		static IntPtr id_setGuiStyle_I;
		static IntPtr id_setMatrixScanHighlightingColor_II;
		static IntPtr id_setMissingCameraPermissionInfoText_Ljava_lang_String_;
		static IntPtr id_setProperty_Ljava_lang_String_Ljava_lang_Object_;
		static IntPtr id_setScanSoundResource_I;
		static IntPtr id_setTextRecognitionSwitchVisible_Z;
		static IntPtr id_setTorchButtonMarginsAndSize_IIII;
		static IntPtr id_setTorchEnabled_Z;
		static IntPtr id_setTorchOffContentDescription_Ljava_lang_String_;
		static IntPtr id_setTorchOffImage_Landroid_graphics_Bitmap_;
		static IntPtr id_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		static IntPtr id_setTorchOnContentDescription_Ljava_lang_String_;
		static IntPtr id_setTorchOnImage_Landroid_graphics_Bitmap_;
		static IntPtr id_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_;
		static IntPtr id_setVibrateEnabled_Z;
		static IntPtr id_setViewfinderColor_FFF;
		static IntPtr id_setViewfinderDecodedColor_FFF;
		static IntPtr id_setViewfinderDimension_FFFF;
		static IntPtr id_setViewfinderLandscapeDimension_FF;
		static IntPtr id_setViewfinderPortraitDimension_FF;

		/// <summary>
		/// The handle is an existing JNI reference, and transfer tells the base class how to treat
		/// it, for example whether to take over a local reference or leave ownership with the
		/// caller.
		/// </summary>
		public ScanOverlayInternalInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Reports the invoker type itself to the Java.Lang.Object base machinery, which compares
		/// it against the runtime type when deciding how calls are dispatched.
		/// </summary>
		protected override System.Type ThresholdType {
			get { return typeof (ScanOverlayInternalInvoker); }
		}

		public override string MissingCameraPermissionInfoText 
		{
			[Register ("getMissingCameraPermissionInfoText", "()Ljava/lang/String;", "GetGetMissingCameraPermissionInfoTextHandler")]
			get {
				// The name and signature string must match the Java declaration exactly, otherwise
				// no method is found; once found, the ID is reused on every later read.
				if (id_getMissingCameraPermissionInfoText == IntPtr.Zero)
					id_getMissingCameraPermissionInfoText = JNIEnv.GetMethodID (class_ref, "getMissingCameraPermissionInfoText", "()Ljava/lang/String;");
				// CallObjectMethod returns a JNI local reference to a Java string, not a .NET
				// string.
				IntPtr result = JNIEnv.CallObjectMethod (Handle, id_getMissingCameraPermissionInfoText);
				// TransferLocalRef lets GetString copy the characters into a .NET string and
				// release the local reference, so reading this property repeatedly does not fill
				// up the local reference table.
				return JNIEnv.GetString (result, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The boolean setters share one shape: lazy ID lookup, one JValue holding the flag, then a
		/// void call; the value lives only on the Java object, so nothing here can read it back.
		/// </summary>
		[Register ("setAutoFocusOnTapEnabled", "(Z)V", "GetSetAutoFocusOnTapEnabled_ZHandler")]
		public override unsafe void SetAutoFocusOnTapEnabled (bool p0)
		{
			if (id_setAutoFocusOnTapEnabled_Z == IntPtr.Zero)
				id_setAutoFocusOnTapEnabled_Z = JNIEnv.GetMethodID (class_ref, "setAutoFocusOnTapEnabled", "(Z)V");
			// stackalloc keeps the argument array off the managed heap; its length must equal the
			// parameter count of the JNI signature, here one for (Z)V.
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setAutoFocusOnTapEnabled_Z, args);
		}

		[Register ("setPinchToZoomEnabled", "(Z)V", "GetSetPinchToZoomEnabled_ZHandler")]
		public override unsafe void SetPinchToZoomEnabled (bool p0)
		{
			if (id_setPinchToZoomEnabled_Z == IntPtr.Zero)
				id_setPinchToZoomEnabled_Z = JNIEnv.GetMethodID (class_ref, "setPinchToZoomEnabled", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setPinchToZoomEnabled_Z, args);
		}

		[Register ("setPreviewMargins", "(II)V", "GetSetPreviewMargins_IIHandler")]
		public override unsafe void SetPreviewMargins (int p0, int p1)
		{
			if (id_setPreviewMargins_II == IntPtr.Zero)
				id_setPreviewMargins_II = JNIEnv.GetMethodID (class_ref, "setPreviewMargins", "(II)V");
			// Arguments are placed in signature order, so args[0] is the first int of (II)V and
			// args[1] the second; swapping the assignments swaps what the Java method receives.
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_setPreviewMargins_II, args);
		}

		[Register ("setScanningActive", "(Z)V", "GetSetScanningActive_ZHandler")]
		public override unsafe void SetScanningActive (bool p0)
		{
			if (id_setScanningActive_Z == IntPtr.Zero)
				id_setScanningActive_Z = JNIEnv.GetMethodID (class_ref, "setScanningActive", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setScanningActive_Z, args);
		}

		/// <summary>
		/// PointF is a Java-backed object, so the JValue carries only its handle, not the
		/// coordinates themselves.
		/// </summary>
		[Register ("setViewfinderCenter", "(Landroid/graphics/PointF;)V", "GetSetViewfinderCenter_Landroid_graphics_PointF_Handler")]
		public override unsafe void SetViewfinderCenter (PointF p0)
		{
			if (id_setViewfinderCenter_Landroid_graphics_PointF_ == IntPtr.Zero)
				id_setViewfinderCenter_Landroid_graphics_PointF_ = JNIEnv.GetMethodID (class_ref, "setViewfinderCenter", "(Landroid/graphics/PointF;)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setViewfinderCenter_Landroid_graphics_PointF_, args);
			// The JValue holds just a raw handle that the garbage collector does not track;
			// KeepAlive keeps p0's wrapper reachable until after the Java call so its reference
			// cannot be released mid-call.
			GC.KeepAlive (p0);
		}

		[Register ("setBeepEnabled", "(Z)V", "GetSetBeepEnabled_ZHandler")]
		public override unsafe void SetBeepEnabled (bool p0)
		{
			if (id_setBeepEnabled_Z == IntPtr.Zero)
				id_setBeepEnabled_Z = JNIEnv.GetMethodID (class_ref, "setBeepEnabled", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setBeepEnabled_Z, args);
		}

		[Register ("setCameraSwitchBackContentDescription", "(Ljava/lang/String;)V", "GetSetCameraSwitchBackContentDescription_Ljava_lang_String_Handler")]
		public override unsafe void SetCameraSwitchBackContentDescription (string p0)
		{
			if (id_setCameraSwitchBackContentDescription_Ljava_lang_String_ == IntPtr.Zero)
				id_setCameraSwitchBackContentDescription_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setCameraSwitchBackContentDescription", "(Ljava/lang/String;)V");
			// NewString copies the .NET string into a new Java string and returns a local
			// reference that this method owns and must delete.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// try/finally deletes the local reference even when the Java call throws, since each
			// undeleted local reference keeps a slot in the thread's limited local reference
			// table.
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (Handle, id_setCameraSwitchBackContentDescription_Ljava_lang_String_, args);
			} finally {
				// Deletion waits until the call has returned, because the Java method reads the
				// string during the call; deleting earlier would pass it a dead reference.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("setCameraSwitchButtonMarginsAndSize", "(IIII)V", "GetSetCameraSwitchButtonMarginsAndSize_IIIIHandler")]
		public override unsafe void SetCameraSwitchButtonMarginsAndSize (int p0, int p1, int p2, int p3)
		{
			if (id_setCameraSwitchButtonMarginsAndSize_IIII == IntPtr.Zero)
				id_setCameraSwitchButtonMarginsAndSize_IIII = JNIEnv.GetMethodID (class_ref, "setCameraSwitchButtonMarginsAndSize", "(IIII)V");
			// Four ints fill (IIII)V in the order given; the parameter names do not say which are
			// margins and which are size, so callers must follow the Java method's parameter
			// order.
			JValue* args = stackalloc JValue [4];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			args [2] = new JValue (p2);
			args [3] = new JValue (p3);
			JNIEnv.CallVoidMethod (Handle, id_setCameraSwitchButtonMarginsAndSize_IIII, args);
		}

		[Register ("setCameraSwitchFrontContentDescription", "(Ljava/lang/String;)V", "GetSetCameraSwitchFrontContentDescription_Ljava_lang_String_Handler")]
		public override unsafe void SetCameraSwitchFrontContentDescription (string p0)
		{
			if (id_setCameraSwitchFrontContentDescription_Ljava_lang_String_ == IntPtr.Zero)
				id_setCameraSwitchFrontContentDescription_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setCameraSwitchFrontContentDescription", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (Handle, id_setCameraSwitchFrontContentDescription_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("setCameraSwitchImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V", "GetSetCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetCameraSwitchImage (Bitmap p0, Bitmap p1)
		{
			if (id_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setCameraSwitchImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_setCameraSwitchImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_, args);
			// One KeepAlive per Java-backed argument, because either wrapper could otherwise
			// become unreachable once only its handle remains in args.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		/// <summary>
		/// The int is forwarded unchanged; which values are accepted is decided by the Java method,
		/// not checked here.
		/// </summary>
		[Register ("setCameraSwitchVisibility", "(I)V", "GetSetCameraSwitchVisibility_IHandler")]
		public override unsafe void SetCameraSwitchVisibility (int p0)
		{
			if (id_setCameraSwitchVisibility_I == IntPtr.Zero)
				id_setCameraSwitchVisibility_I = JNIEnv.GetMethodID (class_ref, "setCameraSwitchVisibility", "(I)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setCameraSwitchVisibility_I, args);
		}

		[Register ("setGuiStyle", "(I)V", "GetSetGuiStyle_IHandler")]
		public override unsafe void SetGuiStyle (int p0)
		{
			if (id_setGuiStyle_I == IntPtr.Zero)
				id_setGuiStyle_I = JNIEnv.GetMethodID (class_ref, "setGuiStyle", "(I)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setGuiStyle_I, args);
		}

		[Register ("setMatrixScanHighlightingColor", "(II)V", "GetSetMatrixScanHighlightingColor_IIHandler")]
		public override unsafe void SetMatrixScanHighlightingColor (int p0, int p1)
		{
			if (id_setMatrixScanHighlightingColor_II == IntPtr.Zero)
				id_setMatrixScanHighlightingColor_II = JNIEnv.GetMethodID (class_ref, "setMatrixScanHighlightingColor", "(II)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_setMatrixScanHighlightingColor_II, args);
		}

		[Register ("setMissingCameraPermissionInfoText", "(Ljava/lang/String;)V", "GetSetMissingCameraPermissionInfoText_Ljava_lang_String_Handler")]
		public override unsafe void SetMissingCameraPermissionInfoText (string p0)
		{
			if (id_setMissingCameraPermissionInfoText_Ljava_lang_String_ == IntPtr.Zero)
				id_setMissingCameraPermissionInfoText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setMissingCameraPermissionInfoText", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (Handle, id_setMissingCameraPermissionInfoText_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Mixes both argument patterns: the key string becomes a local reference deleted
		/// afterwards, while the value is a Java object passed by handle.
		/// </summary>
		[Register ("setProperty", "(Ljava/lang/String;Ljava/lang/Object;)V", "GetSetProperty_Ljava_lang_String_Ljava_lang_Object_Handler")]
		public override unsafe void SetProperty (string p0, Java.Lang.Object p1)
		{
			if (id_setProperty_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
				id_setProperty_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "setProperty", "(Ljava/lang/String;Ljava/lang/Object;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (native_p0);
				args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod (Handle, id_setProperty_Ljava_lang_String_Ljava_lang_Object_, args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Placing KeepAlive inside finally keeps p1 reachable through the call on both the
				// normal and the exception path.
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// The resource int is passed through as-is with no lookup or validation on the .NET side.
		/// </summary>
		[Register ("setScanSoundResource", "(I)V", "GetSetScanSoundResource_IHandler")]
		public override unsafe void SetScanSoundResource (int p0)
		{
			if (id_setScanSoundResource_I == IntPtr.Zero)
				id_setScanSoundResource_I = JNIEnv.GetMethodID (class_ref, "setScanSoundResource", "(I)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setScanSoundResource_I, args);
		}

		[Register ("setTextRecognitionSwitchVisible", "(Z)V", "GetSetTextRecognitionSwitchVisible_ZHandler")]
		public override unsafe void SetTextRecognitionSwitchVisible (bool p0)
		{
			if (id_setTextRecognitionSwitchVisible_Z == IntPtr.Zero)
				id_setTextRecognitionSwitchVisible_Z = JNIEnv.GetMethodID (class_ref, "setTextRecognitionSwitchVisible", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setTextRecognitionSwitchVisible_Z, args);
		}

		[Register ("setTorchButtonMarginsAndSize", "(IIII)V", "GetSetTorchButtonMarginsAndSize_IIIIHandler")]
		public override unsafe void SetTorchButtonMarginsAndSize (int p0, int p1, int p2, int p3)
		{
			if (id_setTorchButtonMarginsAndSize_IIII == IntPtr.Zero)
				id_setTorchButtonMarginsAndSize_IIII = JNIEnv.GetMethodID (class_ref, "setTorchButtonMarginsAndSize", "(IIII)V");
			JValue* args = stackalloc JValue [4];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			args [2] = new JValue (p2);
			args [3] = new JValue (p3);
			JNIEnv.CallVoidMethod (Handle, id_setTorchButtonMarginsAndSize_IIII, args);
		}

		[Register ("setTorchEnabled", "(Z)V", "GetSetTorchEnabled_ZHandler")]
		public override unsafe void SetTorchEnabled (bool p0)
		{
			if (id_setTorchEnabled_Z == IntPtr.Zero)
				id_setTorchEnabled_Z = JNIEnv.GetMethodID (class_ref, "setTorchEnabled", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setTorchEnabled_Z, args);
		}

		[Register ("setTorchOffContentDescription", "(Ljava/lang/String;)V", "GetSetTorchOffContentDescription_Ljava_lang_String_Handler")]
		public override unsafe void SetTorchOffContentDescription (string p0)
		{
			if (id_setTorchOffContentDescription_Ljava_lang_String_ == IntPtr.Zero)
				id_setTorchOffContentDescription_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setTorchOffContentDescription", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (Handle, id_setTorchOffContentDescription_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Single-bitmap overload with its own cached ID; JNI tells it apart from the two-bitmap
		/// form below by signature, not by name.
		/// </summary>
		[Register ("setTorchOffImage", "(Landroid/graphics/Bitmap;)V", "GetSetTorchOffImage_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetTorchOffImage (Bitmap p0)
		{
			if (id_setTorchOffImage_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setTorchOffImage_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setTorchOffImage", "(Landroid/graphics/Bitmap;)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setTorchOffImage_Landroid_graphics_Bitmap_, args);
			GC.KeepAlive (p0);
		}

		/// <summary>
		/// Must use the ID looked up with the two-Bitmap signature; using the one-bitmap ID with
		/// this two-element array would call the other overload with a mismatched argument list.
		/// </summary>
		[Register ("setTorchOffImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V", "GetSetTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetTorchOffImage (Bitmap p0, Bitmap p1)
		{
			if (id_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setTorchOffImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_setTorchOffImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_, args);
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		[Register ("setTorchOnContentDescription", "(Ljava/lang/String;)V", "GetSetTorchOnContentDescription_Ljava_lang_String_Handler")]
		public override unsafe void SetTorchOnContentDescription (string p0)
		{
			if (id_setTorchOnContentDescription_Ljava_lang_String_ == IntPtr.Zero)
				id_setTorchOnContentDescription_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setTorchOnContentDescription", "(Ljava/lang/String;)V");
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (Handle, id_setTorchOnContentDescription_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Same single-bitmap pattern as SetTorchOffImage, with a separate cached ID for the
		/// setTorchOnImage signature.
		/// </summary>
		[Register ("setTorchOnImage", "(Landroid/graphics/Bitmap;)V", "GetSetTorchOnImage_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetTorchOnImage (Bitmap p0)
		{
			if (id_setTorchOnImage_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setTorchOnImage_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setTorchOnImage", "(Landroid/graphics/Bitmap;)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setTorchOnImage_Landroid_graphics_Bitmap_, args);
			GC.KeepAlive (p0);
		}

		[Register ("setTorchOnImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V", "GetSetTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_Handler")]
		public override unsafe void SetTorchOnImage (Bitmap p0, Bitmap p1)
		{
			if (id_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ == IntPtr.Zero)
				id_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_ = JNIEnv.GetMethodID (class_ref, "setTorchOnImage", "(Landroid/graphics/Bitmap;Landroid/graphics/Bitmap;)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_setTorchOnImage_Landroid_graphics_Bitmap_Landroid_graphics_Bitmap_, args);
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		[Register ("setVibrateEnabled", "(Z)V", "GetSetVibrateEnabled_ZHandler")]
		public override unsafe void SetVibrateEnabled (bool p0)
		{
			if (id_setVibrateEnabled_Z == IntPtr.Zero)
				id_setVibrateEnabled_Z = JNIEnv.GetMethodID (class_ref, "setVibrateEnabled", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setVibrateEnabled_Z, args);
		}

		/// <summary>
		/// Three floats fill args[0] to args[2] in the order of (FFF)V; they are passed as-is with
		/// no range check or conversion here.
		/// </summary>
		[Register ("setViewfinderColor", "(FFF)V", "GetSetViewfinderColor_FFFHandler")]
		public override unsafe void SetViewfinderColor (float p0, float p1, float p2)
		{
			if (id_setViewfinderColor_FFF == IntPtr.Zero)
				id_setViewfinderColor_FFF = JNIEnv.GetMethodID (class_ref, "setViewfinderColor", "(FFF)V");
			JValue* args = stackalloc JValue [3];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (Handle, id_setViewfinderColor_FFF, args);
		}

		[Register ("setViewfinderDecodedColor", "(FFF)V", "GetSetViewfinderDecodedColor_FFFHandler")]
		public override unsafe void SetViewfinderDecodedColor (float p0, float p1, float p2)
		{
			if (id_setViewfinderDecodedColor_FFF == IntPtr.Zero)
				id_setViewfinderDecodedColor_FFF = JNIEnv.GetMethodID (class_ref, "setViewfinderDecodedColor", "(FFF)V");
			JValue* args = stackalloc JValue [3];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (Handle, id_setViewfinderDecodedColor_FFF, args);
		}

		/// <summary>
		/// Four floats are forwarded in (FFFF)V order; no validation happens in .NET, so any value,
		/// NaN included, reaches the Java method unchanged.
		/// </summary>
		[Register ("setViewfinderDimension", "(FFFF)V", "GetSetViewfinderDimension_FFFFHandler")]
		public override unsafe void SetViewfinderDimension (float p0, float p1, float p2, float p3)
		{
			if (id_setViewfinderDimension_FFFF == IntPtr.Zero)
				id_setViewfinderDimension_FFFF = JNIEnv.GetMethodID (class_ref, "setViewfinderDimension", "(FFFF)V");
			JValue* args = stackalloc JValue [4];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			args [2] = new JValue (p2);
			args [3] = new JValue (p3);
			JNIEnv.CallVoidMethod (Handle, id_setViewfinderDimension_FFFF, args);
		}

		/// <summary>
		/// Calls only setViewfinderLandscapeDimension; the portrait pair is sent by the separate
		/// method below, each with its own cached ID.
		/// </summary>
		[Register ("setViewfinderLandscapeDimension", "(FF)V", "GetSetViewfinderLandscapeDimension_FFHandler")]
		public override unsafe void SetViewfinderLandscapeDimension (float p0, float p1)
		{
			if (id_setViewfinderLandscapeDimension_FF == IntPtr.Zero)
				id_setViewfinderLandscapeDimension_FF = JNIEnv.GetMethodID (class_ref, "setViewfinderLandscapeDimension", "(FF)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_setViewfinderLandscapeDimension_FF, args);
		}

		[Register ("setViewfinderPortraitDimension", "(FF)V", "GetSetViewfinderPortraitDimension_FFHandler")]
		public override unsafe void SetViewfinderPortraitDimension (float p0, float p1)
		{
			// Like every lookup in this class, it runs only while the cached field is still
			// IntPtr.Zero, and later calls reuse the stored ID.
			if (id_setViewfinderPortraitDimension_FF == IntPtr.Zero)
				id_setViewfinderPortraitDimension_FF = JNIEnv.GetMethodID (class_ref, "setViewfinderPortraitDimension", "(FF)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_setViewfinderPortraitDimension_FF, args);
		}
	}
}
