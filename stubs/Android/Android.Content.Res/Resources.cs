// Stand-in for the Android host (Mono.Android): the app's resources.
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        public virtual DisplayMetrics DisplayMetrics { get; }
        public virtual Configuration Configuration { get; }
        public virtual string GetString(int id) { return null; }
        public virtual string GetString(int id, params Java.Lang.Object[] formatArgs) { return null; }
        public virtual string[] GetStringArray(int id) { return new string[0]; }
        public virtual Drawable GetDrawable(int id) { return null; }
        public virtual Color GetColor(int id) { return default(Color); }
        public virtual int GetIdentifier(string name, string defType, string defPackage) { return 0; }
        public virtual void UpdateConfiguration(Configuration config, DisplayMetrics metrics) { }
    }
}
