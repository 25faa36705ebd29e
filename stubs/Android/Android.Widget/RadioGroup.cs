// Stand-in for the Android host (Mono.Android): a group of radio buttons.
using Android.Content;

namespace Android.Widget
{
    public partial class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
    }
}
