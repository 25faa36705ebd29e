// Stand-in for the Android host (Mono.Android): something that can be drawn.
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
    }
}
