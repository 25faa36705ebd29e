using Android.App;
using Android.Content;
using Android.OS;
using Java.IO;

using System;

namespace Draravo.LiMA_NG.Droid.Common.LNGFolderMigration
{
    /// <summary>
    /// Moves the per-folder files from the old root folder on external storage into the directories
    /// given by LNGFileManager.
    /// </summary>
    public class MigrateFolder
    {
        public void MigrateFolderToNewPath(Android.Content.Context context)
        {
            try
            {
                File rootDirectory = Android.OS.Environment.ExternalStorageDirectory;
                var previousAppPath = rootDirectory + "/LiMA-NG";
                File previousPath = new Java.IO.File(previousAppPath);
                var exists = previousPath.Exists();
                if (exists)
                {

                    // Each entry is taken as a subfolder whose name picks the target directory. A
                    // plain file at this level makes ListFiles return null; it is not moved, and
                    // the old root is kept.
                    File[] filelist = previousPath.ListFiles();
                    bool allMoved = true;
                    foreach (var file in filelist)
                    {
                        File[] dirfilelist = file.ListFiles();
                        if (dirfilelist == null)
                        {
                            allMoved = false;
                            continue;
                        }
                        foreach (var dirfile in dirfilelist)
                        {
                            // A failed move leaves the file in place, and the old root is then
                            // kept so that the file is not removed.
                            if (!dirfile.RenameTo(new Java.IO.File(Draravo.LiMA_NG.Common.LNGFileManager.Instance.GetDirectoryPath(file.Name).AbsolutePath+"/"+dirfile.Name)))
                                allMoved = false;
                        }
                    }
                        // Recursive delete of the old root after moving; it runs only when that
                        // folder existed and every move succeeded.
                        if (allMoved)
                            System.IO.Directory.Delete(previousAppPath, true);
                }
            }
            catch(Exception ex)
            {
                // Rethrowing with throw ex resets the stack trace to this line.
                throw ex;
            }
        }
    }
}
