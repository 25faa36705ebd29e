// Stand-in for the Android host (Mono.Android): draws into a bitmap. Filling with a colour is
// done; text and bitmaps are not rendered.
namespace Android.Graphics
{
    public partial class Canvas : Java.Lang.Object
    {
        private readonly Bitmap bitmap;

        public Canvas(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public void DrawColor(Color color)
        {
            bitmap.EraseColor(color.A << 24 | color.R << 16 | color.G << 8 | color.B);
        }

        public void DrawText(string text, float x, float y, Paint paint)
        {
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
        {
        }
    }
}
