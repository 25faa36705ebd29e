/*
 * Checks how DatabaseManager opens the main local database when the file on disk is older or
 * unreadable, and how the batch-cylinder database answers serial-number lookups after
 * DataAccessManager fills it. Each test opens a LocalDatabase in a fresh temp folder and disposes
 * it at the end. The version tests first close the manager's main connection, rewrite the file
 * through a plain SQLite connection, and then call InitializeMainLocalDatabase again with a chosen
 * option.
 */
using System.IO;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Model.CylinderBatch;
using SQLite;
using Xunit;

namespace LiMANG.Tests.DataAccess
{
    // The login opens the main database and decides from DatabaseManagerException whether to
    // upgrade or recreate it; the batch-cylinder database feeds the ICC barcode checks.
    [Collection(LocalDatabaseCollection.Name)]
    public class DatabaseManagerTests
    {
        [Fact]
        public void ExistingDatabaseOfAnOlderVersionIsReportedAndCanBeUpgraded()
        {
            using (var database = new LocalDatabase())
            {
                // The manager's open connection is closed before the file is changed underneath
                // it, so the next initialise reads the file afresh.
                DatabaseManager.CloseMainLocalDatabase();
                using (var connection = new SQLiteConnection(database.MainPath))
                {
                    // Stores one version below the current one, so a DatabaseVersion of 5 leaves
                    // user_version 4, which is the older-version case.
                    connection.Execute("PRAGMA user_version = " + (DatabaseManager.DatabaseVersion - 1));
                }

                var exception = Assert.Throws<DatabaseManagerException>(() => DatabaseManager.InitializeMainLocalDatabase(database.MainPath, DatabaseManager.InitializationOptions.UpgradeOrCreate));
                Assert.Equal(DatabaseManagerException.FailureReason.OlderDataBaseVersionFound, exception.Reason);
                // A refused open leaves no main connection behind.
                Assert.Null(DataAccessBase.Db);

                // Upgrade accepts the older file and raises user_version to DatabaseVersion.
                // Initialising again while it is open is an InvalidOperationException, not a
                // DatabaseManagerException.
                DatabaseManager.InitializeMainLocalDatabase(database.MainPath, DatabaseManager.InitializationOptions.Upgrade);
                Assert.Equal(DatabaseManager.DatabaseVersion, DataAccessBase.Db.ExecuteScalar<int>("PRAGMA user_version"));
                Assert.Throws<System.InvalidOperationException>(() => DatabaseManager.InitializeMainLocalDatabase(database.MainPath, DatabaseManager.InitializationOptions.UpgradeOrCreate));
            }
        }

        [Fact]
        public void UnreadableDatabaseFileIsReported()
        {
            using (var database = new LocalDatabase())
            {
                DatabaseManager.CloseMainLocalDatabase();
                // Text replaces the SQLite header, so the version cannot be read at all.
                File.WriteAllText(database.MainPath, "this is not a database file, just text that fills its header");

                var exception = Assert.Throws<DatabaseManagerException>(() => DatabaseManager.InitializeMainLocalDatabase(database.MainPath, DatabaseManager.InitializationOptions.UpgradeOrCreate));
                Assert.Equal(DatabaseManagerException.FailureReason.CanNotReadDBVersion, exception.Reason);
            }
        }

        [Fact]
        public void BatchDataOfAScannedCylinderIsFoundBySerialNumber()
        {
            using (new LocalDatabase(withBatchCylinders: true))
            {
                Assert.False(DatabaseManager.HasCylinderBatch());

                // Wait blocks until the rows are stored, so the lookups below see them.
                DataAccessManager.UpdateBatchData(new System.Collections.Generic.List<CylinderBatch>
                {
                    new CylinderBatch { serialnbr = "ICC123", productcode = "100200", batchnbr = "B1", expirationdate = "20301231", containerstatus = "X" }
                }).Wait();

                Assert.True(DatabaseManager.HasCylinderBatch());
                CylinderBatch found = DataAccessManager.GetProductFromBatchData("ICC123").Result;
                Assert.Equal("100200", found.productcode);
                Assert.Equal("X", found.containerstatus);
                // A serial number with no row gives null rather than an exception.
                Assert.Null(DataAccessManager.GetProductFromBatchData("ICC999").Result);
            }
        }
    }
}
