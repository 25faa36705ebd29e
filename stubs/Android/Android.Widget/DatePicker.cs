// Stand-in for the Android host (Mono.Android): a date picker.
using Android.Content;

namespace Android.Widget
{
    public partial class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
    }
}
