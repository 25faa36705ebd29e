/*
 * Maps rows of the StorageLocation table, keyed by id; stock_type is a nullable int, so a missing
 * value stays null instead of 0, and OprFlag is never persisted because of Ignore.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("StorageLocation")]
    public class StorageLocation
    {
        public StorageLocation()
        {
        }
        [Ignore]
        public string OprFlag { get; set; }

        [PrimaryKey]
        [Column("id")]
        public int id { get; set; }

        [Column("location_type")]
        public string location_type { get; set; }

        [Column("location_type_desc")]
        public string location_type_desc { get; set; }

        [Column("stock_type")]
        public int? stock_type { get; set; }

        [Column("special_stock_indicator")]
        public string special_stock_indicator { get; set; }

    }
}
