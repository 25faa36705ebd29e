/*
 * Writes dangerous goods description rows into the database at a given path by building one
 * multi-row INSERT OR REPLACE statement as text and running it through a DataAccessManager opened
 * on that path. UpdateDangerousGoodsID hands a follow-up update to the same manager type.
 */
using System;
using System.Linq;
using Draravo.LiMA_NG.Model;
using Serilog;
using System.Collections.Generic;
using System.Text;

namespace Draravo.LiMA_NG.DataAccess
{
    public class DangerousGoodsDescDAGenFive: DataAccessBase
    {
        public DangerousGoodsDescDAGenFive()
        {

        }

        public bool UpsertDangerousGoodsDescData(string dbPath,List<Model.DangerousGoodTextModel> dangerousGoodsDescModel)
        {
            // An empty list returns true before any SQL is built, since the statement would
            // otherwise have a VALUES clause with no rows.
            if (dangerousGoodsDescModel.Count == 0)
            {
                return true;
            }
            string sqlcomd = GenerateDangerousGoodsDescUpsertScript(dangerousGoodsDescModel);
            DataAccessManager dataManager = new DataAccessManager(dbPath);
            dataManager.ExecuteSQL  (sqlcomd);
            return true;
        }
        public void UpdateDangerousGoodsID(string dbPath)
        {
           DataAccessManager dataManager = new DataAccessManager(dbPath);
            dataManager.UpdateDangerousGoodsID();
        }

        private string GenerateDangerousGoodsDescUpsertScript(List<Model.DangerousGoodTextModel> dangerousGoodsDescModel)
        {
            StringBuilder productBuilder = new StringBuilder();
            int index = 0;
            int totalItemcount = dangerousGoodsDescModel.Count;
            productBuilder.Append("INSERT OR REPLACE INTO DangerousGoodText (id, dangerous_good_id, un_number, language_code, un_proper_shipping_name, safety_phrase)");
            productBuilder.Append("VALUES");

            foreach (DangerousGoodTextModel item in dangerousGoodsDescModel)
            {
                productBuilder.Append("(\"" + item.DangerousGoodsDescId.ToString() + "\",");
                productBuilder.Append("\"" + item.DangerousGoodsId.ToString() + "\",");
                productBuilder.Append("\"" + EscapeValue(item.UNNUmber) + "\",");
                productBuilder.Append("\"" + EscapeValue(item.Language_Code) + "\",");
                productBuilder.Append("\"" + EscapeValue(item.UNProperShippingName) + "\",");
                // safety_phrase is not taken from the model: the subquery copies it from the row
                // with the same id, so a replace keeps the stored phrase and a new id gets null.
                productBuilder.Append("(SELECT safety_phrase FROM DangerousGoodText WHERE id = \"" + item.DangerousGoodsDescId.ToString() + "\"))");
                index = index + 1;
                // Separators go between rows only, so two items end as "(...), (...);".
                if (index != totalItemcount)
                {
                    productBuilder.Append(", ");
                }
            }
            productBuilder.Append(";");
            return productBuilder.ToString();
        }

        private static string EscapeValue(string value)
        {
            // Values sit inside double quotes, so each embedded quote is doubled: Acid "X" becomes
            // Acid ""X"".
            return value == null ? null : value.Replace("\"", "\"\"");
        }
    }
}
