/*
 * Wraps a Java class as the managed peer type Native: a no-argument constructor plus static
 * getters, each returning an int or long read from the Java static method of the same name. Every
 * getter resolves its JNI method ID against class_ref on first use, stores it in its own static
 * id_ field, then calls the Java method through JNIEnv and returns the result unchanged. Only
 * method IDs are cached; values are re-read across JNI on every call. The constructor shares
 * class_ref with the getters and caches id_ctor the same way.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition
{
	public partial class Native : Java.Lang.Object
	{
		/// <summary>
		/// Passing IntPtr.Zero with DoNotTransfer to the base leaves the peer with no Java object
		/// attached, so the body must create one and attach it with SetHandle. The Register
		/// attribute ties this constructor to the Java no-argument constructor, whose JNI
		/// descriptor is ()V.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public Native () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this peer. The body
			// therefore stops here rather than create and attach a second object, which would
			// replace the first handle.
			if (Handle != IntPtr.Zero)
				return;
			// A managed subclass of Native needs a Java object of its own registered Java type,
			// not of class_ref. Creation therefore goes through the overloads that take the
			// managed Type, so a subclass instance gets an instance of the subclass's Java
			// counterpart, and that type's ()V constructor runs.
			if (GetType () != typeof (Native)) {
				// StartCreateInstance returns a local reference, and TransferLocalRef hands
				// ownership of it to SetHandle, so this code must not release that reference
				// itself.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]), JniHandleOwnership.TransferLocalRef);
				// The handle is attached between Start and Finish, so the peer is already linked
				// to its Java object when FinishCreateInstance runs the ()V constructor. The empty
				// JValue array matches the descriptor's zero parameters, and the return skips the
				// class_ref path below.
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}
			// Only an exact Native reaches this point. On first use the constructor's method ID is
			// looked up under the JNI constructor name <init> and kept in id_ctor, so later
			// constructions skip the lookup.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			// Same Start, attach, Finish order as the subclass branch, but against class_ref with
			// the cached constructor ID instead of a Type.
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		[Register ("SC_ALL_SYMBOLOGIES_COUNT_get", "()I", "")]
		public  unsafe static int SC_ALL_SYMBOLOGIES_COUNT_get ()
		{
			// IntPtr.Zero marks an ID not yet resolved. The name lookup therefore runs only on a
			// call that finds the field still zero, and every later call reuses the stored ID.
			if (id_SC_ALL_SYMBOLOGIES_COUNT_get == IntPtr.Zero)
				id_SC_ALL_SYMBOLOGIES_COUNT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_ALL_SYMBOLOGIES_COUNT_get", "()I");
			try {
				// The value comes straight from Java on each call. Nothing here caches, validates
				// or range-checks it, so callers get whatever the Java method returns.
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_ALL_SYMBOLOGIES_COUNT_get);
			} finally {
			}
		}
	
		/// <summary>
		/// This is the only getter in the file with a long result. Descriptor ()J pairs with
		/// CallStaticLongMethod; changing one without the other makes the lookup or the call
		/// disagree with the Java method.
		/// </summary>
		[Register ("SC_ALL_SYMBOLOGIES_get", "()J", "")]
		public  unsafe static long SC_ALL_SYMBOLOGIES_get ()
		{
			// Keeps its own cached ID separate from the int getters, so resolving any of them does
			// not resolve this one.
			if (id_SC_ALL_SYMBOLOGIES_get == IntPtr.Zero)
				id_SC_ALL_SYMBOLOGIES_get = JNIEnv.GetStaticMethodID (class_ref, "SC_ALL_SYMBOLOGIES_get", "()J");
			try {
				return JNIEnv.CallStaticLongMethod  (class_ref, id_SC_ALL_SYMBOLOGIES_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The camera facing getters each cross into Java on every call. Code that compares a
		/// facing value repeatedly can fetch the value once and reuse it, since only the method ID
		/// is kept here.
		/// </summary>
		[Register ("SC_CAMERA_FACING_DIRECTION_BACK_get", "()I", "")]
		public  unsafe static int SC_CAMERA_FACING_DIRECTION_BACK_get ()
		{
			if (id_SC_CAMERA_FACING_DIRECTION_BACK_get == IntPtr.Zero)
				id_SC_CAMERA_FACING_DIRECTION_BACK_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CAMERA_FACING_DIRECTION_BACK_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CAMERA_FACING_DIRECTION_BACK_get);
			} finally {
			}
		}
	
		/// <summary>
		/// Like its neighbours, this getter keeps its own id_ field. Resolving one facing value
		/// does not resolve the others, so the first call to each getter does its own lookup.
		/// </summary>
		[Register ("SC_CAMERA_FACING_DIRECTION_FRONT_get", "()I", "")]
		public  unsafe static int SC_CAMERA_FACING_DIRECTION_FRONT_get ()
		{
			if (id_SC_CAMERA_FACING_DIRECTION_FRONT_get == IntPtr.Zero)
				id_SC_CAMERA_FACING_DIRECTION_FRONT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CAMERA_FACING_DIRECTION_FRONT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CAMERA_FACING_DIRECTION_FRONT_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The string passed to GetStaticMethodID, not the C# method name, is what must match the
		/// Java method. Renaming this method in C# alone leaves the lookup unchanged.
		/// </summary>
		[Register ("SC_CAMERA_FACING_DIRECTION_UNKNOWN_get", "()I", "")]
		public  unsafe static int SC_CAMERA_FACING_DIRECTION_UNKNOWN_get ()
		{
			if (id_SC_CAMERA_FACING_DIRECTION_UNKNOWN_get == IntPtr.Zero)
				id_SC_CAMERA_FACING_DIRECTION_UNKNOWN_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CAMERA_FACING_DIRECTION_UNKNOWN_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CAMERA_FACING_DIRECTION_UNKNOWN_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The focus mode getters follow the same lookup-then-call order. Swapping the order would
		/// call CallStaticIntMethod with a zero ID on first use.
		/// </summary>
		[Register ("SC_CAMERA_FOCUS_MODE_AUTO_get", "()I", "")]
		public  unsafe static int SC_CAMERA_FOCUS_MODE_AUTO_get ()
		{
			if (id_SC_CAMERA_FOCUS_MODE_AUTO_get == IntPtr.Zero)
				id_SC_CAMERA_FOCUS_MODE_AUTO_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CAMERA_FOCUS_MODE_AUTO_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CAMERA_FOCUS_MODE_AUTO_get);
			} finally {
			}
		}
	
		[Register ("SC_CAMERA_FOCUS_MODE_FIXED_get", "()I", "")]
		public  unsafe static int SC_CAMERA_FOCUS_MODE_FIXED_get ()
		{
			if (id_SC_CAMERA_FOCUS_MODE_FIXED_get == IntPtr.Zero)
				id_SC_CAMERA_FOCUS_MODE_FIXED_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CAMERA_FOCUS_MODE_FIXED_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CAMERA_FOCUS_MODE_FIXED_get);
			} finally {
			}
		}
	
		/// <summary>
		/// Each focus mode value is fetched independently. This code neither compares them nor
		/// checks that they differ, so any such rule must hold on the Java side.
		/// </summary>
		[Register ("SC_CAMERA_FOCUS_MODE_MANUAL_get", "()I", "")]
		public  unsafe static int SC_CAMERA_FOCUS_MODE_MANUAL_get ()
		{
			if (id_SC_CAMERA_FOCUS_MODE_MANUAL_get == IntPtr.Zero)
				id_SC_CAMERA_FOCUS_MODE_MANUAL_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CAMERA_FOCUS_MODE_MANUAL_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CAMERA_FOCUS_MODE_MANUAL_get);
			} finally {
			}
		}
	
		[Register ("SC_CAMERA_FOCUS_MODE_UNKNOWN_get", "()I", "")]
		public  unsafe static int SC_CAMERA_FOCUS_MODE_UNKNOWN_get ()
		{
			if (id_SC_CAMERA_FOCUS_MODE_UNKNOWN_get == IntPtr.Zero)
				id_SC_CAMERA_FOCUS_MODE_UNKNOWN_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CAMERA_FOCUS_MODE_UNKNOWN_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CAMERA_FOCUS_MODE_UNKNOWN_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The checksum getters are int-valued. The digits in each name belong to the Java method
		/// name used for lookup, so that string must match Java character for character.
		/// </summary>
		[Register ("SC_CHECKSUM_MOD_1010_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_MOD_1010_get ()
		{
			if (id_SC_CHECKSUM_MOD_1010_get == IntPtr.Zero)
				id_SC_CHECKSUM_MOD_1010_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_MOD_1010_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_MOD_1010_get);
			} finally {
			}
		}
	
		[Register ("SC_CHECKSUM_MOD_103_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_MOD_103_get ()
		{
			if (id_SC_CHECKSUM_MOD_103_get == IntPtr.Zero)
				id_SC_CHECKSUM_MOD_103_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_MOD_103_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_MOD_103_get);
			} finally {
			}
		}
	
		/// <summary>
		/// This checksum getter and its neighbours differ only in the cached field and the lookup
		/// string. Editing one must keep both of those fields consistent, or one getter ends up
		/// sharing another's cached ID.
		/// </summary>
		[Register ("SC_CHECKSUM_MOD_10_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_MOD_10_get ()
		{
			if (id_SC_CHECKSUM_MOD_10_get == IntPtr.Zero)
				id_SC_CHECKSUM_MOD_10_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_MOD_10_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_MOD_10_get);
			} finally {
			}
		}
	
		[Register ("SC_CHECKSUM_MOD_1110_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_MOD_1110_get ()
		{
			if (id_SC_CHECKSUM_MOD_1110_get == IntPtr.Zero)
				id_SC_CHECKSUM_MOD_1110_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_MOD_1110_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_MOD_1110_get);
			} finally {
			}
		}
	
		[Register ("SC_CHECKSUM_MOD_11_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_MOD_11_get ()
		{
			if (id_SC_CHECKSUM_MOD_11_get == IntPtr.Zero)
				id_SC_CHECKSUM_MOD_11_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_MOD_11_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_MOD_11_get);
			} finally {
			}
		}
	
		[Register ("SC_CHECKSUM_MOD_16_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_MOD_16_get ()
		{
			if (id_SC_CHECKSUM_MOD_16_get == IntPtr.Zero)
				id_SC_CHECKSUM_MOD_16_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_MOD_16_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_MOD_16_get);
			} finally {
			}
		}
	
		[Register ("SC_CHECKSUM_MOD_43_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_MOD_43_get ()
		{
			if (id_SC_CHECKSUM_MOD_43_get == IntPtr.Zero)
				id_SC_CHECKSUM_MOD_43_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_MOD_43_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_MOD_43_get);
			} finally {
			}
		}
	
		[Register ("SC_CHECKSUM_MOD_47_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_MOD_47_get ()
		{
			if (id_SC_CHECKSUM_MOD_47_get == IntPtr.Zero)
				id_SC_CHECKSUM_MOD_47_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_MOD_47_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_MOD_47_get);
			} finally {
			}
		}
	
		/// <summary>
		/// Returns whatever int Java reports for this name. The code gives it no special meaning
		/// and applies it in no branch.
		/// </summary>
		[Register ("SC_CHECKSUM_NONE_get", "()I", "")]
		public  unsafe static int SC_CHECKSUM_NONE_get ()
		{
			if (id_SC_CHECKSUM_NONE_get == IntPtr.Zero)
				id_SC_CHECKSUM_NONE_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CHECKSUM_NONE_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CHECKSUM_NONE_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The code direction getters start here. Each one resolves lazily, so a program that never
		/// calls a given direction getter never looks up its Java method.
		/// </summary>
		[Register ("SC_CODE_DIRECTION_BOTTOM_TO_TOP_get", "()I", "")]
		public  unsafe static int SC_CODE_DIRECTION_BOTTOM_TO_TOP_get ()
		{
			if (id_SC_CODE_DIRECTION_BOTTOM_TO_TOP_get == IntPtr.Zero)
				id_SC_CODE_DIRECTION_BOTTOM_TO_TOP_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_DIRECTION_BOTTOM_TO_TOP_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_DIRECTION_BOTTOM_TO_TOP_get);
			} finally {
			}
		}
	
		[Register ("SC_CODE_DIRECTION_HORIZONTAL_get", "()I", "")]
		public  unsafe static int SC_CODE_DIRECTION_HORIZONTAL_get ()
		{
			if (id_SC_CODE_DIRECTION_HORIZONTAL_get == IntPtr.Zero)
				id_SC_CODE_DIRECTION_HORIZONTAL_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_DIRECTION_HORIZONTAL_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_DIRECTION_HORIZONTAL_get);
			} finally {
			}
		}
	
		[Register ("SC_CODE_DIRECTION_LEFT_TO_RIGHT_get", "()I", "")]
		public  unsafe static int SC_CODE_DIRECTION_LEFT_TO_RIGHT_get ()
		{
			if (id_SC_CODE_DIRECTION_LEFT_TO_RIGHT_get == IntPtr.Zero)
				id_SC_CODE_DIRECTION_LEFT_TO_RIGHT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_DIRECTION_LEFT_TO_RIGHT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_DIRECTION_LEFT_TO_RIGHT_get);
			} finally {
			}
		}
	
		/// <summary>
		/// Like the other directions, this value is read from Java; nothing here derives it from
		/// the other direction getters or combines them.
		/// </summary>
		[Register ("SC_CODE_DIRECTION_NONE_get", "()I", "")]
		public  unsafe static int SC_CODE_DIRECTION_NONE_get ()
		{
			if (id_SC_CODE_DIRECTION_NONE_get == IntPtr.Zero)
				id_SC_CODE_DIRECTION_NONE_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_DIRECTION_NONE_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_DIRECTION_NONE_get);
			} finally {
			}
		}
	
		[Register ("SC_CODE_DIRECTION_RIGHT_TO_LEFT_get", "()I", "")]
		public  unsafe static int SC_CODE_DIRECTION_RIGHT_TO_LEFT_get ()
		{
			if (id_SC_CODE_DIRECTION_RIGHT_TO_LEFT_get == IntPtr.Zero)
				id_SC_CODE_DIRECTION_RIGHT_TO_LEFT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_DIRECTION_RIGHT_TO_LEFT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_DIRECTION_RIGHT_TO_LEFT_get);
			} finally {
			}
		}
	
		[Register ("SC_CODE_DIRECTION_TOP_TO_BOTTOM_get", "()I", "")]
		public  unsafe static int SC_CODE_DIRECTION_TOP_TO_BOTTOM_get ()
		{
			if (id_SC_CODE_DIRECTION_TOP_TO_BOTTOM_get == IntPtr.Zero)
				id_SC_CODE_DIRECTION_TOP_TO_BOTTOM_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_DIRECTION_TOP_TO_BOTTOM_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_DIRECTION_TOP_TO_BOTTOM_get);
			} finally {
			}
		}
	
		[Register ("SC_CODE_DIRECTION_VERTICAL_get", "()I", "")]
		public  unsafe static int SC_CODE_DIRECTION_VERTICAL_get ()
		{
			if (id_SC_CODE_DIRECTION_VERTICAL_get == IntPtr.Zero)
				id_SC_CODE_DIRECTION_VERTICAL_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_DIRECTION_VERTICAL_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_DIRECTION_VERTICAL_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The code location getters return separate int values. This code combines none of them,
		/// so any combining happens outside this file.
		/// </summary>
		[Register ("SC_CODE_LOCATION_HINT_get", "()I", "")]
		public  unsafe static int SC_CODE_LOCATION_HINT_get ()
		{
			if (id_SC_CODE_LOCATION_HINT_get == IntPtr.Zero)
				id_SC_CODE_LOCATION_HINT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_LOCATION_HINT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_LOCATION_HINT_get);
			} finally {
			}
		}
	
		[Register ("SC_CODE_LOCATION_IGNORE_get", "()I", "")]
		public  unsafe static int SC_CODE_LOCATION_IGNORE_get ()
		{
			if (id_SC_CODE_LOCATION_IGNORE_get == IntPtr.Zero)
				id_SC_CODE_LOCATION_IGNORE_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_LOCATION_IGNORE_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_LOCATION_IGNORE_get);
			} finally {
			}
		}
	
		[Register ("SC_CODE_LOCATION_RESTRICT_get", "()I", "")]
		public  unsafe static int SC_CODE_LOCATION_RESTRICT_get ()
		{
			if (id_SC_CODE_LOCATION_RESTRICT_get == IntPtr.Zero)
				id_SC_CODE_LOCATION_RESTRICT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_CODE_LOCATION_RESTRICT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_CODE_LOCATION_RESTRICT_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The composite flag getters each return one int per call. No bitwise combination or
		/// masking is done here, so none is required by this code.
		/// </summary>
		[Register ("SC_COMPOSITE_FLAG_GS1_A_get", "()I", "")]
		public  unsafe static int SC_COMPOSITE_FLAG_GS1_A_get ()
		{
			if (id_SC_COMPOSITE_FLAG_GS1_A_get == IntPtr.Zero)
				id_SC_COMPOSITE_FLAG_GS1_A_get = JNIEnv.GetStaticMethodID (class_ref, "SC_COMPOSITE_FLAG_GS1_A_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_COMPOSITE_FLAG_GS1_A_get);
			} finally {
			}
		}
	
		[Register ("SC_COMPOSITE_FLAG_GS1_B_get", "()I", "")]
		public  unsafe static int SC_COMPOSITE_FLAG_GS1_B_get ()
		{
			if (id_SC_COMPOSITE_FLAG_GS1_B_get == IntPtr.Zero)
				id_SC_COMPOSITE_FLAG_GS1_B_get = JNIEnv.GetStaticMethodID (class_ref, "SC_COMPOSITE_FLAG_GS1_B_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_COMPOSITE_FLAG_GS1_B_get);
			} finally {
			}
		}
	
		[Register ("SC_COMPOSITE_FLAG_GS1_C_get", "()I", "")]
		public  unsafe static int SC_COMPOSITE_FLAG_GS1_C_get ()
		{
			if (id_SC_COMPOSITE_FLAG_GS1_C_get == IntPtr.Zero)
				id_SC_COMPOSITE_FLAG_GS1_C_get = JNIEnv.GetStaticMethodID (class_ref, "SC_COMPOSITE_FLAG_GS1_C_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_COMPOSITE_FLAG_GS1_C_get);
			} finally {
			}
		}
	
		[Register ("SC_COMPOSITE_FLAG_LINKED_get", "()I", "")]
		public  unsafe static int SC_COMPOSITE_FLAG_LINKED_get ()
		{
			if (id_SC_COMPOSITE_FLAG_LINKED_get == IntPtr.Zero)
				id_SC_COMPOSITE_FLAG_LINKED_get = JNIEnv.GetStaticMethodID (class_ref, "SC_COMPOSITE_FLAG_LINKED_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_COMPOSITE_FLAG_LINKED_get);
			} finally {
			}
		}
	
		/// <summary>
		/// These getters behave the same as the other composite flags: one cached ID, one Java
		/// call, and the result returned unchanged.
		/// </summary>
		[Register ("SC_COMPOSITE_FLAG_NONE_get", "()I", "")]
		public  unsafe static int SC_COMPOSITE_FLAG_NONE_get ()
		{
			if (id_SC_COMPOSITE_FLAG_NONE_get == IntPtr.Zero)
				id_SC_COMPOSITE_FLAG_NONE_get = JNIEnv.GetStaticMethodID (class_ref, "SC_COMPOSITE_FLAG_NONE_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_COMPOSITE_FLAG_NONE_get);
			} finally {
			}
		}
	
		[Register ("SC_COMPOSITE_FLAG_UNKNOWN_get", "()I", "")]
		public  unsafe static int SC_COMPOSITE_FLAG_UNKNOWN_get ()
		{
			if (id_SC_COMPOSITE_FLAG_UNKNOWN_get == IntPtr.Zero)
				id_SC_COMPOSITE_FLAG_UNKNOWN_get = JNIEnv.GetStaticMethodID (class_ref, "SC_COMPOSITE_FLAG_UNKNOWN_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_COMPOSITE_FLAG_UNKNOWN_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The device orientation getters start here. Because values are re-read per call, any
		/// value the Java side changes between calls shows up on the next call.
		/// </summary>
		[Register ("SC_DEVICE_ORIENTATION_LANDSCAPE_LEFT_get", "()I", "")]
		public  unsafe static int SC_DEVICE_ORIENTATION_LANDSCAPE_LEFT_get ()
		{
			if (id_SC_DEVICE_ORIENTATION_LANDSCAPE_LEFT_get == IntPtr.Zero)
				id_SC_DEVICE_ORIENTATION_LANDSCAPE_LEFT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_DEVICE_ORIENTATION_LANDSCAPE_LEFT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_DEVICE_ORIENTATION_LANDSCAPE_LEFT_get);
			} finally {
			}
		}
	
		[Register ("SC_DEVICE_ORIENTATION_LANDSCAPE_RIGHT_get", "()I", "")]
		public  unsafe static int SC_DEVICE_ORIENTATION_LANDSCAPE_RIGHT_get ()
		{
			if (id_SC_DEVICE_ORIENTATION_LANDSCAPE_RIGHT_get == IntPtr.Zero)
				id_SC_DEVICE_ORIENTATION_LANDSCAPE_RIGHT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_DEVICE_ORIENTATION_LANDSCAPE_RIGHT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_DEVICE_ORIENTATION_LANDSCAPE_RIGHT_get);
			} finally {
			}
		}
	
		/// <summary>
		/// This method's Java name is the longest lookup string in the file. It is matched exactly
		/// by GetStaticMethodID, including the UPSIDE_DOWN suffix before _get.
		/// </summary>
		[Register ("SC_DEVICE_ORIENTATION_PORTRAIT_UPSIDE_DOWN_get", "()I", "")]
		public  unsafe static int SC_DEVICE_ORIENTATION_PORTRAIT_UPSIDE_DOWN_get ()
		{
			if (id_SC_DEVICE_ORIENTATION_PORTRAIT_UPSIDE_DOWN_get == IntPtr.Zero)
				id_SC_DEVICE_ORIENTATION_PORTRAIT_UPSIDE_DOWN_get = JNIEnv.GetStaticMethodID (class_ref, "SC_DEVICE_ORIENTATION_PORTRAIT_UPSIDE_DOWN_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_DEVICE_ORIENTATION_PORTRAIT_UPSIDE_DOWN_get);
			} finally {
			}
		}
	
		[Register ("SC_DEVICE_ORIENTATION_PORTRAIT_get", "()I", "")]
		public  unsafe static int SC_DEVICE_ORIENTATION_PORTRAIT_get ()
		{
			if (id_SC_DEVICE_ORIENTATION_PORTRAIT_get == IntPtr.Zero)
				id_SC_DEVICE_ORIENTATION_PORTRAIT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_DEVICE_ORIENTATION_PORTRAIT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_DEVICE_ORIENTATION_PORTRAIT_get);
			} finally {
			}
		}
	
		[Register ("SC_DEVICE_ORIENTATION_UNKNOWN_get", "()I", "")]
		public  unsafe static int SC_DEVICE_ORIENTATION_UNKNOWN_get ()
		{
			if (id_SC_DEVICE_ORIENTATION_UNKNOWN_get == IntPtr.Zero)
				id_SC_DEVICE_ORIENTATION_UNKNOWN_get = JNIEnv.GetStaticMethodID (class_ref, "SC_DEVICE_ORIENTATION_UNKNOWN_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_DEVICE_ORIENTATION_UNKNOWN_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The focus range getters follow the same pattern: the ID is resolved on first call and
		/// the Java static method runs on every call.
		/// </summary>
		[Register ("SC_FOCUS_RANGE_FAR_get", "()I", "")]
		public  unsafe static int SC_FOCUS_RANGE_FAR_get ()
		{
			if (id_SC_FOCUS_RANGE_FAR_get == IntPtr.Zero)
				id_SC_FOCUS_RANGE_FAR_get = JNIEnv.GetStaticMethodID (class_ref, "SC_FOCUS_RANGE_FAR_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_FOCUS_RANGE_FAR_get);
			} finally {
			}
		}
	
		[Register ("SC_FOCUS_RANGE_FULL_get", "()I", "")]
		public  unsafe static int SC_FOCUS_RANGE_FULL_get ()
		{
			if (id_SC_FOCUS_RANGE_FULL_get == IntPtr.Zero)
				id_SC_FOCUS_RANGE_FULL_get = JNIEnv.GetStaticMethodID (class_ref, "SC_FOCUS_RANGE_FULL_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_FOCUS_RANGE_FULL_get);
			} finally {
			}
		}
	
		[Register ("SC_FOCUS_RANGE_NEAR_get", "()I", "")]
		public  unsafe static int SC_FOCUS_RANGE_NEAR_get ()
		{
			if (id_SC_FOCUS_RANGE_NEAR_get == IntPtr.Zero)
				id_SC_FOCUS_RANGE_NEAR_get = JNIEnv.GetStaticMethodID (class_ref, "SC_FOCUS_RANGE_NEAR_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_FOCUS_RANGE_NEAR_get);
			} finally {
			}
		}
	
		/// <summary>
		/// The focus trigger getters start here. Each one keeps its own cached ID like all earlier
		/// getters, so adding a getter needs a new id_ field of its own.
		/// </summary>
		[Register ("SC_FOCUS_TRIGGER_AT_POINT_get", "()I", "")]
		public  unsafe static int SC_FOCUS_TRIGGER_AT_POINT_get ()
		{
			if (id_SC_FOCUS_TRIGGER_AT_POINT_get == IntPtr.Zero)
				id_SC_FOCUS_TRIGGER_AT_POINT_get = JNIEnv.GetStaticMethodID (class_ref, "SC_FOCUS_TRIGGER_AT_POINT_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_FOCUS_TRIGGER_AT_POINT_get);
			} finally {
			}
		}
	
		/// <summary>
		/// This is the last getter in the file. Its cached ID and lookup string must stay paired
		/// exactly as in every getter above.
		/// </summary>
		[Register ("SC_FOCUS_TRIGGER_CONTINUOUS_get", "()I", "")]
		public  unsafe static int SC_FOCUS_TRIGGER_CONTINUOUS_get ()
		{
			if (id_SC_FOCUS_TRIGGER_CONTINUOUS_get == IntPtr.Zero)
				id_SC_FOCUS_TRIGGER_CONTINUOUS_get = JNIEnv.GetStaticMethodID (class_ref, "SC_FOCUS_TRIGGER_CONTINUOUS_get", "()I");
			try {
				return JNIEnv.CallStaticIntMethod  (class_ref, id_SC_FOCUS_TRIGGER_CONTINUOUS_get);
			} finally {
			}
		}
	}
}
