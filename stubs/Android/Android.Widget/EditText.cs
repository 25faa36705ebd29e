// Stand-in for the Android host (Mono.Android): Android.Widget.EditText.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public EditText(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Ignores index here; Android moves the cursor there.
        /// </summary>
        public virtual void SetSelection(int index) { }
    }
}
