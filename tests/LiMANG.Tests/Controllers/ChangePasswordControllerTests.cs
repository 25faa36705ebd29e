using System.IO;
using System.Threading.Tasks;
using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers;
using LiMANG.Tests.Business;
using Xunit;

namespace LiMANG.Tests.Controllers
{
    // The change password screen's job: the new password is checked, sent to the backend stand-in
    // and, once taken, becomes the logged-in user's password on the device.
    [Collection(BusinessCollection.Name)]
    public class ChangePasswordControllerTests
    {
        private readonly BusinessDevice device;

        public ChangePasswordControllerTests(BusinessDevice device)
        {
            this.device = device;
        }

        [Fact]
        public async Task NewPasswordIsTakenByTheBackendAndTheDevice()
        {
            device.Backend.ConfigureCommunicator("PLANTOP1", "Filling!7");
            ConfigurationManager.Instance.SetCurrentUser("PLANTOP1", "1000", "Filling!7");
            LNGControllerFactory.Instance.Reset();
            ILNGController controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ChangePassword);
            var pack = new ChangePasswordPack("Filling!7", "Pressure#8", "Pressure#8");

            Assert.Equal(LNGControllerResult.ResultCode.Ok, controller.ValidateUserInput((int)ChangePasswordController.Views.ChangePassword, pack).Result);
            LNGControllerResult result = await controller.ProcessUserEvent((int)ChangePasswordController.Views.ChangePassword, (int)ChangePasswordController.UserEvents.Submit, pack);

            Assert.True(result.Result == LNGControllerResult.ResultCode.FinishWithResult, "" + result.Data);
            Assert.Equal("Pressure#8", ConfigurationManager.Instance.CurrentUser.userpwd);
            Assert.Contains("Pressure#8", File.ReadAllText(Path.Combine(device.Backend.StoreFolder, "passwords.json")));
            device.LogIn("DRIVER1", "1000");
        }

        [Theory]
        [InlineData("wrong", "Pressure#8", "Pressure#8", "CurrentPassword")]
        [InlineData("Cylinder#1", "Cylinder#1", "Cylinder#1", "NewPassword")]
        [InlineData("Cylinder#1", "Pressure#8", "Pressure#9", "ConfirmPassword")]
        public void EntriesThatBreakARuleAreRefused(string current, string newPassword, string confirm, string field)
        {
            device.LogIn("DRIVER1", "1000");
            ILNGController controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ChangePassword);

            LNGControllerResult result = controller.ValidateUserInput((int)ChangePasswordController.Views.ChangePassword, new ChangePasswordPack(current, newPassword, confirm));

            Assert.Equal(LNGControllerResult.ResultCode.ShowMessage, result.Result);
            Assert.Equal(field, result.Owner);
        }
    }
}
