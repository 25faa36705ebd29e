// Stand-in for the Android host (Mono.Android): a scrolling frame.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public virtual bool FullScroll(FocusSearchDirection direction) { return false; }
    }
}
