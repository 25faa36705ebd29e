// Stand-in for Xamarin.Controls signature pad (Android-only library): a view that captures a signature.
// A tap at the launcher draws one stroke (a line across the pad); GetImage paints the strokes' points.
using System.Drawing;
using Android.Content;
using Android.Widget;

namespace Xamarin.Controls
{
    public partial class SignaturePadView : RelativeLayout
    {
        private const int PadWidth = 320;
        private const int PadHeight = 120;

        public SignaturePadView(Context context) : base(context)
        {
            Click += (sender, e) => AddStroke();
            // The pad's own parts, as the library builds them with the pad.
            SignatureLine = new Android.Views.View(context);
            Caption = new TextView(context);
            BackgroundImageView = new ImageView(context);
        }

        private void AddStroke()
        {
            var stroke = new System.Collections.Generic.List<PointF>(Points);
            // After two strokes (200 points) the offset is 20; the sixth stroke wraps back to 0.
            float offset = 10 * (stroke.Count / 100 % 5);
            for (int i = 0; i < 100; i++)
            {
                stroke.Add(new PointF(10 + 3 * i, 20 + offset + (i * 80 / 100)));
            }
            Points = stroke.ToArray();
        }

        public float StrokeWidth { get; set; }
        public string CaptionText { get; set; }
        public string SignaturePromptText { get; set; }
        public Android.Views.View SignatureLine { get; }
        public TextView Caption { get; }
        public ImageView BackgroundImageView { get; }
        public PointF[] Points { get; private set; } = new PointF[0];
        public bool IsBlank { get { return Points.Length == 0; } }
        public void Clear() { Points = new PointF[0]; }
        public void LoadPoints(PointF[] loadedPoints) { Points = loadedPoints ?? new PointF[0]; }
        /// <summary>
        /// Ignores shouldCrop, keepAspectRatio and StrokeWidth and sets single pixels on a fixed
        /// 320 by 120 bitmap; the library draws lines and can crop.
        /// </summary>
        public Android.Graphics.Bitmap GetImage(Android.Graphics.Color strokeColor, Android.Graphics.Color fillColor, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            var image = Android.Graphics.Bitmap.CreateBitmap(PadWidth, PadHeight, Android.Graphics.Bitmap.Config.Argb8888);
            image.EraseColor(fillColor);
            foreach (var point in Points)
            {
                if (point.X >= 0 && point.Y >= 0 && point.X < PadWidth && point.Y < PadHeight)
                {
                    image.SetPixel((int)point.X, (int)point.Y, strokeColor);
                }
            }
            return image;
        }
    }
}
