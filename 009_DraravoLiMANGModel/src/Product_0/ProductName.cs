/*
 * Maps a productname row holding a product's name in one language, stored as raw bytes and decoded
 * to text on every read.
 */
using System.Text;
using SQLite.Net.Converters;
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model.Product_0
{
    [Table("productname")]
    public class productname
    {
        private string productName;

        [Column("productcode")]
        public string productcode { get; set; }

        [Column("languageid")]
        public string languageid { get; set; }

        [Column("ProductName")]
        public byte[] ProductNameRawBytes { get; set; }

        [Ignore]
        public string ProductName
        {
            get
            {
                byte[] bytes = ProductNameRawBytes;
                // Each byte is decoded as one Windows-1252 character; if the column is null,
                // reading bytes.Length throws.
                return Encoding.GetEncoding("windows-1252").GetString(bytes, 0, bytes.Length);
            }
        }



    }
}
