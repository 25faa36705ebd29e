// Stand-in for the Android host (Mono.Android): the camera (android.hardware.Camera), a device that is not here.
namespace Android.Hardware
{
    public partial class Camera : Java.Lang.Object
    {
        public sealed partial class Parameters : Java.Lang.Object
        {
        }
    }
}
