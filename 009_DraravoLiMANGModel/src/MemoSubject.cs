/*
 * Maps rows of the MemoSubject table, keyed by id, each with a subject text, its code and a
 * language code; OprFlag is marked Ignore and never persisted.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("MemoSubject")]
    public class MemoSubject
    {

        [PrimaryKey]
        [Column("id")]
        public int id { get; set; }

        [Column("memo_subject")]
        public string memo_subject { get; set; }

        [Column("memo_subject_code")]
        public string memo_subject_code { get; set; }

        [Column("language_code")]
        public string language_code { get; set; }


        [Ignore]
        public string OprFlag { get; set; }

    }
}
