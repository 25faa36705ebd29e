// Stand-in for the Android host (Mono.Android): a view that holds other views.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public partial class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
