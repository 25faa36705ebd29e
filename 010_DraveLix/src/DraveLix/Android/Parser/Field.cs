/*
 * Wraps the Java Field class, whose three getters return a name, a parsed value and the raw
 * string. Each property getter looks up its JNI method ID once and then calls into Java. It uses a
 * virtual call when the object is exactly Field and a nonvirtual call on ThresholdClass when it is
 * a managed subclass, so Java's own implementation runs instead of looping back into a managed
 * override. In the other direction, each Register attribute names a Get…Handler whose delegate
 * points at an n_ method, and Java calls reach the managed property, including any subclass
 * override, through that delegate.
 */
using System;

using Android.Runtime;

using Java.Interop;

namespace DraveLix.Android.Parser {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Field']"
	[global::Android.Runtime.Register ("com/evsanix/parser/Field", DoNotGenerateAcw=true)]
	public partial class Field : global::Java.Lang.Object {

		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return JNIEnv.FindClass ("com/evsanix/parser/Field", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return typeof (Field); }
		}
		
		/// <summary>
		/// Only constructor, and it wraps an existing Java reference, so managed code gets Field
		/// objects from Java rather than creating them.
		/// </summary>
		protected Field (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Kept in a static field so the delegate is built once and stays reachable while Java can
		/// still call through it.
		/// </summary>
		static Delegate cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetName);
			return cb_getName;
		}

		/// <summary>
		/// Java's entry for getName: it finds the managed wrapper for the Java this without taking
		/// over that reference, reads Name so an override can answer, and returns a new Java string
		/// as a local reference to the caller.
		/// </summary>
		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			DraveLix.Android.Parser.Field __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Parser.Field> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		static IntPtr id_getName;
		public virtual unsafe string Name {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Field']/method[@name='getName' and count(parameter)=0]"
			[Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler")]
			get {
				if (id_getName == IntPtr.Zero)
					id_getName = JNIEnv.GetMethodID (class_ref, "getName", "()Ljava/lang/String;");

				// ThresholdType is Field, so this holds only for a plain Field; a subclass takes
				// the nonvirtual path, because a virtual call would be routed back into the
				// managed override and recurse.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getName), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getName", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getParsed;
#pragma warning disable 0169
		static Delegate GetGetParsedHandler ()
		{
			if (cb_getParsed == null)
				cb_getParsed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetParsed);
			return cb_getParsed;
		}

		static IntPtr n_GetParsed (IntPtr jnienv, IntPtr native__this)
		{
			DraveLix.Android.Parser.Field __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Parser.Field> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the parsed object, and the Java
			// caller then owns it.
			return JNIEnv.ToLocalJniHandle (__this.Parsed);
		}
#pragma warning restore 0169

		static IntPtr id_getParsed;
		public virtual unsafe global::Java.Lang.Object Parsed {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Field']/method[@name='getParsed' and count(parameter)=0]"
			[Register ("getParsed", "()Ljava/lang/Object;", "GetGetParsedHandler")]
			get {
				if (id_getParsed == IntPtr.Zero)
					id_getParsed = JNIEnv.GetMethodID (class_ref, "getParsed", "()Ljava/lang/Object;");

				if (GetType () == ThresholdType)
					return GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod  (Handle, id_getParsed), JniHandleOwnership.TransferLocalRef);
				else
					return GetObject<global::Java.Lang.Object> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getParsed", "()Ljava/lang/Object;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getRawString;
#pragma warning disable 0169
		static Delegate GetGetRawStringHandler ()
		{
			if (cb_getRawString == null)
				cb_getRawString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRawString);
			return cb_getRawString;
		}

		static IntPtr n_GetRawString (IntPtr jnienv, IntPtr native__this)
		{
			DraveLix.Android.Parser.Field __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Parser.Field> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.RawString);
		}
#pragma warning restore 0169

		static IntPtr id_getRawString;
		public virtual unsafe string RawString {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.parser']/class[@name='Field']/method[@name='getRawString' and count(parameter)=0]"
			[Register ("getRawString", "()Ljava/lang/String;", "GetGetRawStringHandler")]
			get {
				if (id_getRawString == IntPtr.Zero)
					id_getRawString = JNIEnv.GetMethodID (class_ref, "getRawString", "()Ljava/lang/String;");

				// Same dispatch split as Name, applied to getRawString.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getRawString), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRawString", "()Ljava/lang/String;")), JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
