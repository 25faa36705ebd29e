// Stand-in for the Android host (Mono.Android): the base of list adapters.
using System.Collections.Generic;
using Android.Database;
using Android.Views;

namespace Android.Widget
{
    public partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        /// <summary>
        /// Count is 0 here unless a subclass overrides it; Android's BaseAdapter leaves the count
        /// to the subclass.
        /// </summary>
        public virtual int Count { get; }
        public virtual Java.Lang.Object GetItem(int position) { return null; }
        public virtual long GetItemId(int position) { return 0; }
        public virtual View GetView(int position, View convertView, ViewGroup parent) { return null; }
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return GetView(position, convertView, parent); }
        public virtual bool IsEnabled(int position) { return true; }
        public virtual bool HasStableIds { get; }
        public virtual void NotifyDataSetChanged() { foreach (var observer in observers.ToArray()) observer.OnChanged(); }
        public virtual void NotifyDataSetInvalidated() { foreach (var observer in observers.ToArray()) observer.OnInvalidated(); }
        public virtual void RegisterDataSetObserver(DataSetObserver observer) { observers.Add(observer); }
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) { observers.Remove(observer); }

        private readonly List<DataSetObserver> observers = new List<DataSetObserver>();
    }

    public partial class BaseAdapter<T> : BaseAdapter
    {
        public virtual T this[int position] { get { return default(T); } }
    }
}
