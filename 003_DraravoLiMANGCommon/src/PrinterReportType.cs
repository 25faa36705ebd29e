/*
 * Gathers the report layout names that printing code selects by, as string constants; const values
 * are compiled into each caller, so changing one means rebuilding the code that uses it.
 */
namespace Draravo.LiMA_NG.Common
{
    public static class PrinterReportType
    {
        public const string PrinterReportTypeConfigForm = "ConfigFormNG";
        public const string PrinterReportTypeDrvDelivery = "DrvDelivery";
        /// <summary>
        /// This constant's value differs from its name: it holds RetailDelivery.
        /// </summary>
        public const string PrinterReportTypeSingleDelivery = "RetailDelivery";
        public const string PrinterReportTypeDirectDelivery = "DirectDeliveryReceiptNG";
        public const string PrinterReportTypeCustomerInventory = "CustomerInventoryNG";
        public const string PrinterReportTypeADRReport = "ADRReportNG";
        public const string ComplaintDisposalDocumentNG = "ComplaintDisposalDocumentNG";
        public const string PrinterReportTypeSignaturePad = "SignaturePadReceiptNG";
        public const string PrinterReportTdgReport = "TdgReportNG";
        public const string PrinterReportTripDelivery = "TripDeliveryNG";
        public const string PrintReportStreetFilling = "StreetFillingNG";
    }
}
