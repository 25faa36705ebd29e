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
        private readonly MenuBuilder menu = new MenuBuilder();

        public virtual IMenu Menu => menu;
        public virtual ColorStateList ItemIconTintList { get; set; }
        public virtual ColorStateList ItemTextColor { get; set; }
        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
        /// <summary>The header views are the views the layout puts inside the navigation view.</summary>
        public virtual Android.Views.View GetHeaderView(int index) { return GetChildAt(index); }
        public virtual void InflateMenu(int resId) { menu.Inflate(resId); }
        /// <summary>The user touches the menu's item at that index (the host's part).</summary>
        public virtual void PerformItemSelected(int index) { NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, menu.GetItem(index))); }

        public partial class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }
    }
}
