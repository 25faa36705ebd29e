// Stand-in for the Android host (Mono.Android): an image that acts as a button.
using Android.Content;

namespace Android.Widget
{
    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
    }
}
