/*
 * Wraps a Java recognized-text result: managed code can create one from a string, read its text,
 * and read or change its rejected flag. All access goes through JNI on Handle, with the Java class
 * handle and each method ID looked up once and cached in static fields. When Java calls these
 * accessors on a managed subclass, the registered Get...Handler delegates route the call to the n_
 * methods. Those methods find the managed peer and invoke its possibly overridden property.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace DraveLix.Android.Ocr {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker.ocr']/class[@name='RecognizedText']"
    [global::Android.Runtime.Register("com/evsanix/barcodepicker/ocr/RecognizedText", DoNotGenerateAcw=true)]
    public class RecognizedText : global::Java.Lang.Object
    {
        internal new static nint java_class_handle;
        internal static nint class_ref {
            get {
                return JNIEnv.FindClass ("com/evsanix/barcodepicker/ocr/RecognizedText", ref java_class_handle);
            }
        }

        /// <summary>
        /// Compared at each call site. If GetType() equals ThresholdType, the object is exactly
        /// RecognizedText and a virtual Java call is used. Otherwise a non-virtual call runs this
        /// class's Java method, so a managed override is not re-entered.
        /// </summary>
        protected override nint ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (RecognizedText); }
        }
        /// <summary>
        /// Wraps a Java object obtained elsewhere; transfer states whether this wrapper takes over
        /// the given reference.
        /// </summary>
        protected RecognizedText (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
        {}

        static nint id_ctor_Ljava_lang_String_;
        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker.ocr']/class[@name='RecognizedText']/constructor[@name='RecognizedText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.RegisterAttribute (".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe RecognizedText (string? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If a handle is already set, no second Java object is created.
            if (Handle != IntPtr.Zero)
                return;

            // Local reference for the string argument, deleted in the finally block once the Java
            // constructor has run or failed.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                // A subclass is built from the Java type registered for it, found by constructor
                // signature, since id_ctor_Ljava_lang_String_ is valid only for this class.
                if (GetType () != typeof (RecognizedText)) {
                    SetHandle (
                            global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;)V", __args),
                            JniHandleOwnership.TransferLocalRef);
                    global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;)V", __args);
                    return;
                }

                if (id_ctor_Ljava_lang_String_ == IntPtr.Zero)
                    id_ctor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;)V");
                SetHandle (
                        global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_, __args),
                        JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

#pragma warning disable 0169
        static Delegate cb_isRejected;
#pragma warning restore 0169

        static Delegate GetIsRejectedHandler ()
        {
            // Delegate created once on first request and reused by every Java call to isRejected
            // on a managed subclass.
            if (cb_isRejected == null)
                cb_isRejected = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsRejected);
            return cb_isRejected;
        }

        static bool n_IsRejected (IntPtr jnienv, IntPtr native__this)
        {
            // The managed peer is looked up with DoNotTransfer, so the Java caller keeps its
            // reference.
            DraveLix.Android.Ocr.RecognizedText __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Ocr.RecognizedText> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.Rejected;
        }

#pragma warning disable 0169
        static Delegate cb_setRejected_Z;
#pragma warning restore 0169

        static Delegate GetSetRejected_ZHandler ()
        {
            if (cb_setRejected_Z == null)
                cb_setRejected_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetRejected_Z);
            return cb_setRejected_Z;
        }

        static void n_SetRejected_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            DraveLix.Android.Ocr.RecognizedText __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Ocr.RecognizedText> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Java passes the new flag as p0; assigning it runs the managed setter, including any
            // override.
            __this.Rejected = p0;
        }

        /// <summary>
        /// Getter and setter IDs are cached separately because each is resolved only when that
        /// accessor first runs.
        /// </summary>
        static IntPtr id_isRejected;
        static IntPtr id_setRejected_Z;
        // Metadata.xml XPath property reference: path="/api/package[@name='com.evsanix.barcodepicker.ocr']/class[@name='RecognizedText']/property[@name='rejected']"
        public virtual unsafe bool Rejected {
            [Register ("isRejected", "()Z", "GetIsRejectedHandler")]
            get {
                if (id_isRejected == IntPtr.Zero)
                    id_isRejected = JNIEnv.GetMethodID (class_ref, "isRejected", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod( Handle, id_isRejected);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod( Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isRejected", "()Z"));
            }
            [Register ("setRejected", "(Z)V", "GetSetRejected_ZHandler")]
            set {
                if (id_setRejected_Z == IntPtr.Zero)
                    id_setRejected_Z = JNIEnv.GetMethodID (class_ref, "setRejected", "(Z)V");		
                // The bool travels to Java as a one-element argument array allocated on the stack.
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (value);
                // Uses the same virtual or non-virtual choice as the getter, so a subclass setter
                // that calls base does not loop back into itself.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod (Handle, id_setRejected_Z, __args);
                else
                    JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setRejected", "(Z)V"), __args);
            }
        }

#pragma warning disable 0169
        static Delegate cb_getText;
#pragma warning restore 0169

        static Delegate GetGetTextHandler ()
        {
            if (cb_getText == null)
                cb_getText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetText);
            return cb_getText;
        }

        static IntPtr n_GetText (IntPtr jnienv, IntPtr native__this)
        {
            DraveLix.Android.Ocr.RecognizedText __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Ocr.RecognizedText> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The managed Text value is turned into a new Java string reference for the caller.
            return JNIEnv.NewString (__this.Text);
        }

        static IntPtr id_getText;
        // Metadata.xml XPath property reference: path="/api/package[@name='com.evsanix.barcodepicker.ocr']/class[@name='RecognizedText']/property[@name='text']"
        public virtual unsafe string? Text {
            [Register ("getText", "()Ljava/lang/String;", "GetGetTextHandler")]
            get {
                if (id_getText == IntPtr.Zero)
                    id_getText = JNIEnv.GetMethodID (class_ref, "getText", "()Ljava/lang/String;");
                // GetString converts the returned Java string and releases its local reference.
                if (GetType () == ThresholdType)
                    return JNIEnv.GetString (JNIEnv.CallObjectMethod( Handle, id_getText), JniHandleOwnership.TransferLocalRef);
                else
                    return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod( Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getText", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
            }
        }

    }
}
