/*
 * Maps one row of the LoadItem table through sqlite-net, with each property bound by Column to the
 * snake_case column of the same name. The id key is not marked AutoIncrement, so the caller must
 * supply a unique value before inserting. Flag columns such as is_vendor, is_blocked,
 * is_serial_blocked and is_recall are stored as int rather than bool, and nothing here limits them
 * to 0 or 1.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("LoadItem")]
    public class LoadItem
    {
        /// <summary>
        /// Whether a load row is still on the vehicle or was unloaded (returned).
        /// </summary>
        public enum UnloadTypes
        {
            Loaded,
            Unloaded
        }

        [PrimaryKey, Column("id")]
        public int id { get; set; }
        [Column("load_id")]
        public int load_id { get; set; }
        [Column("trip_id")]
        public int trip_id { get; set; }
        [Column("plant_id")]
        public int plant_id { get; set; }
        [Column("material_id")]
        public int material_id { get; set; }
        [Column("reason_code_id")]
        public int reason_code_id { get; set; }
        /// <summary>
        /// The quantities, weight and volume are float, so fractional amounts are kept but rounded
        /// to single precision; for example, 0.1 is held as roughly 0.100000001.
        /// </summary>
        [Column("quantity_for_supply")]
        public float quantity_for_supply { get; set; }
        [Column("quantity_returned")]
        public float quantity_returned { get; set; }
        [Column("weight")]
        public float weight { get; set; }
        [Column("weight_uom")]
        public string weight_uom { get; set; }
        [Column("number")]
        public string number { get; set; }
        [Column("vender_number")]
        public string vender_number { get; set; }
        [Column("expiry_date")]
        public string expiry_date { get; set; }
        [Column("is_vendor")]
        public int is_vendor { get; set; }
        [Column("is_blocked")]
        public int is_blocked { get; set; }
        [Column("quantity")]
        public float quantity { get; set; }
        [Column("pallet_number")]
        public string pallet_number { get; set; }
        /// <summary>
        /// Stored as a plain int. Nothing here ties it to UnloadTypes, whose default values give
        /// Loaded = 0 and Unloaded = 1 when cast.
        /// </summary>
        [Column("load_type")]
        public int load_type { get; set; }
        [Column("time_stamp")]
        public string time_stamp { get; set; }
        [Column("material_type")]
        public string material_type { get; set; }
        [Column("serial_number")]
        public string serial_number { get; set; }
        [Column("volume")]
        public float volume { get; set; }
        [Column("volume_uom")]
        public string volume_uom { get; set; }
        [Column("is_serial_blocked")]
        public int is_serial_blocked { get; set; }
        [Column("is_recall")]
        public int is_recall { get; set; }
    }
}
