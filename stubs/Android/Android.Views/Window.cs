// Stand-in for the Android host (Mono.Android): the window of an activity or dialog.
namespace Android.Views
{
    public abstract partial class Window : Java.Lang.Object
    {
        public virtual View DecorView { get; }
        public virtual WindowManagerLayoutParams Attributes { get; set; }
        public virtual void SetSoftInputMode(SoftInput mode) { }
        public virtual void SetLayout(int width, int height) { }
        public virtual void SetGravity(GravityFlags gravity) { }
    }
}
