/*
 * Maps rows of the SQLite ConfigurableForm table through sqlite-net, keyed by id. Each row links a
 * form type, customer, delivery and material number with a comment, time stamp, previous response
 * and a binary resource.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("ConfigurableForm")]
    public class ConfigurableForm
    {
        [PrimaryKey]
        [Column("id")]
        public int id { get; set; }
        [Column("configurable_form_type_id")]
        public int configurable_form_type_id { get; set; }
        [Column("customer_id")]
        public int customer_id { get; set; }
        [Column("comment")]
        public string comment { get; set; }
        [Column("time_stamp")]
        public string time_stamp { get; set; }
        [Column("previous_response")]
        public string previous_response { get; set; }
        [Column("delivery_id")]
        public int delivery_id { get; set; }
        [Column("material_number")]
        public string material_number { get; set; }
        /// <summary>
        /// byte[] maps to a blob column, so the resource is stored as raw bytes.
        /// </summary>
        [Column("resource_object")]
        public byte[] resource_object { get; set; }
    }
}
