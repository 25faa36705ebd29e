// Stand-in for the Android host (Mono.Android): a button with a checked state.
using Android.Content;

namespace Android.Widget
{
    public partial class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
    }
}
