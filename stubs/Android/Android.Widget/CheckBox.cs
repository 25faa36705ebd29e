// Stand-in for the Android host (Mono.Android): a check box.
using Android.Content;

namespace Android.Widget
{
    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }
}
