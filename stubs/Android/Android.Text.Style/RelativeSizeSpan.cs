// Stand-in for the Android host (Mono.Android): a span that scales the text size.
namespace Android.Text.Style
{
    public partial class RelativeSizeSpan : MetricAffectingSpan
    {
        public RelativeSizeSpan(float proportion) { }
    }
}
