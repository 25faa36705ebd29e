/*
 * Maps rows of the SQLite Batch table through sqlite-net, holding a batch's type, number, expiry
 * date, vendor serial and batch numbers, two integer flags and a quantity.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("Batch")]
    public class Batch
    {
        [PrimaryKey]
        [Column("id")]
        public int id { get; set; }
        /// <summary>
        /// Each Column attribute fixes the stored column name, so renaming a property leaves the
        /// table's column unchanged.
        /// </summary>
        [PrimaryKey]
        [Column("batch_type")]
        public string batch_type { get; set; }
        [PrimaryKey]
        [Column("batch_number")]
        public string batch_number { get; set; }
        [PrimaryKey]
        [Column("batch_expiry_date")]
        public string batch_expiry_date { get; set; }
        [PrimaryKey]
        [Column("vendor_serial_number")]
        public string vendor_serial_number { get; set; }
        [PrimaryKey]
        [Column("vendor_batch_number")]
        public string vendor_batch_number { get; set; }
        [PrimaryKey]
        [Column("is_vendor")]
        public int is_vendor { get; set; }
        [PrimaryKey]
        [Column("is_blocked")]
        public int is_blocked { get; set; }
        /// <summary>
        /// quantity is a float, so fractional amounts fit, but with single-precision rounding.
        /// </summary>
        [PrimaryKey]
        [Column("quantity")]
        public float quantity { get; set; }
    }
}
