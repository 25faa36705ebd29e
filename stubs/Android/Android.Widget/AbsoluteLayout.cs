// Stand-in for the Android host (Mono.Android): a layout of views at fixed places.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
    }
}
