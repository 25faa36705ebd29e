/*
 * Exposes a Java image-description object to managed code as a peer class, forwarding each
 * property read, property write and method call over JNI. Each member looks up its JNI field or
 * method ID on first use and caches it in a static field, where IntPtr.Zero means not yet looked
 * up. All lookups resolve against class_ref, which caches the Java class reference in
 * java_class_handle. Calls branch on whether the instance is exactly this type: if so they
 * dispatch virtually, otherwise they call the Java implementation non-virtually, so a managed
 * subclass override that calls base does not loop back into itself. The static n_ methods and
 * their Get...Handler connectors carry calls the other way, letting Java invoke managed overrides
 * of the virtual members.
 */
using System;
using Android.Runtime;

namespace DraveLix.Android.Recognition
{
	/// <summary>
	/// The Register attribute maps this type to an existing Java class, and DoNotGenerateAcw stops
	/// a Java callable wrapper being generated for this type itself. Managed subclasses still get
	/// their own wrappers, which the constructor relies on.
	/// </summary>
	[Register ("com/evsanix/recognition/ImageDescription", DoNotGenerateAcw = true)]
	public class ImageDescription : NativeHandle
	{
		/// <summary>
		/// Cached JNI field ID for this static constant. It is zero until the first getter call
		/// looks it up with signature "I", the JNI code for a Java int.
		/// </summary>
		static IntPtr IMAGE_LAYOUT_ARGB_8U_jfieldId;
		[Register ("IMAGE_LAYOUT_ARGB_8U")]
		public static int ImageLayoutArgb8u {
			get {
				// Only the field ID is cached, never the value. The lookup happens on the first
				// read rather than at type load.
				if (IMAGE_LAYOUT_ARGB_8U_jfieldId == IntPtr.Zero)
					IMAGE_LAYOUT_ARGB_8U_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE_LAYOUT_ARGB_8U", "I");
				// The int value is fetched from the Java class on every access, so the managed
				// side keeps no copy of it.
				return JNIEnv.GetStaticIntField (class_ref, IMAGE_LAYOUT_ARGB_8U_jfieldId);
			}
		}

		/// <summary>
		/// The remaining layout constants repeat the same pattern, each with its own cached field
		/// ID and the same per-access read.
		/// </summary>
		static IntPtr IMAGE_LAYOUT_GRAY_8U_jfieldId;
		[Register ("IMAGE_LAYOUT_GRAY_8U")]
		public static int ImageLayoutGray8u {
			get {
				if (IMAGE_LAYOUT_GRAY_8U_jfieldId == IntPtr.Zero)
					IMAGE_LAYOUT_GRAY_8U_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE_LAYOUT_GRAY_8U", "I");
				return JNIEnv.GetStaticIntField (class_ref, IMAGE_LAYOUT_GRAY_8U_jfieldId);
			}
		}

		static IntPtr IMAGE_LAYOUT_RGBA_8U_jfieldId;
		[Register ("IMAGE_LAYOUT_RGBA_8U")]
		public static int ImageLayoutRgba8u {
			get {
				if (IMAGE_LAYOUT_RGBA_8U_jfieldId == IntPtr.Zero)
					IMAGE_LAYOUT_RGBA_8U_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE_LAYOUT_RGBA_8U", "I");
				return JNIEnv.GetStaticIntField (class_ref, IMAGE_LAYOUT_RGBA_8U_jfieldId);
			}
		}

		static IntPtr IMAGE_LAYOUT_RGB_8U_jfieldId;
		[Register ("IMAGE_LAYOUT_RGB_8U")]
		public static int ImageLayoutRgb8u {
			get {
				if (IMAGE_LAYOUT_RGB_8U_jfieldId == IntPtr.Zero)
					IMAGE_LAYOUT_RGB_8U_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE_LAYOUT_RGB_8U", "I");
				return JNIEnv.GetStaticIntField (class_ref, IMAGE_LAYOUT_RGB_8U_jfieldId);
			}
		}

		static IntPtr IMAGE_LAYOUT_UNKNOWN_jfieldId;
		[Register ("IMAGE_LAYOUT_UNKNOWN")]
		public static int ImageLayoutUnknown {
			get {
				if (IMAGE_LAYOUT_UNKNOWN_jfieldId == IntPtr.Zero)
					IMAGE_LAYOUT_UNKNOWN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE_LAYOUT_UNKNOWN", "I");
				return JNIEnv.GetStaticIntField (class_ref, IMAGE_LAYOUT_UNKNOWN_jfieldId);
			}
		}

		static IntPtr IMAGE_LAYOUT_YPCBCR_8U_jfieldId;
		[Register ("IMAGE_LAYOUT_YPCBCR_8U")]
		public static int ImageLayoutYpcbcr8u {
			get {
				if (IMAGE_LAYOUT_YPCBCR_8U_jfieldId == IntPtr.Zero)
					IMAGE_LAYOUT_YPCBCR_8U_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE_LAYOUT_YPCBCR_8U", "I");
				return JNIEnv.GetStaticIntField (class_ref, IMAGE_LAYOUT_YPCBCR_8U_jfieldId);
			}
		}

		static IntPtr IMAGE_LAYOUT_YPCRCB_8U_jfieldId;
		[Register ("IMAGE_LAYOUT_YPCRCB_8U")]
		public static int ImageLayoutYpcrcb8u {
			get {
				if (IMAGE_LAYOUT_YPCRCB_8U_jfieldId == IntPtr.Zero)
					IMAGE_LAYOUT_YPCRCB_8U_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE_LAYOUT_YPCRCB_8U", "I");
				return JNIEnv.GetStaticIntField (class_ref, IMAGE_LAYOUT_YPCRCB_8U_jfieldId);
			}
		}

		static IntPtr IMAGE_LAYOUT_YUYV_8U_jfieldId;
		[Register ("IMAGE_LAYOUT_YUYV_8U")]
		public static int ImageLayoutYuyv8u {
			get {
				if (IMAGE_LAYOUT_YUYV_8U_jfieldId == IntPtr.Zero)
					IMAGE_LAYOUT_YUYV_8U_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "IMAGE_LAYOUT_YUYV_8U", "I");
				return JNIEnv.GetStaticIntField (class_ref, IMAGE_LAYOUT_YUYV_8U_jfieldId);
			}
		}

		/// <summary>
		/// Holds the class reference that JNIEnv.FindClass fills in on the first class_ref access
		/// and returns on later accesses.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/evsanix/recognition/ImageDescription", ref java_class_handle);
			}
		}

		/// <summary>
		/// Used by every member both to choose between virtual and non-virtual dispatch and as the
		/// class for non-virtual method lookups. It pairs the bound Java class with this exact
		/// managed type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (ImageDescription); }
		}

		/// <summary>
		/// Wraps an existing Java object handle rather than creating one. The transfer value says
		/// whether this peer takes ownership of the JNI reference.
		/// </summary>
		protected ImageDescription (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached method ID of the Java no-argument constructor. It is only used when constructing
		/// exactly this type, not a subclass.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public ImageDescription () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java object already exists, for example when the managed
			// peer is being built for an object Java created. Creating another object here would
			// leave two Java objects for one peer.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java object must be an instance of that subclass's
			// generated Java type, resolved from GetType() rather than class_ref. That lets Java
			// calls on it reach the subclass overrides.
			if (GetType () != typeof (ImageDescription)) {
				// Creation is split into start and finish steps so the handle is set on this peer
				// before the Java constructor body runs. Callbacks made during construction can
				// then find the peer. TransferLocalRef hands the new local reference to the peer.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// Only the exact-type path reaches here, so this cached ID always belongs to the bound
			// class's constructor.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		/// <summary>
		/// Cached delegate that lets Java call into a managed override of FirstPlaneOffset. It is
		/// built once by the connector below.
		/// </summary>
		static Delegate cb_getFirstPlaneOffset;
		/// <summary>
		/// Connector named in the getter's Register attribute. JNINativeWrapper.CreateDelegate
		/// wraps n_GetFirstPlaneOffset so that Java can invoke it.
		/// </summary>
		static Delegate GetGetFirstPlaneOffsetHandler ()
		{
			if (cb_getFirstPlaneOffset == null)
				cb_getFirstPlaneOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFirstPlaneOffset);
			return cb_getFirstPlaneOffset;
		}

		/// <summary>
		/// Entry point from Java. It maps the raw this handle back to its managed peer with
		/// DoNotTransfer, so no ownership of the reference is taken, then reads the virtual managed
		/// property so any override runs.
		/// </summary>
		static int n_GetFirstPlaneOffset (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).FirstPlaneOffset;
		}

		static Delegate cb_setFirstPlaneOffset_I;
		static Delegate GetSetFirstPlaneOffset_IHandler ()
		{
			if (cb_setFirstPlaneOffset_I == null)
				cb_setFirstPlaneOffset_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFirstPlaneOffset_I);
			return cb_setFirstPlaneOffset_I;
		}

		/// <summary>
		/// Setter counterpart of the callback above. The int Java passed in is stored through the
		/// managed property, so an overriding setter sees it.
		/// </summary>
		static void n_SetFirstPlaneOffset_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).FirstPlaneOffset = p0;
		}

		/// <summary>
		/// Method IDs for the Java getter and setter, each looked up lazily against class_ref the
		/// first time it is needed.
		/// </summary>
		static IntPtr id_getFirstPlaneOffset;
		static IntPtr id_setFirstPlaneOffset_I;
		public virtual unsafe int FirstPlaneOffset {
			[Register ("getFirstPlaneOffset", "()I", "GetGetFirstPlaneOffsetHandler")]
			get {
				if (id_getFirstPlaneOffset == IntPtr.Zero)
					id_getFirstPlaneOffset = JNIEnv.GetMethodID (class_ref, "getFirstPlaneOffset", "()I");
				// Exact-type instances call virtually through the cached ID. Subclass instances
				// call the Java implementation non-virtually, looking the ID up against
				// ThresholdClass on every call. A virtual call here would dispatch back into the
				// managed override and recurse whenever that override calls base.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getFirstPlaneOffset);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFirstPlaneOffset", "()I"));
			}
			[Register ("setFirstPlaneOffset", "(I)V", "GetSetFirstPlaneOffset_IHandler")]
			set {
				if (id_setFirstPlaneOffset_I == IntPtr.Zero)
					id_setFirstPlaneOffset_I = JNIEnv.GetMethodID (class_ref, "setFirstPlaneOffset", "(I)V");
				// A one-element JValue buffer on the stack carries the int argument in the form
				// the JNI call takes. It lives only for the duration of this call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setFirstPlaneOffset_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFirstPlaneOffset", "(I)V"), __args);
			}
		}

		static Delegate cb_getFirstPlaneRowBytes;
		static Delegate GetGetFirstPlaneRowBytesHandler ()
		{
			if (cb_getFirstPlaneRowBytes == null)
				cb_getFirstPlaneRowBytes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFirstPlaneRowBytes);
			return cb_getFirstPlaneRowBytes;
		}

		static int n_GetFirstPlaneRowBytes (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).FirstPlaneRowBytes;
		}

		static Delegate cb_setFirstPlaneRowBytes_I;
		static Delegate GetSetFirstPlaneRowBytes_IHandler ()
		{
			if (cb_setFirstPlaneRowBytes_I == null)
				cb_setFirstPlaneRowBytes_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFirstPlaneRowBytes_I);
			return cb_setFirstPlaneRowBytes_I;
		}

		static void n_SetFirstPlaneRowBytes_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).FirstPlaneRowBytes = p0;
		}

		static IntPtr id_getFirstPlaneRowBytes;
		static IntPtr id_setFirstPlaneRowBytes_I;
		/// <summary>
		/// Same pattern as FirstPlaneOffset: cached IDs, the exact-type dispatch check, and n_
		/// callbacks that route Java calls to managed overrides.
		/// </summary>
		public virtual unsafe int FirstPlaneRowBytes {
			[Register ("getFirstPlaneRowBytes", "()I", "GetGetFirstPlaneRowBytesHandler")]
			get {
				if (id_getFirstPlaneRowBytes == IntPtr.Zero)
					id_getFirstPlaneRowBytes = JNIEnv.GetMethodID (class_ref, "getFirstPlaneRowBytes", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getFirstPlaneRowBytes);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFirstPlaneRowBytes", "()I"));
			}
			[Register ("setFirstPlaneRowBytes", "(I)V", "GetSetFirstPlaneRowBytes_IHandler")]
			set {
				if (id_setFirstPlaneRowBytes_I == IntPtr.Zero)
					id_setFirstPlaneRowBytes_I = JNIEnv.GetMethodID (class_ref, "setFirstPlaneRowBytes", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setFirstPlaneRowBytes_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFirstPlaneRowBytes", "(I)V"), __args);
			}
		}

		static Delegate cb_getHeight;
		static Delegate GetGetHeightHandler ()
		{
			if (cb_getHeight == null)
				cb_getHeight = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHeight);
			return cb_getHeight;
		}

		static int n_GetHeight (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Height;
		}

		static Delegate cb_setHeight_I;
		static Delegate GetSetHeight_IHandler ()
		{
			if (cb_setHeight_I == null)
				cb_setHeight_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetHeight_I);
			return cb_setHeight_I;
		}

		static void n_SetHeight_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Height = p0;
		}

		static IntPtr id_getHeight;
		static IntPtr id_setHeight_I;
		/// <summary>
		/// Height uses the same get and set pattern. The value passes to and from Java as a plain
		/// int with no range checking on this side.
		/// </summary>
		public virtual unsafe int Height {
			[Register ("getHeight", "()I", "GetGetHeightHandler")]
			get {
				if (id_getHeight == IntPtr.Zero)
					id_getHeight = JNIEnv.GetMethodID (class_ref, "getHeight", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getHeight);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHeight", "()I"));
			}
			[Register ("setHeight", "(I)V", "GetSetHeight_IHandler")]
			set {
				if (id_setHeight_I == IntPtr.Zero)
					id_setHeight_I = JNIEnv.GetMethodID (class_ref, "setHeight", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setHeight_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHeight", "(I)V"), __args);
			}
		}

		static Delegate cb_getLayout;
		static Delegate GetGetLayoutHandler ()
		{
			if (cb_getLayout == null)
				cb_getLayout = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLayout);
			return cb_getLayout;
		}

		static int n_GetLayout (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Layout;
		}

		static Delegate cb_setLayout_I;
		static Delegate GetSetLayout_IHandler ()
		{
			if (cb_setLayout_I == null)
				cb_setLayout_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetLayout_I);
			return cb_setLayout_I;
		}

		static void n_SetLayout_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Layout = p0;
		}

		static IntPtr id_getLayout;
		static IntPtr id_setLayout_I;
		/// <summary>
		/// Layout is a plain int and is not checked against the ImageLayout constants above.
		/// Whatever value is set goes to Java unchanged.
		/// </summary>
		public virtual unsafe int Layout {
			[Register ("getLayout", "()I", "GetGetLayoutHandler")]
			get {
				if (id_getLayout == IntPtr.Zero)
					id_getLayout = JNIEnv.GetMethodID (class_ref, "getLayout", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getLayout);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getLayout", "()I"));
			}
			[Register ("setLayout", "(I)V", "GetSetLayout_IHandler")]
			set {
				if (id_setLayout_I == IntPtr.Zero)
					id_setLayout_I = JNIEnv.GetMethodID (class_ref, "setLayout", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setLayout_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLayout", "(I)V"), __args);
			}
		}

		static Delegate cb_getMemorySize;
		static Delegate GetGetMemorySizeHandler ()
		{
			if (cb_getMemorySize == null)
				cb_getMemorySize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetMemorySize);
			return cb_getMemorySize;
		}

		/// <summary>
		/// MemorySize is a Java long, signature "()J", so this callback returns long rather than
		/// int.
		/// </summary>
		static long n_GetMemorySize (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MemorySize;
		}

		private static IntPtr id_getMemorySize;
		/// <summary>
		/// This property has no setter. SetMemorySize below calls Java setMemorySize with an int
		/// argument instead.
		/// </summary>
		public virtual long MemorySize {
			[Register ("getMemorySize", "()J", "GetGetMemorySizeHandler")]
			get {
				if (id_getMemorySize == IntPtr.Zero)
					id_getMemorySize = JNIEnv.GetMethodID (class_ref, "getMemorySize", "()J");
				// CallLongMethod returns the full 64-bit value from Java.
				if (GetType () == ThresholdType)
					return JNIEnv.CallLongMethod  (Handle, id_getMemorySize);
				else
					return JNIEnv.CallNonvirtualLongMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMemorySize", "()J"));
			}
		}

		static Delegate cb_getSecondPlaneOffset;
		static Delegate GetGetSecondPlaneOffsetHandler ()
		{
			if (cb_getSecondPlaneOffset == null)
				cb_getSecondPlaneOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSecondPlaneOffset);
			return cb_getSecondPlaneOffset;
		}

		static int n_GetSecondPlaneOffset (IntPtr jnienv, IntPtr native__this)
		{
			// Same callback shape as the first-plane members, resolving the managed peer and
			// reading its virtual property.
			return Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SecondPlaneOffset;
		}

		static Delegate cb_setSecondPlaneOffset_I;
		static Delegate GetSetSecondPlaneOffset_IHandler ()
		{
			if (cb_setSecondPlaneOffset_I == null)
				cb_setSecondPlaneOffset_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetSecondPlaneOffset_I);
			return cb_setSecondPlaneOffset_I;
		}

		static void n_SetSecondPlaneOffset_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SecondPlaneOffset = p0;
		}

		static IntPtr id_getSecondPlaneOffset;
		static IntPtr id_setSecondPlaneOffset_I;
		public virtual unsafe int SecondPlaneOffset {
			[Register ("getSecondPlaneOffset", "()I", "GetGetSecondPlaneOffsetHandler")]
			get {
				if (id_getSecondPlaneOffset == IntPtr.Zero)
					id_getSecondPlaneOffset = JNIEnv.GetMethodID (class_ref, "getSecondPlaneOffset", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getSecondPlaneOffset);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSecondPlaneOffset", "()I"));
			}
			[Register ("setSecondPlaneOffset", "(I)V", "GetSetSecondPlaneOffset_IHandler")]
			set {
				if (id_setSecondPlaneOffset_I == IntPtr.Zero)
					id_setSecondPlaneOffset_I = JNIEnv.GetMethodID (class_ref, "setSecondPlaneOffset", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setSecondPlaneOffset_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSecondPlaneOffset", "(I)V"), __args);
			}
		}

		static Delegate cb_getSecondPlaneRowBytes;
		static Delegate GetGetSecondPlaneRowBytesHandler ()
		{
			if (cb_getSecondPlaneRowBytes == null)
				cb_getSecondPlaneRowBytes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSecondPlaneRowBytes);
			return cb_getSecondPlaneRowBytes;
		}

		static int n_GetSecondPlaneRowBytes (IntPtr jnienv, IntPtr native__this)
		{
			return Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SecondPlaneRowBytes;
		}

		static IntPtr id_getSecondPlaneRowBytes;
		/// <summary>
		/// This property has no setter. SetSecondPlaneByteRowBytes below calls the separately named
		/// Java method setSecondPlaneByteRowBytes and does not go through this property.
		/// </summary>
		public virtual int SecondPlaneRowBytes {
			[Register ("getSecondPlaneRowBytes", "()I", "GetGetSecondPlaneRowBytesHandler")]
			get {
				if (id_getSecondPlaneRowBytes == IntPtr.Zero)
					id_getSecondPlaneRowBytes = JNIEnv.GetMethodID (class_ref, "getSecondPlaneRowBytes", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getSecondPlaneRowBytes);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSecondPlaneRowBytes", "()I"));
			}
		}

		static Delegate cb_getWidth;
		static Delegate GetGetWidthHandler ()
		{
			if (cb_getWidth == null)
				cb_getWidth = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetWidth);
			return cb_getWidth;
		}

		static int n_GetWidth (IntPtr jnienv, IntPtr native__this)
		{
			// Width follows the same callback and dispatch pattern as Height.
			return Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Width;
		}

		static Delegate cb_setWidth_I;
		static Delegate GetSetWidth_IHandler ()
		{
			if (cb_setWidth_I == null)
				cb_setWidth_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetWidth_I);
			return cb_setWidth_I;
		}

		static void n_SetWidth_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Width = p0;
		}

		static IntPtr id_getWidth;
		static IntPtr id_setWidth_I;
		public virtual unsafe int Width {
			[Register ("getWidth", "()I", "GetGetWidthHandler")]
			get {
				if (id_getWidth == IntPtr.Zero)
					id_getWidth = JNIEnv.GetMethodID (class_ref, "getWidth", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getWidth);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getWidth", "()I"));
			}
			[Register ("setWidth", "(I)V", "GetSetWidth_IHandler")]
			set {
				if (id_setWidth_I == IntPtr.Zero)
					id_setWidth_I = JNIEnv.GetMethodID (class_ref, "setWidth", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setWidth_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setWidth", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Cached delegate through which Java can reach a managed override of Release.
		/// </summary>
		static Delegate cb_release_J;
		static Delegate GetRelease_JHandler ()
		{
			if (cb_release_J == null)
				cb_release_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_Release_J);
			return cb_release_J;
		}

		/// <summary>
		/// Java-to-managed path for release. It resolves the peer without taking ownership and
		/// calls the managed Release, so a subclass override runs.
		/// </summary>
		static void n_Release_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Release (p0);
		}

		static IntPtr id_release_J;
		/// <summary>
		/// Overrides the base class's Release and forwards the long argument to Java release with
		/// signature "(J)V". The value is passed through unchanged.
		/// </summary>
		[Register ("release", "(J)V", "GetRelease_JHandler")]
		protected override unsafe void Release (long p0)
		{
			if (id_release_J == IntPtr.Zero)
				id_release_J = JNIEnv.GetMethodID (class_ref, "release", "(J)V");
			JValue* __args = stackalloc JValue [1];
			// The JValue is built from a long, so the argument goes as a Java long, matching the J
			// in the signature.
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_release_J, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "release", "(J)V"), __args);
		}

		static Delegate cb_setMemorySize_I;
		static Delegate GetSetMemorySize_IHandler ()
		{
			if (cb_setMemorySize_I == null)
				cb_setMemorySize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetMemorySize_I);
			return cb_setMemorySize_I;
		}

		/// <summary>
		/// Callback for Java setMemorySize. It calls the managed method so a subclass override
		/// runs.
		/// </summary>
		static void n_SetMemorySize_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetMemorySize (p0);
		}

		static IntPtr id_setMemorySize_I;
		/// <summary>
		/// Takes an int while MemorySize reads back a long, so values set through here are limited
		/// to the int range, from -2147483648 to 2147483647.
		/// </summary>
		[Register ("setMemorySize", "(I)V", "GetSetMemorySize_IHandler")]
		public virtual unsafe void SetMemorySize (int p0)
		{
			if (id_setMemorySize_I == IntPtr.Zero)
				id_setMemorySize_I = JNIEnv.GetMethodID (class_ref, "setMemorySize", "(I)V");
			JValue* __args = stackalloc JValue [1];
			// The single int argument is packed into the stack buffer in the form the JNI call
			// takes.
			__args [0] = new JValue (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setMemorySize_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMemorySize", "(I)V"), __args);
		}

		static Delegate cb_setSecondPlaneByteRowBytes_I;
		static Delegate GetSetSecondPlaneByteRowBytes_IHandler ()
		{
			if (cb_setSecondPlaneByteRowBytes_I == null)
				cb_setSecondPlaneByteRowBytes_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetSecondPlaneByteRowBytes_I);
			return cb_setSecondPlaneByteRowBytes_I;
		}

		/// <summary>
		/// Callback for Java setSecondPlaneByteRowBytes, routed to the managed method below so
		/// overrides see the value.
		/// </summary>
		static void n_SetSecondPlaneByteRowBytes_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Java.Lang.Object.GetObject<ImageDescription> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).SetSecondPlaneByteRowBytes (p0);
		}

		static IntPtr id_setSecondPlaneByteRowBytes_I;
		/// <summary>
		/// Forwards p0 to Java setSecondPlaneByteRowBytes using the same lazily cached method ID
		/// and one-element stack buffer as the setters above.
		/// </summary>
		[Register ("setSecondPlaneByteRowBytes", "(I)V", "GetSetSecondPlaneByteRowBytes_IHandler")]
		public virtual unsafe void SetSecondPlaneByteRowBytes (int p0)
		{
			if (id_setSecondPlaneByteRowBytes_I == IntPtr.Zero)
				id_setSecondPlaneByteRowBytes_I = JNIEnv.GetMethodID (class_ref, "setSecondPlaneByteRowBytes", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Same dispatch rule as the properties: subclass instances use a non-virtual call, so
			// a managed override that calls base reaches the Java implementation rather than
			// itself.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_setSecondPlaneByteRowBytes_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSecondPlaneByteRowBytes", "(I)V"), __args);
		}
	}
}
