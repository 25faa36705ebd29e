// Stand-in for the Android host (Mono.Android): a view that holds other views.
using Android.Content;

namespace Android.Views
{
    public partial class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
    }
}
