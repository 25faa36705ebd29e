/*
 * Flat per-material dangerous-goods row with the UN number and prefix, class and subsidiary
 * classes, shipping names and descriptions, weights, transport units, vehicle and trip ids, and
 * tunnel code. Every value is a string.
 */
namespace Draravo.LiMA_NG.Model
{
    public class TdgReportModel
    {
        public string MaterialNumber { get; set; }
        /// <summary>
        /// Number and prefix are stored separately. Any combined form is built elsewhere.
        /// </summary>
        public string UnNumber { get; set; }

        public string UnPrefix { get; set; }
        public string Quantity { get; set; }

        public string QuantityBundles { get; set; }

        /// <summary>
        /// Weights are strings, so summing them requires parsing.
        /// </summary>
        public string TotalRukWeight { get; set; }

        public string TotalRnaWeight { get; set; }
        public string ProperShippingName { get; set; }

        public string UnCategory { get; set; }
        public string UnClass { get; set; }

        public string SubsidiaryClass { get; set; }

        public string SecondSubsidiaryClass { get; set; } 
        public string TransportCombination { get; set; }
        public string TransportUnits { get; set; }
        public string TotalTransportUnits { get; set; } 
        public string ShippingName { get; set; }
        public string ShippingDescription1 { get; set; }
        public string ShippingDescription2 { get; set; }
        public string Poison { get; set; }
        public string Inhalation { get; set; }
        public string EnvHazard { get; set; }
        public string PackingGroup { get; set; }
        public string SafetyPhrase { get; set; }
        public string VehicleId { get; set; }
        public string TripId { get; set; }

        public string SalesUom { get; set; }
        /// <summary>
        /// Also present on TDGReportCooking. Nothing here copies it across.
        /// </summary>
        public string TunnelCode { get; set; }
    }
}
