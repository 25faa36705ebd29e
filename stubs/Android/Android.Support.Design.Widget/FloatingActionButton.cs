// Stand-in for Android Support Design Library (Android-only library): a round action button above the screen.
using Android.Content;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public partial class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
    }
}
