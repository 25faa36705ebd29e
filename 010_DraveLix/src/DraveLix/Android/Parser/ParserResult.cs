/*
 * Wraps a Java parser result; the only constructor is protected and wraps an existing Java
 * reference. The parsed fields are exposed as two string-keyed dictionaries and two Field arrays,
 * and the result is also available as a JSON string. Each of these is fetched from the Java object
 * on every read rather than stored. Every accessor pairs a cached method ID with a handler
 * delegate, so Java calls on a managed subclass reach the managed override through the n_ methods.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Parser
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.parser']/class[@name='ParserResult']"
	[global::Android.Runtime.Register("com/evsanix/parser/ParserResult", DoNotGenerateAcw=true)]
	public class ParserResult : global::Java.Lang.Object
	{
		internal new static nint java_class_handle;
		internal static nint class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/parser/ParserResult", ref java_class_handle);
			}
		}

		/// <summary>
		/// Call sites compare GetType() with ThresholdType. An exact ParserResult uses virtual Java
		/// calls, while a managed subclass calls this class's Java methods non-virtually so its
		/// overrides are not re-entered.
		/// </summary>
		protected override nint ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ParserResult); }
		}
		/// <summary>
		/// Wraps a Java reference obtained elsewhere, with transfer deciding whether this wrapper
		/// takes it over.
		/// </summary>
		protected ParserResult (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		static global::System.Delegate cb_getFieldsByName;
		
		static global::System.Delegate GetGetFieldsByNameHandler ()
		{
			// Created once on first request and kept, so every Java callback reuses the same
			// delegate.
			if (cb_getFieldsByName == null)
				cb_getFieldsByName = JNINativeWrapper.CreateDelegate ((global::System.Func<nint, nint, nint>) n_GetFieldsByName);
			return cb_getFieldsByName;
		}
		
		static nint n_GetFieldsByName (nint jnienv, nint native__this)
		{
			DraveLix.Android.Parser.ParserResult __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Parser.ParserResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed dictionary, possibly an override's, is turned into a Java Map local
			// reference for the caller.
			return global::Android.Runtime.JavaDictionary<string, DraveLix.Android.Parser.Field>.ToLocalJniHandle (__this.FieldsByName);
		}
		
		/// <summary>
		/// Zero until the first read of FieldsByName, then reused.
		/// </summary>
		static nint id_getFieldsByName;
		public virtual global::System.Collections.Generic.IDictionary<string, DraveLix.Android.Parser.Field> FieldsByName {
			[global::Android.Runtime.RegisterAttribute ("getFieldsByName", "()Ljava/util/Map;", "GetGetFieldsByNameHandler")]
			get {
				if (id_getFieldsByName == IntPtr.Zero)
					id_getFieldsByName = JNIEnv.GetMethodID (class_ref, "getFieldsByName", "()Ljava/util/Map;");
				// The returned Map local reference is handed to FromJniHandle, which owns it from
				// then on and presents it as an IDictionary<string, Field>.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaDictionary<string, DraveLix.Android.Parser.Field>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getFieldsByName), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaDictionary<string, DraveLix.Android.Parser.Field>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFieldsByName", "()Ljava/util/Map;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::System.Delegate cb_getFieldsDict;
		
		static global::System.Delegate GetGetFieldsDictHandler ()
		{
			if (cb_getFieldsDict == null)
				cb_getFieldsDict = JNINativeWrapper.CreateDelegate ((global::System.Func<nint, nint, nint>) n_GetFieldsDict);
			return cb_getFieldsDict;
		}
		
		static nint n_GetFieldsDict (nint jnienv, nint native__this)
		{
			DraveLix.Android.Parser.ParserResult __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Parser.ParserResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Performs the same conversion as for FieldsByName, but on the FieldsDict value.
			return global::Android.Runtime.JavaDictionary<string, DraveLix.Android.Parser.Field>.ToLocalJniHandle (__this.FieldsDict);
		}
		
		static nint id_getFieldsDict;
		/// <summary>
		/// Read through its own Java method, getFieldsDict, which is separate from getFieldsByName.
		/// </summary>
		public virtual global::System.Collections.Generic.IDictionary<string, DraveLix.Android.Parser.Field> FieldsDict {
			[global::Android.Runtime.RegisterAttribute ("getFieldsDict", "()Ljava/util/Map;", "GetGetFieldsDictHandler")]
			get {
				if (id_getFieldsDict == IntPtr.Zero)
					id_getFieldsDict = JNIEnv.GetMethodID (class_ref, "getFieldsDict", "()Ljava/util/Map;");
				// FromJniHandle takes ownership of the returned Map reference, as in FieldsByName.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JavaDictionary<string, DraveLix.Android.Parser.Field>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_getFieldsDict), JniHandleOwnership.TransferLocalRef);
				else
					return global::Android.Runtime.JavaDictionary<string, DraveLix.Android.Parser.Field>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFieldsDict", "()Ljava/util/Map;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::System.Delegate cb_getJsonString;
		
		static global::System.Delegate GetGetJsonStringHandler ()
		{
			if (cb_getJsonString == null)
				cb_getJsonString = JNINativeWrapper.CreateDelegate ((global::System.Func<nint, nint, nint>) n_GetJsonString);
			return cb_getJsonString;
		}
		
		static nint n_GetJsonString (nint jnienv, nint native__this)
		{
			DraveLix.Android.Parser.ParserResult __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Parser.ParserResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed JSON string becomes a new Java string reference returned to the caller.
			return JNIEnv.NewString (__this.JsonString);
		}
		
		static nint id_getJsonString;
		public virtual string? JsonString {
			[global::Android.Runtime.RegisterAttribute ("getJsonString", "()Ljava/lang/String;", "GetGetJsonStringHandler")]
			get {
				if (id_getJsonString == IntPtr.Zero)
					id_getJsonString = JNIEnv.GetMethodID (class_ref, "getJsonString", "()Ljava/lang/String;");
				// Each read calls Java again and converts the returned string, releasing its local
				// reference.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getJsonString), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getJsonString", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::System.Delegate cb_getFields;
		
		static global::System.Delegate GetGetFieldsHandler ()
		{
			if (cb_getFields == null)
				cb_getFields = JNINativeWrapper.CreateDelegate ((global::System.Func<nint, nint, nint>) n_GetFields);
			return cb_getFields;
		}
		
		static nint n_GetFields (nint jnienv, nint native__this)
		{
			DraveLix.Android.Parser.ParserResult __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Parser.ParserResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed Field[] is packed into a new Java array for the caller.
			return JNIEnv.NewArray (__this.GetFields ());
		}
		
		static nint id_getFields;
		[global::Android.Runtime.RegisterAttribute ("getFields", "()[Lcom/evsanix/parser/Field;", "GetGetFieldsHandler")]
		public virtual unsafe global::DraveLix.Android.Parser.Field[] GetFields ()
		{
			if (id_getFields == IntPtr.Zero)
				id_getFields = JNIEnv.GetMethodID (class_ref, "getFields", "()[Lcom/evsanix/parser/Field;");
			// GetArray turns the Java Field array into a managed Field[] and releases the local
			// reference, so each call builds a fresh managed array.
			if (GetType () == ThresholdType)
				return (DraveLix.Android.Parser.Field[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getFields), JniHandleOwnership.TransferLocalRef, typeof (DraveLix.Android.Parser.Field));
			else
				return (DraveLix.Android.Parser.Field[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFields", "()[Lcom/evsanix/parser/Field;")), JniHandleOwnership.TransferLocalRef, typeof (DraveLix.Android.Parser.Field));
		}

		static global::System.Delegate cb_getFieldsArray;
		
		static global::System.Delegate GetGetFieldsArrayHandler ()
		{
			if (cb_getFieldsArray == null)
				cb_getFieldsArray = JNINativeWrapper.CreateDelegate ((global::System.Func<nint, nint, nint>) n_GetFieldsArray);
			return cb_getFieldsArray;
		}
		
		static nint n_GetFieldsArray (nint jnienv, nint native__this)
		{
			DraveLix.Android.Parser.ParserResult __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Parser.ParserResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed array, possibly from an override, as a new Java array.
			return JNIEnv.NewArray (__this.GetFieldsArray ());
		}
		
		static nint id_getFieldsArray;
		/// <summary>
		/// Has the same signature as getFields but calls the separate Java method getFieldsArray.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute ("getFieldsArray", "()[Lcom/evsanix/parser/Field;", "GetGetFieldsArrayHandler")]
		public virtual unsafe global::DraveLix.Android.Parser.Field[] GetFieldsArray ()
		{
			if (id_getFieldsArray == IntPtr.Zero)
				id_getFieldsArray = JNIEnv.GetMethodID (class_ref, "getFieldsArray", "()[Lcom/evsanix/parser/Field;");
			// Uses the same virtual or non-virtual choice and array conversion as GetFields.
			if (GetType () == ThresholdType)
				return (DraveLix.Android.Parser.Field[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getFieldsArray), JniHandleOwnership.TransferLocalRef, typeof (DraveLix.Android.Parser.Field));
			else
				return (DraveLix.Android.Parser.Field[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFieldsArray", "()[Lcom/evsanix/parser/Field;")), JniHandleOwnership.TransferLocalRef, typeof (DraveLix.Android.Parser.Field));
		}
	}
}
