// Stand-in for the Android host (Mono.Android): reads the app's assets.
namespace Android.Content.Res
{
    public sealed partial class AssetManager : Java.Lang.Object
    {
    }
}
