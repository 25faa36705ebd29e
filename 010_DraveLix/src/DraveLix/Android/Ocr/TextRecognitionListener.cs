/*
 * Exposes a Java text-recognition listener to managed code in three ways. An abstract class
 * carries the picker state constants. An invoker wraps a Java object implementing the listener so
 * managed code can call didRecognizeText on it. An implementor is itself a Java object that
 * forwards didRecognizeText to a managed TextRecognitionHandler delegate. The invoker resolves
 * method IDs against the wrapped object's own runtime class, which it holds as a global reference
 * until Dispose.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace DraveLix.Android.Ocr {
    [Register ("com/evsanix/barcodepicker/ocr/TextRecognitionListener", DoNotGenerateAcw=true)]
    public abstract class TextRecognitionListener : Java.Lang.Object {
        
        /// <summary>
        /// Each constant mirrors the Java field named in its Register attribute. The values are 3
        /// for active, 1 for paused and 2 for stopped, so compare against these names rather than
        /// assuming an order.
        /// </summary>
        [Register ("PICKER_STATE_ACTIVE")]
        public const int PickerStateActive = 3;

        [Register ("PICKER_STATE_PAUSED")]
        public const int PickerStatePaused = 1;

        [Register ("PICKER_STATE_STOPPED")]
        public const int PickerStateStopped = 2;

        /// <summary>
        /// Because this constructor is internal, code outside this assembly cannot derive from the
        /// class.
        /// </summary>
        internal TextRecognitionListener ()
        {
        }
    }


    [Register ("com/evsanix/barcodepicker/ocr/TextRecognitionListener", DoNotGenerateAcw=true)]
    [Obsolete ("Use the 'TextRecognitionListener' type. This type will be removed in a future release.")]
    public abstract class TextRecognitionListenerConsts : DraveLix.Android.Ocr.TextRecognitionListener {
        
        /// <summary>
        /// Private constructor, so the type cannot be created or subclassed; it is usable only to
        /// reach the inherited constants.
        /// </summary>
        private TextRecognitionListenerConsts () : base ()
        {}
    }


    [Register ("com/evsanix/barcodepicker/ocr/TextRecognitionListener", DoNotGenerateAcw=true)]
    internal class ITextRecognitionListenerInvoker : Java.Lang.Object, ITextRecognitionListener {

        /// <summary>
        /// Global reference to the wrapped object's runtime class, owned by this instance and
        /// released in Dispose.
        /// </summary>
        IntPtr class_ref;

        public static new ITextRecognitionListener? GetObject (IntPtr handle, JniHandleOwnership transfer) {
            return Java.Lang.Object.GetObject<ITextRecognitionListener> (handle, transfer);
        }

        static IntPtr Validate (IntPtr handle)
        {
            // Rejects handles whose object does not implement the Java listener, naming both types
            // in the exception. This check runs before the base constructor takes the handle.
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance (handle), "com.evsanix.barcodepicker.ocr.TextRecognitionListener"));
            return handle;
        }

        protected override void Dispose (bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (this.class_ref);
            // Zeroed after deletion so that a repeated Dispose does not delete the reference
            // twice.
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        public ITextRecognitionListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // The class comes back as a local reference. It is promoted to a global one so it
            // outlives this JNI frame, and then the local is freed.
            IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
            this.class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }

        protected override IntPtr ThresholdClass {
            get { return this.class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (ITextRecognitionListenerInvoker); }
        }

#pragma warning disable 0169
        static Delegate cb_didRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_;
#pragma warning restore 0169

        /// <summary>
        /// Initialized when the type is first used; Validate checks every incoming handle against
        /// it.
        /// </summary>
        static IntPtr java_class_ref = JNIEnv.FindClass ("com/evsanix/barcodepicker/ocr/TextRecognitionListener");

        static Delegate GetDidRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_Handler ()
        {
            if (cb_didRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_ == null)
                cb_didRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_DidRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_);
            return cb_didRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_;
        }

        static int n_DidRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Entry point when Java calls didRecognizeText on a managed implementation. Both the
            // listener and the RecognizedText argument are wrapped without taking their
            // references, and the int result goes straight back to Java.
            ITextRecognitionListener? __this = global::Java.Lang.Object.GetObject<ITextRecognitionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::DraveLix.Android.Ocr.RecognizedText? p0 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.Ocr.RecognizedText> (native_p0, JniHandleOwnership.DoNotTransfer);
            var __ret = __this.DidRecognizeText (p0);
            return __ret;
        }

        /// <summary>
        /// This ID is per-instance rather than static because it is resolved against this object's
        /// own runtime class, which can differ between instances.
        /// </summary>
        IntPtr id_didRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_;

        public unsafe int DidRecognizeText (global::DraveLix.Android.Ocr.RecognizedText? p0)
        {
            if (id_didRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_ == IntPtr.Zero)
                id_didRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_ = JNIEnv.GetMethodID (class_ref, "didRecognizeText", "(Lcom/evsanix/barcodepicker/ocr/RecognizedText;)I");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            var __ret = JNIEnv.CallIntMethod (Handle, id_didRecognizeText_Lcom_evsanix_barcodepicker_ocr_RecognizedText_, __args);
            return __ret;
        }

    }

    [global::Android.Runtime.Register ("mono/com/evsanix/barcodepicker/ocr/TextRecognitionListenerImplementor")]
    internal sealed class ITextRecognitionListenerImplementor : global::Java.Lang.Object, global::DraveLix.Android.Ocr.ITextRecognitionListener {
        public TextRecognitionHandler? Handler;

        public ITextRecognitionListenerImplementor () : base (
            global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/evsanix/barcodepicker/ocr/TextRecognitionListenerImplementor", "()V"),
            JniHandleOwnership.TransferLocalRef)
        {
            global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
        }

        public int DidRecognizeText (global::DraveLix.Android.Ocr.RecognizedText? p0)
        {
            TextRecognitionHandler? handler = Handler;
            // Handler is read once into a local, so the null check and the call see the same
            // delegate. With no handler attached, the result is 0.
            return handler == null ? default (int) : handler (p0);
        }

        internal static bool __IsEmpty (ITextRecognitionListenerImplementor value)
        {
            return value.Handler == null;
        }
    }
}
