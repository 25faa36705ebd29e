/*
 * Plain data holders with no serialization or table attributes. DisposalDocumentCookingModel wraps
 * one DisposalDocumentCooking under the property name DisposalDocumentNG, which holds customer,
 * delivery, driver and complaint-material fields.
 */
namespace Draravo.LiMA_NG.Model
{
    public class DisposalDocumentCookingModel
    {
        public DisposalDocumentCooking DisposalDocumentNG { get; set; } 
    }

    public class DisposalDocumentCooking
    {
        /// <summary>
        /// Date and time are strings, so their format is set by the code that fills the document.
        /// </summary>
        public string CurrentDate { get; set; }
        public string CurrentTime { get; set; }
        public string CustAccountNo { get; set; }
        public string CustName1 { get; set; }
        public string CustName2 { get; set; }
        public string CustStreet1 { get; set; }
        public string CustPostalCode { get; set; }
        public string CustContactName { get; set; }
        public string ContactPhone { get; set; }
        public string CustHouseNumber { get; set; }
        public string CustCity { get; set; }
        public string CustComplaintComments { get; set; }
        public string DeliveryNo { get; set; }
        /// <summary>
        /// The only numeric fields. As float they stop counting exactly above 16,777,216, where
        /// adding 1 no longer changes the value.
        /// </summary>
        public float TotalIccQty { get; set; }
        public float TotalNonIccQty { get; set; }
        public string DriverName { get; set; }
        public string CompMaterialNo { get; set; }
        public string CompMaterialDesc { get; set; }
        public string CompMaterialBarcodeSerial { get; set; }
        public string CompMaterialBatchNo { get; set; }
        public string CompMaterialReason { get; set; }
    }
}
