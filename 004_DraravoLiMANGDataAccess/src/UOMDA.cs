/*
 * Writes unit-of-measure records to the UOM table. It builds the SQL here and has it run by a
 * DataAccessManager created from the database path on each call. An upsert batches all records
 * into one INSERT OR REPLACE, and a delete issues one statement per record id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.Model;
using Serilog;
namespace Draravo.LiMA_NG.DataAccess
{
	public class UOMDA : DataAccessBase
	{
		public UOMDA()
		{

		}

		public bool UpsertUOMData(string dbPath, List<UOMModel> uomModel)
		{
			// An empty list returns true without touching the database, since no valid INSERT
			// could be built.
			if (uomModel.Count == 0)
			{
				return true;
			}
			var sql = GenerateUOMUpsertScript(uomModel);
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.ExecuteSQL(sql);
			return true;
		}

		public bool DeleteUOMData(string dbPath, List<UOMModel> uomModel)
		{
			var sql = GenerateUOMDeleteScript(uomModel);
			DataAccessManager dataAccessManager = new DataAccessManager(dbPath);
			dataAccessManager.ExecuteSQL(sql);
			return true;
		}

		string GenerateUOMUpsertScript(List<UOMModel> uomModel)
		{
			StringBuilder sql = new StringBuilder();
 
			// Rows are separated by ", " except after the last, so the statement closes cleanly
			// with a semicolon.
			int count = 0, totalCount = uomModel.Count;

			sql.Append("INSERT OR REPLACE INTO UOM (id, uom, uom_comm, language_code)");
			sql.Append("VALUES");

			foreach (var uom in uomModel)
			{
				sql.Append("('" + uom.UOMId.ToString() + "',");
				sql.Append("'" + EscapeSql(uom.UOM) + "',");
				sql.Append("'" + EscapeSql(uom.UOMComm) + "',");
				sql.Append("'" + EscapeSql(uom.Language_Code) + "')");
				count++;
				if (count != totalCount)
				{
					sql.Append(", ");
				}
			}
			sql.Append(";");

			return sql.ToString();
		}

		string GenerateUOMDeleteScript(List<UOMModel> uomModel)
		{
			StringBuilder sql = new StringBuilder();

			foreach (var uom in uomModel)
			{
				sql.Append("DELETE FROM UOM WHERE id = '" + uom.UOMId.ToString() + "';");

				sql.AppendLine("");
			}
			return sql.ToString();
		}

		static string EscapeSql(object value)
		{
			// Doubles single quotes to suit the single-quoted values; for example, it's becomes
			// it''s. Null stays null.
			return value == null ? null : value.ToString().Replace("'", "''");
		}
	}
}
