// Stand-in for the Android host (Mono.Android): a span that sets the font family.
namespace Android.Text.Style
{
    public partial class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family) { }
    }
}
