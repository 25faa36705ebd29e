/*
 * Maps the Product table, keyed by a nullable pk_id stored in the id column. Properties in the
 * NON-DB region are marked Ignore, so values such as the descriptions dictionary and IsUnknown
 * exist only in memory and are not read back from the table.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;

namespace Draravo.LiMA_NG.Model
{
    [Table("Product")]
    public class Product
    {
        [PrimaryKey, Column("id")]
        public Int32? pk_id { get; set; }

        /// <summary>
        /// Read-only and not stored. It returns the value of pk_id, or -1 when pk_id is null, so a
        /// key of 42 reads as 42 and a missing key reads as -1 instead of throwing.
        /// </summary>
        [Ignore]
        public Int32 id {
            get
            {
                if (pk_id == null) return -1;
                return pk_id.Value;
            }
        }
        [Column("product_code")]
        public String product_code { get; set; }

        [Column("gascode_type")]
        public String gascode_type { get; set; }

        [Column("alternate_product_code")]
        public String alternate_product_code { get; set; }

        [Column("quick_code")]
        public String quick_code { get; set; }

        [Column("customer_owned")] 
        public Int32 customer_owned { get; set; }

        [Column("indo_follow_up")]
        public Int32 indo_follow_up { get; set; }

        [Column("gas_code_description")]
        public String gas_code_description { get; set; }

        /// <summary>
        /// An integer flag whose values are not defined here.
        /// </summary>
        [Column("tare_weight_flag")]
        public Int32 tare_weight_flag { get; set; }

        [Column("net_weight")]
        public Single net_weight { get; set; }

        [Column("gross_weight")]
        public Single gross_weight { get; set; }

        [Column("content")]
        public String content { get; set; }

        [Column("unit")]
        public String unit { get; set; }

        [Column("un_number")]
        public String un_number { get; set; }

        [Column("un_description")]
        public String un_description { get; set; }

        [Column("adr_label")]
        public String adr_label { get; set; }

        [Column("adr_quantity")]
        public Single adr_quantity { get; set; }

        [Column("nos_desc")]
        public String nos_desc { get; set; }

        [Column("trem_cards")]
        public String trem_cards { get; set; }

        #region NON-DB Producs properties

        [Ignore]
        public String OprFlag { get; set; }

        [Ignore]
        public String product_name { get; set; }

        [Ignore]
        public String language_code { get; set; }

        /// <summary>
        /// Null until assigned, because nothing here creates the dictionary.
        /// </summary>
        [Ignore]
        public Dictionary<String, String> descriptions { get; set; }

        [Ignore]
        public Boolean IsUnknown { get; set; }

        #endregion
    }

}
