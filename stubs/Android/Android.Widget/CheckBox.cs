// Stand-in for the Android host (Mono.Android): a check box.
using Android.Content;

namespace Android.Widget
{
    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }

        /// <summary>A check box takes its tap (it toggles), so the tap does not go on to the row around it.</summary>
        public override bool PerformClick()
        {
            base.PerformClick();
            return true;
        }
    }
}
