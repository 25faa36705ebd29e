// Stand-in for the Android host (Mono.Android): text with markup spans.
namespace Android.Text
{
    public partial interface ISpanned : Java.Lang.ICharSequence
    {
    }
}
