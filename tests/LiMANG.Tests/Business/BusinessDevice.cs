using System;
using System.IO;
using System.IO.Compression;
using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using LiMANG.Tests.DataAccess;
using LiMANG.Tests.Integration;
using Xunit;

namespace LiMANG.Tests.Business
{
    // The business layer keeps its configuration, database and transaction manager in process-wide
    // singletons, so its tests run one after another and after the parallel ones.
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class BusinessCollection : ICollectionFixture<BusinessDevice>
    {
        public const string Name = "Business";
    }

    // A device as the app sets it up at start and login: its folders, the local database, the
    // backend configuration pointing at the running backend stand-in (country "Test", a LiMA 5
    // backend), the persisted device data and the logged-in user DRIVER1 at plant 1000.
    public sealed class BusinessDevice : IDisposable
    {
        public BusinessDevice()
        {
            Backend = new BackendServerFixture();
            Database = new LocalDatabase(withBatchCylinders: true);
            new DeviceFiles(Path.Combine(Database.Folder, "device"));
            new ResourceNames();

            string configuration = LNGFileManager.Instance.GetDirectoryPath("Configuration").AbsolutePath;
            File.WriteAllText(Path.Combine(configuration, "LiMA-NG-Config.xml"),
                "<DeviceConfiguration><systems><system name=\"Test\" type=\"LIMA5\" host=\"127.0.0.1\" port=\"" + Backend.Server.Port +
                "\" path=\"\" usehttps=\"0\" protocol=\"LiMAv2\" /></systems></DeviceConfiguration>");
            ConfigurationManager.Instance.RegisterDefaultConfig(configuration).GetAwaiter().GetResult();
            ConfigurationManager.Instance.RegisterLocalConfig(configuration).GetAwaiter().GetResult();
            // The device's sequence number store (HardwareAbstraction.Droid keeps it the same way):
            // the SequenceNumbers group with the last number drawn for this device.
            File.WriteAllText(Path.Combine(configuration, "SequenceNumbers.xml"), "<SequenceNumbers><DID_TESTDEV01>000</DID_TESTDEV01></SequenceNumbers>");
            ConfigurationManager.Instance.RegisterSequenceNumberProvider(new XmlConfigurationProvider
            {
                Priority = 1,
                SourceFileName = Path.Combine(configuration, "SequenceNumbers.xml")
            }).GetAwaiter().GetResult();
            // What the login registers: the languages, the users and the configuration register.
            ConfigurationManager.Instance.RegisterLocalConfig(configuration, true).GetAwaiter().GetResult();
            ConfigurationManager.Instance.RegisterGlobalConfig().GetAwaiter().GetResult();

            ConfigurationManager.Instance.CountryID = "Test";
            ConfigurationManager.Instance.DeviceID = "TESTDEV01";
            LogIn("DRIVER1", "1000");
        }

        public BackendServerFixture Backend { get; }

        public LocalDatabase Database { get; }

        public void LogIn(string user, string plant)
        {
            ConfigurationManager.Instance.SetCurrentUser(user, plant, "Cylinder#1");
        }

        // A transaction folder of its own for one test.
        public string NewTransactionFolder()
        {
            string folder = Path.Combine(Database.Folder, "transactions-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            TransactionManager.Initialize(folder);
            return folder;
        }

        public void Dispose()
        {
            Database.Dispose();
            Backend.Dispose();
        }

        // The app's text resources (the Droid resource manager reads them from strings.xml): each
        // text stands here as its name.
        private sealed class ResourceNames : LNGResourceManager
        {
            public ResourceNames()
            {
                Instance = this;
            }

            public override string GetString(string name) => name;

            public override string[] GetStringArray(string name) => new[] { name };
        }

        // The device's working folders and files on this machine's file system, as the Droid
        // file manager keeps them on the device storage.
        private sealed class DeviceFiles : LNGFileManager
        {
            private readonly string root;

            public DeviceFiles(string root)
            {
                this.root = root;
                Instance = this;
            }

            public override Java.IO.File GetDirectoryPath(string folderName)
            {
                string folder = Path.Combine(root, folderName.TrimStart('/'));
                Directory.CreateDirectory(folder);
                return new Java.IO.File(folder);
            }

            public override string ReadFile(string filePath) => File.Exists(filePath) ? File.ReadAllText(filePath) : string.Empty;

            public override bool IsFileExits(string filePath) => File.Exists(filePath);

            public override void DeleteFile(string filePath) => File.Delete(filePath);

            public override void CreateFile(string filePath) => File.Create(filePath).Dispose();

            public override void WriteFile(string filePath, string content) => File.WriteAllText(filePath, content);

            public override void CreateAppWorkingFolderTree() => Directory.CreateDirectory(root);

            public override void RenameFile(Java.IO.File fileToRename, string newName) => File.Move(fileToRename.Path, newName);

            public override void DeleteDirectory(Java.IO.File directoryName) => Directory.Delete(directoryName.Path, true);

            public override void UnzipFileStream(string filePath, ZipArchiveEntry zipArchive) => zipArchive.ExtractToFile(filePath, true);

            public override void CopyFile(string sourceFile, string destFile) => File.Copy(sourceFile, destFile, true);
        }
    }
}
