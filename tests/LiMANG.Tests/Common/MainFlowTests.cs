using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid;
using Xunit;

namespace LiMANG.Tests.Common
{
    /// <summary>
    /// The main flow's dispatch of the home screen's auto-logout, which the launcher can't reach in a
    /// reasonable time (the home screen must come back after the configured hours).
    /// </summary>
    public class MainFlowTests
    {
        // The home screen ends with LogoffFromAutologout: the flow takes it to the login, as Log out.
        [Fact]
        public void AutoLogoutFromTheHomeScreenLeadsToTheLogin()
        {
            var flow = new MainFlow(null);

            Assert.True(flow.DispatchEvent((int)ProcessFlowConstants.activityRequestCode.kMainMenu, ProcessFlowConstants.actionResultCode.LogoffFromAutologout, null));
        }
    }
}
