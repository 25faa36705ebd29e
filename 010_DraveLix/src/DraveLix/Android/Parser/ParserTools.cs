/*
 * Gives managed code access to a Java parser helper. An instance can be created with a no-argument
 * constructor, and two static methods call the helper's static Java methods. One turns a parsed
 * object into a java.util.Calendar; the other, callable only from subclasses, passes an object to
 * translateJSONToObject. Static calls need no virtual or non-virtual choice: they resolve a static
 * method ID once and call it on the class handle.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Parser
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.parser']/class[@name='ParserTools']"
	[global::Android.Runtime.Register("com/evsanix/parser/ParserTools", DoNotGenerateAcw=true)]
	public class ParserTools : global::Java.Lang.Object
	{
		internal new static nint java_class_handle;
		internal static nint class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/parser/ParserTools", ref java_class_handle);
			}
		}

		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ParserTools); }
		}
		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this wrapper takes it over.
		/// </summary>
		protected ParserTools (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		static nint id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.parser']/class[@name='ParserTools']/constructor[@name='ParserTools' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public ParserTools () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// With a handle already set, no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;
			// A managed subclass is created as the Java type registered for it, because the cached
			// id_ctor applies only to this class.
			if (GetType () != typeof (ParserTools)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		static IntPtr id_dateFromParsedObject_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='ParserTools']/method[@name='dateFromParsedObject' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[global::Android.Runtime.Register ("dateFromParsedObject", "(Ljava/lang/Object;)Ljava/util/Calendar;", "")]
		public unsafe static global::Java.Util.Calendar? DateFromParsedObject (global::Java.Lang.Object? p0)
		{
			// Resolved with GetStaticMethodID on first use and cached for later calls.
			if (id_dateFromParsedObject_Ljava_lang_Object_ == IntPtr.Zero)
				id_dateFromParsedObject_Ljava_lang_Object_ = JNIEnv.GetStaticMethodID (class_ref, "dateFromParsedObject", "(Ljava/lang/Object;)Ljava/util/Calendar;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The returned Calendar local reference is wrapped and owned by the result, as
			// TransferLocalRef specifies.
			global::Java.Util.Calendar? __ret = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallStaticObjectMethod  (class_ref, id_dateFromParsedObject_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
			// Keeps p0's managed wrapper reachable until the Java call has returned, so it cannot
			// be finalized and its handle released mid-call.
			GC.KeepAlive (p0);
			return __ret;
		}

		static IntPtr id_translateJSONToObject_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='ParserTools']/method[@name='translateJSONToObject' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[global::Android.Runtime.Register ("translateJSONToObject", "(Ljava/lang/Object;)Ljava/lang/Object;", "")]
		protected unsafe static global::Java.Lang.Object? TranslateJSONToObject (global::Java.Lang.Object? p0)
		{
			if (id_translateJSONToObject_Ljava_lang_Object_ == IntPtr.Zero)
				id_translateJSONToObject_Ljava_lang_Object_ = JNIEnv.GetStaticMethodID (class_ref, "translateJSONToObject", "(Ljava/lang/Object;)Ljava/lang/Object;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The result is wrapped as a plain Java.Lang.Object, so callers must test or convert
			// its actual Java type.
			global::Java.Lang.Object? __ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallStaticObjectMethod  (class_ref, id_translateJSONToObject_Ljava_lang_Object_, __args), JniHandleOwnership.TransferLocalRef);
			// Serves the same purpose as in DateFromParsedObject: p0 stays alive until after the
			// call.
			GC.KeepAlive (p0);
			return __ret;
		}
	}
}
