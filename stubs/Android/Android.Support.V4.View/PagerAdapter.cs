// Stand-in for Android Support Library v4 (Android-only library): the source of a view pager's pages.
namespace Android.Support.V4.View
{
    public partial class PagerAdapter : Java.Lang.Object
    {
        private ViewPager pager;

        public virtual int Count { get; }

        /// <summary>The pager lays its pages out again.</summary>
        public virtual void NotifyDataSetChanged()
        {
            if (pager != null)
            {
                Android.App.ActivityThread.Post(pager.LayoutPages);
            }
        }

        internal void ShowIn(ViewPager viewPager) { pager = viewPager; }

        /// <summary>Puts the page at the position into the pager.</summary>
        internal virtual void InstantiatePage(Android.Views.ViewGroup container, int position) { }
    }
}
