// Stand-in for the Android host (Mono.Android): an app bar.
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public virtual string Title { get; set; }
        public virtual IMenu Menu { get; }
        public event EventHandler NavigationOnClick;
        public virtual void SetTitleTextColor(Color color) { }
        /// <summary>
        /// Ignores the listener; Android calls it on navigation clicks.
        /// </summary>
        public virtual void SetNavigationOnClickListener(View.IOnClickListener listener) { }
    }
}
