// Stand-in for Android Support Library v4 (Android-only library): the source of a view pager's pages.
namespace Android.Support.V4.View
{
    public partial class PagerAdapter : Java.Lang.Object
    {
        public virtual int Count { get; }
        public virtual void NotifyDataSetChanged() { }
    }
}
