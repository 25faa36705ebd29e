using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// How a material entry dialog was closed, as the dialogs' owners read
    /// ProcessFlowConstants.fragmentResultCode.
    /// </summary>
    public enum ProcessAction
    {
        Submit = ProcessFlowConstants.fragmentResultCode.ACCEPTED,
        Cancel = ProcessFlowConstants.fragmentResultCode.REJECTED
    }
}
