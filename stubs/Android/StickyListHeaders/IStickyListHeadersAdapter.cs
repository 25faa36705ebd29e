// Stand-in for StickyListHeaders (Android-only library): an adapter that gives each row a section header.
using Android.Views;
using Android.Widget;

namespace StickyListHeaders
{
    public partial interface IStickyListHeadersAdapter : IListAdapter
    {
        long GetHeaderId(int position);
        View GetHeaderView(int position, View convertView, ViewGroup parent);
    }
}
