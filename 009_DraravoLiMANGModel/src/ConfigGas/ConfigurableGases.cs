/*
 * Maps one row of the ConfigurableGases SQLite table per serial number, using SQLite.Net
 * attributes that bind each property to its column; the column names are mostly lower case and
 * sometimes shorter than the property names.
 */
using System;
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model.ConfigGas
{
    [Table("ConfigurableGases")]
    public class ConfigurableGases
    {
        /// <summary>
        /// SerialNo is the primary key, so two rows can't share a serial number.
        /// </summary>
        [PrimaryKey]
        [Column("serialno")]
        public string SerialNo { get; set; }
        [Column("productcode")]
        public string ProductCode { get; set; }
        /// <summary>
        /// Weights, content and the ADR fields are kept as text, so callers must parse them;
        /// nothing here checks that they hold numbers.
        /// </summary>
        [Column("netweight")]
        public string NetWeight { get; set; }
        [Column("grossweight")]
        public string GrossWeight { get; set; }
        [Column("content")]
        public string Content { get; set; }
        [Column("unit")]
        public string Unit { get; set; }
        [Column("unno")]
        public string UnNo { get; set; }
        [Column("undescription")]
        public string UnDescription { get; set; }
        [Column("adrlabel")]
        public string AdrLabel { get; set; }
        [Column("adrqty")]
        public string AdrQuantity { get; set; }
        [Column("nosdesc")]
        public string NosDescription { get; set; }
        [Column("tremcards")]
        public string TremCards { get; set; }
        [Column("chgtimestamp")]
        public DateTime ChgTimeStamp { get; set; }
        [Column("purgeflag")]
        public int PurgeFlag { get; set; }
        /// <summary>
        /// This column keeps its capitalised name, TargetSystem, unlike the lower-case columns
        /// above.
        /// </summary>
        [Column("TargetSystem")]
        public int TargetSystem { get; set; }
    }
}
