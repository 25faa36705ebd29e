// Stand-in for the Android host (Mono.Android): a row of a table layout.
using Android.Content;

namespace Android.Widget
{
    public partial class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }

        public new partial class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
            public LayoutParams(int w, int h, float initWeight) : base(w, h, initWeight) { }
            public int Column { get; set; }
            public int Span { get; set; }
        }
    }
}
