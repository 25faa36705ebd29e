// Stand-in for Android Support Library v7 AppCompat (Android-only library): an app bar.
using Android.Content;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public event System.EventHandler NavigationOnClick;
    }
}
