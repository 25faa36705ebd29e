// Stand-in for the Android host (Mono.Android): the lines of a text view's text.
namespace Android.Text
{
    public abstract partial class Layout : Java.Lang.Object
    {
        public virtual int GetEllipsisCount(int line) { return 0; }
        public virtual int LineCount { get; }
    }
}
