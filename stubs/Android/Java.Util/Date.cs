// Stand-in for the Android host (Mono.Android): Java.Util.Date.
namespace Java.Util
{
    public partial class Date : Java.Lang.Object
    {
    }
}
