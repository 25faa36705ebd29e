// Stand-in for Android Support Library v4 (Android-only library): a view that pages through its children.
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    public partial class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
        public virtual PagerAdapter Adapter { get; set; }
        public virtual void AddOnPageChangeListener(IOnPageChangeListener listener) { }

        public partial interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }
}
