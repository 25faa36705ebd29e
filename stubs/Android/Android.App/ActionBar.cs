// Stand-in for the Android host (Mono.Android): the app bar of an activity.
namespace Android.App
{
    public partial class ActionBar : Java.Lang.Object
    {
        /// <summary>
        /// All setters are empty; unlike Android, the bar never changes.
        /// </summary>
        public virtual void SetHomeAsUpIndicator(int resId) { }
        public virtual void SetDisplayShowTitleEnabled(bool showTitle) { }
        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public virtual void SetHomeButtonEnabled(bool enabled) { }
        public virtual void SetDisplayUseLogoEnabled(bool useLogo) { }
        public virtual void SetDisplayShowHomeEnabled(bool showHome) { }

        public virtual void SetHomeAsUpIndicator(Android.Graphics.Drawables.Drawable indicator) { }
    }
}
