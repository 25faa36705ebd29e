/*
 * Data for a printed street-filling summary. It holds date, time, delivery number, customer and
 * driver, a total, and the SFItems list of tank, material and quantity lines.
 */
namespace Draravo.LiMA_NG.Model
{
    using System.Collections.Generic;

    public class StreetFillingPrintModel
    {
        public string CurrentDate { get; set; }

        public string CurrentTime { get; set; }

        public string DeliveryNbr { get; set; }

        /// <summary>
        /// TotalQty is a float while each item's Qty is a string. Nothing here computes the total
        /// from the items.
        /// </summary>
        public float TotalQty { get; set; }

        public List<StreetFillingItem> SFItems { get; set; } 
        public string CustName { get; set; }
        public string DriverName { get; set; }
    }

    public class StreetFillingItem
    {
        public int ItemId { get; set; }

        public string TankId { get; set; }

        public string MaterialNumber { get; set; }

        public string Qty { get; set; }
        /// <summary>
        /// An int flag. Its meaning is set by the code that fills it.
        /// </summary>
        public int is_scanned { get; set; }
    }
}
