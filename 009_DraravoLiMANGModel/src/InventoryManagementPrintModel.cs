/*
 * Holds the data for a customer inventory printout, wrapped by CustomerInventoryCookingModel. It
 * has header text for date, time, customer and contact, lists of barcoded serials, unregistered
 * cylinders with material numbers, and untracked ICC and non-ICC materials, plus float totals and
 * the raw items.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    public class CustomerInventoryCookingModel
    {
        public CustomerInventoryPrintModel CustomerInventory { get; set; }
    }
    public class CustomerInventoryPrintModel
    {
        public string CurrentDate { get; set; }
        public string CurrentTime { get; set; }
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerPostalCode { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public List<Barcodes> BarcodedItems { get; set; }
        public List<Serials> UnregisteredICCCylinders { get; set; }
        public List<Materials> UntrackedICC { get; set; }
        public List<Materials> UntrackedNonICC { get; set; }
        /// <summary>
        /// Totals are floats, while each Materials.Qty is a string; nothing here sums or parses
        /// them, so callers set the totals themselves.
        /// </summary>
        public float TotalIccQty { get; set; }
        public float TotalIccNoBarcodeQty { get; set; }
        public float TotalIccUnregQty { get; set; }
        public float TotalNonIccQty { get; set; }
        public List<CustomerInventoryItem> Items { get; set; }
    }

    public class Barcodes
    {
        public string Serial { get; set; }
    }

    public class Serials
    {
        public string Serial { get; set; }
        public string MaterialNumber { get; set; }
    }

    /// <summary>
    /// Materials serves both untracked lists, so a change to its fields affects the ICC and the
    /// non-ICC rows alike.
    /// </summary>
    public class Materials {
        public string MaterialNumber { get; set; }
        public string Qty { get; set; }
    }
}
