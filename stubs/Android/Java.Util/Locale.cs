// Stand-in for the Android host (Mono.Android): Java.Util.Locale.
namespace Java.Util
{
    public partial class Locale : Java.Lang.Object
    {
        public static Locale Default { get; set; }
    }
}
