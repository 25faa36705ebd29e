// Stand-in for Android Support Library v7 RecyclerView (Android-only library): a list that recycles its row views.
// Its rows are the adapter's views, created and bound for every item when the adapter is set or its data changes.
using Android.Content;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }
        public virtual bool HasFixedSize { get; set; }
        public virtual void SetAdapter(Adapter adapter) { Show(adapter); }
        public virtual void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) { Show(adapter); }

        private Adapter shown;

        private void Show(Adapter adapter)
        {
            if (shown != null)
            {
                shown.List = null;
            }
            shown = adapter;
            if (adapter != null)
            {
                adapter.List = this;
            }
            ShowRows();
        }

        /// <summary>
        /// Every item gets a fresh holder with view type 0, and all rows are rebuilt, unlike
        /// Android, which binds only the visible rows, reuses holders and asks the adapter for each
        /// row's view type.
        /// </summary>
        internal void ShowRows()
        {
            RemoveAllViews();
            for (int position = 0; shown != null && position < shown.ItemCount; position++)
            {
                var holder = shown.OnCreateViewHolder(this, 0);
                if (holder != null)
                {
                    holder.AdapterPosition = position;
                    shown.OnBindViewHolder(holder, position);
                    AddView(holder.ItemView);
                }
            }
        }
        /// <summary>
        /// The layout manager and decorations are ignored here, while Android lays out no rows
        /// without a layout manager.
        /// </summary>
        public virtual void SetLayoutManager(LayoutManager layout) { }
        public virtual void AddItemDecoration(ItemDecoration decor) { }

        /// <summary>Draws around the rows (dividers, spacing); nothing is drawn here.</summary>
        public abstract partial class ItemDecoration : Java.Lang.Object
        {
        }

        public abstract partial class Adapter : Java.Lang.Object
        {
            public virtual int ItemCount { get; }
            public virtual void OnBindViewHolder(ViewHolder holder, int position) { }
            public virtual ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) { return null; }
            internal RecyclerView List { get; set; }
            public void NotifyDataSetChanged() { List?.ShowRows(); }
            public void NotifyItemChanged(int position) { List?.ShowRows(); }
            public void NotifyItemRemoved(int position) { List?.ShowRows(); }
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(Android.Views.View itemView) { ItemView = itemView; }
            public Android.Views.View ItemView { get; set; }
            public int AdapterPosition { get; internal set; }
            public int Position => AdapterPosition;
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
        }
    }
}
