namespace Draravo.LiMA_NG.Model
{
  using SQLite.Net.Attributes;

  /// <summary>
  /// Delivery Item Actual Model
  /// </summary>
  [Table("DeliveryItemActual")]
  public class DeliveryItemActual
  {
    #region Public Properties

    /// <summary>
    /// Primary key for an item
    /// </summary>
    [PrimaryKey,Column("id")]
    public int? pk { get; set; }

    /// <summary>
    /// Primary key for an item
    /// </summary>
    [Ignore]
    public int id { get { return pk.Value; } set { this.pk = value; } }

    /// <summary>
    /// Gets or Sets material id
    /// </summary>
    [Column("material_id")]
    public int material_id { get; set; }

    /// <summary>
    /// Gets or Sets delivery id
    /// </summary>
    [Column("delivery_id")]
    public int delivery_id { get; set; }

    /// <summary>
    /// Gets or Sets planned item id
    /// </summary>
    [Column("planned_delivery_item_id")]
    public int planned_delivery_item_id { get; set; }

    /// <summary>
    /// Gets or Sets reason code id
    /// </summary>
    [Column("reason_code_id")]
    public int reason_code_id { get; set; }

    /// <summary>
    /// Held apart from reason_code_id. It is a non-nullable int, so an item with no DIFOT reason
    /// reads 0.
    /// </summary>
    [Column("difot_reason_code_id")]
    public int difot_reason_code_id { get; set; }

    /// <summary>
    /// Gets or Sets delivery item number
    /// </summary>
    [Column("delivery_item_number")]
    public string delivery_item_number { get; set; }

    /// <summary>
    /// Gets or Sets material type
    /// </summary>
    [Column("material_type")]
    public string material_type { get; set; }

    /// <summary>
    /// Gets or Sets barcode
    /// </summary>
    [Column("barcode")]
    public string barcode { get; set; }

    /// <summary>
    /// Gets or Sets is return
    /// </summary>
    [Column("is_return")]
    public int? is_return { get; set; }

    /// <summary>
    /// Gets or Sets is scanned
    /// </summary>
    [Column("is_scanned")]
    public int? is_scanned { get; set; }

    /// <summary>
    /// Gets or Sets is confirmed
    /// </summary>
    [Column("is_confirmed")]
    public int? is_confirmed { get; set; }

    /// <summary>
    /// Gets or Sets Quanity planned
    /// </summary>
    [Column("quantity_planned")]
    public string quantity_planned { get; set; }

    /// <summary>
    /// Gets or Sets quantity actual
    /// </summary>
    [Column("quantity_actual")]
    public string quantity_actual { get; set; }

    /// <summary>
    /// Gets or Sets volume
    /// </summary>
    [Column("volume")]
    public float? volume { get; set; }

    /// <summary>
    /// Gets or Sets variable volume
    /// </summary>
    [Column("variable_volume")]
    public float? variable_volume { get; set; }

    /// <summary>
    /// Gets or Sets batch number
    /// </summary>
    [Column("batch_number")]
    public string batch_number { get; set; }

    /// <summary>
    /// Gets or Sets vendor batch
    /// </summary>
    [Column("vendor_batch")]
    public string vendor_batch { get; set; }

    /// <summary>
    /// Gets or Sets time stamp
    /// </summary>
    [Column("time_stamp")]
    public string time_stamp { get; set; }

    /// <summary>
    /// Gets or Sets is empty
    /// </summary>
    [Column("is_empty")]
    public int is_empty { get; set; }

    /// <summary>
    /// Gets or Sets Vendor serial
    /// </summary>
    [Column("vendor_serial")]
    public string vendor_serial { get; set; }

    /// <summary>
    /// Gets or Sets Expiry Date
    /// </summary>
    [Column("expiry_date")]
    public string expiry_date { get; set; }

    /// <summary>
    /// Gets or sets uom
    /// </summary>
    [Column("uom")]
    public string uom { get; set; }

    [Column("tankid")]
    public string tankid { get; set; }

    /// <summary>
    /// This is an int flag, not a bool; note the column is spelled is_palletised.
    /// </summary>
    [Column("is_palletised")]
    public int is_palletised { get; set; }

    [Column("pallet_serial_number")]
    public string pallet_serial_number { get; set; }

    /// <summary>
    /// A non-nullable int, so a row without a batch reads 0.
    /// </summary>
    [Column("batch_id")]
    public int batch_id { get; set; }

    /// <summary>
    /// Members marked Ignore from here on are not stored. They are empty after a reload until the
    /// code that loads the row fills them again.
    /// </summary>
    [Ignore]
    public string material_number { get; set; }

    [Ignore]
    public string material_description { get; set; }

    [Ignore]
    public string material_uom { get; set; }

    [Ignore]
    public string complaintReasonCode { get; set; }

    [Ignore]
    public string difotReasonCode { get; set; }

    [Ignore]
    public string batchQty { get; set; }

    [Ignore]
    public bool isTempBarcode { get; set; }
      
    /// <summary>
    /// This is only an in-memory flag. The stored volume values are volume and variable_volume
    /// above.
    /// </summary>
    [Ignore]
    public bool isVariableVolume { get; set; }

      /// <summary>
      /// Gets or sets the gas code type.
      /// </summary>
      /// <value>
      /// The gas code type.
      /// </value>
      [Ignore]
      public string gascode_type { get; set; }
  
      [Ignore]
      public bool Selected { get; set; }
  
      [Ignore]
      public bool isquestionnaire { get; set; }
      [Ignore]
      public string meterReading { get; set; }
      /// <summary>
      /// Not stored, unlike the other int fields, so it always reads 0 after loading from the
      /// table.
      /// </summary>
      [Ignore]
      public int updateADR { get; set; }
    #endregion
  }
}
