/*
 * Maps rows of the ReasonCodeText table, keyed by id, each holding a description and language
 * code, and refers to another row only through the plain int reason_code_id.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("ReasonCodeText")]
    public class ReasonCodeText
    {
        [PrimaryKey]
        [Column("id")]
        public int id { get; set; }

        [Column("reason_code_id")]
        public int reason_code_id { get; set; }

        [Column("language_code")]
        public string language_code { get; set; }

        [Column("description")]
        public string description { get; set; }
    }
}
