// Stand-in for the Android host (Mono.Android): reads the app's assets.
using System.IO;

namespace Android.Content.Res
{
    public sealed partial class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) { return null; }
        public string[] List(string path) { return new string[0]; }
    }
}
