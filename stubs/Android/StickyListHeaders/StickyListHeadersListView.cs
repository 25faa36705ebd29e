// Stand-in for StickyListHeaders (Android-only library): a list view whose section headers stick to the top.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace StickyListHeaders
{
    public partial class StickyListHeadersListView : FrameLayout
    {
        public StickyListHeadersListView(Context context) : base(context) { }
        public virtual IStickyListHeadersAdapter Adapter { get; set; }
        public virtual bool NestedScrollingEnabled { get; set; }
        /// <summary>
        /// Nothing here raises HeaderClick; the library raises it when a header is tapped.
        /// </summary>
        public event EventHandler<HeaderClickEventArgs> HeaderClick;
        /// <summary>
        /// Does nothing here; the library passes the mode on to its inner ListView.
        /// </summary>
        public virtual void SetTranscriptMode(int mode) { }

        public partial class HeaderClickEventArgs : EventArgs
        {
            public HeaderClickEventArgs(StickyListHeadersListView l, Android.Views.View header, int itemPosition, long headerId, bool currentlySticky)
            {
                L = l;
                Header = header;
                ItemPosition = itemPosition;
                HeaderId = headerId;
                CurrentlySticky = currentlySticky;
            }
            public StickyListHeadersListView L { get; }
            public Android.Views.View Header { get; }
            public int ItemPosition { get; }
            public long HeaderId { get; }
            public bool CurrentlySticky { get; }
        }
    }
}
