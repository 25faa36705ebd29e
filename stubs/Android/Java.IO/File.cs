// Stand-in for the Android host (Mono.Android): a file path.
namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string pathname) { }
        public virtual string AbsolutePath { get; }
    }
}
