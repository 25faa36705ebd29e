/*
 * Maps a row of the cylinderbatch table, keyed by serial number, to the product, batch, expiry,
 * container status and full/empty indicator of one cylinder; every column is a string.
 */
using SQLite;
using Newtonsoft.Json;

namespace Draravo.LiMA_NG.Model.CylinderBatch
{
    [Table("cylinderbatch")]
    public class CylinderBatch
    {
        [PrimaryKey]
		[Column("serialnbr")]
		public string serialnbr { get; set; }

        [Column("productcode")]
		public string productcode { get; set; }

        [Column("batchnbr")]
		public string batchnbr { get; set; }

        [Column("expirationdate")]
		public string expirationdate { get; set; }

        [Column("containerstatus")]
		public string containerstatus { get; set; }

        [Column("fullemptyindicator")]
		public string fullemptyindicator { get; set; }
    }
}
