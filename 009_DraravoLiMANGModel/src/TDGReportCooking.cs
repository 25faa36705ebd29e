/*
 * Data for a dangerous-goods transport report. TDGReportCooking holds the consignor, driver,
 * vehicle and trip header, a TdgItems list of per-material lines, a TdgSummaryItem list of
 * per-category rows, and totals, all as strings.
 */
using System.Collections.Generic;
namespace Draravo.LiMA_NG.Model
{
    public class TDGReportCooking
    {
        /// <summary>
        /// Creates both lists empty so report code can add lines without a null check. The setters
        /// can still replace them with null.
        /// </summary>
        public TDGReportCooking()
        {
            Items = new List<TdgItems>();
            SummaryItem = new List<TdgSummaryItem>();
        }
        public string CurrentDate { get; set; } 
        public string CurrentTime { get; set; } 
        public string ConsignorAddressLabel { get; set; }
        public string ConsignorName { get; set; }
        public string ConsignorStreet { get; set; }
        public string ConsignorCity { get; set; }
        public string ConsignorDistrict { get; set; }
        public string ConsignorPostalCode { get; set; }
        public string ConsignorPhoneNumber { get; set; }
        public string DriverName { get; set; }
        public string VehicleID { get; set; }
        public string TripNum { get; set; }
        /// <summary>
        /// Totals are preformatted text. No arithmetic happens in this class.
        /// </summary>
        public string TotalRukWeight { get; set; }
        public List<TdgItems> Items { get; set; }
        public string EnvHazardousExists { get; set; }
        public string TotalQuantity { get; set; }
        public List<TdgSummaryItem> SummaryItem { get; set; }
        public string TotalUnits { get; set; }
        public string TotalMixedUnits { get; set; }
        public string TunnelCode { get; set; }
    }

    /// <summary>
    /// One report line per material, all strings, so numbers arrive already formatted.
    /// </summary>
    public class TdgItems
    {
        public string MUnNumber { get; set; }
        public string MPropShippingName { get; set; }
        public string MNosDesc { get; set; }
        public string MUnClass { get; set; }
        public string MSubClass { get; set; }
        public string MPackingGroup { get; set; }
        public string MUnCat { get; set; }
        public string MUnits { get; set; }
        public string MMixedUnits { get; set; }
        public string MQuantity { get; set; }
        public string MMaterialNum { get; set; }
        public string MShippingName { get; set; }
        public string UnitOfMeasure { get; set; }
    }

    /// <summary>
    /// Carries the same category, class, units and mixed-units values as TdgItems. Nothing in these
    /// types groups items into summary rows.
    /// </summary>
    public class TdgSummaryItem
    {
        public string CUnCat { get; set; }
        public string CUnClass { get; set; }
        public string CUnits { get; set; }
        public string CMixedUnits { get; set; }
    }
}
