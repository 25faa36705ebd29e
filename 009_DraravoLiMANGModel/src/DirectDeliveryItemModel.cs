/*
 * Maps one line of a direct delivery to a SQLite table, keyed by an id the database assigns and
 * tied to its delivery through delivery_id. Properties marked Ignore live only in memory, so
 * loading a row leaves them null until other code fills them.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("direct_delivery_item")]
    public class DirectDeliveryItemModel
    {
        public DirectDeliveryItemModel()
        {
        }


        [PrimaryKey]
        [AutoIncrement]
        [Column("id")]
        public int? DirectDeliveryItemID { get; set; }

        /// <summary>
        /// Refers to the parent delivery's id; DirectDeliveryModel does not store its item list, so
        /// this column carries the link.
        /// </summary>
        [Column("delivery_id")]
        public int? DeliveryId { get; set; }

        [Column("delivery_item_number")]
        public string DeliveryItemNumber { get; set; }

        [Column("material_id")]
        public int MaterialId { get; set; }

        /// <summary>
        /// Only material_id is saved, so the material number and description must be filled in
        /// after loading.
        /// </summary>
        [Ignore]
        public string MaterialNumber { get; set; }

        [Ignore]
        public string MaterialDescription { get; set; }

        [Column("material_type")]
        public string MaterialType { get; set; }

        /// <summary>
        /// Both quantities are text, so they must be parsed before comparing; as text, "10" sorts
        /// before "9".
        /// </summary>
        [Column("quantity_planned")]
        public string QuantityPlanned { get; set; }

        [Column("quantity_actual")]
        public string QuantityActual { get; set; }

        /// <summary>
        /// Flags and the default reason code are int columns; an unset one saves as 0.
        /// </summary>
        [Column("manually_entered")]
        public int ManuallyEntered { get; set; }

        [Column("is_return")]
        public int IsReturn { get; set; }

        [Column("default_reason_code_id")]
        public int DefaultReasonCodeId { get; set; }

        [Column("variable_volume_minimum")]
        public string VariableVolumeMinimum { get; set; }

        [Column("variable_volume_maximum")]
        public string VariableVolumeMaximum { get; set; }

        [Column("modeFullEmpty")]
        public string ModeFullEmpty { get; set; }

        /// <summary>
        /// The three property objects are not stored with the item; each has its own table and
        /// points back to the item through item_id.
        /// </summary>
        [Ignore]
        public DirectDeliveryICCPropertiesModel DirectDeliveryICCProperties { get; set; }

        [Ignore]
        public DirectDeliveryNonICCPropertiesModel DirectDeliveryNonICCProperties { get; set; }

        [Ignore]
        public DirectDeliveryHardGoodPropertiesModel DirectDeliveryHardGoodProperties { get; set; }
    }
}
