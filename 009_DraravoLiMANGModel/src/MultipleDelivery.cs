/*
 * Maps the MultipleDelivery table: plant and vehicle ids, status and shipment details as text, a
 * sequence number, and start and end odometer readings, each paired with a timestamp kept as text.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("MultipleDelivery")]
    public class MultipleDelivery
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("plant_id")]
        public int plant_id { get; set; }

        [Column("vehicle_id")]
        public int vehicle_id { get; set; }

        [Column("status")]
        public string status { get; set; }

        [Column("shipment_number")]
        public string shipment_number { get; set; }

        [Column("shipment_type")]
        public string shipment_type { get; set; }

        [Column("sequence_number")]
        public int sequence_number { get; set; }

        [Column("delivery_date")]
        public string delivery_date { get; set; }

        [Column("default_vehicle_code")]
        public string default_vehicle_code { get; set; }

        [Column("external_identification1")]
        public string external_identification1 { get; set; }

        [Column("external_identification2")]
        public string external_identification2 { get; set; }

        [Column("transportation_planning_point")]
        public string transportation_planning_point { get; set; }

        /// <summary>
        /// Stored as float, while OdometerUploadModel carries int readings, so moving a value from
        /// here into that model needs an explicit cast that drops the fraction.
        /// </summary>
        [Column("odometer_start")]
        public float odometer_start { get; set; }

        [Column("odometer_end")]
        public float odometer_end { get; set; }

        /// <summary>
        /// Text rather than a date type, so the format is whatever the writer stored, and nothing
        /// here checks it.
        /// </summary>
        [Column("odometer_start_time_stamp")]
        public string odometer_start_time_stamp { get; set; }

        [Column("odometer_end_time_stamp")]
        public string odometer_end_time_stamp { get; set; }
    }
}
