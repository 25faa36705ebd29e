/*
 * Turns lists of DangerousGoodTextModel records into SQL text and runs it through a
 * DataAccessManager opened on the given database path. An upsert becomes one multi-row INSERT OR
 * REPLACE statement. A delete becomes one DELETE per record, keyed on the description id. Each
 * public call creates its own manager, so the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.Model;
using Serilog;
namespace Draravo.LiMA_NG.DataAccess
{
	public class DangerousGoodsDescDA : DataAccessBase
	{
		public DangerousGoodsDescDA()
		{

		}

		public bool UpsertDangerousGoodsDescData(string dbPath, List<DangerousGoodTextModel> dangerousGoodsDescModel)
		{
			// An empty list returns here, because the script would otherwise end as "VALUES;" with
			// no row tuple.
			if (dangerousGoodsDescModel.Count == 0)
			{
				return true;
			}
			var sql = GenerateDangerousGoodsDescUpsertScript(dangerousGoodsDescModel);
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.ExecuteSQL(sql);
			return true;
		}

		public bool DeleteDangerousGoodsDescData(string dbPath, List<DangerousGoodTextModel> dangerousGoodsDescModel)
		{
			var sql = GenerateDangerousGoodsDescDeleteScript(dangerousGoodsDescModel);
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.ExecuteSQL(sql);
			return true;
		}

		public void UpdateDangerousGoodsID(string dbPath)
		{
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.UpdateDangerousGoodsID();
		}

		string GenerateDangerousGoodsDescUpsertScript(List<DangerousGoodTextModel> dangerousGoodsDescModel)
		{
			StringBuilder sql = new StringBuilder();

			// A comma follows every row except the last. For three records the result is (…), (…),
			// (…); with no comma before the semicolon.
			int count = 0, totalCount = dangerousGoodsDescModel.Count;

			sql.Append("INSERT OR REPLACE INTO DangerousGoodText (id, dangerous_good_id, un_number, language_code, un_proper_shipping_name, safety_phrase)");
			sql.Append("VALUES");

			foreach (var DGDesc in dangerousGoodsDescModel)
			{
				// Values sit inside double quotes, so EscapeSql doubles any embedded double quote.
				// The two id fields are written without escaping.
				sql.Append("(\"" + DGDesc.DangerousGoodsDescId.ToString() + "\",");
				sql.Append("\"" + DGDesc.DangerousGoodsId.ToString() + "\",");
			    sql.Append("\"" + EscapeSql(DGDesc.UNNUmber) + "\",");
				sql.Append("\"" + EscapeSql(DGDesc.Language_Code) + "\",");
				sql.Append("\"" + EscapeSql(DGDesc.UNProperShippingName) + "\",");
				sql.Append("\"" + EscapeSql(DGDesc.SafetyPhrase) + "\")");
				count++;
				if (count != totalCount)
				{
					sql.Append(", ");
				}
				
			}
			sql.Append(";");

			return sql.ToString();
		}

		string GenerateDangerousGoodsDescDeleteScript(List<DangerousGoodTextModel> dangerousGoodsDescModel)
		{
			StringBuilder sql = new StringBuilder();

			foreach (var DGDesc in dangerousGoodsDescModel)
			{
				sql.Append("DELETE FROM DangerousGoodText WHERE id = '" + DGDesc.DangerousGoodsDescId.ToString() + "';");
				sql.AppendLine("");
			}
			return sql.ToString();
		}

		static string EscapeSql(object value)
		{
			// For example, a"b becomes a""b. A null value stays null, and concatenation writes it
			// as an empty string between the quotes.
			return value == null ? null : value.ToString().Replace("\"", "\"\"");
		}
	}
}
