namespace Draravo.LiMA_NG.Model
{
    using SQLite.Net.Attributes;

    /// <summary>
    /// Delivery Item Planned Model
    /// </summary>
    [Table("DeliveryItemPlanned")]
    public class DeliveryItemPlanned
    {
        #region Public Properties

        /// <summary>
        /// Primary key for the  item
        /// </summary>
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        /// <summary>
        /// Gets or Sets material id
        /// </summary>
        [Column("material_id")]
        public int material_id { get; set; }

        /// <summary>
        /// Gets or Sets material number
        /// </summary>
        [Ignore]
        public string material_number { get; set; }

        /// <summary>
        /// Gets or Sets the delivery id
        /// </summary>
        [Column("delivery_id")]
        public int delivery_id { get; set; }
       
        /// <summary>
        /// Gets or Sets the plant id
        /// </summary>
        [Column("plant_id")]
        public int plant_id { get; set; }
        
        /// <summary>
        /// Gets or Sets the recallcode id
        /// </summary>
        [Column("reason_code_id")]
        public int reason_code_id { get; set; }

        /// <summary>
        /// A non-nullable int alongside reason_code_id, so it reads 0 when no DIFOT reason is set.
        /// </summary>
        [Column("difot_reason_code_id")]
        public int difot_reason_code_id { get; set; }

        /// <summary>
        /// Gets or Sets type
        /// </summary>
        [Column("type")]
        public string type { get; set; }

        /// <summary>
        /// Gets or Sets is return
        /// </summary>
        [Column("is_return")]
        public int? is_return { get; set; }

        /// <summary>
        /// Gets or Sets is manually entered
        /// </summary>
        [Column("is_manually_entered")]
        public int? is_manually_entered { get; set; }

        /// <summary>
        /// Ignore members are not columns. They must be filled by the code that loads the row or
        /// they stay null.
        /// </summary>
        [Ignore]
        public string material_description { get; set; }

        /// <summary>
        /// Gets or Sets material type
        /// </summary>
        [Ignore]
        public string material_type { get; set; }

        /// <summary>
        /// Gets or Sets the delivery item num
        /// </summary>
        [Column("delivery_item_number")]
        public int delivery_item_number { get; set; }

        /// <summary>
        /// Gets or Sets the veriable volume minimum
        /// </summary>
        [Column("variable_volume_minimum")]
        public string variable_volume_minimum { get; set; }

        /// <summary>
        /// Gets or Sets the veriable volume maximum
        /// </summary>
        [Column("variable_volume_maximum")]
        public string variable_volume_maximum { get; set; }

        /// <summary>
        /// Gets or Sets is quantity confirmed
        /// </summary>
        [Column("is_quantity_confirmed")]
        public int? is_quantity_confirmed { get; set; }

        /// <summary>
        /// Gets or Sets quantity
        /// </summary>
        [Column("quantity")]
        public float? quantity { get; set; }

        /// <summary>
        /// Gets or Sets extra recall quantity
        /// </summary>
        [Column("extra_recall_quantity")]
        public float? extra_recall_quantity { get; set; }

        /// <summary>
        /// Gets or Sets material belongs to customer
        /// </summary>
        [Column("material_belonging_to_customer")]
        public string material_belonging_to_customer { get; set; }

        /// <summary>
        /// Gets or Sets purchase order number
        /// </summary>
        [Column("purchase_order_number")]
        public string purchase_order_number { get; set; }
       
        /// <summary>
        /// Gets or Sets call off
        /// </summary>
        [Column("call_off")]
        public string call_off { get; set; }

        /// <summary>
        /// Gets or Sets the variable volume capture policy
        /// </summary>
        [Column("varvol_capture_policy")]
        public string varvol_capture_policy { get; set; }

        /// <summary>
        /// Gets or Sets Hardgoods serial number flag
        /// </summary>
        [Column("hardgoods_serial_number_flag")]
        public int hardgoods_serial_number_flag { get; set; }
        
        /// <summary>
        /// Gets or Sets Vendor batch number flag
        /// </summary>
        [Column("vendor_batch_number_flag")]
        public int vendor_batch_number_flag { get; set; }

        /// <summary>
        /// Gets or Sets  DIFOT relevent flag
        /// </summary>
        [Column("difot_relevant_flag")]
        public int? difot_relevant_flag { get; set; }

        /// <summary>
        /// Gets or sets reference document number
        /// </summary>
        [Column("reference_document_item")]
        public string reference_document_item { get; set; }

        /// <summary>
        /// Stored next to reference_document_item; both are kept as text.
        /// </summary>
        [Column("reference_document_number")]
        public string reference_document_number { get; set; }

        
        /// <summary>
        /// Batch Number
        /// </summary>
        [Column("batch_number")]
        public string batchnumber { get; set; }

        /// <summary>
        /// material_uom
        /// </summary>
        [Ignore]
        public string material_uom { get; set; }

        /// <summary>
        /// rece_no
        /// </summary>
        [Ignore]
        public string rece_no { get; set; }

        /// <summary>
        /// Gets or sets the gas code type.
        /// </summary>
        /// <value>
        /// The gas code type.
        /// </value>
        [Ignore]
        public string gascode_type { get; set; }

        /// <summary>
        /// In-memory only, so it reads false after every load.
        /// </summary>
        [Ignore]
        public bool isquestionnaire { get; set; }
        #endregion Public Properties
    }
}
