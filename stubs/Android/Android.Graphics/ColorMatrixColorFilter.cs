// Stand-in for the Android host (Mono.Android): a colour filter made from a colour matrix.
namespace Android.Graphics
{
    public partial class ColorMatrixColorFilter : ColorFilter
    {
        public ColorMatrixColorFilter(ColorMatrix matrix) { }
    }
}
