/*
 * Maps rows of the ConfigurableFormResponse table through the SQLite.Net attributes. Each row
 * holds one question, its answer, print label and value, and language code for the form given by
 * configurable_form_id.
 */
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("ConfigurableFormResponse")]
    public class ConfigurableFormResponse
    {
        [PrimaryKey]
        [Column("id")]
        public int id { get; set; }
        [Column("configurable_form_id")]
        public int configurable_form_id { get; set; }
        [Column("question")]
        public string question { get; set; }
        [Column("answer")]
        public string answer { get; set; }
        [Column("print_label")]
        public string print_label { get; set; }
        [Column("print_value")]
        public string print_value { get; set; }
        [Column("language_code")]
        public string language_code { get; set; }

        /// <summary>
        /// The three Ignore-marked properties live only in memory and are never stored in or read
        /// from the table.
        /// </summary>
        [Ignore]
        public ConfigurableForm cnfFormModel { get; set; }
        [Ignore]
        public int typeID { get; set; }
        [Ignore]
        public string comment { get; set; }
    }
}
