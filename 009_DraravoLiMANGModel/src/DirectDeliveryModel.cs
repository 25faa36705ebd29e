/*
 * Maps one direct delivery header row to SQLite. The row holds the customer id, the delivery and
 * order numbers, the status, the signer, the language and several int settings and counts. An
 * in-memory list of items sits beside these columns, and the table does not hold it.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("direct_delivery")]
    public class DirectDeliveryModel
    {
        public DirectDeliveryModel()
        {
        }

        /// <summary>
        /// The database assigns this id on insert; because it is nullable, an unsaved delivery can
        /// hold no id.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("id")]
        public int? DirectDeliveryID { get; set; }

        [Column("customer_id")]
        public int CustomerID { get; set; }

        [Column("delivery_number")]
        public string DeliveryNumber { get; set; }

        [Column("delivery_type")]
        public string DeliveryType { get; set; }

        [Column("delivery_status")]
        public string DeliveryStatus { get; set; }

        [Column("sales_order_number")]
        public string SalesOrderNUmber { get; set; }

        [Column("header_call_off")]
        public string HeaderCallOff { get; set; }

        [Column("signer_name")]
        public string SignerName { get; set; }

        [Column("signature_image_path")]
        public string SignatureImagePath { get; set; }

        [Column("preferred_language")]
        public string PreferredLanguage { get; set; }

        [Column("salesorg")]
        public string SalesOrg { get; set; }

        /// <summary>
        /// These settings and planned counts are plain int columns, so an unset one is saved as 0.
        /// </summary>
        [Column("treat_empties_as_full")]
        public int TreatEmptiesAsFull { get; set; }

        [Column("receipt_required")]
        public int ReceiptRequired { get; set; }

        [Column("display_sorted")]
        public int DisplaySorted { get; set; }

        [Column("esignature_not_required")]
        public int ESignatureNotRequired { get; set; }

        [Column("planned_qty_supply")]
        public int PlannedQtySupply { get; set; }

        [Column("planned_qty_return")]
        public int PlannedQtyReturn { get; set; }

        [Column("should_be_synchronized")]
        public int ShouldBeSynchronized { get; set; }
       

        /// <summary>
        /// Not mapped, and no constructor creates it, so loading a delivery leaves this null; items
        /// must be read by delivery_id and attached.
        /// </summary>
        [Ignore]
        public List<DirectDeliveryItemModel> DirectDeliveryItem { get; set; }

    
    }
}
