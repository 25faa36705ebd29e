/*
 * SQLite.Net row class for the HandlingUnitMapping table, combining handling-unit, material, batch
 * and delivery columns in one row. It also has many [Ignore] properties that hold in-memory
 * working state. SQLite.Net never writes or reads ignored members, so after a query they hold
 * their defaults (0, false or null) until calling code fills them. Only the Column-mapped
 * properties persist across a save and reload.
 */
using SQLite.Net.Attributes;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    [Table("HandlingUnitMapping")]
    public class HandlingUnitMapping
    {
        /// <summary>
        /// Caller-supplied key with no AutoIncrement, so ids must be unique before insert.
        /// </summary>
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("shipment_number")]
        public string shipment_number { get; set; }

        [Column("internal_hu_number")]
        public string internal_hu_number { get; set; }

        [Column("sequence_number")]
        public string sequence_number { get; set; }

        /// <summary>
        /// package_no below reads and writes this same value, so a value set through package_no is
        /// persisted in this column even though package_no itself is ignored.
        /// </summary>
        [Column("serial_number")]
        public string serial_number { get; set; }

        /// <summary>
        /// The package number of the handling unit: its serial number.
        /// </summary>
        [Ignore]
        public string package_no { get { return serial_number; } set { serial_number = value; } }

        /// <summary>
        /// 1 when the driver took the handling unit as a kit batch (the whole pallet at once).
        /// </summary>
        [Ignore]
        public int user_kitbatch { get; set; }

        /// <summary>
        /// How many items of the handling unit were not planned for the delivery.
        /// </summary>
        [Ignore]
        public int isunplanned { get; set; }

        [Column("total_weight")]
        public float total_weight { get; set; }

        [Column("loading_weight")]
        public float loading_weight { get; set; }

        [Column("weight_unit")]
        public string weight_unit { get; set; }

        [Column("packaging_material")]
        public string packaging_material { get; set; }

        [Column("packaging_material_type")]
        public string packaging_material_type { get; set; }

        [Column("plant")]
        public string plant { get; set; }

        [Column("sales_org")]
        public string sales_org { get; set; }

        [Column("material_type")]
        public string material_type { get; set; }

        [Column("key_handling_unit")]
        public string key_handling_unit { get; set; }

        [Column("pallet_quantity")]
        public float pallet_quantity { get; set; }

        [Column("material_number")]
        public string material_number { get; set; }
        [Column("delivery_number")]
        public string delivery_number { get; set; }
        [Column("quantity")]
        public float quantity { get; set; }

        [Column("qty_uom")]
        public string qty_uom { get; set; }
        /// <summary>
        /// Stored as float, unlike the int column of the same name in HandlingUnitItem; an int
        /// copied in converts implicitly.
        /// </summary>
        [Column("type_hu_item_content")]
        public float type_hu_item_content { get; set; }
        /// <summary>
        /// Integer column, so any true/false meaning is carried by its numeric value.
        /// </summary>
        [Column("is_broken")]
        public int is_broken { get; set; }
        [Column("higher_level_handling_unit")]
        public string higher_level_handling_unit { get; set; }
        [Column("batch_number")]
        public string batch_number { get; set; }
        [Column("batch_expiry_date")]
        public string batch_expiry_date { get; set; }


        /// <summary>
        /// Not persisted, so it is false after every load. Scan state that must survive a reload
        /// has to go into a mapped column.
        /// </summary>
        [Ignore]
		public bool isScanned { get; set; }

		/// <summary>
		/// In-memory totals with no column behind them. Nothing in this class computes them from
		/// the lists below.
		/// </summary>
		[Ignore]
		public float IccActualTotalCount { get; set; }

		[Ignore]
		public float NiccActualTotalCount { get; set; }

		[Ignore]
		public float NiccPlanedTotalCount { get; set; }

		[Ignore]
		public float ActualSupplyQuantity { get; set; }
		[Ignore]
		public float ActualReturnQuantity { get; set; }
		/// <summary>
		/// SupplyQuantity and ReturnQuantity are strings while the Actual quantities above are
		/// floats. No code here keeps the two forms in step.
		/// </summary>
		[Ignore]
		public string SupplyQuantity { get; set; }
		[Ignore]
		public string ReturnQuantity { get; set; }
		/// <summary>
		/// Object reference that SQLite.Net does not load, so it is null after a query until set by
		/// calling code.
		/// </summary>
		[Ignore]
		public Delivery tripdelivery { get; set; }

		/// <summary>
		/// In-memory lists attached by calling code. They are null after a query and are never
		/// stored.
		/// </summary>
		[Ignore]
		public List<TripDeliveryProcessingData> lstDeliveryProcessingData { get; set; }

        [Ignore]
        public List<SingleDeliveryModel> singlelstDeliveryProcessingData { get; set; }        

        [Ignore]
		public List<DeliveryItemActual> singleDeliveryItemActual { get; set; }

		[Ignore]
		public List<DeliveryItemPlanned> singleDeliveryItemPlanned { get; set; }

		/// <summary>
		/// Return-side totals mirroring the supply-side counts above, equally unpersisted and zero
		/// after a load.
		/// </summary>
		[Ignore]
		public float IccReturnActualTotalCount { get; set; }

		[Ignore]
		public float NiccReturnActualTotalCount { get; set; }

		[Ignore]
		public float NiccReturnPlanedTotalCount { get; set; }
	}
}
