// Stand-in for the Android host (Mono.Android): the base of spinners.
using Android.Content;

namespace Android.Widget
{
    public partial class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        public AbsSpinner(Context context) : base(context) { }
        public virtual void SetSelection(int position) { }
    }
}
