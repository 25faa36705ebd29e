// Stand-in for the Android host (Mono.Android): java.lang.Boolean, a boxed bool.
namespace Java.Lang
{
    public sealed partial class Boolean : Java.Lang.Object
    {
        public Boolean(bool value)
        {
            Value = value;
        }

        public bool Value { get; }

        public static explicit operator Boolean(bool value)
        {
            return new Boolean(value);
        }
    }
}
