// Stand-in for the Android host (Mono.Android): a drop-down list.
using Android.Content;

namespace Android.Widget
{
    public partial class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
    }
}
