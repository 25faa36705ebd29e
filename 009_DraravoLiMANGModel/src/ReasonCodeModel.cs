/*
 * Holds a reason code with its type id, type, description and language in one flat object; only
 * reasonCode and description carry Column names, and no Table attribute is given.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    public class ReasonCodeModel
    {
        public ReasonCodeModel() { }

        public string OprFlag { get; set; }

        public int ID { get; set; }

        public int reasonCodeTypeId { get; set; }

        public string reasonCodetype { get; set; }

        [Column("reasonCode")]
        public string reasonCode { get; set; }

        [Column("description")]
        public string description { get; set; }

        public string language { get; set; }

        public int usage { get; set; }
    }
}
