using System.Threading.Tasks;
using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Controllers;
using LiMANG.Tests.Business;
using Xunit;

namespace LiMANG.Tests.Controllers
{
    // The login screen's job: the driver's credentials go through the login controller the
    // factory hands out, are checked against the backend stand-in and, when right, make him the
    // current user.
    [Collection(BusinessCollection.Name)]
    public class LoginControllerTests
    {
        private readonly BusinessDevice device;

        public LoginControllerTests(BusinessDevice device)
        {
            this.device = device;
        }

        private Task<LNGControllerResult> LogIn(string user, string password, string plant)
        {
            // The main flow configures the Communicator for the chosen country's backend before
            // it shows the login screen.
            device.Backend.ConfigureCommunicator(user, password);
            LNGControllerFactory.Instance.Reset();
            ILNGController login = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.Login);
            return login.ProcessUserEvent((int)LoginController.Views.Login, (int)LoginController.UserEvents.Login,
                new UserCredentialsPack(user, password, plant, "EN", false));
        }

        [Fact]
        public async Task RightPasswordLogsTheDriverIn()
        {
            LNGControllerResult result = await LogIn("DRIVER1", "Cylinder#1", "1000");

            Assert.True(result.Result == LNGControllerResult.ResultCode.Ok, "" + result.Data);
            Assert.Equal("DRIVER1", ConfigurationManager.Instance.CurrentUser.userId);
            device.LogIn("DRIVER1", "1000");
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            LNGControllerResult result = await LogIn("DRIVER2", "not-the-password", "2000");

            Assert.Equal(LNGControllerResult.ResultCode.ShowMessage, result.Result);
            Assert.Equal("InvalidUserCredentials", result.Data);
            Assert.NotEqual("DRIVER2", ConfigurationManager.Instance.CurrentUser.userId);
            device.LogIn("DRIVER1", "1000");
        }
    }
}
