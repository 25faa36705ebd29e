// Stand-in for the Android host (Mono.Android): a matrix that changes colours.
namespace Android.Graphics
{
    public partial class ColorMatrix : Java.Lang.Object
    {
        public ColorMatrix() { }
        public ColorMatrix(float[] src) { }
        public virtual void SetSaturation(float sat) { }
    }
}
