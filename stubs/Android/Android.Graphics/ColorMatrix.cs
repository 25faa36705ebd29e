// Stand-in for the Android host (Mono.Android): a 4x5 colour transformation.
namespace Android.Graphics
{
    public partial class ColorMatrix : Java.Lang.Object
    {
        public void SetSaturation(float sat) { }
    }
}
