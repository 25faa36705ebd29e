// Stand-in for the Android host (Mono.Android): java.lang.IllegalStateException.
namespace Java.Lang
{
    public partial class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message) { }
    }
}
