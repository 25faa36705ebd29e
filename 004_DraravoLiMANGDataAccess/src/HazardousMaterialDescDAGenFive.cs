/*
 * Writes hazardous-goods text rows by building one multi-row INSERT OR REPLACE statement into
 * HazardousGoodText and passing it to a new DataAccessManager's ExecuteSQL. Values are embedded in
 * the SQL text inside double quotes, with inner double quotes doubled. A separate call passes the
 * hazardous-material id update on to DataAccessManager.
 */
namespace Draravo.LiMA_NG.DataAccess
{
    using Draravo.LiMA_NG.Model;
    using System.Collections.Generic;
    using System.Text;

    public class HazardousMaterialDescDAGenFive : DataAccessBase
    {
        public HazardousMaterialDescDAGenFive()
        {
        }

        public bool UpsertHazardousMaterialDescData(List<HazardousGoodTextModel> hazardousMaterialDescModel)
        {
            // An empty list returns early, because the builder would otherwise produce a statement
            // with no value rows.
            if (hazardousMaterialDescModel.Count == 0)
            {
                return true;
            }

            string upsertscript = this.GenerateHazardousMaterialDescUpsertScript(hazardousMaterialDescModel);
            var datamanager = new DataAccessManager();
            datamanager.ExecuteSQL(upsertscript);
            return true;
        }

        public void UpdateHazardousMaterialID()
        {
            DataAccessManager datamanager = new DataAccessManager();
            datamanager.UpdateHazardousMaterialID();
        }

        private string GenerateHazardousMaterialDescUpsertScript(List<HazardousGoodTextModel> hazardousMaterialDescModel)
        {
            StringBuilder dblogscript = new StringBuilder();
            int count = 0;
            int totalcount = hazardousMaterialDescModel.Count;
            dblogscript.Append("INSERT OR REPLACE INTO HazardousGoodText (id, hazardous_good_id, hazardous_material_number, language_code, nos_description1, nos_description2, placard_description)");
            dblogscript.Append("VALUES");
            // Each model becomes one parenthesised tuple of seven values, and a comma and space
            // follow every tuple except the last. Example: two models give VALUES(...), (...);. A
            // null text field becomes an empty string, because EscapeText returns null and string
            // concatenation treats null as empty.
            foreach (HazardousGoodTextModel haz in hazardousMaterialDescModel)
            {
                dblogscript.Append("(\""+ haz.HazardousGoodTextID.ToString() + "\",");
                dblogscript.Append("\""+ haz.HazardousGoodID.ToString()+ "\",");
                dblogscript.Append("\""+ EscapeText(haz.HazardousMaterialNumber) + "\",");
                dblogscript.Append("\"" + EscapeText(haz.Language_Code) + "\",");
                dblogscript.Append("\"" + EscapeText(haz.NOSDescription1) + "\",");
                dblogscript.Append("\"" + EscapeText(haz.NOSDescription2) + "\",");
                dblogscript.Append("\"" + EscapeText(haz.PlacardDescription) + "\")");
                count++;
                if (count != totalcount)
                {
                    dblogscript.Append(", ");
                };
            };
            dblogscript.Append(";");
            return dblogscript.ToString();
        }

        /// <summary>
        /// Doubles each double quote so a value cannot close its quoted literal early; for example,
        /// 5" pipe becomes 5"" pipe.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }
    }
}
