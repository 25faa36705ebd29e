/*
 * Holds patient records in two forms. PatientData maps the PatientData table, with every clinical
 * and service value stored as text and linked to a customer id. PatientDetails repeats the same
 * properties without table or column attributes and adds a list of ContactPerson entries, a
 * customer name and a postcode. No code here copies values between the two types, so nothing keeps
 * their properties in step.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Draravo.LiMA_NG.Model
{
    [Table("PatientData")]
    public class PatientData
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("customer_id")]
        public int customer_id { get; set; }

        /// <summary>
        /// Kept as text, so no date parsing or validation happens at this layer.
        /// </summary>
        [Column("date_of_birth")]
        public String date_of_birth { get; set; }

        [Column("domiciliary_flow_rate")]
        public String domiciliary_flow_rate { get; set; }

        [Column("domiciliary_hours_per_day")]
        public String domiciliary_hours_per_day { get; set; }

        [Column("domiciliary_flow_from")]
        public String domiciliary_flow_from { get; set; }

        [Column("domiciliary_flow_to")]
        public String domiciliary_flow_to { get; set; }

        [Column("mask_type")]
        public String mask_type { get; set; }

        /// <summary>
        /// A flag held as a string; its accepted values are not defined here.
        /// </summary>
        [Column("humidifier_flag")]
        public String humidifier_flag { get; set; }

        [Column("ambulatory_flow_rate")]
        public String ambulatory_flow_rate { get; set; }

        [Column("ambulatory_hours_per_day")]
        public String ambulatory_hours_per_day { get; set; }

        [Column("ambulatory_flow_from")]
        public String ambulatory_flow_from { get; set; }

        [Column("ambulatory_flow_to")]
        public String ambulatory_flow_to { get; set; }

        [Column("cannula_required")]
        public String cannula_required { get; set; }

        [Column("suitable_for_conserving_device")]
        public String suitable_for_conserving_device { get; set; }

        [Column("special_needs")]
        public String special_needs { get; set; }

        [Column("ambulatory_rate_to")]
        public String ambulatory_rate_to { get; set; }

        [Column("patient_status")]
        public String patient_status { get; set; }

        [Column("electricity_company")]
        public String electricity_company { get; set; }
    }

    /// <summary>
    /// Has no mapping attributes, so this code does not tie it to a table. Its first nineteen
    /// property names match the column properties of PatientData one for one.
    /// </summary>
    public class PatientDetails
    {
        public int id { get; set; }
        public int customer_id { get; set; }
        public String date_of_birth { get; set; }
        public String domiciliary_flow_rate { get; set; }
        public String domiciliary_hours_per_day { get; set; }
        public String domiciliary_flow_from { get; set; }
        public String domiciliary_flow_to { get; set; }
        public String mask_type { get; set; }
        public String humidifier_flag { get; set; }
        public String ambulatory_flow_rate { get; set; }
        public String ambulatory_hours_per_day { get; set; }
        public String ambulatory_flow_from { get; set; }
        public String ambulatory_flow_to { get; set; }
        public String cannula_required { get; set; }
        public String suitable_for_conserving_device { get; set; }
        public String special_needs { get; set; }
        public String ambulatory_rate_to { get; set; }
        public String patient_status { get; set; }
        public String electricity_company { get; set; }


    	/// <summary>
    	/// Null until set, because nothing here creates the list.
    	/// </summary>
    	public List<ContactPerson> contactPeople { get; set; }




        public String custname { get; set; }
        public String postcode { get; set; }

    }


}
