// Stand-in for SQLite.Net-PCL (not served here): its TableQuery, which is sqlite-net's TableQuery.
namespace SQLite.Net
{
    public partial class TableQuery<T> : SQLite.TableQuery<T>
    {
        public TableQuery(SQLite.SQLiteConnection connection)
            : base(connection)
        {
        }
    }
}
