// Stand-in for the Android host (Mono.Android): an on/off switch.
using Android.Content;

namespace Android.Widget
{
    public partial class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
    }
}
