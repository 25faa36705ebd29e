using System.IO;
using System.Linq;
using Draravo.LiMA_NG.Model.Product_0;
using SQLite;
using Xunit;

namespace LiMANG.Tests
{
    // The Model's SQLite.Net attributes must take effect when sqlite-net maps its classes:
    // every local database of the app is made from them.
    public class ModelMappingTests
    {
        [Fact]
        public void TableColumnAndIgnoreAttributesShapeTheTable()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            using (var db = new SQLiteConnection(path))
            {
                db.CreateTable<productname>();
                var columns = db.GetTableInfo("productname").Select(c => c.Name).OrderBy(n => n, System.StringComparer.Ordinal).ToArray();
                Assert.Equal(new[] { "ProductName", "languageid", "productcode" }, columns);

                db.Insert(new productname { productcode = "100", languageid = "EN", ProductNameRawBytes = new byte[] { 79, 50 } });
                var read = db.Table<productname>().Single();
                Assert.Equal(new byte[] { 79, 50 }, read.ProductNameRawBytes);
            }
            File.Delete(path);
        }
    }
}
