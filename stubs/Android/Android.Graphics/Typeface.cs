// Stand-in for the Android host (Mono.Android): a font.
namespace Android.Graphics
{
    public partial class Typeface : Java.Lang.Object
    {
        public static Typeface Monospace { get; } = new Typeface();
    }
}
