/*
 * Maps three SQLite.Net tables of product data: details for individual barcoded containers,
 * product codes with an alternate code, and product names per language. All three share
 * product_code, and ProductCode and ProductText also carry product_id. These classes enforce no
 * relationship between the tables, so any join is left to queries.
 */
using SQLite.Net.Attributes;
namespace Draravo.LiMA_NG.Model
{
    [Table("ProductBarcode")]
    public class ProductBarcode
    {
        /// <summary>
        /// No AutoIncrement is declared, so the caller supplies each id and it must be unique
        /// within its table; the same holds for the other two tables.
        /// </summary>
        [PrimaryKey, Column("id")]
        public int id { get; set; }
        [Column("product_code")]
        public string product_code { get; set; }
        [Column("barcode")]
        public string barcode { get; set; }
        [Column("batch_number")]
        public string batch_number { get; set; }
        [Column("container_status")]
        public string container_status { get; set; }
        [Column("full_empty_indicator")]
        public string full_empty_indicator { get; set; }
        /// <summary>
        /// Dates, weights and quantities are stored as text, so comparisons or arithmetic need
        /// parsing first.
        /// </summary>
        [Column("expiration_date")]
        public string expiration_date { get; set; }
        [Column("net_weight")]
        public string net_weight { get; set; }
        [Column("gross_weight")]
        public string gross_weight { get; set; }
        [Column("content")]
        public string content { get; set; }
        [Column("unit")]
        public string unit { get; set; }
        [Column("un_number")]
        public string un_number { get; set; }
        [Column("un_description")]
        public string un_description { get; set; }
        [Column("adr_label")]
        public string adr_label { get; set; }
        [Column("adr_quantity")]
        public string adr_quantity { get; set; }
        [Column("nos_desc")]
        public string nos_desc { get; set; }
        [Column("trem_cards")]
        public string trem_cards { get; set; }
        [Column("delivery_id")]
        public int delivery_id { get; set; }
    }
    [Table("ProductCode")]
    public class ProductCode
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }
        [Column("product_id")]
        public int product_id { get; set; }

        [Column("product_code")]
        public string product_code { get; set; }

        [Column("alternate_product_code")]
        public string alternate_product_code { get; set; }
    }
    [Table("ProductText")]
    public class ProductText
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }
        [Column("product_id")]
        public int product_id { get; set; }
        [Column("product_code")]
        public string product_code { get; set; }
        /// <summary>
        /// With no uniqueness rule on product_code, one product can have several rows that differ
        /// by language_code.
        /// </summary>
        [Column("language_code")]
        public string language_code { get; set; }
        [Column("product_name")]
        public string product_name { get; set; }
    }
}
