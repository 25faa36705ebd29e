/*
 * Holds the data for a printed delivery report as a tree of plain property classes, with no logic
 * of their own. A wrapper holds one report. The report holds header strings, string totals and
 * lists of supply, return, batch and complaint lines. Batch lines nest further lists: supply lines
 * hold batch details and return lines hold complaint details, each ending in a list of serial
 * entries. Every value is set and read by other code, and nothing here checks that the totals
 * agree with the lists.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Puts the report one level below the root object, under DeliveryReport.
    /// </summary>
    public class DeliveryReportCookingModel
    {
        public  DeliveryPrintReportModel DeliveryReport { get; set; }
    }
    /// <summary>
    /// All header values and totals are strings, so dates, times and quantities arrive already
    /// formatted. A total such as QtyTotalShp is stored as given and is not computed from the
    /// lists.
    /// </summary>
    public class DeliveryPrintReportModel
    {
        public string DeliveryNbr { get; set; }
        public string CurrentDate { get; set; }
        public string CurrentTime { get; set; }
        public string SalesOutlet { get; set; }
        public string Truck { get; set; }
        public string ShipmentNbr { get; set; }
        public string UserId { get; set; }
        public string CustomerNbr { get; set; }
        public string CustomerName { get; set; }
        public string CustomerSignature { get; set; }
        public string DriverName { get; set; }
        public string SequenceNbr { get; set; }
        public string Reference { get; set; }
        public string StartTime { get; set; }

        /// <summary>
        /// No constructor creates these lists, so each one starts as null and must be assigned
        /// before anything is added to it.
        /// </summary>
        public List<ItemsByProductImpress> ItemsByProductImpress {get;set;}
        public List<SupplyItem> SupplyItems { get; set; }
        public List<ReturnItem> ReturnItems { get; set; }
        public List<ComplaintItem> ComplaintReasons { get; set; }
        public List<BatchSupplyItem> BatchSupplyItems { get; set; }
        public List<BatchReturnItem> BatchReturnItems { get; set; }
        public List<NonICCReturnItem> NonICCReturnItems { get; set; }
        public string ContainsBatchItems { get; set; }
        public string QtyTotalShpICC { get; set; }
        public string QtyTotalShpNonICC { get; set; }
        public string QtyTotalShp { get; set; }
        public string QtyTotalRetICC { get; set; }
        public string QtyTotalRetNonICC { get; set; }
        public string QtyTotalRet { get; set; }
        public string EndTime { get; set; }
        public string QtyTotalShpCyl { get; set; }
        public string QtyTotalRetCyl { get; set; }
        public string QtyTotalShpPackage { get; set; }
        public string QtyTotalRetPackage { get; set; }
        public string QtyTotalShpCage { get; set; }
        public string QtyTotalRetCage { get; set; }
        public string CustName { get; set; }
        public string CustNotAvailable1 { get; set; }
        public string CustNotAvailable2 { get; set; }
        public string Location { get; set; }
     }
    /// <summary>
    /// One product line with its shipped and returned counts as strings, held next to separate
    /// non-ICC counts.
    /// </summary>
    public class ItemsByProductImpress
    {
        public string ProdCode { get; set; }
        public string GasCodeDesc { get; set; }
        public string Owner { get; set; }
        public string Full { get; set; }
        public string QtyShp { get; set; }
        public string QtyRet { get; set; }
        public string QtyShpNonICC { get; set; }
        public string QtyRetNonICC { get; set; }
        /// <summary>
        /// Typed as List&lt;object&gt;, so any element type fits; the SupplyICC class below is not
        /// enforced here, and readers must cast each element.
        /// </summary>
        public List<object> SupplyICC { get; set; }
        /// <summary>
        /// Unlike SupplyICC and ReturnICC, this list is strongly typed, so each entry is known to
        /// carry a serial and a batch number.
        /// </summary>
        public List<SupplyICCWithBatch> SupplyICCWithBatch { get; set; }

        public List<object> ReturnICC { get; set; }
    }

    public class SupplyICC
    {
        public string Serial1 { get; set; }
        public string Serial2 { get; set; }
    }

    public class SupplyICCWithBatch
    {
        
            public string SerialNbr { get; set; }
            public string BatchNbr { get; set; }

        
    }

    public class ReturnICC
    {
        public string Serial1 { get; set; }
        public string Serial2 { get; set; }
    }
        /// <summary>
        /// Quantity is a string here, while the batch variants below use double.
        /// </summary>
        public class SupplyItem
    {
        public string Qty { get; set; }
        public string MaterialNumber { get; set; }
        public string MaterialDescription { get; set; }
        public string BatchNbr { get; set; }
        public string Expiration { get; set; }
        public string SerialNbr { get; set; }
        public string UOM { get; set; }

    }
    public class ReturnItem
    {
        public string Qty { get; set; }
        public string MaterialNumber { get; set; }
        public string MaterialDescription { get; set; }
        public string SerialNbr { get; set; }
        public string complaintReason { get; set; }
        public string UOM { get; set; }
    }
    /// <summary>
    /// Qty is a double, so it can hold fractional amounts such as 2.5; the detail for each batch is
    /// in BatchInfo.
    /// </summary>
    public class BatchSupplyItem
    {
        public double Qty { get; set; }
        public string MaterialNumber { get; set; }
        public string MaterialDescription { get; set; }
        public List<BatchedInformation> BatchInfo { get; set; }
        public string UOM { get; set; }

    }
    /// <summary>
    /// Groups returns under ComplainInfo entries, each with its own serials, rather than under one
    /// complaintReason string as ReturnItem does.
    /// </summary>
    public class BatchReturnItem
    {
        public double Qty { get; set; }
        public string MaterialNumber { get; set; }
        public string MaterialDescription { get; set; }
        public List<ComplainInformation>ComplainInfo { get; set; }
        public string UOM { get; set; }
    }
    /// <summary>
    /// One complaint code per line, with no serial numbers.
    /// </summary>
    public class NonICCReturnItem
    {
        public double Qty { get; set; }
        public string MaterialNumber { get; set; }
        public string MaterialDescription { get; set; }
        public string ComplaintCode { get; set; }
    }
    /// <summary>
    /// Carries two expiry strings, Expiration and ExpiryDateUnformated; SupplySerialNbr is a
    /// List&lt;object&gt; like the ICC lists.
    /// </summary>
    public class BatchedInformation
    {
        public string BatchNbr { get; set; }
        public string Expiration { get; set; }
        public string ExpiryDateUnformated { get; set; }
        public List<object> SupplySerialNbr { get; set; }
    }
    public class ComplainInformation
    {
        public string complainNumber { get; set; }
        public List<object> ReturnSerialNbr { get; set; }
    }
    /// <summary>
    /// Three serial strings per entry; ReturnSerialNbr has the same shape.
    /// </summary>
    public class SupplySerialNbr
    {
        public string SerialNbr1 { get; set; }
        public string SerialNbr2 { get; set; }
        public string SerialNbr3 { get; set; }
    }
    public class ReturnSerialNbr
    {
        public string SerialNbr1 { get; set; }
        public string SerialNbr2 { get; set; }
        public string SerialNbr3 { get; set; }
    }
    public class ComplaintItem
    {
        public string Reason { get; set; }
    }
}
