// Stand-in for the Android host (Mono.Android): Android.Content.Intent.
namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
    }
}
