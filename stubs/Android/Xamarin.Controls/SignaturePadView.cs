// Stand-in for Xamarin.Controls signature pad (Android-only library): a view that captures a signature.
using System.Drawing;
using Android.Content;
using Android.Widget;

namespace Xamarin.Controls
{
    public partial class SignaturePadView : RelativeLayout
    {
        public SignaturePadView(Context context) : base(context) { }
        public float StrokeWidth { get; set; }
        public string CaptionText { get; set; }
        public string SignaturePromptText { get; set; }
        public Android.Views.View SignatureLine { get; }
        public TextView Caption { get; }
        public ImageView BackgroundImageView { get; }
        public PointF[] Points { get; } = new PointF[0];
        public bool IsBlank { get { return Points.Length == 0; } }
        public void Clear() { }
        public void LoadPoints(PointF[] loadedPoints) { }
        public Android.Graphics.Bitmap GetImage(Android.Graphics.Color strokeColor, Android.Graphics.Color fillColor, bool shouldCrop = true, bool keepAspectRatio = true) { return null; }
    }
}
