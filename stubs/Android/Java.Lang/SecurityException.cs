// Stand-in for the Android host (Mono.Android): java.lang.SecurityException.
namespace Java.Lang
{
    public partial class SecurityException : RuntimeException
    {
    }
}
