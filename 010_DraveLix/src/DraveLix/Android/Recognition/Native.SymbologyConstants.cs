/*
 * Exposes integer constants defined on the Java side to managed code through JNI static calls:
 * recognition-context status codes, SDK feature values, symbology identifiers, a tracked-object
 * type and a false value. Every accessor follows the same two steps. On first use it resolves a
 * static Java method with signature "()I" on class_ref and stores the resulting method ID in its
 * own static field. It then invokes that method and returns the int it produces. The cached IDs
 * are the only state the accessors keep, and class_ref is shared by all of them, so it must refer
 * to the loaded Java class before any accessor runs; no accessor depends on another, so they can
 * be called in any order.
 */
namespace DraveLix.Android.Recognition {
	public partial class Native : Java.Lang.Object {
		/// <summary>
		/// The Register attribute ties this managed method to the Java method of the same name with
		/// JNI signature "()I", meaning no arguments and an int result; the empty third argument
		/// names no connector method.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_MISSING_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_MISSING_get ()
		{
			// IntPtr.Zero marks the ID as not yet resolved, so the lookup by name and signature
			// runs only on the first call and later calls reuse the stored ID. If
			// GetStaticMethodID throws because the Java method cannot be found, the assignment
			// never happens, the field stays zero, and the next call tries the lookup again.
			if (id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_MISSING_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_MISSING_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_MISSING_get", "()I");
			// Only the method ID is cached, not the returned value. Every call crosses into Java,
			// so reading this in a loop pays one JNI transition per iteration and returns whatever
			// the Java method yields at that moment.
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_KEY_MISSING_get);
		}

		/// <summary>
		/// Same lookup-then-call pattern. The name string passed to GetStaticMethodID must match
		/// the Register attribute and the Java declaration exactly, numeric suffix included. A
		/// mismatch still compiles and only fails when the lookup runs.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_400_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_400_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_400_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_400_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_400_get", "()I");
			// The int is passed through exactly as Java returns it, with no managed enum or range
			// check in between. Code testing for this status should compare against this
			// accessor's result rather than a literal copied from elsewhere.
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_400_get);
		}

		/// <summary>
		/// Differs from the accessor above only in the Java name it resolves and the static field
		/// holding its ID. Adding a new constant by copying an accessor means changing every
		/// occurrence of the name (attribute, method, field check, lookup string, call) and
		/// declaring a matching field.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_403_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_403_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_403_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_403_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_403_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_403_get);
		}

		/// <summary>
		/// Resolves the status constant without a numeric suffix. Its value is fetched
		/// independently of the two suffixed variants above, and nothing here relates the three to
		/// each other.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_get ()
		{
			// Each accessor checks and writes only its own field, so resolving one constant never
			// resolves or invalidates another.
			if (id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_LICENSE_VALIDATION_FAILED_get);
		}

		/// <summary>
		/// Read like every other status: one cached ID lookup on first use, then a fresh static
		/// call on each invocation.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_NO_NETWORK_CONNECTION_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_NO_NETWORK_CONNECTION_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_NO_NETWORK_CONNECTION_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_NO_NETWORK_CONNECTION_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_NO_NETWORK_CONNECTION_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_NO_NETWORK_CONNECTION_get);
		}

		/// <summary>
		/// The success value also comes from Java rather than being fixed in C#. A success check
		/// that assumes zero or any other literal would disagree with this accessor whenever the
		/// Java constant holds something else.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_SUCCESS_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_SUCCESS_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_SUCCESS_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_SUCCESS_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_SUCCESS_get", "()I");
			// The return type is a plain int and is not mapped to bool or an enum, so callers
			// decide how to compare statuses.
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_SUCCESS_get);
		}

		/// <summary>
		/// The unknown status is just another constant read from Java. Nothing in this class maps
		/// unrecognized codes onto it.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_UNKNOWN_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_UNKNOWN_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_UNKNOWN_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_UNKNOWN_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_UNKNOWN_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_UNKNOWN_get);
		}

		/// <summary>
		/// The BEGIN and END accessors are two independent lookups. Nothing here checks that one is
		/// below the other or produces any value between them.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_BEGIN_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_BEGIN_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_BEGIN_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_BEGIN_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_BEGIN_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_BEGIN_get);
		}

		/// <summary>
		/// Resolved separately from the BEGIN accessor; calling one never caches the ID of the
		/// other.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_END_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_END_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_END_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_END_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_END_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_UNLICENSED_FEATURE_END_get);
		}

		/// <summary>
		/// Last of the recognition-context status accessors; the same class_ref and "()I" signature
		/// are used for the feature and symbology groups that follow.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_RECOGNITION_CONTEXT_STATUS_UNSUPPORTED_IMAGE_DATA_get", "()I", "")]
		public static int SC_RECOGNITION_CONTEXT_STATUS_UNSUPPORTED_IMAGE_DATA_get ()
		{
			if (id_SC_RECOGNITION_CONTEXT_STATUS_UNSUPPORTED_IMAGE_DATA_get == System.IntPtr.Zero)
				id_SC_RECOGNITION_CONTEXT_STATUS_UNSUPPORTED_IMAGE_DATA_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_RECOGNITION_CONTEXT_STATUS_UNSUPPORTED_IMAGE_DATA_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_RECOGNITION_CONTEXT_STATUS_UNSUPPORTED_IMAGE_DATA_get);
		}

		/// <summary>
		/// Start of the SDK feature accessors. They live on the same Java class as the status codes
		/// and differ from them only by method name, so nothing in the type system stops a feature
		/// value from being compared with a status value.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SDK_FEATURE_CASE_get", "()I", "")]
		public static int SC_SDK_FEATURE_CASE_get ()
		{
			if (id_SC_SDK_FEATURE_CASE_get == System.IntPtr.Zero)
				id_SC_SDK_FEATURE_CASE_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SDK_FEATURE_CASE_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SDK_FEATURE_CASE_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SDK_FEATURE_HIDE_LOGO_get", "()I", "")]
		public static int SC_SDK_FEATURE_HIDE_LOGO_get ()
		{
			if (id_SC_SDK_FEATURE_HIDE_LOGO_get == System.IntPtr.Zero)
				id_SC_SDK_FEATURE_HIDE_LOGO_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SDK_FEATURE_HIDE_LOGO_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SDK_FEATURE_HIDE_LOGO_get);
		}

		/// <summary>
		/// Each feature accessor returns one int constant. Any combining of features, for example
		/// as flags, would happen in the caller, since these methods only read values.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SDK_FEATURE_OCR_get", "()I", "")]
		public static int SC_SDK_FEATURE_OCR_get ()
		{
			if (id_SC_SDK_FEATURE_OCR_get == System.IntPtr.Zero)
				id_SC_SDK_FEATURE_OCR_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SDK_FEATURE_OCR_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SDK_FEATURE_OCR_get);
		}

		/// <summary>
		/// Same pattern; the ID for this name is cached after the first successful lookup.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SDK_FEATURE_ONLINE_VERIFICATION_get", "()I", "")]
		public static int SC_SDK_FEATURE_ONLINE_VERIFICATION_get ()
		{
			if (id_SC_SDK_FEATURE_ONLINE_VERIFICATION_get == System.IntPtr.Zero)
				id_SC_SDK_FEATURE_ONLINE_VERIFICATION_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SDK_FEATURE_ONLINE_VERIFICATION_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SDK_FEATURE_ONLINE_VERIFICATION_get);
		}

		/// <summary>
		/// Start of the symbology identifier accessors. Each returns the Java-side integer for one
		/// symbology, so managed code that stores or compares symbologies should use these values
		/// rather than its own numbering.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_AZTEC_get", "()I", "")]
		public static int SC_SYMBOLOGY_AZTEC_get ()
		{
			if (id_SC_SYMBOLOGY_AZTEC_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_AZTEC_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_AZTEC_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_AZTEC_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_CODABAR_get", "()I", "")]
		public static int SC_SYMBOLOGY_CODABAR_get ()
		{
			if (id_SC_SYMBOLOGY_CODABAR_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_CODABAR_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_CODABAR_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_CODABAR_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_CODE11_get", "()I", "")]
		public static int SC_SYMBOLOGY_CODE11_get ()
		{
			// Symbology names containing digits are matched literally in the lookup string, so the
			// digits are part of the exact Java name being resolved.
			if (id_SC_SYMBOLOGY_CODE11_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_CODE11_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_CODE11_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_CODE11_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_CODE128_get", "()I", "")]
		public static int SC_SYMBOLOGY_CODE128_get ()
		{
			if (id_SC_SYMBOLOGY_CODE128_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_CODE128_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_CODE128_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_CODE128_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_CODE25_get", "()I", "")]
		public static int SC_SYMBOLOGY_CODE25_get ()
		{
			if (id_SC_SYMBOLOGY_CODE25_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_CODE25_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_CODE25_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_CODE25_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_CODE39_get", "()I", "")]
		public static int SC_SYMBOLOGY_CODE39_get ()
		{
			if (id_SC_SYMBOLOGY_CODE39_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_CODE39_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_CODE39_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_CODE39_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_CODE93_get", "()I", "")]
		public static int SC_SYMBOLOGY_CODE93_get ()
		{
			if (id_SC_SYMBOLOGY_CODE93_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_CODE93_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_CODE93_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_CODE93_get);
		}

		/// <summary>
		/// Reads the constant through the shared class reference; a class_ref that is still unset
		/// when this first runs leaves the lookup without a valid class.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_DATA_MATRIX_get", "()I", "")]
		public static int SC_SYMBOLOGY_DATA_MATRIX_get ()
		{
			if (id_SC_SYMBOLOGY_DATA_MATRIX_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_DATA_MATRIX_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_DATA_MATRIX_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_DATA_MATRIX_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_DOTCODE_get", "()I", "")]
		public static int SC_SYMBOLOGY_DOTCODE_get ()
		{
			if (id_SC_SYMBOLOGY_DOTCODE_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_DOTCODE_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_DOTCODE_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_DOTCODE_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_EAN13_get", "()I", "")]
		public static int SC_SYMBOLOGY_EAN13_get ()
		{
			if (id_SC_SYMBOLOGY_EAN13_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_EAN13_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_EAN13_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_EAN13_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_EAN8_get", "()I", "")]
		public static int SC_SYMBOLOGY_EAN8_get ()
		{
			if (id_SC_SYMBOLOGY_EAN8_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_EAN8_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_EAN8_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_EAN8_get);
		}

		/// <summary>
		/// The add-on symbologies have their own accessors and constants, separate from the EAN and
		/// UPC accessors.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_FIVE_DIGIT_ADD_ON_get", "()I", "")]
		public static int SC_SYMBOLOGY_FIVE_DIGIT_ADD_ON_get ()
		{
			if (id_SC_SYMBOLOGY_FIVE_DIGIT_ADD_ON_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_FIVE_DIGIT_ADD_ON_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_FIVE_DIGIT_ADD_ON_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_FIVE_DIGIT_ADD_ON_get);
		}

		/// <summary>
		/// The three GS1 DataBar accessors resolve three distinct Java methods. The shorter name is
		/// not a prefix match, and the exact strings decide which one is found.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_GS1_DATABAR_EXPANDED_get", "()I", "")]
		public static int SC_SYMBOLOGY_GS1_DATABAR_EXPANDED_get ()
		{
			if (id_SC_SYMBOLOGY_GS1_DATABAR_EXPANDED_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_GS1_DATABAR_EXPANDED_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_GS1_DATABAR_EXPANDED_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_GS1_DATABAR_EXPANDED_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_GS1_DATABAR_LIMITED_get", "()I", "")]
		public static int SC_SYMBOLOGY_GS1_DATABAR_LIMITED_get ()
		{
			if (id_SC_SYMBOLOGY_GS1_DATABAR_LIMITED_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_GS1_DATABAR_LIMITED_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_GS1_DATABAR_LIMITED_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_GS1_DATABAR_LIMITED_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_GS1_DATABAR_get", "()I", "")]
		public static int SC_SYMBOLOGY_GS1_DATABAR_get ()
		{
			if (id_SC_SYMBOLOGY_GS1_DATABAR_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_GS1_DATABAR_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_GS1_DATABAR_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_GS1_DATABAR_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_INTERLEAVED_2_OF_5_get", "()I", "")]
		public static int SC_SYMBOLOGY_INTERLEAVED_2_OF_5_get ()
		{
			if (id_SC_SYMBOLOGY_INTERLEAVED_2_OF_5_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_INTERLEAVED_2_OF_5_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_INTERLEAVED_2_OF_5_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_INTERLEAVED_2_OF_5_get);
		}

		/// <summary>
		/// Same lazy ID caching; the first call pays for the name lookup and later calls pay only
		/// for the static call.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_KIX_get", "()I", "")]
		public static int SC_SYMBOLOGY_KIX_get ()
		{
			if (id_SC_SYMBOLOGY_KIX_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_KIX_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_KIX_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_KIX_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_MAXICODE_get", "()I", "")]
		public static int SC_SYMBOLOGY_MAXICODE_get ()
		{
			if (id_SC_SYMBOLOGY_MAXICODE_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_MAXICODE_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_MAXICODE_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_MAXICODE_get);
		}

		/// <summary>
		/// Resolved independently of the PDF417 accessor below, even though the names overlap.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_MICRO_PDF417_get", "()I", "")]
		public static int SC_SYMBOLOGY_MICRO_PDF417_get ()
		{
			if (id_SC_SYMBOLOGY_MICRO_PDF417_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_MICRO_PDF417_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_MICRO_PDF417_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_MICRO_PDF417_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_MSI_PLESSEY_get", "()I", "")]
		public static int SC_SYMBOLOGY_MSI_PLESSEY_get ()
		{
			if (id_SC_SYMBOLOGY_MSI_PLESSEY_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_MSI_PLESSEY_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_MSI_PLESSEY_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_MSI_PLESSEY_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_PDF417_get", "()I", "")]
		public static int SC_SYMBOLOGY_PDF417_get ()
		{
			if (id_SC_SYMBOLOGY_PDF417_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_PDF417_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_PDF417_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_PDF417_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_QR_get", "()I", "")]
		public static int SC_SYMBOLOGY_QR_get ()
		{
			if (id_SC_SYMBOLOGY_QR_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_QR_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_QR_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_QR_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_RM4SCC_get", "()I", "")]
		public static int SC_SYMBOLOGY_RM4SCC_get ()
		{
			if (id_SC_SYMBOLOGY_RM4SCC_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_RM4SCC_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_RM4SCC_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_RM4SCC_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_TWO_DIGIT_ADD_ON_get", "()I", "")]
		public static int SC_SYMBOLOGY_TWO_DIGIT_ADD_ON_get ()
		{
			if (id_SC_SYMBOLOGY_TWO_DIGIT_ADD_ON_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_TWO_DIGIT_ADD_ON_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_TWO_DIGIT_ADD_ON_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_TWO_DIGIT_ADD_ON_get);
		}

		/// <summary>
		/// Unknown symbology constant, read from Java like the rest. Nothing in this class
		/// substitutes it when an identifier is missing.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_UNKNOWN_get", "()I", "")]
		public static int SC_SYMBOLOGY_UNKNOWN_get ()
		{
			if (id_SC_SYMBOLOGY_UNKNOWN_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_UNKNOWN_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_UNKNOWN_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_UNKNOWN_get);
		}

		/// <summary>
		/// UPC-A and UPC-E use separate accessors and separately cached method IDs.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_UPCA_get", "()I", "")]
		public static int SC_SYMBOLOGY_UPCA_get ()
		{
			if (id_SC_SYMBOLOGY_UPCA_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_UPCA_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_UPCA_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_UPCA_get);
		}

		[global::Android.Runtime.RegisterAttribute ("SC_SYMBOLOGY_UPCE_get", "()I", "")]
		public static int SC_SYMBOLOGY_UPCE_get ()
		{
			if (id_SC_SYMBOLOGY_UPCE_get == System.IntPtr.Zero)
				id_SC_SYMBOLOGY_UPCE_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_SYMBOLOGY_UPCE_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_SYMBOLOGY_UPCE_get);
		}

		/// <summary>
		/// Tracked-object type constant; uses the same "()I" signature and class reference as the
		/// symbology and status groups.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SC_TRACKED_OBJECT_TYPE_BARCODE_get", "()I", "")]
		public static int SC_TRACKED_OBJECT_TYPE_BARCODE_get ()
		{
			if (id_SC_TRACKED_OBJECT_TYPE_BARCODE_get == System.IntPtr.Zero)
				id_SC_TRACKED_OBJECT_TYPE_BARCODE_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SC_TRACKED_OBJECT_TYPE_BARCODE_get", "()I");
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SC_TRACKED_OBJECT_TYPE_BARCODE_get);
		}
		/// <summary>
		/// Returns the Java-side false value as an int rather than a bool, keeping the Java
		/// representation for code that passes it back across JNI.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("SP_FALSE_get", "()I", "")]
		public static int SP_FALSE_get ()
		{
			if (id_SP_FALSE_get == System.IntPtr.Zero)
				id_SP_FALSE_get = global::Android.Runtime.JNIEnv.GetStaticMethodID (class_ref, "SP_FALSE_get", "()I");
			// As with every accessor here, the value is fetched on each call, so it is only as
			// fixed as the Java constant behind it.
			return global::Android.Runtime.JNIEnv.CallStaticIntMethod (class_ref, id_SP_FALSE_get);
		}
	}
}
