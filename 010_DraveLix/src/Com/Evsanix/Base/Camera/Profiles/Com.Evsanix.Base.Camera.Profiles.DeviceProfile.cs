/*
 * Exposes a Java camera device-profile class to managed code: each property or method looks up a
 * JNI field or method ID on first use, caches it in a static field, then reads, writes or invokes
 * the Java member through JNIEnv on this object's Handle or on the class reference. Virtual
 * members come as a set of three: a cached delegate field, a handler getter named in the Register
 * attribute, and an n_ callback, so that a Java call on an object whose managed type overrides the
 * member reaches that override. The static helpers that take strings copy them into temporary Java
 * strings and release them in finally blocks. All DeviceProfile lookups go through class_ref,
 * directly or through ThresholdClass, and it reuses the cached class handle after the first
 * lookup. The nested Settings type wraps a second Java class in the same way and can also create
 * new Java instances through its parameterless constructor.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Evsanix.Base.Camera.Profiles
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']"
    [global::Android.Runtime.Register ("com/evsanix/base/camera/profiles/DeviceProfile", DoNotGenerateAcw=true)]
    public abstract class DeviceProfile : global::Java.Lang.Object {
        /// <summary>
        /// Cached JNI field ID for the Java static boolean FORCE_SURFACE_VIEW. IntPtr.Zero means it
        /// is not resolved yet, and whichever of the getter or setter runs first fills it in; after
        /// that both reuse it.
        /// </summary>
        static IntPtr FORCE_SURFACE_VIEW_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/field[@name='FORCE_SURFACE_VIEW']"
        [Register ("FORCE_SURFACE_VIEW")]
        public static bool ForceSurfaceView {
            // Reads the Java static on every access, so the value seen here includes changes made
            // from Java code, not only those made through the setter; only the field ID is cached
            // on the managed side.
            get {
                // "Z" is the JNI type code for boolean. Both the field name and this code must
                // match the Java declaration for the lookup to succeed.
                if (FORCE_SURFACE_VIEW_jfieldId == IntPtr.Zero)
                    FORCE_SURFACE_VIEW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FORCE_SURFACE_VIEW", "Z");
                return JNIEnv.GetStaticBooleanField (class_ref, FORCE_SURFACE_VIEW_jfieldId);
            }
            // Writes straight into the Java static, so the new value is shared by every
            // DeviceProfile instance and by any Java code that reads the field.
            set {
                if (FORCE_SURFACE_VIEW_jfieldId == IntPtr.Zero)
                    FORCE_SURFACE_VIEW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FORCE_SURFACE_VIEW", "Z");
                JNIEnv.SetStaticField (class_ref, FORCE_SURFACE_VIEW_jfieldId, value);
            }
        }

        /// <summary>
        /// Field ID for the FORCE_TEXTURE_VIEW static, cached the same lazy way as the surface-view
        /// ID and filled by whichever accessor runs first.
        /// </summary>
        static IntPtr FORCE_TEXTURE_VIEW_jfieldId;

        // Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/field[@name='FORCE_TEXTURE_VIEW']"
        [Register ("FORCE_TEXTURE_VIEW")]
        public static bool ForceTextureView {
            get {
                if (FORCE_TEXTURE_VIEW_jfieldId == IntPtr.Zero)
                    FORCE_TEXTURE_VIEW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FORCE_TEXTURE_VIEW", "Z");
                return JNIEnv.GetStaticBooleanField (class_ref, FORCE_TEXTURE_VIEW_jfieldId);
            }
            // Touches only its own Java static. Nothing in these two properties keeps
            // ForceSurfaceView and ForceTextureView exclusive, so both can be true at once.
            set {
                if (FORCE_TEXTURE_VIEW_jfieldId == IntPtr.Zero)
                    FORCE_TEXTURE_VIEW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FORCE_TEXTURE_VIEW", "Z");
                JNIEnv.SetStaticField (class_ref, FORCE_TEXTURE_VIEW_jfieldId, value);
            }
        }

        /// <summary>
        /// Receives the Java class reference once FindClass has resolved it. It is passed by ref,
        /// so the first lookup stores the handle here and later calls return it without searching
        /// again.
        /// </summary>
        internal static IntPtr java_class_handle;
        /// <summary>
        /// Every method-ID lookup, field-ID lookup and static call in DeviceProfile goes through
        /// this property, directly or through ThresholdClass, so they all share the one cached
        /// class handle.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/evsanix/base/camera/profiles/DeviceProfile", ref java_class_handle);
            }
        }

        /// <summary>
        /// Tells the Java.Lang.Object base which Java class this wrapper binds. The nonvirtual call
        /// paths below pass it to name the DeviceProfile implementation explicitly.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        /// <summary>
        /// Compared with GetType() in every virtual member: equality selects an ordinary virtual
        /// JNI call, and any other type selects a nonvirtual call pinned to ThresholdClass. For
        /// example, an instance of a subclass gives GetType() equal to that subclass, not
        /// typeof(DeviceProfile), so it takes the nonvirtual branch.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (DeviceProfile); }
        }

        /// <summary>
        /// Wraps an existing Java object instead of creating one. javaReference is its JNI handle,
        /// and transfer says whether this wrapper takes over that reference (TransferLocalRef) or
        /// leaves it with the caller (DoNotTransfer). It is protected because the class is
        /// abstract.
        /// </summary>
        protected DeviceProfile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

#pragma warning disable 0169
        /// <summary>
        /// Delegate used for Java-to-managed calls of getBackCamera. The handler below creates it
        /// once, and this static field holds it so every request returns the same delegate.
        /// </summary>
        static Delegate cb_getBackCamera;
#pragma warning restore 0169

        /// <summary>
        /// Named as the third argument of the Register attribute on BackCamera. The runtime asks
        /// for it when it registers native methods for a managed subclass that overrides the
        /// property, so that Java's getBackCamera on such an object reaches the override.
        /// </summary>
        static Delegate GetGetBackCameraHandler ()
        {
            // CreateDelegate wraps n_GetBackCamera. The Func shape (JNIEnv pointer, this handle,
            // int result) must line up with the Java descriptor "()I".
            if (cb_getBackCamera == null)
                cb_getBackCamera = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetBackCamera);
            return cb_getBackCamera;
        }

        /// <summary>
        /// Entry point when Java invokes getBackCamera on an object whose managed type overrides
        /// BackCamera. It recovers the managed instance from native__this and reads the property,
        /// so the override's int goes back to Java unchanged.
        /// </summary>
        static int n_GetBackCamera (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because the this reference belongs to the Java caller for the
            // length of the call; looking up the wrapper must not delete it.
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.BackCamera;
        }

        /// <summary>
        /// Method ID for getBackCamera on DeviceProfile. It is used only on the virtual-call branch
        /// and stays zero until the first such read.
        /// </summary>
        static IntPtr id_getBackCamera;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='getBackCamera' and count(parameter)=0]"
        public virtual int BackCamera {
            // Register on the getter ties the property to Java's getBackCamera with descriptor
            // "()I" (no arguments, int result) and names GetGetBackCameraHandler as the connector
            // for overrides.
            [Register ("getBackCamera", "()I", "GetGetBackCameraHandler")]
            get {
                if (id_getBackCamera == IntPtr.Zero)
                    id_getBackCamera = JNIEnv.GetMethodID (class_ref, "getBackCamera", "()I");
                // When the runtime type is DeviceProfile itself, CallIntMethod lets Java pick the
                // implementation. For a managed subclass, CallNonvirtualIntMethod runs the
                // DeviceProfile body directly. This means base.BackCamera inside an override does
                // not go back through Java dispatch into that same override and recurse. The
                // nonvirtual branch looks its method ID up again on every call.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getBackCamera);
                else
                    return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBackCamera", "()I"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector delegate for getContinuousFocusModeString. Unlike the int and bool members,
        /// its result crosses JNI as an object handle, which is why the Func below returns IntPtr.
        /// </summary>
        static Delegate cb_getContinuousFocusModeString;
#pragma warning restore 0169

        static Delegate GetGetContinuousFocusModeStringHandler ()
        {
            // The last IntPtr in the Func is the jstring handed back to Java, not a managed
            // string.
            if (cb_getContinuousFocusModeString == null)
                cb_getContinuousFocusModeString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContinuousFocusModeString);
            return cb_getContinuousFocusModeString;
        }

        /// <summary>
        /// Runs when Java calls getContinuousFocusModeString on an overriding subclass; it has to
        /// turn the managed string into a Java one before returning.
        /// </summary>
        static IntPtr n_GetContinuousFocusModeString (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // NewString creates a new Java string local reference from the override's result. That
            // reference is the value returned to Java, so it is not deleted here.
            return JNIEnv.NewString (__this.ContinuousFocusModeString);
        }

        static IntPtr id_getContinuousFocusModeString;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='getContinuousFocusModeString' and count(parameter)=0]"
        public virtual string ContinuousFocusModeString {
            // The descriptor "()Ljava/lang/String;" means no arguments and a java.lang.String
            // result; the L...; form is how JNI spells object types.
            [Register ("getContinuousFocusModeString", "()Ljava/lang/String;", "GetGetContinuousFocusModeStringHandler")]
            get {
                if (id_getContinuousFocusModeString == IntPtr.Zero)
                    id_getContinuousFocusModeString = JNIEnv.GetMethodID (class_ref, "getContinuousFocusModeString", "()Ljava/lang/String;");
                // Both branches receive a local reference to a Java string. TransferLocalRef makes
                // GetString delete that reference after copying the characters into a managed
                // string, so nothing is left to release.
                if (GetType () == ThresholdType)
                    return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getContinuousFocusModeString), JniHandleOwnership.TransferLocalRef);
                else
                    return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getContinuousFocusModeString", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for getFrontCamera, the same pattern as the back-camera delegate, with
        /// an int result.
        /// </summary>
        static Delegate cb_getFrontCamera;
#pragma warning restore 0169

        static Delegate GetGetFrontCameraHandler ()
        {
            if (cb_getFrontCamera == null)
                cb_getFrontCamera = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFrontCamera);
            return cb_getFrontCamera;
        }

        /// <summary>
        /// Called from Java when a managed subclass overrides FrontCamera. The int result is passed
        /// through with no conversion.
        /// </summary>
        static int n_GetFrontCamera (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.FrontCamera;
        }

        /// <summary>
        /// Method ID for getFrontCamera, descriptor "()I". It is zero until the first
        /// virtual-branch read, and nothing shown resets it.
        /// </summary>
        static IntPtr id_getFrontCamera;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='getFrontCamera' and count(parameter)=0]"
        public virtual int FrontCamera {
            [Register ("getFrontCamera", "()I", "GetGetFrontCameraHandler")]
            get {
                if (id_getFrontCamera == IntPtr.Zero)
                    id_getFrontCamera = JNIEnv.GetMethodID (class_ref, "getFrontCamera", "()I");
                // Same dispatch rule as BackCamera. The nonvirtual branch resolves its method ID
                // with GetMethodID on each call instead of reusing id_getFrontCamera.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallIntMethod (Handle, id_getFrontCamera);
                else
                    return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFrontCamera", "()I"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for hasBackCamera. The Func returns bool to match the "()Z" descriptor.
        /// </summary>
        static Delegate cb_hasBackCamera;
#pragma warning restore 0169

        static Delegate GetHasBackCameraHandler ()
        {
            if (cb_hasBackCamera == null)
                cb_hasBackCamera = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasBackCamera);
            return cb_hasBackCamera;
        }

        /// <summary>
        /// Java-to-managed path for hasBackCamera; whatever the managed override returns goes to
        /// Java as a JNI boolean.
        /// </summary>
        static bool n_HasBackCamera (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.HasBackCamera;
        }

        /// <summary>
        /// Cached ID for hasBackCamera. Because the descriptor ends in Z, the boolean variants of
        /// the JNIEnv call helpers are used below.
        /// </summary>
        static IntPtr id_hasBackCamera;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='hasBackCamera' and count(parameter)=0]"
        public virtual bool HasBackCamera {
            [Register ("hasBackCamera", "()Z", "GetHasBackCameraHandler")]
            get {
                if (id_hasBackCamera == IntPtr.Zero)
                    id_hasBackCamera = JNIEnv.GetMethodID (class_ref, "hasBackCamera", "()Z");
                // A subclass instance takes the nonvirtual branch, so the DeviceProfile body runs
                // rather than dispatching back into the subclass's own override.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_hasBackCamera);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "hasBackCamera", "()Z"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for hasFrontCamera overrides, created on first registration and then
        /// reused.
        /// </summary>
        static Delegate cb_hasFrontCamera;
#pragma warning restore 0169

        static Delegate GetHasFrontCameraHandler ()
        {
            if (cb_hasFrontCamera == null)
                cb_hasFrontCamera = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasFrontCamera);
            return cb_hasFrontCamera;
        }

        /// <summary>
        /// Returning HasFrontCamera here, instead of calling back into Java, is what sends a Java
        /// caller to the managed override.
        /// </summary>
        static bool n_HasFrontCamera (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.HasFrontCamera;
        }

        /// <summary>
        /// Resolved against class_ref on first use and kept for the life of the process.
        /// </summary>
        static IntPtr id_hasFrontCamera;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='hasFrontCamera' and count(parameter)=0]"
        public virtual bool HasFrontCamera {
            [Register ("hasFrontCamera", "()Z", "GetHasFrontCameraHandler")]
            get {
                if (id_hasFrontCamera == IntPtr.Zero)
                    id_hasFrontCamera = JNIEnv.GetMethodID (class_ref, "hasFrontCamera", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_hasFrontCamera);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "hasFrontCamera", "()Z"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for isContinuousDisabled, a no-argument boolean member like the
        /// camera-presence checks above.
        /// </summary>
        static Delegate cb_isContinuousDisabled;
#pragma warning restore 0169

        static Delegate GetIsContinuousDisabledHandler ()
        {
            if (cb_isContinuousDisabled == null)
                cb_isContinuousDisabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsContinuousDisabled);
            return cb_isContinuousDisabled;
        }

        /// <summary>
        /// A managed subclass that overrides IsContinuousDisabled decides the answer that Java code
        /// gets from isContinuousDisabled on that object; this callback carries it across.
        /// </summary>
        static bool n_IsContinuousDisabled (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsContinuousDisabled;
        }

        /// <summary>
        /// ID cached for the virtual branch only. As with the other members, the subclass branch
        /// looks the method up separately each time.
        /// </summary>
        static IntPtr id_isContinuousDisabled;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isContinuousDisabled' and count(parameter)=0]"
        public virtual bool IsContinuousDisabled {
            [Register ("isContinuousDisabled", "()Z", "GetIsContinuousDisabledHandler")]
            get {
                if (id_isContinuousDisabled == IntPtr.Zero)
                    id_isContinuousDisabled = JNIEnv.GetMethodID (class_ref, "isContinuousDisabled", "()Z");
                // Chooses between the virtual and nonvirtual boolean calls by the same GetType()
                // against ThresholdType test used throughout.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isContinuousDisabled);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isContinuousDisabled", "()Z"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for isCustomMeteringAndFocusAreaSupported overrides.
        /// </summary>
        static Delegate cb_isCustomMeteringAndFocusAreaSupported;
#pragma warning restore 0169

        /// <summary>
        /// Handler named in the Register attribute on IsCustomMeteringAndFocusAreaSupported.
        /// Creating the delegate lazily means repeated registrations share one instance.
        /// </summary>
        static Delegate GetIsCustomMeteringAndFocusAreaSupportedHandler ()
        {
            if (cb_isCustomMeteringAndFocusAreaSupported == null)
                cb_isCustomMeteringAndFocusAreaSupported = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsCustomMeteringAndFocusAreaSupported);
            return cb_isCustomMeteringAndFocusAreaSupported;
        }

        static bool n_IsCustomMeteringAndFocusAreaSupported (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Reads the managed property of the recovered instance, so an overriding subclass's
            // answer is what Java receives.
            return __this.IsCustomMeteringAndFocusAreaSupported;
        }

        static IntPtr id_isCustomMeteringAndFocusAreaSupported;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isCustomMeteringAndFocusAreaSupported' and count(parameter)=0]"
        public virtual bool IsCustomMeteringAndFocusAreaSupported {
            [Register ("isCustomMeteringAndFocusAreaSupported", "()Z", "GetIsCustomMeteringAndFocusAreaSupportedHandler")]
            get {
                // The Java method name used in the lookup must match the one in the Register
                // attribute exactly; both must name isCustomMeteringAndFocusAreaSupported with
                // "()Z".
                if (id_isCustomMeteringAndFocusAreaSupported == IntPtr.Zero)
                    id_isCustomMeteringAndFocusAreaSupported = JNIEnv.GetMethodID (class_ref, "isCustomMeteringAndFocusAreaSupported", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isCustomMeteringAndFocusAreaSupported);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isCustomMeteringAndFocusAreaSupported", "()Z"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for isInitialFocusRequired, following the same boolean-getter pattern.
        /// </summary>
        static Delegate cb_isInitialFocusRequired;
#pragma warning restore 0169

        /// <summary>
        /// Returns the one cached delegate, so the runtime gets the same callback object each time
        /// it asks.
        /// </summary>
        static Delegate GetIsInitialFocusRequiredHandler ()
        {
            if (cb_isInitialFocusRequired == null)
                cb_isInitialFocusRequired = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsInitialFocusRequired);
            return cb_isInitialFocusRequired;
        }

        static bool n_IsInitialFocusRequired (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Forwards Java's isInitialFocusRequired on an overriding instance to the managed
            // IsInitialFocusRequired.
            return __this.IsInitialFocusRequired;
        }

        static IntPtr id_isInitialFocusRequired;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isInitialFocusRequired' and count(parameter)=0]"
        public virtual bool IsInitialFocusRequired {
            [Register ("isInitialFocusRequired", "()Z", "GetIsInitialFocusRequiredHandler")]
            get {
                // Lazily resolves the method ID; a lookup that yields zero is simply retried on
                // the next read because the check is only against IntPtr.Zero.
                if (id_isInitialFocusRequired == IntPtr.Zero)
                    id_isInitialFocusRequired = JNIEnv.GetMethodID (class_ref, "isInitialFocusRequired", "()Z");
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isInitialFocusRequired);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isInitialFocusRequired", "()Z"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for isMacroDisabled overrides.
        /// </summary>
        static Delegate cb_isMacroDisabled;
#pragma warning restore 0169

        /// <summary>
        /// Builds the delegate for n_IsMacroDisabled on first request; the Func shape must stay in
        /// step with the "()Z" descriptor in the Register attribute below.
        /// </summary>
        static Delegate GetIsMacroDisabledHandler ()
        {
            if (cb_isMacroDisabled == null)
                cb_isMacroDisabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsMacroDisabled);
            return cb_isMacroDisabled;
        }

        static bool n_IsMacroDisabled (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Java-side calls to isMacroDisabled on an overriding subclass land here and return
            // the managed property's value.
            return __this.IsMacroDisabled;
        }

        static IntPtr id_isMacroDisabled;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isMacroDisabled' and count(parameter)=0]"
        public virtual bool IsMacroDisabled {
            [Register ("isMacroDisabled", "()Z", "GetIsMacroDisabledHandler")]
            get {
                if (id_isMacroDisabled == IntPtr.Zero)
                    id_isMacroDisabled = JNIEnv.GetMethodID (class_ref, "isMacroDisabled", "()Z");
                // The virtual branch reuses id_isMacroDisabled; the nonvirtual branch resolves the
                // method against ThresholdClass on each call.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isMacroDisabled);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isMacroDisabled", "()Z"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for isTablet overrides.
        /// </summary>
        static Delegate cb_isTablet;
#pragma warning restore 0169

        /// <summary>
        /// Handler for isTablet, named in the Register attribute so the runtime can find it when it
        /// wires up an override.
        /// </summary>
        static Delegate GetIsTabletHandler ()
        {
            if (cb_isTablet == null)
                cb_isTablet = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsTablet);
            return cb_isTablet;
        }

        static bool n_IsTablet (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Passes the managed IsTablet result of the overriding instance back to Java.
            return __this.IsTablet;
        }

        static IntPtr id_isTablet;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isTablet' and count(parameter)=0]"
        public virtual bool IsTablet {
            [Register ("isTablet", "()Z", "GetIsTabletHandler")]
            get {
                if (id_isTablet == IntPtr.Zero)
                    id_isTablet = JNIEnv.GetMethodID (class_ref, "isTablet", "()Z");
                // Same two-way choice of call helper as the other boolean members, keyed on
                // whether the runtime type is DeviceProfile itself.
                if (GetType () == ThresholdType)
                    return JNIEnv.CallBooleanMethod (Handle, id_isTablet);
                else
                    return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isTablet", "()Z"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for getMinExposureTargetBias, the only getter here with a float result.
        /// </summary>
        static Delegate cb_getMinExposureTargetBias;
#pragma warning restore 0169

        static Delegate GetGetMinExposureTargetBiasHandler ()
        {
            // The Func ends in float because a JNI float maps straight to a C# float with no
            // conversion.
            if (cb_getMinExposureTargetBias == null)
                cb_getMinExposureTargetBias = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMinExposureTargetBias);
            return cb_getMinExposureTargetBias;
        }

        static float n_GetMinExposureTargetBias (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns the override's float to Java unchanged.
            return __this.MinExposureTargetBias;
        }

        /// <summary>
        /// Method ID for getMinExposureTargetBias, descriptor "()F", filled on first virtual-branch
        /// read.
        /// </summary>
        static IntPtr id_getMinExposureTargetBias;

        public unsafe virtual float MinExposureTargetBias {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='getMinExposureTargetBias' and count(parameter)=0]"
            [Register ("getMinExposureTargetBias", "()F", "GetGetMinExposureTargetBiasHandler")]
            get {
                if (id_getMinExposureTargetBias == IntPtr.Zero)
                    id_getMinExposureTargetBias = JNIEnv.GetMethodID (class_ref, "getMinExposureTargetBias", "()F");
                // Uses the Float variants of the call helpers to match the F result type in "()F".
                if (GetType () == ThresholdType)
                    return JNIEnv.CallFloatMethod (Handle, id_getMinExposureTargetBias);
                else
                    return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinExposureTargetBias", "()F"));
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for adjustSettings, a void method taking one ScanSettings object.
        /// </summary>
        static Delegate cb_adjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_;
#pragma warning restore 0169

        static Delegate GetAdjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_Handler ()
        {
            // Action rather than Func because the Java method returns void. The third IntPtr is
            // the JNI reference to the ScanSettings argument.
            if (cb_adjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_ == null)
                cb_adjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AdjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_);
            return cb_adjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_;
        }

        static void n_AdjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the argument without taking ownership. The reference belongs to the Java
            // caller and JNI frees it when the native call returns, so deleting it here would be
            // wrong.
            global::DraveLix.Android.ScanSettings p0 = global::Java.Lang.Object.GetObject<global::DraveLix.Android.ScanSettings> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Runs the managed AdjustSettings, which may be a subclass override, with the wrapped
            // settings object.
            __this.AdjustSettings (p0);
        }

        static IntPtr id_adjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='adjustSettings' and count(parameter)=1 and parameter[1][@type='com.evsanix.barcodepicker.ScanSettings']]"
        [Register ("adjustSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;)V", "GetAdjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_Handler")]
        public unsafe virtual void AdjustSettings (global::DraveLix.Android.ScanSettings p0)
        {
            // Resolves adjustSettings by its full descriptor, so the ScanSettings type named in it
            // must match the Java parameter type exactly.
            if (id_adjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_ == IntPtr.Zero)
                id_adjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_ = JNIEnv.GetMethodID (class_ref, "adjustSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;)V");

            // The argument block is sized to the one parameter in the
            // "(Lcom/evsanix/barcodepicker/ScanSettings;)V" signature. It lives on the stack and
            // is only valid for the call below.
            JValue* __args = stackalloc JValue [1];
            // JValue(p0) stores the Java handle of the managed ScanSettings wrapper, which is what
            // the Java method receives.
            __args [0] = new JValue (p0);

            // Both branches pass the same one-slot argument block; only the choice of virtual or
            // nonvirtual call differs.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_adjustSettings_Lcom_evsanix_barcodepicker_ScanSettings_, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "adjustSettings", "(Lcom/evsanix/barcodepicker/ScanSettings;)V"), __args);
        }

        /// <summary>
        /// Method ID for the static factory create. The empty third Register argument below means
        /// there is no connector, so the factory cannot be overridden from managed code.
        /// </summary>
        static IntPtr id_create_Landroid_content_Context_Ljava_lang_String_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='create' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
        [Register ("create", "(Landroid/content/Context;Ljava/lang/String;)Lcom/evsanix/base/camera/profiles/DeviceProfile;", "")]
        public static unsafe global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile Create (global::Android.Content.Context p0, string p1)
        {
            // Static methods are resolved with GetStaticMethodID, and the descriptor includes the
            // DeviceProfile return type.
            if (id_create_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
                id_create_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "create", "(Landroid/content/Context;Ljava/lang/String;)Lcom/evsanix/base/camera/profiles/DeviceProfile;");
            // Copies p1 into a new Java string local reference. It has to be deleted afterwards,
            // which is why the rest of the method sits in try/finally.
            IntPtr native_p1 = JNIEnv.NewString (p1);
            try {
                // Two slots in the order of the descriptor
                // "(Landroid/content/Context;Ljava/lang/String;)": slot 0 holds the Context
                // handle, slot 1 the string just created.
                JValue* __args = stackalloc JValue [2];
                __args [0] = new JValue (p0);
                __args [1] = new JValue (native_p1);
                // CallStaticObjectMethod returns a local reference to the Java DeviceProfile.
                // GetObject with TransferLocalRef hands that reference to the returned wrapper, so
                // the caller does not release it separately.
                global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __ret = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (JNIEnv.CallStaticObjectMethod  (class_ref, id_create_Landroid_content_Context_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
                return __ret;
            } finally {
                // Runs whether the call succeeds or throws, so the temporary string reference
                // never outlives this method.
                JNIEnv.DeleteLocalRef (native_p1);
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for createDefaultResolutionStrategy, which returns an object rather than
        /// a primitive.
        /// </summary>
        static Delegate cb_createDefaultResolutionStrategy;
#pragma warning restore 0169

        static Delegate GetCreateDefaultResolutionStrategyHandler ()
        {
            if (cb_createDefaultResolutionStrategy == null)
                cb_createDefaultResolutionStrategy = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CreateDefaultResolutionStrategy);
            return cb_createDefaultResolutionStrategy;
        }

        /// <summary>
        /// Java-to-managed path for createDefaultResolutionStrategy overrides; the managed result
        /// must be turned back into a JNI reference.
        /// </summary>
        static IntPtr n_CreateDefaultResolutionStrategy (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // ToLocalJniHandle produces a local JNI reference for the SbResolutionStrategy the
            // override returned, and that reference is what Java receives.
            return JNIEnv.ToLocalJniHandle (__this.CreateDefaultResolutionStrategy ());
        }

        /// <summary>
        /// Method ID for createDefaultResolutionStrategy, resolved with the SbResolutionStrategy
        /// return type in its descriptor.
        /// </summary>
        static IntPtr id_createDefaultResolutionStrategy;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='createDefaultResolutionStrategy' and count(parameter)=0]"
        [Register ("createDefaultResolutionStrategy", "()Lcom/evsanix/base/camera/resolution/SbResolutionStrategy;", "GetCreateDefaultResolutionStrategyHandler")]
        public virtual global::Com.Evsanix.Base.Camera.Resolution.SbResolutionStrategy CreateDefaultResolutionStrategy ()
        {
            if (id_createDefaultResolutionStrategy == IntPtr.Zero)
                id_createDefaultResolutionStrategy = JNIEnv.GetMethodID (class_ref, "createDefaultResolutionStrategy", "()Lcom/evsanix/base/camera/resolution/SbResolutionStrategy;");
            // On either branch the returned local reference is adopted by the new managed wrapper
            // through TransferLocalRef.
            if (GetType () == ThresholdType)
                return global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Resolution.SbResolutionStrategy> (JNIEnv.CallObjectMethod  (Handle, id_createDefaultResolutionStrategy), JniHandleOwnership.TransferLocalRef);
            else
                return global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Resolution.SbResolutionStrategy> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "createDefaultResolutionStrategy", "()Lcom/evsanix/base/camera/resolution/SbResolutionStrategy;")), JniHandleOwnership.TransferLocalRef);
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for getFlashModeForTorch, which takes a Camera.Parameters and returns a
        /// string.
        /// </summary>
        static Delegate cb_getFlashModeForTorch_Landroid_hardware_Camera_Parameters_;
#pragma warning restore 0169

        /// <summary>
        /// The Func has two IntPtr inputs after the JNIEnv pointer (this, the Parameters reference)
        /// and returns the jstring handle.
        /// </summary>
        static Delegate GetGetFlashModeForTorch_Landroid_hardware_Camera_Parameters_Handler ()
        {
            if (cb_getFlashModeForTorch_Landroid_hardware_Camera_Parameters_ == null)
                cb_getFlashModeForTorch_Landroid_hardware_Camera_Parameters_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetFlashModeForTorch_Landroid_hardware_Camera_Parameters_);
            return cb_getFlashModeForTorch_Landroid_hardware_Camera_Parameters_;
        }

        /// <summary>
        /// Called from Java for an overriding subclass; it converts the argument in and the string
        /// result out.
        /// </summary>
        static IntPtr n_GetFlashModeForTorch_Landroid_hardware_Camera_Parameters_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the android.hardware.Camera$Parameters reference without taking ownership; the
            // $ in the descriptor marks a nested Java class.
            global::Android.Hardware.Camera.Parameters p0 = global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera.Parameters> (native_p0, JniHandleOwnership.DoNotTransfer);
            // Converts the override's string answer into a new Java string reference for the Java
            // caller.
            return JNIEnv.NewString (__this.GetFlashModeForTorch (p0));
        }

        /// <summary>
        /// Method ID for getFlashModeForTorch, keyed by the descriptor
        /// "(Landroid/hardware/Camera$Parameters;)Ljava/lang/String;".
        /// </summary>
        static IntPtr id_getFlashModeForTorch_Landroid_hardware_Camera_Parameters_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='getFlashModeForTorch' and count(parameter)=1 and parameter[1][@type='android.hardware.Camera.Parameters']]"
        [Register ("getFlashModeForTorch", "(Landroid/hardware/Camera$Parameters;)Ljava/lang/String;", "GetGetFlashModeForTorch_Landroid_hardware_Camera_Parameters_Handler")]
        public unsafe virtual string GetFlashModeForTorch (global::Android.Hardware.Camera.Parameters p0)
        {
            if (id_getFlashModeForTorch_Landroid_hardware_Camera_Parameters_ == IntPtr.Zero)
                id_getFlashModeForTorch_Landroid_hardware_Camera_Parameters_ = JNIEnv.GetMethodID (class_ref, "getFlashModeForTorch", "(Landroid/hardware/Camera$Parameters;)Ljava/lang/String;");

            // One slot, holding the Camera.Parameters handle.
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);

            // __ret gathers the string from whichever branch runs, so the method has a single
            // return.
            string __ret;
            // The jstring local reference from Java is released by GetString through
            // TransferLocalRef once its text has been copied.
            if (GetType () == ThresholdType)
                __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getFlashModeForTorch_Landroid_hardware_Camera_Parameters_, __args), JniHandleOwnership.TransferLocalRef);
            else
                __ret = JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFlashModeForTorch", "(Landroid/hardware/Camera$Parameters;)Ljava/lang/String;"), __args), JniHandleOwnership.TransferLocalRef);
            return __ret;
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for hasCamera, the one instance method here that takes a primitive
        /// argument.
        /// </summary>
        static Delegate cb_hasCamera_I;
#pragma warning restore 0169

        static Delegate GetHasCamera_IHandler ()
        {
            // In the Func, the int is p0 exactly as Java passed it and the bool is the result.
            if (cb_hasCamera_I == null)
                cb_hasCamera_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, bool>) n_HasCamera_I);
            return cb_hasCamera_I;
        }

        static bool n_HasCamera_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Passes the raw int straight to the managed HasCamera; no range check happens on this
            // side.
            return __this.HasCamera (p0);
        }

        /// <summary>
        /// Method ID for hasCamera, descriptor "(I)Z": one int in, boolean out.
        /// </summary>
        static IntPtr id_hasCamera_I;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='hasCamera' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("hasCamera", "(I)Z", "GetHasCamera_IHandler")]
        public unsafe virtual bool HasCamera (int p0)
        {
            if (id_hasCamera_I == IntPtr.Zero)
                id_hasCamera_I = JNIEnv.GetMethodID (class_ref, "hasCamera", "(I)Z");

            JValue* __args = stackalloc JValue [1];
            // The int is carried by value inside the JValue. No local reference is created, so
            // unlike the string-taking statics there is nothing to release.
            __args [0] = new JValue (p0);

            // The same argument block serves both the virtual and the nonvirtual call.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_hasCamera_I, __args);
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "hasCamera", "(I)Z"), __args);
        }

        /// <summary>
        /// Static predicate: there is no connector, and its ID comes from GetStaticMethodID on
        /// class_ref.
        /// </summary>
        static IntPtr id_isGalaxyJ3_Ljava_lang_String_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isGalaxyJ3' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("isGalaxyJ3", "(Ljava/lang/String;)Z", "")]
        public static unsafe bool IsGalaxyJ3 (string p0)
        {
            if (id_isGalaxyJ3_Ljava_lang_String_ == IntPtr.Zero)
                id_isGalaxyJ3_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "isGalaxyJ3", "(Ljava/lang/String;)Z");
            // p0 becomes a temporary Java string that the finally block deletes, so the reference
            // is released even if the Java call throws.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                // The boolean result is copied into __ret before the finally block runs, so
                // releasing the argument cannot affect it.
                bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isGalaxyJ3_Ljava_lang_String_, __args);
                return __ret;
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Another static string predicate with descriptor "(Ljava/lang/String;)Z", using the same
        /// marshal, call and release steps.
        /// </summary>
        static IntPtr id_isGalaxyNoteOne_Ljava_lang_String_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isGalaxyNoteOne' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("isGalaxyNoteOne", "(Ljava/lang/String;)Z", "")]
        public static unsafe bool IsGalaxyNoteOne (string p0)
        {
            if (id_isGalaxyNoteOne_Ljava_lang_String_ == IntPtr.Zero)
                id_isGalaxyNoteOne_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "isGalaxyNoteOne", "(Ljava/lang/String;)Z");
            // The temporary Java string is made before the try, so it is released only once it
            // exists.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isGalaxyNoteOne_Ljava_lang_String_, __args);
                return __ret;
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Cached static method ID for this predicate, filled on first call.
        /// </summary>
        static IntPtr id_isGalaxyS6Edge_Ljava_lang_String_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isGalaxyS6Edge' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("isGalaxyS6Edge", "(Ljava/lang/String;)Z", "")]
        public static unsafe bool IsGalaxyS6Edge (string p0)
        {
            if (id_isGalaxyS6Edge_Ljava_lang_String_ == IntPtr.Zero)
                id_isGalaxyS6Edge_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "isGalaxyS6Edge", "(Ljava/lang/String;)Z");
            // Same conversion of p0 into a local Java string, released in the finally below.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isGalaxyS6Edge_Ljava_lang_String_, __args);
                return __ret;
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Static method ID for this predicate; zero until the first call.
        /// </summary>
        static IntPtr id_isGalaxyS7_Ljava_lang_String_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isGalaxyS7' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("isGalaxyS7", "(Ljava/lang/String;)Z", "")]
        public static unsafe bool IsGalaxyS7 (string p0)
        {
            if (id_isGalaxyS7_Ljava_lang_String_ == IntPtr.Zero)
                id_isGalaxyS7_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "isGalaxyS7", "(Ljava/lang/String;)Z");
            // Local reference for the argument, paired with DeleteLocalRef in the finally.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isGalaxyS7_Ljava_lang_String_, __args);
                return __ret;
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Static method ID for this predicate, following the same lazy lookup.
        /// </summary>
        static IntPtr id_isGalaxyS7Active_Ljava_lang_String_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isGalaxyS7Active' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("isGalaxyS7Active", "(Ljava/lang/String;)Z", "")]
        public static unsafe bool IsGalaxyS7Active (string p0)
        {
            if (id_isGalaxyS7Active_Ljava_lang_String_ == IntPtr.Zero)
                id_isGalaxyS7Active_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "isGalaxyS7Active", "(Ljava/lang/String;)Z");
            // Argument conversion, same pattern as the other string predicates.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isGalaxyS7Active_Ljava_lang_String_, __args);
                return __ret;
            } finally {
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

        /// <summary>
        /// Static method ID for the last of the string predicates.
        /// </summary>
        static IntPtr id_isGalaxyS8_Ljava_lang_String_;

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='isGalaxyS8' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [Register ("isGalaxyS8", "(Ljava/lang/String;)Z", "")]
        public static unsafe bool IsGalaxyS8 (string p0)
        {
            if (id_isGalaxyS8_Ljava_lang_String_ == IntPtr.Zero)
                id_isGalaxyS8_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "isGalaxyS8", "(Ljava/lang/String;)Z");
            IntPtr native_p0 = JNIEnv.NewString (p0);
            try {
                JValue* __args = stackalloc JValue [1];
                __args [0] = new JValue (native_p0);
                bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isGalaxyS8_Ljava_lang_String_, __args);
                return __ret;
            } finally {
                // Releases the temporary string whether or not the Java call succeeded.
                JNIEnv.DeleteLocalRef (native_p0);
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for requiresCameraRestartOnTorchSwitch, exposed as a method rather than
        /// a property but wired the same way.
        /// </summary>
        static Delegate cb_requiresCameraRestartOnTorchSwitch;
#pragma warning restore 0169

        /// <summary>
        /// Handler named in the Register attribute below so a managed override can be registered
        /// for Java callers.
        /// </summary>
        static Delegate GetRequiresCameraRestartOnTorchSwitchHandler ()
        {
            if (cb_requiresCameraRestartOnTorchSwitch == null)
                cb_requiresCameraRestartOnTorchSwitch = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_RequiresCameraRestartOnTorchSwitch);
            return cb_requiresCameraRestartOnTorchSwitch;
        }

        static bool n_RequiresCameraRestartOnTorchSwitch (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Java calls on an overriding subclass land here and run the managed method.
            return __this.RequiresCameraRestartOnTorchSwitch ();
        }

        static IntPtr id_requiresCameraRestartOnTorchSwitch;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='requiresCameraRestartOnTorchSwitch' and count(parameter)=0]"
        [Register ("requiresCameraRestartOnTorchSwitch", "()Z", "GetRequiresCameraRestartOnTorchSwitchHandler")]
        public virtual bool RequiresCameraRestartOnTorchSwitch ()
        {
            // Method ID for the no-argument boolean "()Z" descriptor, cached on first
            // virtual-branch call.
            if (id_requiresCameraRestartOnTorchSwitch == IntPtr.Zero)
                id_requiresCameraRestartOnTorchSwitch = JNIEnv.GetMethodID (class_ref, "requiresCameraRestartOnTorchSwitch", "()Z");
            // Same dispatch choice as the boolean properties: virtual call for DeviceProfile
            // itself, nonvirtual call pinned to ThresholdClass for subclasses.
            if (GetType () == ThresholdType)
                return JNIEnv.CallBooleanMethod (Handle, id_requiresCameraRestartOnTorchSwitch);
            else
                return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "requiresCameraRestartOnTorchSwitch", "()Z"));
        }

        /// <summary>
        /// Static method ID for setExposureTargetBias, taking a Camera.Parameters and a float.
        /// </summary>
        static IntPtr id_setExposureTargetBias_Landroid_hardware_Camera_Parameters_F;
        /// <summary>
        /// The empty third Register argument means this static has no managed override hook.
        /// </summary>
        [Register ("setExposureTargetBias", "(Landroid/hardware/Camera$Parameters;F)V", "")]
        public static unsafe void SetExposureTargetBias (global::Android.Hardware.Camera.Parameters p0, float p1)
        {
            if (id_setExposureTargetBias_Landroid_hardware_Camera_Parameters_F == IntPtr.Zero)
                id_setExposureTargetBias_Landroid_hardware_Camera_Parameters_F = JNIEnv.GetStaticMethodID (class_ref, "setExposureTargetBias", "(Landroid/hardware/Camera$Parameters;F)V");

            // Two slots in descriptor order: slot 0 the Parameters handle, slot 1 the float p1.
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            // Static void call against class_ref; nothing is read back.
            JNIEnv.CallStaticVoidMethod  (class_ref, id_setExposureTargetBias_Landroid_hardware_Camera_Parameters_F, __args);
        }

        /// <summary>
        /// Method ID for setHighestAvailablePreviewFrameRate, a protected static helper.
        /// </summary>
        static IntPtr id_setHighestAvailablePreviewFrameRate_Landroid_hardware_Camera_Parameters_IZ;
        /// <summary>
        /// Protected and static, so it can be called only from DeviceProfile and its subclasses,
        /// for example inside a SetupCameraParameters implementation.
        /// </summary>
        [Register ("setHighestAvailablePreviewFrameRate", "(Landroid/hardware/Camera$Parameters;IZ)V", "")]
        protected static unsafe void SetHighestAvailablePreviewFrameRate (global::Android.Hardware.Camera.Parameters p0, int p1, bool p2)
        {
            if (id_setHighestAvailablePreviewFrameRate_Landroid_hardware_Camera_Parameters_IZ == IntPtr.Zero)
                id_setHighestAvailablePreviewFrameRate_Landroid_hardware_Camera_Parameters_IZ = JNIEnv.GetStaticMethodID (class_ref, "setHighestAvailablePreviewFrameRate", "(Landroid/hardware/Camera$Parameters;IZ)V");

            // Three slots matching "(Landroid/hardware/Camera$Parameters;IZ)V": slot 0 the
            // Parameters handle, slot 1 the int p1, slot 2 the boolean p2. Reordering them would
            // pass values to the wrong Java parameters.
            JValue* __args = stackalloc JValue [3];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            __args [2] = new JValue (p2);
            // Invokes the static on class_ref with the three-slot block.
            JNIEnv.CallStaticVoidMethod  (class_ref, id_setHighestAvailablePreviewFrameRate_Landroid_hardware_Camera_Parameters_IZ, __args);
        }

        /// <summary>
        /// Method ID for setPreviewFrameRateWithBiggestSpread, another protected static helper for
        /// subclasses.
        /// </summary>
        static IntPtr id_setPreviewFrameRateWithBiggestSpread_Landroid_hardware_Camera_Parameters_I;
        [Register ("setPreviewFrameRateWithBiggestSpread", "(Landroid/hardware/Camera$Parameters;I)V", "")]
        protected static unsafe void SetPreviewFrameRateWithBiggestSpread (global::Android.Hardware.Camera.Parameters p0, int p1)
        {
            if (id_setPreviewFrameRateWithBiggestSpread_Landroid_hardware_Camera_Parameters_I == IntPtr.Zero)
                id_setPreviewFrameRateWithBiggestSpread_Landroid_hardware_Camera_Parameters_I = JNIEnv.GetStaticMethodID (class_ref, "setPreviewFrameRateWithBiggestSpread", "(Landroid/hardware/Camera$Parameters;I)V");

            // The descriptor "(Landroid/hardware/Camera$Parameters;I)V" gives two slots: slot 0
            // the parameters object, slot 1 the int p1.
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            JNIEnv.CallStaticVoidMethod  (class_ref, id_setPreviewFrameRateWithBiggestSpread_Landroid_hardware_Camera_Parameters_I, __args);
        }

#pragma warning disable 0169
        /// <summary>
        /// Connector cache for setupCameraParameters. The managed method is abstract, so every
        /// concrete subclass supplies the body this delegate leads to.
        /// </summary>
        static Delegate cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
#pragma warning restore 0169

        static Delegate GetSetupCameraParameters_Landroid_hardware_Camera_Parameters_FHandler ()
        {
            // Action because the Java method returns void; the inputs are the Parameters reference
            // and the float, in that order.
            if (cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F == null)
                cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_SetupCameraParameters_Landroid_hardware_Camera_Parameters_F);
            return cb_setupCameraParameters_Landroid_hardware_Camera_Parameters_F;
        }

        /// <summary>
        /// Called from Java's setupCameraParameters on a managed subclass. It wraps the Parameters
        /// argument without taking ownership and then calls the subclass's implementation. No
        /// method ID field exists for it, because the abstract managed member has no body that
        /// calls into Java.
        /// </summary>
        static void n_SetupCameraParameters_Landroid_hardware_Camera_Parameters_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1)
        {
            global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile __this = global::Java.Lang.Object.GetObject<global::Com.Evsanix.Base.Camera.Profiles.DeviceProfile> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Android.Hardware.Camera.Parameters p0 = global::Java.Lang.Object.GetObject<global::Android.Hardware.Camera.Parameters> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.SetupCameraParameters (p0, p1);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='setupCameraParameters' and count(parameter)=2 and parameter[1][@type='android.hardware.Camera.Parameters'] and parameter[2][@type='float']]"
        [Register ("setupCameraParameters", "(Landroid/hardware/Camera$Parameters;F)V", "GetSetupCameraParameters_Landroid_hardware_Camera_Parameters_FHandler")]
        public abstract void SetupCameraParameters (global::Android.Hardware.Camera.Parameters p0, float p1);

        /// <summary>
        /// Static method ID for shouldUseCamera2APIByDefault, which takes no arguments.
        /// </summary>
        static IntPtr id_shouldUseCamera2APIByDefault;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='shouldUseCamera2APIByDefault' and count(parameter)=0]"
        [Register ("shouldUseCamera2APIByDefault", "()Z", "")]
        public static bool ShouldUseCamera2APIByDefault ()
        {
            if (id_shouldUseCamera2APIByDefault == IntPtr.Zero)
                id_shouldUseCamera2APIByDefault = JNIEnv.GetStaticMethodID (class_ref, "shouldUseCamera2APIByDefault", "()Z");
            // With no arguments, the overload without a JValue block is used.
            return JNIEnv.CallStaticBooleanMethod  (class_ref, id_shouldUseCamera2APIByDefault);
        }

        /// <summary>
        /// Method ID for shouldUseTextureView, a non-virtual C# instance method.
        /// </summary>
        static IntPtr id_shouldUseTextureView;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile']/method[@name='shouldUseTextureView' and count(parameter)=0]"
        [Register ("shouldUseTextureView", "()Z", "")]
        public bool ShouldUseTextureView ()
        {
            // The ID is cached, but this method has no GetType() test and no connector, unlike the
            // virtual members.
            if (id_shouldUseTextureView == IntPtr.Zero)
                id_shouldUseTextureView = JNIEnv.GetMethodID (class_ref, "shouldUseTextureView", "()Z");
            // CallBooleanMethod dispatches virtually on the Java side, so a Java override of
            // shouldUseTextureView still runs; managed subclasses cannot override it because the
            // C# method is not virtual.
            return JNIEnv.CallBooleanMethod (Handle, id_shouldUseTextureView);
        }

        // Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile.Settings']"
        [global::Android.Runtime.Register ("com/evsanix/base/camera/profiles/DeviceProfile$Settings", DoNotGenerateAcw=true)]
        public class Settings : global::Java.Lang.Object {

            /// <summary>
            /// Class handle cache for DeviceProfile$Settings, separate from the outer class's field
            /// of the same name.
            /// </summary>
            internal static IntPtr java_class_handle;
            internal static IntPtr class_ref {
                get {
                    // The $ in the JNI name marks Settings as a class nested in DeviceProfile.
                    return JNIEnv.FindClass ("com/evsanix/base/camera/profiles/DeviceProfile$Settings", ref java_class_handle);
                }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            /// <summary>
            /// Compared with GetType() in the constructor below to decide which Java class to
            /// instantiate.
            /// </summary>
            protected override global::System.Type ThresholdType {
                get { return typeof (DeviceProfile.Settings); }
            }

            /// <summary>
            /// Wraps an existing Java Settings object; transfer decides whether the wrapper owns
            /// the reference it is given.
            /// </summary>
            protected Settings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            /// <summary>
            /// Constructor ID for "&lt;init&gt;" with "()V", cached on the first construction of a
            /// plain Settings.
            /// </summary>
            static IntPtr id_ctor;
            // Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.base.camera.profiles']/class[@name='DeviceProfile.Settings']/constructor[@name='DeviceProfile.Settings' and count(parameter)=0]"
            [Register (".ctor", "()V", "")]
            public unsafe Settings () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // A non-zero Handle means a Java object already backs this instance, so creating
                // another would leave two Java objects for one wrapper.
                if (Handle != IntPtr.Zero)
                    return;

                // For a managed subclass, the Java object has to be an instance of that subclass's
                // own Java peer type, so creation starts from GetType() and not from
                // DeviceProfile$Settings.
                if (GetType () != typeof (Settings)) {
                    // StartCreateInstance yields a new local reference, and TransferLocalRef lets
                    // SetHandle take ownership of it.
                    SetHandle (
                            JNIEnv.StartCreateInstance (GetType (), "()V"),
                            JniHandleOwnership.TransferLocalRef);
                    // Finishes construction by running the "()V" constructor on the object just
                    // created, then returns so the plain-Settings path below is skipped.
                    JNIEnv.FinishCreateInstance (Handle, "()V");
                    return;
                }
                // Only a plain Settings reaches this point, so the cached constructor ID is looked
                // up on class_ref.
                if (id_ctor == IntPtr.Zero)
                    id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                SetHandle (
                        JNIEnv.StartCreateInstance (class_ref, id_ctor),
                        JniHandleOwnership.TransferLocalRef);
                // Runs the cached constructor on the new handle, completing creation of the Java
                // object this wrapper now owns.
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
            }

        }
    }
}
