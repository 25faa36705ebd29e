/*
 * Serves both as a row of the ParagonEvent table and as a JSON object, and the two mappings name
 * fields differently. For example, time_stamp is "DateTime" in JSON, event_id is "Type", and
 * odometerReading is "Odometer". The id, shiftDateTime and odometerReading properties are nullable
 * and can hold no value.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("ParagonEvent")]
    public class ParagonEvent
    {
        /// <summary>
        /// Nullable, so an event object can exist without a key value.
        /// </summary>
        [PrimaryKey, Column("id")]
        public Int32? id { get; set; }

        [JsonProperty(PropertyName = "UserId")]
        [Column("user_id")]
        public String user_id { get; set; }

        [JsonProperty(PropertyName = "DriverId")]
        [Column("driver_id")]
        public String driver_id { get; set; }

        /// <summary>
        /// DateTime is a value type, so an unset timestamp is DateTime.MinValue rather than null,
        /// unlike shiftDateTime.
        /// </summary>
        [JsonProperty(PropertyName = "DateTime")]
        [Column("time_stamp")]
        public DateTime time_stamp { get; set; }

        [JsonProperty(PropertyName = "Latitude")]
        [Column("latitude")]
        public Double latitude { get; set; }

        [JsonProperty(PropertyName = "Longitude")]
        [Column("longitude")]
        public Double longitude { get; set; }

        [JsonProperty(PropertyName = "OrderId")]
        [Column("order_id")]
        public String order_id { get; set; }

        [JsonProperty(PropertyName = "Type")]
        [Column("event_id")]
        public Int32 event_id { get; set; }

        [JsonProperty(PropertyName = "Protocol")]
        [Column("protocol")]
        public Int32 protocol { get; set; }

        [JsonProperty(PropertyName = "ShiftDateTime")]
        [Column("shiftDateTime")]
        public DateTime? shiftDateTime { get; set; }

        [JsonProperty(PropertyName = "Odometer")]
        [Column("odometerReading")]
        public Single? odometerReading { get; set; }
    }
}
