// Stand-in for the Android host (Mono.Android): the device configuration.
namespace Android.Content.Res
{
    public sealed partial class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
        public void SetLocale(Java.Util.Locale loc) { Locale = loc; }
    }
}
