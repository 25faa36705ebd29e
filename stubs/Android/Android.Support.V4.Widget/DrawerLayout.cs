// Stand-in for Android Support Library v4 (Android-only library): a layout with a drawer that slides in from the side.
using Android.Content;
using Android.Views;

namespace Android.Support.V4.Widget
{
    public partial class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }
        public virtual void OpenDrawer(Android.Views.View drawerView) { }
        public virtual void CloseDrawer(Android.Views.View drawerView) { }
        public virtual bool IsDrawerOpen(Android.Views.View drawer) { return false; }
    }
}
