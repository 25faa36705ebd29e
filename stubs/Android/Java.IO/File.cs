// Stand-in for the Android host (Mono.Android): Java.IO.File, a path on this machine's file system
// (the device storage of DESIGN.md); its queries and changes act on the real files, as java.io does.
namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string pathname) { Path = pathname; }
        public File(File parent, string child) { Path = System.IO.Path.Combine(parent.Path, child); }
        public File(string parent, string child) { Path = System.IO.Path.Combine(parent, child); }
        public string Path { get; }
        public virtual string AbsolutePath { get { return System.IO.Path.GetFullPath(Path); } }
        public virtual File AbsoluteFile { get { return new File(AbsolutePath); } }
        public virtual string Name { get { return System.IO.Path.GetFileName(Path.TrimEnd('/')); } }
        public virtual string Parent { get { return System.IO.Path.GetDirectoryName(Path.TrimEnd('/')); } }
        public virtual bool Exists() { return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path); }

        /// <summary>
        /// Deletes the file or the empty directory; false when there is none or it is not empty.
        /// </summary>
        public virtual bool Delete()
        {
            if (System.IO.File.Exists(Path))
            {
                System.IO.File.Delete(Path);
                return true;
            }
            if (System.IO.Directory.Exists(Path) && System.IO.Directory.GetFileSystemEntries(Path).Length == 0)
            {
                System.IO.Directory.Delete(Path);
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
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public virtual bool RenameTo(File dest)
        {
            if (System.IO.File.Exists(Path))
            {
                System.IO.File.Move(Path, dest.Path);
                return true;
            }
            if (System.IO.Directory.Exists(Path))
            {
                System.IO.Directory.Move(Path, dest.Path);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The entries of the directory; null when this is not a directory, as in java.io.
        /// </summary>
        public virtual File[] ListFiles()
        {
            if (!System.IO.Directory.Exists(Path))
            {
                return null;
            }
            return System.Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(Path), entry => new File(entry));
        }

        public virtual string[] List()
        {
            File[] files = ListFiles();
            return files == null ? null : System.Array.ConvertAll(files, file => file.Name);
        }

        public virtual long Length() { return System.IO.File.Exists(Path) ? new System.IO.FileInfo(Path).Length : 0; }

        public virtual System.Threading.Tasks.Task<File[]> ListFilesAsync() { return System.Threading.Tasks.Task.FromResult(ListFiles()); }
    }
}
