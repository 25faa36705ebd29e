/*
 * Maps a Vehicle table row keyed by id, with capacity id, code, total, shipping point, three
 * section amounts and a manual-entry flag.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("Vehicle")]
    public class Vehicle
    {
        /// <summary>
        /// Ignore keeps OprFlag out of the table, so it stays null on every vehicle read back from
        /// it.
        /// </summary>
        [Ignore]
        public string OprFlag { get; set; }

        [PrimaryKey][Column("id")]
        public int id { get; set; }

        /// <summary>
        /// These nullable ints can hold NULL, while the section properties are non-nullable
        /// decimals that read 0 when never set.
        /// </summary>
        [Column("vehicle_capacity_id")]
        public int? vehicle_capacity_id { get; set; }

        [Column("vehicle_code")]
        public string vehicle_code { get; set; }

        [Column("total")]
        public int? total { get; set; }

        [Column("shipping_point")]
        public string shipping_point { get; set; }

        [Column("section1")]
        public decimal section1 { get; set; }

        [Column("section2")]
        public decimal section2 { get; set; }

        [Column("section3")]
        public decimal section3 { get; set; }

        [Column("is_manually_entered")]
        public int? is_manually_entered { get; set; }
    }
}
