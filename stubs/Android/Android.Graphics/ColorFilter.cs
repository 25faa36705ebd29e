// Stand-in for the Android host (Mono.Android): a colour filter of a paint.
namespace Android.Graphics
{
    public partial class ColorFilter : Java.Lang.Object
    {
    }
}
