using SQLite;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Transport Unit
    /// </summary>
    [Table("TransportUnit")]
    public class TransportUnit
    {
        #region Public Properties

        /// <summary>
        /// Id for transport unit (system generated)
        /// </summary>
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        /// <summary>
        /// Un category for Transport Unit
        /// </summary>
        [Column("un_category")]
        public string un_category { get; set; }

        /// <summary>
        /// Un number for Transport Unit
        /// </summary>
        [Column("un_number")]
        public string un_number { get; set; }

        /// <summary>
        /// Gets or Sets Transport combination
        /// </summary>
        [Column("transport_combination")]
        public string transport_combination { get; set; }

        /// <summary>
        /// Gets or Sets transport threshold
        /// </summary>
        [Column("transport_unit_threshold")]
        public string transport_unit_threshold { get; set; }

        /// <summary>
        /// Gets or Sets transport unit factor
        /// </summary>
        [Column("transport_unit_factor")]
        public string transport_unit_factor { get; set; }

        /// <summary>
        /// Operation flag  to mentioned from where the data in the class is coming(server or local)
        /// </summary>
        [Ignore]
        public string OprFlag { get; set; }
        #endregion Public Properties
    }
}
