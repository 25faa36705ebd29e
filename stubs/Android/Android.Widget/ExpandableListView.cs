// Stand-in for the Android host (Mono.Android): a list of groups that expand to children.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public partial class ExpandableListView : ListView
    {
        public ExpandableListView(Context context) : base(context) { }
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;
        public virtual void SetAdapter(IExpandableListAdapter adapter)
        {
            // Only a BaseExpandableListAdapter is used; any other adapter counts as none, so the
            // view falls back to plain list rows, unlike Android, which takes any
            // IExpandableListAdapter.
            expandableAdapter = adapter as BaseExpandableListAdapter;
            expandableAdapter?.ShowIn(this);
            expanded.Clear();
            RequestRows();
        }

        public virtual bool ExpandGroup(int groupPos)
        {
            if (!expanded.Add(groupPos))
            {
                return false;
            }

            // As Android's list connector does, the expanded group's children are counted at once.
            expandableAdapter?.GetChildrenCount(groupPos);
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPos));
            RequestRows();
            return true;
        }

        public virtual bool CollapseGroup(int groupPos)
        {
            if (!expanded.Remove(groupPos))
            {
                return false;
            }

            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPos));
            RequestRows();
            return true;
        }

        public virtual bool IsGroupExpanded(int groupPosition) { return expanded.Contains(groupPosition); }

        // ---- the host's part: a row for each group, and under an expanded group a row for each child ----

        private BaseExpandableListAdapter expandableAdapter;
        private readonly HashSet<int> expanded = new HashSet<int>();
        private readonly List<(int Group, int Child)> rows = new List<(int, int)>();

        public override int Count => expandableAdapter != null ? rows.Count : base.Count;

        internal override void LayoutRows()
        {
            if (expandableAdapter == null)
            {
                base.LayoutRows();
                return;
            }

            RemoveAllViews();
            rows.Clear();
            for (int group = 0; group < expandableAdapter.GroupCount && rows.Count < MaxRows; group++)
            {
                bool open = expanded.Contains(group);
                Place(expandableAdapter.GetGroupView(group, open, null, this), group, -1);
                int children = open ? expandableAdapter.GetChildrenCount(group) : 0;
                for (int child = 0; child < children; child++)
                {
                    Place(expandableAdapter.GetChildView(group, child, child == children - 1, null, this), group, child);
                }
            }
        }

        private void Place(View row, int group, int child)
        {
            rows.Add((group, child));
            if (row != null)
            {
                AddView(row);
            }
        }

        /// <summary>A tap on a row: a group's row opens or closes the group, a child's row is clicked.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (expandableAdapter == null || position < 0 || position >= rows.Count)
            {
                return base.PerformItemClick(view, position, id);
            }

            var (group, child) = rows[position];
            if (child < 0)
            {
                return IsGroupExpanded(group) ? CollapseGroup(group) : ExpandGroup(group);
            }

            // A tapped child row goes to the item-click handlers with the child's id; Android
            // sends a child tap to the child-click listener instead.
            return base.PerformItemClick(view, position, expandableAdapter.GetChildId(group, child));
        }
        /// <summary>
        /// Ignored here; Android draws the given drawable as the indicator beside each group row.
        /// </summary>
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
