/*
 * Maps a row of the SQLite Product table, keyed by product code, holding gas type, weights,
 * content, UN and ADR text plus integer flags; three properties are marked Ignore and exist only
 * in memory.
 */
using System.Collections.Generic;
using SQLite.Net.Attributes;
using Newtonsoft.Json;

namespace Draravo.LiMA_NG.Model.Product_0
{
    [Table("Product")]
    public class Product
    {
        [PrimaryKey]
		[Column("productcode")]
		public string productcode { get; set; }

        [Column("gascodetype")]
		public string gascodetype { get; set; }

        [Column("quickcode")]
		public string quickcode { get; set; }

        /// <summary>
        /// These flags are int columns rather than bools; the class itself gives 0 and 1 no
        /// meaning.
        /// </summary>
        [Column("customerowned")]
		public int customerowned { get; set; }

        [Column("tareweightflag")]
		public int tareweightflag { get; set; }

        [Column("indfollowup")]
		public int indfollowup { get; set; }

        [Column("netweight")]
		public string netweight { get; set; }

        [Column("grossweight")]
		public string grossweight { get; set; }

        [Column("content")]
		public string content { get; set; }

        [Column("unit")]
		public string unit { get; set; }

        [Column("unno")]
		public string unno { get; set; }

        [Column("undescription")]
		public string undescription { get; set; }

        [Column("adrlabel")]
		public string adrlabel { get; set; }

        [Column("adrqty")]
		public string adrqty { get; set; }

        [Column("nosdesc")]
		public string nosdesc { get; set; }

        [Column("tremcards")]
		public string tremcards { get; set; }

		/// <summary>
		/// Not a column: the product's names per language are not loaded with the row and stay null
		/// until a caller fills them from productname rows.
		/// </summary>
		[Ignore]
		public List<productname> descriptions { get; set; }
		[Ignore]
		public bool IsUnknown { get; set; }
		[Ignore]
		public string PurgeFalg { get; set; }

		[Column("batchrelevant")]
        public int batchrelevant { get; set; }
    }
}
