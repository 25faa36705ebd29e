/*
 * Exposes static methods of a Java class, reached through `class_ref`, as static C# methods by
 * calling them over JNI, so managed code can drive symbology settings, tracked objects, license
 * checking, parsing and transformations. Every wrapper follows the same path. It looks up the Java
 * method ID once and caches it in a static field, packs the arguments into a stack-allocated
 * `JValue` block in descriptor order, and makes the call. It then releases any Java local
 * references it created. Objects on the Java side are passed around as `long` handles that the
 * wrappers never interpret, so the order of creating, using and freeing them is left to callers.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition
{
    /// <summary>
    /// Native wrapper.
    /// </summary>
    public partial class Native : global::Java.Lang.Object {

        /// <summary>
        /// The Register attribute pairs this C# method with a Java name and JNI descriptor. `(JI)V`
        /// reads as a long and an int argument with a void return. The `GetStaticMethodID` call
        /// below repeats the same name and descriptor, so a change to one must be made to both or
        /// the lookup fails at run time.
        /// </summary>
        [global::Android.Runtime.Register("sc_symbology_settings_set_enabled", "(JI)V", "")]
        public unsafe static void Sc_symbology_settings_set_enabled (long __self, int symbology)
        {
            // The method ID is resolved only while the cached field is still `IntPtr.Zero`, so the
            // lookup cost is paid on the first call. If two threads race here, both perform the
            // lookup and store the same ID.
            if (id_sc_symbology_settings_set_enabled_JI == IntPtr.Zero)
                id_sc_symbology_settings_set_enabled_JI = JNIEnv.GetStaticMethodID (class_ref, "sc_symbology_settings_set_enabled", "(JI)V");
            // The argument block lives on the stack only for this call. Slot 0 and slot 1 must
            // keep the order of the descriptor's J then I, because JNI reads the slots by
            // position.
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (__self);
            __args [1] = new JValue (symbology);
            // `__self` is forwarded as a Java long exactly as the caller gave it, and nothing here
            // checks that it refers to a live object.
            JNIEnv.CallStaticVoidMethod (class_ref, id_sc_symbology_settings_set_enabled_JI, __args);
        }

        /// <summary>
        /// The descriptor `(JLjava/lang/String;I)V` means a long, a Java String and an int,
        /// returning nothing. The managed string therefore has to be turned into a Java string
        /// before the call.
        /// </summary>
        [global::Android.Runtime.Register ("sc_symbology_settings_set_extension_enabled", "(JLjava/lang/String;I)V", "")]
        public unsafe static void Sc_symbology_settings_set_extension_enabled (long __self, string extension, int enabled)
        {
            if (id_sc_symbology_settings_set_extension_enabled_JLjava_lang_String_I == IntPtr.Zero)
                id_sc_symbology_settings_set_extension_enabled_JLjava_lang_String_I = JNIEnv.GetStaticMethodID (class_ref, "sc_symbology_settings_set_extension_enabled", "(JLjava/lang/String;I)V");
            // `NewString` creates a Java string holding the managed text and returns a local
            // reference to it. That reference belongs to this method until it is deleted in the
            // `finally` block.
            IntPtr native_extension = JNIEnv.NewString (extension);
            // The `try` block ensures the local reference is released even if the Java method
            // throws. Local references pile up while managed code keeps calling into Java from the
            // same thread, so skipping the delete in a loop would grow that table.
            try {
                JValue* __args = stackalloc JValue [3];
                __args [0] = new JValue (__self);
                __args [1] = new JValue (native_extension);
                __args [2] = new JValue (enabled);
                JNIEnv.CallStaticVoidMethod (class_ref, id_sc_symbology_settings_set_extension_enabled_JLjava_lang_String_I, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_extension);
            }
        }

        /// <summary>
        /// The descriptor returns a Java String, so the wrapper converts the result into a managed
        /// string instead of handing back a raw reference.
        /// </summary>
        [global::Android.Runtime.Register ("sc_symbology_to_string", "(I)Ljava/lang/String;", "")]
        public unsafe static string Sc_symbology_to_string (int symbology)
        {
            if (id_sc_symbology_to_string_I == IntPtr.Zero)
                id_sc_symbology_to_string_I = JNIEnv.GetStaticMethodID (class_ref, "sc_symbology_to_string", "(I)Ljava/lang/String;");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (symbology);
            // `TransferLocalRef` gives the returned local reference to `GetString`. `GetString`
            // reads the Java string into a managed string and releases the reference, which is why
            // no `DeleteLocalRef` follows.
            return JNIEnv.GetString (JNIEnv.CallStaticObjectMethod (class_ref, id_sc_symbology_to_string_I, __args), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Takes a tracked-object handle and returns the long the Java method produces, with the
        /// same caching and packing steps as above.
        /// </summary>
        [global::Android.Runtime.Register ("sc_tracked_object_get_id", "(J)J", "")]
        public unsafe static long Sc_tracked_object_get_id (long trackedObject)
        {
            if (id_sc_tracked_object_get_id_J == IntPtr.Zero)
                id_sc_tracked_object_get_id_J = JNIEnv.GetStaticMethodID (class_ref, "sc_tracked_object_get_id", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (trackedObject);
            // The long result comes back unchanged; a zero or negative value is neither checked
            // nor translated here.
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sc_tracked_object_get_id_J, __args);
            return __ret;
        }

        /// <summary>
        /// The descriptor `(J)J` matches the id getter, so only the method name and the cached
        /// field differ. The returned long is passed through as a handle.
        /// </summary>
        [global::Android.Runtime.Register ("sc_tracked_object_get_location", "(J)J", "")]
        public unsafe static long Sc_tracked_object_get_location (long trackedObject)
        {
            if (id_sc_tracked_object_get_location_J == IntPtr.Zero)
                id_sc_tracked_object_get_location_J = JNIEnv.GetStaticMethodID (class_ref, "sc_tracked_object_get_location", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (trackedObject);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sc_tracked_object_get_location_J, __args);
            return __ret;
        }

        /// <summary>
        /// Returns an int rather than a long, so it calls `CallStaticIntMethod`. The returned type
        /// code is passed through without mapping it to any managed enum.
        /// </summary>
        [global::Android.Runtime.Register ("sc_tracked_object_get_type", "(J)I", "")]
        public unsafe static int Sc_tracked_object_get_type (long trackedObject)
        {
            if (id_sc_tracked_object_get_type_J == IntPtr.Zero)
                id_sc_tracked_object_get_type_J = JNIEnv.GetStaticMethodID (class_ref, "sc_tracked_object_get_type", "(J)I");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (trackedObject);
            var __ret = JNIEnv.CallStaticIntMethod  (class_ref, id_sc_tracked_object_get_type_J, __args);
            return __ret;
        }

        /// <summary>
        /// Takes three managed strings and a settings handle. The descriptor lists the three
        /// Strings first and the long last, which is the order the argument slots below follow.
        /// </summary>
        [global::Android.Runtime.Register ("sc_verify_license_key_and_restrict_settings", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;J)I", "")]
        public unsafe static int Sc_verify_license_key_and_restrict_settings (string licenseKey, string appKey, string deviceName, long settings)
        {
            if (id_sc_verify_license_key_and_restrict_settings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_J == IntPtr.Zero)
                id_sc_verify_license_key_and_restrict_settings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_J = JNIEnv.GetStaticMethodID (class_ref, "sc_verify_license_key_and_restrict_settings", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;J)I");
            // Each string becomes its own Java local reference. All three must be deleted after
            // the call, which the `finally` block does in the same order they were created.
            IntPtr native_licenseKey = JNIEnv.NewString (licenseKey);
            IntPtr native_appKey = JNIEnv.NewString (appKey);
            IntPtr native_deviceName = JNIEnv.NewString (deviceName);
            try {
                JValue* __args = stackalloc JValue [4];
                __args [0] = new JValue (native_licenseKey);
                __args [1] = new JValue (native_appKey);
                __args [2] = new JValue (native_deviceName);
                __args [3] = new JValue (settings);
                // Returning from inside the `try` block still runs the `finally` block. The int
                // result is computed first, then the three references are deleted, and only then
                // does the value reach the caller.
                return JNIEnv.CallStaticIntMethod  (class_ref, id_sc_verify_license_key_and_restrict_settings_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_J, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_licenseKey);
                JNIEnv.DeleteLocalRef (native_appKey);
                JNIEnv.DeleteLocalRef (native_deviceName);
            }
        }

        /// <summary>
        /// Passes the handle to the Java free method. Once this returns, the same handle must not
        /// be given to any other wrapper in this class.
        /// </summary>
        [global::Android.Runtime.Register ("sp_data_free", "(J)V", "")]
        public unsafe static void Sp_data_free (long data)
        {
            if (id_sp_data_free_J == IntPtr.Zero)
                id_sp_data_free_J = JNIEnv.GetStaticMethodID (class_ref, "sp_data_free", "(J)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (data);
            JNIEnv.CallStaticVoidMethod (class_ref, id_sp_data_free_J, __args);
        }

        /// <summary>
        /// Returns a long for the field's JSON values rather than a managed string, so any
        /// conversion or release of what the handle refers to is up to the caller.
        /// </summary>
        [global::Android.Runtime.Register ("sp_field_get_json_values", "(J)J", "")]
        public unsafe static long Sp_field_get_json_values (long field)
        {
            if (id_sp_field_get_json_values_J == IntPtr.Zero)
                id_sp_field_get_json_values_J = JNIEnv.GetStaticMethodID (class_ref, "sp_field_get_json_values", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (field);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_field_get_json_values_J, __args);
            return __ret;
        }

        /// <summary>
        /// Same shape as the JSON getter: one field handle in and one long out, with no conversion
        /// to managed text in this wrapper.
        /// </summary>
        [global::Android.Runtime.Register ("sp_field_get_name", "(J)J", "")]
        public unsafe static long Sp_field_get_name (long field)
        {
            if (id_sp_field_get_name_J == IntPtr.Zero)
                id_sp_field_get_name_J = JNIEnv.GetStaticMethodID (class_ref, "sp_field_get_name", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (field);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_field_get_name_J, __args);
            return __ret;
        }

        /// <summary>
        /// One field handle in and one long out. The long is returned as given, with no decoding
        /// into a string here.
        /// </summary>
        [global::Android.Runtime.Register ("sp_field_get_string_value", "(J)J", "")]
        public unsafe static long Sp_field_get_string_value (long field)
        {
            if (id_sp_field_get_string_value_J == IntPtr.Zero)
                id_sp_field_get_string_value_J = JNIEnv.GetStaticMethodID (class_ref, "sp_field_get_string_value", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (field);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_field_get_string_value_J, __args);
            return __ret;
        }

        /// <summary>
        /// Frees the parser behind the handle. Afterwards the handle must not be passed to the
        /// parse or option methods below.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_free", "(J)V", "")]
        public unsafe static void Sp_parser_free (long parser)
        {
            if (id_sp_parser_free_J == IntPtr.Zero)
                id_sp_parser_free_J = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_free", "(J)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (parser);
            JNIEnv.CallStaticVoidMethod (class_ref, id_sp_parser_free_J, __args);
        }

        /// <summary>
        /// The descriptor `(JI[J)J` takes a context handle, an int bit mask and a Java long array,
        /// and returns a new handle. The array has to be copied across before the call.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_new_with_context", "(JI[J)J", "")]
        public unsafe static long Sp_parser_new_with_context (long ctx, int transformationsBitMask, long[] transformations)
        {
            if (id_sp_parser_new_with_context_JIarrayJ == IntPtr.Zero)
                id_sp_parser_new_with_context_JIarrayJ = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_new_with_context", "(JI[J)J");
            // `NewArray` builds a Java long array whose contents are copied from the managed array
            // and returns a local reference to it.
            IntPtr native_transformations = JNIEnv.NewArray (transformations);
            long __ret;
            try {
                JValue* __args = stackalloc JValue [3];
                __args [0] = new JValue (ctx);
                __args [1] = new JValue (transformationsBitMask);
                __args [2] = new JValue (native_transformations);
                __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_parser_new_with_context_JIarrayJ, __args);
            } finally {
                // After the call, the Java array's contents are copied back into the managed array
                // and the local reference is released. Both steps are skipped when the managed
                // array is null.
                if (transformations != null) {
                    JNIEnv.CopyArray (native_transformations, transformations);
                    JNIEnv.DeleteLocalRef (native_transformations);
                }
            }
            // `GC.KeepAlive` keeps the managed array reachable at least until this point, after
            // the copy-back has finished using it.
            GC.KeepAlive (transformations);
            return __ret;
        }

        /// <summary>
        /// The descriptor `(J[B[J)I` takes a context handle, a byte array with the input and a long
        /// array, and returns an int status from the Java side.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_parse_string", "(J[B[J)I", "")]
        public unsafe static int Sp_parser_parse_string (long ctx, byte[] string_, long[] result)
        {
            if (id_sp_parser_parse_string_JarrayBarrayJ == IntPtr.Zero)
                id_sp_parser_parse_string_JarrayBarrayJ = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_parse_string", "(J[B[J)I");
            IntPtr native_string_ = JNIEnv.NewArray (string_);
            // The result array is copied into a fresh Java long array, so the Java method works on
            // a copy rather than on managed memory.
            IntPtr native_result = JNIEnv.NewArray (result);
            int __ret;
            try {
                JValue* __args = stackalloc JValue [3];
                __args [0] = new JValue (ctx);
                __args [1] = new JValue (native_string_);
                __args [2] = new JValue (native_result);
                __ret = JNIEnv.CallStaticIntMethod  (class_ref, id_sp_parser_parse_string_JarrayBarrayJ, __args);
            } finally {
                // The input bytes are copied back as well, so any change the Java method made to
                // its array also shows up in the caller's `string_`.
                if (string_ != null) {
                    JNIEnv.CopyArray (native_string_, string_);
                    JNIEnv.DeleteLocalRef (native_string_);
                }
                // Copying back is how results written by the Java method reach the caller. For
                // example, if a caller passes `new long[1]` and the Java side stores 42 at index
                // 0, then `result[0]` reads 42 after this method returns. If `result` is null,
                // nothing is copied.
                if (result != null) {
                    JNIEnv.CopyArray (native_result, result);
                    JNIEnv.DeleteLocalRef (native_result);
                }
            }
            // Both managed arrays are kept alive until after their copy-back blocks have run.
            GC.KeepAlive (string_);
            GC.KeepAlive (result);
            return __ret;
        }

        /// <summary>
        /// Frees the parse result behind the handle. The field and error getters that take this
        /// handle must not be used with it afterwards.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_result_free", "(J)V", "")]
        public unsafe static void Sp_parser_result_free (long result)
        {
            if (id_sp_parser_result_free_J == IntPtr.Zero)
                id_sp_parser_result_free_J = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_result_free", "(J)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (result);
            JNIEnv.CallStaticVoidMethod (class_ref, id_sp_parser_result_free_J, __args);
        }

        /// <summary>
        /// Returns a long for the result's error message, passed through without being turned into
        /// a managed string.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_result_get_error_message", "(J)J", "")]
        public unsafe static long Sp_parser_result_get_error_message (long result)
        {
            if (id_sp_parser_result_get_error_message_J == IntPtr.Zero)
                id_sp_parser_result_get_error_message_J = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_result_get_error_message", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (result);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_parser_result_get_error_message_J, __args);
            return __ret;
        }

        /// <summary>
        /// `index` is passed as a Java long, and the wrapper does no range check, so an index
        /// outside the result's fields goes to the Java side unchanged.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_result_get_field_by_index", "(JJ)J", "")]
        public unsafe static long Sp_parser_result_get_field_by_index (long result, long index)
        {
            if (id_sp_parser_result_get_field_by_index_JJ == IntPtr.Zero)
                id_sp_parser_result_get_field_by_index_JJ = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_result_get_field_by_index", "(JJ)J");
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (result);
            __args [1] = new JValue (index);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_parser_result_get_field_by_index_JJ, __args);
            return __ret;
        }

        /// <summary>
        /// The field name is converted to a Java string, the call is made, and the local reference
        /// is deleted in `finally` after the long result has been taken.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_result_get_field_by_name", "(JLjava/lang/String;)J", "")]
        public unsafe static long Sp_parser_result_get_field_by_name (long result, string name)
        {
            if (id_sp_parser_result_get_field_by_name_JLjava_lang_String_ == IntPtr.Zero)
                id_sp_parser_result_get_field_by_name_JLjava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_result_get_field_by_name", "(JLjava/lang/String;)J");
            IntPtr native_name = JNIEnv.NewString (name);
            try {
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (result);
                __args [1] = new JValue (native_name);
                return JNIEnv.CallStaticLongMethod  (class_ref, id_sp_parser_result_get_field_by_name_JLjava_lang_String_, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_name);
            }
        }

        /// <summary>
        /// Returns the field count as a long exactly as the Java method reports it.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_result_get_fields_count", "(J)J", "")]
        public unsafe static long Sp_parser_result_get_fields_count (long result)
        {
            if (id_sp_parser_result_get_fields_count_J == IntPtr.Zero)
                id_sp_parser_result_get_fields_count_J = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_result_get_fields_count", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (result);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_parser_result_get_fields_count_J, __args);
            return __ret;
        }

        /// <summary>
        /// One result handle in and one long out for the JSON values, with the same lookup and
        /// packing steps as the other getters.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_result_get_json_values", "(J)J", "")]
        public unsafe static long Sp_parser_result_get_json_values (long result)
        {
            if (id_sp_parser_result_get_json_values_J == IntPtr.Zero)
                id_sp_parser_result_get_json_values_J = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_result_get_json_values", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (result);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_parser_result_get_json_values_J, __args);
            return __ret;
        }

        /// <summary>
        /// The status is returned as an int; the wrapper does not convert it to a bool, so callers
        /// compare it themselves.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_result_is_ok", "(J)I", "")]
        public unsafe static int Sp_parser_result_is_ok (long result)
        {
            if (id_sp_parser_result_is_ok_J == IntPtr.Zero)
                id_sp_parser_result_is_ok_J = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_result_is_ok", "(J)I");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (result);
            var __ret = JNIEnv.CallStaticIntMethod  (class_ref, id_sp_parser_result_is_ok_J, __args);
            return __ret;
        }

        /// <summary>
        /// The options byte array is copied into Java before the call and back afterwards, with the
        /// copy-back skipped for a null array. The long the Java method returns is passed through.
        /// </summary>
        [global::Android.Runtime.Register ("sp_parser_set_options", "(J[B)J", "")]
        public unsafe static long Sp_parser_set_options (long ctx, byte[] options)
        {
            if (id_sp_parser_set_options_JarrayB == IntPtr.Zero)
                id_sp_parser_set_options_JarrayB = JNIEnv.GetStaticMethodID (class_ref, "sp_parser_set_options", "(J[B)J");
            IntPtr native_options = JNIEnv.NewArray (options);
            long __ret;
            try {
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (ctx);
                __args [1] = new JValue (native_options);
                __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_parser_set_options_JarrayB, __args);
            } finally {
                if (options != null) {
                    JNIEnv.CopyArray (native_options, options);
                    JNIEnv.DeleteLocalRef (native_options);
                }
            }
            GC.KeepAlive (options);
            return __ret;
        }

        /// <summary>
        /// Frees the transformation data behind the handle. Its getters must not be called with
        /// that handle afterwards.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_data_free", "(J)V", "")]
        public unsafe static void Sp_transformation_data_free (long data)
        {
            if (id_sp_transformation_data_free_J == IntPtr.Zero)
                id_sp_transformation_data_free_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_data_free", "(J)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (data);
            JNIEnv.CallStaticVoidMethod (class_ref, id_sp_transformation_data_free_J, __args);
        }

        /// <summary>
        /// Returns a long for the data's byte value; the wrapper does not read any bytes out of it.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_data_get_byte_value", "(J)J", "")]
        public unsafe static long Sp_transformation_data_get_byte_value (long data)
        {
            if (id_sp_transformation_data_get_byte_value_J == IntPtr.Zero)
                id_sp_transformation_data_get_byte_value_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_data_get_byte_value", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (data);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_data_get_byte_value_J, __args);
            return __ret;
        }

        /// <summary>
        /// Returns a long for the data's error message, unconverted, like the parser result's error
        /// getter.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_data_get_error_message", "(J)J", "")]
        public unsafe static long Sp_transformation_data_get_error_message (long data)
        {
            if (id_sp_transformation_data_get_error_message_J == IntPtr.Zero)
                id_sp_transformation_data_get_error_message_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_data_get_error_message", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (data);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_data_get_error_message_J, __args);
            return __ret;
        }

        /// <summary>
        /// One data handle in and one long out for the string value, with no managed string built
        /// here.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_data_get_string_value", "(J)J", "")]
        public unsafe static long Sp_transformation_data_get_string_value (long data)
        {
            if (id_sp_transformation_data_get_string_value_J == IntPtr.Zero)
                id_sp_transformation_data_get_string_value_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_data_get_string_value", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (data);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_data_get_string_value_J, __args);
            return __ret;
        }

        /// <summary>
        /// Unlike the tracked-object type getter, this descriptor returns a long, so the wrapper
        /// calls `CallStaticLongMethod` and returns a long.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_data_get_type", "(J)J", "")]
        public unsafe static long Sp_transformation_data_get_type (long data)
        {
            if (id_sp_transformation_data_get_type_J == IntPtr.Zero)
                id_sp_transformation_data_get_type_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_data_get_type", "(J)J");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (data);
            var __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_data_get_type_J, __args);
            return __ret;
        }

        /// <summary>
        /// The status is passed back as an int, the same way as for parser results.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_data_is_ok", "(J)I", "")]
        public unsafe static int Sp_transformation_data_is_ok (long data)
        {
            if (id_sp_transformation_data_is_ok_J == IntPtr.Zero)
                id_sp_transformation_data_is_ok_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_data_is_ok", "(J)I");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (data);
            var __ret = JNIEnv.CallStaticIntMethod  (class_ref, id_sp_transformation_data_is_ok_J, __args);
            return __ret;
        }

        /// <summary>
        /// The descriptor `(Ljava/lang/String;Ljava/lang/String;J[BJ)J` takes two Strings, a long,
        /// a byte array and a long. `length` travels separately from `raw` and is not checked
        /// against `raw.Length`, so a 10-byte array with a length of 4 reaches Java as exactly
        /// those two values.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_data_new", "(Ljava/lang/String;Ljava/lang/String;J[BJ)J", "")]
        public unsafe static long Sp_transformation_data_new (string uri, string mime, long flags, byte[] raw, long length)
        {
            if (id_sp_transformation_data_new_Ljava_lang_String_Ljava_lang_String_JarrayBJ == IntPtr.Zero)
                id_sp_transformation_data_new_Ljava_lang_String_Ljava_lang_String_JarrayBJ = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_data_new", "(Ljava/lang/String;Ljava/lang/String;J[BJ)J");
            IntPtr native_uri = JNIEnv.NewString (uri);
            IntPtr native_mime = JNIEnv.NewString (mime);
            // The byte array is copied into a new Java byte array, giving a third local reference
            // alongside the two strings.
            IntPtr native_raw = JNIEnv.NewArray (raw);
            long __ret;
            try {
                JValue* __args = stackalloc JValue [5];
                __args [0] = new JValue (native_uri);
                __args [1] = new JValue (native_mime);
                __args [2] = new JValue (flags);
                __args [3] = new JValue (native_raw);
                __args [4] = new JValue (length);
                __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_data_new_Ljava_lang_String_Ljava_lang_String_JarrayBJ, __args);
            } finally {
                // The string references are deleted unconditionally, but the byte array is copied
                // back and deleted only when `raw` is not null.
                JNIEnv.DeleteLocalRef (native_uri);
                JNIEnv.DeleteLocalRef (native_mime);
                if (raw != null) {
                    JNIEnv.CopyArray (native_raw, raw);
                    JNIEnv.DeleteLocalRef (native_raw);
                }
            }
            GC.KeepAlive (raw);
            return __ret;
        }

        /// <summary>
        /// The same creation call without a byte array. Only the two string references need
        /// releasing, and there is no copy-back step.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_data_new_no_raw", "(Ljava/lang/String;Ljava/lang/String;J)J", "")]
        public unsafe static long Sp_transformation_data_new_no_raw (string uri, string mime, long flags)
        {
            if (id_sp_transformation_data_new_no_raw_Ljava_lang_String_Ljava_lang_String_J == IntPtr.Zero)
                id_sp_transformation_data_new_no_raw_Ljava_lang_String_Ljava_lang_String_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_data_new_no_raw", "(Ljava/lang/String;Ljava/lang/String;J)J");
            IntPtr native_uri = JNIEnv.NewString (uri);
            IntPtr native_mime = JNIEnv.NewString (mime);
            try {
                JValue* __args = stackalloc JValue [3];
                __args [0] = new JValue (native_uri);
                __args [1] = new JValue (native_mime);
                __args [2] = new JValue (flags);
                return JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_data_new_no_raw_Ljava_lang_String_Ljava_lang_String_J, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_uri);
                JNIEnv.DeleteLocalRef (native_mime);
            }
        }

        [global::Android.Runtime.Register ("sp_transformation_free", "(J)V", "")]
        public unsafe static void Sp_transformation_free (long transformation)
        {
            if (id_sp_transformation_free_J == IntPtr.Zero)
                id_sp_transformation_free_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_free", "(J)V");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (transformation);
            JNIEnv.CallStaticVoidMethod (class_ref, id_sp_transformation_free_J, __args);
        }

        /// <summary>
        /// The JSON text is passed as a Java string between the context handle and `ops`, and its
        /// local reference is deleted after the call returns or throws.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_from_json", "(JLjava/lang/String;J)J", "")]
        public unsafe static long Sp_transformation_from_json (long ctx, string jstring, long ops)
        {
            if (id_sp_transformation_from_json_JLjava_lang_String_J == IntPtr.Zero)
                id_sp_transformation_from_json_JLjava_lang_String_J = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_from_json", "(JLjava/lang/String;J)J");
            IntPtr native_jstring = JNIEnv.NewString (jstring);
            try {
                JValue* __args = stackalloc JValue [3];
                __args [0] = new JValue (ctx);
                __args [1] = new JValue (native_jstring);
                __args [2] = new JValue (ops);
                return JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_from_json_JLjava_lang_String_J, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_jstring);
            }
        }

        /// <summary>
        /// The descriptor `()J` has no arguments, so there is no argument block and the overload
        /// without an argument pointer is used.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_new", "()J", "")]
        public static unsafe long Sp_transformation_new ()
        {
            if (id_sp_transformation_new == IntPtr.Zero)
                id_sp_transformation_new = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_new", "()J");
            return JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_new);
        }

        /// <summary>
        /// The descriptor `(J[J)J` takes a context handle and a long array of factory handles. The
        /// array is copied in before the call and copied back afterwards unless it is null.
        /// </summary>
        [global::Android.Runtime.Register ("sp_transformation_new_with_context", "(J[J)J", "")]
        public unsafe static long Sp_transformation_new_with_context (long ctx, long[] factories)
        {
            if (id_sp_transformation_new_with_context_JarrayJ == IntPtr.Zero)
                id_sp_transformation_new_with_context_JarrayJ = JNIEnv.GetStaticMethodID (class_ref, "sp_transformation_new_with_context", "(J[J)J");
            IntPtr native_factories = JNIEnv.NewArray (factories);
            long __ret;
            try {
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (ctx);
                __args [1] = new JValue (native_factories);
                __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_sp_transformation_new_with_context_JarrayJ, __args);
            } finally {
                if (factories != null) {
                    JNIEnv.CopyArray (native_factories, factories);
                    JNIEnv.DeleteLocalRef (native_factories);
                }
            }
            // Keeps `factories` reachable until after the copy-back has written into it.
            GC.KeepAlive (factories);
            return __ret;
        }
    }
}
