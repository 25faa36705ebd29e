using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The controller context slots in which the flows' controllers keep the rendered note that
    /// the print preview shows; the preview reads the first that holds text, Rendering first.
    /// </summary>
    internal enum ControllerContexts
    {
        /// <summary>Trip delivery's print preview.</summary>
        Rendering = (int)ProcessFlowConstants.actionResultCode.PrintPreview,
        TripPrintPreviewForm = (int)ProcessFlowConstants.actionResultCode.OpenPrintPreviewForm,
        SingleDeliveryDetails = (int)ProcessFlowConstants.actionResultCode.openSingleDeliveryDetails,
        /// <summary>The customer blind audit's preview slot.</summary>
        CustomerBlindAudit = 22,
        /// <summary>The direct delivery receipt with its watermark, kept by its main screen.</summary>
        DirectDeliveryWatermark = 1003
    }
}
