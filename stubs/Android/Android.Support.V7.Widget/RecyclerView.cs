// Stand-in for Android Support Library v7 RecyclerView (Android-only library): a list that recycles its row views.
using Android.Content;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }

        public abstract partial class Adapter : Java.Lang.Object
        {
            public virtual int ItemCount { get; }
            public virtual void OnBindViewHolder(ViewHolder holder, int position) { }
            public virtual ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) { return null; }
            public void NotifyDataSetChanged() { }
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; set; }
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
        }
    }
}
