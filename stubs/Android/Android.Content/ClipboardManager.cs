// Stand-in for the Android host (Mono.Android): the clipboard.
namespace Android.Content
{
    public partial class ClipboardManager : Java.Lang.Object
    {
        public virtual ClipData PrimaryClip { get; set; }
    }
}
