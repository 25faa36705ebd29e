// Stand-in for the Android host (Mono.Android): java.lang.IllegalArgumentException.
namespace Java.Lang
{
    public partial class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }
}
