using System.IO.Compression;

namespace Draravo.LiMA_NG.Common
{
    /// <summary>
    /// Platform-neutral access to the app's folders and files. The platform layer supplies the
    /// concrete subclass through Instance, which stays null until then.
    /// </summary>
    public abstract class LNGFileManager
    {
        public static LNGFileManager Instance { get; protected set; }

        /// <summary>
        /// Returns one of the app's working folders ("/LiMA-NG", "Logs", "Configuration", "DB",
        /// "Settings", "Transactions"), created if missing.
        /// </summary>
        public abstract Java.IO.File GetDirectoryPath(string folderName);

        /// <summary>
        /// Whole text of the file, or an empty string when it does not exist.
        /// </summary>
        public abstract string ReadFile(string filePath);

        public abstract bool IsFileExits(string filePath);

        public abstract void DeleteFile(string filePath);

        public abstract void CreateFile(string filePath);

        public abstract void WriteFile(string filePath, string content);

        public abstract void CreateAppWorkingFolderTree();

        public abstract void RenameFile(Java.IO.File fileToRename, string newName);

        public abstract void DeleteDirectory(Java.IO.File directoryName);

        public abstract void UnzipFileStream(string filePath, ZipArchiveEntry zipArchive);

        public abstract void CopyFile(string sourceFile, string destFile);
    }
}
