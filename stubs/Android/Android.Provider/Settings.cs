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

            /// <summary>The device's identity: its Android id (16 hex digits), made once and kept in the device folder.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                return name == AndroidId
                    ? Android.App.ActivityThread.DeviceValue("android_id", random => random.Next().ToString("x8") + random.Next().ToString("x8"))
                    : null;
            }
        }
    }
}
