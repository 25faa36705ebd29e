// Stand-in for the Android host (Mono.Android): the base of expandable list adapters.
using Android.Views;

namespace Android.Widget
{
    public partial class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        public virtual int GroupCount { get; }
        public virtual int GetChildrenCount(int groupPosition) { return 0; }
        public virtual Java.Lang.Object GetGroup(int groupPosition) { return null; }
        public virtual Java.Lang.Object GetChild(int groupPosition, int childPosition) { return null; }
        public virtual long GetGroupId(int groupPosition) { return 0; }
        public virtual long GetChildId(int groupPosition, int childPosition) { return 0; }
        public virtual bool HasStableIds { get; }
        public virtual View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent) { return null; }
        public virtual View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent) { return null; }
        public virtual bool IsChildSelectable(int groupPosition, int childPosition) { return false; }
        /// <summary>
        /// Only the one list set by ShowIn is laid out again; Android's adapter tells each
        /// registered data set observer instead.
        /// </summary>
        public virtual void NotifyDataSetChanged() { list?.RequestRows(); }

        private ExpandableListView list;

        internal void ShowIn(ExpandableListView view) { list = view; }
    }
}
