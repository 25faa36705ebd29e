// Stand-in for the Android host (Mono.Android): the window of an activity or dialog; its decor view
// holds what the window shows.
namespace Android.Views
{
    public partial class Window : Java.Lang.Object
    {
        internal Window(System.Func<View> decorView) { this.decorView = decorView; }

        private readonly System.Func<View> decorView;

        public virtual View DecorView => decorView();
        public virtual WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
        public virtual void SetSoftInputMode(SoftInput mode) { }
        public virtual void SetLayout(int width, int height) { }
        public virtual void SetGravity(GravityFlags gravity) { }
    }
}
