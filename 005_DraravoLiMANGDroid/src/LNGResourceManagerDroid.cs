/*
 * Looks up Android string and string-array resources by their names at run time. Initialize
 * installs an instance built from the given Context as LNGResourceManager.Instance.
 */
using Android.Content;
using Java.IO;

namespace Draravo.LiMA_NG.Droid
{
    public sealed class LNGResourceManagerDroid : LNGResourceManager
    {
        Context context;
        File rootFolder;
        private LNGResourceManagerDroid(Context c)
        {
            context = c;
            File externalFolder = context.GetExternalFilesDir(null);
            rootFolder = new File(externalFolder.AbsolutePath, "/LiMA-NG");
        }

        public static void Initialize(Context c)
        {
            LNGResourceManager.Instance = new LNGResourceManagerDroid(c);
        }

        public override string GetString(string name)
        {
            // An unknown name makes GetIdentifier return 0, and GetString then throws.
            return context.GetString(context.Resources.GetIdentifier(name, "string", context.PackageName));
        }

        public override string[] GetStringArray(string name)
        {
            return context.Resources.GetStringArray(context.Resources.GetIdentifier(name, "array", context.PackageName));
        }
    }
}
