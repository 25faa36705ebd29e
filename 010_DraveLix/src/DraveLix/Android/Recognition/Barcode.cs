/*
 * Exposes a Java barcode result class to C# through JNI, so managed code can read its static
 * symbology and composite-flag constants, construct instances, and query each instance's data,
 * location, symbology and related values. Each static constant is read from Java on every access;
 * only its JNI field id is kept, in a static IntPtr, after the first lookup. Instance getters look
 * up a method id once. They call straight through when the object is exactly Barcode, or call the
 * Java implementation nonvirtually through ThresholdClass when it is a managed subclass. The cb_
 * delegates and n_ static methods form the reverse path: Java invokes managed overrides by
 * resolving the managed peer and reading its virtual member. All lookups go through class_ref,
 * which resolves and caches the Java class handle on first use.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']"
    [global::Android.Runtime.RegisterAttribute("com/evsanix/recognition/Barcode", DoNotGenerateAcw=true)]
    public class Barcode : NativeHandle {
        /// <summary>
        /// Cached JNI field id for the Java static array field. IntPtr.Zero means it has not been
        /// looked up yet, and every other _jfieldId field in this class follows the same
        /// convention.
        /// </summary>
        static IntPtr ALL_SYMBOLOGIES_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='ALL_SYMBOLOGIES']"
        [global::Android.Runtime.RegisterAttribute("ALL_SYMBOLOGIES")]
        public static global::System.Collections.Generic.IList<int> AllSymbologies
        {
            // Each read of this property makes a fresh JNI read of the Java static field, so the
            // list is obtained anew on every access rather than held in a C# field.
            get {
                // The id is resolved only on the first access. The "[I" signature tells JNI the
                // Java field is an int array, and a mismatch with the Java declaration would make
                // the lookup fail.
                if (ALL_SYMBOLOGIES_jfieldId == IntPtr.Zero)
                    ALL_SYMBOLOGIES_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "ALL_SYMBOLOGIES", "[I");
                // GetStaticObjectField yields a local reference. TransferLocalRef hands ownership
                // of it to FromJniHandle, so this getter does not delete that reference itself.
                return global::Android.Runtime.JavaArray<int>.FromJniHandle (global::Android.Runtime.JNIEnv.GetStaticObjectField (class_ref, ALL_SYMBOLOGIES_jfieldId), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Field id cache for one composite-flag constant; it stays IntPtr.Zero until the getter
        /// below first runs.
        /// </summary>
        static IntPtr SC_COMPOSITE_FLAG_GS1_A_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SC_COMPOSITE_FLAG_GS1_A']"
        [global::Android.Runtime.RegisterAttribute("SC_COMPOSITE_FLAG_GS1_A")]
        public static int ScCompositeFlagGs1A
        {
            // Only the id is cached, not the int, so each access crosses into Java and returns
            // whatever the Java static field holds at that moment.
            get {
                // "I" is the JNI signature for a Java int. The name string must match the Java
                // field exactly, while the C# property name can change freely without affecting
                // the lookup.
                if (SC_COMPOSITE_FLAG_GS1_A_jfieldId == IntPtr.Zero)
                    SC_COMPOSITE_FLAG_GS1_A_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SC_COMPOSITE_FLAG_GS1_A", "I");
                // GetStaticIntField returns the primitive directly, so no local reference is
                // created and nothing needs releasing.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SC_COMPOSITE_FLAG_GS1_A_jfieldId);
            }
        }

        /// <summary>
        /// Same lazy id convention as the other composite-flag constants: zero until first use,
        /// then reused for every later read.
        /// </summary>
        static IntPtr SC_COMPOSITE_FLAG_GS1_B_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SC_COMPOSITE_FLAG_GS1_B']"
        [global::Android.Runtime.RegisterAttribute("SC_COMPOSITE_FLAG_GS1_B")]
        public static int ScCompositeFlagGs1B
        {
            get {
                // The lookup goes through class_ref, so the first access to any member of this
                // class may also trigger the class lookup before the field lookup.
                if (SC_COMPOSITE_FLAG_GS1_B_jfieldId == IntPtr.Zero)
                    SC_COMPOSITE_FLAG_GS1_B_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SC_COMPOSITE_FLAG_GS1_B", "I");
                // A plain int comes back by value; callers that store it keep a snapshot, and
                // later reads query Java again.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SC_COMPOSITE_FLAG_GS1_B_jfieldId);
            }
        }

        /// <summary>
        /// Id cache for the next composite-flag constant, filled lazily by its getter.
        /// </summary>
        static IntPtr SC_COMPOSITE_FLAG_GS1_C_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SC_COMPOSITE_FLAG_GS1_C']"
        [global::Android.Runtime.RegisterAttribute("SC_COMPOSITE_FLAG_GS1_C")]
        public static int ScCompositeFlagGs1C
        {
            get {
                // If two threads pass this check together, both perform the lookup for the same
                // Java field and store an id for it; the extra lookup is the only cost.
                if (SC_COMPOSITE_FLAG_GS1_C_jfieldId == IntPtr.Zero)
                    SC_COMPOSITE_FLAG_GS1_C_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SC_COMPOSITE_FLAG_GS1_C", "I");
                // Result is the Java int as is, with no mapping or validation on the C# side.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SC_COMPOSITE_FLAG_GS1_C_jfieldId);
            }
        }

        /// <summary>
        /// Lazily filled field id; the property name differs from the Java name only by C# casing,
        /// and the Java name is what JNI uses.
        /// </summary>
        static IntPtr SC_COMPOSITE_FLAG_LINKED_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SC_COMPOSITE_FLAG_LINKED']"
        [global::Android.Runtime.RegisterAttribute("SC_COMPOSITE_FLAG_LINKED")]
        public static int ScCompositeFlagLinked
        {
            get {
                // The first access pays for a GetStaticFieldID call; later accesses skip straight
                // to the read below.
                if (SC_COMPOSITE_FLAG_LINKED_jfieldId == IntPtr.Zero)
                    SC_COMPOSITE_FLAG_LINKED_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SC_COMPOSITE_FLAG_LINKED", "I");
                // Reads the static int through the cached id and the class handle from class_ref.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SC_COMPOSITE_FLAG_LINKED_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache, zero until the getter first runs.
        /// </summary>
        static IntPtr SC_COMPOSITE_FLAG_NONE_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SC_COMPOSITE_FLAG_NONE']"
        [global::Android.Runtime.RegisterAttribute("SC_COMPOSITE_FLAG_NONE")]
        public static int ScCompositeFlagNone
        {
            get {
                // The string "SC_COMPOSITE_FLAG_NONE" is the Java field name; changing it here
                // without the Java side changing makes GetStaticFieldID fail.
                if (SC_COMPOSITE_FLAG_NONE_jfieldId == IntPtr.Zero)
                    SC_COMPOSITE_FLAG_NONE_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SC_COMPOSITE_FLAG_NONE", "I");
                // Returns the current Java value on every call; nothing here stores the int
                // itself.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SC_COMPOSITE_FLAG_NONE_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache for the last composite-flag constant.
        /// </summary>
        static IntPtr SC_COMPOSITE_FLAG_UNKNOWN_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SC_COMPOSITE_FLAG_UNKNOWN']"
        [global::Android.Runtime.RegisterAttribute("SC_COMPOSITE_FLAG_UNKNOWN")]
        public static int ScCompositeFlagUnknown
        {
            get {
                // Same one-time id lookup with the "I" int signature as the other scalar
                // constants.
                if (SC_COMPOSITE_FLAG_UNKNOWN_jfieldId == IntPtr.Zero)
                    SC_COMPOSITE_FLAG_UNKNOWN_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SC_COMPOSITE_FLAG_UNKNOWN", "I");
                // Direct primitive read; no ownership transfer flag is needed because no object
                // reference is involved.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SC_COMPOSITE_FLAG_UNKNOWN_jfieldId);
            }
        }

        /// <summary>
        /// Start of the symbology constants; each has its own id cache and getter following the
        /// composite-flag pattern above.
        /// </summary>
        static IntPtr SYMBOLOGY_AZTEC_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_AZTEC']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_AZTEC")]
        public static int SymbologyAztec
        {
            // Each getter body has two steps: ensure the field id exists, then read the static int
            // through it.
            get {
                // Resolved once against class_ref using the Java field name string and the int
                // signature.
                if (SYMBOLOGY_AZTEC_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_AZTEC_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_AZTEC", "I");
                // Value comes straight from Java on every access.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_AZTEC_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache, IntPtr.Zero until first read.
        /// </summary>
        static IntPtr SYMBOLOGY_CODABAR_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_CODABAR']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_CODABAR")]
        public static int SymbologyCodabar
        {
            get {
                // Lookup happens at most once per successful resolution, since the stored id is
                // non-zero afterwards.
                if (SYMBOLOGY_CODABAR_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_CODABAR_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_CODABAR", "I");
                // Static int read through the cached id.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_CODABAR_jfieldId);
            }
        }

        /// <summary>
        /// Id cache for this constant; C# uses Code11 casing while JNI uses the exact Java name
        /// below.
        /// </summary>
        static IntPtr SYMBOLOGY_CODE11_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_CODE11']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_CODE11")]
        public static int SymbologyCode11
        {
            get {
                // The lookup string must match the Java field exactly, including case and digits.
                if (SYMBOLOGY_CODE11_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_CODE11_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_CODE11", "I");
                // Returns the live Java value; cache the int in calling code if repeated JNI calls
                // matter.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_CODE11_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache, filled on first access.
        /// </summary>
        static IntPtr SYMBOLOGY_CODE128_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_CODE128']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_CODE128")]
        public static int SymbologyCode128
        {
            get {
                // Same once-only id resolution as its neighbours.
                if (SYMBOLOGY_CODE128_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_CODE128_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_CODE128", "I");
                // Primitive read; no reference to release.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_CODE128_jfieldId);
            }
        }

        /// <summary>
        /// Id cache for this constant.
        /// </summary>
        static IntPtr SYMBOLOGY_CODE25_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_CODE25']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_CODE25")]
        public static int SymbologyCode25
        {
            get {
                // Zero means unresolved; once set, the id is reused for the life of the static
                // field.
                if (SYMBOLOGY_CODE25_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_CODE25_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_CODE25", "I");
                // Reads the int through class_ref and the cached id.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_CODE25_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_CODE39_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_CODE39']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_CODE39")]
        public static int SymbologyCode39
        {
            get {
                // One-time lookup using the Java name and "I".
                if (SYMBOLOGY_CODE39_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_CODE39_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_CODE39", "I");
                // Live read from Java on each call.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_CODE39_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_CODE93_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_CODE93']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_CODE93")]
        public static int SymbologyCode93
        {
            get {
                // Resolved lazily, like every other static constant here.
                if (SYMBOLOGY_CODE93_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_CODE93_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_CODE93", "I");
                // Static int read; the value is not stored on the C# side.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_CODE93_jfieldId);
            }
        }

        /// <summary>
        /// Id cache; the C# name drops the underscore while the Java lookup string keeps it.
        /// </summary>
        static IntPtr SYMBOLOGY_DATA_MATRIX_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_DATA_MATRIX']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_DATA_MATRIX")]
        public static int SymbologyDataMatrix
        {
            get {
                // Lookup by the exact Java field name.
                if (SYMBOLOGY_DATA_MATRIX_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_DATA_MATRIX_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_DATA_MATRIX", "I");
                // Returns the Java int unchanged.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_DATA_MATRIX_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_DOTCODE_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_DOTCODE']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_DOTCODE")]
        public static int SymbologyDotcode
        {
            get {
                // First access resolves the id; later accesses reuse it.
                if (SYMBOLOGY_DOTCODE_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_DOTCODE_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_DOTCODE", "I");
                // Direct read of the static int.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_DOTCODE_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache for this constant.
        /// </summary>
        static IntPtr SYMBOLOGY_EAN13_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_EAN13']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_EAN13")]
        public static int SymbologyEan13
        {
            get {
                // One-time GetStaticFieldID call with the int signature.
                if (SYMBOLOGY_EAN13_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_EAN13_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_EAN13", "I");
                // Live value from Java.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_EAN13_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_EAN8_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_EAN8']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_EAN8")]
        public static int SymbologyEan8
        {
            get {
                // Lazy id resolution.
                if (SYMBOLOGY_EAN8_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_EAN8_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_EAN8", "I");
                // Primitive read through the cached id.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_EAN8_jfieldId);
            }
        }

        /// <summary>
        /// Id cache; the Java name is the string passed to the lookup, not the C# property name.
        /// </summary>
        static IntPtr SYMBOLOGY_FIVE_DIGIT_ADD_ON_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_FIVE_DIGIT_ADD_ON']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_FIVE_DIGIT_ADD_ON")]
        public static int SymbologyFiveDigitAddOn
        {
            get {
                // Resolved once, then reused.
                if (SYMBOLOGY_FIVE_DIGIT_ADD_ON_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_FIVE_DIGIT_ADD_ON_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_FIVE_DIGIT_ADD_ON", "I");
                // Reads the static int each time.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_FIVE_DIGIT_ADD_ON_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_GS1_DATABAR_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_GS1_DATABAR']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_GS1_DATABAR")]
        public static int SymbologyGs1Databar
        {
            get {
                // Same lazy lookup pattern.
                if (SYMBOLOGY_GS1_DATABAR_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_GS1_DATABAR_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_GS1_DATABAR", "I");
                // Returns the Java value directly.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_GS1_DATABAR_jfieldId);
            }
        }

        /// <summary>
        /// Id cache for this constant.
        /// </summary>
        static IntPtr SYMBOLOGY_GS1_DATABAR_EXPANDED_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_GS1_DATABAR_EXPANDED']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_GS1_DATABAR_EXPANDED")]
        public static int SymbologyGs1DatabarExpanded
        {
            get {
                // Resolved on first access by the Java name string.
                if (SYMBOLOGY_GS1_DATABAR_EXPANDED_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_GS1_DATABAR_EXPANDED_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_GS1_DATABAR_EXPANDED", "I");
                // Direct static int read.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_GS1_DATABAR_EXPANDED_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_GS1_DATABAR_LIMITED_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_GS1_DATABAR_LIMITED']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_GS1_DATABAR_LIMITED")]
        public static int SymbologyGs1DatabarLimited
        {
            get {
                // One-time lookup with signature "I".
                if (SYMBOLOGY_GS1_DATABAR_LIMITED_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_GS1_DATABAR_LIMITED_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_GS1_DATABAR_LIMITED", "I");
                // Live Java value on every access.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_GS1_DATABAR_LIMITED_jfieldId);
            }
        }

        /// <summary>
        /// Id cache; note the Java name spells out the digits and underscores used in the lookup
        /// string.
        /// </summary>
        static IntPtr SYMBOLOGY_INTERLEAVED_2_OF_5_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_INTERLEAVED_2_OF_5']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_INTERLEAVED_2_OF_5")]
        public static int SymbologyInterleaved2Of5
        {
            get {
                // First read performs the lookup.
                if (SYMBOLOGY_INTERLEAVED_2_OF_5_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_INTERLEAVED_2_OF_5_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_INTERLEAVED_2_OF_5", "I");
                // Static int read through the cached id.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_INTERLEAVED_2_OF_5_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_KIX_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_KIX']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_KIX")]
        public static int SymbologyKix
        {
            get {
                // Lazy id resolution against class_ref.
                if (SYMBOLOGY_KIX_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_KIX_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_KIX", "I");
                // Returns the current Java int.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_KIX_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_MAXICODE_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_MAXICODE']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_MAXICODE")]
        public static int SymbologyMaxicode
        {
            get {
                // Resolved once on first access.
                if (SYMBOLOGY_MAXICODE_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_MAXICODE_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_MAXICODE", "I");
                // Direct primitive read.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_MAXICODE_jfieldId);
            }
        }

        /// <summary>
        /// Id cache for this constant.
        /// </summary>
        static IntPtr SYMBOLOGY_MICRO_PDF417_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_MICRO_PDF417']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_MICRO_PDF417")]
        public static int SymbologyMicroPdf417
        {
            get {
                // One-time lookup by the exact Java name.
                if (SYMBOLOGY_MICRO_PDF417_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_MICRO_PDF417_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_MICRO_PDF417", "I");
                // Live read of the static int.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_MICRO_PDF417_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_MSI_PLESSEY_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_MSI_PLESSEY']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_MSI_PLESSEY")]
        public static int SymbologyMsiPlessey
        {
            get {
                // Lazy resolution, as for every constant.
                if (SYMBOLOGY_MSI_PLESSEY_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_MSI_PLESSEY_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_MSI_PLESSEY", "I");
                // Returns the Java value unchanged.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_MSI_PLESSEY_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_PDF417_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_PDF417']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_PDF417")]
        public static int SymbologyPdf417
        {
            get {
                // First access resolves the id.
                if (SYMBOLOGY_PDF417_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_PDF417_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_PDF417", "I");
                // Static int read.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_PDF417_jfieldId);
            }
        }

        /// <summary>
        /// Id cache for this constant.
        /// </summary>
        static IntPtr SYMBOLOGY_QR_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_QR']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_QR")]
        public static int SymbologyQr
        {
            get {
                // Lookup by Java name and int signature.
                if (SYMBOLOGY_QR_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_QR_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_QR", "I");
                // Reads the value from Java on each call.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_QR_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache; the C# name lowercases part of the Java name, which does not matter to
        /// JNI.
        /// </summary>
        static IntPtr SYMBOLOGY_RM4SCC_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_RM4SCC']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_RM4SCC")]
        public static int SymbologyRm4scc
        {
            get {
                // Resolved once with the exact Java field name.
                if (SYMBOLOGY_RM4SCC_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_RM4SCC_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_RM4SCC", "I");
                // Direct static int read.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_RM4SCC_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_TWO_DIGIT_ADD_ON_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_TWO_DIGIT_ADD_ON']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_TWO_DIGIT_ADD_ON")]
        public static int SymbologyTwoDigitAddOn
        {
            get {
                // Lazy one-time lookup.
                if (SYMBOLOGY_TWO_DIGIT_ADD_ON_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_TWO_DIGIT_ADD_ON_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_TWO_DIGIT_ADD_ON", "I");
                // Live Java value.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_TWO_DIGIT_ADD_ON_jfieldId);
            }
        }

        /// <summary>
        /// Id cache for this constant.
        /// </summary>
        static IntPtr SYMBOLOGY_UNKNOWN_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_UNKNOWN']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_UNKNOWN")]
        public static int SymbologyUnknown
        {
            get {
                // Resolved on first access.
                if (SYMBOLOGY_UNKNOWN_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_UNKNOWN_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_UNKNOWN", "I");
                // Returns the current Java int.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_UNKNOWN_jfieldId);
            }
        }

        /// <summary>
        /// Field id cache.
        /// </summary>
        static IntPtr SYMBOLOGY_UPCA_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_UPCA']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_UPCA")]
        public static int SymbologyUpca
        {
            get {
                // One-time lookup by Java name.
                if (SYMBOLOGY_UPCA_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_UPCA_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_UPCA", "I");
                // Static int read through the cached id.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_UPCA_jfieldId);
            }
        }

        /// <summary>
        /// Last symbology id cache in this class.
        /// </summary>
        static IntPtr SYMBOLOGY_UPCE_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/field[@name='SYMBOLOGY_UPCE']"
        [global::Android.Runtime.RegisterAttribute("SYMBOLOGY_UPCE")]
        public static int SymbologyUpce
        {
            get {
                // Same lazy resolution as all the constants above.
                if (SYMBOLOGY_UPCE_jfieldId == IntPtr.Zero)
                    SYMBOLOGY_UPCE_jfieldId = global::Android.Runtime.JNIEnv.GetStaticFieldID (class_ref, "SYMBOLOGY_UPCE", "I");
                // Direct read; no reference handling needed for a primitive.
                return global::Android.Runtime.JNIEnv.GetStaticIntField (class_ref, SYMBOLOGY_UPCE_jfieldId);
            }
        }

        /// <summary>
        /// Holds the class handle once FindClass has resolved it. Every static and instance member
        /// in this class depends on it.
        /// </summary>
        internal static global::System.IntPtr java_class_handle;
        /// <summary>
        /// Every JNI lookup and static call in this class obtains the Java class through this
        /// getter.
        /// </summary>
        internal static global::System.IntPtr class_ref {
            get {
                // FindClass fills java_class_handle through the ref argument on the first call and
                // returns the stored handle on later calls, so the class name is resolved once
                // rather than per access.
                return global::Android.Runtime.JNIEnv.FindClass ("com/evsanix/recognition/Barcode", ref java_class_handle);
            }
        }

        /// <summary>
        /// Supplies the Java Barcode class used for nonvirtual calls when the managed object is a
        /// subclass.
        /// </summary>
        protected override global::System.IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Getters compare GetType() with this type. If they are equal, the object is exactly
        /// Barcode and a normal virtual JNI call is used; otherwise it is a managed subclass, which
        /// must call the Java implementation nonvirtually so the call does not dispatch back into
        /// its own override.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (Barcode); }
        }

        /// <summary>
        /// Wraps an already existing Java object, such as one being resolved by GetObject in the n_
        /// callbacks. The transfer value tells the base whether the wrapper takes over the given
        /// reference.
        /// </summary>
        protected Barcode(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Constructor method id, cached only by the exact-Barcode path below; the subclass path
        /// passes the signature string instead.
        /// </summary>
        static IntPtr id_ctor_Lcom_evsanix_recognition_TrackedObject_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/constructor[@name='Barcode' and count(parameter)=1 and parameter[1][@type='com.evsanix.recognition.TrackedObject']]"
        [global::Android.Runtime.RegisterAttribute (".ctor", "(Lcom/evsanix/recognition/TrackedObject;)V", "")]
        public unsafe Barcode (global::DraveLix.Android.Recognition.TrackedObject p0) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // The base is given IntPtr.Zero, so a non-zero Handle here means a Java object is
            // already attached to this peer, and creating a second one would leave it unused.
            if (Handle != IntPtr.Zero)
                return;


            // One JValue on the stack for the single constructor argument; the block is only valid
            // inside this constructor.
            global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [1];
            // Wraps p0 as a JNI object argument using its Java handle.
            __args [0] = new global::Android.Runtime.JValue (p0);
            // A managed subclass has its own Java class, so the instance is created from GetType()
            // with the signature string rather than from class_ref with a cached id.
            if (GetType () != typeof (Barcode)) {
                // StartCreateInstance allocates the Java object, and SetHandle attaches it here
                // before the Java constructor body runs, so a callback into managed code during
                // construction can find this peer.
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Lcom/evsanix/recognition/TrackedObject;)V", __args),
                        global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                // FinishCreateInstance then runs the Java constructor on the allocated object with
                // the same argument block.
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Lcom/evsanix/recognition/TrackedObject;)V", __args);
                return;
            }

            // Exact Barcode path: the constructor id is looked up once by the "<init>" name and
            // signature, then reused.
            if (id_ctor_Lcom_evsanix_recognition_TrackedObject_ == IntPtr.Zero)
                id_ctor_Lcom_evsanix_recognition_TrackedObject_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/evsanix/recognition/TrackedObject;)V");
            // Same allocate-then-construct sequence as the subclass branch, but against class_ref
            // with the cached id.
            SetHandle (
                    global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_evsanix_recognition_TrackedObject_, __args),
                    global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            // Runs the Java constructor matching signature (TrackedObject)V on the new object.
            global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_evsanix_recognition_TrackedObject_, __args);
            // Keeps p0 reachable until the JNI calls that used its handle have finished, so its
            // wrapper cannot be collected mid-call.
            GC.KeepAlive (p0);
        }

        /// <summary>
        /// Method id for the (int, String) constructor, cached after first use on the exact-Barcode
        /// path.
        /// </summary>
        static IntPtr id_ctor_ILjava_lang_String_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/constructor[@name='Barcode' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
        [global::Android.Runtime.RegisterAttribute (".ctor", "(ILjava/lang/String;)V", "")]
        public unsafe Barcode (int p0, string p1) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
        {
            // As in the other constructor, an already attached handle means no new Java object is
            // created.
            if (Handle != IntPtr.Zero)
                return;

            // Creates a Java string local reference from p1. The finally block deletes it whether
            // construction succeeds, throws, or returns early through the subclass branch.
            IntPtr native_p1 = JNIEnv.NewString (p1);
            try {
                // Two stack JValues, in the Java parameter order: int first, then String.
                global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [2];
                // The int goes across by value.
                __args [0] = new global::Android.Runtime.JValue (p0);
                // The string is passed as the local reference made above, so it must stay alive
                // until FinishCreateInstance returns.
                __args [1] = new global::Android.Runtime.JValue (native_p1);
                // Subclass path, as in the first constructor: create from the managed type and the
                // signature string.
                if (GetType () != typeof (Barcode)) {
                    SetHandle (
                            global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(ILjava/lang/String;)V", __args),
                            global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                    // Runs the Java constructor; the return right after it still passes through
                    // the finally block.
                    global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(ILjava/lang/String;)V", __args);
                    return;
                }

                // Exact Barcode path resolves the constructor id once.
                if (id_ctor_ILjava_lang_String_ == IntPtr.Zero)
                    id_ctor_ILjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(ILjava/lang/String;)V");
                // Allocates and attaches the handle before the Java constructor body runs.
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_ILjava_lang_String_, __args),
                        global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                // Completes construction with both arguments.
                global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_ILjava_lang_String_, __args);
            } finally {
                // The Java constructor has already received the string by this point. Deleting the
                // local reference keeps repeated construction in a loop from filling the JNI local
                // reference table.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
            }
        }

        /// <summary>
        /// Delegate created on first request and reused. Java calls through it when a managed
        /// subclass overrides CompositeFlag.
        /// </summary>
        static Delegate cb_getCompositeFlag;
        /// <summary>
        /// Cached method id for getCompositeFlag on the exact-Barcode path.
        /// </summary>
        static IntPtr id_getCompositeFlag;
#pragma warning disable 0169
        /// <summary>
        /// This method is named as the third argument of the RegisterAttribute on CompositeFlag,
        /// which is how the runtime finds it; renaming it without updating that string breaks the
        /// link.
        /// </summary>
        static Delegate GetGetCompositeFlagHandler ()
        {
            // Created only once, so every registration gets the same delegate instance.
            if (cb_getCompositeFlag == null)
                cb_getCompositeFlag = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCompositeFlag);
            return cb_getCompositeFlag;
        }

        /// <summary>
        /// Entry point from Java. It resolves the managed peer for native__this and returns its
        /// virtual CompositeFlag, so a subclass override supplies the value Java sees.
        /// </summary>
        static int n_GetCompositeFlag (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer, because native__this belongs to the Java caller and must not be
            // released here.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.CompositeFlag;
        }
#pragma warning restore 0169

        public virtual unsafe int CompositeFlag {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='getCompositeFlag' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("getCompositeFlag", "()I", "GetGetCompositeFlagHandler")]
            get {
                // Id resolved once against class_ref with signature "()I", a no-argument method
                // returning int.
                if (id_getCompositeFlag == IntPtr.Zero)
                    id_getCompositeFlag = JNIEnv.GetMethodID (class_ref, "getCompositeFlag", "()I");
                // For a subclass, the else branch looks up the id on ThresholdClass on every call
                // and calls nonvirtually. This reaches the Java implementation instead of looping
                // back through n_GetCompositeFlag into the override.
                if (GetType () == ThresholdType)
                    return global::Android.Runtime.JNIEnv.CallIntMethod (Handle, id_getCompositeFlag);
                else
                    return global::Android.Runtime.JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCompositeFlag", "()I"));
            }
        }

        /// <summary>
        /// Delegate for Java-to-managed calls of getData, created lazily.
        /// </summary>
        static Delegate cb_getData;
        /// <summary>
        /// Method id cache for getData.
        /// </summary>
        static IntPtr id_getData;
#pragma warning disable 0169
        static Delegate GetGetDataHandler ()
        {
            // Built once from n_GetData and reused on later requests.
            if (cb_getData == null)
                cb_getData = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetData);
            return cb_getData;
        }

        /// <summary>
        /// Returns a new Java string local reference built from the managed Data value; Java
        /// receives it as the method result.
        /// </summary>
        static IntPtr n_GetData (IntPtr jnienv, IntPtr native__this)
        {
            // Resolves the managed peer without taking ownership of the caller's reference.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.Data);
        }
#pragma warning restore 0169

        public virtual unsafe string Data {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='getData' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("getData", "()Ljava/lang/String;", "GetGetDataHandler")]
            get {
                // Signature "()Ljava/lang/String;" means no arguments and a Java String result.
                if (id_getData == IntPtr.Zero)
                    id_getData = JNIEnv.GetMethodID (class_ref, "getData", "()Ljava/lang/String;");
                // GetString converts the returned Java string to a managed string and, given
                // TransferLocalRef, releases the local reference; the subclass branch does the
                // same after a nonvirtual call.
                if (GetType () == ThresholdType)
                    return JNIEnv.GetString (global::Android.Runtime.JNIEnv.CallObjectMethod  (Handle, id_getData), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                else
                    return JNIEnv.GetString (global::Android.Runtime.JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getData", "()Ljava/lang/String;")), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate for Java calls of getFrameId on a managed subclass.
        /// </summary>
        static Delegate cb_getFrameId;
        /// <summary>
        /// Method id cache for getFrameId.
        /// </summary>
        static IntPtr id_getFrameId;
#pragma warning disable 0169
        static Delegate GetGetFrameIdHandler ()
        {
            // Lazily created, like the other handlers.
            if (cb_getFrameId == null)
                cb_getFrameId = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFrameId);
            return cb_getFrameId;
        }

        /// <summary>
        /// Forwards Java's call to the virtual FrameId of the resolved peer.
        /// </summary>
        static int n_GetFrameId (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer leaves the Java caller's reference untouched.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.FrameId;
        }
#pragma warning restore 0169

        public virtual unsafe int FrameId {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='getFrameId' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("getFrameId", "()I", "GetGetFrameIdHandler")]
            get {
                // Resolved once with the int-returning signature.
                if (id_getFrameId == IntPtr.Zero)
                    id_getFrameId = JNIEnv.GetMethodID (class_ref, "getFrameId", "()I");
                // Same split as the other getters: a virtual call for exact Barcode, a nonvirtual
                // call through ThresholdClass for a subclass.
                if (GetType () == ThresholdType)
                    return global::Android.Runtime.JNIEnv.CallIntMethod (Handle, id_getFrameId);
                else
                    return global::Android.Runtime.JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFrameId", "()I"));
            }
        }

        /// <summary>
        /// Delegate for Java calls of isColorInverted.
        /// </summary>
        static Delegate cb_isColorInverted;
        /// <summary>
        /// Method id cache for isColorInverted.
        /// </summary>
        static IntPtr id_isColorInverted;
#pragma warning disable 0169
        static Delegate GetIsColorInvertedHandler ()
        {
            // Boolean-returning delegate shape, matching the Java "()Z" method.
            if (cb_isColorInverted == null)
                cb_isColorInverted = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsColorInverted);
            return cb_isColorInverted;
        }

        /// <summary>
        /// Lets a managed override of IsColorInverted answer calls made from Java.
        /// </summary>
        static bool n_IsColorInverted (IntPtr jnienv, IntPtr native__this)
        {
            // Resolves the peer without taking over native__this.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.IsColorInverted;
        }
#pragma warning restore 0169

        public virtual unsafe bool IsColorInverted {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='isColorInverted' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("isColorInverted", "()Z", "GetIsColorInvertedHandler")]
            get {
                // "()Z" is the JNI signature of a no-argument method returning boolean.
                if (id_isColorInverted == IntPtr.Zero)
                    id_isColorInverted = JNIEnv.GetMethodID (class_ref, "isColorInverted", "()Z");
                // CallBooleanMethod returns the Java boolean as a C# bool; the subclass branch
                // uses the nonvirtual form.
                if (GetType () == ThresholdType)
                    return global::Android.Runtime.JNIEnv.CallBooleanMethod (Handle, id_isColorInverted);
                else
                    return global::Android.Runtime.JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isColorInverted", "()Z"));
            }
        }

        /// <summary>
        /// Delegate for Java calls of isGs1DataCarrier.
        /// </summary>
        static Delegate cb_isGs1DataCarrier;
        /// <summary>
        /// Method id cache for isGs1DataCarrier.
        /// </summary>
        static IntPtr id_isGs1DataCarrier;
#pragma warning disable 0169
        static Delegate GetIsGs1DataCarrierHandler ()
        {
            // Created once from n_IsGs1DataCarrier.
            if (cb_isGs1DataCarrier == null)
                cb_isGs1DataCarrier = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsGs1DataCarrier);
            return cb_isGs1DataCarrier;
        }

        /// <summary>
        /// Forwards to the virtual IsGs1DataCarrier of the managed peer.
        /// </summary>
        static bool n_IsGs1DataCarrier (IntPtr jnienv, IntPtr native__this)
        {
            // Caller keeps ownership of native__this.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.IsGs1DataCarrier;
        }
#pragma warning restore 0169

        public virtual unsafe bool IsGs1DataCarrier {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='isGs1DataCarrier' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("isGs1DataCarrier", "()Z", "GetIsGs1DataCarrierHandler")]
            get {
                // One-time id lookup with the boolean signature.
                if (id_isGs1DataCarrier == IntPtr.Zero)
                    id_isGs1DataCarrier = JNIEnv.GetMethodID (class_ref, "isGs1DataCarrier", "()Z");
                // Exact type calls virtually; a subclass calls the Java method nonvirtually to
                // avoid recursing into its override.
                if (GetType () == ThresholdType)
                    return global::Android.Runtime.JNIEnv.CallBooleanMethod (Handle, id_isGs1DataCarrier);
                else
                    return global::Android.Runtime.JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isGs1DataCarrier", "()Z"));
            }
        }

        /// <summary>
        /// Delegate for Java calls of isRecognized.
        /// </summary>
        static Delegate cb_isRecognized;
        /// <summary>
        /// Method id cache for isRecognized.
        /// </summary>
        static IntPtr id_isRecognized;
#pragma warning disable 0169
        static Delegate GetIsRecognizedHandler ()
        {
            // Lazily created and then reused.
            if (cb_isRecognized == null)
                cb_isRecognized = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRecognized);
            return cb_isRecognized;
        }

        /// <summary>
        /// Returns the managed peer's IsRecognized to Java.
        /// </summary>
        static bool n_IsRecognized (IntPtr jnienv, IntPtr native__this)
        {
            // Peer lookup with DoNotTransfer.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.IsRecognized;
        }
#pragma warning restore 0169

        public virtual unsafe bool IsRecognized {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='isRecognized' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("isRecognized", "()Z", "GetIsRecognizedHandler")]
            get {
                // Resolved once against class_ref.
                if (id_isRecognized == IntPtr.Zero)
                    id_isRecognized = JNIEnv.GetMethodID (class_ref, "isRecognized", "()Z");
                // Virtual or nonvirtual boolean call, chosen by the ThresholdType comparison.
                if (GetType () == ThresholdType)
                    return global::Android.Runtime.JNIEnv.CallBooleanMethod (Handle, id_isRecognized);
                else
                    return global::Android.Runtime.JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isRecognized", "()Z"));
            }
        }

        /// <summary>
        /// Delegate for Java calls of getLocation.
        /// </summary>
        static Delegate cb_getLocation;
        /// <summary>
        /// Method id cache for getLocation.
        /// </summary>
        static IntPtr id_getLocation;
#pragma warning disable 0169
        static Delegate GetGetLocationHandler ()
        {
            // Object-returning delegate shape: the result is a JNI handle.
            if (cb_getLocation == null)
                cb_getLocation = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLocation);
            return cb_getLocation;
        }

        /// <summary>
        /// Returns the managed peer's Location to Java as a JNI handle.
        /// </summary>
        static IntPtr n_GetLocation (IntPtr jnienv, IntPtr native__this)
        {
            // Resolves the peer without taking ownership.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle turns the managed Quadrilateral into a local reference that Java
            // takes as the return value.
            return JNIEnv.ToLocalJniHandle (__this.Location);
        }
#pragma warning restore 0169

        public virtual unsafe global::DraveLix.Android.Recognition.Quadrilateral Location {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='getLocation' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("getLocation", "()Lcom/evsanix/recognition/Quadrilateral;", "GetGetLocationHandler")]
            get {
                // Signature names the Java Quadrilateral class as the return type.
                if (id_getLocation == IntPtr.Zero)
                    id_getLocation = JNIEnv.GetMethodID (class_ref, "getLocation", "()Lcom/evsanix/recognition/Quadrilateral;");
                // GetObject with TransferLocalRef either wraps the returned reference in a
                // Quadrilateral peer or returns the existing peer for it, and takes over the local
                // reference in both branches.
                if (GetType () == ThresholdType)
                    return global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Quadrilateral> (global::Android.Runtime.JNIEnv.CallObjectMethod  (Handle, id_getLocation), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                else
                    return global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Quadrilateral> (global::Android.Runtime.JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLocation", "()Lcom/evsanix/recognition/Quadrilateral;")), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate for Java calls of getSymbolCount.
        /// </summary>
        static Delegate cb_getSymbolCount;
        /// <summary>
        /// Method id cache for getSymbolCount.
        /// </summary>
        static IntPtr id_getSymbolCount;
#pragma warning disable 0169
        static Delegate GetGetSymbolCountHandler ()
        {
            // Created once from n_GetSymbolCount.
            if (cb_getSymbolCount == null)
                cb_getSymbolCount = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSymbolCount);
            return cb_getSymbolCount;
        }

        /// <summary>
        /// Forwards to the virtual SymbolCount of the peer.
        /// </summary>
        static int n_GetSymbolCount (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer, as in every n_ callback here.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.SymbolCount;
        }
#pragma warning restore 0169

        public virtual unsafe int SymbolCount {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='getSymbolCount' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("getSymbolCount", "()I", "GetGetSymbolCountHandler")]
            get {
                // One-time lookup with the int-returning signature.
                if (id_getSymbolCount == IntPtr.Zero)
                    id_getSymbolCount = JNIEnv.GetMethodID (class_ref, "getSymbolCount", "()I");
                // Virtual call for exact Barcode, nonvirtual through ThresholdClass for a
                // subclass.
                if (GetType () == ThresholdType)
                    return global::Android.Runtime.JNIEnv.CallIntMethod (Handle, id_getSymbolCount);
                else
                    return global::Android.Runtime.JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSymbolCount", "()I"));
            }
        }

        /// <summary>
        /// Delegate for Java calls of getSymbology.
        /// </summary>
        static Delegate cb_getSymbology;
        /// <summary>
        /// Method id cache for getSymbology.
        /// </summary>
        static IntPtr id_getSymbology;
#pragma warning disable 0169
        static Delegate GetGetSymbologyHandler ()
        {
            // Lazily created int-returning delegate.
            if (cb_getSymbology == null)
                cb_getSymbology = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSymbology);
            return cb_getSymbology;
        }

        /// <summary>
        /// Returns the managed peer's Symbology to Java.
        /// </summary>
        static int n_GetSymbology (IntPtr jnienv, IntPtr native__this)
        {
            // Peer resolved without taking over the Java reference.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return __this.Symbology;
        }
#pragma warning restore 0169

        public virtual unsafe int Symbology {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='getSymbology' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("getSymbology", "()I", "GetGetSymbologyHandler")]
            get {
                // Resolved once with "()I".
                if (id_getSymbology == IntPtr.Zero)
                    id_getSymbology = JNIEnv.GetMethodID (class_ref, "getSymbology", "()I");
                // Same dispatch split as the other int getters.
                if (GetType () == ThresholdType)
                    return global::Android.Runtime.JNIEnv.CallIntMethod (Handle, id_getSymbology);
                else
                    return global::Android.Runtime.JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSymbology", "()I"));
            }
        }

        /// <summary>
        /// Delegate for Java calls of getSymbologyName.
        /// </summary>
        static Delegate cb_getSymbologyName;
        /// <summary>
        /// Method id cache for getSymbologyName.
        /// </summary>
        static IntPtr id_getSymbologyName;
#pragma warning disable 0169
        static Delegate GetGetSymbologyNameHandler ()
        {
            // Created once from n_GetSymbologyName.
            if (cb_getSymbologyName == null)
                cb_getSymbologyName = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSymbologyName);
            return cb_getSymbologyName;
        }

        /// <summary>
        /// Builds a new Java string from the managed SymbologyName for Java to receive.
        /// </summary>
        static IntPtr n_GetSymbologyName (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer keeps the caller's reference intact.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.SymbologyName);
        }
#pragma warning restore 0169

        public virtual unsafe string SymbologyName {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='getSymbologyName' and count(parameter)=0]"
            [global::Android.Runtime.RegisterAttribute ("getSymbologyName", "()Ljava/lang/String;", "GetGetSymbologyNameHandler")]
            get {
                // String-returning signature, resolved once.
                if (id_getSymbologyName == IntPtr.Zero)
                    id_getSymbologyName = JNIEnv.GetMethodID (class_ref, "getSymbologyName", "()Ljava/lang/String;");
                // The Java string is converted and its local reference released through
                // TransferLocalRef in either branch.
                if (GetType () == ThresholdType)
                    return JNIEnv.GetString (global::Android.Runtime.JNIEnv.CallObjectMethod  (Handle, id_getSymbologyName), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
                else
                    return JNIEnv.GetString (global::Android.Runtime.JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSymbologyName", "()Ljava/lang/String;")), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate for Java calls of getRawData.
        /// </summary>
        static Delegate cb_getRawData;
        /// <summary>
        /// Method id cache for getRawData.
        /// </summary>
        static IntPtr id_getRawData;
#pragma warning disable 0169
        static Delegate GetGetRawDataHandler ()
        {
            // Object-returning delegate, since a Java array comes back as a handle.
            if (cb_getRawData == null)
                cb_getRawData = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRawData);
            return cb_getRawData;
        }

        /// <summary>
        /// Lets a managed override of GetRawData supply the bytes Java receives.
        /// </summary>
        static IntPtr n_GetRawData (IntPtr jnienv, IntPtr native__this)
        {
            // Peer lookup with DoNotTransfer.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // NewArray builds a Java byte array from the managed result and returns its reference
            // to Java.
            return JNIEnv.NewArray (__this.GetRawData ());
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='getRawData' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute ("getRawData", "()[B", "GetGetRawDataHandler")]
        public virtual unsafe byte[] GetRawData ()
        {
            // "()[B" means no arguments and a Java byte array result.
            if (id_getRawData == IntPtr.Zero)
                id_getRawData = JNIEnv.GetMethodID (class_ref, "getRawData", "()[B");
            // GetArray turns the returned Java array into a managed array of element type byte and
            // takes over the local reference; the cast to byte[] relies on that element type.
            if (GetType () == ThresholdType)
                return (byte[]) JNIEnv.GetArray (global::Android.Runtime.JNIEnv.CallObjectMethod  (Handle, id_getRawData), global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (byte));
            else
                return (byte[]) JNIEnv.GetArray (global::Android.Runtime.JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRawData", "()[B")), global::Android.Runtime.JniHandleOwnership.TransferLocalRef, typeof (byte));
        }

        /// <summary>
        /// Delegate for Java calls of release(long).
        /// </summary>
        static Delegate cb_release_J;
        /// <summary>
        /// Method id cache for release.
        /// </summary>
        static IntPtr id_release_J;
#pragma warning disable 0169
        static Delegate GetRelease_JHandler ()
        {
            // Action shape with a long argument, matching a void Java method that takes a long.
            if (cb_release_J == null)
                cb_release_J = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_Release_J);
            return cb_release_J;
        }

        /// <summary>
        /// Forwards Java's release call, with the same long argument, to the managed virtual
        /// Release, so a subclass override receives it.
        /// </summary>
        static void n_Release_J (IntPtr jnienv, IntPtr native__this, long p0)
        {
            // Peer resolved without taking over native__this.
            global::DraveLix.Android.Recognition.Barcode __this = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Recognition.Barcode> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
            // The long argument reaches the managed override unchanged.
            __this.Release (p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='release' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute ("release", "(J)V", "GetRelease_JHandler")]
        protected override unsafe void Release (long p0)
        {
            // Also overrides a base member; the "(J)V" signature means one long argument and no
            // result, J being JNI's code for long.
            if (id_release_J == IntPtr.Zero)
                id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");
            // One stack JValue for the long argument.
            global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [1];
            // The long is passed by value.
            __args [0] = new global::Android.Runtime.JValue (p0);
            // A void call returns nothing, so no reference needs releasing afterwards; the
            // subclass branch again goes nonvirtually through ThresholdClass.
            if (GetType () == ThresholdType)
                global::Android.Runtime.JNIEnv.CallVoidMethod  (Handle, id_release_J, __args);
            else
                global::Android.Runtime.JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "release", "(J)V"), __args);
        }

        /// <summary>
        /// Static method id. The RegisterAttribute names no handler, because a static Java method
        /// cannot be overridden from a managed subclass.
        /// </summary>
        static IntPtr id_symbologyToString_I;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Barcode']/method[@name='symbologyToString' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.RegisterAttribute ("symbologyToString", "(I)Ljava/lang/String;", "")]
        public static unsafe string SymbologyToString (int p0)
        {
            // Looked up with GetStaticMethodID, which is required for a static Java method.
            if (id_symbologyToString_I == IntPtr.Zero)
                id_symbologyToString_I = JNIEnv.GetStaticMethodID (class_ref, "symbologyToString", "(I)Ljava/lang/String;");
            // One stack JValue holding the int argument.
            global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [1];
            __args [0] = new global::Android.Runtime.JValue (p0);
            // Static call on class_ref with no threshold check, since there is no instance to
            // dispatch on; the returned Java string is converted and its local reference released.
            return JNIEnv.GetString (global::Android.Runtime.JNIEnv.CallStaticObjectMethod  (class_ref, id_symbologyToString_I, __args), global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
        }

    }
}
