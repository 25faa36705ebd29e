// Stand-in for the Android host (Mono.Android): reads the app's assets from its Assets folder.
using System.IO;
using System.Linq;

namespace Android.Content.Res
{
    public sealed partial class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            var path = ResourceTable.AssetPath(fileName);
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }

            return File.OpenRead(path);
        }

        public string[] List(string path)
        {
            var folder = ResourceTable.AssetPath(path);
            return Directory.Exists(folder)
                ? Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).OrderBy(n => n, System.StringComparer.Ordinal).ToArray()
                : new string[0];
        }
    }
}
