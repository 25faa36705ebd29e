// Stand-in for the Android host (Mono.Android): the device the app runs on, a Zebra handheld with
// SDK level 29, so the app's own DataWedge scanner engine runs.
namespace Android.OS
{
    public static partial class Build
    {
        public static string Manufacturer { get; } = "Zebra Technologies";

        public static string Device { get; } = "TC56";

        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt { get; } = BuildVersionCodes.Q;
        }
    }
}
