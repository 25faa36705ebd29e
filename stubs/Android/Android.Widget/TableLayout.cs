// Stand-in for the Android host (Mono.Android): a layout of table rows.
using Android.Content;

namespace Android.Widget
{
    public partial class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
    }
}
