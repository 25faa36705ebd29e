// Stand-in for the Android host (Mono.Android): text helpers.
namespace Android.Text
{
    public partial class TextUtils : Java.Lang.Object
    {
        public sealed partial class TruncateAt : Java.Lang.Object
        {
            public static TruncateAt End { get; } = new TruncateAt();
            public static TruncateAt Start { get; } = new TruncateAt();
        }
    }
}
