// Stand-in for the Android host (Mono.Android): a drawable of a bitmap.
namespace Android.Graphics.Drawables
{
    public partial class BitmapDrawable : Drawable
    {
    }
}
