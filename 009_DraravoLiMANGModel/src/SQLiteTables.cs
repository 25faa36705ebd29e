/*
 * Declares two sqlite-net table mappings. Customer holds address, contact and weekly
 * delivery-window data, and CustomerHoldingItem holds per-customer material quantities. Each
 * property binds by Column to a snake_case column. Each id is a primary key without
 * auto-increment, so ids must come from the caller or the source data. CustomerHoldingItem refers
 * to a customer and a material only through plain int columns, and no foreign key is declared, so
 * sqlite-net does not check that the referenced rows exist.
 */
using SQLite;

namespace Draravo.LiMA_NG.Model
{

    #region Customer  ################################

    /// <summary>
    /// One row per customer, keyed by id. Saving the same id again with InsertOrReplace overwrites
    /// the earlier row, while a plain Insert fails on the primary-key constraint.
    /// </summary>
    [Table("Customer")]
    public class Customer
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }
        /// <summary>
        /// sales_org_id is int?, so a missing sales organisation is stored as NULL rather than 0,
        /// unlike the other int columns here.
        /// </summary>
        [Column("sales_org_id")]
        public int? sales_org_id { get; set; }
        [Column("department")]
        public string department { get; set; }
        [Column("department_description")]
        public string department_description { get; set; }
        [Column("loc_cust_code")]
        public string loc_cust_code { get; set; }
        [Column("number")]
        public string number { get; set; }
        [Column("additional_customer_reference")]
        public string additional_customer_reference { get; set; }
        [Column("partner_function")]
        public string partner_function { get; set; }
        [Column("name1")]
        public string name1 { get; set; }
        [Column("name2")]
        public string name2 { get; set; }
        [Column("street1")]
        public string street1 { get; set; }
        [Column("street2")]
        public string street2 { get; set; }
        [Column("street3")]
        public string street3 { get; set; }
        [Column("street4")]
        public string street4 { get; set; }
        [Column("house_number")]
        public string house_number { get; set; }
        [Column("postal_code")]
        public string postal_code { get; set; }
        [Column("city")]
        public string city { get; set; }
        [Column("district")]
        public string district { get; set; }
        [Column("country")]
        public string country { get; set; }
        [Column("region")]
        public string region { get; set; }
        [Column("phone_number")]
        public string phone_number { get; set; }
        [Column("phone_number_extension")]
        public string phone_number_extension { get; set; }
        /// <summary>
        /// delivery_date is kept as text; no date format is parsed or checked here.
        /// </summary>
        [Column("delivery_date")]
        public string delivery_date { get; set; }
        [Column("uploading_point")]
        public string uploading_point { get; set; }
        /// <summary>
        /// The 28 columns from here on form a weekly grid: for each day from Monday to Sunday there
        /// is a morning and a noon window, each with a from and a till value. For example,
        /// monday_morning_from and monday_morning_till bound the first Monday window. All of them
        /// are strings, so nothing here checks that from comes before till or that a time is well
        /// formed.
        /// </summary>
        [Column("monday_morning_from")]
        public string monday_morning_from { get; set; }
        [Column("monday_morning_till")]
        public string monday_morning_till { get; set; }
        [Column("monday_noon_from")]
        public string monday_noon_from { get; set; }
        [Column("monday_noon_till")]
        public string monday_noon_till { get; set; }
        [Column("tuesday_morning_from")]
        public string tuesday_morning_from { get; set; }
        [Column("tuesday_morning_till")]
        public string tuesday_morning_till { get; set; }
        [Column("tuesday_noon_from")]
        public string tuesday_noon_from { get; set; }
        [Column("tuesday_noon_till")]
        public string tuesday_noon_till { get; set; }
        [Column("wednesday_morning_from")]
        public string wednesday_morning_from { get; set; }
        [Column("wednesday_morning_till")]
        public string wednesday_morning_till { get; set; }
        [Column("wednesday_noon_from")]
        public string wednesday_noon_from { get; set; }
        [Column("wednesday_noon_till")]
        public string wednesday_noon_till { get; set; }
        [Column("thursday_morning_from")]
        public string thursday_morning_from { get; set; }
        [Column("thursday_morning_till")]
        public string thursday_morning_till { get; set; }
        [Column("thursday_noon_from")]
        public string thursday_noon_from { get; set; }
        [Column("thursday_noon_till")]
        public string thursday_noon_till { get; set; }
        [Column("friday_morning_from")]
        public string friday_morning_from { get; set; }
        [Column("friday_morning_till")]
        public string friday_morning_till { get; set; }
        [Column("friday_noon_from")]
        public string friday_noon_from { get; set; }
        [Column("friday_noon_till")]
        public string friday_noon_till { get; set; }
        [Column("saturday_morning_from")]
        public string saturday_morning_from { get; set; }
        [Column("saturday_morning_till")]
        public string saturday_morning_till { get; set; }
        [Column("saturday_noon_from")]
        public string saturday_noon_from { get; set; }
        [Column("saturday_noon_till")]
        public string saturday_noon_till { get; set; }
        [Column("sunday_morning_from")]
        public string sunday_morning_from { get; set; }
        [Column("sunday_morning_till")]
        public string sunday_morning_till { get; set; }
        [Column("sunday_noon_from")]
        public string sunday_noon_from { get; set; }
        [Column("sunday_noon_till")]
        public string sunday_noon_till { get; set; }
    }

    #endregion


    #region CustomerHoldingItem #######################

    /// <summary>
    /// Links a customer_id to a material_id with an expected_quantity. The pair is not declared
    /// unique, so the table can hold several rows for the same customer and material.
    /// </summary>
    [Table("CustomerHoldingItem")]
    public class CustomerHoldingItem
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }
        [Column("customer_id")]
        public int customer_id { get; set; }
        [Column("material_id")]
        public int material_id { get; set; }
        /// <summary>
        /// Stored as an int; nothing here limits it to 0 or 1.
        /// </summary>
        [Column("is_icc")]
        public int is_icc { get; set; }
        [Column("expected_quantity")]
        public float expected_quantity { get; set; }
        [Column("barcode")]
        public string barcode { get; set; }
        /// <summary>
        /// created and record_state are free-form strings, with no timestamp format or fixed set of
        /// states enforced.
        /// </summary>
        [Column("created")]
        public string created { get; set; }
        [Column("record_state")]
        public string record_state { get; set; }
        [Column("material_number")]
        public string material_number { get; set; }
    }

    #endregion     


}
