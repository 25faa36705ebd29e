/*
 * Wraps a Java barcode-picker view class as a managed RelativeLayout, so managed code can
 * construct it, drive scanning and receive its callbacks. Each bound Java method has three parts:
 * a cached method ID that the public managed member uses to call into Java, a static n_ function
 * that Java calls back through, and a handler getter that builds and caches the delegate for that
 * callback. Instance members call Java virtually when the object is exactly this type, and
 * non-virtually on the bound Java class when it is a managed subclass. The listener setters sit
 * under the Scan, ProcessFrame, PropertyChange and TextRecognition members, which hold the
 * listener objects they register only through weak references.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Java.Interop;

namespace DraveLix.Android {
    /// <summary>
    /// DoNotGenerateAcw tells the build to create no Java wrapper class for this type; it maps
    /// directly onto the existing Java class named here, and class_ref looks up that same JNI name.
    /// </summary>
    [Register ("com/evsanix/barcodepicker/BarcodePicker", DoNotGenerateAcw = true)]
    public class BarcodePicker : RelativeLayout, Com.Evsanix.Barcodepicker.Internal.IBarcodePickerInterface {
        /// <summary>
        /// Holds the global class reference. It is IntPtr.Zero until class_ref is first read, and
        /// later reads reuse it.
        /// </summary>
        internal static IntPtr java_class_handle;
        /// <summary>
        /// JNIEnv.FindClass with a ref field does the lookup only while the field is zero, so the
        /// cost is paid once per process. Every method-ID lookup below is made against this class.
        /// </summary>
        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("com/evsanix/barcodepicker/BarcodePicker", ref java_class_handle); }
        }

        /// <summary>
        /// The Java class whose own implementation the non-virtual calls run when this object is a
        /// managed subclass; see the GetType() checks in each instance member.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Compared with GetType() in every instance member. If they are equal, the object is
        /// exactly BarcodePicker and Java's normal virtual dispatch can be used. If they differ,
        /// the object is a managed subclass whose Java peer may route overridden methods back into
        /// managed code.
        /// </summary>
        protected override Type ThresholdType {
            get { return typeof (BarcodePicker); }
        }

        /// <summary>
        /// The runtime uses this to wrap a Java object that already exists, such as one returned by
        /// a Java call; transfer says whether the wrapper takes ownership of the given reference.
        /// No Java constructor runs here.
        /// </summary>
        protected BarcodePicker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// Method ID of the three-argument Java constructor. It is looked up on first use, reused
        /// afterwards and read only on the exact-type path.
        /// </summary>
        static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I;
        [Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
        public unsafe BarcodePicker (Context context, IAttributeSet attrs, int defStyle)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The base constructor gets IntPtr.Zero, so Handle is normally still zero here. It is
            // non-zero when the runtime has already bound a Java object to this instance, for
            // example when construction started on the Java side. Creating a second Java object
            // then would leave this instance tied to the wrong one.
            if (Handle != IntPtr.Zero)
                return;

            // The JNI arguments are built on the stack in the order of the Java signature:
            // context, attrs, defStyle. A JValue holds only the raw handle of an object argument,
            // which is why those objects are kept alive at the end.
            JValue* args = stackalloc JValue [3];
            args [0] = new JValue (context);
            args [1] = new JValue (attrs);
            args [2] = new JValue (defStyle);
            // A managed subclass needs a Java object of its own peer class, not of the bound
            // class, so that Java calls to methods it overrides reach the subclass. The signature
            // string picks which constructor of that class runs.
            if (GetType () != typeof (BarcodePicker)) {
                // StartCreateInstance only allocates the Java object. The handle is stored before
                // the Java constructor runs, so a callback made during construction can already
                // map back to this managed instance. The local reference is handed to the wrapper,
                // which takes ownership of it.
                SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", args), JniHandleOwnership.TransferLocalRef);
                // Runs the Java constructor on the allocated object with the same arguments, which
                // completes the two-step creation.
                JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", args);
                return;
            }

            // On the exact-type path the constructor ID is looked up once and then cached in the
            // static field.
            if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
            // The same allocate-then-construct sequence as the subclass path, but against the
            // bound class and with the cached constructor ID.
            SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, args);
            // Keeps the managed argument objects reachable until the Java constructor has
            // returned. Without this they could be collected during the call and their handles
            // released while Java is still reading them. defStyle is an int copied into its
            // JValue, so it needs no such call.
            GC.KeepAlive (context);
            GC.KeepAlive (attrs);
        }

        /// <summary>
        /// Method ID of the (context, attrs) constructor, filled lazily like the others.
        /// </summary>
        static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
        [Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
        public unsafe BarcodePicker (Context context, IAttributeSet attrs)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same early exit as in the three-argument constructor: a Java object is already bound
            // to this instance.
            if (Handle != IntPtr.Zero)
                return;

            // Two slots, context then attrs, in the order of the Java signature.
            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (context);
            args [1] = new JValue (attrs);
            // Subclass path: creates an instance of the subclass's own Java peer class, so its
            // overrides are reachable from Java.
            if (GetType () != typeof (BarcodePicker)) {
                SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", args);
                return;
            }

            // The ID is looked up once on the exact-type path and cached.
            if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
            // Allocates on the bound class, stores the handle, then runs the constructor on the
            // next line.
            SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, args);
            // Holds both object arguments until the Java constructor has finished with their
            // handles.
            GC.KeepAlive (context);
            GC.KeepAlive (attrs);
        }

        /// <summary>
        /// Method ID of the constructor that takes a context and a ScanSettings object.
        /// </summary>
        static IntPtr id_ctor_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanSettings_;
        [Register (".ctor", "(Landroid/content/Context;Lcom/evsanix/barcodepicker/ScanSettings;)V", "")]
        public unsafe BarcodePicker (Context context, ScanSettings settings)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when a Java object is already bound to this instance.
            if (Handle != IntPtr.Zero)
                return;

            // context first, settings second, matching the Java signature.
            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (context);
            args [1] = new JValue (settings);
            // Managed subclasses get an instance of their own Java peer class rather than the
            // bound class.
            if (GetType () != typeof (BarcodePicker)) {
                SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Lcom/evsanix/barcodepicker/ScanSettings;)V", args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Lcom/evsanix/barcodepicker/ScanSettings;)V", args);
                return;
            }

            // The ID is cached after the first exact-type construction.
            if (id_ctor_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanSettings_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanSettings_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Lcom/evsanix/barcodepicker/ScanSettings;)V");
            // Same two-step creation against the bound class.
            SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanSettings_, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lcom_evsanix_barcodepicker_ScanSettings_, args);
            // The settings wrapper must stay reachable until Java has read its handle, just like
            // the context.
            GC.KeepAlive (context);
            GC.KeepAlive (settings);
        }

        /// <summary>
        /// Method ID of the constructor that takes only a context.
        /// </summary>
        static IntPtr id_ctor_Landroid_content_Context_;
        [Register (".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe BarcodePicker (Context context)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns without creating anything when the runtime has already attached a Java
            // object.
            if (Handle != IntPtr.Zero)
                return;

            // A single-slot argument array holding the context handle.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (context);
            // Subclass path, as in the other constructors.
            if (GetType () != typeof (BarcodePicker)) {
                SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", args), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", args);
                return;
            }

            // Lazily cached constructor ID for the exact-type path.
            if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
            // Allocates on the bound class and takes ownership of the local reference.
            SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, args), JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, args);
            // Keeps the context alive until the Java constructor returns.
            GC.KeepAlive (context);
        }

        /// <summary>
        /// Caches the delegate for the Java-to-managed getOverlayView callback; it is built once
        /// and reused.
        /// </summary>
        static Delegate cb_getOverlayView;
        /// <summary>
        /// The third argument of OverlayView's Register attribute names this method. The runtime
        /// asks it for the callback when it binds a Java peer that overrides getOverlayView, so the
        /// callback is used only for managed subclasses.
        /// </summary>
        static Delegate GetGetOverlayViewHandler ()
        {
            // JNINativeWrapper.CreateDelegate wraps n_GetOverlayView so that a managed exception
            // is marshalled rather than left to unwind through Java frames. The cast fixes the
            // shape as (env, this) returning a handle.
            if (cb_getOverlayView == null)
                cb_getOverlayView = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOverlayView);
            return cb_getOverlayView;
        }

        /// <summary>
        /// The entry point Java calls. It maps the Java this back to its managed instance and reads
        /// the virtual property, so a subclass override supplies the answer.
        /// </summary>
        static IntPtr n_GetOverlayView (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer: the reference belongs to the Java caller, so the wrapper must not
            // release it.
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Gives Java a new local reference to the overlay as the method result.
            return JNIEnv.ToLocalJniHandle (self.OverlayView);
        }

        /// <summary>
        /// Cached method ID of the Java getter; zero until the first read.
        /// </summary>
        static IntPtr id_getOverlayView;
        /// <summary>
        /// Asks Java for the overlay on every read; nothing is cached on the managed side.
        /// </summary>
        public virtual ScanOverlay OverlayView {
            [Register ("getOverlayView", "()Lcom/evsanix/barcodepicker/ScanOverlay;", "GetGetOverlayViewHandler")]
            get {
                // The method ID is looked up on the first read only.
                if (id_getOverlayView == IntPtr.Zero)
                    id_getOverlayView = JNIEnv.GetMethodID (class_ref, "getOverlayView", "()Lcom/evsanix/barcodepicker/ScanOverlay;");
                // Exact type: a normal virtual Java call. The returned local reference is passed
                // with TransferLocalRef, so GetObject takes ownership and releases it.
                if (GetType () == ThresholdType)
                    return Java.Lang.Object.GetObject<ScanOverlay> (JNIEnv.CallObjectMethod (Handle, id_getOverlayView), JniHandleOwnership.TransferLocalRef);
                // Subclass: a non-virtual call on ThresholdClass runs the bound Java
                // implementation directly. A virtual call would go to the subclass's Java peer,
                // then back through n_GetOverlayView into the managed override, and an override
                // that calls base would recurse without end. This branch looks the method ID up on
                // every call rather than using the cache.
                return Java.Lang.Object.GetObject<ScanOverlay> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOverlayView", "()Lcom/evsanix/barcodepicker/ScanOverlay;")), JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Caches the delegate for the one-argument applyScanSettings callback.
        /// </summary>
        static Delegate cb_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_;
        /// <summary>
        /// Named in the Register attribute of ApplyScanSettings(ScanSettings); it is used when a
        /// managed subclass overrides that overload.
        /// </summary>
        static Delegate GetApplyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Handler ()
        {
            if (cb_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_ == null)
                cb_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ApplyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_);
            return cb_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_;
        }

        /// <summary>
        /// Java passes both this and the settings as borrowed references. Each is wrapped with
        /// DoNotTransfer, then the virtual overload is called so a subclass override handles it.
        /// </summary>
        static void n_ApplyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_ (IntPtr jnienv, IntPtr native__this, IntPtr native_settings)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The settings wrapper is looked up from the handle, so the managed override receives
            // a ScanSettings object rather than a raw pointer.
            ScanSettings settings = Java.Lang.Object.GetObject<ScanSettings> (native_settings, JniHandleOwnership.DoNotTransfer);
            self.ApplyScanSettings (settings);
        }

        /// <summary>
        /// Cached ID of applyScanSettings(ScanSettings); a separate field from the two-argument
        /// overload because JNI identifies methods by signature as well as name.
        /// </summary>
        static IntPtr id_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_;
        [Register ("applyScanSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;)V", "GetApplyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Handler")]
        public virtual unsafe void ApplyScanSettings (ScanSettings settings)
        {
            // Looked up once, on the first call.
            if (id_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_ == IntPtr.Zero)
                id_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_ = JNIEnv.GetMethodID (class_ref, "applyScanSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;)V");
            // One slot holding the settings handle.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (settings);
            // Virtual Java call for the exact type; the non-virtual call on the bound class for
            // subclasses, which avoids re-entering a managed override.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "applyScanSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;)V"), args);
            // Keeps settings reachable until Java has returned from reading its handle.
            GC.KeepAlive (settings);
        }

        /// <summary>
        /// Caches the delegate for the two-argument overload, which also takes a Runnable.
        /// </summary>
        static Delegate cb_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_;
        static Delegate GetApplyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_Handler ()
        {
            if (cb_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_ == null)
                cb_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_ApplyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_);
            return cb_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_;
        }

        /// <summary>
        /// Java passes this, settings and a Runnable. All three are wrapped without taking
        /// ownership before the virtual overload is called.
        /// </summary>
        static void n_ApplyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_settings, IntPtr native_callback)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            ScanSettings settings = Java.Lang.Object.GetObject<ScanSettings> (native_settings, JniHandleOwnership.DoNotTransfer);
            // The Runnable is wrapped as the managed IRunnable interface, so an override can call
            // it or pass it on.
            Java.Lang.IRunnable callback = Java.Lang.Object.GetObject<Java.Lang.IRunnable> (native_callback, JniHandleOwnership.DoNotTransfer);
            self.ApplyScanSettings (settings, callback);
        }

        /// <summary>
        /// Cached ID for the (ScanSettings, Runnable) signature.
        /// </summary>
        static IntPtr id_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_;
        [Register ("applyScanSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;Ljava/lang/Runnable;)V", "GetApplyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_Handler")]
        public virtual unsafe void ApplyScanSettings (ScanSettings settings, Java.Lang.IRunnable callback)
        {
            if (id_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_ == IntPtr.Zero)
                id_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "applyScanSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;Ljava/lang/Runnable;)V");
            // settings first, callback second, matching the Java parameter order.
            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (settings);
            args [1] = new JValue (callback);
            // Same dispatch choice as the other instance members.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_applyScanSettings_Lcom_evsanix_barcodepicker_ScanSettings_Ljava_lang_Runnable_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "applyScanSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;Ljava/lang/Runnable;)V"), args);
            // Both object arguments are kept alive only until Java returns; this class holds
            // neither of them afterwards.
            GC.KeepAlive (settings);
            GC.KeepAlive (callback);
        }

        /// <summary>
        /// Cached ID of a static Java method. There is no handler getter and no virtual or
        /// non-virtual choice, because a static Java method cannot be overridden.
        /// </summary>
        static IntPtr id_canRunPortraitPicker;
        [Register ("canRunPortraitPicker", "()Z", "")]
        public static bool CanRunPortraitPicker ()
        {
            // GetStaticMethodID is needed because the Java method is static; instance IDs would
            // not work with a static call.
            if (id_canRunPortraitPicker == IntPtr.Zero)
                id_canRunPortraitPicker = JNIEnv.GetStaticMethodID (class_ref, "canRunPortraitPicker", "()Z");
            // The Java boolean comes back as a C# bool; no object wrapping is involved.
            return JNIEnv.CallStaticBooleanMethod (class_ref, id_canRunPortraitPicker);
        }

        /// <summary>
        /// Caches the delegate for the convertPointToPickerCoordinates callback.
        /// </summary>
        static Delegate cb_convertPointToPickerCoordinates_Landroid_graphics_Point_;
        static Delegate GetConvertPointToPickerCoordinates_Landroid_graphics_Point_Handler ()
        {
            if (cb_convertPointToPickerCoordinates_Landroid_graphics_Point_ == null)
                cb_convertPointToPickerCoordinates_Landroid_graphics_Point_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ConvertPointToPickerCoordinates_Landroid_graphics_Point_);
            return cb_convertPointToPickerCoordinates_Landroid_graphics_Point_;
        }

        /// <summary>
        /// Maps the Java this and the point argument to managed objects, calls the virtual method
        /// and returns its Point to Java as a new local reference.
        /// </summary>
        static IntPtr n_ConvertPointToPickerCoordinates_Landroid_graphics_Point_ (IntPtr jnienv, IntPtr native__this, IntPtr native_point)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The point wrapper does not own the reference; the Java caller keeps it.
            Point point = Java.Lang.Object.GetObject<Point> (native_point, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.ConvertPointToPickerCoordinates (point));
        }

        /// <summary>
        /// Cached ID of the method that takes a Point and returns a Point.
        /// </summary>
        static IntPtr id_convertPointToPickerCoordinates_Landroid_graphics_Point_;
        [Register ("convertPointToPickerCoordinates", "(Landroid/graphics/Point;)Landroid/graphics/Point;", "GetConvertPointToPickerCoordinates_Landroid_graphics_Point_Handler")]
        public virtual unsafe Point ConvertPointToPickerCoordinates (Point point)
        {
            if (id_convertPointToPickerCoordinates_Landroid_graphics_Point_ == IntPtr.Zero)
                id_convertPointToPickerCoordinates_Landroid_graphics_Point_ = JNIEnv.GetMethodID (class_ref, "convertPointToPickerCoordinates", "(Landroid/graphics/Point;)Landroid/graphics/Point;");
            // One slot holding the handle of the input point.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (point);
            // The result is kept in a local, so the argument can be held alive until after the
            // call before returning.
            Point result;
            // The returned local reference is handed to the new Point wrapper, which owns it.
            if (GetType () == ThresholdType)
                result = Java.Lang.Object.GetObject<Point> (JNIEnv.CallObjectMethod (Handle, id_convertPointToPickerCoordinates_Landroid_graphics_Point_, args), JniHandleOwnership.TransferLocalRef);
            else
                result = Java.Lang.Object.GetObject<Point> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "convertPointToPickerCoordinates", "(Landroid/graphics/Point;)Landroid/graphics/Point;"), args), JniHandleOwnership.TransferLocalRef);
            // The input point must survive the Java call, because the JValue holds only its
            // handle.
            GC.KeepAlive (point);
            return result;
        }

        /// <summary>
        /// Caches the delegate for the createParserForFormat callback.
        /// </summary>
        static Delegate cb_createParserForFormat_I;
        static Delegate GetCreateParserForFormat_IHandler ()
        {
            if (cb_createParserForFormat_I == null)
                cb_createParserForFormat_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_CreateParserForFormat_I);
            return cb_createParserForFormat_I;
        }

        /// <summary>
        /// format arrives as a plain int, so only this needs mapping. The override's result goes
        /// back to Java as a new local reference.
        /// </summary>
        static IntPtr n_CreateParserForFormat_I (IntPtr jnienv, IntPtr native__this, int format)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (self.CreateParserForFormat (format));
        }

        /// <summary>
        /// Cached ID for the signature that takes an int and returns the Java parser type.
        /// </summary>
        static IntPtr id_createParserForFormat_I;
        [Register ("createParserForFormat", "(I)Lcom/evsanix/parser/Parser;", "GetCreateParserForFormat_IHandler")]
        public virtual unsafe DraveLix.Android.Parser.Parser CreateParserForFormat (int format)
        {
            if (id_createParserForFormat_I == IntPtr.Zero)
                id_createParserForFormat_I = JNIEnv.GetMethodID (class_ref, "createParserForFormat", "(I)Lcom/evsanix/parser/Parser;");
            // format is a value copied into the JValue, so no KeepAlive follows this call.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (format);
            // The Java result is wrapped with the bound managed type given in the Register
            // attribute, and the wrapper takes ownership of the reference.
            if (GetType () == ThresholdType)
                return Java.Lang.Object.GetObject<DraveLix.Android.Parser.Parser> (JNIEnv.CallObjectMethod (Handle, id_createParserForFormat_I, args), JniHandleOwnership.TransferLocalRef);
            return Java.Lang.Object.GetObject<DraveLix.Android.Parser.Parser> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "createParserForFormat", "(I)Lcom/evsanix/parser/Parser;"), args), JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Caches the delegate for the parameterless pauseScanning callback.
        /// </summary>
        static Delegate cb_pauseScanning;
        static Delegate GetPauseScanningHandler ()
        {
            if (cb_pauseScanning == null)
                cb_pauseScanning = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_PauseScanning);
            return cb_pauseScanning;
        }

        /// <summary>
        /// Maps the Java this back to the managed picker and calls the virtual method, so a
        /// subclass override runs.
        /// </summary>
        static void n_PauseScanning (IntPtr jnienv, IntPtr native__this)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.PauseScanning ();
        }

        /// <summary>
        /// Cached ID for pauseScanning with no arguments.
        /// </summary>
        static IntPtr id_pauseScanning;
        [Register ("pauseScanning", "()V", "GetPauseScanningHandler")]
        public virtual void PauseScanning ()
        {
            // There are no arguments, so no JValue array is built and the parameterless JNIEnv
            // call forms are used.
            if (id_pauseScanning == IntPtr.Zero)
                id_pauseScanning = JNIEnv.GetMethodID (class_ref, "pauseScanning", "()V");
            // Exact type calls Java virtually; a subclass calls the bound class's implementation
            // non-virtually.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_pauseScanning);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "pauseScanning", "()V"));
        }

        /// <summary>
        /// Caches the delegate for the pauseScanning overload that takes a Runnable.
        /// </summary>
        static Delegate cb_pauseScanning_Ljava_lang_Runnable_;
        static Delegate GetPauseScanning_Ljava_lang_Runnable_Handler ()
        {
            if (cb_pauseScanning_Ljava_lang_Runnable_ == null)
                cb_pauseScanning_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PauseScanning_Ljava_lang_Runnable_);
            return cb_pauseScanning_Ljava_lang_Runnable_;
        }

        /// <summary>
        /// The Runnable is wrapped without ownership and passed to the virtual overload.
        /// </summary>
        static void n_PauseScanning_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_callback)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Java.Lang.IRunnable callback = Java.Lang.Object.GetObject<Java.Lang.IRunnable> (native_callback, JniHandleOwnership.DoNotTransfer);
            self.PauseScanning (callback);
        }

        /// <summary>
        /// Cached ID for pauseScanning(Runnable).
        /// </summary>
        static IntPtr id_pauseScanning_Ljava_lang_Runnable_;
        [Register ("pauseScanning", "(Ljava/lang/Runnable;)V", "GetPauseScanning_Ljava_lang_Runnable_Handler")]
        public virtual unsafe void PauseScanning (Java.Lang.IRunnable callback)
        {
            if (id_pauseScanning_Ljava_lang_Runnable_ == IntPtr.Zero)
                id_pauseScanning_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "pauseScanning", "(Ljava/lang/Runnable;)V");
            // One slot holding the callback handle.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (callback);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_pauseScanning_Ljava_lang_Runnable_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "pauseScanning", "(Ljava/lang/Runnable;)V"), args);
            // The callback is held only for the duration of the call.
            GC.KeepAlive (callback);
        }

        /// <summary>
        /// Caches the delegate for parameterless resumeScanning.
        /// </summary>
        static Delegate cb_resumeScanning;
        static Delegate GetResumeScanningHandler ()
        {
            if (cb_resumeScanning == null)
                cb_resumeScanning = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResumeScanning);
            return cb_resumeScanning;
        }

        /// <summary>
        /// Dispatches Java's call to the managed virtual method.
        /// </summary>
        static void n_ResumeScanning (IntPtr jnienv, IntPtr native__this)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.ResumeScanning ();
        }

        /// <summary>
        /// Cached ID for resumeScanning with no arguments.
        /// </summary>
        static IntPtr id_resumeScanning;
        [Register ("resumeScanning", "()V", "GetResumeScanningHandler")]
        public virtual void ResumeScanning ()
        {
            // Same lazy lookup and dispatch choice as PauseScanning().
            if (id_resumeScanning == IntPtr.Zero)
                id_resumeScanning = JNIEnv.GetMethodID (class_ref, "resumeScanning", "()V");
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_resumeScanning);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resumeScanning", "()V"));
        }

        /// <summary>
        /// Caches the delegate for resumeScanning(Runnable).
        /// </summary>
        static Delegate cb_resumeScanning_Ljava_lang_Runnable_;
        static Delegate GetResumeScanning_Ljava_lang_Runnable_Handler ()
        {
            if (cb_resumeScanning_Ljava_lang_Runnable_ == null)
                cb_resumeScanning_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ResumeScanning_Ljava_lang_Runnable_);
            return cb_resumeScanning_Ljava_lang_Runnable_;
        }

        /// <summary>
        /// Wraps the borrowed Runnable and calls the virtual overload.
        /// </summary>
        static void n_ResumeScanning_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_callback)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Java.Lang.IRunnable callback = Java.Lang.Object.GetObject<Java.Lang.IRunnable> (native_callback, JniHandleOwnership.DoNotTransfer);
            self.ResumeScanning (callback);
        }

        /// <summary>
        /// Cached ID for resumeScanning(Runnable).
        /// </summary>
        static IntPtr id_resumeScanning_Ljava_lang_Runnable_;
        [Register ("resumeScanning", "(Ljava/lang/Runnable;)V", "GetResumeScanning_Ljava_lang_Runnable_Handler")]
        public virtual unsafe void ResumeScanning (Java.Lang.IRunnable callback)
        {
            if (id_resumeScanning_Ljava_lang_Runnable_ == IntPtr.Zero)
                id_resumeScanning_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "resumeScanning", "(Ljava/lang/Runnable;)V");
            // One slot for the callback handle.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (callback);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_resumeScanning_Ljava_lang_Runnable_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "resumeScanning", "(Ljava/lang/Runnable;)V"), args);
            // Keeps the callback reachable until Java returns.
            GC.KeepAlive (callback);
        }

        /// <summary>
        /// Caches the delegate for the setAutoFocusOnTapEnabled callback.
        /// </summary>
        static Delegate cb_setAutoFocusOnTapEnabled_Z;
        static Delegate GetSetAutoFocusOnTapEnabled_ZHandler ()
        {
            if (cb_setAutoFocusOnTapEnabled_Z == null)
                cb_setAutoFocusOnTapEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetAutoFocusOnTapEnabled_Z);
            return cb_setAutoFocusOnTapEnabled_Z;
        }

        /// <summary>
        /// The boolean arrives already converted; only the Java this needs mapping.
        /// </summary>
        static void n_SetAutoFocusOnTapEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.SetAutoFocusOnTapEnabled (enabled);
        }

        /// <summary>
        /// Cached ID for the setter that takes a Java boolean.
        /// </summary>
        static IntPtr id_setAutoFocusOnTapEnabled_Z;
        [Register ("setAutoFocusOnTapEnabled", "(Z)V", "GetSetAutoFocusOnTapEnabled_ZHandler")]
        public virtual unsafe void SetAutoFocusOnTapEnabled (bool enabled)
        {
            if (id_setAutoFocusOnTapEnabled_Z == IntPtr.Zero)
                id_setAutoFocusOnTapEnabled_Z = JNIEnv.GetMethodID (class_ref, "setAutoFocusOnTapEnabled", "(Z)V");
            // A bool is copied into the JValue, so this member has no KeepAlive call.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (enabled);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setAutoFocusOnTapEnabled_Z, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAutoFocusOnTapEnabled", "(Z)V"), args);
        }

        /// <summary>
        /// Caches the delegate for the setOnScanListener callback.
        /// </summary>
        static Delegate cb_setOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_;
        static Delegate GetSetOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_Handler ()
        {
            if (cb_setOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_ == null)
                cb_setOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_);
            return cb_setOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_;
        }

        /// <summary>
        /// Wraps the borrowed listener reference as IOnScanListener and calls the virtual setter.
        /// </summary>
        static void n_SetOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IOnScanListener listener = Java.Lang.Object.GetObject<IOnScanListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            self.SetOnScanListener (listener);
        }

        /// <summary>
        /// Cached ID of the Java listener setter. The Scan event registers through this setter too,
        /// so a direct call passes a different listener to the same setter that the event relies
        /// on.
        /// </summary>
        static IntPtr id_setOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_;
        [Register ("setOnScanListener", "(Lcom/evsanix/barcodepicker/OnScanListener;)V", "GetSetOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_Handler")]
        public virtual unsafe void SetOnScanListener (IOnScanListener listener)
        {
            // Looked up on first use.
            if (id_setOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_ == IntPtr.Zero)
                id_setOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_ = JNIEnv.GetMethodID (class_ref, "setOnScanListener", "(Lcom/evsanix/barcodepicker/OnScanListener;)V");
            // The listener may be null; the Scan remove accessor passes null when its last handler
            // goes.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (listener);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setOnScanListener_Lcom_evsanix_barcodepicker_OnScanListener_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnScanListener", "(Lcom/evsanix/barcodepicker/OnScanListener;)V"), args);
            // Keeps the listener reachable until Java has taken it.
            GC.KeepAlive (listener);
        }

        /// <summary>
        /// Caches the delegate for the setPinchToZoomEnabled callback.
        /// </summary>
        static Delegate cb_setPinchToZoomEnabled_Z;
        static Delegate GetSetPinchToZoomEnabled_ZHandler ()
        {
            if (cb_setPinchToZoomEnabled_Z == null)
                cb_setPinchToZoomEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetPinchToZoomEnabled_Z);
            return cb_setPinchToZoomEnabled_Z;
        }

        /// <summary>
        /// Forwards the boolean from Java to the managed virtual setter.
        /// </summary>
        static void n_SetPinchToZoomEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.SetPinchToZoomEnabled (enabled);
        }

        /// <summary>
        /// Cached ID for the pinch-to-zoom setter.
        /// </summary>
        static IntPtr id_setPinchToZoomEnabled_Z;
        [Register ("setPinchToZoomEnabled", "(Z)V", "GetSetPinchToZoomEnabled_ZHandler")]
        public virtual unsafe void SetPinchToZoomEnabled (bool enabled)
        {
            if (id_setPinchToZoomEnabled_Z == IntPtr.Zero)
                id_setPinchToZoomEnabled_Z = JNIEnv.GetMethodID (class_ref, "setPinchToZoomEnabled", "(Z)V");
            // Value argument only, so there is nothing to keep alive afterwards.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (enabled);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setPinchToZoomEnabled_Z, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPinchToZoomEnabled", "(Z)V"), args);
        }

        /// <summary>
        /// Caches the delegate for the setProcessFrameListener callback.
        /// </summary>
        static Delegate cb_setProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_;
        static Delegate GetSetProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_Handler ()
        {
            if (cb_setProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_ == null)
                cb_setProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_);
            return cb_setProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_;
        }

        /// <summary>
        /// Wraps the borrowed listener as IProcessFrameListener and calls the virtual setter.
        /// </summary>
        static void n_SetProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IProcessFrameListener listener = Java.Lang.Object.GetObject<IProcessFrameListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            self.SetProcessFrameListener (listener);
        }

        /// <summary>
        /// Cached ID of the Java setter that the ProcessFrame event also registers through.
        /// </summary>
        static IntPtr id_setProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_;
        [Register ("setProcessFrameListener", "(Lcom/evsanix/barcodepicker/ProcessFrameListener;)V", "GetSetProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_Handler")]
        public virtual unsafe void SetProcessFrameListener (IProcessFrameListener listener)
        {
            if (id_setProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_ == IntPtr.Zero)
                id_setProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_ = JNIEnv.GetMethodID (class_ref, "setProcessFrameListener", "(Lcom/evsanix/barcodepicker/ProcessFrameListener;)V");
            // One slot holding the listener handle, which may be null when the event is cleared.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (listener);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setProcessFrameListener_Lcom_evsanix_barcodepicker_ProcessFrameListener_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setProcessFrameListener", "(Lcom/evsanix/barcodepicker/ProcessFrameListener;)V"), args);
            // Holds the listener until Java has returned.
            GC.KeepAlive (listener);
        }

        /// <summary>
        /// Caches the delegate for the setPropertyChangeListener callback.
        /// </summary>
        static Delegate cb_setPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_;
        static Delegate GetSetPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_Handler ()
        {
            if (cb_setPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_ == null)
                cb_setPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_);
            return cb_setPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_;
        }

        /// <summary>
        /// Wraps the borrowed listener as IPropertyChangeListener and calls the virtual setter.
        /// </summary>
        static void n_SetPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IPropertyChangeListener listener = Java.Lang.Object.GetObject<IPropertyChangeListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            self.SetPropertyChangeListener (listener);
        }

        /// <summary>
        /// Cached ID of the Java setter behind the PropertyChange event.
        /// </summary>
        static IntPtr id_setPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_;
        [Register ("setPropertyChangeListener", "(Lcom/evsanix/barcodepicker/PropertyChangeListener;)V", "GetSetPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_Handler")]
        public virtual unsafe void SetPropertyChangeListener (IPropertyChangeListener listener)
        {
            if (id_setPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_ == IntPtr.Zero)
                id_setPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_ = JNIEnv.GetMethodID (class_ref, "setPropertyChangeListener", "(Lcom/evsanix/barcodepicker/PropertyChangeListener;)V");
            // One slot holding the listener handle.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (listener);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setPropertyChangeListener_Lcom_evsanix_barcodepicker_PropertyChangeListener_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setPropertyChangeListener", "(Lcom/evsanix/barcodepicker/PropertyChangeListener;)V"), args);
            // Holds the listener until Java has returned.
            GC.KeepAlive (listener);
        }

        /// <summary>
        /// Caches the delegate for the setTextRecognitionListener callback.
        /// </summary>
        static Delegate cb_setTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_;
        static Delegate GetSetTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_Handler ()
        {
            if (cb_setTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_ == null)
                cb_setTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_);
            return cb_setTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_;
        }

        /// <summary>
        /// Wraps the borrowed listener as the Ocr listener interface and calls the virtual setter.
        /// </summary>
        static void n_SetTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            DraveLix.Android.Ocr.ITextRecognitionListener listener = Java.Lang.Object.GetObject<DraveLix.Android.Ocr.ITextRecognitionListener> (native_listener, JniHandleOwnership.DoNotTransfer);
            self.SetTextRecognitionListener (listener);
        }

        /// <summary>
        /// Cached ID of the Java setter that the TextRecognition property uses to register its
        /// implementor.
        /// </summary>
        static IntPtr id_setTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_;
        [Register ("setTextRecognitionListener", "(Lcom/evsanix/barcodepicker/ocr/TextRecognitionListener;)V", "GetSetTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_Handler")]
        public virtual unsafe void SetTextRecognitionListener (DraveLix.Android.Ocr.ITextRecognitionListener listener)
        {
            if (id_setTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_ == IntPtr.Zero)
                id_setTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_ = JNIEnv.GetMethodID (class_ref, "setTextRecognitionListener", "(Lcom/evsanix/barcodepicker/ocr/TextRecognitionListener;)V");
            // One slot holding the listener handle.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (listener);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_setTextRecognitionListener_Lcom_evsanix_barcodepicker_ocr_TextRecognitionListener_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTextRecognitionListener", "(Lcom/evsanix/barcodepicker/ocr/TextRecognitionListener;)V"), args);
            // Holds the listener until Java has returned.
            GC.KeepAlive (listener);
        }

        /// <summary>
        /// Caches the delegate for parameterless startScanning.
        /// </summary>
        static Delegate cb_startScanning;
        static Delegate GetStartScanningHandler ()
        {
            if (cb_startScanning == null)
                cb_startScanning = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StartScanning);
            return cb_startScanning;
        }

        /// <summary>
        /// Dispatches Java's call to the managed virtual method.
        /// </summary>
        static void n_StartScanning (IntPtr jnienv, IntPtr native__this)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.StartScanning ();
        }

        /// <summary>
        /// Cached ID for startScanning with no arguments.
        /// </summary>
        static IntPtr id_startScanning;
        [Register ("startScanning", "()V", "GetStartScanningHandler")]
        public virtual void StartScanning ()
        {
            // Same lazy lookup and dispatch choice as the other parameterless members.
            if (id_startScanning == IntPtr.Zero)
                id_startScanning = JNIEnv.GetMethodID (class_ref, "startScanning", "()V");
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_startScanning);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startScanning", "()V"));
        }

        /// <summary>
        /// Caches the delegate for startScanning(boolean).
        /// </summary>
        static Delegate cb_startScanning_Z;
        static Delegate GetStartScanning_ZHandler ()
        {
            if (cb_startScanning_Z == null)
                cb_startScanning_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_StartScanning_Z);
            return cb_startScanning_Z;
        }

        /// <summary>
        /// The boolean is forwarded unchanged to the virtual overload.
        /// </summary>
        static void n_StartScanning_Z (IntPtr jnienv, IntPtr native__this, bool startInPausedState)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.StartScanning (startInPausedState);
        }

        /// <summary>
        /// Cached ID for startScanning(boolean).
        /// </summary>
        static IntPtr id_startScanning_Z;
        [Register ("startScanning", "(Z)V", "GetStartScanning_ZHandler")]
        public virtual unsafe void StartScanning (bool startInPausedState)
        {
            if (id_startScanning_Z == IntPtr.Zero)
                id_startScanning_Z = JNIEnv.GetMethodID (class_ref, "startScanning", "(Z)V");
            // The boolean is copied into the JValue; no KeepAlive is needed.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (startInPausedState);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_startScanning_Z, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startScanning", "(Z)V"), args);
        }

        /// <summary>
        /// Caches the delegate for startScanning(boolean, Runnable).
        /// </summary>
        static Delegate cb_startScanning_ZLjava_lang_Runnable_;
        static Delegate GetStartScanning_ZLjava_lang_Runnable_Handler ()
        {
            if (cb_startScanning_ZLjava_lang_Runnable_ == null)
                cb_startScanning_ZLjava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool, IntPtr>) n_StartScanning_ZLjava_lang_Runnable_);
            return cb_startScanning_ZLjava_lang_Runnable_;
        }

        /// <summary>
        /// The boolean arrives converted; only this and the Runnable are mapped from handles.
        /// </summary>
        static void n_StartScanning_ZLjava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, bool startInPausedState, IntPtr native_callback)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Java.Lang.IRunnable callback = Java.Lang.Object.GetObject<Java.Lang.IRunnable> (native_callback, JniHandleOwnership.DoNotTransfer);
            self.StartScanning (startInPausedState, callback);
        }

        /// <summary>
        /// Cached ID for the (boolean, Runnable) signature.
        /// </summary>
        static IntPtr id_startScanning_ZLjava_lang_Runnable_;
        [Register ("startScanning", "(ZLjava/lang/Runnable;)V", "GetStartScanning_ZLjava_lang_Runnable_Handler")]
        public virtual unsafe void StartScanning (bool startInPausedState, Java.Lang.IRunnable callback)
        {
            if (id_startScanning_ZLjava_lang_Runnable_ == IntPtr.Zero)
                id_startScanning_ZLjava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "startScanning", "(ZLjava/lang/Runnable;)V");
            // The boolean goes first and the callback second, matching the Java parameter order.
            JValue* args = stackalloc JValue [2];
            args [0] = new JValue (startInPausedState);
            args [1] = new JValue (callback);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_startScanning_ZLjava_lang_Runnable_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startScanning", "(ZLjava/lang/Runnable;)V"), args);
            // Only the callback is an object whose handle must outlive the call.
            GC.KeepAlive (callback);
        }

        /// <summary>
        /// Caches the delegate for parameterless stopScanning.
        /// </summary>
        static Delegate cb_stopScanning;
        static Delegate GetStopScanningHandler ()
        {
            if (cb_stopScanning == null)
                cb_stopScanning = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopScanning);
            return cb_stopScanning;
        }

        /// <summary>
        /// Dispatches Java's call to the managed virtual method.
        /// </summary>
        static void n_StopScanning (IntPtr jnienv, IntPtr native__this)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.StopScanning ();
        }

        /// <summary>
        /// Cached ID for stopScanning with no arguments.
        /// </summary>
        static IntPtr id_stopScanning;
        [Register ("stopScanning", "()V", "GetStopScanningHandler")]
        public virtual void StopScanning ()
        {
            // Looked up on the first call only.
            if (id_stopScanning == IntPtr.Zero)
                id_stopScanning = JNIEnv.GetMethodID (class_ref, "stopScanning", "()V");
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_stopScanning);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopScanning", "()V"));
        }

        /// <summary>
        /// Caches the delegate for stopScanning(Runnable).
        /// </summary>
        static Delegate cb_stopScanning_Ljava_lang_Runnable_;
        static Delegate GetStopScanning_Ljava_lang_Runnable_Handler ()
        {
            if (cb_stopScanning_Ljava_lang_Runnable_ == null)
                cb_stopScanning_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StopScanning_Ljava_lang_Runnable_);
            return cb_stopScanning_Ljava_lang_Runnable_;
        }

        /// <summary>
        /// Wraps the borrowed Runnable and calls the virtual overload.
        /// </summary>
        static void n_StopScanning_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_callback)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Java.Lang.IRunnable callback = Java.Lang.Object.GetObject<Java.Lang.IRunnable> (native_callback, JniHandleOwnership.DoNotTransfer);
            self.StopScanning (callback);
        }

        /// <summary>
        /// Cached ID for stopScanning(Runnable).
        /// </summary>
        static IntPtr id_stopScanning_Ljava_lang_Runnable_;
        [Register ("stopScanning", "(Ljava/lang/Runnable;)V", "GetStopScanning_Ljava_lang_Runnable_Handler")]
        public virtual unsafe void StopScanning (Java.Lang.IRunnable callback)
        {
            if (id_stopScanning_Ljava_lang_Runnable_ == IntPtr.Zero)
                id_stopScanning_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "stopScanning", "(Ljava/lang/Runnable;)V");
            // One slot for the callback handle.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (callback);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_stopScanning_Ljava_lang_Runnable_, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopScanning", "(Ljava/lang/Runnable;)V"), args);
            // Keeps the callback reachable until Java returns.
            GC.KeepAlive (callback);
        }

        /// <summary>
        /// Caches the delegate for the switchTorchOn callback.
        /// </summary>
        static Delegate cb_switchTorchOn_Z;
        static Delegate GetSwitchTorchOn_ZHandler ()
        {
            if (cb_switchTorchOn_Z == null)
                cb_switchTorchOn_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SwitchTorchOn_Z);
            return cb_switchTorchOn_Z;
        }

        /// <summary>
        /// Forwards the boolean from Java to the managed virtual method.
        /// </summary>
        static void n_SwitchTorchOn_Z (IntPtr jnienv, IntPtr native__this, bool on)
        {
            BarcodePicker self = Java.Lang.Object.GetObject<BarcodePicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            self.SwitchTorchOn (on);
        }

        /// <summary>
        /// Cached ID for switchTorchOn(boolean).
        /// </summary>
        static IntPtr id_switchTorchOn_Z;
        [Register ("switchTorchOn", "(Z)V", "GetSwitchTorchOn_ZHandler")]
        public virtual unsafe void SwitchTorchOn (bool on)
        {
            if (id_switchTorchOn_Z == IntPtr.Zero)
                id_switchTorchOn_Z = JNIEnv.GetMethodID (class_ref, "switchTorchOn", "(Z)V");
            // The boolean is copied into the JValue, so there is nothing to keep alive.
            JValue* args = stackalloc JValue [1];
            args [0] = new JValue (on);
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_switchTorchOn_Z, args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "switchTorchOn", "(Z)V"), args);
        }

        /// <summary>
        /// Multicast event built on the single Java scan-listener slot. All subscribers share one
        /// implementor, which is registered with Java once.
        /// </summary>
        public event System.EventHandler<ScanEventArgs> Scan {
            add {
                // EventHelper.AddEventHandler reads the weak reference. If no live implementor is
                // there, it creates one with the factory, registers it through SetOnScanListener
                // and stores a new weak reference; either way the handler is then added to that
                // implementor.
                EventHelper.AddEventHandler<IOnScanListener, IOnScanListenerImplementor>(
                               ref weak_implementor_SetOnScanListener,
                               __CreateIOnScanListenerImplementor,
                               SetOnScanListener,
                               __h => __h.Handler += value);
            }
            remove {
                // The handler is removed from the implementor. When __IsEmpty reports no handlers
                // left, the Java side is cleared with SetOnScanListener(null).
                EventHelper.RemoveEventHandler<IOnScanListener, IOnScanListenerImplementor>(
                               ref weak_implementor_SetOnScanListener,
                               IOnScanListenerImplementor.__IsEmpty,
                               __v => SetOnScanListener(null),
                               __h => __h.Handler -= value);
            }
        }

        /// <summary>
        /// Weak, so this picker alone does not keep the implementor alive; while it is registered,
        /// the Java listener slot holds it.
        /// </summary>
        System.WeakReference weak_implementor_SetOnScanListener;
        /// <summary>
        /// Passed to EventHelper as a factory, so an implementor is built only when no live one is
        /// held.
        /// </summary>
        IOnScanListenerImplementor __CreateIOnScanListenerImplementor()
        {
            return new IOnScanListenerImplementor(this);
        }

        /// <summary>
        /// Same pattern as Scan, over the Java process-frame listener slot.
        /// </summary>
        public event System.EventHandler<ProcessFrameEventArgs> ProcessFrame {
            add {
                // The first subscription creates and registers an implementor; later ones add to
                // it while it is still reachable.
                EventHelper.AddEventHandler<IProcessFrameListener, IProcessFrameListenerImplementor>(
                               ref weak_implementor_SetProcessFrameListener,
                               __CreateIProcessFrameListenerImplementor,
                               SetProcessFrameListener,
                               __h => __h.Handler += value);
            }
            remove {
                // Clears the Java listener once the implementor has no handlers left.
                EventHelper.RemoveEventHandler<IProcessFrameListener, IProcessFrameListenerImplementor>(
                               ref weak_implementor_SetProcessFrameListener,
                               IProcessFrameListenerImplementor.__IsEmpty,
                               __v => SetProcessFrameListener(null),
                               __h => __h.Handler -= value);
            }
        }

        /// <summary>
        /// Weak reference to the shared process-frame implementor.
        /// </summary>
        System.WeakReference weak_implementor_SetProcessFrameListener;
        /// <summary>
        /// Factory used by EventHelper when no live implementor exists.
        /// </summary>
        IProcessFrameListenerImplementor __CreateIProcessFrameListenerImplementor()
        {
            return new IProcessFrameListenerImplementor(this);
        }

        /// <summary>
        /// Same pattern as Scan, over the Java property-change listener slot.
        /// </summary>
        public event System.EventHandler<PropertyChangeEventArgs> PropertyChange {
            add {
                // Registers an implementor on first use, then adds the handler to it.
                EventHelper.AddEventHandler<IPropertyChangeListener, IPropertyChangeListenerImplementor>(
                               ref weak_implementor_SetPropertyChangeListener,
                               __CreateIPropertyChangeListenerImplementor,
                               SetPropertyChangeListener,
                               __h => __h.Handler += value);
            }
            remove {
                // Removing the last handler unregisters the listener on the Java side.
                EventHelper.RemoveEventHandler<IPropertyChangeListener, IPropertyChangeListenerImplementor>(
                               ref weak_implementor_SetPropertyChangeListener,
                               IPropertyChangeListenerImplementor.__IsEmpty,
                               __v => SetPropertyChangeListener(null),
                               __h => __h.Handler -= value);
            }
        }

        /// <summary>
        /// Weak reference to the shared property-change implementor.
        /// </summary>
        System.WeakReference weak_implementor_SetPropertyChangeListener;
        /// <summary>
        /// Factory used by EventHelper when no live implementor exists.
        /// </summary>
        IPropertyChangeListenerImplementor __CreateIPropertyChangeListenerImplementor()
        {
            return new IPropertyChangeListenerImplementor(this);
        }

        /// <summary>
        /// Returns null both when no implementor was ever created and when the weakly held one has
        /// been collected. Either case makes the TextRecognition setter build and register a new
        /// one.
        /// </summary>
        DraveLix.Android.Ocr.ITextRecognitionListenerImplementor ImplTextRecognition
        {
            get { return weak_implementor_TextRecognition == null ? null : (DraveLix.Android.Ocr.ITextRecognitionListenerImplementor)weak_implementor_TextRecognition.Target; }
            // Each set replaces the weak reference. Passing true tracks the target through
            // finalization, so Target can still return it after finalization has begun.
            set { weak_implementor_TextRecognition = new System.WeakReference (value, true); }
        }

        /// <summary>
        /// Unlike the events, this has one handler slot: assigning replaces the previous handler
        /// instead of adding to it. Assigning null keeps the implementor registered with Java, with
        /// a null handler.
        /// </summary>
        public DraveLix.Android.Ocr.TextRecognitionHandler TextRecognition
        {
            // Reads the handler from the implementor, or null when none is reachable.
            get { return ImplTextRecognition == null ? null : ImplTextRecognition.Handler; }
            set {
                // The weak target is read once into a local, so the implementor cannot be
                // collected between the null check and the Handler assignment.
                DraveLix.Android.Ocr.ITextRecognitionListenerImplementor impl = ImplTextRecognition;
                if (impl == null) {
                    // First assignment, or the earlier implementor was collected: create one, hold
                    // it weakly and register it with Java through the virtual setter.
                    ImplTextRecognition = impl = new DraveLix.Android.Ocr.ITextRecognitionListenerImplementor ();
                    SetTextRecognitionListener (impl);
                }
                // The new handler replaces whatever the implementor held.
                impl.Handler = value;
            }
        }

        /// <summary>
        /// The only reference this class keeps to the text-recognition implementor. It is weak; the
        /// Java side keeps the registered implementor alive.
        /// </summary>
        System.WeakReference weak_implementor_TextRecognition;
    }
}
