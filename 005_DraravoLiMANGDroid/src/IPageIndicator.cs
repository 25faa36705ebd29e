/*
 * Page indicator contract that also listens to ViewPager page changes; it binds to a pager,
 * optionally at a starting page, and can forward changes to another listener.
 */
using Android.Runtime;

using Java.Interop;

namespace Draravo.LiMA_NG.Droid
{
    public interface IPageIndicator : Android.Support.V4.View.ViewPager.IOnPageChangeListener
    {
        void SetViewPager(Android.Support.V4.View.ViewPager view);

        void SetViewPager(Android.Support.V4.View.ViewPager view, int initialPosition);

        void SetCurrentItem(int item);

        void SetOnPageChangeListener(Android.Support.V4.View.ViewPager.IOnPageChangeListener listener);

        void NotifyDataSetChanged();
    }
}
