using System.Collections.Generic;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Model;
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

        /// <summary>
        /// The tables that hold a user's transactions: trips with their deliveries, material
        /// movements and the shipment, plant and customer inventories.
        /// </summary>
        protected static IEnumerable<IEnumerable<object>> TableStores
        {
            get
            {
                return new IEnumerable<object>[]
                {
                    Db.Table<Trip>(), Db.Table<Delivery>(), Db.Table<MaterialMovement>(),
                    Db.Table<ShipmentInventory>(), Db.Table<PlantInventory>(), Db.Table<CustomerInventory>()
                };
            }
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
