/*
 * Gives C# access to a set of static Java methods on one bound class, with one wrapper for each
 * Java method. The wrappers are named as constructors, field getters and setters, deleters and two
 * array helpers. Each wrapper first finds its JNI method ID against class_ref, using the Java name
 * and signature, and keeps it in a static field so the lookup runs only on first use. It then
 * packs its arguments in order into a stack-allocated JValue buffer and makes one static JNI call
 * whose return type matches the last letter of the signature. Values such as p0 are plain longs
 * that pass straight through, and nothing here checks or tracks them. The string and byte-array
 * wrappers also convert between managed and Java objects and release the local references they
 * create.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Java.Lang;
using Java.Util;
using System;

#pragma warning disable 1591

namespace DraveLix.Android.Recognition {
  public partial class Native : global::Java.Lang.Object {
    /// <summary>
    /// Passes two longs to the Java static method ScQuadrilateral_top_right_set. The signature
    /// (JJ)V decodes as two jlong parameters and a void return, so both C# longs go through
    /// unchanged and nothing comes back.
    /// </summary>
    [global::Android.Runtime.Register("ScQuadrilateral_top_right_set", "(JJ)V", "")]
    public static unsafe void ScQuadrilateral_top_right_set(long p0, long p1)
    {
      // A zero field means the method ID has not been looked up yet. If two threads get here at
      // the same time, each does the lookup and stores the ID for the same class and method, so
      // the race only repeats the work.
      if (id_ScQuadrilateral_top_right_set_JJ == IntPtr.Zero) {
        id_ScQuadrilateral_top_right_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScQuadrilateral_top_right_set", "(JJ)V");
      }
      // stackalloc puts the argument buffer on the stack, so a call allocates nothing on the GC
      // heap and the buffer goes away on return. Its slot count must equal the number of
      // parameters in the JNI signature.
      var __args = stackalloc global::Android.Runtime.JValue[2];
      __args[0] = new JValue(p0);
      // Slot order must follow the signature's parameter order: slot 0 is p0 and slot 1 is p1.
      __args[1] = new JValue(p1);
      JNIEnv.CallStaticVoidMethod(class_ref, id_ScQuadrilateral_top_right_set_JJ, __args);
    }

    /// <summary>
    /// Signature (J)J takes one jlong and returns one jlong. The Java result is returned as is,
    /// with no check for zero.
    /// </summary>
    [global::Android.Runtime.Register("ScRectangleF_position_get", "(J)J", "")]
    public static unsafe long ScRectangleF_position_get(long p0)
    {
      // The name and signature string here must match the Register attribute and the Java
      // declaration exactly, or the lookup fails on the first call.
      if (id_ScRectangleF_position_get_J == IntPtr.Zero) {
        id_ScRectangleF_position_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScRectangleF_position_get", "(J)J");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      // CallStaticLongMethod is chosen because the return letter is J. A call for a different
      // return type would misread the result.
      return JNIEnv.CallStaticLongMethod(class_ref, id_ScRectangleF_position_get_J, __args);
    }

    /// <summary>
    /// Setter form (JJ)V: the first long picks the target and the second is the value written. Both
    /// travel as jlong.
    /// </summary>
    [global::Android.Runtime.Register("ScRectangleF_position_set", "(JJ)V", "")]
    public static unsafe void ScRectangleF_position_set(long p0, long p1)
    {
      if (id_ScRectangleF_position_set_JJ == IntPtr.Zero) {
        id_ScRectangleF_position_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScRectangleF_position_set", "(JJ)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[2];
      __args[0] = new JValue(p0);
      __args[1] = new JValue(p1);
      // Returns nothing, so whether the write took effect can only be seen by calling the matching
      // getter afterwards.
      JNIEnv.CallStaticVoidMethod(class_ref, id_ScRectangleF_position_set_JJ, __args);
    }

    /// <summary>
    /// Same shape as ScRectangleF_position_get: one long in and one long out, with the Java name
    /// changed.
    /// </summary>
    [global::Android.Runtime.Register("ScRectangleF_size_get", "(J)J", "")]
    public static unsafe long ScRectangleF_size_get(long p0)
    {
      if (id_ScRectangleF_size_get_J == IntPtr.Zero) {
        id_ScRectangleF_size_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScRectangleF_size_get", "(J)J");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      return JNIEnv.CallStaticLongMethod(class_ref, id_ScRectangleF_size_get_J, __args);
    }

    /// <summary>
    /// Setter form (JJ)V with the same two-slot packing as ScRectangleF_position_set.
    /// </summary>
    [global::Android.Runtime.Register("ScRectangleF_size_set", "(JJ)V", "")]
    public static unsafe void ScRectangleF_size_set(long p0, long p1)
    {
      if (id_ScRectangleF_size_set_JJ == IntPtr.Zero) {
        id_ScRectangleF_size_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "ScRectangleF_size_set", "(JJ)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[2];
      __args[0] = new JValue(p0);
      __args[1] = new JValue(p1);
      JNIEnv.CallStaticVoidMethod(class_ref, id_ScRectangleF_size_set_JJ, __args);
    }

    /// <summary>
    /// Signature (J)F returns a jfloat, which maps to C# float, so CallStaticFloatMethod reads the
    /// result.
    /// </summary>
    [global::Android.Runtime.Register("ScSizeF_height_get", "(J)F", "")]
    public static unsafe float ScSizeF_height_get(long p0)
    {
      if (id_ScSizeF_height_get_J == IntPtr.Zero) {
        id_ScSizeF_height_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScSizeF_height_get", "(J)F");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      return JNIEnv.CallStaticFloatMethod(class_ref, id_ScSizeF_height_get_J, __args);
    }

    /// <summary>
    /// Signature (JF)V: the second JNI parameter is a jfloat, so p1 is declared as float.
    /// </summary>
    [global::Android.Runtime.Register("ScSizeF_height_set", "(JF)V", "")]
    public static unsafe void ScSizeF_height_set(long p0, float p1)
    {
      if (id_ScSizeF_height_set_JF == IntPtr.Zero) {
        id_ScSizeF_height_set_JF = JNIEnv.GetStaticMethodID(class_ref, "ScSizeF_height_set", "(JF)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[2];
      __args[0] = new JValue(p0);
      // JValue's constructor overload follows the C# type of p1, so the float slot is filled to
      // match F in the signature.
      __args[1] = new JValue(p1);
      JNIEnv.CallStaticVoidMethod(class_ref, id_ScSizeF_height_set_JF, __args);
    }

    /// <summary>
    /// Float getter with the same (J)F shape as ScSizeF_height_get.
    /// </summary>
    [global::Android.Runtime.Register("ScSizeF_width_get", "(J)F", "")]
    public static unsafe float ScSizeF_width_get(long p0)
    {
      if (id_ScSizeF_width_get_J == IntPtr.Zero) {
        id_ScSizeF_width_get_J = JNIEnv.GetStaticMethodID(class_ref, "ScSizeF_width_get", "(J)F");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      return JNIEnv.CallStaticFloatMethod(class_ref, id_ScSizeF_width_get_J, __args);
    }

    /// <summary>
    /// Float setter with the same (JF)V shape as ScSizeF_height_set.
    /// </summary>
    [global::Android.Runtime.Register("ScSizeF_width_set", "(JF)V", "")]
    public static unsafe void ScSizeF_width_set(long p0, float p1)
    {
      if (id_ScSizeF_width_set_JF == IntPtr.Zero) {
        id_ScSizeF_width_set_JF = JNIEnv.GetStaticMethodID(class_ref, "ScSizeF_width_set", "(JF)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[2];
      __args[0] = new JValue(p0);
      __args[1] = new JValue(p1);
      JNIEnv.CallStaticVoidMethod(class_ref, id_ScSizeF_width_set_JF, __args);
    }

    /// <summary>
    /// Signature (J)Ljava/lang/String; returns a Java string object, which is turned into a managed
    /// string before returning.
    /// </summary>
    [global::Android.Runtime.Register("SpData_c_str_get", "(J)Ljava/lang/String;", "")]
    public static unsafe string SpData_c_str_get(long p0)
    {
      if (id_SpData_c_str_get_J == IntPtr.Zero) {
        id_SpData_c_str_get_J = JNIEnv.GetStaticMethodID(class_ref, "SpData_c_str_get", "(J)Ljava/lang/String;");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      // TransferLocalRef gives GetString the local reference produced by the call. GetString reads
      // the characters into a managed string and releases that reference, so repeated calls do not
      // pile up local references.
      return JNIEnv.GetString(JNIEnv.CallStaticObjectMethod(class_ref, id_SpData_c_str_get_J, __args), JniHandleOwnership.TransferLocalRef);
    }

    /// <summary>
    /// Signature (JLjava/lang/String;)V: after the long, the managed string is sent as a
    /// java.lang.String object reference.
    /// </summary>
    [global::Android.Runtime.Register("SpData_c_str_set", "(JLjava/lang/String;)V", "")]
    public static unsafe void SpData_c_str_set(long p0, string p1)
    {
      if (id_SpData_c_str_set_JLjava_lang_String_ == IntPtr.Zero) {
        id_SpData_c_str_set_JLjava_lang_String_ = JNIEnv.GetStaticMethodID(class_ref, "SpData_c_str_set", "(JLjava/lang/String;)V");
      }
      // NewString makes a new Java string and returns a local reference owned by this method. The
      // reference is stored nowhere else, so it must be released here.
      IntPtr native_p1 = JNIEnv.NewString(p1);
      try {
        var __args = stackalloc global::Android.Runtime.JValue[2];
        __args[0] = new JValue(p0);
        __args[1] = new JValue(native_p1);
        JNIEnv.CallStaticVoidMethod(class_ref, id_SpData_c_str_set_JLjava_lang_String_, __args);
      } finally {
        JNIEnv.DeleteLocalRef(native_p1);
      }
    }

    /// <summary>
    /// Signature (J)[B returns a Java byte array, which is copied into a new managed byte[].
    /// </summary>
    [global::Android.Runtime.Register("SpData_data_get", "(J)[B", "")]
    public static unsafe byte[] SpData_data_get(long p0)
    {
      if (id_SpData_data_get_J == IntPtr.Zero) {
        id_SpData_data_get_J = JNIEnv.GetStaticMethodID(class_ref, "SpData_data_get", "(J)[B");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      // GetArray copies the Java elements into a managed array of the given element type and takes
      // over the local reference through TransferLocalRef. The cast to byte[] holds because
      // typeof(byte) is passed as the element type.
      return (byte[]) JNIEnv.GetArray(JNIEnv.CallStaticObjectMethod(class_ref, id_SpData_data_get_J, __args), JniHandleOwnership.TransferLocalRef, typeof (byte));
    }

    /// <summary>
    /// Sends a managed byte array to Java as a jbyteArray, then copies the Java array's contents
    /// back into p1. Any writes the Java method makes to the array during the call therefore show
    /// up in the caller's array.
    /// </summary>
    [global::Android.Runtime.Register("SpData_data_set", "(J[B)V", "")]
    public static unsafe void SpData_data_set(long p0, byte[] p1)
    {
      if (id_SpData_data_set_JarrayB == IntPtr.Zero) {
        id_SpData_data_set_JarrayB = JNIEnv.GetStaticMethodID(class_ref, "SpData_data_set", "(J[B)V");
      }
      // NewArray makes a Java byte array that holds a copy of p1. For example, p1 = {1, 2, 3}
      // becomes a three-element Java array that the called method may read or change.
      IntPtr native_p1 = JNIEnv.NewArray(p1);
      try {
        var __args = stackalloc global::Android.Runtime.JValue[2];
        __args[0] = new JValue(p0);
        __args[1] = new JValue(native_p1);
        JNIEnv.CallStaticVoidMethod(class_ref, id_SpData_data_set_JarrayB, __args);
      } finally {
        // When p1 is null, the copy-back, the delete and KeepAlive are all skipped.
        if (p1 != null) {
          // The copy-back has to come before DeleteLocalRef, because the reference must still be
          // valid to read from. Doing them in the other order would read through a released
          // reference.
          JNIEnv.CopyArray(native_p1, p1);
          JNIEnv.DeleteLocalRef(native_p1);
          // Keeps p1 reachable until the copy-back into it has finished.
          GC.KeepAlive(p1);
        }
      }
    }

    [global::Android.Runtime.Register("SpData_flags_get", "(J)I", "")]
    public static unsafe int SpData_flags_get(long p0)
    {
      if (id_SpData_flags_get_J == IntPtr.Zero) {
        id_SpData_flags_get_J = JNIEnv.GetStaticMethodID(class_ref, "SpData_flags_get", "(J)I");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      return JNIEnv.CallStaticIntMethod(class_ref, id_SpData_flags_get_J, __args);
    }

    /// <summary>
    /// Signature (JI)V: p1 is an int, so the int overload of JValue fills slot 1 to match I.
    /// </summary>
    [global::Android.Runtime.Register("SpData_flags_set", "(JI)V", "")]
    public static unsafe void SpData_flags_set(long p0, int p1)
    {
      if (id_SpData_flags_set_JI == IntPtr.Zero) {
        id_SpData_flags_set_JI = JNIEnv.GetStaticMethodID(class_ref, "SpData_flags_set", "(JI)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[2];
      __args[0] = new JValue(p0);
      __args[1] = new JValue(p1);
      JNIEnv.CallStaticVoidMethod(class_ref, id_SpData_flags_set_JI, __args);
    }

    /// <summary>
    /// Getter with signature (J)J. The long result is returned unchanged.
    /// </summary>
    [global::Android.Runtime.Register("SpData_length_get", "(J)J", "")]
    public static unsafe long SpData_length_get(long p0)
    {
      if (id_SpData_length_get_J == IntPtr.Zero) {
        id_SpData_length_get_J = JNIEnv.GetStaticMethodID(class_ref, "SpData_length_get", "(J)J");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      return JNIEnv.CallStaticLongMethod(class_ref, id_SpData_length_get_J, __args);
    }

    /// <summary>
    /// Setter with signature (JJ)V. The second long is written through the Java method and nothing
    /// is returned.
    /// </summary>
    [global::Android.Runtime.Register("SpData_length_set", "(JJ)V", "")]
    public static unsafe void SpData_length_set(long p0, long p1)
    {
      if (id_SpData_length_set_JJ == IntPtr.Zero) {
        id_SpData_length_set_JJ = JNIEnv.GetStaticMethodID(class_ref, "SpData_length_set", "(JJ)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[2];
      __args[0] = new JValue(p0);
      __args[1] = new JValue(p1);
      JNIEnv.CallStaticVoidMethod(class_ref, id_SpData_length_set_JJ, __args);
    }

    /// <summary>
    /// Passes one long to the void Java static method delete_ScEncodingArray. The wrapper keeps no
    /// record of the values it has passed, so it does nothing to stop the same value being passed
    /// twice.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScEncodingArray", "(J)V", "")]
    public static unsafe void Delete_ScEncodingArray(long p0)
    {
      if (id_delete_ScEncodingArray_J == IntPtr.Zero) {
        id_delete_ScEncodingArray_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScEncodingArray", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      // The single long is the only argument, so the buffer has one slot to match (J)V.
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScEncodingArray_J, __args);
    }

    /// <summary>
    /// One-long void call with the same pattern as Delete_ScEncodingArray, aimed at
    /// delete_ScEncodingRange.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScEncodingRange", "(J)V", "")]
    public static unsafe void Delete_ScEncodingRange(long p0)
    {
      if (id_delete_ScEncodingRange_J == IntPtr.Zero) {
        id_delete_ScEncodingRange_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScEncodingRange", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScEncodingRange_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScError. Like every wrapper here, it does not check p0 for zero
    /// before the call.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScError", "(J)V", "")]
    public static unsafe void Delete_ScError(long p0)
    {
      if (id_delete_ScError_J == IntPtr.Zero) {
        id_delete_ScError_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScError", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScError_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScFocusEvent. Its method ID is cached separately from that of
    /// new_ScFocusEvent.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScFocusEvent", "(J)V", "")]
    public static unsafe void Delete_ScFocusEvent(long p0)
    {
      if (id_delete_ScFocusEvent_J == IntPtr.Zero) {
        id_delete_ScFocusEvent_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScFocusEvent", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScFocusEvent_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScFocusOptions, with the same lazy lookup and single-slot
    /// buffer.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScFocusOptions", "(J)V", "")]
    public static unsafe void Delete_ScFocusOptions(long p0)
    {
      if (id_delete_ScFocusOptions_J == IntPtr.Zero) {
        id_delete_ScFocusOptions_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScFocusOptions", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScFocusOptions_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScImagePlane.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScImagePlane", "(J)V", "")]
    public static unsafe void Delete_ScImagePlane(long p0)
    {
      if (id_delete_ScImagePlane_J == IntPtr.Zero) {
        id_delete_ScImagePlane_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScImagePlane", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScImagePlane_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScObjectTrackerDebugCallbacks. The name and signature must
    /// match the Java declaration exactly for the first lookup to succeed.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScObjectTrackerDebugCallbacks", "(J)V", "")]
    public static unsafe void Delete_ScObjectTrackerDebugCallbacks(long p0)
    {
      if (id_delete_ScObjectTrackerDebugCallbacks_J == IntPtr.Zero) {
        id_delete_ScObjectTrackerDebugCallbacks_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScObjectTrackerDebugCallbacks", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScObjectTrackerDebugCallbacks_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScPoint.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScPoint", "(J)V", "")]
    public static unsafe void Delete_ScPoint(long p0)
    {
      if (id_delete_ScPoint_J == IntPtr.Zero) {
        id_delete_ScPoint_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScPoint", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScPoint_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScPointF. It is a distinct Java method from delete_ScPoint,
    /// with its own cached ID.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScPointF", "(J)V", "")]
    public static unsafe void Delete_ScPointF(long p0)
    {
      if (id_delete_ScPointF_J == IntPtr.Zero) {
        id_delete_ScPointF_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScPointF", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScPointF_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScProcessFrameResult.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScProcessFrameResult", "(J)V", "")]
    public static unsafe void Delete_ScProcessFrameResult(long p0)
    {
      if (id_delete_ScProcessFrameResult_J == IntPtr.Zero) {
        id_delete_ScProcessFrameResult_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScProcessFrameResult", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScProcessFrameResult_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScQuadrilateral.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScQuadrilateral", "(J)V", "")]
    public static unsafe void Delete_ScQuadrilateral(long p0)
    {
      if (id_delete_ScQuadrilateral_J == IntPtr.Zero) {
        id_delete_ScQuadrilateral_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScQuadrilateral", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScQuadrilateral_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScRectangleF.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScRectangleF", "(J)V", "")]
    public static unsafe void Delete_ScRectangleF(long p0)
    {
      if (id_delete_ScRectangleF_J == IntPtr.Zero) {
        id_delete_ScRectangleF_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScRectangleF", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScRectangleF_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_ScSizeF.
    /// </summary>
    [global::Android.Runtime.Register("delete_ScSizeF", "(J)V", "")]
    public static unsafe void Delete_ScSizeF(long p0)
    {
      if (id_delete_ScSizeF_J == IntPtr.Zero) {
        id_delete_ScSizeF_J = JNIEnv.GetStaticMethodID(class_ref, "delete_ScSizeF", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_ScSizeF_J, __args);
    }

    /// <summary>
    /// One-long void call to delete_SpData.
    /// </summary>
    [global::Android.Runtime.Register("delete_SpData", "(J)V", "")]
    public static unsafe void Delete_SpData(long p0)
    {
      if (id_delete_SpData_J == IntPtr.Zero) {
        id_delete_SpData_J = JNIEnv.GetStaticMethodID(class_ref, "delete_SpData", "(J)V");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      JNIEnv.CallStaticVoidMethod(class_ref, id_delete_SpData_J, __args);
    }

    /// <summary>
    /// Signature ()J takes no arguments. No buffer is built, so the method needs no unsafe
    /// modifier, and the long from Java is returned unchanged.
    /// </summary>
    [global::Android.Runtime.Register("new_ScEncodingArray", "()J", "")]
    public static long New_ScEncodingArray()
    {
      if (id_new_ScEncodingArray == IntPtr.Zero) {
        id_new_ScEncodingArray = JNIEnv.GetStaticMethodID(class_ref, "new_ScEncodingArray", "()J");
      }
      // This CallStaticLongMethod overload takes no argument pointer, which matches the empty
      // parameter list in ()J.
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScEncodingArray);
    }

    /// <summary>
    /// No-argument long call to new_ScEncodingRange, with the same shape as New_ScEncodingArray.
    /// </summary>
    [global::Android.Runtime.Register("new_ScEncodingRange", "()J", "")]
    public static long New_ScEncodingRange()
    {
      if (id_new_ScEncodingRange == IntPtr.Zero) {
        id_new_ScEncodingRange = JNIEnv.GetStaticMethodID(class_ref, "new_ScEncodingRange", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScEncodingRange);
    }

    /// <summary>
    /// No-argument long call to new_ScError. The result is not checked for zero before it is
    /// returned.
    /// </summary>
    [global::Android.Runtime.Register("new_ScError", "()J", "")]
    public static long New_ScError()
    {
      if (id_new_ScError == IntPtr.Zero) {
        id_new_ScError = JNIEnv.GetStaticMethodID(class_ref, "new_ScError", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScError);
    }

    /// <summary>
    /// No-argument long call to new_ScFocusEvent.
    /// </summary>
    [global::Android.Runtime.Register("new_ScFocusEvent", "()J", "")]
    public static long New_ScFocusEvent()
    {
      if (id_new_ScFocusEvent == IntPtr.Zero) {
        id_new_ScFocusEvent = JNIEnv.GetStaticMethodID(class_ref, "new_ScFocusEvent", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScFocusEvent);
    }

    /// <summary>
    /// No-argument long call to new_ScFocusOptions.
    /// </summary>
    [global::Android.Runtime.Register("new_ScFocusOptions", "()J", "")]
    public static long New_ScFocusOptions()
    {
      if (id_new_ScFocusOptions == IntPtr.Zero) {
        id_new_ScFocusOptions = JNIEnv.GetStaticMethodID(class_ref, "new_ScFocusOptions", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScFocusOptions);
    }

    /// <summary>
    /// No-argument long call to new_ScImagePlane.
    /// </summary>
    [global::Android.Runtime.Register("new_ScImagePlane", "()J", "")]
    public static long New_ScImagePlane()
    {
      if (id_new_ScImagePlane == IntPtr.Zero) {
        id_new_ScImagePlane = JNIEnv.GetStaticMethodID(class_ref, "new_ScImagePlane", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScImagePlane);
    }

    /// <summary>
    /// No-argument long call to new_ScObjectTrackerDebugCallbacks.
    /// </summary>
    [global::Android.Runtime.Register("new_ScObjectTrackerDebugCallbacks", "()J", "")]
    public static long New_ScObjectTrackerDebugCallbacks()
    {
      if (id_new_ScObjectTrackerDebugCallbacks == IntPtr.Zero) {
        id_new_ScObjectTrackerDebugCallbacks = JNIEnv.GetStaticMethodID(class_ref, "new_ScObjectTrackerDebugCallbacks", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScObjectTrackerDebugCallbacks);
    }

    /// <summary>
    /// No-argument long call to new_ScPoint.
    /// </summary>
    [global::Android.Runtime.Register("new_ScPoint", "()J", "")]
    public static long New_ScPoint()
    {
      if (id_new_ScPoint == IntPtr.Zero) {
        id_new_ScPoint = JNIEnv.GetStaticMethodID(class_ref, "new_ScPoint", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScPoint);
    }

    /// <summary>
    /// No-argument long call to new_ScPointF.
    /// </summary>
    [global::Android.Runtime.Register("new_ScPointF", "()J", "")]
    public static long New_ScPointF()
    {
      if (id_new_ScPointF == IntPtr.Zero) {
        id_new_ScPointF = JNIEnv.GetStaticMethodID(class_ref, "new_ScPointF", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScPointF);
    }

    /// <summary>
    /// No-argument long call to new_ScProcessFrameResult.
    /// </summary>
    [global::Android.Runtime.Register("new_ScProcessFrameResult", "()J", "")]
    public static long New_ScProcessFrameResult()
    {
      if (id_new_ScProcessFrameResult == IntPtr.Zero) {
        id_new_ScProcessFrameResult = JNIEnv.GetStaticMethodID(class_ref, "new_ScProcessFrameResult", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScProcessFrameResult);
    }

    /// <summary>
    /// No-argument long call to new_ScQuadrilateral.
    /// </summary>
    [global::Android.Runtime.Register("new_ScQuadrilateral", "()J", "")]
    public static long New_ScQuadrilateral()
    {
      if (id_new_ScQuadrilateral == IntPtr.Zero) {
        id_new_ScQuadrilateral = JNIEnv.GetStaticMethodID(class_ref, "new_ScQuadrilateral", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScQuadrilateral);
    }

    /// <summary>
    /// No-argument long call to new_ScRectangleF.
    /// </summary>
    [global::Android.Runtime.Register("new_ScRectangleF", "()J", "")]
    public static long New_ScRectangleF()
    {
      if (id_new_ScRectangleF == IntPtr.Zero) {
        id_new_ScRectangleF = JNIEnv.GetStaticMethodID(class_ref, "new_ScRectangleF", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScRectangleF);
    }

    /// <summary>
    /// No-argument long call to new_ScSizeF.
    /// </summary>
    [global::Android.Runtime.Register("new_ScSizeF", "()J", "")]
    public static long New_ScSizeF()
    {
      if (id_new_ScSizeF == IntPtr.Zero) {
        id_new_ScSizeF = JNIEnv.GetStaticMethodID(class_ref, "new_ScSizeF", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_ScSizeF);
    }

    /// <summary>
    /// No-argument long call to new_SpData.
    /// </summary>
    [global::Android.Runtime.Register("new_SpData", "()J", "")]
    public static long New_SpData()
    {
      if (id_new_SpData == IntPtr.Zero) {
        id_new_SpData = JNIEnv.GetStaticMethodID(class_ref, "new_SpData", "()J");
      }
      return JNIEnv.CallStaticLongMethod(class_ref, id_new_SpData);
    }

    /// <summary>
    /// Signature (JJ)J passes p0 and p1 and returns the long the Java method gives. This side does
    /// no range check on p1, so any bounds handling rests with the Java method.
    /// </summary>
    [global::Android.Runtime.Register("sc_barcode_array_get_item_at", "(JJ)J", "")]
    public static unsafe long Sc_barcode_array_get_item_at(long p0, long p1)
    {
      if (id_sc_barcode_array_get_item_at_JJ == IntPtr.Zero) {
        id_sc_barcode_array_get_item_at_JJ = JNIEnv.GetStaticMethodID(class_ref, "sc_barcode_array_get_item_at", "(JJ)J");
      }
      var __args = stackalloc global::Android.Runtime.JValue[2];
      __args[0] = new JValue(p0);
      __args[1] = new JValue(p1);
      // p0 goes in slot 0 and p1 in slot 1. Swapping them would send the two values to the wrong
      // Java parameters with no type error, since both are jlong.
      return JNIEnv.CallStaticLongMethod(class_ref, id_sc_barcode_array_get_item_at_JJ, __args);
    }

    /// <summary>
    /// Signature (J)J: the long from sc_barcode_array_get_size is returned unchanged. The result is
    /// not cached, so each call goes through JNI again.
    /// </summary>
    [global::Android.Runtime.Register("sc_barcode_array_get_size", "(J)J", "")]
    public static unsafe long Sc_barcode_array_get_size(long p0)
    {
      if (id_sc_barcode_array_get_size_J == IntPtr.Zero) {
        id_sc_barcode_array_get_size_J = JNIEnv.GetStaticMethodID(class_ref, "sc_barcode_array_get_size", "(J)J");
      }
      var __args = stackalloc global::Android.Runtime.JValue[1];
      __args[0] = new JValue(p0);
      return JNIEnv.CallStaticLongMethod(class_ref, id_sc_barcode_array_get_size_J, __args);
    }

  }
}
#pragma warning restore 1591
