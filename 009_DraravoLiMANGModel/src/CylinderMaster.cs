/*
 * Maps one row of the CylinderMaster SQLite table, one property per column. It holds the same
 * cylinder fields as the lookup container, plus an id, a deletion marker and a change timestamp.
 */
using SQLite;
namespace Draravo.LiMA_NG.Model
{
    [Table("CylinderMaster")]
    public class CylinderMaster
    {
        /// <summary>
        /// The primary key has no AutoIncrement, so the caller supplies id, and inserting a row
        /// with an existing id fails.
        /// </summary>
        [Column("id"), PrimaryKey]
        public int id { get; set; }

        /// <summary>
        /// The column name is serial_number, the name the SQL of the data access uses.
        /// </summary>
        [Column("serial_number")]
        public string serial_number { get; set; }

        [Column("batch_number")]
        public string batch_number { get; set; }

        [Column("batch_expiry_date")]
        public string batch_expiry_date { get; set; }

        [Column("material_number")]
        public string material_number { get; set; }

        /// <summary>
        /// The column name ends in a space.
        /// </summary>
        [Column("cylinder_owner_flag ")]
        public string cylinder_owner_flag { get; set; }

        [Column("sub_status_code")]
        public string sub_status_code { get; set; }

        [Column("tech_status")]
        public string tech_status { get; set; }

        [Column("cylinder_inspection_date_next")]
        public string cylinder_inspection_date_next { get; set; }

        [Column("valve_expiry_date1")]
        public string valve_expiry_date1 { get; set; }

        [Column("valve_expiry_date2")]
        public string valve_expiry_date2 { get; set; }

        [Column("stock_type")]
        public string stock_type { get; set; }

        [Column("container_type")]
        public string container_type { get; set; }

        /// <summary>
        /// Stored as an int, so a row that never sets it saves 0.
        /// </summary>
        [Column("to_be_deleted")]
        public int to_be_deleted { get; set; }

        /// <summary>
        /// Stored as text, like every date column here, so ordering by it depends on the string
        /// format.
        /// </summary>
        [Column("chgtimestamp")]
        public string chgtimestamp { get; set; }
    }
}
