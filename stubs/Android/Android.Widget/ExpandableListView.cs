// Stand-in for the Android host (Mono.Android): a list of groups that expand to children.
using System;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Widget
{
    public partial class ExpandableListView : ListView
    {
        public ExpandableListView(Context context) : base(context) { }
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;
        public virtual void SetAdapter(IExpandableListAdapter adapter) { }
        public virtual bool ExpandGroup(int groupPos) { return false; }
        public virtual bool CollapseGroup(int groupPos) { return false; }
        public virtual bool IsGroupExpanded(int groupPosition) { return false; }
        public virtual void SetGroupIndicator(Drawable groupIndicator) { }
        public virtual void SetIndicatorBoundsRelative(int start, int end) { }

        public partial class GroupExpandEventArgs : EventArgs
        {
            public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }

        public partial class GroupCollapseEventArgs : EventArgs
        {
            public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }
    }
}
