// Stand-in for the Android host (Mono.Android): the base of list and grid views.
using Android.Content;

namespace Android.Widget
{
    public partial class AbsListView : AdapterView<IListAdapter>
    {
        public AbsListView(Context context) : base(context) { }
        public virtual void SmoothScrollToPosition(int position) { }
        public virtual void SetTranscriptMode(int mode) { }
        public virtual void SetSelection(int position) { }
        public virtual TranscriptMode TranscriptMode { get; set; }
    }
}
