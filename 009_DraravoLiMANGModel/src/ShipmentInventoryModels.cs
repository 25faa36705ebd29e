/*
 * Holds the inventory records for shipments and plants. ShipmentInventory and PlantInventory map
 * SQLite.Net tables, each with a caller-supplied primary key and some Ignore-tagged properties
 * that stay in memory. ShipmentInventoryItem has no mapping attributes and joins inventory ids
 * with material, barcode and batch details. A ShipmentInventory can hold a list of these next to a
 * list of InventoryItem records.
 */
using SQLite.Net.Attributes;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// The id fields link one entry to plant, customer and shipment inventory records and to a
    /// material movement. quantity is a float, so fractional amounts fit.
    /// </summary>
    public class ShipmentInventoryItem
    {
        public int id { get; set; }
        public int plant_inventory_id { get; set; }
        public int customer_inventory_id { get; set; }
        public int shipment_inventory_id { get; set; }
        public int material_movement_id { get; set; }
        public int material_id { get; set; }
        public int is_icc { get; set; }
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
    }

    [Table("ShipmentInventory")]
    public class ShipmentInventory
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("shipment_number")]
        public string shipment_number { get; set; }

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

        /// <summary>
        /// The property name differs from its column: SQLite.Net queries through this class use
        /// serial_nbr, while raw SQL must use serial_number.
        /// </summary>
        [Column("serial_number")]
        public string serial_nbr { get; set; }

        [Column("cylinder_root")]
        public string cylinder_root { get; set; }

        [Column("gas_code")]
        public string gas_code { get; set; }

        /// <summary>
        /// Besides id, quantity is the only numeric column; every other field, including dates and
        /// volume, is stored as text.
        /// </summary>
        [Column("quantity")]
        public float quantity { get; set; }

        [Column("manual")]
        public string manual { get; set; }

        [Column("error_code")]
        public string error_code { get; set; }

        [Column("record_state")]
        public string record_state { get; set; }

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
        /// Neither list is stored in the table, so both are null after a load until code fills
        /// them.
        /// </summary>
        [Ignore]
        public List<InventoryItem> shipmentItems { get; set; }

        [Ignore]
        public List<ShipmentInventoryItem> shipmentItemsFromDB { get; set; }
    }

    [Table("PlantInventory")]
    public class PlantInventory
    {
        public PlantInventory()
        { }

        /// <summary>
        /// OprFlag is not persisted and exists only on the in-memory object.
        /// </summary>
        [Ignore]
        public string OprFlag { get; set; }

        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("storage_location_id")]
        public int storage_location_id { get; set; }

        [Column("plant_id")]
        public int plant_id { get; set; }

        /// <summary>
        /// The expected and actual quantities are whole numbers here, unlike the float quantity of
        /// the shipment inventory.
        /// </summary>
        [Column("quantity_expected")]
        public int quantity_expected { get; set; }

        [Column("quantity_actual")]
        public int quantity_actual { get; set; }

        [Column("special_stock_type")]
        public string special_stock_type { get; set; }

        [Column("customer_vendor_number")]
        public string customer_vendor_number { get; set; }

        [Column("is_approved")]
        public int is_approved { get; set; }

        [Column("sequence_number")]
        public string sequence_number { get; set; }
    }
}
