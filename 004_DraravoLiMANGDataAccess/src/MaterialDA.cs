/*
 * Writes material rows to the database at the given path by rendering a list of Material objects
 * as SQL text and running it through a DataAccessManager opened on that path. Upserts become one
 * INSERT OR REPLACE statement carrying a tuple per material, and deletes become a sequence of
 * DELETE statements matched on id. Nothing is cached between calls, and each public method builds
 * its own manager, so calls are independent of each other.
 */
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draravo.LiMA_NG.DataAccess
{
    public class MaterialDA : DataAccessBase
    {
        public MaterialDA()
        {
        }

        /// <summary>
        /// To update material data in DB
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="materialModel"></param>
        /// <returns></returns>
        public bool UpsertMaterialData(string dbPath, List<Material> materialModel)
        {

            // With no materials the method returns true at once; without this check the generator
            // would produce a statement that ends at "VALUES;" with no tuples.
            if (materialModel.Count == 0)
            {
                return true;
            }

            string sqlMaterialUpsertQuery = GenerateMaterialUpsertScript(materialModel);

            DataAccessManager dataAccess = new DataAccessManager(dbPath);

            // If ExecuteSQL throws, the exception leaves this method uncaught; otherwise true is
            // returned, so the result never reports a failure by itself.
            dataAccess.ExecuteSQL(sqlMaterialUpsertQuery);

            return true;
        }

        /// <summary>
        /// To delete data in db
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="materialModel"></param>
        /// <returns></returns>
        public bool DeleteMaterialData(string dbPath, List<Material> materialModel)
        {
            // There is no guard for an empty list here, so an empty list yields an empty string
            // that still reaches ExecuteSQL.
            string sqlMaterialDeleteQuery = GenerateMaterialDeleteScript(materialModel);
            DataAccessManager dataAccess = new DataAccessManager(dbPath);

            dataAccess.ExecuteSQL(sqlMaterialDeleteQuery);

            return true;
        }

        /// <summary>
        /// Generates Material Upsert Script
        /// </summary>
        /// <param name="materialModel"></param>
        /// <returns></returns>
        string GenerateMaterialUpsertScript(List<Material> materialModel)
        {
            var count = materialModel.Count;
            int i = 0;
            StringBuilder sb = new StringBuilder();
            // The tuples built below are positional, so their order must follow this column list
            // exactly. For example, full_weight is the 16th column and must be the 16th value in
            // each tuple.
            sb.Append("INSERT OR REPLACE INTO Material (id, sales_uom, volume_uom, material_type, material_number, un_number, un_transport_units, batch_management, is_vendor_batch_number, f_e_id, rece_no, icc_container, gtin, is_hardgood_serial_number, is_variable_volume, full_weight, empty_weight, cylinder_volume, typical_volume, tdg_quantity, hazardous_material_number, is_unknown_material, purge_flag, time_stamp ) ");
            sb.Append("VALUES");

            foreach (var item in materialModel)
            {
                // Strings are escaped with EscapeSql, while id, the flags and the numeric fields
                // are rendered with ToString. All of them end up as single-quoted literals.
                sb.Append("('" + item.id.ToString() + "',");
                sb.Append("'" + EscapeSql(item.sales_uom) + "',");
                sb.Append("'" + EscapeSql(item.volume_uom) + "',");
                sb.Append("'" + EscapeSql(item.material_type) + "',");
                sb.Append("'" + EscapeSql(item.material_number) + "',");
                sb.Append("'" + EscapeSql(item.un_number) + "',");
                sb.Append("'" + EscapeSql(item.un_transport_units) + "',");
                sb.Append("'" + item.batch_management.ToString() + "',");
                sb.Append("'" + item.is_vendor_batch_number.ToString() + "',");
                sb.Append("'" + EscapeSql(item.f_e_id) + "',");
                sb.Append("'" + EscapeSql(item.rece_no) + "',");
                sb.Append("'" + item.icc_container.ToString() + "',");
                sb.Append("'" + EscapeSql(item.gtin) + "',");
                sb.Append("'" + item.is_hardgood_serial_number.ToString() + "',");
                sb.Append("'" + item.is_variable_volume.ToString() + "',");
                // Weights, volumes and quantity are written as their ToString text inside quotes,
                // not as bare numbers.
                sb.Append("'" + item.full_weight.ToString() + "',");
                sb.Append("'" + item.empty_weight.ToString() + "',");
                sb.Append("'" + item.cylinder_volume.ToString() + "',");
                sb.Append("'" + item.typical_volume.ToString() + "',");
                sb.Append("'" + item.tdg_quantity.ToString() + "',");
                sb.Append("'" + EscapeSql(item.hazardous_material_number) + "',");
                sb.Append("'" + item.is_unknown_material.ToString() + "',");
                sb.Append("'" + item.purge_flag.ToString() + "',");
                sb.Append("'" + EscapeSql(item.time_stamp) + "')");

                // The counter compares against the list size so that only the last tuple goes
                // without ", ". For a single material, i becomes 1, which equals count, so the
                // text is "VALUES(...);".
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
        /// Generated Material delete script
        /// </summary>
        /// <param name="materialModel"></param>
        /// <returns></returns>
        string GenerateMaterialDeleteScript(List<Material> materialModel)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var item in materialModel)
            {
                // One DELETE per material, each closed by a semicolon and followed by a newline
                // from AppendLine(""), so the manager receives a multi-statement script.
                sb.Append("DELETE FROM Material WHERE id = '" + item.id.ToString() + "';");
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
            // A null value becomes an empty string through Convert.ToString, and each single quote
            // is doubled so that the value stays within its surrounding single quotes.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
