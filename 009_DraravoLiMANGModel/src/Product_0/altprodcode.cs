/*
 * Maps an altprodcode row linking a product code to one alternative product code; no key is
 * declared.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model.Product_0
{
    [Table("altprodcode")]
    public class altprodcode
    {
        [Column("productcode")]
        public string productcode { get; set; }

        [Column("alt_productcode")]
        public string alt_productcode { get; set; }
    }
}
