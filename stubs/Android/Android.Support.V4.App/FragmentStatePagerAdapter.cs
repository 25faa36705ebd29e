// Stand-in for Android Support Library v4 (Android-only library): a pager adapter that pages support fragments.
namespace Android.Support.V4.App
{
    public partial class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        public FragmentStatePagerAdapter(FragmentManager fm) { }
        public virtual Fragment GetItem(int position) { return null; }
    }
}
