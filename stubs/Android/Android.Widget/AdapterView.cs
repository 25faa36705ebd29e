// Stand-in for the Android host (Mono.Android): a view whose children come from an adapter.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context) { }
    }

    public partial class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        public AdapterView(Context context) : base(context) { }
        public virtual T Adapter { get; set; }
    }
}
