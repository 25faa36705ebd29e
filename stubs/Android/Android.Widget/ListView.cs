// Stand-in for the Android host (Mono.Android): a vertical list.
using Android.Content;

namespace Android.Widget
{
    public partial class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public virtual void SetAdapter(IListAdapter adapter) { Adapter = adapter; }
    }
}
