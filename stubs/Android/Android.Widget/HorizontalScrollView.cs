// Stand-in for the Android host (Mono.Android): a horizontally scrolling frame.
using Android.Content;

namespace Android.Widget
{
    public partial class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
    }
}
