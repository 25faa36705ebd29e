/*
 * Maps one non-ICC property row of a direct delivery item to a SQLite table, and links it to its
 * item through item_id.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("direct_delivery_nonIccProperties")]
    public class DirectDeliveryNonICCPropertiesModel
    {
        public DirectDeliveryNonICCPropertiesModel()
        {
        }


        /// <summary>
        /// The database assigns this id on insert; because it is nullable, an unsaved row can hold
        /// no id.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("id")]
        public int? DirectDeliveryNonICCPropertiesID { get; set; }

        [Column("item_id")]
        public int? ItemID { get; set; }

        [Column("batch_id")]
        public int BatchId { get; set; }

        [Column("reason_code_id")]
        public int ReasonCodeId { get; set; }

        [Column("timestamp")]
        public string TimeStamp { get; set; }

        /// <summary>
        /// Quantity and Varvol are stored as text.
        /// </summary>
        [Column("qty")]
        public string Quantity { get; set; }

        [Column("varvol")]
        public string Varvol { get; set; }
    }
}
