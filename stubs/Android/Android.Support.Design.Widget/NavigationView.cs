// Stand-in for Android Support Design Library (Android-only library): the menu inside a navigation drawer.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public partial class NavigationView : FrameLayout
    {
        public NavigationView(Context context) : base(context) { }
        public virtual IMenu Menu { get; }
        public virtual ColorStateList ItemIconTintList { get; set; }
        public virtual ColorStateList ItemTextColor { get; set; }
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        public virtual Android.Views.View GetHeaderView(int index) { return null; }
        public virtual void InflateMenu(int resId) { }

        public partial class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }
    }
}
