// Stand-in for SQLite.Net-PCL's Android platform (SQLite.Net.Platform.XamarinAndroid, Android-only library).
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.XamarinAndroid
{
    /// <summary>
    /// The Android platform: the native SQLite is the one the served SQLitePCLRaw bundle carries.
    /// </summary>
    public partial class SQLitePlatformAndroid : ISQLitePlatform
    {
    }
}
