/*
 * Wraps the Java Parser, which is built from a recognition context and an int and turns raw bytes
 * or a string into a ParserResult. Each method follows the same path: look up and keep its JNI
 * method ID, turn arguments into JNI values in a stackalloc JValue array, call the Java method on
 * Handle, wrap any returned object, and free temporary local references in finally. Release
 * overrides the NativeHandle base and forwards its long to the Java release method. The class is
 * sealed, so calls go straight to the Java methods without the subclass dispatch check used in the
 * unsealed wrappers.
 */
using System;

using Android.Runtime;

using Java.Interop;

namespace DraveLix.Android.Parser {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Parser']"
	[global::Android.Runtime.Register ("com/evsanix/parser/Parser", DoNotGenerateAcw=true)]
	public sealed partial class Parser : global::DraveLix.Android.Recognition.NativeHandle {

		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return JNIEnv.FindClass ("com/evsanix/parser/Parser", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return typeof (Parser); }
		}
		
		/// <summary>
		/// Wraps a Java Parser reference that already exists instead of creating a new Java object.
		/// </summary>
		internal Parser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		static IntPtr id_ctor_Lcom_evsanix_recognition_RecognitionContext_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Parser']/constructor[@name='Parser' and count(parameter)=2 and parameter[1][@type='com.evsanix.recognition.RecognitionContext'] and parameter[2][@type='int']]"
		[Register (".ctor", "(Lcom/evsanix/recognition/RecognitionContext;I)V", "")]
		public unsafe Parser (global::DraveLix.Android.Recognition.RecognitionContext p0, int p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Arguments go into a two-slot stack array: p0 is passed as its Java handle and p1
				// as a plain int.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				if (GetType () != typeof (Parser)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(Lcom/evsanix/recognition/RecognitionContext;I)V", __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Lcom/evsanix/recognition/RecognitionContext;I)V", __args);
					return;
				}

				// ID of the (RecognitionContext, int) constructor, looked up once and kept.
				if (id_ctor_Lcom_evsanix_recognition_RecognitionContext_I == IntPtr.Zero)
					id_ctor_Lcom_evsanix_recognition_RecognitionContext_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/evsanix/recognition/RecognitionContext;I)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_evsanix_recognition_RecognitionContext_I, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_evsanix_recognition_RecognitionContext_I, __args);
				// Keeps the managed context reachable until the Java constructor has finished, so
				// a collection cannot free its handle while Java still uses it.
				GC.KeepAlive (p0);
			} finally {
			}
		}

		static IntPtr id_parseRawData_arrayB;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Parser']/method[@name='parseRawData' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("parseRawData", "([B)Lcom/evsanix/parser/ParserResult;", "")]
		public unsafe global::DraveLix.Android.Parser.ParserResult ParseRawData (byte[] p0)
		{
			if (id_parseRawData_arrayB == IntPtr.Zero)
				id_parseRawData_arrayB = JNIEnv.GetMethodID (class_ref, "parseRawData", "([B)Lcom/evsanix/parser/ParserResult;");
			// Copies the managed bytes into a new Java byte array held as a local reference.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// The ParserResult wrapper takes over the local reference returned by
				// parseRawData.
				global::DraveLix.Android.Parser.ParserResult __ret = GetObject<global::DraveLix.Android.Parser.ParserResult> (JNIEnv.CallObjectMethod (Handle, id_parseRawData_arrayB, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// After the call the Java array is copied back into p0, so any change the Java
				// side made to the bytes shows up in the caller's array; the local array is then
				// deleted, and both steps run only for a non-null p0.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps p0 reachable until the copy back has finished.
				GC.KeepAlive (p0);
			}
		}

		static IntPtr id_parseString_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Parser']/method[@name='parseString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("parseString", "(Ljava/lang/String;)Lcom/evsanix/parser/ParserResult;", "")]
		public unsafe global::DraveLix.Android.Parser.ParserResult ParseString (string p0)
		{
			if (id_parseString_Ljava_lang_String_ == IntPtr.Zero)
				id_parseString_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "parseString", "(Ljava/lang/String;)Lcom/evsanix/parser/ParserResult;");
			// Java copy of the string as a local reference; the finally block deletes it whether
			// or not the call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				return GetObject<global::DraveLix.Android.Parser.ParserResult> (JNIEnv.CallObjectMethod (Handle, id_parseString_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_release_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Parser']/method[@name='release' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("release", "(J)V", "")]
		protected override unsafe void Release (long p0)
		{
			// No subclass check is needed because the class is sealed, so Java's release is called
			// virtually on Handle every time.
			if (id_release_J == IntPtr.Zero)
				id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_release_J, __args);
		}

		static IntPtr id_setOptions_Ljava_util_Map_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Parser']/method[@name='setOptions' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.String, ? extends java.lang.Object&gt;']]"
		[Register ("setOptions", "(Ljava/util/Map;)V", "")]
		public unsafe void SetOptions (System.Collections.Generic.IDictionary<string, Java.Lang.Object> p0)
		{
			if (id_setOptions_Ljava_util_Map_ == IntPtr.Zero)
				id_setOptions_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "setOptions", "(Ljava/util/Map;)V");
			// Builds a Java Map from the dictionary and returns a local reference to it, which the
			// finally block deletes once setOptions has returned.
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod (Handle, id_setOptions_Ljava_util_Map_, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Keeps the dictionary reachable until the Java call has returned.
				GC.KeepAlive (p0);
			}
		}

	}
}
