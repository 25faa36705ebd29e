/*
 * Binds a Java runtime exception that carries an integer error code and a message to a managed
 * class. The public constructor builds the matching Java object through JNI and attaches its
 * handle. The ErrorCode property calls the Java getter. n_GetErrorCode lets Java calls to that
 * getter reach the managed property, including overrides. Class and method IDs are looked up once
 * on first use and then shared by all instances.
 */
using System;
using Android.Runtime;
using UnmanagedJavaObject = Java.Lang.Object;

namespace DraveLix.Android.Recognition
{
    [Register("com/evsanix/recognition/ContextStatusException", DoNotGenerateAcw = true)]
    public class ContextStatusException : Java.Lang.RuntimeException
    {
        /// <summary>
        /// Filled in by FindClass the first time class_ref is read and reused after that.
        /// </summary>
        internal static IntPtr java_class_handle;
        private static IntPtr id_ctor_ILjava_lang_String_;

        internal static IntPtr class_ref
        {
            get { return JNIEnv.FindClass("com/evsanix/recognition/ContextStatusException", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(ContextStatusException); }
        }

        /// <summary>
        /// Wraps a Java object that already exists; transfer decides who owns the reference.
        /// </summary>
        protected ContextStatusException(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        [Register(".ctor", "(ILjava/lang/String;)V", "")]
        public unsafe ContextStatusException(int errorCode, string message)
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // When a handle is already attached, no second Java instance is created.
            if (Handle != IntPtr.Zero)
            {
                return;
            }

            IntPtr nativeMessage = JNIEnv.NewString(message);
            try
            {
                // The order must match the "(ILjava/lang/String;)V" signature: the int comes
                // first, then the string reference.
                JValue* args = stackalloc JValue[2];
                args[0] = new JValue(errorCode);
                args[1] = new JValue(nativeMessage);

                // A managed subclass is created through its own type, so the Java subclass is
                // instantiated instead of this class.
                if (GetType() != typeof(ContextStatusException))
                {
                    SetHandle(JNIEnv.StartCreateInstance(GetType(), "(ILjava/lang/String;)V", args), JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance(Handle, "(ILjava/lang/String;)V", args);
                    return;
                }

                if (id_ctor_ILjava_lang_String_ == IntPtr.Zero)
                {
                    id_ctor_ILjava_lang_String_ = JNIEnv.GetMethodID(class_ref, "<init>", "(ILjava/lang/String;)V");
                }
                SetHandle(JNIEnv.StartCreateInstance(class_ref, id_ctor_ILjava_lang_String_, args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance(Handle, class_ref, id_ctor_ILjava_lang_String_, args);
            }
            finally
            {
                // The local string reference is freed whether the Java construction succeeds or
                // throws.
                JNIEnv.DeleteLocalRef(nativeMessage);
            }
        }

        private static Delegate? cb_getErrorCode;
        private static IntPtr id_getErrorCode;

        /// <summary>
        /// The delegate is made once on first use. The Register attribute on the ErrorCode getter
        /// names this method.
        /// </summary>
        private static Delegate GetGetErrorCodeHandler()
        {
            if (cb_getErrorCode == null)
            {
                cb_getErrorCode = JNINativeWrapper.CreateDelegate(new Func<IntPtr, IntPtr, int>(n_GetErrorCode));
            }
            return cb_getErrorCode;
        }

        /// <summary>
        /// Gets the managed wrapper for native__this without taking ownership and returns its
        /// ErrorCode, which may be a subclass override.
        /// </summary>
        private static int n_GetErrorCode(IntPtr jnienv, IntPtr native__this)
        {
            return UnmanagedJavaObject.GetObject<ContextStatusException>(jnienv, native__this, JniHandleOwnership.DoNotTransfer).ErrorCode;
        }

        public virtual int ErrorCode
        {
            [Register("getErrorCode", "()I", "GetGetErrorCodeHandler")]
            get
            {
                if (id_getErrorCode == IntPtr.Zero)
                {
                    id_getErrorCode = JNIEnv.GetMethodID(class_ref, "getErrorCode", "()I");
                }
                // Subclasses use a nonvirtual call to this class's Java getter. A virtual call
                // would go back through n_GetErrorCode into the managed override.
                if (GetType() == ThresholdType)
                {
                    return JNIEnv.CallIntMethod(Handle, id_getErrorCode);
                }
                return JNIEnv.CallNonvirtualIntMethod(Handle, ThresholdClass, JNIEnv.GetMethodID(ThresholdClass, "getErrorCode", "()I"));
            }
        }
    }
}
