// Stand-in for the Android host (Mono.Android): Android.Graphics.BitmapFactory.
namespace Android.Graphics
{
    public partial class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return null;
        }
    }
}
