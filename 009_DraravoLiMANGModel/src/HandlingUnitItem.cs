/*
 * SQLite.Net row class for the HandlingUnitItem table, mapping each property to a snake_case
 * column.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
	[Table("HandlingUnitItem")]
	public class HandlingUnitItem
	{
		[PrimaryKey, Column("id")]
		public int id { get; set; }

		/// <summary>
		/// Plain integer column with no declared constraint. Matching rows to a HandlingUnit id is
		/// up to the querying code.
		/// </summary>
		[Column("handling_unit_id")]
		public int handling_unit_id { get; set; }

		[Column("material_number")]
		public string material_number { get; set; }

		[Column("handling_unit_item")]
		public int handling_unit_item { get; set; }

		[Column("delivery_number")]
		public string delivery_number { get; set; }

		[Column("delivery_item")]
		public int delivery_item { get; set; }

		[Column("quantity")]
		public float quantity { get; set; }

		[Column("quantity_uom")]
		public string quantity_uom { get; set; }

		[Column("plant")]
		public string plant { get; set; }

		/// <summary>
		/// Stored as int here, while HandlingUnitMapping keeps a column of the same name as float.
		/// </summary>
		[Column("type_hu_item_content")]
		public int type_hu_item_content { get; set; }

		[Column("batch_expiry_date")]
		public string batch_expiry_date { get; set; }

		[Column("batch_number")]
		public string batch_number { get; set; }
	}
}
