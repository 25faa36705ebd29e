// Stand-in for Android Support Library v4 (Android-only library): a pager adapter that pages support
// fragments; each page is its fragment, added to the pager through the fragment manager.
namespace Android.Support.V4.App
{
    public partial class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager manager;

        public FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }

        public virtual Fragment GetItem(int position) { return null; }

        internal override void InstantiatePage(Android.Views.ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            if (fragment != null)
            {
                manager.Store.AddTo(fragment, container);
            }
        }
    }
}
