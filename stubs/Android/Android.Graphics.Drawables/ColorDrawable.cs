// Stand-in for the Android host (Mono.Android): a drawable of one colour.
namespace Android.Graphics.Drawables
{
    public partial class ColorDrawable : Drawable
    {
    }
}
