// Stand-in for the Android host (Mono.Android): something that can be drawn.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; } = new Rect();
    }
}
