// Stand-in for the Android host (Mono.Android): a drawable of a bitmap.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
    public partial class BitmapDrawable : Drawable
    {
        public Bitmap Bitmap { get; }
    }
}
