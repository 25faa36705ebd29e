// Stand-in for Android Support Library v4 (Android-only library): an activity that hosts support fragments.
namespace Android.Support.V4.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        public virtual FragmentManager SupportFragmentManager { get; }
    }
}
