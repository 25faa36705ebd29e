/*
 * Writes dangerous-goods rows to the database at the given path. It turns a list of DangerousGood
 * objects into one SQL text and passes that text to a DataAccessManager created for that path. The
 * upsert path builds one multi-row INSERT OR REPLACE statement, and the delete path builds one
 * DELETE per item keyed on id. The class keeps no fields, so the public methods can be called in
 * any order and each call works on its own manager.
 */
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draravo.LiMA_NG.DataAccess
{
    public class DangerousGoodsDA : DataAccessBase
    {
        public DangerousGoodsDA()
        {
        }

        /// <summary>
        /// To update Dangerous material data in DB with key attributes
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="dangerousGoodsModel"></param>
        /// <returns></returns>
        public bool UpsertDangerousGoodsData(string dbPath, List<DangerousGood> dangerousGoodsModel)
        {

            // An empty list returns before any SQL is built, because the generator would otherwise
            // emit the column list followed by "VALUES;" with no row tuples.
            if (dangerousGoodsModel.Count == 0)
            {
                return true;
            }

            string sqlDangerousGoodsUpsertQuery = GenerateDangerousGoodsUpsertScript(dangerousGoodsModel);

            DataAccessManager dataAccess = new DataAccessManager(dbPath);

            // The method has no try/catch, so an exception from ExecuteSQL propagates to the
            // caller; the returned true only means execution finished without throwing.
            dataAccess.ExecuteSQL(sqlDangerousGoodsUpsertQuery);

            return true;
        }

        /// <summary>
        /// Unlike the upsert, this has no empty-list check: an empty list produces an empty script,
        /// and that script is still passed to ExecuteSQL.
        /// </summary>
        public bool DeleteDangerousGoodsData(string dbPath, List<DangerousGood> dangerousGoodsModel)
        {
            string sqlDangerousGoodDeleteQuery = GenerateDangerousGoodsDeleteScript(dangerousGoodsModel);
            DataAccessManager dataAccess = new DataAccessManager(dbPath);

            dataAccess.ExecuteSQL(sqlDangerousGoodDeleteQuery);

            return true;
        }

        /// <summary>
        /// Generates DangerousGoods Upsert Script
        /// </summary>
        /// <param name="dangerousGoodsModel"></param>
        /// <returns></returns>
        string GenerateDangerousGoodsUpsertScript(List<DangerousGood> dangerousGoodsModel)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            var count = dangerousGoodsModel.Count;

            // The column order here must match the order of the values appended in the loop below,
            // because each tuple is positional; a new column needs its value at the same position.
            sb.Append("INSERT OR REPLACE INTO DangerousGood (id, un_number, un_number_prefix, un_class, subsidiary_class, second_subsidiary_class, packing_group, un_category, environmentally_hazardous_material_flag, target_system, nos_flag, chemical_hazardous, tunnel_code, hazardous_good_id)");
            sb.Append("VALUES");

            foreach (var item in dangerousGoodsModel)
            {
                // Text fields go through EscapeSql and the rest through ToString, and every value,
                // numeric ones included, is wrapped in single quotes.
                sb.Append("('" + item.id.ToString() + "',");
                sb.Append("'" + EscapeSql(item.un_number) + "',");
                sb.Append("'" + EscapeSql(item.un_number_prefix) + "',");
                sb.Append("'" + EscapeSql(item.un_class) + "',");
                sb.Append("'" + EscapeSql(item.subsidiary_class) + "',");
                sb.Append("'" + EscapeSql(item.second_subsidiary_class) + "',");
                sb.Append("'" + EscapeSql(item.packing_group) + "',");
                sb.Append("'" + EscapeSql(item.un_category) + "',");
                sb.Append("'" + item.environmentally_hazardous_material_flag.ToString() + "',");
                sb.Append("'" + item.target_system.ToString() + "',");
                sb.Append("'" + item.nos_flag.ToString() + "',");
                sb.Append("'" + item.chemical_hazardous.ToString() + "',");
                sb.Append("'" + EscapeSql(item.tunnel_code) + "',");
                sb.Append("'" + item.hazardous_good_id.ToString() + "')");

                // The separator is skipped after the last tuple. With two items, i becomes 1 after
                // the first (1 != 2, so ", " is added) and 2 after the second (equal to count, so
                // nothing is added), giving "VALUES(...), (...);".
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
        /// Generated Dangerous Goods delete script
        /// </summary>
        /// <param name="dangerousGoodsModel"></param>
        /// <returns></returns>
        string GenerateDangerousGoodsDeleteScript(List<DangerousGood> dangerousGoodsModel)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var item in dangerousGoodsModel)
            {
                // Each item gets its own statement ending in a semicolon, and AppendLine("") puts
                // a newline after it, so three items give three DELETE lines run as one script.
                sb.Append("DELETE FROM DangerousGood WHERE id = '" + item.id.ToString() + "';");
                sb.AppendLine("");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        static string EscapeSql(object value)
        {
            // Convert.ToString turns null into an empty string, so a missing text field is stored
            // as '' rather than NULL. Doubling quotes keeps a value such as it's inside one
            // literal as 'it''s'.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
