/*
 * Maps a row of the UnDescription table giving a description text for an Id in one language, with
 * a change timestamp, a purge flag and a target system; no primary key is declared.
 */
using System;
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model.unDescription
{
    [Table("UnDescription")]
    public class UnDescription
    {
        [Column("Id")]
        public string Id { get; set; }
        [Column("LanguageId")]
        public string LanguageId { get; set; }
        [Column("Text")]
        public string Text { get; set; }
        [Column("chgtimestamp")]
        public DateTime chgTimeStamp { get; set; }
        [Column("purgeflag")]
        public int PurgeFlag { get; set; }
        [Column("TargetSystem")]
        public int TargetSystem { get; set; }
    }
}
