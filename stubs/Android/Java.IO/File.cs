// Stand-in for the Android host (Mono.Android): Java.IO.File.
namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string pathname) { Path = pathname; }
        public File(File parent, string child) { }
        public File(string parent, string child) { }
        public string Path { get; }
        public virtual string AbsolutePath { get; }
        public virtual File AbsoluteFile { get; }
        public virtual string Name { get; }
        public virtual string Parent { get; }
        public virtual bool Exists() { return false; }
        public virtual bool Delete() { return false; }
        public virtual bool Mkdirs() { return false; }
        public virtual bool RenameTo(File dest) { return false; }
        public virtual File[] ListFiles() { return new File[0]; }
        public virtual string[] List() { return new string[0]; }
        public virtual long Length() { return 0; }

        public virtual System.Threading.Tasks.Task<File[]> ListFilesAsync() { return System.Threading.Tasks.Task.FromResult(ListFiles()); }
    }
}
