/*
 * Holds the data for an ADR report printout: a header with the current date, time and delivery
 * numbers, a list of item rows with UN and ADR details, contents and weights, and overall totals.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    public class ADRReportPrintModel
    {
        public string CurrentDate { get; set; }
        public string CurrentTime { get; set; }
        /// <summary>
        /// DeliveryNbr holds objects and DeliveryNbrList holds strings; nothing here keeps the two
        /// lists in step.
        /// </summary>
        public List<object> DeliveryNbr { get; set; }
        public List<string> DeliveryNbrList { get; set; }
        public List<ADRItemModel> Items { get; set; }
        /// <summary>
        /// Totals are preformatted strings, and nothing here derives them from Items.
        /// </summary>
        public string TotalAdrQty { get; set; }
        public string TotalGrossWeight { get; set; }
        public string TotalNetWeight { get; set; }
    }

    public class ADRItemModel
    {
        public string ProductCode { get; set; }
        public string UnNO { get; set; }
        public string UnDescription { get; set; }
        public string NOS { get; set; }
        public string NosDesc { get; set; }
        public string AdrLabel { get; set; }
        public string Content { get; set; }
        public string ADRQuantity { get; set; }
        public string GrossWeight { get; set; }
        public string NetWeight { get; set; }
        public string Unit { get; set; }
    }
}
