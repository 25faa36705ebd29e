/*
 * Writes material description rows to the MaterialText table at the given database path. Upserts
 * are rendered as one INSERT OR REPLACE statement whose values are double-quoted, and deletes as
 * one statement per item matched on the description id. UpdateMaterialID performs no SQL of its
 * own and returns whatever the manager's UpdateMaterialID returns. Each public method creates its
 * own DataAccessManager for the path.
 */
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draravo.LiMA_NG.DataAccess
{
    public class MaterialDescDA : DataAccessBase
    {
        public MaterialDescDA()
        {
        }

        /// <summary>
        /// To update material description data in DB
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="materialDescModel"></param>
        /// <returns></returns>
        public bool UpsertMaterialDescData(string dbPath, List<MaterialDescriptionModel> materialDescModel)
        {

            // An empty list returns true before any SQL is generated, because the generator would
            // otherwise leave "VALUES;" with no tuples.
            if (materialDescModel.Count == 0)
            {
                return true;
            }

            string sqlDangerousGoodsUpsertQuery = GenerateMaterialDescUpsertScript(materialDescModel);

            DataAccessManager dataAccess = new DataAccessManager(dbPath);

            dataAccess.ExecuteSQL(sqlDangerousGoodsUpsertQuery);

            return true;
        }

        /// <summary>
        /// No empty-list check is made, so an empty list sends an empty script to ExecuteSQL.
        /// </summary>
        public bool DeleteMaterialDescData(string dbPath, List<MaterialDescriptionModel> materialDescModel)
        {
            string sqlMaterialDescDeleteQuery = GenerateMaterialDescDeleteScript(materialDescModel);
            DataAccessManager dataAccess = new DataAccessManager(dbPath);

            dataAccess.ExecuteSQL(sqlMaterialDescDeleteQuery);

            return true;
        }

        /// <summary>
        /// The bool result comes straight from DataAccessManager.UpdateMaterialID; this method adds
        /// nothing else.
        /// </summary>
        public bool UpdateMaterialID(string dbPath)
        {
            DataAccessManager dataAccess = new DataAccessManager(dbPath);
            return dataAccess.UpdateMaterialID();
        }

        /// <summary>
        /// Generates MaterialDesc Upsert Script
        /// </summary>
        /// <param name="materialDescModel"></param>
        /// <returns></returns>
        string GenerateMaterialDescUpsertScript(List<MaterialDescriptionModel> materialDescModel)
        {
            StringBuilder sb = new StringBuilder();
            var count = materialDescModel.Count;
            var i = 0;
            sb.Append("INSERT OR REPLACE INTO MaterialText (id, material_id, material_number, language_code, description) ");
            sb.Append("VALUES");

            foreach (var item in materialDescModel)
            {
                // The values here are wrapped in double quotes rather than single ones, which is
                // why this class's EscapeSql doubles double quotes instead of single quotes.
                sb.Append("(\"" + EscapeSql(item.MaterialDescriptionId) + "\",");
                sb.Append("\"" + EscapeSql(item.MaterialID) + "\",");
                sb.Append("\"" + EscapeSql(item.MaterialNumber) + "\",");
                sb.Append("\"" + EscapeSql(item.Language_Code) + "\",");
                sb.Append("\"" + EscapeSql(item.Description) + "\")");

                // As with the other generators, ", " goes between tuples but not after the last
                // one. For three items, separators follow i = 1 and 2 but not 3.
                i++;
                if (i != count)
                {
                    sb.Append(", ");
                }
            }
            sb.Append(";");
            return sb.ToString();
        }

        /// <summary>
        /// Generated MaterialDesc delete script
        /// </summary>
        /// <param name="materialDescModel"></param>
        /// <returns></returns>
        string GenerateMaterialDescDeleteScript(List<MaterialDescriptionModel> materialDescModel)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var item in materialDescModel)
            {
                // The delete uses single quotes, so it escapes inline by doubling single quotes
                // rather than calling this class's EscapeSql, which handles double quotes only.
                sb.Append("DELETE FROM MaterialText WHERE id = '" + Convert.ToString(item.MaterialDescriptionId).Replace("'", "''") + "';");
                sb.AppendLine("");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Escapes a value for use inside a double-quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static string EscapeSql(object value)
        {
            // Convert.ToString maps null to an empty string. A description containing a double
            // quote has it doubled, so He said "hi" becomes He said ""hi"" inside the literal.
            return Convert.ToString(value).Replace("\"", "\"\"");
        }
    }
}
