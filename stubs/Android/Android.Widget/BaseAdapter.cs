// Stand-in for the Android host (Mono.Android): the base of list adapters.
using Android.Views;

namespace Android.Widget
{
    public partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public virtual int Count { get; }
        public virtual Java.Lang.Object GetItem(int position) { return null; }
        public virtual long GetItemId(int position) { return 0; }
        public virtual View GetView(int position, View convertView, ViewGroup parent) { return null; }
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return null; }
        public virtual bool IsEnabled(int position) { return true; }
        public virtual bool HasStableIds { get; }
        public virtual void NotifyDataSetChanged() { }
    }

    public partial class BaseAdapter<T> : BaseAdapter
    {
        public virtual T this[int position] { get { return default(T); } }
    }
}
