// Stand-in for the Android host (Mono.Android): java.util.Calendar.
namespace Java.Util
{
    public abstract partial class Calendar : Java.Lang.Object
    {
    }
}
