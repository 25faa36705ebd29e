// Stand-in for the Android host (Mono.Android): data on the clipboard.
namespace Android.Content
{
    public partial class ClipData : Java.Lang.Object
    {
        public static ClipData NewPlainText(string label, string text) { return new ClipData(); }
    }
}
