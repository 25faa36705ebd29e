// Stand-in for Android Support Library v4 (Android-only library): an activity that hosts support fragments.
namespace Android.Support.V4.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        private FragmentManager supportFragmentManager;

        public virtual FragmentManager SupportFragmentManager => supportFragmentManager ?? (supportFragmentManager = new FragmentManager(this));
    }
}
