// Stand-in for the Android host (Mono.Android): a row of a table layout.
using Android.Content;

namespace Android.Widget
{
    public partial class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
    }
}
