/*
 * Exposes a Java scan-settings class to C# through JNI, so every bound getter, setter and method
 * forwards to the Java object behind Handle. Each member resolves its JNI method or field ID on
 * first use, stores it in a static IntPtr, and then calls through JNIEnv, converting strings,
 * wrappers and primitives between managed and JNI form. When the instance is exactly ScanSettings,
 * the call dispatches virtually in Java; for a managed subclass it calls the Java ScanSettings
 * code nonvirtually, which keeps an override that calls base from reentering itself. Calls in the
 * other direction run through the handler factories named in the Register attributes: their
 * delegates let Java reach the managed virtual members through the n_ callbacks, which look up the
 * managed peer and translate arguments and return values. Instances come from the static Create,
 * CreateWithJson and CreateWithPreset factories, from Clone, or from the protected constructors
 * that subclasses chain to.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;
using Org.Json;
using DraveLix.Android.Ocr;
using DraveLix.Android.Recognition;

namespace DraveLix.Android {
    /// <summary>
    /// The Register attribute binds this type to the Java class it names. DoNotGenerateAcw stops
    /// the build from emitting a Java callable wrapper for ScanSettings itself, because that Java
    /// class already exists. A managed subclass still gets its own Java wrapper, and that wrapper
    /// is what the cb_ handler delegates below serve.
    /// </summary>
    [Register ("com/evsanix/barcodepicker/ScanSettings", DoNotGenerateAcw = true)]
    public class ScanSettings : Java.Lang.Object {

        /// <summary>
        /// Each const is copied at compile time into every assembly that reads it, so its value
        /// must equal the Java static field named in the Register attribute. The attribute only
        /// records the mapping and does not read the Java value at run time.
        /// </summary>
        [Register ("CAMERA_FACING_BACK")]
        public const int CameraFacingBack = 0;
        [Register ("CAMERA_FACING_FRONT")]
        public const int CameraFacingFront = 1;
        /// <summary>
        /// The orientation pair reuses 0 and 1, the same numbers as the camera-facing pair above,
        /// so an int parameter cannot tell the two groups apart and nothing here rejects a value
        /// taken from the wrong group.
        /// </summary>
        [Register ("ORIENTATION_LANDSCAPE")]
        public const int OrientationLandscape = 0;
        [Register ("ORIENTATION_PORTRAIT")]
        public const int OrientationPortrait = 1;
        /// <summary>
        /// The recognition modes are declared out of numeric order: text is 1, code is 2 and code
        /// and text is 3, and none of them is 0.
        /// </summary>
        [Register ("RECOGNITION_MODE_CODE")]
        public const int RecognitionModeCode = 2;
        [Register ("RECOGNITION_MODE_CODE_AND_TEXT")]
        public const int RecognitionModeCodeAndText = 3;
        [Register ("RECOGNITION_MODE_TEXT")]
        public const int RecognitionModeText = 1;
        /// <summary>
        /// Like the recognition modes, the working-range values start at 1 (standard) and 2 (long),
        /// so an int left at its default of 0 matches neither constant.
        /// </summary>
        [Register ("WORKING_RANGE_LONG")]
        public const int WorkingRangeLong = 2;
        [Register ("WORKING_RANGE_STANDARD")]
        public const int WorkingRangeStandard = 1;

        /// <summary>
        /// JNI field ID for the Java int field mFocusRange. IntPtr.Zero means it has not been
        /// looked up yet; once stored, it stays valid while the Java class is loaded and is not
        /// looked up again.
        /// </summary>
        static IntPtr mFocusRange_jfieldId;
        /// <summary>
        /// The same lazy cache for the Java object field mSettings, whose descriptor names the
        /// recognition BarcodeScannerSettings class.
        /// </summary>
        static IntPtr mSettings_jfieldId;
        /// <summary>
        /// Global class reference that JNIEnv.FindClass fills in through class_ref on first use and
        /// reuses afterwards. It is internal, so other code in the assembly can share the same
        /// cached class.
        /// </summary>
        internal static IntPtr java_class_handle;

        /// <summary>
        /// Method IDs for the four Java constructors, one per signature. They are used only when
        /// the object being built is exactly ScanSettings, because a subclass is created through
        /// its own Java class.
        /// </summary>
        static IntPtr id_ctor_Ljava_lang_String_;
        static IntPtr id_ctor;
        static IntPtr id_ctor_I;
        static IntPtr id_ctor_Lcom_evsanix_barcodepicker_ScanSettings_;

        /// <summary>
        /// From here the fields come in pairs for each Java method. The cb_ delegate is built on
        /// first request by the matching handler factory and kept in a static so native code never
        /// calls a collected delegate. The id_ method ID is used when managed code calls into Java.
        /// </summary>
        static Delegate cb_getAreaSettingsLandscape;
        static Delegate cb_setAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_;
        static IntPtr id_getAreaSettingsLandscape;
        static IntPtr id_setAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_;
        static Delegate cb_getAreaSettingsPortrait;
        static Delegate cb_setAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_;
        static IntPtr id_getAreaSettingsPortrait;
        static IntPtr id_setAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_;
        /// <summary>
        /// The scanner-settings getter has only a cb_ and id_ for reading, because no setter for it
        /// is bound here.
        /// </summary>
        static Delegate cb_getBarcodeScannerSettings;
        static IntPtr id_getBarcodeScannerSettings;
        static Delegate cb_getCameraFacingPreference;
        static Delegate cb_setCameraFacingPreference_I;
        static IntPtr id_getCameraFacingPreference;
        static IntPtr id_setCameraFacingPreference_I;
        static Delegate cb_getCodeCachingDuration;
        static Delegate cb_setCodeCachingDuration_I;
        static IntPtr id_getCodeCachingDuration;
        static IntPtr id_setCodeCachingDuration_I;
        static Delegate cb_getCodeDuplicateFilter;
        static Delegate cb_setCodeDuplicateFilter_I;
        static IntPtr id_getCodeDuplicateFilter;
        static IntPtr id_setCodeDuplicateFilter_I;
        static Delegate cb_isCodeRejectionEnabled;
        static Delegate cb_setCodeRejectionEnabled_Z;
        static IntPtr id_isCodeRejectionEnabled;
        static IntPtr id_setCodeRejectionEnabled_Z;
        static Delegate cb_getDeviceName;
        static Delegate cb_setDeviceName_Ljava_lang_String_;
        static IntPtr id_getDeviceName;
        static IntPtr id_setDeviceName_Ljava_lang_String_;
        static Delegate cb_isForce2dRecognitionEnabled;
        static Delegate cb_setForce2dRecognitionEnabled_Z;
        static IntPtr id_isForce2dRecognitionEnabled;
        static IntPtr id_setForce2dRecognitionEnabled_Z;
        static Delegate cb_isHighDensityModeEnabled;
        static Delegate cb_setHighDensityModeEnabled_Z;
        static IntPtr id_isHighDensityModeEnabled;
        static IntPtr id_setHighDensityModeEnabled_Z;
        static Delegate cb_isMatrixScanEnabled;
        static Delegate cb_setMatrixScanEnabled_Z;
        static IntPtr id_isMatrixScanEnabled;
        static IntPtr id_setMatrixScanEnabled_Z;
        static Delegate cb_getMaxNumberOfCodesPerFrame;
        static Delegate cb_setMaxNumberOfCodesPerFrame_I;
        static IntPtr id_getMaxNumberOfCodesPerFrame;
        static IntPtr id_setMaxNumberOfCodesPerFrame_I;
        static Delegate cb_isMicroDataMatrixEnabled;
        static Delegate cb_setMicroDataMatrixEnabled_Z;
        static IntPtr id_isMicroDataMatrixEnabled;
        static IntPtr id_setMicroDataMatrixEnabled_Z;
        /// <summary>
        /// getProperties is likewise read-only here; single entries are changed through
        /// setProperty, whose IDs are declared further down.
        /// </summary>
        static Delegate cb_getProperties;
        static IntPtr id_getProperties;
        static Delegate cb_getRecognitionMode;
        static Delegate cb_setRecognitionMode_I;
        static IntPtr id_getRecognitionMode;
        static IntPtr id_setRecognitionMode_I;
        static Delegate cb_getRelativeZoom;
        static Delegate cb_setRelativeZoom_F;
        static IntPtr id_getRelativeZoom;
        static IntPtr id_setRelativeZoom_F;
        static Delegate cb_isRestrictedAreaScanningEnabled;
        static Delegate cb_setRestrictedAreaScanningEnabled_Z;
        static IntPtr id_isRestrictedAreaScanningEnabled;
        static IntPtr id_setRestrictedAreaScanningEnabled_Z;
        /// <summary>
        /// The hot spot itself has only a getter pair and is written through the two-float
        /// setScanningHotSpot method, while its height has a full getter and setter pair below.
        /// </summary>
        static Delegate cb_getScanningHotSpot;
        static IntPtr id_getScanningHotSpot;
        static Delegate cb_getScanningHotSpotHeight;
        static Delegate cb_setScanningHotSpotHeight_F;
        static IntPtr id_getScanningHotSpotHeight;
        static IntPtr id_setScanningHotSpotHeight_F;
        static Delegate cb_getTextRecognitionSettings;
        static Delegate cb_setTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_;
        static IntPtr id_getTextRecognitionSettings;
        static IntPtr id_setTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_;
        static Delegate cb_isUseCaseLocationHintEnabled;
        static Delegate cb_setUseCaseLocationHintEnabled_Z;
        static IntPtr id_isUseCaseLocationHintEnabled;
        static IntPtr id_setUseCaseLocationHintEnabled_Z;
        static Delegate cb_getWorkingRange;
        static Delegate cb_setWorkingRange_I;
        static IntPtr id_getWorkingRange;
        static IntPtr id_setWorkingRange_I;
        /// <summary>
        /// Clone has both a delegate and an ID, so a subclass may override it and Java calls to
        /// clone on that object reach the override.
        /// </summary>
        static Delegate cb_clone;
        static IntPtr id_clone;
        /// <summary>
        /// The three factory IDs are static method IDs from GetStaticMethodID and have no cb_
        /// delegate, because a managed subclass cannot override a static Java method.
        /// </summary>
        static IntPtr id_create;
        static IntPtr id_createWithJson_Lorg_json_JSONObject_;
        static IntPtr id_createWithPreset_I;
        static Delegate cb_getActiveScanningArea_I;
        static IntPtr id_getActiveScanningArea_I;
        static Delegate cb_getProperty_Ljava_lang_String_;
        static IntPtr id_getProperty_Ljava_lang_String_;
        static Delegate cb_getSymbologySettings_I;
        static IntPtr id_getSymbologySettings_I;
        static Delegate cb_isSymbologyEnabled_I;
        static IntPtr id_isSymbologyEnabled_I;
        static Delegate cb_setActiveScanningArea_ILandroid_graphics_RectF_;
        static IntPtr id_setActiveScanningArea_ILandroid_graphics_RectF_;
        static Delegate cb_setProperty_Ljava_lang_String_Ljava_lang_Object_;
        static IntPtr id_setProperty_Ljava_lang_String_Ljava_lang_Object_;
        static Delegate cb_setScanningHotSpot_FF;
        static IntPtr id_setScanningHotSpot_FF;
        static Delegate cb_setSymbologyEnabled_IZ;
        static IntPtr id_setSymbologyEnabled_IZ;
        static Delegate cb_toJSON;
        static IntPtr id_toJSON;

        /// <summary>
        /// Reads and writes the protected Java field mFocusRange directly, without any Java getter
        /// or setter, so no Java-side logic runs on access. The "I" descriptor must match the
        /// field's Java int type, or GetFieldID fails.
        /// </summary>
        [Register ("mFocusRange")]
        protected int MFocusRange {
            get {
                // Looks the field ID up only while the cache is still zero; threads racing here
                // would each store the same ID, since a field ID of a loaded class does not
                // change.
                if (mFocusRange_jfieldId == IntPtr.Zero)
                    mFocusRange_jfieldId = JNIEnv.GetFieldID (class_ref, "mFocusRange", "I");
                // Reads the int straight from the Java object referenced by Handle.
                return JNIEnv.GetIntField (Handle, mFocusRange_jfieldId);
            }
            set {
                if (mFocusRange_jfieldId == IntPtr.Zero)
                    mFocusRange_jfieldId = JNIEnv.GetFieldID (class_ref, "mFocusRange", "I");
                // Writes value into the Java field; a later get returns it unless Java code
                // changes the field in between.
                JNIEnv.SetField (Handle, mFocusRange_jfieldId, value);
            }
        }

        /// <summary>
        /// Exposes the Java object field mSettings as a managed wrapper. Reading yields a wrapper
        /// over the Java object stored in the field, and writing stores a reference to the Java
        /// object behind the given wrapper.
        /// </summary>
        [Register ("mSettings")]
        protected BarcodeScannerSettings MSettings {
            get {
                if (mSettings_jfieldId == IntPtr.Zero)
                    mSettings_jfieldId = JNIEnv.GetFieldID (class_ref, "mSettings", "Lcom/evsanix/recognition/BarcodeScannerSettings;");
                IntPtr @field = JNIEnv.GetObjectField (Handle, mSettings_jfieldId);
                // GetObjectField returns a new local reference, and TransferLocalRef hands it to
                // GetObject, which releases it once the wrapper is obtained, so no local reference
                // is left behind.
                return Java.Lang.Object.GetObject<BarcodeScannerSettings> (@field, JniHandleOwnership.TransferLocalRef);
            }
            set {
                if (mSettings_jfieldId == IntPtr.Zero)
                    mSettings_jfieldId = JNIEnv.GetFieldID (class_ref, "mSettings", "Lcom/evsanix/recognition/BarcodeScannerSettings;");
                // A separate local reference is made for the write, so the wrapper's own handle is
                // not shared.
                IntPtr nativeValue = JNIEnv.ToLocalJniHandle (value);
                try {
                    JNIEnv.SetField (Handle, mSettings_jfieldId, nativeValue);
                } finally {
                    // Deleted in finally, so the local reference is freed even if SetField throws;
                    // after a successful write, the Java field holds its own reference to the
                    // object.
                    JNIEnv.DeleteLocalRef (nativeValue);
                }
            }
        }

        /// <summary>
        /// Each read goes through FindClass, which does the class lookup only while
        /// java_class_handle is still zero and otherwise returns the cached handle.
        /// </summary>
        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("com/evsanix/barcodepicker/ScanSettings", ref java_class_handle); }
        }

        /// <summary>
        /// The Java class whose own implementation is called nonvirtually when this object is a
        /// managed subclass; every else branch below passes it together with a method ID looked up
        /// on it.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Each bound member compares this with GetType(). If they are equal, the object is a plain
        /// ScanSettings wrapper and an ordinary virtual Java call is enough.
        /// </summary>
        protected override Type ThresholdType {
            get { return typeof (ScanSettings); }
        }

        /// <summary>
        /// Wraps a Java object that already exists, such as one returned by a factory or a getter;
        /// transfer tells the base class whether it takes over the reference or must make its own.
        /// </summary>
        protected ScanSettings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Protected constructor taking a string, for subclasses; it creates a new Java object
        /// through the Java constructor whose single parameter is a java.lang.String.
        /// </summary>
        [Register (".ctor", "(Ljava/lang/String;)V", "")]
        protected unsafe ScanSettings (string p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When the Java side created this object and is now attaching the managed peer, Handle
            // is already set and a second Java instance must not be made, so construction stops
            // here.
            if (Handle != IntPtr.Zero)
                return;

            // The Java string is a local reference owned by this constructor. The finally block
            // deletes it on every path, including the early return for subclasses and any
            // exception.
            IntPtr nativeP0 = JNIEnv.NewString (p0);
            try {
                // One stack-allocated JValue holds the single argument. It stores only the raw
                // string handle, which is why nativeP0 must stay alive until both create calls
                // have finished.
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (nativeP0);
                // For a subclass, the create calls take the managed type, so the runtime uses that
                // subclass's Java class and its constructor with the same signature instead of the
                // cached ScanSettings constructor ID.
                if (GetType () != typeof (ScanSettings)) {
                    // StartCreateInstance allocates the Java object without running a constructor,
                    // and SetHandle binds it to this wrapper. Only then does FinishCreateInstance
                    // run the constructor, so any Java callback made during construction already
                    // finds the managed peer attached.
                    SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;)V", args), JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;)V", args);
                    return;
                }

                // Resolved on the first direct construction only; later ScanSettings instances
                // built from a string reuse the cached ID.
                if (id_ctor_Ljava_lang_String_ == IntPtr.Zero)
                    id_ctor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;)V");
                SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_, args);
            } finally {
                JNIEnv.DeleteLocalRef (nativeP0);
            }
        }

        /// <summary>
        /// Parameterless form of the same two-phase construction. It passes the shared empty array
        /// from Array.Empty, so no argument buffer is allocated.
        /// </summary>
        [Register (".ctor", "()V", "")]
        protected ScanSettings () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // As in the string constructor, a Handle that is already set means the managed object
            // is being attached to an existing Java object, so nothing is created.
            if (Handle != IntPtr.Zero)
                return;

            if (GetType () != typeof (ScanSettings)) {
                SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "()V", Array.Empty<JValue> ());
                return;
            }

            if (id_ctor == IntPtr.Zero)
                id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
            // The direct path uses the cached ()V constructor ID on class_ref, splitting
            // allocation and the constructor call the same way as the subclass path.
            SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, Array.Empty<JValue> ()), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, Array.Empty<JValue> ());
        }

        /// <summary>
        /// Protected constructor taking an int, which travels by value inside the JValue, so unlike
        /// the string form no JNI reference has to be created or freed.
        /// </summary>
        [Register (".ctor", "(I)V", "")]
        protected unsafe ScanSettings (int p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            // A subclass again goes through its own Java class, and that class must declare a
            // constructor with the (I)V signature for creation to succeed.
            if (GetType () != typeof (ScanSettings)) {
                SetHandle (JNIEnv.StartCreateInstance (GetType (), "(I)V", args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(I)V", args);
                return;
            }

            if (id_ctor_I == IntPtr.Zero)
                id_ctor_I = JNIEnv.GetMethodID (class_ref, "<init>", "(I)V");
            SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_I, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_I, args);
        }

        /// <summary>
        /// Protected constructor taking another ScanSettings, whose Java object is handed to the
        /// matching Java constructor; what that constructor takes from its argument is decided on
        /// the Java side.
        /// </summary>
        [Register (".ctor", "(Lcom/evsanix/barcodepicker/ScanSettings;)V", "")]
        protected unsafe ScanSettings (ScanSettings p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            JValue* args = stackalloc JValue [1];
            // The JValue stores only p0's handle, so the p0 wrapper itself must stay reachable
            // until the Java constructor has used it.
            args [0] = new JValue (p0);
            if (GetType () != typeof (ScanSettings)) {
                SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Lcom/evsanix/barcodepicker/ScanSettings;)V", args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Lcom/evsanix/barcodepicker/ScanSettings;)V", args);
                return;
            }

            if (id_ctor_Lcom_evsanix_barcodepicker_ScanSettings_ == IntPtr.Zero)
                id_ctor_Lcom_evsanix_barcodepicker_ScanSettings_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/evsanix/barcodepicker/ScanSettings;)V");
            SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_evsanix_barcodepicker_ScanSettings_, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_evsanix_barcodepicker_ScanSettings_, args);
            // Keeps p0 reachable until FinishCreateInstance has returned, so its wrapper cannot be
            // finalized, and its Java reference released, while the constructor call is still
            // reading it.
            GC.KeepAlive (p0);
        }

        // AreaSettingsLandscape

        static Delegate GetGetAreaSettingsLandscapeHandler ()
        {
            // Creates, once, the delegate that the runtime registers for getAreaSettingsLandscape
            // in a subclass's Java wrapper. CreateDelegate wraps it so a managed exception is
            // turned into a Java one instead of crossing the native boundary unhandled.
            if (cb_getAreaSettingsLandscape == null)
                cb_getAreaSettingsLandscape = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetAreaSettingsLandscape));
            // Every later request returns the same cached delegate.
            return cb_getAreaSettingsLandscape;
        }

        /// <summary>
        /// Entry point when Java calls getAreaSettingsLandscape on an object whose class comes from
        /// a managed subclass; jnienv is not used, and native__this is the calling Java object.
        /// </summary>
        static IntPtr n_GetAreaSettingsLandscape (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because the reference to the calling object belongs to the JNI
            // call frame; GetObject finds or creates the managed peer without taking ownership of
            // that reference.
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Runs the virtual property, so a subclass override answers, then gives Java a new
            // local reference to the result; the JNI frame frees that reference when the native
            // call returns.
            return JNIEnv.ToLocalJniHandle (self.AreaSettingsLandscape);
        }

        static Delegate GetSetAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_Handler ()
        {
            // Setter counterpart of the cached delegate above. It uses an Action signature because
            // setAreaSettingsLandscape returns void.
            if (cb_setAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_ == null)
                cb_setAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_));
            return cb_setAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_;
        }

        /// <summary>
        /// Receives the Java argument as the raw handle native_p0 and routes it to the managed
        /// setter, so an overriding subclass sees every write made from Java.
        /// </summary>
        static void n_SetAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The argument is borrowed from the JNI frame, hence DoNotTransfer, and the wrapper
            // returned may be an existing peer of that Java object.
            ScanAreaSettings areaSettings = Java.Lang.Object.GetObject<ScanAreaSettings> (native_p0, JniHandleOwnership.DoNotTransfer);
            self.AreaSettingsLandscape = areaSettings;
        }

        /// <summary>
        /// Landscape scan-area settings, read and written through getAreaSettingsLandscape and
        /// setAreaSettingsLandscape. Because the property is virtual and has registered handlers, a
        /// subclass can override it and Java callers see the override too.
        /// </summary>
        public virtual unsafe ScanAreaSettings AreaSettingsLandscape {
            [Register ("getAreaSettingsLandscape", "()Lcom/evsanix/barcodepicker/ScanAreaSettings;", "GetGetAreaSettingsLandscapeHandler")]
            get {
                // The method ID is looked up on class_ref on first use and cached; only the
                // virtual path below uses it.
                if (id_getAreaSettingsLandscape == IntPtr.Zero)
                    id_getAreaSettingsLandscape = JNIEnv.GetMethodID (class_ref, "getAreaSettingsLandscape", "()Lcom/evsanix/barcodepicker/ScanAreaSettings;");
                IntPtr result;
                // A plain ScanSettings uses an ordinary virtual call. For a managed subclass, a
                // virtual Java call would land in the subclass's Java wrapper and come back to the
                // managed override, so an override calling base would loop forever. The nonvirtual
                // call runs the Java ScanSettings method directly instead.
                if (GetType () == ThresholdType)
                    result = JNIEnv.CallObjectMethod (Handle, id_getAreaSettingsLandscape);
                else
                    result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAreaSettingsLandscape", "()Lcom/evsanix/barcodepicker/ScanAreaSettings;"));
                // TransferLocalRef lets the wrapper lookup own the result's local reference, so
                // the getter leaves no local reference behind.
                return Java.Lang.Object.GetObject<ScanAreaSettings> (result, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setAreaSettingsLandscape", "(Lcom/evsanix/barcodepicker/ScanAreaSettings;)V", "GetSetAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_Handler")]
            set {
                // The setter's method ID is cached the same way as the getter's.
                if (id_setAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_ == IntPtr.Zero)
                    id_setAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_ = JNIEnv.GetMethodID (class_ref, "setAreaSettingsLandscape", "(Lcom/evsanix/barcodepicker/ScanAreaSettings;)V");
                JValue* args = stackalloc JValue [1];
                // The JValue captures the Java handle of value at this point, and that is the
                // reference the Java method receives.
                args [0] = new JValue (value);
                if (GetType () == ThresholdType) {
                    // The virtual path returns right after the call.
                    JNIEnv.CallVoidMethod (Handle, id_setAreaSettingsLandscape_Lcom_evsanix_barcodepicker_ScanAreaSettings_, args);
                    return;
                }
                // On the nonvirtual path, the method ID is looked up on ThresholdClass on every
                // call rather than cached.
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAreaSettingsLandscape", "(Lcom/evsanix/barcodepicker/ScanAreaSettings;)V"), args);
                // Keeps value reachable until the Java call on this path has finished with its
                // handle.
                GC.KeepAlive (value);
            }
        }

        // AreaSettingsPortrait

        static Delegate GetGetAreaSettingsPortraitHandler ()
        {
            // Getter delegate for the portrait area, shaped like the landscape one: JNI
            // environment and Java this in, an object handle out.
            if (cb_getAreaSettingsPortrait == null)
                cb_getAreaSettingsPortrait = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetAreaSettingsPortrait));
            return cb_getAreaSettingsPortrait;
        }

        static IntPtr n_GetAreaSettingsPortrait (IntPtr jnienv, IntPtr native__this)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Same conversion as the landscape getter: the overridable property is read and its
            // result is handed to Java as a fresh local reference.
            return JNIEnv.ToLocalJniHandle (self.AreaSettingsPortrait);
        }

        static Delegate GetSetAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_Handler ()
        {
            if (cb_setAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_ == null)
                cb_setAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_));
            return cb_setAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_;
        }

        static void n_SetAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            ScanAreaSettings areaSettings = Java.Lang.Object.GetObject<ScanAreaSettings> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Routes a Java-side write of the portrait area into the managed setter, which may be
            // overridden.
            self.AreaSettingsPortrait = areaSettings;
        }

        /// <summary>
        /// Portrait counterpart of AreaSettingsLandscape, with its own method IDs and handlers; the
        /// two orientations are read and written independently through separate Java methods.
        /// </summary>
        public virtual unsafe ScanAreaSettings AreaSettingsPortrait {
            [Register ("getAreaSettingsPortrait", "()Lcom/evsanix/barcodepicker/ScanAreaSettings;", "GetGetAreaSettingsPortraitHandler")]
            get {
                if (id_getAreaSettingsPortrait == IntPtr.Zero)
                    id_getAreaSettingsPortrait = JNIEnv.GetMethodID (class_ref, "getAreaSettingsPortrait", "()Lcom/evsanix/barcodepicker/ScanAreaSettings;");
                IntPtr result;
                // Same dispatch choice as the landscape getter, with the nonvirtual method ID
                // looked up on each call.
                if (GetType () == ThresholdType)
                    result = JNIEnv.CallObjectMethod (Handle, id_getAreaSettingsPortrait);
                else
                    result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAreaSettingsPortrait", "()Lcom/evsanix/barcodepicker/ScanAreaSettings;"));
                return Java.Lang.Object.GetObject<ScanAreaSettings> (result, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setAreaSettingsPortrait", "(Lcom/evsanix/barcodepicker/ScanAreaSettings;)V", "GetSetAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_Handler")]
            set {
                if (id_setAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_ == IntPtr.Zero)
                    id_setAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_ = JNIEnv.GetMethodID (class_ref, "setAreaSettingsPortrait", "(Lcom/evsanix/barcodepicker/ScanAreaSettings;)V");
                JValue* args = stackalloc JValue [1];
                // The wrapper's handle is placed in the single JValue for the (ScanAreaSettings)V
                // call.
                args [0] = new JValue (value);
                if (GetType () == ThresholdType) {
                    JNIEnv.CallVoidMethod (Handle, id_setAreaSettingsPortrait_Lcom_evsanix_barcodepicker_ScanAreaSettings_, args);
                    return;
                }
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAreaSettingsPortrait", "(Lcom/evsanix/barcodepicker/ScanAreaSettings;)V"), args);
                // Keeps value alive after the nonvirtual portrait call, as in the landscape
                // setter.
                GC.KeepAlive (value);
            }
        }

        // BarcodeScannerSettings

        static Delegate GetGetBarcodeScannerSettingsHandler ()
        {
            // Only a getter delegate exists for the scanner settings, since there is no setter to
            // register.
            if (cb_getBarcodeScannerSettings == null)
                cb_getBarcodeScannerSettings = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetBarcodeScannerSettings));
            return cb_getBarcodeScannerSettings;
        }

        /// <summary>
        /// Java reaches an overridden BarcodeScannerSettings getter through this callback, and the
        /// returned wrapper's handle goes back to Java as a new local reference.
        /// </summary>
        static IntPtr n_GetBarcodeScannerSettings (IntPtr jnienv, IntPtr native__this)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.BarcodeScannerSettings);
        }

        /// <summary>
        /// Read-only access to the Java object's barcode scanner settings; the type is written
        /// fully qualified because the property has the same name as its type.
        /// </summary>
        public virtual DraveLix.Android.Recognition.BarcodeScannerSettings BarcodeScannerSettings {
            [Register ("getBarcodeScannerSettings", "()Lcom/evsanix/recognition/BarcodeScannerSettings;", "GetGetBarcodeScannerSettingsHandler")]
            get {
                if (id_getBarcodeScannerSettings == IntPtr.Zero)
                    id_getBarcodeScannerSettings = JNIEnv.GetMethodID (class_ref, "getBarcodeScannerSettings", "()Lcom/evsanix/recognition/BarcodeScannerSettings;");
                IntPtr result;
                if (GetType () == ThresholdType)
                    result = JNIEnv.CallObjectMethod (Handle, id_getBarcodeScannerSettings);
                else
                    result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBarcodeScannerSettings", "()Lcom/evsanix/recognition/BarcodeScannerSettings;"));
                // The wrapper only relays what the Java getter returns; whether that is the same
                // object as the one held in the mSettings field is decided on the Java side.
                return Java.Lang.Object.GetObject<DraveLix.Android.Recognition.BarcodeScannerSettings> (result, JniHandleOwnership.TransferLocalRef);
            }
        }

        // CameraFacingPreference

        static Delegate GetGetCameraFacingPreferenceHandler ()
        {
            // The delegate type Func<IntPtr, IntPtr, int> matches a JNI method that takes the
            // environment and the Java this and returns a Java int.
            if (cb_getCameraFacingPreference == null)
                cb_getCameraFacingPreference = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetCameraFacingPreference));
            return cb_getCameraFacingPreference;
        }

        /// <summary>
        /// Primitive results need no handle conversion: the int from the managed property is
        /// returned to Java as is.
        /// </summary>
        static int n_GetCameraFacingPreference (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CameraFacingPreference;
        }

        static Delegate GetSetCameraFacingPreference_IHandler ()
        {
            if (cb_setCameraFacingPreference_I == null)
                cb_setCameraFacingPreference_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetCameraFacingPreference_I));
            return cb_setCameraFacingPreference_I;
        }

        static void n_SetCameraFacingPreference_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CameraFacingPreference = p0;
        }

        /// <summary>
        /// Camera-facing preference as a raw int. The wrapper forwards any int unchanged and does
        /// not limit it to CameraFacingBack or CameraFacingFront.
        /// </summary>
        public virtual unsafe int CameraFacingPreference {
            [Register ("getCameraFacingPreference", "()I", "GetGetCameraFacingPreferenceHandler")]
            get {
                if (id_getCameraFacingPreference == IntPtr.Zero)
                    id_getCameraFacingPreference = JNIEnv.GetMethodID (class_ref, "getCameraFacingPreference", "()I");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getCameraFacingPreference);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCameraFacingPreference", "()I"));
            }
            [Register ("setCameraFacingPreference", "(I)V", "GetSetCameraFacingPreference_IHandler")]
            set {
                if (id_setCameraFacingPreference_I == IntPtr.Zero)
                    id_setCameraFacingPreference_I = JNIEnv.GetMethodID (class_ref, "setCameraFacingPreference", "(I)V");
                JValue* args = stackalloc JValue [1];
                // The int travels by value in the JValue, so this setter needs no reference
                // cleanup and no KeepAlive.
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setCameraFacingPreference_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCameraFacingPreference", "(I)V"), args);
            }
        }

        // CodeCachingDuration

        static Delegate GetGetCodeCachingDurationHandler ()
        {
            if (cb_getCodeCachingDuration == null)
                cb_getCodeCachingDuration = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetCodeCachingDuration));
            return cb_getCodeCachingDuration;
        }

        static int n_GetCodeCachingDuration (IntPtr jnienv, IntPtr native__this)
        {
            // Reads the overridable CodeCachingDuration and returns it to Java unconverted.
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CodeCachingDuration;
        }

        static Delegate GetSetCodeCachingDuration_IHandler ()
        {
            if (cb_setCodeCachingDuration_I == null)
                cb_setCodeCachingDuration_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetCodeCachingDuration_I));
            return cb_setCodeCachingDuration_I;
        }

        static void n_SetCodeCachingDuration_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CodeCachingDuration = p0;
        }

        /// <summary>
        /// Int setting relayed through getCodeCachingDuration and setCodeCachingDuration with no
        /// range check in the wrapper, so zero or negative values reach Java unchanged.
        /// </summary>
        public virtual unsafe int CodeCachingDuration {
            [Register ("getCodeCachingDuration", "()I", "GetGetCodeCachingDurationHandler")]
            get {
                if (id_getCodeCachingDuration == IntPtr.Zero)
                    id_getCodeCachingDuration = JNIEnv.GetMethodID (class_ref, "getCodeCachingDuration", "()I");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getCodeCachingDuration);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCodeCachingDuration", "()I"));
            }
            [Register ("setCodeCachingDuration", "(I)V", "GetSetCodeCachingDuration_IHandler")]
            set {
                if (id_setCodeCachingDuration_I == IntPtr.Zero)
                    id_setCodeCachingDuration_I = JNIEnv.GetMethodID (class_ref, "setCodeCachingDuration", "(I)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                // The same virtual-or-nonvirtual split as every setter, here for an (I)V method.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setCodeCachingDuration_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCodeCachingDuration", "(I)V"), args);
            }
        }

        // CodeDuplicateFilter

        static Delegate GetGetCodeDuplicateFilterHandler ()
        {
            if (cb_getCodeDuplicateFilter == null)
                cb_getCodeDuplicateFilter = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetCodeDuplicateFilter));
            return cb_getCodeDuplicateFilter;
        }

        static int n_GetCodeDuplicateFilter (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CodeDuplicateFilter;
        }

        static Delegate GetSetCodeDuplicateFilter_IHandler ()
        {
            if (cb_setCodeDuplicateFilter_I == null)
                cb_setCodeDuplicateFilter_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetCodeDuplicateFilter_I));
            return cb_setCodeDuplicateFilter_I;
        }

        /// <summary>
        /// Passes the value from Java straight into the managed setter. On a subclass without its
        /// own override, that setter calls back into Java nonvirtually, because GetType() differs
        /// from ThresholdType.
        /// </summary>
        static void n_SetCodeDuplicateFilter_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CodeDuplicateFilter = p0;
        }

        /// <summary>
        /// Another int setting, relayed through getCodeDuplicateFilter and setCodeDuplicateFilter;
        /// the wrapper leaves any meaning of the number to the Java side.
        /// </summary>
        public virtual unsafe int CodeDuplicateFilter {
            [Register ("getCodeDuplicateFilter", "()I", "GetGetCodeDuplicateFilterHandler")]
            get {
                if (id_getCodeDuplicateFilter == IntPtr.Zero)
                    id_getCodeDuplicateFilter = JNIEnv.GetMethodID (class_ref, "getCodeDuplicateFilter", "()I");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getCodeDuplicateFilter);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCodeDuplicateFilter", "()I"));
            }
            [Register ("setCodeDuplicateFilter", "(I)V", "GetSetCodeDuplicateFilter_IHandler")]
            set {
                if (id_setCodeDuplicateFilter_I == IntPtr.Zero)
                    id_setCodeDuplicateFilter_I = JNIEnv.GetMethodID (class_ref, "setCodeDuplicateFilter", "(I)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setCodeDuplicateFilter_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCodeDuplicateFilter", "(I)V"), args);
            }
        }

        // CodeRejectionEnabled

        static Delegate GetIsCodeRejectionEnabledHandler ()
        {
            if (cb_isCodeRejectionEnabled == null)
                cb_isCodeRejectionEnabled = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsCodeRejectionEnabled));
            return cb_isCodeRejectionEnabled;
        }

        static bool n_IsCodeRejectionEnabled (IntPtr jnienv, IntPtr native__this)
        {
            // Returns the managed bool to Java as the result of isCodeRejectionEnabled.
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CodeRejectionEnabled;
        }

        static Delegate GetSetCodeRejectionEnabled_ZHandler ()
        {
            if (cb_setCodeRejectionEnabled_Z == null)
                cb_setCodeRejectionEnabled_Z = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, bool> (n_SetCodeRejectionEnabled_Z));
            return cb_setCodeRejectionEnabled_Z;
        }

        static void n_SetCodeRejectionEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CodeRejectionEnabled = p0;
        }

        /// <summary>
        /// Boolean flag bound to isCodeRejectionEnabled and setCodeRejectionEnabled; the Java
        /// getter uses the is prefix, while the managed property drops it.
        /// </summary>
        public virtual unsafe bool CodeRejectionEnabled {
            [Register ("isCodeRejectionEnabled", "()Z", "GetIsCodeRejectionEnabledHandler")]
            get {
                if (id_isCodeRejectionEnabled == IntPtr.Zero)
                    id_isCodeRejectionEnabled = JNIEnv.GetMethodID (class_ref, "isCodeRejectionEnabled", "()Z");
                // Boolean getters use the CallBooleanMethod pair to match the ()Z descriptor.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isCodeRejectionEnabled);
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isCodeRejectionEnabled", "()Z"));
            }
            [Register ("setCodeRejectionEnabled", "(Z)V", "GetSetCodeRejectionEnabled_ZHandler")]
            set {
                if (id_setCodeRejectionEnabled_Z == IntPtr.Zero)
                    id_setCodeRejectionEnabled_Z = JNIEnv.GetMethodID (class_ref, "setCodeRejectionEnabled", "(Z)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setCodeRejectionEnabled_Z, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCodeRejectionEnabled", "(Z)V"), args);
            }
        }

        // DeviceName

        static Delegate GetGetDeviceNameHandler ()
        {
            if (cb_getDeviceName == null)
                cb_getDeviceName = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetDeviceName));
            return cb_getDeviceName;
        }

        static IntPtr n_GetDeviceName (IntPtr jnienv, IntPtr native__this)
        {
            // NewString makes a local reference to a new Java string holding the managed value; it
            // is returned to Java, and the JNI frame releases it when the call returns.
            return JNIEnv.NewString (Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).DeviceName);
        }

        static Delegate GetSetDeviceName_Ljava_lang_String_Handler ()
        {
            if (cb_setDeviceName_Ljava_lang_String_ == null)
                cb_setDeviceName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetDeviceName_Ljava_lang_String_));
            return cb_setDeviceName_Ljava_lang_String_;
        }

        static void n_SetDeviceName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts the Java string argument to a managed string without taking its reference,
            // which the JNI frame still owns.
            string deviceName = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
            self.DeviceName = deviceName;
        }

        /// <summary>
        /// The device name crosses as a Java string, so both directions convert between a managed
        /// string and a JNI string reference instead of passing a wrapper handle through.
        /// </summary>
        public virtual unsafe string DeviceName {
            [Register ("getDeviceName", "()Ljava/lang/String;", "GetGetDeviceNameHandler")]
            get {
                if (id_getDeviceName == IntPtr.Zero)
                    id_getDeviceName = JNIEnv.GetMethodID (class_ref, "getDeviceName", "()Ljava/lang/String;");
                IntPtr result;
                if (GetType () == ThresholdType)
                    result = JNIEnv.CallObjectMethod (Handle, id_getDeviceName);
                else
                    result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getDeviceName", "()Ljava/lang/String;"));
                // GetString copies the Java string into a managed one and, with TransferLocalRef,
                // deletes the local reference returned by the Java call.
                return JNIEnv.GetString (result, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setDeviceName", "(Ljava/lang/String;)V", "GetSetDeviceName_Ljava_lang_String_Handler")]
            set {
                if (id_setDeviceName_Ljava_lang_String_ == IntPtr.Zero)
                    id_setDeviceName_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setDeviceName", "(Ljava/lang/String;)V");
                // The new Java string is a local reference owned by this setter; the finally block
                // deletes it after either call path, even if the Java method throws.
                IntPtr nativeValue = JNIEnv.NewString (value);
                try {
                    JValue* args = stackalloc JValue [1];
                    args [0] = new JValue (nativeValue);
                    if (GetType () == ThresholdType)
                        JNIEnv.CallVoidMethod (Handle, id_setDeviceName_Ljava_lang_String_, args);
                    else
                        JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDeviceName", "(Ljava/lang/String;)V"), args);
                } finally {
                    JNIEnv.DeleteLocalRef (nativeValue);
                }
            }
        }

        // Force2dRecognitionEnabled

        static Delegate GetIsForce2dRecognitionEnabledHandler ()
        {
            if (cb_isForce2dRecognitionEnabled == null)
                cb_isForce2dRecognitionEnabled = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsForce2dRecognitionEnabled));
            return cb_isForce2dRecognitionEnabled;
        }

        static bool n_IsForce2dRecognitionEnabled (IntPtr jnienv, IntPtr native__this)
        {
            // Java calls to isForce2dRecognitionEnabled on a subclass instance arrive here and are
            // answered by the managed property.
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Force2dRecognitionEnabled;
        }

        static Delegate GetSetForce2dRecognitionEnabled_ZHandler ()
        {
            if (cb_setForce2dRecognitionEnabled_Z == null)
                cb_setForce2dRecognitionEnabled_Z = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, bool> (n_SetForce2dRecognitionEnabled_Z));
            return cb_setForce2dRecognitionEnabled_Z;
        }

        static void n_SetForce2dRecognitionEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Force2dRecognitionEnabled = p0;
        }

        /// <summary>
        /// Boolean flag read through isForce2dRecognitionEnabled and written through
        /// setForce2dRecognitionEnabled.
        /// </summary>
        public virtual unsafe bool Force2dRecognitionEnabled {
            [Register ("isForce2dRecognitionEnabled", "()Z", "GetIsForce2dRecognitionEnabledHandler")]
            get {
                if (id_isForce2dRecognitionEnabled == IntPtr.Zero)
                    id_isForce2dRecognitionEnabled = JNIEnv.GetMethodID (class_ref, "isForce2dRecognitionEnabled", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isForce2dRecognitionEnabled);
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isForce2dRecognitionEnabled", "()Z"));
            }
            [Register ("setForce2dRecognitionEnabled", "(Z)V", "GetSetForce2dRecognitionEnabled_ZHandler")]
            set {
                if (id_setForce2dRecognitionEnabled_Z == IntPtr.Zero)
                    id_setForce2dRecognitionEnabled_Z = JNIEnv.GetMethodID (class_ref, "setForce2dRecognitionEnabled", "(Z)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setForce2dRecognitionEnabled_Z, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setForce2dRecognitionEnabled", "(Z)V"), args);
            }
        }

        // HighDensityModeEnabled

        static Delegate GetIsHighDensityModeEnabledHandler ()
        {
            if (cb_isHighDensityModeEnabled == null)
                cb_isHighDensityModeEnabled = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsHighDensityModeEnabled));
            return cb_isHighDensityModeEnabled;
        }

        static bool n_IsHighDensityModeEnabled (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HighDensityModeEnabled;
        }

        static Delegate GetSetHighDensityModeEnabled_ZHandler ()
        {
            if (cb_setHighDensityModeEnabled_Z == null)
                cb_setHighDensityModeEnabled_Z = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, bool> (n_SetHighDensityModeEnabled_Z));
            return cb_setHighDensityModeEnabled_Z;
        }

        static void n_SetHighDensityModeEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).HighDensityModeEnabled = p0;
        }

        /// <summary>
        /// Boolean flag bound to isHighDensityModeEnabled and setHighDensityModeEnabled; this
        /// wrapper keeps no copy, so every read calls into Java.
        /// </summary>
        public virtual unsafe bool HighDensityModeEnabled {
            [Register ("isHighDensityModeEnabled", "()Z", "GetIsHighDensityModeEnabledHandler")]
            get {
                if (id_isHighDensityModeEnabled == IntPtr.Zero)
                    id_isHighDensityModeEnabled = JNIEnv.GetMethodID (class_ref, "isHighDensityModeEnabled", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isHighDensityModeEnabled);
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isHighDensityModeEnabled", "()Z"));
            }
            [Register ("setHighDensityModeEnabled", "(Z)V", "GetSetHighDensityModeEnabled_ZHandler")]
            set {
                if (id_setHighDensityModeEnabled_Z == IntPtr.Zero)
                    id_setHighDensityModeEnabled_Z = JNIEnv.GetMethodID (class_ref, "setHighDensityModeEnabled", "(Z)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setHighDensityModeEnabled_Z, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHighDensityModeEnabled", "(Z)V"), args);
            }
        }

        // MatrixScanEnabled

        static Delegate GetIsMatrixScanEnabledHandler ()
        {
            if (cb_isMatrixScanEnabled == null)
                cb_isMatrixScanEnabled = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsMatrixScanEnabled));
            return cb_isMatrixScanEnabled;
        }

        static bool n_IsMatrixScanEnabled (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MatrixScanEnabled;
        }

        static Delegate GetSetMatrixScanEnabled_ZHandler ()
        {
            if (cb_setMatrixScanEnabled_Z == null)
                cb_setMatrixScanEnabled_Z = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, bool> (n_SetMatrixScanEnabled_Z));
            return cb_setMatrixScanEnabled_Z;
        }

        static void n_SetMatrixScanEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MatrixScanEnabled = p0;
        }

        /// <summary>
        /// Boolean flag bound to isMatrixScanEnabled and setMatrixScanEnabled.
        /// </summary>
        public virtual unsafe bool MatrixScanEnabled {
            [Register ("isMatrixScanEnabled", "()Z", "GetIsMatrixScanEnabledHandler")]
            get {
                if (id_isMatrixScanEnabled == IntPtr.Zero)
                    id_isMatrixScanEnabled = JNIEnv.GetMethodID (class_ref, "isMatrixScanEnabled", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isMatrixScanEnabled);
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isMatrixScanEnabled", "()Z"));
            }
            [Register ("setMatrixScanEnabled", "(Z)V", "GetSetMatrixScanEnabled_ZHandler")]
            set {
                if (id_setMatrixScanEnabled_Z == IntPtr.Zero)
                    id_setMatrixScanEnabled_Z = JNIEnv.GetMethodID (class_ref, "setMatrixScanEnabled", "(Z)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setMatrixScanEnabled_Z, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMatrixScanEnabled", "(Z)V"), args);
            }
        }

        // MaxNumberOfCodesPerFrame

        static Delegate GetGetMaxNumberOfCodesPerFrameHandler ()
        {
            // Like the other int getters, the delegate carries the Java int result straight back
            // to the caller.
            if (cb_getMaxNumberOfCodesPerFrame == null)
                cb_getMaxNumberOfCodesPerFrame = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetMaxNumberOfCodesPerFrame));
            return cb_getMaxNumberOfCodesPerFrame;
        }

        static int n_GetMaxNumberOfCodesPerFrame (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MaxNumberOfCodesPerFrame;
        }

        static Delegate GetSetMaxNumberOfCodesPerFrame_IHandler ()
        {
            if (cb_setMaxNumberOfCodesPerFrame_I == null)
                cb_setMaxNumberOfCodesPerFrame_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetMaxNumberOfCodesPerFrame_I));
            return cb_setMaxNumberOfCodesPerFrame_I;
        }

        static void n_SetMaxNumberOfCodesPerFrame_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MaxNumberOfCodesPerFrame = p0;
        }

        /// <summary>
        /// Int setting for codes per frame, forwarded unchanged; the wrapper enforces no minimum,
        /// so 0 or a negative number goes to Java as given.
        /// </summary>
        public virtual unsafe int MaxNumberOfCodesPerFrame {
            [Register ("getMaxNumberOfCodesPerFrame", "()I", "GetGetMaxNumberOfCodesPerFrameHandler")]
            get {
                if (id_getMaxNumberOfCodesPerFrame == IntPtr.Zero)
                    id_getMaxNumberOfCodesPerFrame = JNIEnv.GetMethodID (class_ref, "getMaxNumberOfCodesPerFrame", "()I");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getMaxNumberOfCodesPerFrame);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxNumberOfCodesPerFrame", "()I"));
            }
            [Register ("setMaxNumberOfCodesPerFrame", "(I)V", "GetSetMaxNumberOfCodesPerFrame_IHandler")]
            set {
                if (id_setMaxNumberOfCodesPerFrame_I == IntPtr.Zero)
                    id_setMaxNumberOfCodesPerFrame_I = JNIEnv.GetMethodID (class_ref, "setMaxNumberOfCodesPerFrame", "(I)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setMaxNumberOfCodesPerFrame_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxNumberOfCodesPerFrame", "(I)V"), args);
            }
        }

        // MicroDataMatrixEnabled

        static Delegate GetIsMicroDataMatrixEnabledHandler ()
        {
            if (cb_isMicroDataMatrixEnabled == null)
                cb_isMicroDataMatrixEnabled = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsMicroDataMatrixEnabled));
            return cb_isMicroDataMatrixEnabled;
        }

        static bool n_IsMicroDataMatrixEnabled (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MicroDataMatrixEnabled;
        }

        static Delegate GetSetMicroDataMatrixEnabled_ZHandler ()
        {
            if (cb_setMicroDataMatrixEnabled_Z == null)
                cb_setMicroDataMatrixEnabled_Z = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, bool> (n_SetMicroDataMatrixEnabled_Z));
            return cb_setMicroDataMatrixEnabled_Z;
        }

        static void n_SetMicroDataMatrixEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MicroDataMatrixEnabled = p0;
        }

        /// <summary>
        /// Marked Obsolete, so C# code that uses it gets a build warning, but the getter and setter
        /// still call the Java methods as usual.
        /// </summary>
        [Obsolete ("deprecated")]
        public virtual unsafe bool MicroDataMatrixEnabled {
            [Register ("isMicroDataMatrixEnabled", "()Z", "GetIsMicroDataMatrixEnabledHandler")]
            get {
                if (id_isMicroDataMatrixEnabled == IntPtr.Zero)
                    id_isMicroDataMatrixEnabled = JNIEnv.GetMethodID (class_ref, "isMicroDataMatrixEnabled", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isMicroDataMatrixEnabled);
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isMicroDataMatrixEnabled", "()Z"));
            }
            [Register ("setMicroDataMatrixEnabled", "(Z)V", "GetSetMicroDataMatrixEnabled_ZHandler")]
            set {
                if (id_setMicroDataMatrixEnabled_Z == IntPtr.Zero)
                    id_setMicroDataMatrixEnabled_Z = JNIEnv.GetMethodID (class_ref, "setMicroDataMatrixEnabled", "(Z)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setMicroDataMatrixEnabled_Z, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMicroDataMatrixEnabled", "(Z)V"), args);
            }
        }

        // Properties

        static Delegate GetGetPropertiesHandler ()
        {
            // Getter delegate for the properties map; its IntPtr result is a java.util.Map
            // reference.
            if (cb_getProperties == null)
                cb_getProperties = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetProperties));
            return cb_getProperties;
        }

        static IntPtr n_GetProperties (IntPtr jnienv, IntPtr native__this)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts the dictionary produced by the managed getter into a local java.util.Map
            // reference for the Java caller.
            return JavaDictionary<string, Java.Lang.Object>.ToLocalJniHandle (self.Properties);
        }

        /// <summary>
        /// Returns the Java Map from getProperties as an IDictionary of string keys and Java object
        /// values; the property has no setter, and the raw Map descriptor carries no key or value
        /// types.
        /// </summary>
        public virtual IDictionary<string, Java.Lang.Object> Properties {
            [Register ("getProperties", "()Ljava/util/Map;", "GetGetPropertiesHandler")]
            get {
                if (id_getProperties == IntPtr.Zero)
                    id_getProperties = JNIEnv.GetMethodID (class_ref, "getProperties", "()Ljava/util/Map;");
                IntPtr result;
                if (GetType () == ThresholdType)
                    result = JNIEnv.CallObjectMethod (Handle, id_getProperties);
                else
                    result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getProperties", "()Ljava/util/Map;"));
                // FromJniHandle wraps the Map reference and takes over the local reference; reads
                // and writes through the dictionary go to that Java map, not to a managed copy.
                return JavaDictionary<string, Java.Lang.Object>.FromJniHandle (result, JniHandleOwnership.TransferLocalRef);
            }
        }

        // RecognitionMode

        static Delegate GetGetRecognitionModeHandler ()
        {
            if (cb_getRecognitionMode == null)
                cb_getRecognitionMode = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetRecognitionMode));
            return cb_getRecognitionMode;
        }

        static int n_GetRecognitionMode (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RecognitionMode;
        }

        static Delegate GetSetRecognitionMode_IHandler ()
        {
            if (cb_setRecognitionMode_I == null)
                cb_setRecognitionMode_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetRecognitionMode_I));
            return cb_setRecognitionMode_I;
        }

        static void n_SetRecognitionMode_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RecognitionMode = p0;
        }

        /// <summary>
        /// Recognition mode as an int. The wrapper passes any value through, including values that
        /// match none of the RecognitionMode constants.
        /// </summary>
        public virtual unsafe int RecognitionMode {
            [Register ("getRecognitionMode", "()I", "GetGetRecognitionModeHandler")]
            get {
                if (id_getRecognitionMode == IntPtr.Zero)
                    id_getRecognitionMode = JNIEnv.GetMethodID (class_ref, "getRecognitionMode", "()I");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getRecognitionMode);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRecognitionMode", "()I"));
            }
            [Register ("setRecognitionMode", "(I)V", "GetSetRecognitionMode_IHandler")]
            set {
                if (id_setRecognitionMode_I == IntPtr.Zero)
                    id_setRecognitionMode_I = JNIEnv.GetMethodID (class_ref, "setRecognitionMode", "(I)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setRecognitionMode_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRecognitionMode", "(I)V"), args);
            }
        }

        // RelativeZoom

        static Delegate GetGetRelativeZoomHandler ()
        {
            if (cb_getRelativeZoom == null)
                cb_getRelativeZoom = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, float> (n_GetRelativeZoom));
            return cb_getRelativeZoom;
        }

        static float n_GetRelativeZoom (IntPtr jnienv, IntPtr native__this)
        {
            // Float results pass straight back to Java without conversion.
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RelativeZoom;
        }

        static Delegate GetSetRelativeZoom_FHandler ()
        {
            if (cb_setRelativeZoom_F == null)
                cb_setRelativeZoom_F = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, float> (n_SetRelativeZoom_F));
            return cb_setRelativeZoom_F;
        }

        static void n_SetRelativeZoom_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RelativeZoom = p0;
        }

        /// <summary>
        /// Relative zoom as a float, through the ()F getter and the (F)V setter. The wrapper does
        /// no clamping, so NaN or out-of-range values reach Java unchanged.
        /// </summary>
        public virtual unsafe float RelativeZoom {
            [Register ("getRelativeZoom", "()F", "GetGetRelativeZoomHandler")]
            get {
                if (id_getRelativeZoom == IntPtr.Zero)
                    id_getRelativeZoom = JNIEnv.GetMethodID (class_ref, "getRelativeZoom", "()F");
                // The float getter uses CallFloatMethod or CallNonvirtualFloatMethod to match the
                // ()F descriptor.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallFloatMethod (Handle, id_getRelativeZoom);
                return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRelativeZoom", "()F"));
            }
            [Register ("setRelativeZoom", "(F)V", "GetSetRelativeZoom_FHandler")]
            set {
                if (id_setRelativeZoom_F == IntPtr.Zero)
                    id_setRelativeZoom_F = JNIEnv.GetMethodID (class_ref, "setRelativeZoom", "(F)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setRelativeZoom_F, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRelativeZoom", "(F)V"), args);
            }
        }

        // RestrictedAreaScanningEnabled

        static Delegate GetIsRestrictedAreaScanningEnabledHandler ()
        {
            if (cb_isRestrictedAreaScanningEnabled == null)
                cb_isRestrictedAreaScanningEnabled = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsRestrictedAreaScanningEnabled));
            return cb_isRestrictedAreaScanningEnabled;
        }

        static bool n_IsRestrictedAreaScanningEnabled (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RestrictedAreaScanningEnabled;
        }

        static Delegate GetSetRestrictedAreaScanningEnabled_ZHandler ()
        {
            if (cb_setRestrictedAreaScanningEnabled_Z == null)
                cb_setRestrictedAreaScanningEnabled_Z = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, bool> (n_SetRestrictedAreaScanningEnabled_Z));
            return cb_setRestrictedAreaScanningEnabled_Z;
        }

        static void n_SetRestrictedAreaScanningEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RestrictedAreaScanningEnabled = p0;
        }

        /// <summary>
        /// Boolean flag bound to isRestrictedAreaScanningEnabled and
        /// setRestrictedAreaScanningEnabled.
        /// </summary>
        public virtual unsafe bool RestrictedAreaScanningEnabled {
            [Register ("isRestrictedAreaScanningEnabled", "()Z", "GetIsRestrictedAreaScanningEnabledHandler")]
            get {
                if (id_isRestrictedAreaScanningEnabled == IntPtr.Zero)
                    id_isRestrictedAreaScanningEnabled = JNIEnv.GetMethodID (class_ref, "isRestrictedAreaScanningEnabled", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isRestrictedAreaScanningEnabled);
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isRestrictedAreaScanningEnabled", "()Z"));
            }
            [Register ("setRestrictedAreaScanningEnabled", "(Z)V", "GetSetRestrictedAreaScanningEnabled_ZHandler")]
            set {
                if (id_setRestrictedAreaScanningEnabled_Z == IntPtr.Zero)
                    id_setRestrictedAreaScanningEnabled_Z = JNIEnv.GetMethodID (class_ref, "setRestrictedAreaScanningEnabled", "(Z)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setRestrictedAreaScanningEnabled_Z, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRestrictedAreaScanningEnabled", "(Z)V"), args);
            }
        }

        // ScanningHotSpot

        static Delegate GetGetScanningHotSpotHandler ()
        {
            if (cb_getScanningHotSpot == null)
                cb_getScanningHotSpot = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetScanningHotSpot));
            return cb_getScanningHotSpot;
        }

        static IntPtr n_GetScanningHotSpot (IntPtr jnienv, IntPtr native__this)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Hands Java a new local reference to the PointF produced by the managed getter.
            return JNIEnv.ToLocalJniHandle (self.ScanningHotSpot);
        }

        /// <summary>
        /// Read-only PointF from getScanningHotSpot; it is written only through SetScanningHotSpot
        /// with two floats. Whether editing the returned PointF changes the settings depends on
        /// what the Java getter returns.
        /// </summary>
        public virtual global::Android.Graphics.PointF ScanningHotSpot {
            [Register ("getScanningHotSpot", "()Landroid/graphics/PointF;", "GetGetScanningHotSpotHandler")]
            get {
                if (id_getScanningHotSpot == IntPtr.Zero)
                    id_getScanningHotSpot = JNIEnv.GetMethodID (class_ref, "getScanningHotSpot", "()Landroid/graphics/PointF;");
                IntPtr result;
                if (GetType () == ThresholdType)
                    result = JNIEnv.CallObjectMethod (Handle, id_getScanningHotSpot);
                else
                    result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScanningHotSpot", "()Landroid/graphics/PointF;"));
                // TransferLocalRef again frees the local reference once the PointF wrapper has
                // been obtained.
                return Java.Lang.Object.GetObject<global::Android.Graphics.PointF> (result, JniHandleOwnership.TransferLocalRef);
            }
        }

        // ScanningHotSpotHeight

        static Delegate GetGetScanningHotSpotHeightHandler ()
        {
            if (cb_getScanningHotSpotHeight == null)
                cb_getScanningHotSpotHeight = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, float> (n_GetScanningHotSpotHeight));
            return cb_getScanningHotSpotHeight;
        }

        static float n_GetScanningHotSpotHeight (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ScanningHotSpotHeight;
        }

        static Delegate GetSetScanningHotSpotHeight_FHandler ()
        {
            if (cb_setScanningHotSpotHeight_F == null)
                cb_setScanningHotSpotHeight_F = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, float> (n_SetScanningHotSpotHeight_F));
            return cb_setScanningHotSpotHeight_F;
        }

        static void n_SetScanningHotSpotHeight_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ScanningHotSpotHeight = p0;
        }

        /// <summary>
        /// Float height bound to getScanningHotSpotHeight and setScanningHotSpotHeight, kept
        /// separate from the point set by SetScanningHotSpot.
        /// </summary>
        public virtual unsafe float ScanningHotSpotHeight {
            [Register ("getScanningHotSpotHeight", "()F", "GetGetScanningHotSpotHeightHandler")]
            get {
                if (id_getScanningHotSpotHeight == IntPtr.Zero)
                    id_getScanningHotSpotHeight = JNIEnv.GetMethodID (class_ref, "getScanningHotSpotHeight", "()F");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallFloatMethod (Handle, id_getScanningHotSpotHeight);
                return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScanningHotSpotHeight", "()F"));
            }
            [Register ("setScanningHotSpotHeight", "(F)V", "GetSetScanningHotSpotHeight_FHandler")]
            set {
                if (id_setScanningHotSpotHeight_F == IntPtr.Zero)
                    id_setScanningHotSpotHeight_F = JNIEnv.GetMethodID (class_ref, "setScanningHotSpotHeight", "(F)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setScanningHotSpotHeight_F, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScanningHotSpotHeight", "(F)V"), args);
            }
        }

        // TextRecognitionSettings

        static Delegate GetGetTextRecognitionSettingsHandler ()
        {
            if (cb_getTextRecognitionSettings == null)
                cb_getTextRecognitionSettings = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_GetTextRecognitionSettings));
            return cb_getTextRecognitionSettings;
        }

        static IntPtr n_GetTextRecognitionSettings (IntPtr jnienv, IntPtr native__this)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns the overridable OCR settings to Java as a fresh local reference.
            return JNIEnv.ToLocalJniHandle (self.TextRecognitionSettings);
        }

        static Delegate GetSetTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_Handler ()
        {
            if (cb_setTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_ == null)
                cb_setTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr> (n_SetTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_));
            return cb_setTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_;
        }

        static void n_SetTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the borrowed OCR settings argument without owning it and passes it to the
            // managed setter.
            DraveLix.Android.Ocr.TextRecognitionSettings textSettings = Java.Lang.Object.GetObject<DraveLix.Android.Ocr.TextRecognitionSettings> (native_p0, JniHandleOwnership.DoNotTransfer);
            self.TextRecognitionSettings = textSettings;
        }

        /// <summary>
        /// Text recognition settings object, bound to the Java class in the ocr package; its
        /// namespace is spelled out on the type.
        /// </summary>
        public virtual unsafe DraveLix.Android.Ocr.TextRecognitionSettings TextRecognitionSettings {
            [Register ("getTextRecognitionSettings", "()Lcom/evsanix/barcodepicker/ocr/TextRecognitionSettings;", "GetGetTextRecognitionSettingsHandler")]
            get {
                if (id_getTextRecognitionSettings == IntPtr.Zero)
                    id_getTextRecognitionSettings = JNIEnv.GetMethodID (class_ref, "getTextRecognitionSettings", "()Lcom/evsanix/barcodepicker/ocr/TextRecognitionSettings;");
                IntPtr result;
                if (GetType () == ThresholdType)
                    result = JNIEnv.CallObjectMethod (Handle, id_getTextRecognitionSettings);
                else
                    result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getTextRecognitionSettings", "()Lcom/evsanix/barcodepicker/ocr/TextRecognitionSettings;"));
                return Java.Lang.Object.GetObject<DraveLix.Android.Ocr.TextRecognitionSettings> (result, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setTextRecognitionSettings", "(Lcom/evsanix/barcodepicker/ocr/TextRecognitionSettings;)V", "GetSetTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_Handler")]
            set {
                if (id_setTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_ == IntPtr.Zero)
                    id_setTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_ = JNIEnv.GetMethodID (class_ref, "setTextRecognitionSettings", "(Lcom/evsanix/barcodepicker/ocr/TextRecognitionSettings;)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                // Like the other object setters, the virtual path returns straight after the call.
                if (GetType () == ThresholdType) {
                    JNIEnv.CallVoidMethod (Handle, id_setTextRecognitionSettings_Lcom_evsanix_barcodepicker_ocr_TextRecognitionSettings_, args);
                    return;
                }
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextRecognitionSettings", "(Lcom/evsanix/barcodepicker/ocr/TextRecognitionSettings;)V"), args);
                // Keeps the OCR settings wrapper alive until the nonvirtual call has used its
                // handle.
                GC.KeepAlive (value);
            }
        }

        // UseCaseLocationHintEnabled

        static Delegate GetIsUseCaseLocationHintEnabledHandler ()
        {
            if (cb_isUseCaseLocationHintEnabled == null)
                cb_isUseCaseLocationHintEnabled = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, bool> (n_IsUseCaseLocationHintEnabled));
            return cb_isUseCaseLocationHintEnabled;
        }

        static bool n_IsUseCaseLocationHintEnabled (IntPtr jnienv, IntPtr native__this)
        {
            // Java calls to isUseCaseLocationHintEnabled on a subclass instance reach the managed
            // property here.
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).UseCaseLocationHintEnabled;
        }

        static Delegate GetSetUseCaseLocationHintEnabled_ZHandler ()
        {
            if (cb_setUseCaseLocationHintEnabled_Z == null)
                cb_setUseCaseLocationHintEnabled_Z = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, bool> (n_SetUseCaseLocationHintEnabled_Z));
            return cb_setUseCaseLocationHintEnabled_Z;
        }

        static void n_SetUseCaseLocationHintEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).UseCaseLocationHintEnabled = p0;
        }

        /// <summary>
        /// Boolean flag bound to isUseCaseLocationHintEnabled and setUseCaseLocationHintEnabled.
        /// </summary>
        public virtual unsafe bool UseCaseLocationHintEnabled {
            [Register ("isUseCaseLocationHintEnabled", "()Z", "GetIsUseCaseLocationHintEnabledHandler")]
            get {
                if (id_isUseCaseLocationHintEnabled == IntPtr.Zero)
                    id_isUseCaseLocationHintEnabled = JNIEnv.GetMethodID (class_ref, "isUseCaseLocationHintEnabled", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isUseCaseLocationHintEnabled);
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isUseCaseLocationHintEnabled", "()Z"));
            }
            [Register ("setUseCaseLocationHintEnabled", "(Z)V", "GetSetUseCaseLocationHintEnabled_ZHandler")]
            set {
                if (id_setUseCaseLocationHintEnabled_Z == IntPtr.Zero)
                    id_setUseCaseLocationHintEnabled_Z = JNIEnv.GetMethodID (class_ref, "setUseCaseLocationHintEnabled", "(Z)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setUseCaseLocationHintEnabled_Z, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setUseCaseLocationHintEnabled", "(Z)V"), args);
            }
        }

        // WorkingRange

        static Delegate GetGetWorkingRangeHandler ()
        {
            if (cb_getWorkingRange == null)
                cb_getWorkingRange = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int> (n_GetWorkingRange));
            return cb_getWorkingRange;
        }

        static int n_GetWorkingRange (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).WorkingRange;
        }

        static Delegate GetSetWorkingRange_IHandler ()
        {
            if (cb_setWorkingRange_I == null)
                cb_setWorkingRange_I = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int> (n_SetWorkingRange_I));
            return cb_setWorkingRange_I;
        }

        static void n_SetWorkingRange_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).WorkingRange = p0;
        }

        /// <summary>
        /// Working range as an int, forwarded unchanged. The constants WorkingRangeStandard (1) and
        /// WorkingRangeLong (2) share its name, but nothing here checks the value against them.
        /// </summary>
        public virtual unsafe int WorkingRange {
            [Register ("getWorkingRange", "()I", "GetGetWorkingRangeHandler")]
            get {
                if (id_getWorkingRange == IntPtr.Zero)
                    id_getWorkingRange = JNIEnv.GetMethodID (class_ref, "getWorkingRange", "()I");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getWorkingRange);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWorkingRange", "()I"));
            }
            [Register ("setWorkingRange", "(I)V", "GetSetWorkingRange_IHandler")]
            set {
                if (id_setWorkingRange_I == IntPtr.Zero)
                    id_setWorkingRange_I = JNIEnv.GetMethodID (class_ref, "setWorkingRange", "(I)V");
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (value);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setWorkingRange_I, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setWorkingRange", "(I)V"), args);
            }
        }

        // Clone

        static Delegate GetCloneHandler ()
        {
            if (cb_clone == null)
                cb_clone = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_Clone));
            return cb_clone;
        }

        static IntPtr n_Clone (IntPtr jnienv, IntPtr native__this)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns the result of the managed Clone, so Java receives an override's result when
            // a subclass provides one.
            return JNIEnv.ToLocalJniHandle (self.Clone ());
        }

        /// <summary>
        /// Calls the Java clone method and wraps its result as a ScanSettings; how deep the copy
        /// goes is decided by that Java method.
        /// </summary>
        [Register ("clone", "()Lcom/evsanix/barcodepicker/ScanSettings;", "GetCloneHandler")]
        public virtual ScanSettings Clone ()
        {
            if (id_clone == IntPtr.Zero)
                id_clone = JNIEnv.GetMethodID (class_ref, "clone", "()Lcom/evsanix/barcodepicker/ScanSettings;");
            IntPtr result;
            if (GetType () == ThresholdType)
                result = JNIEnv.CallObjectMethod (Handle, id_clone);
            else
                result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "clone", "()Lcom/evsanix/barcodepicker/ScanSettings;"));
            // GetObject takes the local reference; if the returned Java object already has a
            // managed peer, that peer is returned instead of a new wrapper.
            return Java.Lang.Object.GetObject<ScanSettings> (result, JniHandleOwnership.TransferLocalRef);
        }

        // Factories

        [Register ("create", "()Lcom/evsanix/barcodepicker/ScanSettings;", "")]
        public static ScanSettings Create ()
        {
            // A static factory has no instance, so there is no virtual-or-nonvirtual choice: the
            // static method is called directly on class_ref.
            if (id_create == IntPtr.Zero)
                id_create = JNIEnv.GetStaticMethodID (class_ref, "create", "()Lcom/evsanix/barcodepicker/ScanSettings;");
            return Java.Lang.Object.GetObject<ScanSettings> (JNIEnv.CallStaticObjectMethod (class_ref, id_create), JniHandleOwnership.TransferLocalRef);
        }

        [Register ("createWithJson", "(Lorg/json/JSONObject;)Lcom/evsanix/barcodepicker/ScanSettings;", "")]
        public static unsafe ScanSettings CreateWithJson (JSONObject p0)
        {
            // Builds settings from a JSONObject through the Java static createWithJson; if the
            // Java method throws, the JNIEnv call rethrows it as a managed exception.
            if (id_createWithJson_Lorg_json_JSONObject_ == IntPtr.Zero)
                id_createWithJson_Lorg_json_JSONObject_ = JNIEnv.GetStaticMethodID (class_ref, "createWithJson", "(Lorg/json/JSONObject;)Lcom/evsanix/barcodepicker/ScanSettings;");
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            ScanSettings settings = Java.Lang.Object.GetObject<ScanSettings> (JNIEnv.CallStaticObjectMethod (class_ref, id_createWithJson_Lorg_json_JSONObject_, args), JniHandleOwnership.TransferLocalRef);
            // Keeps p0 alive until the static call has returned, since args held only its raw
            // handle.
            GC.KeepAlive (p0);
            return settings;
        }

        [Register ("createWithPreset", "(I)Lcom/evsanix/barcodepicker/ScanSettings;", "")]
        public static unsafe ScanSettings CreateWithPreset (int p0)
        {
            // The preset factory takes an int by value; this class declares no constants for
            // presets.
            if (id_createWithPreset_I == IntPtr.Zero)
                id_createWithPreset_I = JNIEnv.GetStaticMethodID (class_ref, "createWithPreset", "(I)Lcom/evsanix/barcodepicker/ScanSettings;");
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            return Java.Lang.Object.GetObject<ScanSettings> (JNIEnv.CallStaticObjectMethod (class_ref, id_createWithPreset_I, args), JniHandleOwnership.TransferLocalRef);
        }

        // GetActiveScanningArea

        static Delegate GetGetActiveScanningArea_IHandler ()
        {
            if (cb_getActiveScanningArea_I == null)
                cb_getActiveScanningArea_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, IntPtr> (n_GetActiveScanningArea_I));
            return cb_getActiveScanningArea_I;
        }

        static IntPtr n_GetActiveScanningArea_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Passes Java's int argument to the managed method and returns the RectF as a new
            // local reference.
            return JNIEnv.ToLocalJniHandle (self.GetActiveScanningArea (p0));
        }

        /// <summary>
        /// Returns the active scanning area for the int argument as a RectF; the wrapper does not
        /// check the int against the orientation constants.
        /// </summary>
        [Register ("getActiveScanningArea", "(I)Landroid/graphics/RectF;", "GetGetActiveScanningArea_IHandler")]
        public virtual unsafe RectF GetActiveScanningArea (int p0)
        {
            if (id_getActiveScanningArea_I == IntPtr.Zero)
                id_getActiveScanningArea_I = JNIEnv.GetMethodID (class_ref, "getActiveScanningArea", "(I)Landroid/graphics/RectF;");
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            IntPtr result;
            if (GetType () == ThresholdType)
                result = JNIEnv.CallObjectMethod (Handle, id_getActiveScanningArea_I, args);
            else
                result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getActiveScanningArea", "(I)Landroid/graphics/RectF;"), args);
            // The RectF wrapper takes ownership of the result's local reference.
            return Java.Lang.Object.GetObject<RectF> (result, JniHandleOwnership.TransferLocalRef);
        }

        // GetProperty

        static Delegate GetGetProperty_Ljava_lang_String_Handler ()
        {
            // Func<IntPtr, IntPtr, IntPtr, int>: the third IntPtr is the Java string key, and the
            // int is the property value handed back to Java.
            if (cb_getProperty_Ljava_lang_String_ == null)
                cb_getProperty_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr, int> (n_GetProperty_Ljava_lang_String_));
            return cb_getProperty_Ljava_lang_String_;
        }

        static int n_GetProperty_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string key = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
            // Converts the borrowed key to a managed string and returns the int from the
            // overridable GetProperty.
            return self.GetProperty (key);
        }

        /// <summary>
        /// Looks up one property by name and gets an int back from Java, even though the Properties
        /// map holds Java objects as values.
        /// </summary>
        [Register ("getProperty", "(Ljava/lang/String;)I", "GetGetProperty_Ljava_lang_String_Handler")]
        public virtual unsafe int GetProperty (string p0)
        {
            if (id_getProperty_Ljava_lang_String_ == IntPtr.Zero)
                id_getProperty_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getProperty", "(Ljava/lang/String;)I");
            // The key's local reference is freed in the finally block, even though both return
            // statements are inside the try.
            IntPtr nativeP0 = JNIEnv.NewString (p0);
            try {
                JValue* args = stackalloc JValue [1];
                args [0] = new JValue (nativeP0);
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getProperty_Ljava_lang_String_, args);
                return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getProperty", "(Ljava/lang/String;)I"), args);
            } finally {
                JNIEnv.DeleteLocalRef (nativeP0);
            }
        }

        // GetSymbologySettings

        static Delegate GetGetSymbologySettings_IHandler ()
        {
            if (cb_getSymbologySettings_I == null)
                cb_getSymbologySettings_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, IntPtr> (n_GetSymbologySettings_I));
            return cb_getSymbologySettings_I;
        }

        static IntPtr n_GetSymbologySettings_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns the SymbologySettings from the managed method to Java as a new local
            // reference.
            return JNIEnv.ToLocalJniHandle (self.GetSymbologySettings (p0));
        }

        /// <summary>
        /// Returns a SymbologySettings wrapper for the given int; the int is passed to Java
        /// unchanged.
        /// </summary>
        [Register ("getSymbologySettings", "(I)Lcom/evsanix/recognition/SymbologySettings;", "GetGetSymbologySettings_IHandler")]
        public virtual unsafe SymbologySettings GetSymbologySettings (int p0)
        {
            if (id_getSymbologySettings_I == IntPtr.Zero)
                id_getSymbologySettings_I = JNIEnv.GetMethodID (class_ref, "getSymbologySettings", "(I)Lcom/evsanix/recognition/SymbologySettings;");
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            IntPtr result;
            if (GetType () == ThresholdType)
                result = JNIEnv.CallObjectMethod (Handle, id_getSymbologySettings_I, args);
            else
                result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSymbologySettings", "(I)Lcom/evsanix/recognition/SymbologySettings;"), args);
            return Java.Lang.Object.GetObject<SymbologySettings> (result, JniHandleOwnership.TransferLocalRef);
        }

        // IsSymbologyEnabled

        static Delegate GetIsSymbologyEnabled_IHandler ()
        {
            if (cb_isSymbologyEnabled_I == null)
                cb_isSymbologyEnabled_I = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, int, bool> (n_IsSymbologyEnabled_I));
            return cb_isSymbologyEnabled_I;
        }

        static bool n_IsSymbologyEnabled_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            return Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsSymbologyEnabled (p0);
        }

        /// <summary>
        /// Asks Java whether the symbology identified by the int is enabled, with the int passed by
        /// value.
        /// </summary>
        [Register ("isSymbologyEnabled", "(I)Z", "GetIsSymbologyEnabled_IHandler")]
        public virtual unsafe bool IsSymbologyEnabled (int p0)
        {
            if (id_isSymbologyEnabled_I == IntPtr.Zero)
                id_isSymbologyEnabled_I = JNIEnv.GetMethodID (class_ref, "isSymbologyEnabled", "(I)Z");
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (p0);
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_isSymbologyEnabled_I, args);
            return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isSymbologyEnabled", "(I)Z"), args);
        }

        // SetActiveScanningArea

        static Delegate GetSetActiveScanningArea_ILandroid_graphics_RectF_Handler ()
        {
            // Action with an int and an IntPtr after the two JNI parameters, matching the
            // setActiveScanningArea descriptor of an int and a RectF.
            if (cb_setActiveScanningArea_ILandroid_graphics_RectF_ == null)
                cb_setActiveScanningArea_ILandroid_graphics_RectF_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int, IntPtr> (n_SetActiveScanningArea_ILandroid_graphics_RectF_));
            return cb_setActiveScanningArea_ILandroid_graphics_RectF_;
        }

        static void n_SetActiveScanningArea_ILandroid_graphics_RectF_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the borrowed RectF argument before forwarding it with the int key.
            RectF area = Java.Lang.Object.GetObject<RectF> (native_p1, JniHandleOwnership.DoNotTransfer);
            self.SetActiveScanningArea (p0, area);
        }

        /// <summary>
        /// Sets the active area for an int key, using a two-element JValue array: the int by value
        /// and the RectF as a handle.
        /// </summary>
        [Register ("setActiveScanningArea", "(ILandroid/graphics/RectF;)V", "GetSetActiveScanningArea_ILandroid_graphics_RectF_Handler")]
        public virtual unsafe void SetActiveScanningArea (int p0, RectF p1)
        {
            if (id_setActiveScanningArea_ILandroid_graphics_RectF_ == IntPtr.Zero)
                id_setActiveScanningArea_ILandroid_graphics_RectF_ = JNIEnv.GetMethodID (class_ref, "setActiveScanningArea", "(ILandroid/graphics/RectF;)V");
            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (p0);
            args [1] = new JValue (p1);
            if (GetType () == ThresholdType) {
                JNIEnv.CallVoidMethod (Handle, id_setActiveScanningArea_ILandroid_graphics_RectF_, args);
                return;
            }
            JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setActiveScanningArea", "(ILandroid/graphics/RectF;)V"), args);
            // Keeps p1 alive until the nonvirtual call has used its handle.
            GC.KeepAlive (p1);
        }

        // SetProperty

        static Delegate GetSetProperty_Ljava_lang_String_Ljava_lang_Object_Handler ()
        {
            if (cb_setProperty_Ljava_lang_String_Ljava_lang_Object_ == null)
                cb_setProperty_Ljava_lang_String_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, IntPtr, IntPtr> (n_SetProperty_Ljava_lang_String_Ljava_lang_Object_));
            return cb_setProperty_Ljava_lang_String_Ljava_lang_Object_;
        }

        static void n_SetProperty_Ljava_lang_String_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string key = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
            // Wraps the Java value as a plain Java.Lang.Object, so the managed setter receives it
            // without knowing its concrete Java type.
            Java.Lang.Object propertyValue = Java.Lang.Object.GetObject<Java.Lang.Object> (native_p1, JniHandleOwnership.DoNotTransfer);
            self.SetProperty (key, propertyValue);
        }

        /// <summary>
        /// Stores a named property; the key crosses as a new Java string, and the value as the
        /// handle of the Java object passed in.
        /// </summary>
        [Register ("setProperty", "(Ljava/lang/String;Ljava/lang/Object;)V", "GetSetProperty_Ljava_lang_String_Ljava_lang_Object_Handler")]
        public virtual unsafe void SetProperty (string p0, Java.Lang.Object p1)
        {
            if (id_setProperty_Ljava_lang_String_Ljava_lang_Object_ == IntPtr.Zero)
                id_setProperty_Ljava_lang_String_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "setProperty", "(Ljava/lang/String;Ljava/lang/Object;)V");
            IntPtr nativeP0 = JNIEnv.NewString (p0);
            try {
                JValue* args = stackalloc JValue [2];
                args [0] = new JValue (nativeP0);
                args [1] = new JValue (p1);
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setProperty_Ljava_lang_String_Ljava_lang_Object_, args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setProperty", "(Ljava/lang/String;Ljava/lang/Object;)V"), args);
            } finally {
                // Frees the key string on every path, while the KeepAlive in the same finally
                // block keeps p1 reachable until the Java call has finished.
                JNIEnv.DeleteLocalRef (nativeP0);
                GC.KeepAlive (p1);
            }
        }

        // SetScanningHotSpot

        static Delegate GetSetScanningHotSpot_FFHandler ()
        {
            if (cb_setScanningHotSpot_FF == null)
                cb_setScanningHotSpot_FF = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, float, float> (n_SetScanningHotSpot_FF));
            return cb_setScanningHotSpot_FF;
        }

        static void n_SetScanningHotSpot_FF (IntPtr jnienv, IntPtr native__this, float p0, float p1)
        {
            // Forwards the two floats from Java to the managed method unchanged.
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetScanningHotSpot (p0, p1);
        }

        /// <summary>
        /// Sets the hot spot from two floats in one call; the ScanningHotSpot property only reads
        /// it.
        /// </summary>
        [Register ("setScanningHotSpot", "(FF)V", "GetSetScanningHotSpot_FFHandler")]
        public virtual unsafe void SetScanningHotSpot (float p0, float p1)
        {
            if (id_setScanningHotSpot_FF == IntPtr.Zero)
                id_setScanningHotSpot_FF = JNIEnv.GetMethodID (class_ref, "setScanningHotSpot", "(FF)V");
            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (p0);
            args [1] = new JValue (p1);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setScanningHotSpot_FF, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScanningHotSpot", "(FF)V"), args);
        }

        // SetSymbologyEnabled

        static Delegate GetSetSymbologyEnabled_IZHandler ()
        {
            if (cb_setSymbologyEnabled_IZ == null)
                cb_setSymbologyEnabled_IZ = JNINativeWrapper.CreateDelegate (new Action<IntPtr, IntPtr, int, bool> (n_SetSymbologyEnabled_IZ));
            return cb_setSymbologyEnabled_IZ;
        }

        static void n_SetSymbologyEnabled_IZ (IntPtr jnienv, IntPtr native__this, int p0, bool p1)
        {
            Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetSymbologyEnabled (p0, p1);
        }

        /// <summary>
        /// Turns a symbology on or off; both the int and the bool are passed by value, so no
        /// reference cleanup is needed.
        /// </summary>
        [Register ("setSymbologyEnabled", "(IZ)V", "GetSetSymbologyEnabled_IZHandler")]
        public virtual unsafe void SetSymbologyEnabled (int p0, bool p1)
        {
            if (id_setSymbologyEnabled_IZ == IntPtr.Zero)
                id_setSymbologyEnabled_IZ = JNIEnv.GetMethodID (class_ref, "setSymbologyEnabled", "(IZ)V");
            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (p0);
            args [1] = new JValue (p1);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setSymbologyEnabled_IZ, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSymbologyEnabled", "(IZ)V"), args);
        }

        // ToJSON

        static Delegate GetToJSONHandler ()
        {
            if (cb_toJSON == null)
                cb_toJSON = JNINativeWrapper.CreateDelegate (new Func<IntPtr, IntPtr, IntPtr> (n_ToJSON));
            return cb_toJSON;
        }

        static IntPtr n_ToJSON (IntPtr jnienv, IntPtr native__this)
        {
            ScanSettings self = Java.Lang.Object.GetObject<ScanSettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns the JSONObject from the managed ToJSON to Java as a new local reference.
            return JNIEnv.ToLocalJniHandle (self.ToJSON ());
        }

        /// <summary>
        /// Serializes the settings through the Java toJSON method; together with CreateWithJson
        /// this allows settings to be saved and rebuilt, and how complete the round trip is depends
        /// on those two Java methods.
        /// </summary>
        [Register ("toJSON", "()Lorg/json/JSONObject;", "GetToJSONHandler")]
        public virtual JSONObject ToJSON ()
        {
            if (id_toJSON == IntPtr.Zero)
                id_toJSON = JNIEnv.GetMethodID (class_ref, "toJSON", "()Lorg/json/JSONObject;");
            IntPtr result;
            if (GetType () == ThresholdType)
                result = JNIEnv.CallObjectMethod (Handle, id_toJSON);
            else
                result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "toJSON", "()Lorg/json/JSONObject;"));
            // The JSONObject wrapper takes the result's local reference, so none is left open.
            return Java.Lang.Object.GetObject<JSONObject> (result, JniHandleOwnership.TransferLocalRef);
        }
    }
}
