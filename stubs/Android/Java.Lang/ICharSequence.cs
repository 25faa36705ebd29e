// Stand-in for the Android host (Mono.Android): a Java character sequence.
namespace Java.Lang
{
    public partial interface ICharSequence : Android.Runtime.IJavaObject
    {
    }
}
