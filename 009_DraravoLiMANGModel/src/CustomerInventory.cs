/*
 * Declares a small batch, quantity and serial holder with no table mapping, and the sqlite-net row
 * type for the CustomerInventory table, which holds one inventory line per row with trip,
 * location, cylinder, gas, batch, owner and contact details. Almost every column is text; quantity
 * is a float and is_printed an int.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Qty here is an int, so only whole quantities fit, unlike the float quantity column below.
    /// </summary>
    public class BatchManagementNICCItems
    {
        public string Batch_Number { get; set; }
        public int Qty { get; set; }
        public string Serial { get; set; }
    }

    [Table("CustomerInventory")]
    public class CustomerInventory
    {
        /// <summary>
        /// id is the primary key, which sqlite-net uses to find the row for update, delete and
        /// lookups by key.
        /// </summary>
        [Column("id")]
        [PrimaryKey]
        public int id { get; set; }
        [Column("trip")]
        public string trip { get; set; }
        [Column("complaint")]
        public string complaint { get; set; }
        [Column("location")]
        public string location { get; set; }
        [Column("store_type")]
        public string store_type { get; set; }
        [Column("sequence_number")]
        public string sequence_number { get; set; }
        [Column("non_serial_local_id")]
        public string non_serial_local_id { get; set; }
        [Column("serial_number")]
        public string serial_number { get; set; }
        [Column("gas_code")]
        public string gas_code { get; set; }
        [Column("cylinder_root")]
        public string cylinder_root { get; set; }
        [Column("quantity")]
        public float quantity { get; set; }
        [Column("manual")]
        public string manual { get; set; }
        [Column("error_code")]
        public string error_code { get; set; }
        [Column("record_state")]
        public string record_state { get; set; }
        /// <summary>
        /// empty, temp and hardgoods are stored as text, so whatever string is written comes back
        /// unchanged; nothing here limits their values.
        /// </summary>
        [Column("empty")]
        public string empty { get; set; }
        [Column("temp")]
        public string temp { get; set; }
        [Column("hardgoods")]
        public string hardgoods { get; set; }
        [Column("volume")]
        public string volume { get; set; }
        [Column("batch_number")]
        public string batch_number { get; set; }
        [Column("batch_prod_date")]
        public string batch_prod_date { get; set; }
        [Column("batch_best_before_date")]
        public string batch_best_before_date { get; set; }
        [Column("owner")]
        public string owner { get; set; }
        [Column("created")]
        public string created { get; set; }
        /// <summary>
        /// customer_id is text in this table but an int in CustomerInventoryItem and
        /// ConfigurableForm, so matching rows across them needs a conversion.
        /// </summary>
        [Column("customer_id")]
        public string customer_id { get; set; }
        [Column("is_printed")]
        public int is_printed { get; set; }
        [Column("contact_name")]
        public string contact_name { get; set; }
        [Column("contact_phone")]
        public string contact_phone { get; set; }
    }
}
