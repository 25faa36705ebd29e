// Stand-in for the Android host (Mono.Android): a radio button.
using Android.Content;

namespace Android.Widget
{
    public partial class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        /// <summary>A tapped radio button is checked; tapping it again leaves it checked.</summary>
        public override void Toggle() { if (!Checked) Checked = true; }
    }
}
