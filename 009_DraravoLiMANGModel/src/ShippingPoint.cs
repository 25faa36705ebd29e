/*
 * Maps the ShippingPoint table, an address and contact record linked to a trip and a delivery,
 * using attributes from the SQLite namespace.
 */
namespace Draravo.LiMA_NG.Model
{
    [SQLite.Table("ShippingPoint")]
    public class ShippingPoint
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }

        /// <summary>
        /// trip_id and delivery_id are nullable, so a row without a link reads as null rather than
        /// 0.
        /// </summary>
        [SQLite.Column("trip_id")]
        public int? trip_id { get; set; }

        [SQLite.Column("delivery_id")]
        public int? delivery_id { get; set; }

        [SQLite.Column("status")]
        public string status { get; set; }

        /// <summary>
        /// The address parts, including house number and postal code, are kept as separate strings.
        /// </summary>
        [SQLite.Column("name1")]
        public string name1 { get; set; }

        [SQLite.Column("street")]
        public string street { get; set; }

        [SQLite.Column("house_number")]
        public string house_number { get; set; }

        [SQLite.Column("postal_code")]
        public string postal_code { get; set; }

        [SQLite.Column("city")]
        public string city { get; set; }

        [SQLite.Column("district")]
        public string district { get; set; }

        [SQLite.Column("region")]
        public string region { get; set; }

        [SQLite.Column("customer_number")]
        public string customer_number { get; set; }

        [SQLite.Column("phone")]
        public string phone { get; set; }
    }
}
