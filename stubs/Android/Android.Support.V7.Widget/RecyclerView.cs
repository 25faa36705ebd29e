// Stand-in for Android Support Library v7 RecyclerView (Android-only library): a list that recycles its row views.
using Android.Content;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }
        public virtual bool HasFixedSize { get; set; }
        public virtual void SetAdapter(Adapter adapter) { }
        public virtual void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) { }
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
            public void NotifyDataSetChanged() { }
            public void NotifyItemChanged(int position) { }
            public void NotifyItemRemoved(int position) { }
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(Android.Views.View itemView) { ItemView = itemView; }
            public Android.Views.View ItemView { get; set; }
            public int AdapterPosition { get; }
            public int Position => AdapterPosition;
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
        }
    }
}
