// Stand-in for the Android host (Mono.Android): a list of groups that expand to children.
using Android.Content;

namespace Android.Widget
{
    public partial class ExpandableListView : ListView
    {
        public ExpandableListView(Context context) : base(context) { }
    }
}
