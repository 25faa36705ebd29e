// Stand-in for the Android host (Mono.Android): java.io.File.
namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
    }
}
