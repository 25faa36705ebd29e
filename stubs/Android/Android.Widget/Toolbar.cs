// Stand-in for the Android host (Mono.Android): an app bar.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
    }
}
