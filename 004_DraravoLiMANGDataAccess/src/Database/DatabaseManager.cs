using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using SQLite.Net;
using SQLite.Net.Platform.XamarinAndroid;

namespace Draravo.LiMA_NG.Database
{
    /// <summary>
    /// Opens and closes the local SQLite databases of LiMA NG and holds their connections:
    /// the main database (ng_global.db) with the trips, deliveries and master data, and the
    /// product, batch-cylinder, configurable-gases and UN-description databases. The tables are
    /// the Model's [Table] classes of each database.
    /// </summary>
    public static class DatabaseManager
    {
        /// <summary>
        /// How a database is to be opened.
        /// </summary>
        public enum InitializationOptions
        {
            /// <summary>Open the database as it is; a missing file is created with its tables.</summary>
            Empty,
            /// <summary>Create a missing database; an existing one must have this version (else the caller is asked to upgrade or recreate).</summary>
            UpgradeOrCreate,
            /// <summary>Bring the tables of an existing database to this version.</summary>
            Upgrade,
            /// <summary>Throw away an existing database and create it anew.</summary>
            Recreate
        }

        /// <summary>
        /// Version of the main database's tables that this build creates; stored in the
        /// database's user_version.
        /// </summary>
        public const int DatabaseVersion = 1;

        /// <summary>
        /// Tables of the main database that no Model class maps; the data-access code writes and
        /// reads them with SQL of its own.
        /// </summary>
        private static readonly string[] mainTablesWithoutModel =
        {
            "CREATE TABLE IF NOT EXISTS DangerousGoodText (id INTEGER PRIMARY KEY, dangerous_good_id INTEGER, un_number VARCHAR, language_code VARCHAR, un_proper_shipping_name VARCHAR, safety_phrase VARCHAR)",
            "CREATE TABLE IF NOT EXISTS HazardousGoodText (id INTEGER PRIMARY KEY, hazardous_good_id INTEGER, hazardous_material_number VARCHAR, language_code VARCHAR, nos_description1 VARCHAR, nos_description2 VARCHAR, placard_description VARCHAR)",
            "CREATE TABLE IF NOT EXISTS UOM (id INTEGER PRIMARY KEY, uom VARCHAR, uom_comm VARCHAR, language_code VARCHAR)",
            "CREATE TABLE IF NOT EXISTS UserPlant (id INTEGER PRIMARY KEY, user_id INTEGER, plant_id INTEGER)",
            "CREATE TABLE IF NOT EXISTS Price (id INTEGER PRIMARY KEY, surcharge_id VARCHAR, surcharge_code VARCHAR, is_tax INTEGER)",
            "CREATE TABLE IF NOT EXISTS PriceText (id INTEGER PRIMARY KEY, price_id INTEGER, language_code VARCHAR, description VARCHAR)",
            // Batch marks all of its columns as the primary key, which sqlite-net cannot create
            "CREATE TABLE IF NOT EXISTS Batch (id INTEGER, batch_type VARCHAR, batch_number VARCHAR, batch_expiry_date VARCHAR, vendor_serial_number VARCHAR, vendor_batch_number VARCHAR, is_vendor INTEGER, is_blocked INTEGER, quantity FLOAT, " +
                "PRIMARY KEY (id, batch_type, batch_number, batch_expiry_date, vendor_serial_number, vendor_batch_number, is_vendor, is_blocked, quantity))",
            // a configuration key is stored once per group, so that INSERT OR REPLACE replaces it
            "CREATE UNIQUE INDEX IF NOT EXISTS Configuration_group_key ON Configuration (group_code, key_code)",
            // no register of the backend carries the delivery types; the unplanned complaint's
            // type (UnplannedComplaintDA.GetDeliveryType) comes with the database
            "INSERT OR IGNORE INTO DeliveryType (id, name, value, description) VALUES (3, 'UnplannedComplaintDelivery', 'UCD', 'Unplanned complaint')"
        };

        private static readonly object syncRoot = new object();

        private static string mainDatabasePath;
        private static string productLanguageCode;

        /// <summary>
        /// The main local database; null while it is not initialized.
        /// </summary>
        public static SQLiteConnection MainDB { get; private set; }

        /// <summary>
        /// The product database (NIPP / Impress product master); null while it is not initialized.
        /// </summary>
        public static SQLiteConnection ProductDB { get; private set; }

        /// <summary>
        /// The configurable-gases database; null while it is not initialized.
        /// </summary>
        public static SQLiteConnection ConfigGasesDB { get; private set; }

        /// <summary>
        /// The UN-descriptions database; null while it is not initialized.
        /// </summary>
        public static SQLiteConnection UNDescriptionsDB { get; private set; }

        private static SQLiteConnection BatchCylinderDB { get; set; }

        /// <summary>
        /// The batch-cylinder database, or null when it is not initialized.
        /// </summary>
        public static SQLiteConnection GetBatchCylinderDb()
        {
            return BatchCylinderDB;
        }

        /// <summary>
        /// True when the batch-cylinder database is open and holds batch data.
        /// </summary>
        public static bool HasCylinderBatch()
        {
            SQLiteConnection batchCylinderDb = BatchCylinderDB;
            return batchCylinderDb != null && batchCylinderDb.Table<Model.CylinderBatch.CylinderBatch>().Count() > 0;
        }

        /// <summary>
        /// Opens the main local database at localDBPath.
        /// </summary>
        /// <exception cref="InvalidOperationException">The main database is already initialized.</exception>
        /// <exception cref="DatabaseManagerException">The database could not be created, read or upgraded,
        /// or its version differs from <see cref="DatabaseVersion"/> (UpgradeOrCreate).</exception>
        public static void InitializeMainLocalDatabase(string localDBPath, InitializationOptions option)
        {
            lock (syncRoot)
            {
                if (MainDB != null)
                {
                    throw new InvalidOperationException("The main local database is already initialized.");
                }

                bool exists = File.Exists(localDBPath);
                if (option == InitializationOptions.Recreate && exists)
                {
                    File.Delete(localDBPath);
                    exists = false;
                }

                if (!exists)
                {
                    MainDB = CreateDatabase(localDBPath, MainTableTypes(), mainTablesWithoutModel);
                    mainDatabasePath = localDBPath;
                    NGLog.Logger().Information("Main local database created: " + localDBPath);
                    return;
                }

                SQLiteConnection connection = null;
                int storedVersion;
                try
                {
                    connection = Open(localDBPath);
                    storedVersion = connection.ExecuteScalar<int>("PRAGMA user_version");
                }
                catch (Exception exc)
                {
                    connection?.Close();
                    throw new DatabaseManagerException(DatabaseManagerException.FailureReason.CanNotReadDBVersion, "Cannot read the version of the local database " + localDBPath, exc);
                }

                if (option == InitializationOptions.Upgrade)
                {
                    try
                    {
                        CreateTables(connection, MainTableTypes(), mainTablesWithoutModel);
                    }
                    catch (Exception exc)
                    {
                        connection.Close();
                        throw new DatabaseManagerException(DatabaseManagerException.FailureReason.UpgradeFailed, "Cannot upgrade the local database " + localDBPath, exc);
                    }
                    NGLog.Logger().Information(string.Format("Main local database upgraded from version {0} to {1}", storedVersion, DatabaseVersion));
                }
                else if (option == InitializationOptions.UpgradeOrCreate && storedVersion != DatabaseVersion)
                {
                    connection.Close();
                    throw new DatabaseManagerException(
                        storedVersion > DatabaseVersion ? DatabaseManagerException.FailureReason.NewerDataBaseVersionFound : DatabaseManagerException.FailureReason.OlderDataBaseVersionFound,
                        string.Format("The local database has version {0}; this version of LiMA NG uses {1}", storedVersion, DatabaseVersion));
                }

                MainDB = connection;
                mainDatabasePath = localDBPath;
            }
        }

        /// <summary>
        /// Opens the product database at localDBPath; languageCode is the language the product
        /// names are shown in.
        /// </summary>
        public static void InitializeProductLocalDatabase(string localDBPath, string languageCode, InitializationOptions option)
        {
            lock (syncRoot)
            {
                ProductDB = OpenSecondaryDatabase(ProductDB, localDBPath, option, typeof(Model.Product_0.Product), typeof(Model.Product_0.productname), typeof(Model.Product_0.altprodcode));
                productLanguageCode = languageCode;
            }
        }

        /// <summary>
        /// Opens the batch-cylinder database at localDBPath.
        /// </summary>
        public static void InitializeBatchCylinderLocalDatabase(string localDBPath, InitializationOptions option)
        {
            lock (syncRoot)
            {
                BatchCylinderDB = OpenSecondaryDatabase(BatchCylinderDB, localDBPath, option, typeof(Model.CylinderBatch.CylinderBatch));
            }
        }

        /// <summary>
        /// Opens the configurable-gases database at localDBPath.
        /// </summary>
        public static void InitializeConfigGasesLocalDatabase(string localDBPath, InitializationOptions option)
        {
            lock (syncRoot)
            {
                ConfigGasesDB = OpenSecondaryDatabase(ConfigGasesDB, localDBPath, option, typeof(Model.ConfigGas.ConfigurableGases));
            }
        }

        /// <summary>
        /// Opens the UN-descriptions database at localDBPath.
        /// </summary>
        public static void InitializeUNDescriptionsLocalDatabase(string localDBPath, InitializationOptions option)
        {
            lock (syncRoot)
            {
                UNDescriptionsDB = OpenSecondaryDatabase(UNDescriptionsDB, localDBPath, option, typeof(Model.unDescription.UnDescription));
            }
        }

        public static void CloseMainLocalDatabase()
        {
            lock (syncRoot)
            {
                MainDB?.Close();
                MainDB = null;
            }
        }

        public static void CloseProductLocalDatabase()
        {
            lock (syncRoot)
            {
                ProductDB?.Close();
                ProductDB = null;
            }
        }

        public static void CloseBatchCylinderLocalDatabase()
        {
            lock (syncRoot)
            {
                BatchCylinderDB?.Close();
                BatchCylinderDB = null;
            }
        }

        /// <summary>
        /// Deletes all data of the local databases: the rows of every table of each open database,
        /// and of the main database also when it has been closed since it was initialized.
        /// </summary>
        public static Task TotalDataCleanup()
        {
            return Task.Run(() =>
            {
                lock (syncRoot)
                {
                    if (MainDB != null)
                    {
                        DeleteAllRows(MainDB);
                    }
                    else if (mainDatabasePath != null && File.Exists(mainDatabasePath))
                    {
                        SQLiteConnection connection = Open(mainDatabasePath);
                        try
                        {
                            DeleteAllRows(connection);
                        }
                        finally
                        {
                            connection.Close();
                        }
                    }

                    foreach (SQLiteConnection connection in new[] { ProductDB, BatchCylinderDB, ConfigGasesDB, UNDescriptionsDB })
                    {
                        if (connection != null)
                        {
                            DeleteAllRows(connection);
                        }
                    }
                    NGLog.Logger().Warning("All data of the local databases deleted");
                }
            });
        }

        /// <summary>
        /// The Model classes of the main database: every [Table] class of the Model's namespace
        /// (its sub-namespaces hold the other databases) but Batch, which is created by SQL, and
        /// Memo, which maps under its class name.
        /// </summary>
        private static IEnumerable<Type> MainTableTypes()
        {
            return typeof(Delivery).Assembly.GetTypes()
                .Where(type => type.Namespace == typeof(Delivery).Namespace && type.GetCustomAttribute<SQLite.TableAttribute>() != null && type != typeof(Batch))
                .Concat(new[] { typeof(Memo) });
        }

        private static SQLiteConnection OpenSecondaryDatabase(SQLiteConnection current, string localDBPath, InitializationOptions option, params Type[] tableTypes)
        {
            if (current != null)
            {
                throw new InvalidOperationException("The local database " + localDBPath + " is already initialized.");
            }

            if (option == InitializationOptions.Recreate && File.Exists(localDBPath))
            {
                File.Delete(localDBPath);
            }

            SQLiteConnection connection = Open(localDBPath);
            CreateTables(connection, tableTypes, new string[0]);
            return connection;
        }

        private static SQLiteConnection CreateDatabase(string localDBPath, IEnumerable<Type> tableTypes, string[] statements)
        {
            SQLiteConnection connection = null;
            try
            {
                connection = Open(localDBPath);
                connection.RunInTransaction(() => CreateTables(connection, tableTypes, statements));
                return connection;
            }
            catch (Exception exc)
            {
                connection?.Close();
                throw new DatabaseManagerException(DatabaseManagerException.FailureReason.CreationFailed, "Cannot create the local database " + localDBPath, exc);
            }
        }

        /// <summary>
        /// Creates the missing tables and adds the missing columns of existing ones, then marks
        /// the database with <see cref="DatabaseVersion"/>.
        /// </summary>
        private static void CreateTables(SQLiteConnection connection, IEnumerable<Type> tableTypes, string[] statements)
        {
            foreach (Type tableType in tableTypes)
            {
                connection.CreateTable(tableType);
            }
            foreach (string statement in statements)
            {
                connection.Execute(statement);
            }
            connection.Execute("PRAGMA user_version = " + DatabaseVersion);
        }

        /// <summary>
        /// Opens the database file, creating it and its folder when missing. (The native SQLite
        /// served here carries no cipher, so the databases are not encrypted.)
        /// </summary>
        private static SQLiteConnection Open(string localDBPath)
        {
            string folder = Path.GetDirectoryName(localDBPath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            return new SQLiteConnection(new SQLitePlatformAndroid(), localDBPath);
        }

        private static void DeleteAllRows(SQLiteConnection connection)
        {
            List<string> tables = connection.QueryScalars<string>("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'");
            connection.RunInTransaction(() =>
            {
                foreach (string table in tables)
                {
                    connection.Execute("DELETE FROM \"" + table + "\"");
                }
            });
        }
    }
}
