/*
 * Writes material descriptions into MaterialText as one multi-row INSERT OR REPLACE statement run
 * through a new DataAccessManager. Values are embedded in double quotes, with inner double quotes
 * doubled. A separate call runs DataAccessManager's material id update and returns its result.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    using Draravo.LiMA_NG.Model;
    using System.Collections.Generic;
    using System.Text;

    public class MaterialDescDAGenFive : DataAccessBase
    {
        public MaterialDescDAGenFive()
        {
        }

        public bool UpsertMaterialDescData(List<MaterialDescriptionModel> materialDescModel)
        {
            // An empty list returns true without running any SQL, because the builder would
            // otherwise emit VALUES with no tuples.
            if (materialDescModel.Count == 0)
            {
                return true;
            }
            string upsertscript = this.GenerateMaterialDescUpsertScript(materialDescModel);
            var datamanager = new DataAccessManager();
            datamanager.ExecuteSQL(upsertscript);
            return true;
        }

        public bool UpdateMaterialID()
        {
            DataAccessManager datamanager = new DataAccessManager();
           return datamanager.UpdateMaterialID();
        }

        private string GenerateMaterialDescUpsertScript(List<MaterialDescriptionModel> materialDescModel)
        {
            StringBuilder dblogscript = new StringBuilder();
            int totalcount =materialDescModel.Count;
            int count = 0;
            dblogscript.Append("INSERT OR REPLACE INTO MaterialText (id, material_id, material_number, language_code, description) ");
            dblogscript.Append("VALUES");
            // MaterialDescriptionId and MaterialID are concatenated as they are, without escaping;
            // the text fields go through EscapeText. Tuples are separated by commas with none
            // after the last, so three models give (...), (...), (...);.
            foreach (MaterialDescriptionModel mat in materialDescModel)
            {
                dblogscript.Append("(\""+ mat.MaterialDescriptionId + "\",");
                dblogscript.Append("\"" + mat.MaterialID + "\",");
                dblogscript.Append("\"" + EscapeText(mat.MaterialNumber) + "\",");
                dblogscript.Append("\"" + EscapeText(mat.Language_Code) + "\",");
                dblogscript.Append("\"" + EscapeText(mat.Description) + "\")");
                count++;
                if (count != totalcount)
                {
                    dblogscript.Append(", ");
                }

            };
            dblogscript.Append(";");
            return dblogscript.ToString();
        }

        /// <summary>
        /// Doubles each double quote, so a "big" valve is written as ""big"" valve inside the
        /// literal.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }
    }
}
