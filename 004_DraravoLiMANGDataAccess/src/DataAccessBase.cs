using Draravo.LiMA_NG.Database;
using SQLite.Net;

namespace Draravo.LiMA_NG.DataAccess
{
    /// <summary>
    /// Base of the data-access classes: the connections to the local databases that
    /// DatabaseManager has opened, and the transaction of the main database.
    /// </summary>
    public class DataAccessBase
    {
        /// <summary>
        /// The main local database.
        /// </summary>
        public static SQLiteConnection Db
        {
            get { return DatabaseManager.MainDB; }
        }

        /// <summary>
        /// The product database.
        /// </summary>
        public static SQLiteConnection ProductDB
        {
            get { return DatabaseManager.ProductDB; }
        }

        public static void BeginDBTransaction()
        {
            Db.BeginTransaction();
        }

        public static void CommitDB()
        {
            Db.Commit();
        }

        public static void RollBackDB()
        {
            Db.Rollback();
        }
    }
}
