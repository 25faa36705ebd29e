// Stand-in for the Android host (Mono.Android): draws onto a bitmap.
namespace Android.Graphics
{
    public partial class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { }
        public virtual void DrawColor(Color color) { }
        public virtual void DrawText(string text, float x, float y, Paint paint) { }
        public virtual void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
    }
}
