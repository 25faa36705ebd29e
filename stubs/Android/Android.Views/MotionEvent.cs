// Stand-in for the Android host (Mono.Android): a touch event.
namespace Android.Views
{
    public sealed partial class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; }
        public float RawX { get; }
    }
}
