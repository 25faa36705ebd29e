/*
 * Wraps a Java class of recognition settings for a single symbology so managed code can read and
 * change it through JNI. Static checksum values are read lazily from Java static int fields.
 * Instance members forward to same-named Java methods, and each caches its JNI method ID on first
 * use. Every instance member has a static connector and an n_ callback, so Java can call back into
 * managed overrides. Extension switches are keyed by string, and the string constants below are
 * the known keys.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition {
	/// <summary>
	/// The Register attribute binds this managed type to the Java class path. DoNotGenerateAcw
	/// stops a Java callable wrapper from being generated for this type itself.
	/// </summary>
	[global::Android.Runtime.Register ("com/evsanix/recognition/SymbologySettings", DoNotGenerateAcw=true)]
	public class SymbologySettings : NativeHandle {
		/// <summary>
		/// Holds the JNI field ID. IntPtr.Zero means it has not been looked up yet. After the first
		/// successful lookup the getter reuses it, and every checksum field below follows the same
		/// pattern.
		/// </summary>
		static IntPtr CHECKSUM_MOD_10_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_MOD_10")]
		public static int ChecksumMod10 {
			get {
				if (CHECKSUM_MOD_10_jfieldId == IntPtr.Zero)
					CHECKSUM_MOD_10_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_MOD_10", "I");
				// Only the field ID is cached. The int itself is read from Java on every access,
				// so callers get the Java-side value as it is at that moment.
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_MOD_10_jfieldId);
			}
		}

		static IntPtr CHECKSUM_MOD_1010_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_MOD_1010")]
		public static int ChecksumMod1010 {
			get {
				if (CHECKSUM_MOD_1010_jfieldId == IntPtr.Zero)
					CHECKSUM_MOD_1010_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_MOD_1010", "I");
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_MOD_1010_jfieldId);
			}
		}

		static IntPtr CHECKSUM_MOD_103_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_MOD_103")]
		public static int ChecksumMod103 {
			get {
				if (CHECKSUM_MOD_103_jfieldId == IntPtr.Zero)
					CHECKSUM_MOD_103_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_MOD_103", "I");
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_MOD_103_jfieldId);
			}
		}

		static IntPtr CHECKSUM_MOD_11_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_MOD_11")]
		public static int ChecksumMod11 {
			get {
				if (CHECKSUM_MOD_11_jfieldId == IntPtr.Zero)
					CHECKSUM_MOD_11_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_MOD_11", "I");
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_MOD_11_jfieldId);
			}
		}

		static IntPtr CHECKSUM_MOD_1110_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_MOD_1110")]
		public static int ChecksumMod1110 {
			get {
				if (CHECKSUM_MOD_1110_jfieldId == IntPtr.Zero)
					CHECKSUM_MOD_1110_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_MOD_1110", "I");
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_MOD_1110_jfieldId);
			}
		}

		static IntPtr CHECKSUM_MOD_16_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_MOD_16")]
		public static int ChecksumMod16 {
			get {
				if (CHECKSUM_MOD_16_jfieldId == IntPtr.Zero)
					CHECKSUM_MOD_16_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_MOD_16", "I");
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_MOD_16_jfieldId);
			}
		}

		static IntPtr CHECKSUM_MOD_43_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_MOD_43")]
		public static int ChecksumMod43 {
			get {
				if (CHECKSUM_MOD_43_jfieldId == IntPtr.Zero)
					CHECKSUM_MOD_43_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_MOD_43", "I");
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_MOD_43_jfieldId);
			}
		}

		static IntPtr CHECKSUM_MOD_47_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_MOD_47")]
		public static int ChecksumMod47 {
			get {
				if (CHECKSUM_MOD_47_jfieldId == IntPtr.Zero)
					CHECKSUM_MOD_47_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_MOD_47", "I");
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_MOD_47_jfieldId);
			}
		}

		/// <summary>
		/// The Java field is read with the "I" signature, so all checksum values here are plain
		/// ints. They are values for the Checksums property.
		/// </summary>
		static IntPtr CHECKSUM_NONE_jfieldId;
		[global::Android.Runtime.Register ("CHECKSUM_NONE")]
		public static int ChecksumNone {
			get {
				if (CHECKSUM_NONE_jfieldId == IntPtr.Zero)
					CHECKSUM_NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CHECKSUM_NONE", "I");
				return JNIEnv.GetStaticIntField (class_ref, CHECKSUM_NONE_jfieldId);
			}
		}

		/// <summary>
		/// These are compile-time constants, so their text is copied into calling assemblies. They
		/// are the keys passed to IsExtensionEnabled and SetExtensionEnabled.
		/// </summary>
		[global::Android.Runtime.Register ("EXTENSION_FULL_ASCII")]
		public const string ExtensionFullAscii = (string) "full_ascii";
		[global::Android.Runtime.Register ("EXTENSION_REMOVE_LEADING_ZERO")]
		public const string ExtensionRemoveLeadingZero = (string) "remove_leading_zero";
		/// <summary>
		/// Marked obsolete, so any use of ExtensionTiny raises a compiler warning. Its value is
		/// still an ordinary key string.
		/// </summary>
		[global::Android.Runtime.Register ("EXTENSION_TINY")]
		[System.Obsolete ("deprecated")]
		public const string ExtensionTiny = (string) "tiny";
		/// <summary>
		/// Receives the Java class reference through the ref argument of FindClass in class_ref.
		/// Every static field and method lookup in this class goes through it.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// Passing java_class_handle by ref lets FindClass store the class reference and
				// reuse it on later calls, so the class is not searched for on every member
				// access.
				return JNIEnv.FindClass ("com/evsanix/recognition/SymbologySettings", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where this binding sits in the hierarchy. Each
		/// instance member compares GetType() with ThresholdType to choose between a virtual and a
		/// nonvirtual Java call.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (SymbologySettings); }
		}
	/// <summary>
	/// This is the only constructor, and it is protected. Instances wrap an existing Java object
	/// reference, and transfer says how ownership of that reference is handled.
	/// </summary>
	protected SymbologySettings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>
	/// Caches the delegate handed to the runtime, so the n_GetChecksums wrapper is created once.
	/// </summary>
	static Delegate cb_getChecksums;
#pragma warning disable 0169
	/// <summary>
	/// This connector is named in the Register attribute on the Checksums getter. It is reached by
	/// name rather than by a direct call, which is why the unused-member warning is suppressed
	/// around it.
	/// </summary>
	static Delegate GetGetChecksumsHandler ()
	{
		if (cb_getChecksums == null)
			cb_getChecksums = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetChecksums);
		return cb_getChecksums;
	}

	/// <summary>
	/// Called from Java when it invokes getChecksums on an object that has a managed peer.
	/// DoNotTransfer leaves the incoming reference owned by the JNI call frame. The managed
	/// Checksums property then runs, including any override.
	/// </summary>
	static int n_GetChecksums (IntPtr jnienv, IntPtr native__this)
	{
		return global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Checksums;
	}
#pragma warning restore 0169

	static Delegate cb_setChecksums_I;
#pragma warning disable 0169
	static Delegate GetSetChecksums_IHandler ()
	{
		if (cb_setChecksums_I == null)
			cb_setChecksums_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetChecksums_I);
		return cb_setChecksums_I;
	}

	static void n_SetChecksums_I (IntPtr jnienv, IntPtr native__this, int p0)
	{
		// The int arrives unchanged from Java and is assigned through the managed setter, so a
		// subclass override of the setter sees it.
		global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Checksums = p0;
	}
#pragma warning restore 0169

	static IntPtr id_getChecksums;
	static IntPtr id_setChecksums_I;
	/// <summary>
	/// Exposes the Java getChecksums and setChecksums pair as one property. Its value is an int,
	/// such as one of the CHECKSUM_ statics above.
	/// </summary>
	public unsafe virtual int Checksums {
		[global::Android.Runtime.Register ("getChecksums", "()I", "GetGetChecksumsHandler")]
		get {
			if (id_getChecksums == IntPtr.Zero)
				id_getChecksums = JNIEnv.GetMethodID (class_ref, "getChecksums", "()I");
			// Example: a managed subclass overrides Checksums and calls base. A virtual JNI call
			// would dispatch back into that override and recurse. So for subclasses the nonvirtual
			// call forces the Java implementation of this class.
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_getChecksums);
			else
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getChecksums", "()I"));
		}
		[global::Android.Runtime.Register ("setChecksums", "(I)V", "GetSetChecksums_IHandler")]
		set {
			if (id_setChecksums_I == IntPtr.Zero)
				id_setChecksums_I = JNIEnv.GetMethodID (class_ref, "setChecksums", "(I)V");
			// One JValue slot is needed, because the "(I)V" signature has one int parameter. The
			// slot lives on the stack only for this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (value);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setChecksums_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setChecksums", "(I)V"), __args);
		}
	}

	static Delegate cb_isColorInvertedEnabled;
#pragma warning disable 0169
	static Delegate GetIsColorInvertedEnabledHandler ()
	{
		if (cb_isColorInvertedEnabled == null)
			cb_isColorInvertedEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsColorInvertedEnabled);
		return cb_isColorInvertedEnabled;
	}

	/// <summary>
	/// Java's isColorInvertedEnabled is forwarded to the managed ColorInvertedEnabled getter, and
	/// the bool goes back as the JNI boolean result.
	/// </summary>
	static bool n_IsColorInvertedEnabled (IntPtr jnienv, IntPtr native__this)
	{
		return global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ColorInvertedEnabled;
	}
#pragma warning restore 0169

	static Delegate cb_setColorInvertedEnabled_Z;
#pragma warning disable 0169
	static Delegate GetSetColorInvertedEnabled_ZHandler ()
	{
		if (cb_setColorInvertedEnabled_Z == null)
			cb_setColorInvertedEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetColorInvertedEnabled_Z);
		return cb_setColorInvertedEnabled_Z;
	}

	static void n_SetColorInvertedEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
	{
		global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ColorInvertedEnabled = p0;
	}
#pragma warning restore 0169

	static IntPtr id_isColorInvertedEnabled;
	static IntPtr id_setColorInvertedEnabled_Z;
	/// <summary>
	/// Wraps isColorInvertedEnabled and setColorInvertedEnabled. "Z" is the JNI boolean type, so
	/// the getter uses CallBooleanMethod.
	/// </summary>
	public unsafe virtual bool ColorInvertedEnabled {
		[global::Android.Runtime.Register ("isColorInvertedEnabled", "()Z", "GetIsColorInvertedEnabledHandler")]
		get {
			if (id_isColorInvertedEnabled == IntPtr.Zero)
				id_isColorInvertedEnabled = JNIEnv.GetMethodID (class_ref, "isColorInvertedEnabled", "()Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_isColorInvertedEnabled);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isColorInvertedEnabled", "()Z"));
		}
		[global::Android.Runtime.Register ("setColorInvertedEnabled", "(Z)V", "GetSetColorInvertedEnabled_ZHandler")]
		set {
			if (id_setColorInvertedEnabled_Z == IntPtr.Zero)
				id_setColorInvertedEnabled_Z = JNIEnv.GetMethodID (class_ref, "setColorInvertedEnabled", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			// JValue carries the bool as the single "Z" argument of setColorInvertedEnabled.
			__args [0] = new JValue (value);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setColorInvertedEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setColorInvertedEnabled", "(Z)V"), __args);
		}
	}

	static Delegate cb_isEnabled;
#pragma warning disable 0169
	static Delegate GetIsEnabledHandler ()
	{
		if (cb_isEnabled == null)
			cb_isEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsEnabled);
		return cb_isEnabled;
	}

	static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
	{
		return global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Enabled;
	}
#pragma warning restore 0169

	static Delegate cb_setEnabled_Z;
#pragma warning disable 0169
	static Delegate GetSetEnabled_ZHandler ()
	{
		if (cb_setEnabled_Z == null)
			cb_setEnabled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetEnabled_Z);
		return cb_setEnabled_Z;
	}

	static void n_SetEnabled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
	{
		global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Enabled = p0;
	}
#pragma warning restore 0169

	static IntPtr id_isEnabled;
	static IntPtr id_setEnabled_Z;
	/// <summary>
	/// Wraps isEnabled and setEnabled with the same cached-ID and threshold dispatch as the other
	/// properties.
	/// </summary>
	public unsafe virtual bool Enabled {
		[global::Android.Runtime.Register ("isEnabled", "()Z", "GetIsEnabledHandler")]
		get {
			if (id_isEnabled == IntPtr.Zero)
				id_isEnabled = JNIEnv.GetMethodID (class_ref, "isEnabled", "()Z");
			if (GetType () == ThresholdType)
				return JNIEnv.CallBooleanMethod (Handle, id_isEnabled);
			else
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isEnabled", "()Z"));
		}
		[global::Android.Runtime.Register ("setEnabled", "(Z)V", "GetSetEnabled_ZHandler")]
		set {
			if (id_setEnabled_Z == IntPtr.Zero)
				id_setEnabled_Z = JNIEnv.GetMethodID (class_ref, "setEnabled", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (value);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setEnabled_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setEnabled", "(Z)V"), __args);
		}
	}

	static Delegate cb_getSymbology;
#pragma warning disable 0169
	static Delegate GetGetSymbologyHandler ()
	{
		if (cb_getSymbology == null)
			cb_getSymbology = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSymbology);
		return cb_getSymbology;
	}

	static int n_GetSymbology (IntPtr jnienv, IntPtr native__this)
	{
		return global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Symbology;
	}
#pragma warning restore 0169

	static IntPtr id_getSymbology;
	/// <summary>
	/// Read-only: Java exposes only getSymbology, so there is no setter. No unsafe block is needed
	/// because no argument buffer is built.
	/// </summary>
	public virtual int Symbology {
		[global::Android.Runtime.Register ("getSymbology", "()I", "GetGetSymbologyHandler")]
		get {
			if (id_getSymbology == IntPtr.Zero)
				id_getSymbology = JNIEnv.GetMethodID (class_ref, "getSymbology", "()I");
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod (Handle, id_getSymbology);
			else
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSymbology", "()I"));
		}
	}

	static Delegate cb_getActiveSymbolCounts;
#pragma warning disable 0169
	static Delegate GetGetActiveSymbolCountsHandler ()
	{
		if (cb_getActiveSymbolCounts == null)
			cb_getActiveSymbolCounts = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetActiveSymbolCounts);
		return cb_getActiveSymbolCounts;
	}

	static IntPtr n_GetActiveSymbolCounts (IntPtr jnienv, IntPtr native__this)
	{
		// Takes the managed short[] returned by GetActiveSymbolCounts and builds a new Java short
		// array to return to the Java caller.
		return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetActiveSymbolCounts ());
	}
#pragma warning restore 0169

	static IntPtr id_getActiveSymbolCounts;
	[global::Android.Runtime.Register ("getActiveSymbolCounts", "()[S", "GetGetActiveSymbolCountsHandler")]
	public virtual short[] GetActiveSymbolCounts ()
	{
		if (id_getActiveSymbolCounts == IntPtr.Zero)
			id_getActiveSymbolCounts = JNIEnv.GetMethodID (class_ref, "getActiveSymbolCounts", "()[S");
		if (GetType () == ThresholdType)
			return (short[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_getActiveSymbolCounts), JniHandleOwnership.TransferLocalRef, typeof (short));
		else
			return (short[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getActiveSymbolCounts", "()[S")), JniHandleOwnership.TransferLocalRef, typeof (short));
	}

	static Delegate cb_getEnabledExtensions;
#pragma warning disable 0169
	static Delegate GetGetEnabledExtensionsHandler ()
	{
		if (cb_getEnabledExtensions == null)
			cb_getEnabledExtensions = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEnabledExtensions);
		return cb_getEnabledExtensions;
	}

	static IntPtr n_GetEnabledExtensions (IntPtr jnienv, IntPtr native__this)
	{
		// The managed string[] is turned into a Java String array for the caller. An override can
		// therefore change what Java sees as enabled.
		return JNIEnv.NewArray (global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GetEnabledExtensions ());
	}
#pragma warning restore 0169

	static IntPtr id_getEnabledExtensions;
	[global::Android.Runtime.Register ("getEnabledExtensions", "()[Ljava/lang/String;", "GetGetEnabledExtensionsHandler")]
	public virtual string[] GetEnabledExtensions ()
	{
		if (id_getEnabledExtensions == IntPtr.Zero)
			id_getEnabledExtensions = JNIEnv.GetMethodID (class_ref, "getEnabledExtensions", "()[Ljava/lang/String;");
		if (GetType () == ThresholdType)
			return (string[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_getEnabledExtensions), JniHandleOwnership.TransferLocalRef, typeof (string));
		else
			return (string[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getEnabledExtensions", "()[Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef, typeof (string));
	}

	static Delegate cb_isExtensionEnabled_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetIsExtensionEnabled_Ljava_lang_String_Handler ()
	{
		if (cb_isExtensionEnabled_Ljava_lang_String_ == null)
			cb_isExtensionEnabled_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_IsExtensionEnabled_Ljava_lang_String_);
		return cb_isExtensionEnabled_Ljava_lang_String_;
	}

	static bool n_IsExtensionEnabled_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		// Gets the managed peer first, then turns the Java string into a managed string.
		// DoNotTransfer keeps the caller's reference alive.
		DraveLix.Android.Recognition.SymbologySettings __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
		return __this.IsExtensionEnabled (p0);
	}
#pragma warning restore 0169

	static IntPtr id_isExtensionEnabled_Ljava_lang_String_;
	[global::Android.Runtime.Register ("isExtensionEnabled", "(Ljava/lang/String;)Z", "GetIsExtensionEnabled_Ljava_lang_String_Handler")]
	public virtual unsafe bool IsExtensionEnabled (string p0)
	{
		if (id_isExtensionEnabled_Ljava_lang_String_ == IntPtr.Zero)
			id_isExtensionEnabled_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "isExtensionEnabled", "(Ljava/lang/String;)Z");
		// Creates a JNI local reference for the key. The finally block deletes it even when the
		// Java call throws, so a long run of calls does not pile up local references.
		IntPtr native_p0 = JNIEnv.NewString (p0);
		try {
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			bool __ret;
			if (GetType () == ThresholdType)
				__ret = JNIEnv.CallBooleanMethod (Handle, id_isExtensionEnabled_Ljava_lang_String_, __args);
			else
				__ret = JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isExtensionEnabled", "(Ljava/lang/String;)Z"), __args);
			return __ret;
		} finally {
			JNIEnv.DeleteLocalRef (native_p0);
		}
	}
	/// <summary>
	/// Connector state for Release. The managed Release overrides a base member and forwards the
	/// long to Java's release(J)V.
	/// </summary>
	static Delegate cb_release_J;
#pragma warning disable 0169
	static Delegate GetRelease_JHandler ()
	{
		if (cb_release_J == null)
			cb_release_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_Release_J);
		return cb_release_J;
	}

	/// <summary>
	/// Java's release call is routed to the managed Release, so a subclass override runs with the
	/// same long value.
	/// </summary>
	static void n_Release_J (IntPtr jnienv, IntPtr native__this, long p0)
	{
		global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Release (p0);
	}
#pragma warning restore 0169

	static IntPtr id_release_J;
	[global::Android.Runtime.Register ("release", "(J)V", "GetRelease_JHandler")]
	protected unsafe override void Release (long p0)
	{
		if (id_release_J == IntPtr.Zero)
			id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");
		JValue* __args = stackalloc JValue [1];
		// The long fills the single "J" slot of the release signature unchanged.
		__args [0] = new JValue (p0);
		if (GetType () == ThresholdType)
			JNIEnv.CallVoidMethod (Handle, id_release_J, __args);
		else
			JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "release", "(J)V"), __args);
	}

	static Delegate cb_setActiveSymbolCounts_arrayS;
#pragma warning disable 0169
	static Delegate GetSetActiveSymbolCounts_arraySHandler ()
	{
		if (cb_setActiveSymbolCounts_arrayS == null)
			cb_setActiveSymbolCounts_arrayS = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetActiveSymbolCounts_arrayS);
		return cb_setActiveSymbolCounts_arrayS;
	}

	static void n_SetActiveSymbolCounts_arrayS (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		DraveLix.Android.Recognition.SymbologySettings __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// Copies the Java array into a new managed short[] before calling SetActiveSymbolCounts,
		// which may override this method.
		short[] p0 = (short[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (short));
		__this.SetActiveSymbolCounts (p0);
		// After the managed call, any elements it changed are written back into the Java array, so
		// the Java caller sees the same contents. A null array is skipped.
		if (p0 != null)
			JNIEnv.CopyArray (p0, native_p0);
	}
#pragma warning restore 0169

	static IntPtr id_setActiveSymbolCounts_arrayS;
	[global::Android.Runtime.Register ("setActiveSymbolCounts", "([S)V", "GetSetActiveSymbolCounts_arraySHandler")]
	public virtual unsafe void SetActiveSymbolCounts (short[] p0)
	{
		if (id_setActiveSymbolCounts_arrayS == IntPtr.Zero)
			id_setActiveSymbolCounts_arrayS = JNIEnv.GetMethodID (class_ref, "setActiveSymbolCounts", "([S)V");
		// The managed array is copied into a new Java array, and that local reference is what
		// setActiveSymbolCounts receives.
		IntPtr native_p0 = JNIEnv.NewArray (p0);
		try {
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setActiveSymbolCounts_arrayS, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setActiveSymbolCounts", "([S)V"), __args);
		} finally {
			// Nothing is copied back or freed when p0 is null. Otherwise cleanup runs even if the
			// call throws.
			if (p0 != null) {
				// Copies the Java array back into p0, so changes Java made to the elements show up
				// in the caller's array. For example, {1, 2} becomes {1, 5} if Java wrote 5 at
				// index 1.
				JNIEnv.CopyArray (native_p0, p0);
				JNIEnv.DeleteLocalRef (native_p0);
				// Keeps p0 reachable until the copy-back has finished.
				GC.KeepAlive (p0);
			}
		}
	}

	static Delegate cb_setExtensionEnabled_Ljava_lang_String_Z;
#pragma warning disable 0169
	static Delegate GetSetExtensionEnabled_Ljava_lang_String_ZHandler ()
	{
		if (cb_setExtensionEnabled_Ljava_lang_String_Z == null)
			cb_setExtensionEnabled_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, bool>) n_SetExtensionEnabled_Ljava_lang_String_Z);
		return cb_setExtensionEnabled_Ljava_lang_String_Z;
	}

	static void n_SetExtensionEnabled_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1)
	{
		DraveLix.Android.Recognition.SymbologySettings __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.SymbologySettings> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// The Java key string is converted without taking ownership. The bool p1 arrives already
		// as a managed bool and is passed on unchanged.
		string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
		__this.SetExtensionEnabled (p0, p1);
	}
#pragma warning restore 0169

	static IntPtr id_setExtensionEnabled_Ljava_lang_String_Z;
	[global::Android.Runtime.Register ("setExtensionEnabled", "(Ljava/lang/String;Z)V", "GetSetExtensionEnabled_Ljava_lang_String_ZHandler")]
	public virtual unsafe void SetExtensionEnabled (string p0, bool p1)
	{
		if (id_setExtensionEnabled_Ljava_lang_String_Z == IntPtr.Zero)
			id_setExtensionEnabled_Ljava_lang_String_Z = JNIEnv.GetMethodID (class_ref, "setExtensionEnabled", "(Ljava/lang/String;Z)V");
		IntPtr native_p0 = JNIEnv.NewString (p0);
		try {
			// Two JValue slots are needed, in signature order: index 0 holds the key string
			// reference and index 1 the "Z" enable flag.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (p1);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setExtensionEnabled_Ljava_lang_String_Z, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setExtensionEnabled", "(Ljava/lang/String;Z)V"), __args);
		} finally {
			// Frees the key's local reference whether or not setExtensionEnabled succeeded.
			JNIEnv.DeleteLocalRef (native_p0);
		}
	}
	}
}
