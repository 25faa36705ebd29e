/*
 * Wraps the Java DataFormat class so managed code can read its five static int constants and
 * create instances. Each constant getter resolves the Java class through class_ref, looks up the
 * JNI field ID on its first read and keeps it, then reads the value from Java on every call, so
 * only the ID is kept and never the value. class_ref and the Threshold members feed the shared
 * Java.Lang.Object machinery, and the public constructor asks Java to build a new object and binds
 * its handle to this wrapper.
 */
using System;

using Android.Runtime;

using Java.Interop;

namespace DraveLix.Android.Parser {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evsanix.parser']/class[@name='DataFormat']"
	[global::Android.Runtime.Register ("com/evsanix/parser/DataFormat", DoNotGenerateAcw=true)]
	public sealed partial class DataFormat : global::Java.Lang.Object {
		/// <summary>
		/// JNI field ID for DLID; it stays zero until the first Dlid read fills it, and later reads
		/// skip the lookup.
		/// </summary>
		static IntPtr DLID_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.parser']/class[@name='DataFormat']/field[@name='DLID']"
		[Register ("DLID")]
		public static int Dlid {
			get {
				// A field ID stays valid while the class is loaded, so a zero check is enough; two
				// threads racing here only repeat the same lookup and store the same ID.
				if (DLID_jfieldId == IntPtr.Zero)
					DLID_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DLID", "I");
				// The value is read from Java on each access rather than kept, so every property
				// read costs one JNI call.
				return JNIEnv.GetStaticIntField (class_ref, DLID_jfieldId);
			}
		}

		static IntPtr GS1AI_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.parser']/class[@name='DataFormat']/field[@name='GS1AI']"
		[Register ("GS1AI")]
		public static int Gs1ai {
			get {
				// Same lazy field-ID pattern as Dlid, applied to GS1AI; HIBC, MRTD and SWISSQR
				// below repeat it.
				if (GS1AI_jfieldId == IntPtr.Zero)
					GS1AI_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "GS1AI", "I");
				return JNIEnv.GetStaticIntField (class_ref, GS1AI_jfieldId);
			}
		}

		static IntPtr HIBC_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.parser']/class[@name='DataFormat']/field[@name='HIBC']"
		[Register ("HIBC")]
		public static int Hibc {
			get {
				if (HIBC_jfieldId == IntPtr.Zero)
					HIBC_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "HIBC", "I");
				return JNIEnv.GetStaticIntField (class_ref, HIBC_jfieldId);
			}
		}

		static IntPtr MRTD_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.parser']/class[@name='DataFormat']/field[@name='MRTD']"
		[Register ("MRTD")]
		public static int Mrtd {
			get {
				if (MRTD_jfieldId == IntPtr.Zero)
					MRTD_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MRTD", "I");
				return JNIEnv.GetStaticIntField (class_ref, MRTD_jfieldId);
			}
		}

		static IntPtr SWISSQR_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.evsanix.parser']/class[@name='DataFormat']/field[@name='SWISSQR']"
		[Register ("SWISSQR")]
		public static int Swissqr {
			get {
				if (SWISSQR_jfieldId == IntPtr.Zero)
					SWISSQR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SWISSQR", "I");
				return JNIEnv.GetStaticIntField (class_ref, SWISSQR_jfieldId);
			}
		}

		/// <summary>
		/// Holds the class reference that FindClass stores on its first call, so later class_ref
		/// reads reuse it instead of searching again.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return JNIEnv.FindClass ("com/evsanix/parser/DataFormat", ref java_class_handle); }
		}

		/// <summary>
		/// Class the Java.Lang.Object base uses when it has to call this type's own Java methods
		/// directly.
		/// </summary>
		protected override IntPtr ThresholdClass {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.ForwardRef)]
			get { return typeof (DataFormat); }
		}
		
		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the
		/// reference or leaves it with the caller.
		/// </summary>
		internal DataFormat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.parser']/class[@name='DataFormat']/constructor[@name='DataFormat' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public DataFormat () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the wrapper is already bound to a Java object, so no second
			// Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				if (GetType () != typeof (DataFormat)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// ID of the no-argument <init>, looked up once and kept like the field IDs.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// StartCreateInstance allocates the Java object and FinishCreateInstance runs its
				// constructor; TransferLocalRef makes the wrapper take ownership of the returned
				// local reference as its Handle.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

	}
}
