// Stand-in for the Android host (Mono.Android): a number spinner.
using Android.Content;

namespace Android.Widget
{
    public partial class NumberPicker : LinearLayout
    {
        public NumberPicker(Context context) : base(context) { }
    }
}
