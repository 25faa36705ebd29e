// Stand-in for the Android host (Mono.Android): a grid of items.
using Android.Content;

namespace Android.Widget
{
    public partial class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
    }
}
