/*
 * Gets the ChangePassword controller from the factory for a logged-in driver and checks how
 * ValidateUserInput refuses bad entries. It is given the three entries of the screen in a
 * ChangePasswordPack. A refusal comes back as ShowMessage, with Owner set to the name of the field
 * concerned.
 */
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
    // The change password screen's rules: a wrong current password and a new password equal to
    // the current one are refused with the field they concern.
    [Collection(BusinessCollection.Name)]
    public class ChangePasswordControllerTests
    {
        private readonly BusinessDevice device;

        /// <summary>
        /// Only keeps the device; the login happens inside the test.
        /// </summary>
        public ChangePasswordControllerTests(BusinessDevice device)
        {
            this.device = device;
        }

        /// <summary>
        /// The rows are: a wrong current password, refused on CurrentPassword; and current, new and
        /// confirmation all equal, refused on NewPassword.
        /// </summary>
        [Theory]
        [InlineData("wrong", "Pressure#8", "Pressure#8", "CurrentPassword")]
        [InlineData("Cylinder#1", "Cylinder#1", "Cylinder#1", "NewPassword")]
        public void EntriesThatBreakARuleAreRefused(string current, string newPassword, string confirm, string field)
        {
            device.LogIn("DRIVER1", "1000");
            ILNGController controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ChangePassword);

            // The view is passed as the int value of
            // ChangePasswordController.Views.ChangePassword.
            LNGControllerResult result = controller.ValidateUserInput((int)ChangePasswordController.Views.ChangePassword, new ChangePasswordPack(current, newPassword, confirm));

            Assert.Equal(LNGControllerResult.ResultCode.ShowMessage, result.Result);
            Assert.Equal(field, result.Owner);
        }
    }
}
