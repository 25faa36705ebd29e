// Stand-in for the Android host (Mono.Android): how text and shapes are drawn.
namespace Android.Graphics
{
    public partial class Paint : Java.Lang.Object
    {
    }
}
