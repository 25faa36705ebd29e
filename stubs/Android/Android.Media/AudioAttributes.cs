// Stand-in for the Android host (Mono.Android): what kind of sound a stream plays.
namespace Android.Media
{
    public sealed partial class AudioAttributes : Java.Lang.Object
    {
    }
}
