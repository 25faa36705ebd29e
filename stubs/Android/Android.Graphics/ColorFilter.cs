// Stand-in for the Android host (Mono.Android): changes the colours of what is drawn.
namespace Android.Graphics
{
    public partial class ColorFilter : Java.Lang.Object
    {
    }
}
