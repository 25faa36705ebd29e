// Stand-in for Android Support Design Library (Android-only library): a row of tabs.
using Android.Content;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public partial class TabLayout : HorizontalScrollView
    {
        public TabLayout(Context context) : base(context) { }
    }
}
