// Stand-in for the Android host (Mono.Android): a view that shows an image.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
    }
}
