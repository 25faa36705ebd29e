// Stand-in for the Android host (Mono.Android): a span that changes the size of text.
namespace Android.Text.Style
{
    public partial class MetricAffectingSpan : CharacterStyle
    {
        public virtual void UpdateMeasureState(Android.Text.TextPaint textPaint) { }
    }
}
