// Stand-in for the Android host (Mono.Android): the app's resources.
namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
    }
}
