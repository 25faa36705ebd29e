// Stand-in for the Android host (Mono.Android): a font.
using Android.Content.Res;

namespace Android.Graphics
{
    public partial class Typeface : Java.Lang.Object
    {
        public static Typeface Default { get; } = new Typeface();
        public static Typeface Monospace { get; } = new Typeface();
        public static Typeface CreateFromAsset(AssetManager mgr, string path) { return new Typeface(); }
        public static Typeface Create(Typeface family, TypefaceStyle style) { return new Typeface(); }
    }
}
