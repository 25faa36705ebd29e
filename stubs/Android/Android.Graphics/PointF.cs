// Stand-in for the Android host (Mono.Android): Android.Graphics.
namespace Android.Graphics
{
    public partial class PointF : Java.Lang.Object
    {
    }
}
