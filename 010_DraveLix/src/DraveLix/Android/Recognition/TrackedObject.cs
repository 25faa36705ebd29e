/*
 * Wraps the Java TrackedObject, a NativeHandle subtype exposing an ID, a location, a type code and
 * a release operation, along with the static TRACKED_OBJECT_TYPE_BARCODE constant. Unlike the
 * sealed wrappers, it can be subclassed in managed code. Each member has a Get…Handler whose n_
 * delegate lets Java calls reach managed overrides. Each managed member uses a virtual JNI call
 * for a plain TrackedObject and a nonvirtual call on ThresholdClass for a subclass. The public
 * constructor creates a new Java object from a long, choosing the subclass's own Java type when
 * GetType() is not TrackedObject.
 */
using System;

using Android.Runtime;

using Java.Interop;

namespace DraveLix.Android.Recognition {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedObject']"
	[global::Android.Runtime.Register ("com/evsanix/recognition/TrackedObject", DoNotGenerateAcw=true)]
	public partial class TrackedObject : global::DraveLix.Android.Recognition.NativeHandle {
		/// <summary>
		/// Field ID for the barcode type constant, filled on the first read; the constant itself is
		/// read from Java on every access.
		/// </summary>
		static IntPtr TRACKED_OBJECT_TYPE_BARCODE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedObject']/field[@name='TRACKED_OBJECT_TYPE_BARCODE']"
		[Register ("TRACKED_OBJECT_TYPE_BARCODE")]
		public static int TrackedObjectTypeBarcode {
			get {
				if (TRACKED_OBJECT_TYPE_BARCODE_jfieldId == IntPtr.Zero)
					TRACKED_OBJECT_TYPE_BARCODE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TRACKED_OBJECT_TYPE_BARCODE", "I");
				return JNIEnv.GetStaticIntField (class_ref, TRACKED_OBJECT_TYPE_BARCODE_jfieldId);
			}
		}

		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return JNIEnv.FindClass ("com/evsanix/recognition/TrackedObject", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return typeof (TrackedObject); }
		}
		
		/// <summary>
		/// Wraps an existing Java reference; it is protected so subclasses can wrap references too.
		/// </summary>
		protected TrackedObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Kept in a static field so the delegate is built once and stays reachable while Java can
		/// call through it.
		/// </summary>
		static Delegate cb_getId;
#pragma warning disable 0169
		static Delegate GetGetIdHandler ()
		{
			if (cb_getId == null)
				cb_getId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetId);
			return cb_getId;
		}

		/// <summary>
		/// Java's entry for getId: it finds the wrapper for the Java this without taking over that
		/// reference and returns Id, so a managed override answers.
		/// </summary>
		static long n_GetId (IntPtr jnienv, IntPtr native__this)
		{
			DraveLix.Android.Recognition.TrackedObject __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.TrackedObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Id;
		}
#pragma warning restore 0169

		static IntPtr id_getId;
		public virtual unsafe long Id {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedObject']/method[@name='getId' and count(parameter)=0]"
			[Register ("getId", "()J", "GetGetIdHandler")]
			get {
				if (id_getId == IntPtr.Zero)
					id_getId = JNIEnv.GetMethodID (class_ref, "getId", "()J");

				// Holds only when the runtime type is TrackedObject itself; a subclass uses the
				// nonvirtual call so Java's getId runs instead of dispatching back into the
				// override and recursing.
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod  (Handle, id_getId);
				else
					return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getId", "()J"));
			}
		}

		static Delegate cb_getLocation;
#pragma warning disable 0169
		static Delegate GetGetLocationHandler ()
		{
			if (cb_getLocation == null)
				cb_getLocation = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLocation);
			return cb_getLocation;
		}

		static IntPtr n_GetLocation (IntPtr jnienv, IntPtr native__this)
		{
			DraveLix.Android.Recognition.TrackedObject __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.TrackedObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Hands Java a new local reference to the Location object, which the Java caller then
			// owns.
			return JNIEnv.ToLocalJniHandle (__this.Location);
		}
#pragma warning restore 0169

		static IntPtr id_getLocation;
		public virtual unsafe global::DraveLix.Android.Recognition.Quadrilateral Location {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedObject']/method[@name='getLocation' and count(parameter)=0]"
			[Register ("getLocation", "()Lcom/evsanix/recognition/Quadrilateral;", "GetGetLocationHandler")]
			get {
				if (id_getLocation == IntPtr.Zero)
					id_getLocation = JNIEnv.GetMethodID (class_ref, "getLocation", "()Lcom/evsanix/recognition/Quadrilateral;");

				// Same dispatch split as Id; the Quadrilateral wrapper takes over the returned
				// local reference.
				if (GetType () == ThresholdType)
					return GetObject<global::DraveLix.Android.Recognition.Quadrilateral> (JNIEnv.CallObjectMethod  (Handle, id_getLocation), JniHandleOwnership.TransferLocalRef);
				else
					return GetObject<global::DraveLix.Android.Recognition.Quadrilateral> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLocation", "()Lcom/evsanix/recognition/Quadrilateral;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getType;
#pragma warning disable 0169
		static Delegate GetGetTypeHandler ()
		{
			if (cb_getType == null)
				cb_getType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetType);
			return cb_getType;
		}

		static int n_GetType (IntPtr jnienv, IntPtr native__this)
		{
			DraveLix.Android.Recognition.TrackedObject __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.TrackedObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed Type property, so an override in a subclass supplies the code
			// Java sees.
			return __this.Type;
		}
#pragma warning restore 0169

		static IntPtr id_getType;
		public virtual unsafe int Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedObject']/method[@name='getType' and count(parameter)=0]"
			[Register ("getType", "()I", "GetGetTypeHandler")]
			get {
				if (id_getType == IntPtr.Zero)
					id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()I");

				// Same dispatch split as Id, applied to the int getType.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getType);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getType", "()I"));
			}
		}

		static Delegate cb_release_J;
#pragma warning disable 0169
		static Delegate GetRelease_JHandler ()
		{
			if (cb_release_J == null)
				cb_release_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_Release_J);
			return cb_release_J;
		}

		/// <summary>
		/// Called by Java for release(long): it forwards p0 to the managed Release, which a
		/// subclass may override.
		/// </summary>
		static void n_Release_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			DraveLix.Android.Recognition.TrackedObject __this = global::Java.Lang.Object.GetObject<DraveLix.Android.Recognition.TrackedObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Release (p0);
		}
#pragma warning restore 0169

		static IntPtr id_release_J;
		/// <summary>
		/// Overrides the base Release; the long is packed into a one-slot stack array for the JNI
		/// call.
		/// </summary>
		[Register ("release", "(J)V", "GetRelease_JHandler")]
		protected override unsafe void Release (long p0)
		{
			if (id_release_J == IntPtr.Zero)
				id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Same split as the getters: a virtual call for a plain TrackedObject and a nonvirtual
			// one on ThresholdClass otherwise, so an override that calls base.Release reaches Java
			// without recursing.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_release_J, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "release", "(J)V"), __args);
		}

		static IntPtr id_ctor_J;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='TrackedObject']/constructor[@name='TrackedObject' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register (".ctor", "(J)V", "")]
		public unsafe TrackedObject (long p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The wrapper is already bound to a Java object, so nothing new is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A managed subclass gets a Java instance of its own registered type, found from
				// GetType() and the (J)V signature, so Java calls on it come back to the subclass.
				if (GetType () != typeof (TrackedObject)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "(J)V", __args),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(J)V", __args);
					return;
				}

				// For TrackedObject itself, the (J)V constructor ID is looked up once, kept and
				// used directly.
				if (id_ctor_J == IntPtr.Zero)
					id_ctor_J = JNIEnv.GetMethodID (class_ref, "<init>", "(J)V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_J, __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_J, __args);
			} finally {
			}
		}

	}
}
