using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Draravo.LiMA_NG.Integration.Communication;
using Xunit;

namespace LiMANG.Tests.Integration
{
    /// <summary>
    /// The Communicator's LiMAv1 protocol, which no job's configuration reaches, against the running backend stand-in.
    /// </summary>
    [Collection("Backend server")]
    public class CommunicatorTests
    {
        private readonly BackendServerFixture backend;

        public CommunicatorTests(BackendServerFixture backend)
        {
            this.backend = backend;
        }

        [Fact]
        public async Task LiMAv1PagesCheckTheUserAndStoreTheTransaction()
        {
            // LiMAv1 pages are reached through the "lima" path instead of the default "interface".
            backend.ConfigureCommunicator("DRIVER1", "wrong", path: "lima");
            await Assert.ThrowsAsync<ProtocolException>(() => Communicator.Instance.OpenSession("LiMAv1").Handshake());

            backend.ConfigureCommunicator("DRIVER1", "Cylinder#1", path: "lima");
            IProtocol protocol = Communicator.Instance.OpenSession("LiMAv1");
            await protocol.Handshake();
            await protocol.SendTransactionRequest("V1DEVICE", "100", "DRIVER1", "1000", "7", "<MaterialMovement/>");

            // The stored file name joins the first, second and fifth arguments of the transaction
            // request.
            Assert.True(File.Exists(Path.Combine(backend.StoreFolder, "transactions", "V1DEVICE_100_7.xml")));
        }
    }
}
