// Stand-in for the Android host (Mono.Android): shows and hides the soft keyboard.
using Android.OS;
using Android.Views;

namespace Android.Views.InputMethods
{
    public sealed partial class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { return false; }
        public bool ShowSoftInput(View view, ShowFlags flags) { return false; }
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
    }
}
