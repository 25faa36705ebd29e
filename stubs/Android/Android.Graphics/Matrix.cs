// Stand-in for the Android host (Mono.Android): a transformation matrix.
namespace Android.Graphics
{
    public partial class Matrix : Java.Lang.Object
    {
        public virtual bool PostScale(float sx, float sy) { return false; }
        public virtual bool PreScale(float sx, float sy) { return false; }
        public virtual bool PostRotate(float degrees) { return false; }
    }
}
