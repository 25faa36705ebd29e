// Stand-in for the Android host (Mono.Android): the layout of a window.
namespace Android.Views
{
    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public int WindowAnimations { get; set; }
    }
}
