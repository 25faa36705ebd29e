/*
 * Plain data holder with settable string properties for date and time, customer address, a comment
 * and signing details, plus a list of ConfigItems.
 */
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    public class ConfigFormCooking
    {
        public ConfigFormCooking()
        {
            // Starts Items as an empty list so callers can add to it at once; the public setter
            // can still replace it, even with null.
            this.Items = new List<ConfigItems>();
        }

        /// <summary>
        /// Date and time are kept as strings, so no format or parsing is enforced here.
        /// </summary>
        public string CurrentDate { get; set; }
        public string CurrentTime { get; set; }

        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string CustomerName2 { get; set; }
        public string CustomerStreet { get; set; }
        public string CustomerStreet2 { get; set; }
        public string CustomerStreet3 { get; set; }
        public string CustomerStreet4 { get; set; }
        public string CustomerHouseNumber { get; set; }
        public string CustomerDistrict { get; set; }
        public string CustomerRegion { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerCountry { get; set; }
        public string CustomerPostalCode { get; set; }

        public List<ConfigItems> Items { get; set; }

        public string Comment { get; set; }

        public string DriverName { get; set; }
        public string SignerName { get; set; }
        /// <summary>
        /// The signature is also a string; this class puts no rule on its content.
        /// </summary>
        public string CustomerSignature { get; set; }
    }
}
