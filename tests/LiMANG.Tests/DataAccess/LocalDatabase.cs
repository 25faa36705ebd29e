using System;
using System.IO;
using Draravo.LiMA_NG.Database;
using Xunit;

namespace LiMANG.Tests.DataAccess
{
    // DatabaseManager holds the app's connections statically, so the tests that open local
    // databases run one after another.
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class LocalDatabaseCollection
    {
        public const string Name = "LocalDatabase";
    }

    // Opens the app's main local database (and optionally the batch-cylinder one) in a fresh
    // temp folder, as the login does, and closes and deletes them again.
    public sealed class LocalDatabase : IDisposable
    {
        public LocalDatabase(bool withBatchCylinders = false)
        {
            Folder = Path.Combine(Path.GetTempPath(), "limang-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Folder);
            DatabaseManager.InitializeMainLocalDatabase(MainPath, DatabaseManager.InitializationOptions.Recreate);
            if (withBatchCylinders)
            {
                DatabaseManager.InitializeBatchCylinderLocalDatabase(Path.Combine(Folder, "CylBatch.db"), DatabaseManager.InitializationOptions.Empty);
            }
        }

        public string Folder { get; }

        public string MainPath => Path.Combine(Folder, "ng_global.db");

        public void Dispose()
        {
            DatabaseManager.CloseBatchCylinderLocalDatabase();
            DatabaseManager.CloseMainLocalDatabase();
            Directory.Delete(Folder, true);
        }
    }
}
