// Stand-in for the Android host (Mono.Android): colours for the states of a view.
namespace Android.Content.Res
{
    public partial class ColorStateList : Java.Lang.Object
    {
        public static ColorStateList ValueOf(Android.Graphics.Color color) { return new ColorStateList(); }
    }
}
