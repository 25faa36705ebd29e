// Stand-in for SQLite.Net-PCL (not served here): the platform a connection runs on.
namespace SQLite.Net.Interop
{
    /// <summary>
    /// Names the native SQLite a connection uses. With sqlite-net-pcl the native library comes
    /// from its SQLitePCLRaw bundle, so a platform carries nothing more.
    /// </summary>
    public partial interface ISQLitePlatform
    {
    }
}
