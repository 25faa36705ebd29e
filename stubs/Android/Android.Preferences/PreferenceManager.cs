// Stand-in for the Android host (Mono.Android): the default shared preferences.
namespace Android.Preferences
{
    public partial class PreferenceManager : Java.Lang.Object
    {
    }
}
