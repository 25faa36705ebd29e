// Stand-in for the Android host (Mono.Android): the Android log.
namespace Android.Util
{
    public sealed partial class Log : Java.Lang.Object
    {
    }
}
