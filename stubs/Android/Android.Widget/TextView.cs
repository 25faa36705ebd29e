// Stand-in for the Android host (Mono.Android): a view that shows text.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        public TextView(Context context) : base(context) { }
    }
}
