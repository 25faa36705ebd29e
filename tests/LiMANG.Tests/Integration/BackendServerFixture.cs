using System;
using System.IO;
using System.Security.Cryptography;
using Draravo.LiMA_NG.Integration.Communication;
using LiMANG.StubServer;
using Xunit;

namespace LiMANG.Tests.Integration
{
    /// <summary>
    /// The backend stand-in, started in this process on a free loopback port with its data folder
    /// and a store folder of its own, and the Communicator configured against it.
    /// </summary>
    public sealed class BackendServerFixture : IDisposable
    {
        public BackendServerFixture()
        {
            new PbkdfCryptography().Initialize();
            StoreFolder = Path.Combine(Path.GetTempPath(), "limang-tests-store-" + Guid.NewGuid().ToString("N"));
            Server = Program.Start(new[] { "--port", "0", "--store", StoreFolder });
        }

        public RunningServer Server { get; private set; }

        public string StoreFolder { get; private set; }

        /// <summary>
        /// Configures the Communicator for the server (plain http, the given path) and sets the user.
        /// </summary>
        public void ConfigureCommunicator(string user, string password, string path = "interface")
        {
            var pack = new CommunicationConfigurationPack();
            pack.AddOrReplace("Host", "127.0.0.1");
            pack.AddOrReplace("Port", Server.Port.ToString());
            pack.AddOrReplace("Path", path);
            pack.AddOrReplace("UseHTTPS", "0");
            pack.AddOrReplace("Protocol", "LiMAv2");
            Communicator.Instance.Configure(pack);
            Communicator.Instance.SetUser(user, password);
        }

        public void Dispose()
        {
            Server.DisposeAsync().AsTask().GetAwaiter().GetResult();
            Directory.Delete(StoreFolder, true);
        }

        /// <summary>
        /// The device's password hashing (PBKDF2, as HardwareAbstraction.Droid's CryptographyAndroid
        /// does it), which the Communicator needs and no built part provides here.
        /// </summary>
        private sealed class PbkdfCryptography : Draravo.LiMA_NG.HardwareAbstraction.Cryptography
        {
            public override void Initialize()
            {
                Instance = this;
            }

            public override string HashAndBase64Encode(string s, byte[] salt, int iterations = 1000, int requiredHashSize = 32)
            {
                return Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(s, salt, iterations, HashAlgorithmName.SHA1, requiredHashSize));
            }
        }
    }

    /// <summary>
    /// The Communicator is one instance for the process, so its tests run one after another.
    /// </summary>
    [CollectionDefinition("Backend server")]
    public sealed class BackendServerCollection : ICollectionFixture<BackendServerFixture>
    {
    }
}
