// Stand-in for the Android host (Mono.Android): the paint text is drawn with.
namespace Android.Text
{
    public partial class TextPaint : Android.Graphics.Paint
    {
        public TextPaint(Android.Graphics.PaintFlags flags) : base(flags) { }
    }
}
