// Stand-in for the Android host (Mono.Android): Android.Widget.TextView.
using Android.Content;

namespace Android.Widget
{
    public partial class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }
    }
}
