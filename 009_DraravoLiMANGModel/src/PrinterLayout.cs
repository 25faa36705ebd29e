/*
 * Maps one row of the PrinterLayout table through sqlite-net, keyed by a caller-supplied id. The
 * layout definition and field text are held as strings, and is_selected is an int flag, so the
 * selection state is stored rather than worked out here.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("PrinterLayout")]
    public class PrinterLayout
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }
        [Column("layout_type")]
        public string layout_type { get; set; }
        [Column("layout_id")]
        public int layout_id { get; set; }
        [Column("layout_name")]
        public string layout_name { get; set; }
        [Column("layout_def")]
        public string layout_def { get; set; }
        [Column("layout_fld")]
        public string layout_fld { get; set; }
        [Column("language_code")]
        public string language_code { get; set; }
        [Column("time_stamp")]
        public string time_stamp { get; set; }
        [Column("is_selected")]
        public int is_selected { get; set; }
    }
}
