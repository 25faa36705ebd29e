/*
 * Maps rows of the SQLite Cylinder table through sqlite-net, keyed by id. Each row holds a
 * cylinder's serial number, gas code type, package type, several integer flags and two
 * code-plus-description pairs.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("Cylinder")]
    public class Cylinder
    {
        [PrimaryKey]
		[Column("id")]
		public int id { get; set; }

		[Column("gas_code_type")]
		public string gas_code_type { get; set; }

		[Column("package_type")]
		public int package_type { get; set; }

		[Column("maint_date_flag")]
		public int maint_date_flag { get; set; }

		[Column("cylinder_return_flag")]
		public int cylinder_return_flag { get; set; }

		[Column("service_flag")]
		public int service_flag { get; set; }

		[Column("serial_number")]
		public string serial_number { get; set; }

		/// <summary>
		/// The inde and cene codes are ints, each stored next to a text description that nothing
		/// here keeps consistent with the code.
		/// </summary>
		[Column("inde_code")]
		public int inde_code { get; set; }

		[Column("inde_code_description")]
		public string inde_code_description { get; set; }

		[Column("central_block")]
		public int central_block { get; set; }

		[Column("cene_code")]
		public int cene_code { get; set; }

		[Column("cene_code_description")]
		public string cene_code_description { get; set; }

		[Column("problem_flag")]
		public int problem_flag { get; set; }
		[Column("is_duplicate")]
		public int is_duplicate { get; set; }

		/// <summary>
		/// OprFlag carries Ignore, so it exists only in memory and is never stored in or read from
		/// the table.
		/// </summary>
		[Ignore]
		public string OprFlag { get; set; }

    }
    
}
