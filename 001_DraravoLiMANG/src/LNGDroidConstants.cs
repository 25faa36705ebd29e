using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Screens of the Droid app that the direct delivery and signature pad flows show, by the full
    /// type name DisplayScreen resolves, with the request codes their results come back under.
    /// </summary>
    public static class LNGDroidConstants
    {
        public const string EnterRefNumActivity = "Draravo.LiMA_NG.Droid.DirectDelivery.EnterRefNumActivity";
        public const string EnterQuantityActivity = "Draravo.LiMA_NG.Droid.DirectDelivery.EnterQuantityActivity";
        public const string DirectDeliveryMainActivity = "Draravo.LiMA_NG.Droid.DirectDelivery.DirectDeliveryMainActivity";
        public const string PrinterConfiguration = "Draravo.LiMA_NG.Droid.PrinterConfiguration";
        public const string PreviewNoteActivity = "Draravo.LiMA_NG.Droid.PreviewNoteActivity";
        public const string ViewDirectDelivery = "Draravo.LiMA_NG.Droid.ViewDirectDelivery";
        public const string SelectADRLanguageActivity = "Draravo.LiMA_NG.Droid.SelectADRLanguageActivity";
        public const string SignaturePadEnterDeliveryNumber = "Draravo.LiMA_NG.Droid.SignaturePadEnterDeliveryNumberActivity";
        public const string SignaturePadCaptureSignature = "Draravo.LiMA_NG.Droid.SignaturePadCaptureSignatureActivity";

        /// <summary>
        /// Passed to DisplayScreen as the controller id: the direct delivery screens (landscape) run
        /// on the direct delivery controller, the signature pad screens (portrait) on the signature
        /// pad controller (LNGControllerFactory.Controllers).
        /// </summary>
        public const int ModeHorizontal = (int)LNGControllerFactory.Controllers.DirectDelivery;
        public const int ModePortrait = (int)LNGControllerFactory.Controllers.SignaturePad;

        /// <summary>
        /// Request codes of these screens: each is the screen's code in ProcessFlowConstants.
        /// </summary>
        public static class RequestCode
        {
            public const int EnterRefNum = (int)ProcessFlowConstants.screenCodeDirectDelivery.enterRefDeliNumber;
            public const int EnterQuantity = (int)ProcessFlowConstants.screenCodeDirectDelivery.enterQuantity;
            public const int DirectDeliveryMain = (int)ProcessFlowConstants.screenCodeDirectDelivery.mainScreen;
            public const int PreviewNote = (int)ProcessFlowConstants.screenCodeDirectDelivery.printPreview;
            public const int PrinterConfiguration = (int)ProcessFlowConstants.screenCodeDirectDelivery.printerConfiguration;
            public const int ViewDirectDeliveryDetails = (int)ProcessFlowConstants.screenCodeDirectDelivery.viewDeliveryDetails;
            public const int SelectADRLanguage = (int)ProcessFlowConstants.activityRequestCode.selectAdrLanguageActivity;
            public const int SignaturePadDeliveryNumberCode = (int)ProcessFlowConstants.SignaturePad.EnterDeliveryNumber;
            public const int SignaturePadCaptureSignatureCode = (int)ProcessFlowConstants.SignaturePad.CaptureSignature;
        }
    }
}
