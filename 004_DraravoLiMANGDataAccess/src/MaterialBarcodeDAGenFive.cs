/*
 * Writes a batch of material barcodes with InsertOrReplaceAll on a thread-pool task, replacing
 * rows with the same key; the returned task completes when the write ends.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    using System.Threading.Tasks;
    using Draravo.LiMA_NG.Model;
    using System.Collections.Generic;

    public class MaterialBarcodeDAGenFive : DataAccessBase
    {
        public static Task UpsertMaterialBarcodeData(IEnumerable<MaterialBarcode> materialBarcodeModel)
        {
            return Task.Run(() => Db.InsertOrReplaceAll(materialBarcodeModel));
        }
    }
}
