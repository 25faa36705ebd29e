using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The results the variable-volume dialogs send to their owner, who is
    /// LNGController.ControllerIDConstants.PacPushController.
    /// </summary>
    public static class PacPushController
    {
        public enum ActionResultCode
        {
            /// <summary>The driver entered a volume; the data is the text (ICC) or the list of
            /// volume/quantity rows (NICC).</summary>
            VarVolSubmitted = ProcessFlowConstants.fragmentResultCode.ACCEPTED,
            /// <summary>The dialog was closed without a volume.</summary>
            VarVolClosed = ProcessFlowConstants.fragmentResultCode.REJECTED
        }
    }
}
