// Stand-in for the Android host (Mono.Android): a view whose children come from an adapter.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }
        public virtual int Count => RawAdapter?.Count ?? 0;
        public virtual int SelectedItemPosition => selectedPosition;
        /// <summary>
        /// Always 0 here, as no row is ever scrolled off; on Android it is the position of the top
        /// row now on screen.
        /// </summary>
        public virtual int FirstVisiblePosition => 0;
        public virtual Java.Lang.Object SelectedItem => selectedPosition >= 0 && selectedPosition < Count ? RawAdapter.GetItem(selectedPosition) : null;
        public virtual Java.Lang.Object GetItemAtPosition(int position) { return RawAdapter?.GetItem(position); }
        public virtual IOnItemClickListener OnItemClickListener { get; set; }
        public virtual IOnItemLongClickListener OnItemLongClickListener { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        // ---- the host's part: rows made by the adapter, touches on them ----

        private IAdapter rawAdapter;
        private Observer observer;
        private bool layoutPosted;
        private int selectedPosition = -1;
        private int reportedPosition = -1;

        /// <summary>The most rows a list lays out as its children.</summary>
        internal const int MaxRows = 200;

        internal IAdapter RawAdapter => rawAdapter;

        internal void SetRawAdapter(IAdapter adapter)
        {
            if (observer != null)
            {
                rawAdapter?.UnregisterDataSetObserver(observer);
            }

            rawAdapter = adapter;
            if (adapter != null)
            {
                adapter.RegisterDataSetObserver(observer ?? (observer = new Observer(this)));
            }

            selectedPosition = adapter != null && adapter.Count > 0 && SelectsItems ? 0 : -1;
            RequestRows();
        }

        /// <summary>A spinner has a selected item from the start; a list only when one is picked.</summary>
        internal virtual bool SelectsItems => false;

        /// <summary>Lays the rows out again on the UI thread, once for any number of changes.</summary>
        internal void RequestRows()
        {
            if (layoutPosted || Android.OS.Looper.MainLooper == null)
            {
                return;
            }

            layoutPosted = true;
            Android.App.ActivityThread.Post(() =>
            {
                layoutPosted = false;
                LayoutRows();
                ReportSelection();
            });
        }

        /// <summary>Makes the rows the children of the view, each from the adapter's GetView.</summary>
        internal virtual void LayoutRows()
        {
            RemoveAllViews();
            for (int position = 0; rawAdapter != null && position < rawAdapter.Count && position < MaxRows; position++)
            {
                // A new row is asked for each time, with no convertView to reuse, and at most
                // MaxRows rows are made; Android makes only the rows that fit on screen and hands
                // old rows back for reuse.
                var row = rawAdapter.GetView(position, null, this);
                if (row != null)
                {
                    if (row.Parent is ViewGroup parent)
                    {
                        parent.RemoveView(row);
                    }

                    AddView(row);
                }
            }
        }

        /// <summary>Tells the item-selected handlers when the selection changed since they were last told.</summary>
        private void ReportSelection()
        {
            if (selectedPosition == reportedPosition)
            {
                return;
            }

            reportedPosition = selectedPosition;
            if (selectedPosition >= 0)
            {
                var view = rawAdapter.GetView(selectedPosition, null, this);
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, selectedPosition, rawAdapter.GetItemId(selectedPosition)));
            }
        }

        internal void Select(int position)
        {
            selectedPosition = position;
            RequestRows();
        }

        /// <summary>A tap on a row: the item-click handlers run.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            bool handled = ItemClick != null || OnItemClickListener != null;
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            OnItemClickListener?.OnItemClick(this, view, position, id);
            return handled;
        }

        /// <summary>A row held down: the item-long-click listener runs.</summary>
        public virtual bool PerformItemLongClick(View view, int position, long id)
        {
            return OnItemLongClickListener?.OnItemLongClick(this, view, position, id) ?? false;
        }

        private sealed class Observer : Android.Database.DataSetObserver
        {
            private readonly AdapterView view;

            public Observer(AdapterView view)
            {
                this.view = view;
            }

            public override void OnChanged()
            {
                if (view.selectedPosition >= view.Count)
                {
                    view.selectedPosition = view.Count - 1;
                }

                view.RequestRows();
            }
        }

        public partial interface IOnItemClickListener : Android.Runtime.IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public partial interface IOnItemLongClickListener : Android.Runtime.IJavaObject
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public partial class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public partial class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        public AdapterView(Context context) : base(context) { }
        public virtual T Adapter { get { return (T)RawAdapter; } set { SetRawAdapter(value); } }
    }
}
