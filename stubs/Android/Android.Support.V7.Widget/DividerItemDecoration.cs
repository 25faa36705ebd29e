// Stand-in for Android Support Library v7 RecyclerView (Android-only library): a line between the rows of a list.
using Android.Content;

namespace Android.Support.V7.Widget
{
    public partial class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public DividerItemDecoration(Context context, int orientation)
        {
            Orientation = orientation;
        }

        public int Orientation { get; set; }
    }
}
