/*
 * Makes a set of integer constants, plus one writable integer setting, from a Java class available
 * to managed code, each through a static method that forwards to the static Java method of the
 * same name over JNI. Every method follows one pattern. On its first call it looks up the Java
 * method's ID on the shared class handle class_ref by name and JNI signature. It stores that ID in
 * its own static id_ field and reuses it on every later call, so IntPtr.Zero in a field means the
 * lookup has not yet succeeded. The getters take no arguments and pass the Java int through
 * unchanged. The single setter packs its int argument into a one-element JValue array before
 * calling a void Java method.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition {

	public partial class Native : global::Java.Lang.Object {

		[global::Android.Runtime.Register ("SC_FOCUS_TRIGGER_NONE_get", "()I", "")]
		public static unsafe int SC_FOCUS_TRIGGER_NONE_get ()
		{
			// IntPtr.Zero marks an ID that has not been resolved yet, so the name-based lookup
			// runs only on the first successful call and later calls go straight to the
			// invocation. If the lookup throws, for example because the name is absent from the
			// Java class, the field stays at zero and the next call retries it.
			if (id_SC_FOCUS_TRIGGER_NONE_get == IntPtr.Zero)
				id_SC_FOCUS_TRIGGER_NONE_get = JNIEnv.GetStaticMethodID (class_ref, "SC_FOCUS_TRIGGER_NONE_get", "()I");
			try {
				// The int comes back exactly as the Java side reports it, with no mapping or
				// validation here. A Java exception thrown by the static method comes out of this
				// call as a managed exception, and the try/finally lets it propagate unchanged.
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_FOCUS_TRIGGER_NONE_get);
			} finally {
			}
		}

		/// <summary>
		/// This is the only name in the file that also has a matching _set method, so it is the one
		/// value here that managed code can write as well as read.
		/// </summary>
		[global::Android.Runtime.Register ("SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_get", "()I", "")]
		public static unsafe int SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_get ()
		{
			if (id_SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_get == IntPtr.Zero)
				id_SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_get = JNIEnv.GetStaticMethodID (class_ref, "SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_get);
			} finally {
			}
		}

		/// <summary>
		/// The signature (I)V means one int parameter and no result. The managed side does no range
		/// checking on p0 before passing it across.
		/// </summary>
		[global::Android.Runtime.Register ("SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_set", "(I)V", "")]
		public static unsafe void SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_set (int p0)
		{
			// The setter's ID field carries an _I suffix for its int parameter, which keeps it
			// apart from the getter's field of the same base name.
			if (id_SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_set_I == IntPtr.Zero)
				id_SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_set_I = JNIEnv.GetStaticMethodID (class_ref, "SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_set", "(I)V");
			try {
				// stackalloc puts the argument array on this method's stack, so it needs no
				// managed allocation or pinning and lasts exactly as long as the call below. Using
				// it is why the method is marked unsafe.
				JValue* __args = stackalloc JValue [1];
				// The array length and the order of its slots must match the (I)V signature.
				// Adding a parameter would need a larger array, another JValue, and a new
				// signature string in both the attribute and the lookup.
				__args [0] = new JValue (p0);
				// The void call gives the caller no result to check. A failure on the Java side
				// can only surface as an exception from this call.
				JNIEnv.CallStaticVoidMethod  (class_ref, id_SC_HIDDEN_PRESET_ENABLE_PRE4_6_SETTINGS_set_I, __args);
			} finally {
			}
		}

		/// <summary>
		/// The three SC_IMAGE_FORMAT getters that follow differ only in the Java name they resolve.
		/// Callers should compare against their results rather than against literal numbers,
		/// because the values are never fixed on this side.
		/// </summary>
		[global::Android.Runtime.Register ("SC_IMAGE_FORMAT_GRAY_get", "()I", "")]
		public static unsafe int SC_IMAGE_FORMAT_GRAY_get ()
		{
			// Each getter has its own cached ID, so the first call to each one pays for a lookup,
			// even after other getters in the class have already run.
			if (id_SC_IMAGE_FORMAT_GRAY_get == IntPtr.Zero)
				id_SC_IMAGE_FORMAT_GRAY_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_FORMAT_GRAY_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_FORMAT_GRAY_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_IMAGE_FORMAT_RGB_get", "()I", "")]
		public static unsafe int SC_IMAGE_FORMAT_RGB_get ()
		{
			// The cache check reads and writes a plain static field with no locking. Concurrent
			// first calls can each perform the lookup, and each stores the ID that its own lookup
			// returned.
			if (id_SC_IMAGE_FORMAT_RGB_get == IntPtr.Zero)
				id_SC_IMAGE_FORMAT_RGB_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_FORMAT_RGB_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_FORMAT_RGB_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_IMAGE_FORMAT_YUV_get", "()I", "")]
		public static unsafe int SC_IMAGE_FORMAT_YUV_get ()
		{
			if (id_SC_IMAGE_FORMAT_YUV_get == IntPtr.Zero)
				id_SC_IMAGE_FORMAT_YUV_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_FORMAT_YUV_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_FORMAT_YUV_get);
			} finally {
			}
		}

		/// <summary>
		/// The SC_IMAGE_LAYOUT getters, from here through the YUYV one, form a separate family from
		/// the SC_IMAGE_FORMAT getters above. Nothing in this code relates the two families, so a
		/// layout value should not be assumed to equal any format value.
		/// </summary>
		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_ARGB_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_ARGB_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_ARGB_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_ARGB_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_ARGB_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_ARGB_8U_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_GRAY_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_GRAY_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_GRAY_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_GRAY_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_GRAY_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_GRAY_8U_get);
			} finally {
			}
		}

		/// <summary>
		/// Like its neighbours, this getter returns an int that identifies the named layout on the
		/// Java side. Passing it on to other calls is up to the caller.
		/// </summary>
		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_I420_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_I420_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_I420_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_I420_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_I420_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_I420_8U_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_RGBA_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_RGBA_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_RGBA_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_RGBA_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_RGBA_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_RGBA_8U_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_RGB_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_RGB_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_RGB_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_RGB_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_RGB_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_RGB_8U_get);
			} finally {
			}
		}

		/// <summary>
		/// Code that tests for this case must compare against the result of this call rather than
		/// assume a value such as zero, because the number is defined only on the Java side.
		/// </summary>
		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_UNKNOWN_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_UNKNOWN_get ()
		{
			if (id_SC_IMAGE_LAYOUT_UNKNOWN_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_UNKNOWN_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_UNKNOWN_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_UNKNOWN_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_UYVY_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_UYVY_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_UYVY_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_UYVY_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_UYVY_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_UYVY_8U_get);
			} finally {
			}
		}

		/// <summary>
		/// YPCBCR here and YPCRCB below are distinct names with separate getters and separate
		/// cached IDs. Mixing them up would select the other layout without any error.
		/// </summary>
		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_YPCBCR_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_YPCBCR_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_YPCBCR_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_YPCBCR_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_YPCBCR_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_YPCBCR_8U_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_YPCRCB_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_YPCRCB_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_YPCRCB_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_YPCRCB_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_YPCRCB_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_YPCRCB_8U_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_IMAGE_LAYOUT_YUYV_8U_get", "()I", "")]
		public static unsafe int SC_IMAGE_LAYOUT_YUYV_8U_get ()
		{
			if (id_SC_IMAGE_LAYOUT_YUYV_8U_get == IntPtr.Zero)
				id_SC_IMAGE_LAYOUT_YUYV_8U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_IMAGE_LAYOUT_YUYV_8U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_IMAGE_LAYOUT_YUYV_8U_get);
			} finally {
			}
		}

		/// <summary>
		/// The SC_PLANE_CHANNEL getters cover the names A, B, G, R, U, V and Y and use the same
		/// lookup-and-call pattern. They appear in alphabetical order rather than grouped by colour
		/// model.
		/// </summary>
		[global::Android.Runtime.Register ("SC_PLANE_CHANNEL_A_get", "()I", "")]
		public static unsafe int SC_PLANE_CHANNEL_A_get ()
		{
			if (id_SC_PLANE_CHANNEL_A_get == IntPtr.Zero)
				id_SC_PLANE_CHANNEL_A_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PLANE_CHANNEL_A_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PLANE_CHANNEL_A_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_PLANE_CHANNEL_B_get", "()I", "")]
		public static unsafe int SC_PLANE_CHANNEL_B_get ()
		{
			if (id_SC_PLANE_CHANNEL_B_get == IntPtr.Zero)
				id_SC_PLANE_CHANNEL_B_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PLANE_CHANNEL_B_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PLANE_CHANNEL_B_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_PLANE_CHANNEL_G_get", "()I", "")]
		public static unsafe int SC_PLANE_CHANNEL_G_get ()
		{
			if (id_SC_PLANE_CHANNEL_G_get == IntPtr.Zero)
				id_SC_PLANE_CHANNEL_G_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PLANE_CHANNEL_G_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PLANE_CHANNEL_G_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_PLANE_CHANNEL_R_get", "()I", "")]
		public static unsafe int SC_PLANE_CHANNEL_R_get ()
		{
			if (id_SC_PLANE_CHANNEL_R_get == IntPtr.Zero)
				id_SC_PLANE_CHANNEL_R_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PLANE_CHANNEL_R_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PLANE_CHANNEL_R_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_PLANE_CHANNEL_U_get", "()I", "")]
		public static unsafe int SC_PLANE_CHANNEL_U_get ()
		{
			if (id_SC_PLANE_CHANNEL_U_get == IntPtr.Zero)
				id_SC_PLANE_CHANNEL_U_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PLANE_CHANNEL_U_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PLANE_CHANNEL_U_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_PLANE_CHANNEL_V_get", "()I", "")]
		public static unsafe int SC_PLANE_CHANNEL_V_get ()
		{
			if (id_SC_PLANE_CHANNEL_V_get == IntPtr.Zero)
				id_SC_PLANE_CHANNEL_V_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PLANE_CHANNEL_V_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PLANE_CHANNEL_V_get);
			} finally {
			}
		}

		/// <summary>
		/// Every getter call crosses into Java. A caller that needs a channel value repeatedly in a
		/// loop can read it once and keep the int.
		/// </summary>
		[global::Android.Runtime.Register ("SC_PLANE_CHANNEL_Y_get", "()I", "")]
		public static unsafe int SC_PLANE_CHANNEL_Y_get ()
		{
			if (id_SC_PLANE_CHANNEL_Y_get == IntPtr.Zero)
				id_SC_PLANE_CHANNEL_Y_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PLANE_CHANNEL_Y_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PLANE_CHANNEL_Y_get);
			} finally {
			}
		}

		/// <summary>
		/// The SC_PRESET getters return the Java-side number for each preset name. Whether presets
		/// can be combined is decided outside this code, since nothing here combines or checks
		/// them.
		/// </summary>
		[global::Android.Runtime.Register ("SC_PRESET_ENABLE_PRE4_6_SETTINGS_get", "()I", "")]
		public static unsafe int SC_PRESET_ENABLE_PRE4_6_SETTINGS_get ()
		{
			if (id_SC_PRESET_ENABLE_PRE4_6_SETTINGS_get == IntPtr.Zero)
				id_SC_PRESET_ENABLE_PRE4_6_SETTINGS_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PRESET_ENABLE_PRE4_6_SETTINGS_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PRESET_ENABLE_PRE4_6_SETTINGS_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_PRESET_ENABLE_RETAIL_SYMBOLOGIES_get", "()I", "")]
		public static unsafe int SC_PRESET_ENABLE_RETAIL_SYMBOLOGIES_get ()
		{
			if (id_SC_PRESET_ENABLE_RETAIL_SYMBOLOGIES_get == IntPtr.Zero)
				id_SC_PRESET_ENABLE_RETAIL_SYMBOLOGIES_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PRESET_ENABLE_RETAIL_SYMBOLOGIES_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PRESET_ENABLE_RETAIL_SYMBOLOGIES_get);
			} finally {
			}
		}

		/// <summary>
		/// Each preset value is resolved separately, so fetching one does not populate the cached
		/// IDs of the others.
		/// </summary>
		[global::Android.Runtime.Register ("SC_PRESET_ENABLE_SINGLE_FRAME_MODE_get", "()I", "")]
		public static unsafe int SC_PRESET_ENABLE_SINGLE_FRAME_MODE_get ()
		{
			if (id_SC_PRESET_ENABLE_SINGLE_FRAME_MODE_get == IntPtr.Zero)
				id_SC_PRESET_ENABLE_SINGLE_FRAME_MODE_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PRESET_ENABLE_SINGLE_FRAME_MODE_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PRESET_ENABLE_SINGLE_FRAME_MODE_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_PRESET_ENABLE_SSCC_DECODING_get", "()I", "")]
		public static unsafe int SC_PRESET_ENABLE_SSCC_DECODING_get ()
		{
			if (id_SC_PRESET_ENABLE_SSCC_DECODING_get == IntPtr.Zero)
				id_SC_PRESET_ENABLE_SSCC_DECODING_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PRESET_ENABLE_SSCC_DECODING_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PRESET_ENABLE_SSCC_DECODING_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_PRESET_ENABLE_VIN_DECODING_get", "()I", "")]
		public static unsafe int SC_PRESET_ENABLE_VIN_DECODING_get ()
		{
			if (id_SC_PRESET_ENABLE_VIN_DECODING_get == IntPtr.Zero)
				id_SC_PRESET_ENABLE_VIN_DECODING_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PRESET_ENABLE_VIN_DECODING_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PRESET_ENABLE_VIN_DECODING_get);
			} finally {
			}
		}

		/// <summary>
		/// A check for no preset should compare against this call's result rather than a literal,
		/// because the number comes from the Java side.
		/// </summary>
		[global::Android.Runtime.Register ("SC_PRESET_NONE_get", "()I", "")]
		public static unsafe int SC_PRESET_NONE_get ()
		{
			if (id_SC_PRESET_NONE_get == IntPtr.Zero)
				id_SC_PRESET_NONE_get = JNIEnv.GetStaticMethodID (class_ref, "SC_PRESET_NONE_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_PRESET_NONE_get);
			} finally {
			}
		}

		/// <summary>
		/// The SC_RECOGNITION_CONTEXT_STATUS getters fill the rest of the file, and each returns
		/// one status code. To classify a status received elsewhere, compare it with these results.
		/// Each comparison source costs a JNI call, so callers that test many codes can read them
		/// once and keep them.
		/// </summary>
		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_DEVICE_ACTIVATION_FAILED_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_DEVICE_ACTIVATION_FAILED_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_DEVICE_ACTIVATION_FAILED_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_DEVICE_ACTIVATION_FAILED_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_DEVICE_ACTIVATION_FAILED_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_DEVICE_ACTIVATION_FAILED_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_FRAME_SEQUENCE_NOT_STARTED_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_FRAME_SEQUENCE_NOT_STARTED_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_FRAME_SEQUENCE_NOT_STARTED_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_FRAME_SEQUENCE_NOT_STARTED_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_FRAME_SEQUENCE_NOT_STARTED_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_FRAME_SEQUENCE_NOT_STARTED_get);
			} finally {
			}
		}

		/// <summary>
		/// This status has its own name, separate from the device and platform statuses below.
		/// Handling it requires its own comparison.
		/// </summary>
		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_INCONSISTENT_IMAGE_DATA_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_INCONSISTENT_IMAGE_DATA_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_INCONSISTENT_IMAGE_DATA_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_INCONSISTENT_IMAGE_DATA_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_INCONSISTENT_IMAGE_DATA_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_INCONSISTENT_IMAGE_DATA_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_INTERNAL_ERROR_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_INTERNAL_ERROR_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_INTERNAL_ERROR_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_INTERNAL_ERROR_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_INTERNAL_ERROR_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_INTERNAL_ERROR_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_INVALID_APP_ID_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_INVALID_APP_ID_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_APP_ID_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_APP_ID_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_INVALID_APP_ID_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_APP_ID_get);
			} finally {
			}
		}

		/// <summary>
		/// The device, platform and SDK-version statuses that follow are three distinct names with
		/// separate getters. A handler that groups them must fetch and compare each one.
		/// </summary>
		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_INVALID_DEVICE_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_INVALID_DEVICE_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_DEVICE_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_DEVICE_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_INVALID_DEVICE_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_DEVICE_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_INVALID_PLATFORM_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_INVALID_PLATFORM_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_PLATFORM_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_PLATFORM_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_INVALID_PLATFORM_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_PLATFORM_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_INVALID_SDK_VERSION_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_INVALID_SDK_VERSION_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_SDK_VERSION_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_SDK_VERSION_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_INVALID_SDK_VERSION_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_INVALID_SDK_VERSION_get);
			} finally {
			}
		}

		/// <summary>
		/// License file expiry and license key expiry are reported under different names, each with
		/// its own getter and cached ID. Code handling expiry must check both.
		/// </summary>
		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_EXPIRED_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_EXPIRED_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_EXPIRED_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_EXPIRED_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_EXPIRED_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_EXPIRED_get);
			} finally {
			}
		}

		/// <summary>
		/// The file I/O status is distinct from the expiry status above, so an I/O problem with the
		/// license file is reported under this value rather than that one.
		/// </summary>
		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_IO_ERROR_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_IO_ERROR_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_IO_ERROR_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_IO_ERROR_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_IO_ERROR_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_FILE_IO_ERROR_get);
			} finally {
			}
		}

		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_EXPIRED_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_EXPIRED_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_EXPIRED_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_EXPIRED_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_EXPIRED_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_EXPIRED_get);
			} finally {
			}
		}

		/// <summary>
		/// This is the last status getter. A new constant added after it needs the same three
		/// parts: a Register attribute with name and signature, an id_ field tested against
		/// IntPtr.Zero, and a call on class_ref using that cached ID.
		/// </summary>
		[global::Android.Runtime.Register ("SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_INVALID_get", "()I", "")]
		public static unsafe int SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_INVALID_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_INVALID_get == IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_INVALID_get = JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_INVALID_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_INVALID_get);
			} finally {
			}
		}
	}
}
