/*
 * Exposes static methods of the Java Native class to C# through JNI, with one thin wrapper for
 * each Java method. Every wrapper looks up its Java method ID on first use from the class
 * reference and a JNI signature string, stores the ID in a static field, and reuses it on later
 * calls. The first six wrappers take no arguments; the rest take a long p0 first and, for setters,
 * a new value second. Only method IDs are kept on the C# side, so every returned value comes fresh
 * from Java on each call. Strings are converted between .NET and Java, and each wrapper releases
 * its temporary Java references before returning.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']"
    public partial class Native : global::Java.Lang.Object {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='SP_PARSER_TYPE_DLID_get' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("SP_PARSER_TYPE_DLID_get", "()I", "")]
        public static int SP_PARSER_TYPE_DLID_get()
        {
            // The ID is looked up only while its field still holds IntPtr.Zero, so the search by
            // name and signature runs on the first call and later calls skip it. The signature
            // "()I" means no parameters and an int result.
            if ((id_SP_PARSER_TYPE_DLID_get == IntPtr.Zero))
                id_SP_PARSER_TYPE_DLID_get = JNIEnv.GetStaticMethodID(class_ref, "SP_PARSER_TYPE_DLID_get", "()I");
            // A Java int and a C# int are both 32 bits wide, so CallStaticIntMethod hands back the
            // value without a conversion step.
            return JNIEnv.CallStaticIntMethod(class_ref, id_SP_PARSER_TYPE_DLID_get);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='SP_PARSER_TYPE_GS1_AI_get' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("SP_PARSER_TYPE_GS1_AI_get", "()I", "")]
        public static int SP_PARSER_TYPE_GS1_AI_get()
        {
            // This check tests its own field, id_SP_PARSER_TYPE_GS1_AI_get. Each Java method
            // therefore keeps a separate cached ID, and a lookup for one wrapper never fills in
            // another wrapper's field.
            if ((id_SP_PARSER_TYPE_GS1_AI_get == IntPtr.Zero))
                id_SP_PARSER_TYPE_GS1_AI_get = JNIEnv.GetStaticMethodID(class_ref, "SP_PARSER_TYPE_GS1_AI_get", "()I");
            // No arguments are passed, so the call needs only the class reference and the cached
            // ID.
            return JNIEnv.CallStaticIntMethod(class_ref, id_SP_PARSER_TYPE_GS1_AI_get);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='SP_PARSER_TYPE_HIBC_get' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("SP_PARSER_TYPE_HIBC_get", "()I", "")]
        public static int SP_PARSER_TYPE_HIBC_get()
        {
            // The name and signature must match the Java method exactly. The field is written only
            // after GetStaticMethodID has returned an ID.
            if ((id_SP_PARSER_TYPE_HIBC_get == IntPtr.Zero))
                id_SP_PARSER_TYPE_HIBC_get = JNIEnv.GetStaticMethodID(class_ref, "SP_PARSER_TYPE_HIBC_get", "()I");
            // Each call crosses JNI again, because nothing here keeps the result. A caller that
            // reads this value in a loop pays that cost on every pass.
            return JNIEnv.CallStaticIntMethod(class_ref, id_SP_PARSER_TYPE_HIBC_get);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='SP_PARSER_TYPE_MRTD_get' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("SP_PARSER_TYPE_MRTD_get", "()I", "")]
        public static int SP_PARSER_TYPE_MRTD_get()
        {
            // Only the method ID is cached, never the returned value. If the Java side changes
            // what it returns, the next call sees the change.
            if ((id_SP_PARSER_TYPE_MRTD_get == IntPtr.Zero))
                id_SP_PARSER_TYPE_MRTD_get = JNIEnv.GetStaticMethodID(class_ref, "SP_PARSER_TYPE_MRTD_get", "()I");
            // The result is passed through as a plain int, with no range check or mapping on the
            // C# side.
            return JNIEnv.CallStaticIntMethod(class_ref, id_SP_PARSER_TYPE_MRTD_get);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='SP_PARSER_TYPE_SWISSQR_get' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("SP_PARSER_TYPE_SWISSQR_get", "()I", "")]
        public static int SP_PARSER_TYPE_SWISSQR_get()
        {
            // The check and the store are not guarded by a lock. Two threads arriving together may
            // each run the lookup, and each then writes an ID into the field.
            if ((id_SP_PARSER_TYPE_SWISSQR_get == IntPtr.Zero))
                id_SP_PARSER_TYPE_SWISSQR_get = JNIEnv.GetStaticMethodID(class_ref, "SP_PARSER_TYPE_SWISSQR_get", "()I");
            // Same no-argument int call as the other parser wrappers; only the cached ID and the
            // Java method differ.
            return JNIEnv.CallStaticIntMethod(class_ref, id_SP_PARSER_TYPE_SWISSQR_get);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='SP_TRUE_get' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("SP_TRUE_get", "()I", "")]
        public static int SP_TRUE_get()
        {
            // The signature string here must agree with the RegisterAttribute above and with the
            // call below. "()I" pairs with CallStaticIntMethod.
            if ((id_SP_TRUE_get == IntPtr.Zero))
                id_SP_TRUE_get = JNIEnv.GetStaticMethodID(class_ref, "SP_TRUE_get", "()I");
            // The value is returned as an int; nothing here turns it into a bool or compares it
            // with anything.
            return JNIEnv.CallStaticIntMethod(class_ref, id_SP_TRUE_get);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScDefaultRestrictedScanAreaSizeLandscape_get' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("ScDefaultRestrictedScanAreaSizeLandscape_get", "()J", "")]
        public static long ScDefaultRestrictedScanAreaSizeLandscape_get()
        {
            // The signature here is "()J", so this method has no parameters and returns a Java
            // long. The lookup and the call both use the long forms.
            if ((id_ScDefaultRestrictedScanAreaSizeLandscape_get == IntPtr.Zero))
                id_ScDefaultRestrictedScanAreaSizeLandscape_get = JNIEnv.GetStaticMethodID(class_ref, "ScDefaultRestrictedScanAreaSizeLandscape_get", "()J");
            // CallStaticLongMethod returns the 64-bit Java long as a C# long. The call form has to
            // match the J return type recorded in the signature used for the lookup.
            return JNIEnv.CallStaticLongMethod(class_ref, id_ScDefaultRestrictedScanAreaSizeLandscape_get);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScDefaultRestrictedScanAreaSizePortrait_get' and count(parameter)=0]"
        [global::Android.Runtime.RegisterAttribute("ScDefaultRestrictedScanAreaSizePortrait_get", "()J", "")]
        public static long ScDefaultRestrictedScanAreaSizePortrait_get()
        {
            // Same pattern as the landscape wrapper, but it caches into its own Portrait field.
            if ((id_ScDefaultRestrictedScanAreaSizePortrait_get == IntPtr.Zero))
                id_ScDefaultRestrictedScanAreaSizePortrait_get = JNIEnv.GetStaticMethodID(class_ref, "ScDefaultRestrictedScanAreaSizePortrait_get", "()J");
            // The 64-bit value is returned unchanged, as in the landscape wrapper.
            return JNIEnv.CallStaticLongMethod(class_ref, id_ScDefaultRestrictedScanAreaSizePortrait_get);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingArray_ranges_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingArray_ranges_get", "(J)J", "")]
        public static long ScEncodingArray_ranges_get(long p0)
        {
            // "(J)J" means one long parameter and a long result. The field name adds the parameter
            // letters from the signature: _J here, _JJ for "(JJ)V", _JI, _JF, and
            // _JLjava_lang_String_ for a long followed by a String.
            if ((id_ScEncodingArray_ranges_get_J == IntPtr.Zero))
                id_ScEncodingArray_ranges_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingArray_ranges_get", "(J)J");
            // p0 is wrapped in a JValue so it travels as a Java long. For example,
            // ScEncodingArray_ranges_get(5) sends the long 5 and returns whatever long the Java
            // method gives back for that input.
            return JNIEnv.CallStaticLongMethod(class_ref, id_ScEncodingArray_ranges_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingArray_ranges_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingArray_ranges_set", "(JJ)V", "")]
        public static void ScEncodingArray_ranges_set(long p0, long p1)
        {
            // "(JJ)V" means two long parameters and no result. The void call form below matches
            // the V.
            if ((id_ScEncodingArray_ranges_set_JJ == IntPtr.Zero))
                id_ScEncodingArray_ranges_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingArray_ranges_set", "(JJ)V");
            // The JValues must follow the order of the signature, p0 and then p1. If they were
            // swapped, the new value would arrive at Java as the first parameter.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScEncodingArray_ranges_set_JJ, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingArray_size_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingArray_size_get", "(J)J", "")]
        public static long ScEncodingArray_size_get(long p0)
        {
            // The lookup uses its own _J field; sharing a field with ranges_get would send calls
            // to the wrong Java method.
            if ((id_ScEncodingArray_size_get_J == IntPtr.Zero))
                id_ScEncodingArray_size_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingArray_size_get", "(J)J");
            // Returns the Java long for p0 unchanged; no size check happens on the C# side.
            return JNIEnv.CallStaticLongMethod(class_ref, id_ScEncodingArray_size_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingArray_size_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingArray_size_set", "(JJ)V", "")]
        public static void ScEncodingArray_size_set(long p0, long p1)
        {
            // "(JJ)V" again; the lookup stores its ID in the size-specific _JJ field.
            if ((id_ScEncodingArray_size_set_JJ == IntPtr.Zero))
                id_ScEncodingArray_size_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingArray_size_set", "(JJ)V");
            // Both values are passed as Java longs in signature order. The method returns nothing,
            // so any outcome is visible only through a later call such as
            // ScEncodingArray_size_get.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScEncodingArray_size_set_JJ, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingRange_encoding_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingRange_encoding_get", "(J)Ljava/lang/String;", "")]
        public static string ScEncodingRange_encoding_get(long p0)
        {
            // The result is a Java String, so the signature ends in "Ljava/lang/String;". The call
            // must use the object form rather than a primitive one.
            if ((id_ScEncodingRange_encoding_get_J == IntPtr.Zero))
                id_ScEncodingRange_encoding_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingRange_encoding_get", "(J)Ljava/lang/String;");
            // CallStaticObjectMethod returns a local JNI reference. TransferLocalRef hands that
            // reference to GetString, which converts it to a .NET string and releases it, so no
            // local reference remains after the return.
            return JNIEnv.GetString(JNIEnv.CallStaticObjectMethod(class_ref, id_ScEncodingRange_encoding_get_J, new JValue(p0)), JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingRange_encoding_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingRange_encoding_set", "(JLjava/lang/String;)V", "")]
        public static void ScEncodingRange_encoding_set(long p0, string p1)
        {
            // "(JLjava/lang/String;)V" means a long, then a String, and no result. In the field
            // name the slashes and the semicolon become underscores.
            if ((id_ScEncodingRange_encoding_set_JLjava_lang_String_ == IntPtr.Zero))
                id_ScEncodingRange_encoding_set_JLjava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingRange_encoding_set", "(JLjava/lang/String;)V");
            // The .NET string is copied into a new Java String. NewString returns a local
            // reference that this method owns and must delete.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            // The try block wraps only the call, so the reference created just above is released
            // whether the call returns normally or throws.
            try {
                // native_p1 fills the String parameter, so the Java side receives the Java string
                // object rather than anything .NET-specific.
                JNIEnv.CallStaticVoidMethod(class_ref, id_ScEncodingRange_encoding_set_JLjava_lang_String_, new JValue(p0), new JValue(native_p1));
            } finally {
                // Deleting the local reference keeps repeated setter calls from piling up
                // references in the current JNI frame. If the Java side stored the string, its own
                // reference keeps the object alive.
                JNIEnv.DeleteLocalRef(native_p1);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingRange_end_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingRange_end_get", "(J)J", "")]
        public static long ScEncodingRange_end_get(long p0)
        {
            // The end wrapper uses the same "(J)J" shape as start, with a separate cached field.
            if ((id_ScEncodingRange_end_get_J == IntPtr.Zero))
                id_ScEncodingRange_end_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingRange_end_get", "(J)J");
            // The long is returned exactly as Java produced it. Nothing checks it against the
            // start value.
            return JNIEnv.CallStaticLongMethod(class_ref, id_ScEncodingRange_end_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingRange_end_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingRange_end_set", "(JJ)V", "")]
        public static void ScEncodingRange_end_set(long p0, long p1)
        {
            // The setter's ID lives in its own _JJ field, apart from the getter's _J field.
            if ((id_ScEncodingRange_end_set_JJ == IntPtr.Zero))
                id_ScEncodingRange_end_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingRange_end_set", "(JJ)V");
            // p0 first, then the new end value, both as Java longs. Nothing here compares the end
            // value with the start value.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScEncodingRange_end_set_JJ, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingRange_start_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingRange_start_get", "(J)J", "")]
        public static long ScEncodingRange_start_get(long p0)
        {
            // The ID is looked up lazily, as in the end wrapper. The two differ only in the Java
            // method name.
            if ((id_ScEncodingRange_start_get_J == IntPtr.Zero))
                id_ScEncodingRange_start_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingRange_start_get", "(J)J");
            // Returns the Java long for p0 as is.
            return JNIEnv.CallStaticLongMethod(class_ref, id_ScEncodingRange_start_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScEncodingRange_start_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScEncodingRange_start_set", "(JJ)V", "")]
        public static void ScEncodingRange_start_set(long p0, long p1)
        {
            // "(JJ)V" for the start setter, cached separately from the start getter.
            if ((id_ScEncodingRange_start_set_JJ == IntPtr.Zero))
                id_ScEncodingRange_start_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScEncodingRange_start_set", "(JJ)V");
            // Values go in the order p0 then p1. Setting start and end in either order makes two
            // separate Java calls, with no check between them here.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScEncodingRange_start_set_JJ, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScError_code_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScError_code_get", "(J)J", "")]
        public static long ScError_code_get(long p0)
        {
            // The code is read as a long ("(J)J"), not an int, so the full 64-bit value reaches
            // C#.
            if ((id_ScError_code_get_J == IntPtr.Zero))
                id_ScError_code_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScError_code_get", "(J)J");
            // Returns the Java long for p0 unchanged.
            return JNIEnv.CallStaticLongMethod(class_ref, id_ScError_code_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScError_code_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScError_code_set", "(JJ)V", "")]
        public static void ScError_code_set(long p0, long p1)
        {
            // The lookup caches into id_ScError_code_set_JJ on the first call.
            if ((id_ScError_code_set_JJ == IntPtr.Zero))
                id_ScError_code_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScError_code_set", "(JJ)V");
            // Two longs, no result. The value written is exactly p1.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScError_code_set_JJ, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScError_message_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScError_message_get", "(J)Ljava/lang/String;", "")]
        public static string ScError_message_get(long p0)
        {
            // Same String-returning shape as ScEncodingRange_encoding_get, with its own method ID.
            if ((id_ScError_message_get_J == IntPtr.Zero))
                id_ScError_message_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScError_message_get", "(J)Ljava/lang/String;");
            // The returned local reference is taken over and released by GetString through
            // TransferLocalRef, so the caller gets only a .NET string.
            return JNIEnv.GetString(JNIEnv.CallStaticObjectMethod(class_ref, id_ScError_message_get_J, new JValue(p0)), JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScError_message_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.lang.String']]"
        [global::Android.Runtime.RegisterAttribute("ScError_message_set", "(JLjava/lang/String;)V", "")]
        public static void ScError_message_set(long p0, string p1)
        {
            // The lookup uses the long-then-String signature, as in the encoding setter.
            if ((id_ScError_message_set_JLjava_lang_String_ == IntPtr.Zero))
                id_ScError_message_set_JLjava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "ScError_message_set", "(JLjava/lang/String;)V");
            // Creates a Java copy of p1 that must be released below.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            // Only the JNI call sits inside the try block, so the release in finally always runs
            // once the local reference exists.
            try {
                // native_p1 is passed as the second JValue, matching the String position in the
                // signature.
                JNIEnv.CallStaticVoidMethod(class_ref, id_ScError_message_set_JLjava_lang_String_, new JValue(p0), new JValue(native_p1));
            } finally {
                // Releasing the reference in finally keeps an exception from the Java call from
                // leaking it.
                JNIEnv.DeleteLocalRef(native_p1);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusEvent_range_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusEvent_range_get", "(J)I", "")]
        public static int ScFocusEvent_range_get(long p0)
        {
            // "(J)I" mixes types: a long goes in and an int comes out, so the call below uses the
            // int form.
            if ((id_ScFocusEvent_range_get_J == IntPtr.Zero))
                id_ScFocusEvent_range_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusEvent_range_get", "(J)I");
            // Returns the Java int for p0.
            return JNIEnv.CallStaticIntMethod(class_ref, id_ScFocusEvent_range_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusEvent_range_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusEvent_range_set", "(JI)V", "")]
        public static void ScFocusEvent_range_set(long p0, int p1)
        {
            // "(JI)V" means a long then an int, with no result. The field suffix _JI records those
            // two letters.
            if ((id_ScFocusEvent_range_set_JI == IntPtr.Zero))
                id_ScFocusEvent_range_set_JI = JNIEnv.GetStaticMethodID(class_ref, "ScFocusEvent_range_set", "(JI)V");
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusEvent_range_set_JI, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusEvent_rect_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusEvent_rect_get", "(J)J", "")]
        public static long ScFocusEvent_rect_get(long p0)
        {
            // This field is a long ("(J)J"), unlike the int-typed range and trigger fields of the
            // same Java class.
            if ((id_ScFocusEvent_rect_get_J == IntPtr.Zero))
                id_ScFocusEvent_rect_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusEvent_rect_get", "(J)J");
            // Returns the long from Java unchanged; nothing here reads further into it.
            return JNIEnv.CallStaticLongMethod(class_ref, id_ScFocusEvent_rect_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusEvent_rect_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusEvent_rect_set", "(JJ)V", "")]
        public static void ScFocusEvent_rect_set(long p0, long p1)
        {
            // The ID is cached in the rect-specific _JJ field.
            if ((id_ScFocusEvent_rect_set_JJ == IntPtr.Zero))
                id_ScFocusEvent_rect_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScFocusEvent_rect_set", "(JJ)V");
            // Passes p0 and the new long in signature order.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusEvent_rect_set_JJ, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusEvent_trigger_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusEvent_trigger_get", "(J)I", "")]
        public static int ScFocusEvent_trigger_get(long p0)
        {
            // Another "(J)I" getter, with its own lazily filled ID.
            if ((id_ScFocusEvent_trigger_get_J == IntPtr.Zero))
                id_ScFocusEvent_trigger_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusEvent_trigger_get", "(J)I");
            // Returns the int as Java gives it; no mapping happens here.
            return JNIEnv.CallStaticIntMethod(class_ref, id_ScFocusEvent_trigger_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusEvent_trigger_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusEvent_trigger_set", "(JI)V", "")]
        public static void ScFocusEvent_trigger_set(long p0, int p1)
        {
            // "(JI)V", cached separately from ScFocusEvent_range_set even though the signatures
            // are the same.
            if ((id_ScFocusEvent_trigger_set_JI == IntPtr.Zero))
                id_ScFocusEvent_trigger_set_JI = JNIEnv.GetStaticMethodID(class_ref, "ScFocusEvent_trigger_set", "(JI)V");
            // The int p1 travels as a Java int, second after p0.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusEvent_trigger_set_JI, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_auto_focus_trigger_interval_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_auto_focus_trigger_interval_get", "(J)F", "")]
        public static float ScFocusOptions_auto_focus_trigger_interval_get(long p0)
        {
            // "(J)F" means a long in and a Java float out.
            if ((id_ScFocusOptions_auto_focus_trigger_interval_get_J == IntPtr.Zero))
                id_ScFocusOptions_auto_focus_trigger_interval_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_auto_focus_trigger_interval_get", "(J)F");
            // A Java float and a C# float are both 32-bit IEEE values, so CallStaticFloatMethod
            // returns the value without conversion.
            return JNIEnv.CallStaticFloatMethod(class_ref, id_ScFocusOptions_auto_focus_trigger_interval_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_auto_focus_trigger_interval_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='float']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_auto_focus_trigger_interval_set", "(JF)V", "")]
        public static void ScFocusOptions_auto_focus_trigger_interval_set(long p0, float p1)
        {
            // "(JF)V" means a long then a float, with no result.
            if ((id_ScFocusOptions_auto_focus_trigger_interval_set_JF == IntPtr.Zero))
                id_ScFocusOptions_auto_focus_trigger_interval_set_JF = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_auto_focus_trigger_interval_set", "(JF)V");
            // For example, a call with p1 = 0.5f sends p0 as a long and 0.5 as a float. Nothing on
            // the C# side checks the value's range.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusOptions_auto_focus_trigger_interval_set_JF, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_focus_at_point_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_focus_at_point_get", "(J)I", "")]
        public static int ScFocusOptions_focus_at_point_get(long p0)
        {
            // "(J)I": the value comes back as an int, not a bool, so callers compare it
            // themselves.
            if ((id_ScFocusOptions_focus_at_point_get_J == IntPtr.Zero))
                id_ScFocusOptions_focus_at_point_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_focus_at_point_get", "(J)I");
            // Returns the Java int for p0.
            return JNIEnv.CallStaticIntMethod(class_ref, id_ScFocusOptions_focus_at_point_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_focus_at_point_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_focus_at_point_set", "(JI)V", "")]
        public static void ScFocusOptions_focus_at_point_set(long p0, int p1)
        {
            // The ID is cached under the _JI suffix for the long-int signature.
            if ((id_ScFocusOptions_focus_at_point_set_JI == IntPtr.Zero))
                id_ScFocusOptions_focus_at_point_set_JI = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_focus_at_point_set", "(JI)V");
            // p1 is sent exactly as given; any value of an int is accepted here.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusOptions_focus_at_point_set_JI, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_primary_range_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_primary_range_get", "(J)I", "")]
        public static int ScFocusOptions_primary_range_get(long p0)
        {
            // Same lazy "(J)I" lookup, stored in the primary_range field.
            if ((id_ScFocusOptions_primary_range_get_J == IntPtr.Zero))
                id_ScFocusOptions_primary_range_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_primary_range_get", "(J)I");
            // Returns the int from Java without mapping it.
            return JNIEnv.CallStaticIntMethod(class_ref, id_ScFocusOptions_primary_range_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_primary_range_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_primary_range_set", "(JI)V", "")]
        public static void ScFocusOptions_primary_range_set(long p0, int p1)
        {
            // The setter's ID is kept apart from the getter's, since the two signatures differ.
            if ((id_ScFocusOptions_primary_range_set_JI == IntPtr.Zero))
                id_ScFocusOptions_primary_range_set_JI = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_primary_range_set", "(JI)V");
            // p0 then p1, as a long and an int.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusOptions_primary_range_set_JI, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_requires_initial_manual_focus_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_requires_initial_manual_focus_get", "(J)I", "")]
        public static int ScFocusOptions_requires_initial_manual_focus_get(long p0)
        {
            // The lookup runs on first use, like the other focus-option getters.
            if ((id_ScFocusOptions_requires_initial_manual_focus_get_J == IntPtr.Zero))
                id_ScFocusOptions_requires_initial_manual_focus_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_requires_initial_manual_focus_get", "(J)I");
            // The int is returned as is; nothing here treats it as true or false.
            return JNIEnv.CallStaticIntMethod(class_ref, id_ScFocusOptions_requires_initial_manual_focus_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_requires_initial_manual_focus_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_requires_initial_manual_focus_set", "(JI)V", "")]
        public static void ScFocusOptions_requires_initial_manual_focus_set(long p0, int p1)
        {
            // "(JI)V", cached in its own field.
            if ((id_ScFocusOptions_requires_initial_manual_focus_set_JI == IntPtr.Zero))
                id_ScFocusOptions_requires_initial_manual_focus_set_JI = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_requires_initial_manual_focus_set", "(JI)V");
            // Passes p1 unchanged as a Java int.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusOptions_requires_initial_manual_focus_set_JI, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_secondary_range_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_secondary_range_get", "(J)I", "")]
        public static int ScFocusOptions_secondary_range_get(long p0)
        {
            // Same shape as the primary_range getter, but it reads a separate Java method.
            if ((id_ScFocusOptions_secondary_range_get_J == IntPtr.Zero))
                id_ScFocusOptions_secondary_range_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_secondary_range_get", "(J)I");
            // Returns the int for p0.
            return JNIEnv.CallStaticIntMethod(class_ref, id_ScFocusOptions_secondary_range_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_secondary_range_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_secondary_range_set", "(JI)V", "")]
        public static void ScFocusOptions_secondary_range_set(long p0, int p1)
        {
            // The ID is cached for the secondary_range setter only.
            if ((id_ScFocusOptions_secondary_range_set_JI == IntPtr.Zero))
                id_ScFocusOptions_secondary_range_set_JI = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_secondary_range_set", "(JI)V");
            // Sends p0 and the int p1 in signature order.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusOptions_secondary_range_set_JI, new JValue(p0), new JValue(p1));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_supported_focus_modes_get' and count(parameter)=1 and parameter[1][@type='long']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_supported_focus_modes_get", "(J)I", "")]
        public static int ScFocusOptions_supported_focus_modes_get(long p0)
        {
            // "(J)I" getter, with the ID looked up on first use.
            if ((id_ScFocusOptions_supported_focus_modes_get_J == IntPtr.Zero))
                id_ScFocusOptions_supported_focus_modes_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_supported_focus_modes_get", "(J)I");
            // The whole int comes back as Java returns it; nothing here splits it into separate
            // values.
            return JNIEnv.CallStaticIntMethod(class_ref, id_ScFocusOptions_supported_focus_modes_get_J, new JValue(p0));
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Native']/method[@name='ScFocusOptions_supported_focus_modes_set' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='int']]"
        [global::Android.Runtime.RegisterAttribute("ScFocusOptions_supported_focus_modes_set", "(JI)V", "")]
        public static void ScFocusOptions_supported_focus_modes_set(long p0, int p1)
        {
            // Last setter in this file, using the same lazy "(JI)V" lookup as the other int
            // setters.
            if ((id_ScFocusOptions_supported_focus_modes_set_JI == IntPtr.Zero))
                id_ScFocusOptions_supported_focus_modes_set_JI = JNIEnv.GetStaticMethodID(class_ref, "ScFocusOptions_supported_focus_modes_set", "(JI)V");
            // p1 is passed as one Java int, and the method returns nothing.
            JNIEnv.CallStaticVoidMethod(class_ref, id_ScFocusOptions_supported_focus_modes_set_JI, new JValue(p0), new JValue(p1));
        }
    }
}
