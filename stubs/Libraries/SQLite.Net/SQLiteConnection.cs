// Stand-in for SQLite.Net-PCL (not served here): its SQLiteConnection over the served sqlite-net-pcl.
// The connection is sqlite-net's own (this class derives from SQLite.SQLiteConnection), so queries,
// mapping and the sqlite-net attribute types all stay sqlite-net's; only what SQLite.Net-PCL spells
// differently is added here.
using System.Collections;
using SQLite.Net.Interop;

namespace SQLite.Net
{
    public partial class SQLiteConnection : SQLite.SQLiteConnection
    {
        /// <summary>
        /// Opens (or creates) the database file at databasePath. The platform object names the native
        /// SQLite to use; here that is always the one the served SQLitePCLRaw bundle carries.
        /// </summary>
        public SQLiteConnection(ISQLitePlatform sqlitePlatform, string databasePath, bool storeDateTimeAsTicks = true)
            : base(databasePath, storeDateTimeAsTicks)
        {
        }

        /// <summary>
        /// A query over the table of T, typed as SQLite.Net-PCL's TableQuery.
        /// </summary>
        public new TableQuery<T> Table<T>() where T : new()
        {
            return new TableQuery<T>(this);
        }

        /// <summary>
        /// Inserts every object, replacing rows that have the same primary key, in one transaction.
        /// </summary>
        /// <returns>The number of rows written.</returns>
        public int InsertOrReplaceAll(IEnumerable objects, bool runInTransaction = true)
        {
            return InsertAll(objects, "OR REPLACE", runInTransaction);
        }

        /// <summary>
        /// Inserts every object, skipping those whose primary key is already stored, in one transaction.
        /// </summary>
        /// <returns>The number of rows inserted.</returns>
        public int InsertOrIgnoreAll(IEnumerable objects, bool runInTransaction = true)
        {
            return InsertAll(objects, "OR IGNORE", runInTransaction);
        }
    }
}
