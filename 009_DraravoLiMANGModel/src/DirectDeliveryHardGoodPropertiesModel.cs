/*
 * Maps one hard-good property row of a direct delivery item to a SQLite table, and links it to its
 * item through item_id.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("direct_delivery_hardgoodProperties")]
    public class DirectDeliveryHardGoodPropertiesModel
    {
        public DirectDeliveryHardGoodPropertiesModel()
        {
        }


        /// <summary>
        /// The database assigns this id on insert; because it is nullable, a row that has not been
        /// saved yet can hold no id.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("id")]
        public int? DirectDeliveryHardgoodPropertiesID { get; set; }

        [Column("item_id")]
        public int? ItemID { get; set; }

        [Column("batch_id")]
        public int BatchId { get; set; }

        [Column("reason_code_id")]
        public int ReasonCodeId { get; set; }

        [Column("timestamp")]
        public string TimeStamp { get; set; }

        [Column("vendor_serial")]
        public string VendorSerial { get; set; }

        /// <summary>
        /// The quantity is stored as text, not as a number.
        /// </summary>
        [Column("qty")]
        public string Quantity { get; set; }
    }
}
