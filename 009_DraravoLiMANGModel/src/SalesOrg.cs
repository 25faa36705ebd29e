/*
 * Maps the SalesOrg table using attributes from the SQLite namespace rather than from
 * SQLite.Net.Attributes.
 */
namespace Draravo.LiMA_NG.Model
{
    [SQLite.Table("SalesOrg")]
    public class SalesOrg
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }

        [SQLite.Column("name")]
        public string name { get; set; }

        [SQLite.Column("purge_flag")]
        public int purge_flag { get; set; }
    }
}
