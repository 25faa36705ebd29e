// Stand-in for the Android host (Mono.Android): the clipboard.
namespace Android.Content
{
    public partial class ClipboardManager : Android.Text.ClipboardManager
    {
        public virtual ClipData PrimaryClip { get; set; }
    }
}
