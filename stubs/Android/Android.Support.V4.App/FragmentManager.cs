// Stand-in for Android Support Library v4 (Android-only library): manages the support fragments of an activity.
namespace Android.Support.V4.App
{
    public partial class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Android.App.Activity activity) { Store = new Android.App.FragmentStore(activity); }

        internal Android.App.FragmentStore Store { get; }

        internal FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }
    }
}
