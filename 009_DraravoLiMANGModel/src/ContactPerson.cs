/*
 * Maps rows of the SQLite ContactPerson table through sqlite-net. Each row gives one contact of
 * the customer named by customer_id: contact number, first name, surname, telephone, function and
 * department.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("ContactPerson")]
    public class ContactPerson
    {
        [Column("id")]
        public int id { get; set; }
        [Column("customer_id")]
        public int customer_id { get; set; }
        [Column("contact_person_number")]
        public string contact_person_number { get; set; }       
        [Column("first_name")]
        public string first_name { get; set; }
        [Column("surname")]
        public string surname { get; set; }
        [Column("telephone")]
        public string telephone { get; set; }
        [Column("function")]
        public string function { get; set; }
        [Column("department")]
        public string department { get; set; }
    }
}
