using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Request codes of screens the main flow names outside ProcessFlowConstants: the delivery
    /// object property selection is the trip flow's material selection screen.
    /// </summary>
    public static class ActionActivityConstants
    {
        public const int ECK_ST_SELECT_DELOBJPROP_ACTIVITY = (int)ProcessFlowConstants.screenCodeTripDelivery.selectMaterialState;
    }
}
