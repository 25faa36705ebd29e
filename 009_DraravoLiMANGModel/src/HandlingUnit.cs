/*
 * SQLite.Net row class for the HandlingUnit table. Each property is mapped through Column to a
 * snake_case column of the same name; weights are stored as float and identifiers as strings.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{

	[Table("HandlingUnit")]
	public class HandlingUnit
	{
		/// <summary>
		/// PrimaryKey without AutoIncrement, so the caller supplies id and inserting an id that
		/// already exists breaks the key constraint.
		/// </summary>
		[PrimaryKey, Column("id")]
		public int id { get; set; }

		/// <summary>
		/// Plain integer column. No relation is declared here, so any join on trip_id is written by
		/// the querying code.
		/// </summary>
		[Column("trip_id")]
		public int trip_id { get; set; }

		[Column("internal_hu_number")]
		public string internal_hu_number { get; set; }

		[Column("external_hu_identification")]
		public string external_hu_identification { get; set; }

		[Column("total_weight")]
		public float total_weight { get; set; }

		[Column("loading_weight")]
		public float loading_weight { get; set; }

		[Column("weight_unit")]
		public string weight_unit { get; set; }

		[Column("packaging_materials")]
		public string packaging_materials { get; set; }

		[Column("base_uom")]
		public string base_uom { get; set; }

		[Column("packaging_material_type")]
		public string packaging_material_type { get; set; }

		[Column("application_output_conditions")]
		public string application_output_conditions { get; set; }

		[Column("plant")]
		public string plant { get; set; }

		[Column("sales_org")]
		public string sales_org { get; set; }

		[Column("key_handling_unit")]
		public string key_handling_unit { get; set; }
	}
}
