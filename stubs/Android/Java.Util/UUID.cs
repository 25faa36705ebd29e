// Stand-in for the Android host (Mono.Android): java.util.UUID.
namespace Java.Util
{
    public sealed partial class UUID : Java.Lang.Object
    {
        private readonly System.Guid value;

        private UUID(System.Guid value)
        {
            this.value = value;
        }

        public static UUID FromString(string name)
        {
            // Bad input throws FormatException, not Java's IllegalArgumentException.
            return new UUID(System.Guid.Parse(name));
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
