// Stand-in for the Android host (Mono.Android): Android.OS.Vibrator.
namespace Android.OS
{
    public partial class Vibrator : Java.Lang.Object
    {
        public virtual void Vibrate(long milliseconds)
        {
        }
    }
}
