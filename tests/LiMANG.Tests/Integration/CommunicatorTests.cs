using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Draravo.LiMA_NG.Integration.Communication;
using Xunit;

namespace LiMANG.Tests.Integration
{
    /// <summary>
    /// The Communicator's protocols against the running backend stand-in.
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
        public async Task HandshakeAndUserAuthenticationPassWithTheRightPassword()
        {
            backend.ConfigureCommunicator("driver1", "Cylinder#1");
            IProtocol protocol = Communicator.Instance.OpenSession("LiMAv2");

            await protocol.Handshake();
            var answer = XElement.Parse(await protocol.SendUserAthenticateRequest("DRIVER1", "1000", "Cylinder#1"));

            Assert.Equal("0", answer.Element("code").Value);
        }

        [Fact]
        public async Task HandshakeAndUserAuthenticationFailWithAWrongPassword()
        {
            backend.ConfigureCommunicator("driver1", "Cylinder#2");
            IProtocol protocol = Communicator.Instance.OpenSession("LiMAv2");

            var refused = await Assert.ThrowsAsync<ProtocolException>(() => protocol.Handshake());
            Assert.Equal(ProtocolException.Reason.AuthenticationError, refused.ExceptionReason);

            backend.ConfigureCommunicator("driver1", "Cylinder#1");
            protocol = Communicator.Instance.OpenSession("LiMAv2");
            var answer = XElement.Parse(await protocol.SendUserAthenticateRequest("DRIVER1", "1000", "Cylinder#2"));
            Assert.Equal("1", answer.Element("code").Value);
        }

        [Fact]
        public async Task SentTransactionArrivesInTheServerStore()
        {
            backend.ConfigureCommunicator("DRIVER1", "Cylinder#1");
            IProtocol protocol = Communicator.Instance.OpenSession("LiMAv2");
            string payload = "<Deliver><DeliveryNumber>80001001</DeliveryNumber></Deliver>";

            await protocol.SendTransactionRequest("TESTDEVICE", "2122", "DRIVER1", "1000", "41", payload);

            string stored = Path.Combine(backend.StoreFolder, "transactions", "TESTDEVICE_2122_41.xml");
            Assert.Equal(payload, File.ReadAllText(stored));
        }

        [Fact]
        public async Task ServerRefusesATransactionThatIsNotWellFormed()
        {
            backend.ConfigureCommunicator("DRIVER1", "Cylinder#1");
            IProtocol protocol = Communicator.Instance.OpenSession("LiMAv2");

            var refused = await Assert.ThrowsAsync<ProtocolException>(
                () => protocol.SendTransactionRequest("TESTDEVICE", "2122", "DRIVER1", "1000", "42", "<Deliver>"));

            Assert.Equal(ProtocolException.Reason.HTTPError, refused.ExceptionReason);
            Assert.False(File.Exists(Path.Combine(backend.StoreFolder, "transactions", "TESTDEVICE_2122_42.xml")));
        }

        [Fact]
        public async Task ChangedPasswordReplacesTheOldOneAndAnEarlierOneIsRefused()
        {
            backend.ConfigureCommunicator("PLANTOP1", "Filling!7");
            IProtocol protocol = Communicator.Instance.OpenSession("LiMAv2");

            Assert.Equal("OK", await protocol.SendChangePasswordRequest("PLANTOP1", "Filling!7", "Filling!8"));
            Assert.Equal("NOK", await protocol.SendChangePasswordRequest("PLANTOP1", "Filling!8", "Filling!7"));

            backend.ConfigureCommunicator("PLANTOP1", "Filling!7");
            await Assert.ThrowsAsync<ProtocolException>(() => Communicator.Instance.OpenSession("LiMAv2").Handshake());
            backend.ConfigureCommunicator("PLANTOP1", "Filling!8");
            await Communicator.Instance.OpenSession("LiMAv2").Handshake();
        }

        [Fact]
        public async Task LiMAv1PagesCheckTheUserAndStoreTheTransaction()
        {
            backend.ConfigureCommunicator("DRIVER1", "wrong", path: "lima");
            await Assert.ThrowsAsync<ProtocolException>(() => Communicator.Instance.OpenSession("LiMAv1").Handshake());

            backend.ConfigureCommunicator("DRIVER1", "Cylinder#1", path: "lima");
            IProtocol protocol = Communicator.Instance.OpenSession("LiMAv1");
            await protocol.Handshake();
            await protocol.SendTransactionRequest("V1DEVICE", "100", "DRIVER1", "1000", "7", "<MaterialMovement/>");

            Assert.True(File.Exists(Path.Combine(backend.StoreFolder, "transactions", "V1DEVICE_100_7.xml")));
        }
    }
}
