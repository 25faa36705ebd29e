// Stand-in for the Android host (Mono.Android): turns HTML into styled text.
namespace Android.Text
{
    public partial class Html : Java.Lang.Object
    {
        public static ISpanned FromHtml(string source) { return null; }
    }
}
