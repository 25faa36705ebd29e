// Stand-in for the Android host (Mono.Android): a filter on what may be typed into an editable text.
namespace Android.Text
{
    public partial interface IInputFilter : Android.Runtime.IJavaObject
    {
        Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }
}
