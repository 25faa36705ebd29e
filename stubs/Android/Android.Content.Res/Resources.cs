// Stand-in for the Android host (Mono.Android): the app's resources (read through ResourceTable).
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        /// <summary>The screen of the device: a 720 x 1280 handheld.</summary>
        public virtual DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 720, HeightPixels = 1280 };
        /// <summary>The device's configuration (its locale: English until the app sets another).</summary>
        public virtual Configuration Configuration => ResourceTable.Configuration;
        public virtual string GetString(int id) { return ResourceTable.GetString(id); }
        public virtual string GetString(int id, params Java.Lang.Object[] formatArgs) { return ResourceTable.Format(GetString(id), formatArgs.Cast<object>().ToArray()); }
        public virtual string[] GetStringArray(int id) { return ResourceTable.GetStringArray(id); }
        /// <summary>A drawable of the id: its art is not drawn here (a drawable without a bitmap).</summary>
        public virtual Drawable GetDrawable(int id) { return new BitmapDrawable(); }
        public virtual Color GetColor(int id) { var argb = ResourceTable.GetColor(id); return new Color((argb >> 16) & 0xFF, (argb >> 8) & 0xFF, argb & 0xFF) { A = (byte)((argb >> 24) & 0xFF) }; }
        public virtual int GetIdentifier(string name, string defType, string defPackage) { return ResourceTable.GetId(defType, name); }
        public virtual string GetResourceEntryName(int resid) { return ResourceTable.NameOf(resid) ?? throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x")); }
        public virtual void UpdateConfiguration(Configuration config, DisplayMetrics metrics) { }

        public partial class NotFoundException : Android.Util.AndroidRuntimeException
        {
            public NotFoundException(string name) : base(name) { }
        }
    }
}
