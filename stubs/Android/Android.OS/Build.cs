// Stand-in for the Android host (Mono.Android): the device's build information.
namespace Android.OS
{
    public partial class Build : Java.Lang.Object
    {
        public static string Manufacturer { get; }
        public static string Model { get; }
        public static string Device { get; }
        public static string Brand { get; }
        public static string Serial { get; }

        public partial class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt { get; }
            public static string Release { get; }
        }
    }
}
