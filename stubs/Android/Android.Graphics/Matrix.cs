// Stand-in for the Android host (Mono.Android): a transformation matrix.
namespace Android.Graphics
{
    public partial class Matrix : Java.Lang.Object
    {
        public virtual bool PreScale(float sx, float sy) { return false; }
    }
}
