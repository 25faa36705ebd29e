/*
 * Maps one ICC property row of a direct delivery item to a SQLite table, and links it to its item
 * through item_id.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("direct_delivery_iccProperties")]
    public class DirectDeliveryICCPropertiesModel
    {
        public DirectDeliveryICCPropertiesModel()
        {
        }

        /// <summary>
        /// The database assigns this id on insert; because it is nullable, an unsaved row can hold
        /// no id.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("id")]
        public int? DirectDeliveryICCPropertiesID { get; set; }

        [Column("item_id")]
        public int? ItemID { get; set; }

        [Column("batch_id")]
        public int BatchId { get; set; }

        [Column("reason_code_id")]
        public int ReasonCodeId { get; set; }

        [Column("timestamp")]
        public string TimeStamp { get; set; }

        [Column("barcode")]
        public string Barcode { get; set; }

        [Column("varvol")]
        public string Varvol { get; set; }

        /// <summary>
        /// Scan state is kept as an int column, and Varvol is stored as text.
        /// </summary>
        [Column("is_scanned")]
        public int IsScanned { get; set; }
    }
}
