// Stand-in for StickyListHeaders (Android-only library): a sticky list whose sections collapse and expand.
using Android.Content;

namespace StickyListHeaders
{
    public partial class ExpandableStickyListHeadersListView : StickyListHeadersListView
    {
        public ExpandableStickyListHeadersListView(Context context) : base(context) { }
        public virtual void Expand(long groupId) { }
        public virtual void Collapse(long groupId) { }
        public virtual bool IsHeaderCollapsed(long groupId) { return false; }
    }
}
