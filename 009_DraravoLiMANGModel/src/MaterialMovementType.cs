/*
 * Maps a row of the MaterialMovementType table through SQLite.Net attributes. The Column-tagged
 * properties are stored, and the Ignore-tagged ones are never read from or written to the table.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("MaterialMovementType")]
    public class MaterialMovementType
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("server_side_id")]
        public int server_side_id { get; set; }

        [Column("label_translation_key")]
        public string label_translation_key { get; set; }

        [Column("from_code")]
        public string from_code { get; set; }

        [Column("to_code")]
        public string to_code { get; set; }

        [Column("process_code")]
        public string process_code { get; set; }

        [Column("is_occ_enabled")]
        public int is_occ_enabled { get; set; }

        /// <summary>
        /// These six properties live only in memory, so after a query they hold null or false until
        /// code sets them.
        /// </summary>
        [Ignore]
        public string materialMovementTypeDesc { get; set; }

        [Ignore]
        public string Label { get; set; }

        [Ignore]
        public string FromCode { get; set; }

        [Ignore]
        public string ToCode { get; set; }

        [Ignore]
        public bool OCC { get; set; }

        [Ignore]
        public string ProcessCode { get; set; }
    }
}
