/*
 * Writes and removes material barcode rows in the database at a given path. One SQL statement is
 * generated per barcode, each on its own line, and the whole script runs through a
 * DataAccessManager opened on that path. Values are embedded as single-quoted literals.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    using Draravo.LiMA_NG.Model;
    using System.Collections.Generic;
    using System.Text;

    public class MaterialBarcodeDA : DataAccessBase
    {
        public MaterialBarcodeDA()
        {
        }

        /// <summary>
        /// Returns true unconditionally; no result from the execution is passed back.
        /// </summary>
        public bool UpsertMaterialBarcodeData(string dbPath, List<MaterialBarcode> materialBarcodeModel)
        {
           string upsertscript = this.GenerateMaterialBarcodeUpsertScript(materialBarcodeModel);
           var datamanager = new DataAccessManager(dbPath);
           datamanager.ExecuteSQL(upsertscript);
            return true;
        }

        public bool DeleteMaterialBarcodeData(string dbPath, List<MaterialBarcode> materialBarcodeModel)
        {
            string deletescript = this.GenerateMaterialBarcodeDeleteScript(materialBarcodeModel);
            var datamanager = new DataAccessManager(dbPath);
            datamanager.ExecuteSQL(deletescript);
            return true;
        }

        private string GenerateMaterialBarcodeUpsertScript(List<MaterialBarcode> materialBarcodeModel)
        {
            StringBuilder insertscript = new StringBuilder();
            foreach (MaterialBarcode matBarcode in materialBarcodeModel)
            {
                // Maps id to MaterialBarcodeId, material_number to Material_Number and barcode to
                // BarcodedMaterialNumber; a row with the same key is replaced.
                insertscript.Append("INSERT OR REPLACE INTO MaterialBarcode (MaterialBarcodeId,Material_Number,BarcodedMaterialNumber)");
                insertscript.Append("VALUES('" + matBarcode.id.ToString() + "',");
                insertscript.Append("'" + EscapeText(matBarcode.material_number) + "',");
                insertscript.Append("'" + EscapeText(matBarcode.barcode) + "');");
                insertscript.AppendLine("");
            };
            return insertscript.ToString();
        }

        private string GenerateMaterialBarcodeDeleteScript(List<MaterialBarcode> materialBarcodeModel)
        {
            StringBuilder deletescript = new StringBuilder();
            foreach (MaterialBarcode matBarcode in materialBarcodeModel)
            {
                // Rows are matched by MaterialBarcodeId alone; the other fields of each model are
                // not used.
                deletescript.Append("DELETE FROM MaterialBarcode WHERE MaterialBarcodeId = '" + matBarcode.id.ToString() + "';");
                deletescript.AppendLine("");
            };
            return deletescript.ToString();
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its literal; for example, 2'A becomes
        /// 2''A. A null value ends up as an empty literal through concatenation.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
