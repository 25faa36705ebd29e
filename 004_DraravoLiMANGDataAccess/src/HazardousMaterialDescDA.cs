/*
 * Stores HazardousGoodTextModel rows in the HazardousGoodText table and removes them by id. It
 * builds SQL text that a DataAccessManager, created per call from dbPath, then executes. The
 * upsert puts every model into one INSERT OR REPLACE, with one row tuple each, so existing ids are
 * replaced rather than duplicated. UpdateHazardousMaterialID only forwards the path to the
 * manager's own update routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.Model;
using Serilog;
namespace Draravo.LiMA_NG.DataAccess
{
	public class HazardousMaterialDescDA : DataAccessBase
	{
		public HazardousMaterialDescDA()
		{

		}

		public bool UpsertHazardousMaterialDescData(string dbPath, List<HazardousGoodTextModel> hazardousMaterialDescModel)
		{
			// Returns before building SQL, because an empty list would leave a VALUES clause with
			// no rows.
			if (hazardousMaterialDescModel.Count == 0)
				return true;
			var sql = GenerateHazardousMaterialDescUpsertScript(hazardousMaterialDescModel);
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.ExecuteSQL(sql);
			return true;
		}

		public bool DeleteHazardousMaterialDescData(string dbPath, List<HazardousGoodTextModel> hazardousMaterialDescModel)
		{
			var sql = GenerateMaterialDescDeleteScript(hazardousMaterialDescModel);
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.ExecuteSQL(sql);
			return true;
		}

		public void UpdateHazardousMaterialID(string dbPath)
		{
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.UpdateHazardousMaterialID();
		}

		/// <summary>
		/// Generates the HazardousGood description upsert script.
		/// </summary>
		/// <returns>The HazardousGood desc upsert script.</returns>
		/// <param name="hazardousMaterialDescModel">Hazardous material desc model.</param>
		string GenerateHazardousMaterialDescUpsertScript(List<HazardousGoodTextModel> hazardousMaterialDescModel)
		{
			StringBuilder sql = new StringBuilder();

			// The comparison with totalCount keeps a comma off the last tuple. With one record the
			// output is a single tuple followed directly by the semicolon.
			int count = 0, totalCount = hazardousMaterialDescModel.Count;

			sql.Append("INSERT OR REPLACE INTO HazardousGoodText (id, hazardous_good_id, hazardous_material_number, language_code, nos_description1, nos_description2, placard_description)");
			sql.Append("VALUES");

			foreach (var NOS in hazardousMaterialDescModel)
			{
				// Upsert values use double quotes, matching EscapeSql below. The two ids are
				// written through ToString without escaping.
				sql.Append("(\"" + NOS.HazardousGoodTextID.ToString() + "\",");
				sql.Append("\"" + NOS.HazardousGoodID.ToString() + "\",");
				sql.Append("\"" + EscapeSql(NOS.HazardousMaterialNumber) + "\",");
				sql.Append("\"" + EscapeSql(NOS.Language_Code) + "\",");
				sql.Append("\"" + EscapeSql(NOS.NOSDescription1) + "\",");
				sql.Append("\"" + EscapeSql(NOS.NOSDescription2) + "\",");
				sql.Append("\"" + EscapeSql(NOS.PlacardDescription) + "\")");
				count++;
				if (count != totalCount)
				{
					sql.Append(", ");
				}

			}
			sql.Append(";");

			return sql.ToString();
		}

		string GenerateMaterialDescDeleteScript(List<HazardousGoodTextModel> hazardousMaterialDescModel)
		{
			StringBuilder sql = new StringBuilder();

			foreach (var NOS in hazardousMaterialDescModel)
			{
				// Unlike the double-quoted upsert values, the delete puts the id inside single
				// quotes. Each record produces a separate statement on its own line.
				sql.Append("DELETE FROM HazardousGoodText WHERE id = '" + NOS.HazardousGoodTextID.ToString() + "';");
				sql.AppendLine("");
			}
			return sql.ToString();
		}

		static string EscapeSql(object value)
		{
			// Doubles embedded double quotes; for example, 5"x becomes 5""x. Null passes through
			// and ends up as an empty string between the quotes.
			return value == null ? null : value.ToString().Replace("\"", "\"\"");
		}
	}
}
