// Stand-in for the Android host (Mono.Android): the base of character spans.
namespace Android.Text.Style
{
    public partial class CharacterStyle : Java.Lang.Object
    {
        public virtual void UpdateDrawState(Android.Text.TextPaint tp) { }
    }
}
