/*
 * Gathers what a printed unplanned complaint shows: date, time, customer and contact text, the
 * driver, the complained material, and the barcoded serials and non-ICC materials as two lists.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    public class UnplannedComplaintPrintModel
    {
        /// <summary>
        /// Date and time are stored as formatted strings; this model does not produce them.
        /// </summary>
        public string CurrentDate { get; set; }
        public string CurrentTime { get; set; }
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerPostalCode { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public string HouseNumber { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerComment { get; set; }
        public string DeliveryNo { get; set; }
        public List<BarcodeData> BarcodedItems { get; set; }
        public List<MaterialData> NonICCItems { get; set; }
        /// <summary>
        /// The totals are set by the caller, not summed from BarcodedItems or NonICCItems, and they
        /// are floats while MaterialData.Qty is a string.
        /// </summary>
        public float TotalIccQty { get; set; }
        public float TotalNonIccQty { get; set; }
        public string DriverName { get; set; }
        public string CompMaterialNo { get; set; }
        public string CompMaterialDesc { get; set; }
        public string CompMaterialBarcodeSerial { get; set; }
        public string CompMaterialBatchNo { get; set; }
        public string CompMaterialReason { get; set; }
        /// <summary>
        /// Items holds the complaint delivery items themselves alongside the print-ready lists
        /// above.
        /// </summary>
        public List<UnplannedComplaintDeliveryItem> Items { get; set; }
    }

    public class BarcodeData
    {
        public string Serial { get; set; }
    }

    public class MaterialData
    {
        public string MaterialNumber { get; set; }
        public string Qty { get; set; }
    }
}
