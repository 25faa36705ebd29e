// Stand-in for the Android host (Mono.Android): a layout that stacks its views.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }
}
