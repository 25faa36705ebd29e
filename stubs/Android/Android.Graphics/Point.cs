// Stand-in for the Android host (Mono.Android): Android.Graphics.
namespace Android.Graphics
{
    public partial class Point : Java.Lang.Object
    {
    }
}
