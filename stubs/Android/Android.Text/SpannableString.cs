// Stand-in for the Android host (Mono.Android): text with spans.
namespace Android.Text
{
    public partial class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence, ISpannable
    {
        public SpannableString(string source) { text = source ?? string.Empty; }
        public SpannableString(Java.Lang.ICharSequence source) { text = source?.ToString() ?? string.Empty; }
        private readonly string text;
        public int Length() { return text.Length; }
        public override string ToString() { return text; }
        /// <summary>
        /// Spans are dropped here, unlike Android, which keeps them on the text.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) { }
    }
}
