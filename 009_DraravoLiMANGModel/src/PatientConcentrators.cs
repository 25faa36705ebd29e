/*
 * Maps the PatientConcentrators table, linking a serial number and a meter reading, both held as
 * text, to a customer id.
 */
using System;
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("PatientConcentrators")]
    public class PatientConcentrators
    {
        [PrimaryKey, Column("id")] 

        public int id { get; set; }

        [Column("customer_id")]
	    public int customer_id { get; set; }

        [Column("serial_number")]
	    public String serial_number { get; set; }

        [Column("meter_reading")]
        public String meter_reading { get; set; }
    }
}
