// Stand-in for the Android host (Mono.Android): Java.IO.File, a path on the device's storage
// (a real file or folder of the machine).
using System.IO;
using System.Linq;

namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string pathname) { Path = Normalize(pathname); }
        public File(File parent, string child) : this(parent?.Path, child) { }

        /// <summary>As Java joins them: the child is taken below the parent even when it starts with a slash.</summary>
        public File(string parent, string child) { Path = parent == null ? Normalize(child) : Normalize(parent.TrimEnd('/') + "/" + child.TrimStart('/')); }

        private static string Normalize(string path)
        {
            var normalized = System.Text.RegularExpressions.Regex.Replace(path ?? string.Empty, "/+", "/");
            return normalized.Length > 1 ? normalized.TrimEnd('/') : normalized;
        }

        public string Path { get; }
        /// <summary>
        /// GetFullPath also resolves . and .. parts, which Java's getAbsolutePath keeps.
        /// </summary>
        public virtual string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public virtual File AbsoluteFile => new File(AbsolutePath);
        public virtual string Name => System.IO.Path.GetFileName(Path);
        /// <summary>
        /// Taken from the absolute path, so a bare name gets a parent where Java gives null.
        /// </summary>
        public virtual string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
        private bool IsDirectory => Directory.Exists(Path);
        private bool IsFile => System.IO.File.Exists(Path);
        public virtual bool Exists() { return IsDirectory || IsFile; }

        public virtual bool Delete()
        {
            if (IsFile)
            {
                System.IO.File.Delete(Path);
                return true;
            }

            if (IsDirectory && !Directory.EnumerateFileSystemEntries(Path).Any())
            {
                Directory.Delete(Path);
                return true;
            }

            return false;
        }

        public virtual bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }

            Directory.CreateDirectory(Path);
            return true;
        }

        public virtual bool RenameTo(File dest)
        {
            // Only an IOException gives false; an access error throws here, where Java returns
            // false.
            try
            {
                if (IsDirectory)
                {
                    Directory.Move(Path, dest.Path);
                }
                else
                {
                    System.IO.File.Move(Path, dest.Path);
                }

                return true;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }

        /// <summary>The files and folders in this folder; null if it is not a folder.</summary>
        public virtual File[] ListFiles()
        {
            // Sorted ordinally; Java promises no order.
            return IsDirectory ? Directory.GetFileSystemEntries(Path).OrderBy(p => p, System.StringComparer.Ordinal).Select(p => new File(p)).ToArray() : null;
        }

        public virtual string[] List() { return ListFiles()?.Select(f => f.Name).ToArray(); }
        public virtual long Length() { return IsFile ? new FileInfo(Path).Length : 0; }

        public virtual System.Threading.Tasks.Task<File[]> ListFilesAsync() { return System.Threading.Tasks.Task.FromResult(ListFiles()); }

        public override string ToString() { return Path; }
    }
}
