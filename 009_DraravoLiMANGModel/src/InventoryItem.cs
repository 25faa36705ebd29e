/*
 * Maps one row of the InventoryItem table to a class through attributes, with flags stored as
 * integers and the timestamp stored as text. The three properties marked Ignore are not stored and
 * are filled by other code; material_number becomes GasCode when InventorySerials and
 * InventoryNonSerials are built from an item.
 */
using System;
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("InventoryItem")]
    public class InventoryItem
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("plant_inventory_id")]
        public int plant_inventory_id { get; set; }

        [Column("customer_inventory_id")]
        public int customer_inventory_id { get; set; }

        [Column("shipment_inventory_id")]
        public int shipment_inventory_id { get; set; }

        [Column("material_movement_id")]
        public int material_movement_id { get; set; }

        [Column("material_id")]
        public int material_id { get; set; }

        /// <summary>
        /// Inventory.SetItems treats only the value 1 as serialized stock. Every other value,
        /// including 0, goes to the non-serial list.
        /// </summary>
        [Column("is_icc")]
        public int is_icc { get; set; }

        [Column("quantity")]
        public Single quantity { get; set; }

        [Column("barcode")]
        public String barcode { get; set; }

        [Column("is_unknown_material")]
        public int is_unknown_material { get; set; }

        [Column("batch")]
        public String batch { get; set; }

        /// <summary>
        /// Only 1 counts as scanned. The upload constructors turn 1 into Manualentered "N" and any
        /// other value into "Y".
        /// </summary>
        [Column("is_scanned")]
        public int is_scanned { get; set; }

        [Column("is_temp_tag")]
        public int is_temp_tag { get; set; }

        [Column("vendor_batch")]
        public String vendor_batch { get; set; }

        [Column("vendor_serial")]
        public String vendor_serial { get; set; }

        [Column("stock_type")]
        public int stock_type { get; set; }

        /// <summary>
        /// The inventory upload constructors parse this with Convert.ToDateTime, so it must be text
        /// the current culture can parse, or those constructors throw.
        /// </summary>
        [Column("time_stamp")]
        public String time_stamp { get; set; }

        [Ignore]
        public String material_number { get; set; }

        [Ignore]
        public String uom { get; set; }

        [Ignore]
        public String material_text { get; set; }
    }
}
