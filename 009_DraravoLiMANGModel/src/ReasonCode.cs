/*
 * Maps rows of the ReasonCode table, keyed by id; each row holds a code, its type string and an
 * integer usage value.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("ReasonCode")]
    public class ReasonCode
    {
        [PrimaryKey]
        [Column("id")]
        public int id { get; set; }

        [Column("reason_code_type")]
        public string reason_code_type { get; set; }

        [Column("reason_code")]
        public string reason_code { get; set; }

        [Column("usage")]
        public int usage { get; set; }
    }
}
