// Stand-in for Android Support Design Library (Android-only library): the menu inside a navigation drawer.
using Android.Content;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public partial class NavigationView : FrameLayout
    {
        public NavigationView(Context context) : base(context) { }
    }
}
