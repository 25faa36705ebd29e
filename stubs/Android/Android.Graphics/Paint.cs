// Stand-in for the Android host (Mono.Android): how text and shapes are drawn.
// Text is measured as a monospace font: each character advances 0.6 of the text size, ascent is
// -0.93 and descent 0.24 of it.
namespace Android.Graphics
{
    public partial class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Paint(PaintFlags flags) { }

        public Color Color { get; set; }

        public float TextSize { get; set; } = 12;

        public Typeface SetTypeface(Typeface typeface) { return typeface; }

        public ColorFilter SetColorFilter(ColorFilter filter) { return filter; }

        public float Ascent() { return -0.93f * TextSize; }

        public float Descent() { return 0.24f * TextSize; }

        public float MeasureText(string text) { return text.Length * 0.6f * TextSize; }

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            bounds.Set(0, (int)Ascent(), (int)((end - start) * 0.6f * TextSize), (int)Descent());
        }
    }
}
