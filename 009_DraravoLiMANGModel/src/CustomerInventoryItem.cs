/*
 * Carries one inventory item with integer links to plant, customer and shipment inventories, a
 * material movement and a material, plus scan, batch and vendor details. It can also hold the
 * Customer object and a list of InventoryItem children.
 */
using SQLite;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    public class CustomerInventoryItem
    {
        public int id { get; set; }
        public int plant_inventory_id { get; set; }
        public int customer_inventory_id { get; set; }
        public int shipment_inventory_id { get; set; }
        public int material_movement_id { get; set; }
        public int material_id { get; set; }
        public int is_icc { get; set; }
        /// <summary>
        /// quantity is a float, so fractional amounts are kept with single-precision rounding.
        /// </summary>
        public float quantity { get; set; }
        public string barcode { get; set; }
        public int is_unknown_material { get; set; }
        public string batch { get; set; }
        public int is_scanned { get; set; }
        public int is_temp_tag { get; set; }
        public string vendor_batch { get; set; }
        public string vendor_serial { get; set; }
        public int stock_type { get; set; }
        public string time_stamp { get; set; }
        public string material_number { get; set; }
        public string uom { get; set; }
        public string material_text { get; set; }
        /// <summary>
        /// Customer and customer_id are set independently, and nothing here keeps the object and
        /// the id in step.
        /// </summary>
        public Customer Customer { get; set; }
        public int customer_id { get; set; }
        public List<InventoryItem> CustomerInventoryItems { get; set; }
    }
}
