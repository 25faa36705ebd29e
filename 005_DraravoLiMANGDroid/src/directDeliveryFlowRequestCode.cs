using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Request codes of the screens the change password and cross dock flows start themselves,
    /// and the sender id of the finalize dialog of the direct delivery main screen.
    /// </summary>
    public enum directDeliveryFlowRequestCode
    {
        changePassword = (int)ProcessFlowConstants.activityRequestCode.ChangePasswordActivity,
        pickUpRequest = (int)ProcessFlowConstants.ScreenCodeCrossDock.CrossDockProcessing,
        printPreview = (int)ProcessFlowConstants.ScreenCodeCrossDock.PrintPreview,
        requestCodeCrossDockingEnd = 18900,
        finaliseDelivery = 4340
    }
}
