// Stand-in for the Android host (Mono.Android): the system settings.
using Android.Content;

namespace Android.Provider
{
    public sealed partial class Settings : Java.Lang.Object
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        public sealed partial class Secure : Java.Lang.Object
        {
            public const string AndroidId = "android_id";
            public static string GetString(ContentResolver resolver, string name) { return null; }
        }
    }
}
