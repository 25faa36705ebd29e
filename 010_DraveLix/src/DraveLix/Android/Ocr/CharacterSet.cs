/*
 * Wraps a Java character-set object so managed code can build one from a string and read its
 * characters as a char[]. Each call crosses JNI. The Java class is looked up once and cached in
 * java_class_handle, and method IDs are cached in static fields on first use. Java reaches
 * overrides in managed subclasses through the registered handler delegate.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Ocr
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.barcodepicker.ocr']/class[@name='CharacterSet']"
	[global::Android.Runtime.Register("com/evsanix/barcodepicker/ocr/CharacterSet", DoNotGenerateAcw=true)]
	public class CharacterSet : global::Java.Lang.Object
	{
		internal new static nint java_class_handle;
		internal static nint class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/barcodepicker/ocr/CharacterSet", ref java_class_handle);
			}
		}

		/// <summary>
		/// Together with ThresholdType, this lets call sites tell an exact CharacterSet from a
		/// managed subclass. An exact CharacterSet gets a virtual Java call, while a subclass gets
		/// a non-virtual call to this class's Java method.
		/// </summary>
		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CharacterSet); }
		}
		protected CharacterSet (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		static nint id_ctor_Ljava_lang_String_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.barcodepicker.ocr']/class[@name='CharacterSet']/constructor[@name='CharacterSet' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe CharacterSet (string? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The Java string is a local reference. The finally block deletes it after the
			// constructor has used it, even when construction throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// A managed subclass is created through the Java type registered for it, matched
				// by signature, because the cached constructor ID belongs only to this class.
				if (GetType () != typeof (CharacterSet)) {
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
		static Delegate cb_getCharacters;
#pragma warning restore 0169

		/// <summary>
		/// Builds the JNI-callable delegate on first request and keeps it for every later callback.
		/// </summary>
		static Delegate GetGetCharactersHandler ()
		{
			if (cb_getCharacters == null)
				cb_getCharacters = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCharacters);
			return cb_getCharacters;
		}

		static IntPtr n_GetCharacters (IntPtr jnienv, IntPtr native__this)
		{
			// Fetches the managed peer without taking over the Java reference, then returns its
			// characters as a new Java char array.
			DraveLix.Android.Ocr.CharacterSet __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Ocr.CharacterSet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewArray (__this.GetCharacters ());
		}

		static IntPtr id_getCharacters;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.barcodepicker.ocr']/class[@name='CharacterSet']/method[@name='getCharacters' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute ("getCharacters", "()[C", "GetGetCharactersHandler")]
		public virtual unsafe char[] GetCharacters ()
		{
			if (id_getCharacters == IntPtr.Zero)
				id_getCharacters = JNIEnv.GetMethodID (class_ref, "getCharacters", "()[C");
			// For a subclass, a virtual call could dispatch back into its managed override, so the
			// base Java method is called non-virtually instead. Either way, the returned local
			// array is converted to char[] and released.
			if (GetType () == ThresholdType)
				return (char[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getCharacters), JniHandleOwnership.TransferLocalRef, typeof (char));
			else
				return (char[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCharacters", "()[C")), JniHandleOwnership.TransferLocalRef, typeof (char));
		}

	}
}
