// Stand-in for the Android host (Mono.Android): Android.Util.Base64, decoding over System.Convert.
namespace Android.Util
{
    public partial class Base64 : Java.Lang.Object
    {
        public static byte[] Decode(string str, Base64Flags flags)
        {
            return System.Convert.FromBase64String(str);
        }
    }
}
