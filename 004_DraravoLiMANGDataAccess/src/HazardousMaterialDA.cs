/*
 * Writes HazardousGood records to the local database by building SQL text and passing it to a
 * DataAccessManager created for the given path. An upsert merges all records into one multi-row
 * INSERT OR REPLACE, so a row whose id already exists is overwritten. A delete becomes one DELETE
 * statement per record, matched on id and separated by line breaks. Values here sit in single
 * quotes, so this class's EscapeSql doubles single quotes rather than double quotes.
 */
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using System.Text;

namespace Draravo.LiMA_NG.DataAccess
{
	public class HazardousMaterialDA : DataAccessBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Draravo.LiMA_NG.DataAccess.HazardousMaterialDA"/> class.
		/// </summary>
		public HazardousMaterialDA()
		{

		}

		/// <summary>
		/// Updates the hazardous material.
		/// </summary>
		/// <returns><c>true</c>, if hazardous material was updated, <c>false</c> otherwise.</returns>
		/// <param name="dbPath">Db path.</param>
		/// <param name="hazardousMaterialModel">Hazardous material model.</param>
		public bool UpsertHazardousMaterialData(string dbPath, List<HazardousGood> hazardousMaterialModel)
		{
			// An empty list returns early, because the generated statement would end as "VALUES;"
			// with no row tuple.
			if (hazardousMaterialModel.Count == 0)
			{
				return true;
			}
			var sql = GenerateHazardousMaterialUpsertScript(hazardousMaterialModel);
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.ExecuteSQL (sql);
			return true;
		}

		public bool DeleteHazardousMaterialData(string dbPath, List<HazardousGood> hazardousMaterialModel)
		{
			var sql = GenerateMaterialDeleteScript(hazardousMaterialModel);
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.ExecuteSQL(sql);
			return true;
		}

		/// <summary>
		/// Generates the hazardous material upsert script.
		/// </summary>
		/// <returns>The hazardous material upsert script.</returns>
		/// <param name="hazardousMaterialModel">Hazardous material model.</param>
		string GenerateHazardousMaterialUpsertScript(List<HazardousGood> hazardousMaterialModel)
		{
			StringBuilder sql = new StringBuilder();

			// count reaching totalCount marks the last row, which gets no trailing comma. Two
			// records give ('1',…), ('2',…); as the result.
			int count = 0, totalCount = hazardousMaterialModel.Count;

			sql.Append("INSERT OR REPLACE INTO HazardousGood (id, hazardous_material_number, poison_flag, inhalation_hazard_flag, target_system)");
			sql.Append("VALUES");

			foreach (var hazardousMaterial in hazardousMaterialModel)
			{
				// id and the two flags are written unescaped. The flags appear as their ToString
				// text inside quotes.
				sql.Append("('" + hazardousMaterial.id + "',");
				sql.Append("'" + EscapeSql(hazardousMaterial.hazardous_material_number) + "',");
				sql.Append("'" + hazardousMaterial.poison_flag.ToString() + "',");
                sql.Append("'" + hazardousMaterial.inhalation_hazard_flag.ToString() + "',");
				sql.Append("'" + EscapeSql(hazardousMaterial.target_system) + "')");
				count++;
				if (count != totalCount) { 
					sql.Append(", ");
				}
			}
			sql.Append(";");

			return sql.ToString();
		}

		string GenerateMaterialDeleteScript(List<HazardousGood> hazardousMaterialModel)
		{
			StringBuilder sql = new StringBuilder();

			foreach (var hazardousMaterial in hazardousMaterialModel)
			{
				// Each record adds its own statement ending in a semicolon and a line break, so n
				// records give n statements in one script. An empty list gives an empty script.
				sql.Append("DELETE FROM HazardousGood WHERE id = '" + hazardousMaterial.id + "';");
				sql.AppendLine("");
			}
			return sql.ToString();
		}

		static string EscapeSql(object value)
		{
			// Doubles single quotes to match the single-quoted literals; for example, O'Neil
			// becomes O''Neil. Null returns null, which concatenates as an empty string.
			return value == null ? null : value.ToString().Replace("'", "''");
		}
	}
}
