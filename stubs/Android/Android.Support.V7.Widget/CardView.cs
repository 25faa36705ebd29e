// Stand-in for Android Support Library v7 CardView (Android-only library): a frame with rounded corners and a shadow.
using Android.Content;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public partial class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
    }
}
