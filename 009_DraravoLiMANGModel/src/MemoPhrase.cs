/*
 * Maps rows of the MemoPhrase table through SQLite.Net attributes, keyed by id; OprFlag is marked
 * Ignore, so it is never stored or read.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("MemoPhrase")]
    public class MemoPhrase
    {
        [Ignore]
        public string OprFlag { get; set; }

        [PrimaryKey]
        [Column("id")]
        public int id { get; set; }

        [Column("memo_phrase")]
        public string memo_phrase { get; set; }

        [Column("language_code")]
        public string language_code { get; set; }


    }
}
