// Stand-in for the Android host (Mono.Android): text with spans.
namespace Android.Text
{
    public partial class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence, ISpannable
    {
        public SpannableString(string source) { }
        public SpannableString(Java.Lang.ICharSequence source) { }
        public int Length() { return 0; }
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }
    }
}
