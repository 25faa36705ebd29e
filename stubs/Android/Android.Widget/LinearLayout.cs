// Stand-in for the Android host (Mono.Android): a layout of views in a row or column.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }
}
