using Android.Content;
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Implementation of LNGFileManager for Xamarin Droid
    /// </summary>
    public class LNGFileManagerDroid : LNGFileManager
    {

        private readonly Context context;
        private Java.IO.File rootFolder;

        private LNGFileManagerDroid(Context c)
        {
            context = c;
            var dir = context.GetExternalFilesDir(null);
            // Every folder handed out by this class lives under the app's external files
            // directory.
            rootFolder = new Java.IO.File(dir.AbsolutePath, "/LiMA-NG");
        }

        /// <summary>
        /// To be called as soon as possible during the application"s lifecycle. Usually in 
        /// the MainActivity. This will initialise a LNGFileManager which contains platform-specific
        /// methods for folders and file manipulation. Avoid calling this more than once during 
        /// application"s lifetime.
        /// </summary>
        /// <param name="c">A Context object from which the unique values may be obtained.</param>
        public static void Initialize(Context c)
        {
            // A second call replaces the shared instance with one built from the new context.
            Instance = new LNGFileManagerDroid(c);
        }

        /// <summary>
        /// Accepts only the listed names; anything else, null included, throws ArgumentException.
        /// The folder is created if missing before it is returned.
        /// </summary>
        public override Java.IO.File GetDirectoryPath(string folderName)
        {
            Java.IO.File dirPath = null;
            switch (folderName)
            {
                case "/LiMA-NG":
                    dirPath = rootFolder;
                    break;
                case "Logs":
                    dirPath = new Java.IO.File(rootFolder.AbsolutePath, "Logs");
                    break;
                case "Configuration":
                    dirPath = new Java.IO.File(rootFolder.AbsolutePath, "Configuration");
                    break;
                case "DB":
                    dirPath = new Java.IO.File(rootFolder.AbsolutePath, "DB");
                    break;
                case "Settings":
                    dirPath = new Java.IO.File(rootFolder.AbsolutePath, "Settings");
                    break;
                case "Transactions":
                    dirPath = new Java.IO.File(rootFolder.AbsolutePath, "Transactions");
                    break;

                default:
                    throw new ArgumentException("Invalid directory representation: " + folderName);
            }
            if (dirPath != null)
            {
                CreateDirectory(dirPath);
                return dirPath;
            }

            // Never reached, since every case either sets dirPath or throws.
            throw new ArgumentException("Invalid directory representation: " + folderName);
        }



        /// <summary>
        /// Creates a folder.
        /// </summary>
        /// <param name="directoryName">File representing the folder to create.</param>
        private void CreateDirectory(Java.IO.File directoryName)
        {
            if (!directoryName.Exists())
            {
                // Mkdirs also creates missing parent folders; its result is ignored, so a failure
                // shows up only when the folder is used.
                directoryName.Mkdirs();
            }
        }

        public override string ReadFile(string filePath)
        {
            var returnThis = string.Empty;
            // A missing file gives an empty string instead of throwing.
            if (this.IsFileExits(filePath))
            {
                // This reader opens the file a second time next to ReadAllText and is not used for
                // the read.
                using (var reader = new StreamReader(filePath))
                {
                    returnThis = File.ReadAllText(filePath);
                }
            }
            return returnThis;
        }

        public override bool IsFileExits(string filePath)
        {
            return File.Exists(filePath);
        }

        public override void DeleteFile(string filePath)
        {
            if (this.IsFileExits(filePath))
            {
                File.Delete(filePath);
            }
        }

        public override void CreateFile(string filePath)
        {
        }

        public override void WriteFile(string filePath, string content)
        {
            // File.Create overwrites an existing file and throws if the folder does not exist.
            using (var sw = File.Create(filePath))
            {
                // UTF8Encoding(true) affects only GetPreamble, so GetBytes writes no byte order
                // mark.
                var encodedText = new UTF8Encoding(true).GetBytes(content);
                sw.Write(encodedText, 0, encodedText.Length);
            }
        }

        /// <summary>
        /// Creates LiMA-NG folder structure on Android SD card.
        /// </summary>
        public override void CreateAppWorkingFolderTree()
        {
            // GetDirectoryPath already creates each folder, so these calls are no-ops once it
            // returns.
            CreateDirectory(GetDirectoryPath("/LiMA-NG").AbsoluteFile);
            CreateDirectory(GetDirectoryPath("Logs").AbsoluteFile);
            CreateDirectory(GetDirectoryPath("Configuration").AbsoluteFile);
            CreateDirectory(GetDirectoryPath("Settings").AbsoluteFile);
            CreateDirectory(GetDirectoryPath("Transactions").AbsoluteFile);
            CreateDirectory(GetDirectoryPath("DB").AbsoluteFile);
        }

        /// <summary>
        /// Renames a file.
        /// </summary>
        /// <param name="fileToRename">File to rename.</param>
        /// <param name="newName">New name (with extension).</param>
        public override void RenameFile(Java.IO.File fileToRename, string newName)
        {
            // newName is taken within the source folder (an absolute path is used as is);
            // File.Move throws if the target exists.
            System.IO.File.Move(fileToRename.AbsolutePath, Path.Combine(fileToRename.Parent, newName));
        }

        public override void DeleteDirectory(Java.IO.File directoryName)
        {
            if (directoryName.Exists())
            {
                // Recursive delete removes the folder and everything in it.
                Directory.Delete(directoryName.AbsolutePath, true);
            }
        }

        public override void UnzipFileStream(string filePath, ZipArchiveEntry zipArchive)
        {
            using (Stream destination = File.Create(filePath))
            {
                // The entry stream is never disposed, only the destination.
                zipArchive.Open().CopyTo(destination);
            }
        }

        public override void CopyFile(string sourceFile, string destFile)
        {
            using (Stream destination = File.Create(destFile))
            {
                // Copies the raw bytes, so it suits text and binary files alike.
                var encodedText = File.ReadAllBytes(sourceFile);
                destination.Write(encodedText, 0, encodedText.Length);
            }
        }
    }
}
