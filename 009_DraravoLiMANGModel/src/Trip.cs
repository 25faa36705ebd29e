namespace Draravo.LiMA_NG.Model
{
    using SQLite;

    /// <summary>
    /// Trip Model
    /// </summary>
    [Table("Trip")]
    public class Trip
    {
        #region Public Properties

        /// <summary>
        /// Trip id
        /// </summary>
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        /// <summary>
        /// Gets or Sets vehicle id
        /// </summary>
        [Column("vehicle_id")]
        public int vehicle_id { get; set; }

        /// <summary>
        /// Gets or Sets the status
        /// </summary>
        [Column("status")]
        public string status { get; set; }

        /// <summary>
        /// Gets or Sets Shipment number
        /// </summary>
        [Column("shipment_number")]
        public string shipment_number { get; set; }

        /// <summary>
        /// Gets or Sets Shipment type id
        /// </summary>
        [Column("shipment_type")]
        public string shipment_type { get; set; }
        
        /// <summary>
        /// Gets or sets sequence number
        /// </summary>
        [Column("sequence_number")]
        public int sequence_number { get; set; }

        /// <summary>
        /// Gets or Sets the delivery date of the trip
        /// </summary>
        [Column("delivery_date")]
        public string delivery_date { get; set; }

        /// <summary>
        /// Gets or Sets default Vehicle code
        /// </summary>
        [Column("default_vehicle_code")]
        public string default_vehicle_code { get; set; }

        /// <summary>
        /// Gets or Sets external identification 1
        /// </summary>
        [Column("external_identification1")]
        public string external_identification1 { get; set; }

        /// <summary>
        /// Gets or Sets external identification 2
        /// </summary>
        [Column("external_identification2")]
        public string external_identification2 { get; set; }

        /// <summary>
        /// Gets or Sets the transportation planning point for the trip
        /// </summary>
        [Column("transportation_planning_point")]
        public string transportation_planning_point { get; set; }

        /// <summary>
        /// Gets or Sets the odometer start 
        /// </summary>
        [Column("odometer_start")]
        public float? odometer_start { get; set; }

        /// <summary>
        /// Gets or Sets odometer end 
        /// </summary>
        [Column("odometer_end")]
        public float? odometer_end { get; set; }

        /// <summary>
        /// Gets or Sets the odometer_start_time_stamp
        /// </summary> 
        [Column("odometer_start_time_stamp")]
        public string odometer_start_time_stamp { get; set; }

        /// <summary>
        /// Gets or Sets Odometer_end_time_stamp
        /// </summary>
        [Column("odometer_end_time_stamp")]
        public string odometer_end_time_stamp { get; set; }

        /// <summary>
        /// Gets or sets IS_RSP_TRIP
        /// 1-- RSP trip
        /// 0-- Non RSP trip
        /// </summary>
        [Column("is_rsp_trip")]
        public int is_rsp_trip { get; set; }

        /// <summary>
        /// Gets or sets Driver Id
        /// </summary>
        [Column("driver_id")]
        public string driver_id { set; get; }

        /// <summary>
        /// Shift date time of shift vehicle
        /// </summary>
        [Column("shiftDateTime")]
        public string shiftDateTime { get; set; }

        /// <summary>
        /// Trip Start Time
        /// </summary>
        [Column("trip_start_time")]
        public string trip_start_time { get; set; }

        /// <summary>
        /// Trip end Time
        /// </summary>
        [Column("trip_end_time")]
        public string trip_end_time { get; set; }

        /// <summary>
        /// Order  Id
        /// </summary>
        [Column("order_id")]
        public string order_id { get; set; }

        /// <summary>
        ///  position country
        /// </summary>
        [Column("country")]
        public string country { get; set; }
        #endregion Public Properties
    }
}
