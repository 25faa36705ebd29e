// Stand-in for the Android host (Mono.Android): how text and shapes are drawn.
namespace Android.Graphics
{
    public partial class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Paint(PaintFlags flags) { }
        public virtual Color Color { get; set; }
        public virtual float TextSize { get; set; }
        public virtual Typeface SetTypeface(Typeface typeface) { return typeface; }
        public virtual ColorFilter SetColorFilter(ColorFilter filter) { return filter; }
        public virtual float Ascent() { return 0; }
        public virtual float Descent() { return 0; }
        public virtual float MeasureText(string text) { return 0; }
        public void GetTextBounds(string text, int start, int end, Rect bounds) { }
    }
}
