/*
 * Wraps a Java com/evsanix/recognition/Quadrilateral, exposing its four android.graphics.Point
 * fields as read-write properties and its three Java constructors. Each property resolves its JNI
 * field ID once into a static cache. A read returns the field as a newly wrapped Point. A write
 * creates a temporary local reference and deletes it in a finally block. Each constructor skips
 * creation if a peer already exists. Otherwise it creates the Java instance from the runtime type
 * for a managed subclass, or from this class with a cached constructor ID.
 */
using System;

using Android.Graphics;
using Android.Runtime;

namespace DraveLix.Android.Recognition {
	[global::Android.Runtime.RegisterAttribute ("com/evsanix/recognition/Quadrilateral", DoNotGenerateAcw=true)]
	public class Quadrilateral : global::Java.Lang.Object {

		/// <summary>
		/// Register maps this property to the Java field bottom_left of type
		/// android.graphics.Point; the other three corners repeat the same pattern.
		/// </summary>
		[Register ("bottom_left")]
		public global::Android.Graphics.Point BottomLeft {
			get {
				// The getter and setter share this field ID, and whichever runs first looks it up.
				if (bottom_left_jfieldId == IntPtr.Zero)
					bottom_left_jfieldId = JNIEnv.GetFieldID (class_ref, "bottom_left", "Landroid/graphics/Point;");
				// GetObjectField returns a new local reference; TransferLocalRef lets the returned
				// Point wrapper take ownership of it.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (JNIEnv.GetObjectField (Handle, bottom_left_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (bottom_left_jfieldId == IntPtr.Zero)
					bottom_left_jfieldId = JNIEnv.GetFieldID (class_ref, "bottom_left", "Landroid/graphics/Point;");
				// A local reference is made for value so SetField has a JNI handle to store; the
				// finally block deletes it even if SetField throws, so repeated writes do not
				// accumulate local references.
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, bottom_left_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		static IntPtr bottom_left_jfieldId;

		[Register ("bottom_right")]
		public global::Android.Graphics.Point BottomRight {
			get {
				if (bottom_right_jfieldId == IntPtr.Zero)
					bottom_right_jfieldId = JNIEnv.GetFieldID (class_ref, "bottom_right", "Landroid/graphics/Point;");
				// Same read path as BottomLeft, on the bottom_right field.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (JNIEnv.GetObjectField (Handle, bottom_right_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (bottom_right_jfieldId == IntPtr.Zero)
					bottom_right_jfieldId = JNIEnv.GetFieldID (class_ref, "bottom_right", "Landroid/graphics/Point;");
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, bottom_right_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		static IntPtr bottom_right_jfieldId;

		[Register ("top_left")]
		public global::Android.Graphics.Point TopLeft {
			get {
				if (top_left_jfieldId == IntPtr.Zero)
					top_left_jfieldId = JNIEnv.GetFieldID (class_ref, "top_left", "Landroid/graphics/Point;");
				// Same read path as BottomLeft, on the top_left field.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (JNIEnv.GetObjectField (Handle, top_left_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (top_left_jfieldId == IntPtr.Zero)
					top_left_jfieldId = JNIEnv.GetFieldID (class_ref, "top_left", "Landroid/graphics/Point;");
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, top_left_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		static IntPtr top_left_jfieldId;

		[Register ("top_right")]
		public global::Android.Graphics.Point TopRight {
			get {
				if (top_right_jfieldId == IntPtr.Zero)
					top_right_jfieldId = JNIEnv.GetFieldID (class_ref, "top_right", "Landroid/graphics/Point;");
				// Same read path as BottomLeft, on the top_right field.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point> (JNIEnv.GetObjectField (Handle, top_right_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (top_right_jfieldId == IntPtr.Zero)
					top_right_jfieldId = JNIEnv.GetFieldID (class_ref, "top_right", "Landroid/graphics/Point;");
				IntPtr local_value = JNIEnv.ToLocalJniHandle (value);
				try {
					// Stores value in top_right; the temporary reference is released in finally as
					// in the other setters.
					JNIEnv.SetField (Handle, top_right_jfieldId, local_value);
				} finally {
					JNIEnv.DeleteLocalRef (local_value);
				}
			}
		}

		static IntPtr top_right_jfieldId;

		/// <summary>
		/// Cached reference to the Java class; FindClass fills it on first use of class_ref and
		/// reuses it after.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/recognition/Quadrilateral", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Quadrilateral); }
		}

		/// <summary>
		/// Wraps an existing Java Quadrilateral reference; transfer states whether this wrapper
		/// takes ownership of it.
		/// </summary>
		protected Quadrilateral (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID for &lt;init&gt;(long), used by the protected constructor below; a long is a
		/// primitive, so there is no managed argument to keep alive.
		/// </summary>
		static IntPtr id_ctor_J;
		[Register (".ctor", "(J)V", "")]
		protected unsafe Quadrilateral (long p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the peer is already set up, for example when Java created
			// the object, so no second Java instance is made.
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A managed subclass is created from its own type with this signature and returns
			// before the cached ID is used, because that ID belongs to the exact Quadrilateral
			// class.
			if (GetType () != typeof (Quadrilateral)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(J)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(J)V", __args);
				return;
			}

			if (id_ctor_J == IntPtr.Zero)
				id_ctor_J = JNIEnv.GetMethodID (class_ref, "<init>", "(J)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_J, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_J, __args);
		}

		static IntPtr id_ctor_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_;
		[Register (".ctor", "(Landroid/graphics/Point;Landroid/graphics/Point;Landroid/graphics/Point;Landroid/graphics/Point;)V", "")]
		public unsafe Quadrilateral (global::Android.Graphics.Point p0, global::Android.Graphics.Point p1, global::Android.Graphics.Point p2, global::Android.Graphics.Point p3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			if (GetType () != typeof (Quadrilateral)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/graphics/Point;Landroid/graphics/Point;Landroid/graphics/Point;Landroid/graphics/Point;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/graphics/Point;Landroid/graphics/Point;Landroid/graphics/Point;Landroid/graphics/Point;)V", __args);
				return;
			}

			if (id_ctor_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_ == IntPtr.Zero)
				id_ctor_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/graphics/Point;Landroid/graphics/Point;Landroid/graphics/Point;Landroid/graphics/Point;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_Landroid_graphics_Point_, __args);
			// The JValue entries hold only raw handles, so each Point wrapper is kept alive until
			// the Java constructor has finished.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			GC.KeepAlive (p2);
			GC.KeepAlive (p3);
		}

		/// <summary>
		/// Method ID for the no-argument &lt;init&gt;, resolved on the first construction of an
		/// exact Quadrilateral.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.evsanix.recognition']/class[@name='Quadrilateral']/constructor[@name='Quadrilateral' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public Quadrilateral () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;


			// Without arguments, neither path needs a stack buffer or KeepAlive.
			if (GetType () != typeof (Quadrilateral)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor), 
					JniHandleOwnership.TransferLocalRef);
			// FinishCreateInstance runs the Java no-argument constructor on the instance allocated
			// by StartCreateInstance, whose local reference this object now owns through
			// SetHandle.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}
	}
}
