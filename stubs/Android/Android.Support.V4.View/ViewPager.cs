// Stand-in for Android Support Library v4 (Android-only library): a view that pages through its
// children. Here every page of its adapter is laid out as a child, so all of them show at once.
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    public partial class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }

        private PagerAdapter adapter;

        public virtual PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                adapter?.ShowIn(this);
                Android.App.ActivityThread.Post(LayoutPages);
            }
        }

        private readonly System.Collections.Generic.List<IOnPageChangeListener> pageChangeListeners = new System.Collections.Generic.List<IOnPageChangeListener>();
        private int currentItem;

        public virtual void AddOnPageChangeListener(IOnPageChangeListener listener) { pageChangeListeners.Add(listener); }

        /// <summary>The page shown; choosing another tells the page-change listeners, as on Android.</summary>
        public virtual int CurrentItem
        {
            get { return currentItem; }
            set
            {
                if (value == currentItem)
                {
                    return;
                }
                currentItem = value;
                foreach (var listener in pageChangeListeners.ToArray())
                {
                    listener.OnPageSelected(value);
                }
            }
        }

        /// <summary>Makes each page of the adapter a child.</summary>
        internal void LayoutPages()
        {
            RemoveAllViews();
            for (int position = 0; adapter != null && position < adapter.Count; position++)
            {
                adapter.InstantiatePage(this, position);
            }
        }

        public partial interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }
}
