/*
 * Exposes a Java barcode-scanner settings object to C# through JNI. Each property or method looks
 * up a Java field or method ID once, caches it in a static field, and then calls into the Java
 * instance behind Handle. Calls also run the other way: the n_ static callbacks, reached through
 * the delegates named in each Register attribute, carry calls from Java into managed overrides.
 * Every instance member compares GetType() with ThresholdType. An exact instance gets a virtual
 * Java call; a managed subclass gets a nonvirtual call, so the Java implementation runs. Instances
 * come from CreateWithJson, CreateWithPreset, Clone, or runtime wrapping through the protected
 * constructor.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Org.Json;

namespace DraveLix.Android.Recognition
{
    /// <summary>
    /// Binds this managed type to the existing Java class named here. DoNotGenerateAcw tells the
    /// build not to emit a Java callable wrapper for it, because the Java side already defines the
    /// class.
    /// </summary>
    [Register("com/evsanix/recognition/BarcodeScannerSettings", DoNotGenerateAcw = true)]
    public class BarcodeScannerSettings : NativeHandle
    {
        /// <summary>
        /// Holds the JNI field ID of the static Java constant. IntPtr.Zero means it has not been
        /// looked up yet; after the first read, every later read reuses the stored ID.
        /// </summary>
        static IntPtr CAMERA_FOCUS_MODE_AUTO_jfieldId;

        /// <summary>
        /// Reads a Java static int constant. The value lives only on the Java side and is not
        /// mirrored in C#.
        /// </summary>
        [Register("CAMERA_FOCUS_MODE_AUTO")]
        public static int CameraFocusModeAuto
        {
            get
            {
                // "I" is the JNI type signature for a Java int, so this lookup matches only an int
                // field with exactly this name. A concurrent first read may look the ID up twice,
                // but both threads store the same ID.
                if (CAMERA_FOCUS_MODE_AUTO_jfieldId == IntPtr.Zero)
                    CAMERA_FOCUS_MODE_AUTO_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CAMERA_FOCUS_MODE_AUTO", "I");
                // Only the ID is cached, not the value: each property read crosses JNI and fetches
                // the current static int from the class.
                return JNIEnv.GetStaticIntField(class_ref, CAMERA_FOCUS_MODE_AUTO_jfieldId);
            }
        }

        /// <summary>
        /// Lazily filled field-ID cache for the fixed focus-mode constant. It uses the same
        /// zero-means-unset rule as the auto constant above.
        /// </summary>
        static IntPtr CAMERA_FOCUS_MODE_FIXED_jfieldId;

        /// <summary>
        /// FocusMode is a plain int property, and nothing in this class checks that it receives one
        /// of these focus-mode constants.
        /// </summary>
        [Register("CAMERA_FOCUS_MODE_FIXED")]
        public static int CameraFocusModeFixed
        {
            get
            {
                if (CAMERA_FOCUS_MODE_FIXED_jfieldId == IntPtr.Zero)
                    CAMERA_FOCUS_MODE_FIXED_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CAMERA_FOCUS_MODE_FIXED", "I");
                return JNIEnv.GetStaticIntField(class_ref, CAMERA_FOCUS_MODE_FIXED_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the manual focus-mode constant. It stays zero until the first read of
        /// CameraFocusModeManual.
        /// </summary>
        static IntPtr CAMERA_FOCUS_MODE_MANUAL_jfieldId;

        [Register("CAMERA_FOCUS_MODE_MANUAL")]
        public static int CameraFocusModeManual
        {
            get
            {
                // The field name string must match the Java declaration exactly; a mismatch makes
                // GetStaticFieldID fail at the first read rather than at load time.
                if (CAMERA_FOCUS_MODE_MANUAL_jfieldId == IntPtr.Zero)
                    CAMERA_FOCUS_MODE_MANUAL_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CAMERA_FOCUS_MODE_MANUAL", "I");
                return JNIEnv.GetStaticIntField(class_ref, CAMERA_FOCUS_MODE_MANUAL_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the unknown focus-mode constant, filled on first access like the
        /// others.
        /// </summary>
        static IntPtr CAMERA_FOCUS_MODE_UNKNOWN_jfieldId;

        [Register("CAMERA_FOCUS_MODE_UNKNOWN")]
        public static int CameraFocusModeUnknown
        {
            get
            {
                if (CAMERA_FOCUS_MODE_UNKNOWN_jfieldId == IntPtr.Zero)
                    CAMERA_FOCUS_MODE_UNKNOWN_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CAMERA_FOCUS_MODE_UNKNOWN", "I");
                // The int value comes from the Java class on every call, so C# code comparing
                // FocusMode against it gets whatever Java currently declares.
                return JNIEnv.GetStaticIntField(class_ref, CAMERA_FOCUS_MODE_UNKNOWN_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the first of the three code-location constants.
        /// </summary>
        static IntPtr CODE_LOCATION_HINT_jfieldId;

        /// <summary>
        /// CodeLocationConstraint1d and CodeLocationConstraint2d take plain ints, and this class
        /// does not tie them to these code-location constants.
        /// </summary>
        [Register("CODE_LOCATION_HINT")]
        public static int CodeLocationHint
        {
            get
            {
                if (CODE_LOCATION_HINT_jfieldId == IntPtr.Zero)
                    CODE_LOCATION_HINT_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CODE_LOCATION_HINT", "I");
                return JNIEnv.GetStaticIntField(class_ref, CODE_LOCATION_HINT_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the ignore variant of the code-location constants.
        /// </summary>
        static IntPtr CODE_LOCATION_IGNORE_jfieldId;

        [Register("CODE_LOCATION_IGNORE")]
        public static int CodeLocationIgnore
        {
            get
            {
                if (CODE_LOCATION_IGNORE_jfieldId == IntPtr.Zero)
                    CODE_LOCATION_IGNORE_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CODE_LOCATION_IGNORE", "I");
                return JNIEnv.GetStaticIntField(class_ref, CODE_LOCATION_IGNORE_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the restrict variant, looked up on the first read of
        /// CodeLocationRestrict.
        /// </summary>
        static IntPtr CODE_LOCATION_RESTRICT_jfieldId;

        [Register("CODE_LOCATION_RESTRICT")]
        public static int CodeLocationRestrict
        {
            get
            {
                if (CODE_LOCATION_RESTRICT_jfieldId == IntPtr.Zero)
                    CODE_LOCATION_RESTRICT_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "CODE_LOCATION_RESTRICT", "I");
                return JNIEnv.GetStaticIntField(class_ref, CODE_LOCATION_RESTRICT_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the first preset constant.
        /// </summary>
        static IntPtr PRESET_ENABLE_RETAIL_SYMBOLOGIES_jfieldId;

        /// <summary>
        /// CreateWithPreset passes its int argument straight to Java. The Preset* getters read the
        /// int constants declared on the same Java class.
        /// </summary>
        [Register("PRESET_ENABLE_RETAIL_SYMBOLOGIES")]
        public static int PresetEnableRetailSymbologies
        {
            get
            {
                if (PRESET_ENABLE_RETAIL_SYMBOLOGIES_jfieldId == IntPtr.Zero)
                    PRESET_ENABLE_RETAIL_SYMBOLOGIES_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PRESET_ENABLE_RETAIL_SYMBOLOGIES", "I");
                return JNIEnv.GetStaticIntField(class_ref, PRESET_ENABLE_RETAIL_SYMBOLOGIES_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the SSCC preset constant.
        /// </summary>
        static IntPtr PRESET_ENABLE_SSCC_DECODING_jfieldId;

        [Register("PRESET_ENABLE_SSCC_DECODING")]
        public static int PresetEnableSsccDecoding
        {
            get
            {
                if (PRESET_ENABLE_SSCC_DECODING_jfieldId == IntPtr.Zero)
                    PRESET_ENABLE_SSCC_DECODING_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PRESET_ENABLE_SSCC_DECODING", "I");
                return JNIEnv.GetStaticIntField(class_ref, PRESET_ENABLE_SSCC_DECODING_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the VIN preset constant.
        /// </summary>
        static IntPtr PRESET_ENABLE_VIN_DECODING_jfieldId;

        [Register("PRESET_ENABLE_VIN_DECODING")]
        public static int PresetEnableVinDecoding
        {
            get
            {
                if (PRESET_ENABLE_VIN_DECODING_jfieldId == IntPtr.Zero)
                    PRESET_ENABLE_VIN_DECODING_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PRESET_ENABLE_VIN_DECODING", "I");
                return JNIEnv.GetStaticIntField(class_ref, PRESET_ENABLE_VIN_DECODING_jfieldId);
            }
        }

        /// <summary>
        /// Field-ID cache for the no-preset constant. It uses the same lazy lookup as every other
        /// constant in this class.
        /// </summary>
        static IntPtr PRESET_NONE_jfieldId;

        [Register("PRESET_NONE")]
        public static int PresetNone
        {
            get
            {
                if (PRESET_NONE_jfieldId == IntPtr.Zero)
                    PRESET_NONE_jfieldId = JNIEnv.GetStaticFieldID(class_ref, "PRESET_NONE", "I");
                return JNIEnv.GetStaticIntField(class_ref, PRESET_NONE_jfieldId);
            }
        }

        /// <summary>
        /// Starts at zero. JNIEnv.FindClass stores the Java class reference here on first use and
        /// reuses it after that.
        /// </summary>
        internal static IntPtr java_class_handle;

        /// <summary>
        /// Every static lookup and every static call in this class goes through this property. The
        /// class is therefore resolved once, and the same reference serves all field IDs, method
        /// IDs and static calls.
        /// </summary>
        internal static IntPtr class_ref
        {
            get
            {
                return JNIEnv.FindClass("com/evsanix/recognition/BarcodeScannerSettings", ref java_class_handle);
            }
        }

        /// <summary>
        /// The Java class whose own implementations the nonvirtual branches invoke when the managed
        /// object is a subclass.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        /// <summary>
        /// Each instance member compares this with GetType(). Equal means the object is exactly
        /// this binding type, so a virtual Java call is correct. For a managed subclass, a virtual
        /// call could reach its override through an n_ callback and come back into this same
        /// member.
        /// </summary>
        protected override Type ThresholdType
        {
            get { return typeof(BarcodeScannerSettings); }
        }

        /// <summary>
        /// Wraps an existing Java instance. Both arguments go to the base class: transfer says
        /// whether the wrapper takes over the JNI reference or leaves it with the caller.
        /// </summary>
        protected BarcodeScannerSettings(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Null until the runtime asks for the connector named in the getter's Register attribute.
        /// The delegate is then built once, and this static field keeps it reachable for as long as
        /// Java may call it.
        /// </summary>
        static Delegate cb_getCodeCachingDuration;

        /// <summary>
        /// Connector named as the third Register argument on getCodeCachingDuration.
        /// JNINativeWrapper.CreateDelegate wraps n_GetCodeCachingDuration so that managed
        /// exceptions are marshaled across the boundary instead of escaping raw into Java.
        /// </summary>
        static Delegate GetGetCodeCachingDurationHandler()
        {
            if (cb_getCodeCachingDuration == null)
                cb_getCodeCachingDuration = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int>(n_GetCodeCachingDuration));
            return cb_getCodeCachingDuration;
        }

        /// <summary>
        /// Java calls this entry point when getCodeCachingDuration runs on a Java object whose
        /// managed peer overrides the property. native__this belongs to the calling Java frame, so
        /// it is wrapped with DoNotTransfer. The virtual property read then runs the managed
        /// override.
        /// </summary>
        static int n_GetCodeCachingDuration(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return settings.CodeCachingDuration;
        }

        /// <summary>
        /// Delegate cache for the setter side; the runtime fills it on demand, as it does for the
        /// getter.
        /// </summary>
        static Delegate cb_setCodeCachingDuration_I;

        static Delegate GetSetCodeCachingDuration_IHandler()
        {
            if (cb_setCodeCachingDuration_I == null)
                cb_setCodeCachingDuration_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int>(n_SetCodeCachingDuration_I));
            return cb_setCodeCachingDuration_I;
        }

        /// <summary>
        /// Java's int argument p0 arrives unchanged and is assigned through the virtual property,
        /// so a managed subclass's setter runs with it.
        /// </summary>
        static void n_SetCodeCachingDuration_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.CodeCachingDuration = p0;
        }

        /// <summary>
        /// Method-ID caches for the getter and setter. Both stay zero until first use and are then
        /// reused for the virtual-call branch.
        /// </summary>
        static IntPtr id_getCodeCachingDuration;
        static IntPtr id_setCodeCachingDuration_I;

        /// <summary>
        /// An int setting stored only on the Java object. The wrapper keeps no copy and validates
        /// nothing, so every read reflects what Java holds.
        /// </summary>
        public virtual unsafe int CodeCachingDuration
        {
            [Register("getCodeCachingDuration", "()I", "GetGetCodeCachingDurationHandler")]
            get
            {
                // The "()I" signature means no arguments and an int result; it must match the Java
                // method, or the lookup fails.
                if (id_getCodeCachingDuration == IntPtr.Zero)
                    id_getCodeCachingDuration = JNIEnv.GetMethodID(class_ref, "getCodeCachingDuration", "()I");

                // For a plain BarcodeScannerSettings, GetType() equals ThresholdType, so
                // CallIntMethod dispatches virtually on the Java side. For a managed subclass of
                // it, the test fails, and the call takes the nonvirtual route below.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallIntMethod(Handle, id_getCodeCachingDuration);
                // CallNonvirtualIntMethod runs the Java class's own getter even if a subclass
                // overrides it. This branch looks up the method ID on every call instead of
                // reading the cached one.
                return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getCodeCachingDuration", "()I"));
            }
            [Register("setCodeCachingDuration", "(I)V", "GetSetCodeCachingDuration_IHandler")]
            set
            {
                if (id_setCodeCachingDuration_I == IntPtr.Zero)
                    id_setCodeCachingDuration_I = JNIEnv.GetMethodID(class_ref, "setCodeCachingDuration", "(I)V");

                // A one-slot argument array on the stack. It only has to last until the JNI call
                // returns, which happens before the setter exits.
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(value);

                // The same threshold test as the getter, so a subclass's set call reaches the Java
                // implementation instead of bouncing back into its own override.
                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_setCodeCachingDuration_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setCodeCachingDuration", "(I)V"), args);
            }
        }

        /// <summary>
        /// Delegate cache for the connector of getCodeDirectionHint. It is created lazily and held
        /// for later Java callbacks.
        /// </summary>
        static Delegate cb_getCodeDirectionHint;

        static Delegate GetGetCodeDirectionHintHandler()
        {
            if (cb_getCodeDirectionHint == null)
                cb_getCodeDirectionHint = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int>(n_GetCodeDirectionHint));
            return cb_getCodeDirectionHint;
        }

        /// <summary>
        /// Callback from Java for the getter. Wrapping with DoNotTransfer leaves the Java caller's
        /// reference untouched, and the int result goes back to Java by value.
        /// </summary>
        static int n_GetCodeDirectionHint(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return settings.CodeDirectionHint;
        }

        static Delegate cb_setCodeDirectionHint_I;

        static Delegate GetSetCodeDirectionHint_IHandler()
        {
            if (cb_setCodeDirectionHint_I == null)
                cb_setCodeDirectionHint_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int>(n_SetCodeDirectionHint_I));
            return cb_setCodeDirectionHint_I;
        }

        /// <summary>
        /// Forwards Java's int to the managed setter, so an override in a subclass observes every
        /// value Java sets.
        /// </summary>
        static void n_SetCodeDirectionHint_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.CodeDirectionHint = p0;
        }

        static IntPtr id_getCodeDirectionHint;
        static IntPtr id_setCodeDirectionHint_I;

        /// <summary>
        /// Another int setting held on the Java object. Reads cross JNI each time and reflect
        /// changes made from Java code too.
        /// </summary>
        public virtual unsafe int CodeDirectionHint
        {
            [Register("getCodeDirectionHint", "()I", "GetGetCodeDirectionHintHandler")]
            get
            {
                if (id_getCodeDirectionHint == IntPtr.Zero)
                    id_getCodeDirectionHint = JNIEnv.GetMethodID(class_ref, "getCodeDirectionHint", "()I");

                // For an exact instance, a virtual call through the cached ID; otherwise the
                // nonvirtual path to the Java class's own getter.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallIntMethod(Handle, id_getCodeDirectionHint);
                return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getCodeDirectionHint", "()I"));
            }
            [Register("setCodeDirectionHint", "(I)V", "GetSetCodeDirectionHint_IHandler")]
            set
            {
                if (id_setCodeDirectionHint_I == IntPtr.Zero)
                    id_setCodeDirectionHint_I = JNIEnv.GetMethodID(class_ref, "setCodeDirectionHint", "(I)V");

                // The value is packed as a JNI int in a single stack slot. Its order and type
                // follow the "(I)V" signature.
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(value);

                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_setCodeDirectionHint_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setCodeDirectionHint", "(I)V"), args);
            }
        }

        /// <summary>
        /// Delegate cache for the getCodeDuplicateFilter connector.
        /// </summary>
        static Delegate cb_getCodeDuplicateFilter;

        static Delegate GetGetCodeDuplicateFilterHandler()
        {
            if (cb_getCodeDuplicateFilter == null)
                cb_getCodeDuplicateFilter = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int>(n_GetCodeDuplicateFilter));
            return cb_getCodeDuplicateFilter;
        }

        /// <summary>
        /// Java-to-managed bridge for the getter. It returns the int the managed property produces,
        /// which may come from an override.
        /// </summary>
        static int n_GetCodeDuplicateFilter(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return settings.CodeDuplicateFilter;
        }

        static Delegate cb_setCodeDuplicateFilter_I;

        static Delegate GetSetCodeDuplicateFilter_IHandler()
        {
            if (cb_setCodeDuplicateFilter_I == null)
                cb_setCodeDuplicateFilter_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int>(n_SetCodeDuplicateFilter_I));
            return cb_setCodeDuplicateFilter_I;
        }

        /// <summary>
        /// Java-to-managed bridge for the setter, assigning p0 through the virtual property.
        /// </summary>
        static void n_SetCodeDuplicateFilter_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.CodeDuplicateFilter = p0;
        }

        static IntPtr id_getCodeDuplicateFilter;
        static IntPtr id_setCodeDuplicateFilter_I;

        /// <summary>
        /// An int setting forwarded to the Java object. Any limits on its value are left to the
        /// Java side, since this wrapper checks nothing.
        /// </summary>
        public virtual unsafe int CodeDuplicateFilter
        {
            [Register("getCodeDuplicateFilter", "()I", "GetGetCodeDuplicateFilterHandler")]
            get
            {
                if (id_getCodeDuplicateFilter == IntPtr.Zero)
                    id_getCodeDuplicateFilter = JNIEnv.GetMethodID(class_ref, "getCodeDuplicateFilter", "()I");

                // The threshold test again: an exact instance takes the virtual call through the
                // cached ID.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallIntMethod(Handle, id_getCodeDuplicateFilter);
                return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getCodeDuplicateFilter", "()I"));
            }
            [Register("setCodeDuplicateFilter", "(I)V", "GetSetCodeDuplicateFilter_IHandler")]
            set
            {
                if (id_setCodeDuplicateFilter_I == IntPtr.Zero)
                    id_setCodeDuplicateFilter_I = JNIEnv.GetMethodID(class_ref, "setCodeDuplicateFilter", "(I)V");

                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(value);

                // Subclass instances run the Java class's own setter through the nonvirtual call,
                // with the same single-int argument array.
                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_setCodeDuplicateFilter_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setCodeDuplicateFilter", "(I)V"), args);
            }
        }

        /// <summary>
        /// Delegate cache for the connector of the RectF getter, built once on first request.
        /// </summary>
        static Delegate cb_getCodeLocationArea1d;

        static Delegate GetGetCodeLocationArea1dHandler()
        {
            if (cb_getCodeLocationArea1d == null)
                cb_getCodeLocationArea1d = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr>(n_GetCodeLocationArea1d));
            return cb_getCodeLocationArea1d;
        }

        /// <summary>
        /// Returns a RectF to Java, so a raw handle has to be produced instead of a managed object.
        /// </summary>
        static IntPtr n_GetCodeLocationArea1d(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle returns a new local reference to the Java RectF, which Java
            // receives as the method's result. A null area yields a zero handle.
            return JNIEnv.ToLocalJniHandle(settings.CodeLocationArea1d);
        }

        static Delegate cb_setCodeLocationArea1d_Landroid_graphics_RectF_;

        static Delegate GetSetCodeLocationArea1d_Landroid_graphics_RectF_Handler()
        {
            if (cb_setCodeLocationArea1d_Landroid_graphics_RectF_ == null)
                cb_setCodeLocationArea1d_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SetCodeLocationArea1d_Landroid_graphics_RectF_));
            return cb_setCodeLocationArea1d_Landroid_graphics_RectF_;
        }

        /// <summary>
        /// Entry point from Java for the RectF setter. Both handles belong to the Java caller.
        /// </summary>
        static void n_SetCodeLocationArea1d_Landroid_graphics_RectF_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The RectF argument is wrapped with DoNotTransfer, so its JNI reference is not freed
            // here.
            var area = Java.Lang.Object.GetObject<RectF>(native_p0, JniHandleOwnership.DoNotTransfer);
            settings.CodeLocationArea1d = area;
        }

        static IntPtr id_getCodeLocationArea1d;
        static IntPtr id_setCodeLocationArea1d_Landroid_graphics_RectF_;

        /// <summary>
        /// A RectF setting held by the Java object. The getter builds a fresh managed wrapper from
        /// the returned Java reference on each read.
        /// </summary>
        public virtual unsafe RectF CodeLocationArea1d
        {
            [Register("getCodeLocationArea1d", "()Landroid/graphics/RectF;", "GetGetCodeLocationArea1dHandler")]
            get
            {
                // The lookup uses the full JNI object signature: the getter takes no arguments and
                // returns android.graphics.RectF.
                if (id_getCodeLocationArea1d == IntPtr.Zero)
                    id_getCodeLocationArea1d = JNIEnv.GetMethodID(class_ref, "getCodeLocationArea1d", "()Landroid/graphics/RectF;");

                // TransferLocalRef hands the local reference returned by Java to the wrapper,
                // which takes over freeing it. A null Java result comes back as null.
                if (GetType() == ThresholdType)
                    return Java.Lang.Object.GetObject<RectF>(JNIEnv.CallObjectMethod(Handle, id_getCodeLocationArea1d), JniHandleOwnership.TransferLocalRef);
                return Java.Lang.Object.GetObject<RectF>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getCodeLocationArea1d", "()Landroid/graphics/RectF;")), JniHandleOwnership.TransferLocalRef);
            }
            [Register("setCodeLocationArea1d", "(Landroid/graphics/RectF;)V", "GetSetCodeLocationArea1d_Landroid_graphics_RectF_Handler")]
            set
            {
                if (id_setCodeLocationArea1d_Landroid_graphics_RectF_ == IntPtr.Zero)
                    id_setCodeLocationArea1d_Landroid_graphics_RectF_ = JNIEnv.GetMethodID(class_ref, "setCodeLocationArea1d", "(Landroid/graphics/RectF;)V");

                JValue* args = stackalloc JValue[1];
                // The JValue carries the Java handle of the managed RectF, so Java receives that
                // same underlying object.
                args[0] = new JValue(value);

                // Exact instances make the virtual call and return straight away.
                if (GetType() == ThresholdType)
                {
                    JNIEnv.CallVoidMethod(Handle, id_setCodeLocationArea1d_Landroid_graphics_RectF_, args);
                    return;
                }
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setCodeLocationArea1d", "(Landroid/graphics/RectF;)V"), args);
                // GC.KeepAlive keeps the managed RectF, and with it the handle passed in args,
                // reachable until the nonvirtual call above has finished.
                GC.KeepAlive(value);
            }
        }

        /// <summary>
        /// Delegate cache for the connector of getCodeLocationArea2d.
        /// </summary>
        static Delegate cb_getCodeLocationArea2d;

        static Delegate GetGetCodeLocationArea2dHandler()
        {
            if (cb_getCodeLocationArea2d == null)
                cb_getCodeLocationArea2d = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr>(n_GetCodeLocationArea2d));
            return cb_getCodeLocationArea2d;
        }

        static IntPtr n_GetCodeLocationArea2d(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Gives Java a new local reference to the managed property's result, just as the 1d
            // area callback does.
            return JNIEnv.ToLocalJniHandle(settings.CodeLocationArea2d);
        }

        static Delegate cb_setCodeLocationArea2d_Landroid_graphics_RectF_;

        static Delegate GetSetCodeLocationArea2d_Landroid_graphics_RectF_Handler()
        {
            if (cb_setCodeLocationArea2d_Landroid_graphics_RectF_ == null)
                cb_setCodeLocationArea2d_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SetCodeLocationArea2d_Landroid_graphics_RectF_));
            return cb_setCodeLocationArea2d_Landroid_graphics_RectF_;
        }

        /// <summary>
        /// Java's RectF argument is wrapped without taking ownership before it goes to the managed
        /// setter.
        /// </summary>
        static void n_SetCodeLocationArea2d_Landroid_graphics_RectF_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var area = Java.Lang.Object.GetObject<RectF>(native_p0, JniHandleOwnership.DoNotTransfer);
            settings.CodeLocationArea2d = area;
        }

        static IntPtr id_getCodeLocationArea2d;
        static IntPtr id_setCodeLocationArea2d_Landroid_graphics_RectF_;

        /// <summary>
        /// A second RectF setting, kept separate from CodeLocationArea1d. Each is read and written
        /// independently on the Java object.
        /// </summary>
        public virtual unsafe RectF CodeLocationArea2d
        {
            [Register("getCodeLocationArea2d", "()Landroid/graphics/RectF;", "GetGetCodeLocationArea2dHandler")]
            get
            {
                if (id_getCodeLocationArea2d == IntPtr.Zero)
                    id_getCodeLocationArea2d = JNIEnv.GetMethodID(class_ref, "getCodeLocationArea2d", "()Landroid/graphics/RectF;");

                // The virtual branch for an exact instance. The returned local reference is
                // transferred into the new RectF wrapper.
                if (GetType() == ThresholdType)
                    return Java.Lang.Object.GetObject<RectF>(JNIEnv.CallObjectMethod(Handle, id_getCodeLocationArea2d), JniHandleOwnership.TransferLocalRef);
                return Java.Lang.Object.GetObject<RectF>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getCodeLocationArea2d", "()Landroid/graphics/RectF;")), JniHandleOwnership.TransferLocalRef);
            }
            [Register("setCodeLocationArea2d", "(Landroid/graphics/RectF;)V", "GetSetCodeLocationArea2d_Landroid_graphics_RectF_Handler")]
            set
            {
                if (id_setCodeLocationArea2d_Landroid_graphics_RectF_ == IntPtr.Zero)
                    id_setCodeLocationArea2d_Landroid_graphics_RectF_ = JNIEnv.GetMethodID(class_ref, "setCodeLocationArea2d", "(Landroid/graphics/RectF;)V");

                JValue* args = stackalloc JValue[1];
                // The RectF value goes into the single argument slot as a Java object reference.
                args[0] = new JValue(value);

                if (GetType() == ThresholdType)
                {
                    JNIEnv.CallVoidMethod(Handle, id_setCodeLocationArea2d_Landroid_graphics_RectF_, args);
                    return;
                }
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setCodeLocationArea2d", "(Landroid/graphics/RectF;)V"), args);
                // Keeps value reachable past the nonvirtual JNI call that uses its handle.
                GC.KeepAlive(value);
            }
        }

        /// <summary>
        /// Delegate cache for the getCodeLocationConstraint1d connector.
        /// </summary>
        static Delegate cb_getCodeLocationConstraint1d;

        static Delegate GetGetCodeLocationConstraint1dHandler()
        {
            if (cb_getCodeLocationConstraint1d == null)
                cb_getCodeLocationConstraint1d = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int>(n_GetCodeLocationConstraint1d));
            return cb_getCodeLocationConstraint1d;
        }

        /// <summary>
        /// Callback that lets Java read a managed override of CodeLocationConstraint1d.
        /// </summary>
        static int n_GetCodeLocationConstraint1d(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return settings.CodeLocationConstraint1d;
        }

        static Delegate cb_setCodeLocationConstraint1d_I;

        static Delegate GetSetCodeLocationConstraint1d_IHandler()
        {
            if (cb_setCodeLocationConstraint1d_I == null)
                cb_setCodeLocationConstraint1d_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int>(n_SetCodeLocationConstraint1d_I));
            return cb_setCodeLocationConstraint1d_I;
        }

        /// <summary>
        /// Callback that lets Java assign through a managed override of CodeLocationConstraint1d.
        /// </summary>
        static void n_SetCodeLocationConstraint1d_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.CodeLocationConstraint1d = p0;
        }

        static IntPtr id_getCodeLocationConstraint1d;
        static IntPtr id_setCodeLocationConstraint1d_I;

        /// <summary>
        /// An int constraint for the 1d location setting. The wrapper forwards it to Java without
        /// checking it against the CodeLocation* constants.
        /// </summary>
        public virtual unsafe int CodeLocationConstraint1d
        {
            [Register("getCodeLocationConstraint1d", "()I", "GetGetCodeLocationConstraint1dHandler")]
            get
            {
                if (id_getCodeLocationConstraint1d == IntPtr.Zero)
                    id_getCodeLocationConstraint1d = JNIEnv.GetMethodID(class_ref, "getCodeLocationConstraint1d", "()I");

                // An exact instance uses the cached ID; a subclass falls through to the nonvirtual
                // call below.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallIntMethod(Handle, id_getCodeLocationConstraint1d);
                return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getCodeLocationConstraint1d", "()I"));
            }
            [Register("setCodeLocationConstraint1d", "(I)V", "GetSetCodeLocationConstraint1d_IHandler")]
            set
            {
                if (id_setCodeLocationConstraint1d_I == IntPtr.Zero)
                    id_setCodeLocationConstraint1d_I = JNIEnv.GetMethodID(class_ref, "setCodeLocationConstraint1d", "(I)V");

                // A single int argument, matching "(I)V".
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(value);

                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_setCodeLocationConstraint1d_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setCodeLocationConstraint1d", "(I)V"), args);
            }
        }

        /// <summary>
        /// Delegate cache for the getCodeLocationConstraint2d connector.
        /// </summary>
        static Delegate cb_getCodeLocationConstraint2d;

        static Delegate GetGetCodeLocationConstraint2dHandler()
        {
            if (cb_getCodeLocationConstraint2d == null)
                cb_getCodeLocationConstraint2d = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int>(n_GetCodeLocationConstraint2d));
            return cb_getCodeLocationConstraint2d;
        }

        /// <summary>
        /// Java-to-managed bridge returning the 2d constraint from the managed property.
        /// </summary>
        static int n_GetCodeLocationConstraint2d(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return settings.CodeLocationConstraint2d;
        }

        static Delegate cb_setCodeLocationConstraint2d_I;

        static Delegate GetSetCodeLocationConstraint2d_IHandler()
        {
            if (cb_setCodeLocationConstraint2d_I == null)
                cb_setCodeLocationConstraint2d_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int>(n_SetCodeLocationConstraint2d_I));
            return cb_setCodeLocationConstraint2d_I;
        }

        /// <summary>
        /// Java-to-managed bridge for setting the 2d constraint.
        /// </summary>
        static void n_SetCodeLocationConstraint2d_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.CodeLocationConstraint2d = p0;
        }

        static IntPtr id_getCodeLocationConstraint2d;
        static IntPtr id_setCodeLocationConstraint2d_I;

        /// <summary>
        /// The 2d counterpart of CodeLocationConstraint1d, stored separately on the Java object.
        /// </summary>
        public virtual unsafe int CodeLocationConstraint2d
        {
            [Register("getCodeLocationConstraint2d", "()I", "GetGetCodeLocationConstraint2dHandler")]
            get
            {
                if (id_getCodeLocationConstraint2d == IntPtr.Zero)
                    id_getCodeLocationConstraint2d = JNIEnv.GetMethodID(class_ref, "getCodeLocationConstraint2d", "()I");

                if (GetType() == ThresholdType)
                    return JNIEnv.CallIntMethod(Handle, id_getCodeLocationConstraint2d);
                // The nonvirtual getter path, with a fresh method-ID lookup on the Java class.
                return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getCodeLocationConstraint2d", "()I"));
            }
            [Register("setCodeLocationConstraint2d", "(I)V", "GetSetCodeLocationConstraint2d_IHandler")]
            set
            {
                if (id_setCodeLocationConstraint2d_I == IntPtr.Zero)
                    id_setCodeLocationConstraint2d_I = JNIEnv.GetMethodID(class_ref, "setCodeLocationConstraint2d", "(I)V");

                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(value);

                // Routes the set call by exact type, so subclass overrides are not reentered.
                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_setCodeLocationConstraint2d_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setCodeLocationConstraint2d", "(I)V"), args);
            }
        }

        /// <summary>
        /// Delegate cache for the getFocusMode connector.
        /// </summary>
        static Delegate cb_getFocusMode;

        static Delegate GetGetFocusModeHandler()
        {
            if (cb_getFocusMode == null)
                cb_getFocusMode = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int>(n_GetFocusMode));
            return cb_getFocusMode;
        }

        /// <summary>
        /// Returns to Java the focus-mode int produced by the managed property, which may be a
        /// subclass override.
        /// </summary>
        static int n_GetFocusMode(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return settings.FocusMode;
        }

        static Delegate cb_setFocusMode_I;

        static Delegate GetSetFocusMode_IHandler()
        {
            if (cb_setFocusMode_I == null)
                cb_setFocusMode_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int>(n_SetFocusMode_I));
            return cb_setFocusMode_I;
        }

        /// <summary>
        /// Passes Java's focus-mode int into the managed setter.
        /// </summary>
        static void n_SetFocusMode_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.FocusMode = p0;
        }

        static IntPtr id_getFocusMode;
        static IntPtr id_setFocusMode_I;

        /// <summary>
        /// The focus mode is a plain int. The CameraFocusMode* properties above read the int
        /// constants from the same Java class, but nothing here enforces their use.
        /// </summary>
        public virtual unsafe int FocusMode
        {
            [Register("getFocusMode", "()I", "GetGetFocusModeHandler")]
            get
            {
                if (id_getFocusMode == IntPtr.Zero)
                    id_getFocusMode = JNIEnv.GetMethodID(class_ref, "getFocusMode", "()I");

                // An exact instance reads through the cached method ID.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallIntMethod(Handle, id_getFocusMode);
                return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getFocusMode", "()I"));
            }
            [Register("setFocusMode", "(I)V", "GetSetFocusMode_IHandler")]
            set
            {
                if (id_setFocusMode_I == IntPtr.Zero)
                    id_setFocusMode_I = JNIEnv.GetMethodID(class_ref, "setFocusMode", "(I)V");

                // Packs the focus-mode int for the "(I)V" setter.
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(value);

                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_setFocusMode_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setFocusMode", "(I)V"), args);
            }
        }

        /// <summary>
        /// Delegate cache for the getMaxNumberOfCodesPerFrame connector.
        /// </summary>
        static Delegate cb_getMaxNumberOfCodesPerFrame;

        static Delegate GetGetMaxNumberOfCodesPerFrameHandler()
        {
            if (cb_getMaxNumberOfCodesPerFrame == null)
                cb_getMaxNumberOfCodesPerFrame = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int>(n_GetMaxNumberOfCodesPerFrame));
            return cb_getMaxNumberOfCodesPerFrame;
        }

        /// <summary>
        /// Bridge from Java to the managed getter for the per-frame limit.
        /// </summary>
        static int n_GetMaxNumberOfCodesPerFrame(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return settings.MaxNumberOfCodesPerFrame;
        }

        static Delegate cb_setMaxNumberOfCodesPerFrame_I;

        static Delegate GetSetMaxNumberOfCodesPerFrame_IHandler()
        {
            if (cb_setMaxNumberOfCodesPerFrame_I == null)
                cb_setMaxNumberOfCodesPerFrame_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int>(n_SetMaxNumberOfCodesPerFrame_I));
            return cb_setMaxNumberOfCodesPerFrame_I;
        }

        /// <summary>
        /// Bridge from Java to the managed setter for the per-frame limit.
        /// </summary>
        static void n_SetMaxNumberOfCodesPerFrame_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.MaxNumberOfCodesPerFrame = p0;
        }

        static IntPtr id_getMaxNumberOfCodesPerFrame;
        static IntPtr id_setMaxNumberOfCodesPerFrame_I;

        /// <summary>
        /// An int limit forwarded to Java. Zero, negative or very large values pass through
        /// unchanged, since the wrapper checks nothing.
        /// </summary>
        public virtual unsafe int MaxNumberOfCodesPerFrame
        {
            [Register("getMaxNumberOfCodesPerFrame", "()I", "GetGetMaxNumberOfCodesPerFrameHandler")]
            get
            {
                if (id_getMaxNumberOfCodesPerFrame == IntPtr.Zero)
                    id_getMaxNumberOfCodesPerFrame = JNIEnv.GetMethodID(class_ref, "getMaxNumberOfCodesPerFrame", "()I");

                // An exact instance uses the cached ID; a subclass takes the nonvirtual branch.
                if (GetType() == ThresholdType)
                    return JNIEnv.CallIntMethod(Handle, id_getMaxNumberOfCodesPerFrame);
                return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getMaxNumberOfCodesPerFrame", "()I"));
            }
            [Register("setMaxNumberOfCodesPerFrame", "(I)V", "GetSetMaxNumberOfCodesPerFrame_IHandler")]
            set
            {
                if (id_setMaxNumberOfCodesPerFrame_I == IntPtr.Zero)
                    id_setMaxNumberOfCodesPerFrame_I = JNIEnv.GetMethodID(class_ref, "setMaxNumberOfCodesPerFrame", "(I)V");

                // A single int argument slot for the setter call.
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(value);

                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_setMaxNumberOfCodesPerFrame_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setMaxNumberOfCodesPerFrame", "(I)V"), args);
            }
        }

        /// <summary>
        /// Delegate cache for the getSearchArea connector.
        /// </summary>
        static Delegate cb_getSearchArea;

        static Delegate GetGetSearchAreaHandler()
        {
            if (cb_getSearchArea == null)
                cb_getSearchArea = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr>(n_GetSearchArea));
            return cb_getSearchArea;
        }

        static IntPtr n_GetSearchArea(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Turns the managed RectF into a new local reference for Java. Null becomes a zero
            // handle.
            return JNIEnv.ToLocalJniHandle(settings.SearchArea);
        }

        static Delegate cb_setSearchArea_Landroid_graphics_RectF_;

        static Delegate GetSetSearchArea_Landroid_graphics_RectF_Handler()
        {
            if (cb_setSearchArea_Landroid_graphics_RectF_ == null)
                cb_setSearchArea_Landroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr>(n_SetSearchArea_Landroid_graphics_RectF_));
            return cb_setSearchArea_Landroid_graphics_RectF_;
        }

        /// <summary>
        /// Java's RectF is wrapped without taking ownership and assigned through the virtual
        /// property.
        /// </summary>
        static void n_SetSearchArea_Landroid_graphics_RectF_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var area = Java.Lang.Object.GetObject<RectF>(native_p0, JniHandleOwnership.DoNotTransfer);
            settings.SearchArea = area;
        }

        static IntPtr id_getSearchArea;
        static IntPtr id_setSearchArea_Landroid_graphics_RectF_;

        /// <summary>
        /// A RectF setting on the Java object. Each get returns a wrapper around the reference Java
        /// hands back.
        /// </summary>
        public virtual unsafe RectF SearchArea
        {
            [Register("getSearchArea", "()Landroid/graphics/RectF;", "GetGetSearchAreaHandler")]
            get
            {
                if (id_getSearchArea == IntPtr.Zero)
                    id_getSearchArea = JNIEnv.GetMethodID(class_ref, "getSearchArea", "()Landroid/graphics/RectF;");

                // The virtual branch transfers the returned local reference into the RectF
                // wrapper; a null result becomes null.
                if (GetType() == ThresholdType)
                    return Java.Lang.Object.GetObject<RectF>(JNIEnv.CallObjectMethod(Handle, id_getSearchArea), JniHandleOwnership.TransferLocalRef);
                return Java.Lang.Object.GetObject<RectF>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getSearchArea", "()Landroid/graphics/RectF;")), JniHandleOwnership.TransferLocalRef);
            }
            [Register("setSearchArea", "(Landroid/graphics/RectF;)V", "GetSetSearchArea_Landroid_graphics_RectF_Handler")]
            set
            {
                if (id_setSearchArea_Landroid_graphics_RectF_ == IntPtr.Zero)
                    id_setSearchArea_Landroid_graphics_RectF_ = JNIEnv.GetMethodID(class_ref, "setSearchArea", "(Landroid/graphics/RectF;)V");

                JValue* args = stackalloc JValue[1];
                // Stores the RectF's Java handle in the argument slot.
                args[0] = new JValue(value);

                if (GetType() == ThresholdType)
                {
                    JNIEnv.CallVoidMethod(Handle, id_setSearchArea_Landroid_graphics_RectF_, args);
                    return;
                }
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setSearchArea", "(Landroid/graphics/RectF;)V"), args);
                // Keeps value alive until the nonvirtual setter call has used its handle.
                GC.KeepAlive(value);
            }
        }

        /// <summary>
        /// Delegate cache for the connector of clone.
        /// </summary>
        static Delegate cb_clone;

        static Delegate GetCloneHandler()
        {
            if (cb_clone == null)
                cb_clone = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr>(n_Clone));
            return cb_clone;
        }

        static IntPtr n_Clone(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Gives Java a new local reference to whatever the managed Clone returns.
            return JNIEnv.ToLocalJniHandle(settings.Clone());
        }

        static IntPtr id_clone;

        /// <summary>
        /// Wraps the object that the Java clone method returns. The result is typed as
        /// BarcodeScannerSettings through the JNI return signature.
        /// </summary>
        [Register("clone", "()Lcom/evsanix/recognition/BarcodeScannerSettings;", "GetCloneHandler")]
        public virtual BarcodeScannerSettings Clone()
        {
            if (id_clone == IntPtr.Zero)
                id_clone = JNIEnv.GetMethodID(class_ref, "clone", "()Lcom/evsanix/recognition/BarcodeScannerSettings;");

            // An exact instance calls clone virtually; a subclass gets the Java class's own clone
            // through the nonvirtual call.
            if (GetType() == ThresholdType)
                return Java.Lang.Object.GetObject<BarcodeScannerSettings>(JNIEnv.CallObjectMethod(Handle, id_clone), JniHandleOwnership.TransferLocalRef);
            return Java.Lang.Object.GetObject<BarcodeScannerSettings>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "clone", "()Lcom/evsanix/recognition/BarcodeScannerSettings;")), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Static method-ID cache. It is looked up with GetStaticMethodID because createWithJson is
        /// a static Java method.
        /// </summary>
        static IntPtr id_createWithJson_Ljava_lang_String_;

        /// <summary>
        /// The empty connector string means there is no managed callback, so subclasses cannot
        /// override this factory.
        /// </summary>
        [Register("createWithJson", "(Ljava/lang/String;)Lcom/evsanix/recognition/BarcodeScannerSettings;", "")]
        public static unsafe BarcodeScannerSettings CreateWithJson(string p0)
        {
            if (id_createWithJson_Ljava_lang_String_ == IntPtr.Zero)
                id_createWithJson_Ljava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "createWithJson", "(Ljava/lang/String;)Lcom/evsanix/recognition/BarcodeScannerSettings;");

            // Creates a Java string local reference from the managed JSON text.
            IntPtr nativeJson = JNIEnv.NewString(p0);
            try
            {
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(nativeJson);
                // A static call on the class, with no instance and no threshold test. The returned
                // local reference is transferred into the new wrapper.
                return Java.Lang.Object.GetObject<BarcodeScannerSettings>(JNIEnv.CallStaticObjectMethod(class_ref, id_createWithJson_Ljava_lang_String_, args), JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Runs even when the Java call throws, so the string's local reference is always
                // released.
                JNIEnv.DeleteLocalRef(nativeJson);
            }
        }

        static IntPtr id_createWithPreset_I;

        /// <summary>
        /// A static factory taking a plain int. The Preset* properties expose int constants from
        /// the same Java class.
        /// </summary>
        [Register("createWithPreset", "(I)Lcom/evsanix/recognition/BarcodeScannerSettings;", "")]
        public static unsafe BarcodeScannerSettings CreateWithPreset(int p0)
        {
            if (id_createWithPreset_I == IntPtr.Zero)
                id_createWithPreset_I = JNIEnv.GetStaticMethodID(class_ref, "createWithPreset", "(I)Lcom/evsanix/recognition/BarcodeScannerSettings;");

            JValue* args = stackalloc JValue[1];
            args[0] = new JValue(p0);
            // Calls the static Java factory and wraps its returned local reference.
            return Java.Lang.Object.GetObject<BarcodeScannerSettings>(JNIEnv.CallStaticObjectMethod(class_ref, id_createWithPreset_I, args), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for the enableSymbology connector. Its delegate type carries both an int
        /// and a bool argument.
        /// </summary>
        static Delegate cb_enableSymbology_IZ;

        static Delegate GetEnableSymbology_IZHandler()
        {
            if (cb_enableSymbology_IZ == null)
                cb_enableSymbology_IZ = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, int, bool>(n_EnableSymbology_IZ));
            return cb_enableSymbology_IZ;
        }

        /// <summary>
        /// Java-to-managed bridge: the int and bool arrive by value and are passed to the virtual
        /// method in the same order.
        /// </summary>
        static void n_EnableSymbology_IZ(IntPtr jnienv, IntPtr native__this, int p0, bool p1)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.EnableSymbology(p0, p1);
        }

        static IntPtr id_enableSymbology_IZ;

        /// <summary>
        /// Passes an int and a flag to the Java enableSymbology. The method returns nothing, so any
        /// effect is visible only through the Java object's later state.
        /// </summary>
        [Register("enableSymbology", "(IZ)V", "GetEnableSymbology_IZHandler")]
        public virtual unsafe void EnableSymbology(int p0, bool p1)
        {
            if (id_enableSymbology_IZ == IntPtr.Zero)
                id_enableSymbology_IZ = JNIEnv.GetMethodID(class_ref, "enableSymbology", "(IZ)V");

            // Two slots in the order of the "(IZ)V" signature: p0 as an int first, then p1 as a
            // boolean. Swapping them would misalign the arguments.
            JValue* args = stackalloc JValue[2];
            args[0] = new JValue(p0);
            args[1] = new JValue(p1);

            // An exact instance calls virtually; a subclass calls the Java implementation
            // directly.
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_enableSymbology_IZ, args);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "enableSymbology", "(IZ)V"), args);
        }

        /// <summary>
        /// Delegate cache for the getProperty connector. It takes a string handle and returns an
        /// int.
        /// </summary>
        static Delegate cb_getProperty_Ljava_lang_String_;

        static Delegate GetGetProperty_Ljava_lang_String_Handler()
        {
            if (cb_getProperty_Ljava_lang_String_ == null)
                cb_getProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr, int>(n_GetProperty_Ljava_lang_String_));
            return cb_getProperty_Ljava_lang_String_;
        }

        static int n_GetProperty_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts Java's string argument to a managed string. DoNotTransfer leaves the Java
            // reference to its caller.
            string name = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            return settings.GetProperty(name);
        }

        static IntPtr id_getProperty_Ljava_lang_String_;

        /// <summary>
        /// Looks up an int property by name on the Java object. The name and result pass through
        /// unchanged.
        /// </summary>
        [Register("getProperty", "(Ljava/lang/String;)I", "GetGetProperty_Ljava_lang_String_Handler")]
        public virtual unsafe int GetProperty(string p0)
        {
            if (id_getProperty_Ljava_lang_String_ == IntPtr.Zero)
                id_getProperty_Ljava_lang_String_ = JNIEnv.GetMethodID(class_ref, "getProperty", "(Ljava/lang/String;)I");

            // The Java string for the name is a local reference created here and owned by this
            // method.
            IntPtr nativeName = JNIEnv.NewString(p0);
            try
            {
                JValue* args = stackalloc JValue[1];
                args[0] = new JValue(nativeName);

                // The result is held in a local, so the finally block can release the string
                // before the value is returned.
                int result;
                if (GetType() == ThresholdType)
                    result = JNIEnv.CallIntMethod(Handle, id_getProperty_Ljava_lang_String_, args);
                else
                    result = JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getProperty", "(Ljava/lang/String;)I"), args);
                return result;
            }
            finally
            {
                // Frees the name's local reference on every exit, including when the Java call
                // throws.
                JNIEnv.DeleteLocalRef(nativeName);
            }
        }

        /// <summary>
        /// Delegate cache for the getSymbologySettings connector. It takes an int and returns an
        /// object handle.
        /// </summary>
        static Delegate cb_getSymbologySettings_I;

        static Delegate GetGetSymbologySettings_IHandler()
        {
            if (cb_getSymbologySettings_I == null)
                cb_getSymbologySettings_I = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int, IntPtr>(n_GetSymbologySettings_I));
            return cb_getSymbologySettings_I;
        }

        static IntPtr n_GetSymbologySettings_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the managed result as a new local reference for the Java caller.
            return JNIEnv.ToLocalJniHandle(settings.GetSymbologySettings(p0));
        }

        static IntPtr id_getSymbologySettings_I;

        /// <summary>
        /// Returns the SymbologySettings object that Java hands back for the given int, wrapped as
        /// a managed object.
        /// </summary>
        [Register("getSymbologySettings", "(I)Lcom/evsanix/recognition/SymbologySettings;", "GetGetSymbologySettings_IHandler")]
        public virtual unsafe SymbologySettings GetSymbologySettings(int p0)
        {
            if (id_getSymbologySettings_I == IntPtr.Zero)
                id_getSymbologySettings_I = JNIEnv.GetMethodID(class_ref, "getSymbologySettings", "(I)Lcom/evsanix/recognition/SymbologySettings;");

            JValue* args = stackalloc JValue[1];
            // A single int argument slot for the "(I)..." signature.
            args[0] = new JValue(p0);

            // The returned local reference is transferred to the SymbologySettings wrapper in both
            // branches.
            if (GetType() == ThresholdType)
                return Java.Lang.Object.GetObject<SymbologySettings>(JNIEnv.CallObjectMethod(Handle, id_getSymbologySettings_I, args), JniHandleOwnership.TransferLocalRef);
            return Java.Lang.Object.GetObject<SymbologySettings>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getSymbologySettings", "(I)Lcom/evsanix/recognition/SymbologySettings;"), args), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for the release connector, whose argument is a Java long.
        /// </summary>
        static Delegate cb_release_J;

        static Delegate GetRelease_JHandler()
        {
            if (cb_release_J == null)
                cb_release_J = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, long>(n_Release_J));
            return cb_release_J;
        }

        /// <summary>
        /// Java-to-managed bridge that passes the long to the managed Release, which may be a
        /// subclass override.
        /// </summary>
        static void n_Release_J(IntPtr jnienv, IntPtr native__this, long p0)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            settings.Release(p0);
        }

        static IntPtr id_release_J;

        /// <summary>
        /// Overrides NativeHandle's Release and forwards the long unchanged to the Java release(J)
        /// method.
        /// </summary>
        [Register("release", "(J)V", "GetRelease_JHandler")]
        protected override unsafe void Release(long p0)
        {
            if (id_release_J == IntPtr.Zero)
                id_release_J = JNIEnv.GetMethodID(class_ref, "release", "(J)V");

            JValue* args = stackalloc JValue[1];
            // A JNI long slot, matching "J" in the signature.
            args[0] = new JValue(p0);

            // An exact instance calls release virtually; a subclass calls the Java class's own
            // release.
            if (GetType() == ThresholdType)
                JNIEnv.CallVoidMethod(Handle, id_release_J, args);
            else
                JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "release", "(J)V"), args);
        }

        /// <summary>
        /// Delegate cache for the setProperty connector, taking a string handle and an int.
        /// </summary>
        static Delegate cb_setProperty_Ljava_lang_String_I;

        static Delegate GetSetProperty_Ljava_lang_String_IHandler()
        {
            if (cb_setProperty_Ljava_lang_String_I == null)
                cb_setProperty_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate(new Action<IntPtr, IntPtr, IntPtr, int>(n_SetProperty_Ljava_lang_String_I));
            return cb_setProperty_Ljava_lang_String_I;
        }

        static void n_SetProperty_Ljava_lang_String_I(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts Java's name string without taking ownership, then forwards the name and
            // value.
            string name = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            settings.SetProperty(name, p1);
        }

        static IntPtr id_setProperty_Ljava_lang_String_I;

        /// <summary>
        /// Sets a named int property on the Java object. GetProperty reads such values back through
        /// the same Java object.
        /// </summary>
        [Register("setProperty", "(Ljava/lang/String;I)V", "GetSetProperty_Ljava_lang_String_IHandler")]
        public virtual unsafe void SetProperty(string p0, int p1)
        {
            if (id_setProperty_Ljava_lang_String_I == IntPtr.Zero)
                id_setProperty_Ljava_lang_String_I = JNIEnv.GetMethodID(class_ref, "setProperty", "(Ljava/lang/String;I)V");

            // Creates the Java string for the name; the finally block below releases it.
            IntPtr nativeName = JNIEnv.NewString(p0);
            try
            {
                // Two slots in the "(Ljava/lang/String;I)V" order: the name reference first, then
                // the int value.
                JValue* args = stackalloc JValue[2];
                args[0] = new JValue(nativeName);
                args[1] = new JValue(p1);

                if (GetType() == ThresholdType)
                    JNIEnv.CallVoidMethod(Handle, id_setProperty_Ljava_lang_String_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "setProperty", "(Ljava/lang/String;I)V"), args);
            }
            finally
            {
                // Releases the name's local reference whether or not the Java call succeeds.
                JNIEnv.DeleteLocalRef(nativeName);
            }
        }

        /// <summary>
        /// Delegate cache for the toJSON connector.
        /// </summary>
        static Delegate cb_toJSON;

        static Delegate GetToJSONHandler()
        {
            if (cb_toJSON == null)
                cb_toJSON = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, IntPtr>(n_ToJSON));
            return cb_toJSON;
        }

        static IntPtr n_ToJSON(IntPtr jnienv, IntPtr native__this)
        {
            var settings = Java.Lang.Object.GetObject<BarcodeScannerSettings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Gives Java a new local reference to the JSONObject produced by the managed ToJSON.
            return JNIEnv.ToLocalJniHandle(settings.ToJSON());
        }

        static IntPtr id_toJSON;

        /// <summary>
        /// Returns the JSONObject that the Java toJSON method builds, wrapped for C#.
        /// </summary>
        [Register("toJSON", "()Lorg/json/JSONObject;", "GetToJSONHandler")]
        public virtual JSONObject ToJSON()
        {
            if (id_toJSON == IntPtr.Zero)
                id_toJSON = JNIEnv.GetMethodID(class_ref, "toJSON", "()Lorg/json/JSONObject;");

            // An exact instance calls toJSON virtually; a subclass takes the nonvirtual route.
            // Either way the local reference is transferred into the JSONObject wrapper.
            if (GetType() == ThresholdType)
                return Java.Lang.Object.GetObject<JSONObject>(JNIEnv.CallObjectMethod(Handle, id_toJSON), JniHandleOwnership.TransferLocalRef);
            return Java.Lang.Object.GetObject<JSONObject>(JNIEnv.CallNonvirtualObjectMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "toJSON", "()Lorg/json/JSONObject;")), JniHandleOwnership.TransferLocalRef);
        }
    }
}
