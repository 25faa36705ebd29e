/*
 * Declares data shapes for delivery, material, hazard, user, configuration, barcode and memo
 * records, plus XML and view shapes, with no behaviour beyond storing values. Classes with table
 * and column attributes map row for row onto SQLite tables. The name inside each column attribute,
 * not the property name, decides the stored column. Properties marked Ignore live only in memory
 * and must be set by whatever code builds the object. The classes carrying XmlAttribute and
 * XmlElement describe two XML documents for XmlSerializer: delivery headers with their items, and
 * device system entries. The remaining plain classes hold values between layers and are not
 * mapped.
 */
using System;
using System.Collections.Generic;
using SQLite.Net.Attributes;
using System.Xml;
using System.Xml.Serialization;
namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Maps one row of the Delivery table through the SQLite.Net attributes imported above. The
    /// scalar properties mirror its columns, while the Ignore-marked members further down group
    /// related records and view flags that the mapper neither reads nor writes.
    /// </summary>
    [Table("Delivery")]
    public class Delivery
    {
        /// <summary>
        /// The key is nullable, so an object built in code holds null until a key is assigned. The
        /// column attribute keeps the database name id even though the property is id_pk.
        /// </summary>
        [PrimaryKey, Column("id")]
        public int? id_pk { get; set; }
        /// <summary>
        /// Non-null view of id_pk for callers: reading returns 0 when id_pk is null, and writing
        /// stores the value into id_pk. For example, with id_pk null, id reads 0, and after id =
        /// 42, id_pk holds 42. Ignore stops this from becoming a second id column.
        /// </summary>
        [Ignore]
        public int id { get { return id_pk.GetValueOrDefault(); } set { id_pk = value; } }
        [Column("trip_id")]
        public int trip_id { get; set; }
        [Column("customer_id")]
        public int customer_id { get; set; }
        [Column("delivery_type_id")]
        public int delivery_type_id { get; set; }
        [Column("sales_org_id")]
        public int sales_org_id { get; set; }
        [Column("sequence_number")]
        public int sequence_number { get; set; }
        [Column("delivery_number")]
        public string delivery_number { get; set; }
        [Column("delivery_type")]
        public string delivery_type { get; set; }
        [Column("delivery_status")]
        public string delivery_status { get; set; }
        [Column("sort_sequence")]
        public int? sort_sequence { get; set; }
        [Column("change_order")]
        public int? change_order { get; set; }
        /// <summary>
        /// Flag-like columns here are integers, some plain int and some int?; a fresh object reads
        /// 0 for the plain ones and null for the nullable ones, so code testing them must treat
        /// null and 0 as separate cases.
        /// </summary>
        [Column("is_canceled")]
        public int is_canceled { get; set; }
        [Column("ship_to_party")]
        public string ship_to_party { get; set; }
        [Column("shipping_point")]
        public string shipping_point { get; set; }
        [Column("supplying_plant")]
        public string supplying_plant { get; set; }
        [Column("receiving_plant")]
        public string receiving_plant { get; set; }
        [Column("sales_order_number")]
        public string sales_order_number { get; set; }
        [Column("purchase_order_number")]
        public string purchase_order_number { get; set; }
        [Column("purchase_order_person")]
        public string purchase_order_person { get; set; }
        [Column("purchase_order_number_changed")]
        public int? purchase_order_number_changed { get; set; }
        [Column("header_call_off")]
        public string header_call_off { get; set; }
        [Column("is_complaint")]
        public int? is_complaint { get; set; }
        [Column("is_manually_entered")]
        public int? is_manually_entered { get; set; }
        [Column("isReturn")]
        public int? isReturn { get; set; }
        /// <summary>
        /// Kept as text, so any parsing happens in calling code; comparing two of these as strings
        /// orders them character by character, not by calendar date.
        /// </summary>
        [Column("delivery_date")]
        public string delivery_date { get; set; }
        [Column("payment_method")]
        public int? payment_method { get; set; }
        [Column("priced_type")]
        public int? priced_type { get; set; }
        [Column("am_pm_flag")]
        public int? am_pm_flag { get; set; }
        [Column("currency")]
        public string currency { get; set; }
        [Column("receipt_required")]
        public int? receipt_required { get; set; }
        [Column("display_sorted")]
        public int? display_sorted { get; set; }
        /// <summary>
        /// Planned quantities are non-nullable doubles and read 0.0 on an object that has not been
        /// loaded.
        /// </summary>
        [Column("planned_quantity_supply")]
        public double planned_quantity_supply { get; set; }
        [Column("planned_quantity_return")]
        public double planned_quantity_return { get; set; }
        [Column("priority")]
        public int priority { get; set; }
        [Column("is_printed")]
        public int is_printed { get; set; }
        [Column("contact_name")]
        public string contact_name { get; set; }
        [Column("contact_phone")]
        public string contact_phone { get; set; }
        [Column("complaint_text")]
        public string complaint_text { get; set; }
        [Column("multiple_delivery_id")]
        public int multiple_delivery_id { get; set; }
        [Column("should_be_synchronized")]
        public int? should_be_synchronized { get; set; }
        [Column("delivery_split_type")]
        public string delivery_split_type { get; set; }
        [Column("main_delivery_number")]
        public string main_delivery_number { get; set; }
        [Column("reference_number")]
        public string reference_number { get; set; }
        [Column("is_DeliveryStart_EventCaptured")]
        public int is_DeliveryStart_EventCaptured { get; set; }
        [Column("geocode_delivery_Id")]
        public string geocode_delivery_Id { get; set; }
        [Column("picking_status")]
        public string picking_status { get; set; }
        [Column("packing_status")]
        public string packing_status { get; set; }
        [Column("departure_country")]
        public string departure_country { get; set; }
        [Column("route_field")]
        public string route_field { get; set; }
        [Column("force_pallet_individual_scan")]
        public int? force_pallet_individual_scan { get; set; }
        [Column("sold_to_party")]
        public string sold_to_party { get; set; }
        /// <summary>
        /// None of the lists below has an initializer, so each starts as null; code holding a
        /// Delivery read straight from the table must check for null or fill them before
        /// enumerating.
        /// </summary>
        [Ignore]
        public List<CustomerHoldingItem> CustomerHoldingItem { get; set; }
        [Ignore]
        public List<DeliveryItemActual> DeliveryItemActual { get; set; }
        [Ignore]
        public List<DeliveryItemPlanned> DeliveryItemPlanned { get; set; }
        [Ignore]
        public List<TripQuantityDiscrepencies> TripQuantityDiscrepencies { get; set; }
        [Ignore]
        public List<STOQuantityDiscrepencies> STOQuantityDiscrepencies { get; set; }
        /// <summary>
        /// The persisted link is customer_id above; this reference is only an in-memory companion
        /// and is never written back.
        /// </summary>
        [Ignore]
        public Customer customerInfo { get; set; }
        [Ignore]
        public List<DeliveryText> deliveryText { get; set; }
        /// <summary>
        /// These bools default to false and are not stored, so their values last only as long as
        /// the object.
        /// </summary>
        [Ignore]
        public bool MemoFlag { get; set; }
        [Ignore]
        public bool DangerousGoodFlag { get; set; }
        [Ignore]
        public bool IsSTO { get; set; }
        [Ignore]
        public bool IsFromUnplannedComplaint { get; set; }
        [Ignore]
        public Resource Resource { get; set; }
        [Ignore]
        public string ShipmentNumber { get; set; }
        [Ignore]
        public string CustNotAvailable1 { get; set; }
        [Ignore]
        public string CustNotAvailable2 { get; set; }
    }
    /// <summary>
    /// Attributes from here on are written with the SQLite namespace prefix rather than the
    /// unqualified SQLite.Net.Attributes names used by Delivery, so they bind to the attribute
    /// types that namespace declares.
    /// </summary>
    [SQLite.Table("DeliveryText")]
    public class DeliveryText
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }
        [SQLite.Column("delivery_id")]
        public int delivery_id { get; set; }
        /// <summary>
        /// Nullable, so a text row may carry no item number at all.
        /// </summary>
        [SQLite.Column("delivery_item_number")]
        public int? delivery_item_number { get; set; }
        [SQLite.Column("language_code")]
        public string language_code { get; set; }
        [SQLite.Column("icc_text_id")]
        public string icc_text_id { get; set; }
        /// <summary>
        /// Stored as text, so any ordering on it compares characters and puts "10" before "2".
        /// </summary>
        [SQLite.Column("line_number")]
        public string line_number { get; set; }
        [SQLite.Column("text_line")]
        public string text_line { get; set; }
        [SQLite.Column("tag_column")]
        public string tag_column { get; set; }
    }
    [SQLite.Table("DeliveryType")]
    public class DeliveryType
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }
        [SQLite.Column("name")]
        public string name { get; set; }
        [SQLite.Column("sub_name")]
        public string sub_name { get; set; }
        [SQLite.Column("value")]
        public string value { get; set; }
        [SQLite.Column("description")]
        public string description { get; set; }
    }

    /// <summary>
    /// Uses public fields rather than properties; the parameterless constructor leaves imageIcon 0,
    /// label null and menuType at the default value of MenuType.
    /// </summary>
    public class GridItems
    {
        public int imageIcon;
        public string label;
        public MenuType menuType;

        public GridItems() { }

        /// <summary>
        /// The this prefix is needed for label and menuType because the parameters share the field
        /// names; without it, those lines would assign each parameter to itself and leave the
        /// fields at their defaults. icon has a different name, so imageIcon needs no prefix.
        /// </summary>
        public GridItems(int icon, string label, MenuType menuType)
        {
            imageIcon = icon;
            this.label = label;
            this.menuType = menuType;
        }
    }

    /// <summary>
    /// Carries no mapping attributes, so it is a plain holder; sequenceNumber and sort_sequence are
    /// nullable like Delivery.sort_sequence, and deliveryId is a plain int.
    /// </summary>
    public class ItemModel
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string AddressLine1 { get; set; }
        public string Pincode { get; set; }
        public string DeliveryNo { get; set; }
        public string PhoneNo { get; set; }
        public bool isHazordious { get; set; }
        public bool isSplcInstrc { get; set; }
        public bool Memo { get; set; }
        public string Status { get; set; }
        public int deliveryId { get; set; }
        public int? sequenceNumber { get; set; }
        public int isCanceld { get; set; }
        public int? sort_sequence { get; set; }
    }

    /// <summary>
    /// Has no Table attribute, so the SQLite mapper takes the table name from the class name. The
    /// unqualified attributes resolve to SQLite.Net.Attributes.
    /// </summary>
    public class Memo
    {
        public Memo() { }
        [PrimaryKey, Column("id")]
        public int id { get; set; }

        [Column("trip_id")]
        public int trip_id { get; set; }

        [Column("customer_id")]
        public int customer_id { get; set; }

        [Column("memo_subject_id")]
        public int memo_subject_id { get; set; }

        [Column("memo_phrase_id")]
        public int memo_phrase_id { get; set; }

        [Column("ng_user_id")]
        public int ng_user_id { get; set; }

        [Column("memo_subject")]
        public string memo_subject { get; set; }

        [Column("ng_user")]
        public string ng_user { get; set; }

        [Column("crm_activity_number")]
        public string crm_activity_number { get; set; }

        [Column("description")]
        public string description { get; set; }

        [Column("reply_description")]
        public string reply_description { get; set; }

        /// <summary>
        /// Nullable integer, so an unset action reads null rather than 0.
        /// </summary>
        [Column("action_flag")]
        public int? action_flag { get; set; }

        /// <summary>
        /// The timestamp is kept as text, leaving parsing and comparison to callers.
        /// </summary>
        [Column("time_stamp")]
        public string time_stamp { get; set; }

        /// <summary>
        /// This and the following Ignore members are filled for display only and are not columns of
        /// the memo table.
        /// </summary>
        [Ignore]
        public Customer customerInfo { get; set; }

        [Ignore]
        public string memo_subject_code { get; set; }

        [Ignore]
        public string shipping_point { get; set; }

        [Ignore]
        public string delivery_date { get; set; }

        [Ignore]
        public string trip_sequence_number { get; set; }
        /// <summary>
        /// The delivery of the trip the memo is about, for memos shown per delivery.
        /// </summary>
        [Ignore]
        public string delivery_number { get; set; }
    }
    /// <summary>
    /// Maps the NGUser table; every string column is stored as text exactly as assigned.
    /// </summary>
    [SQLite.Table("NGUser")]
    public class NGUser
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }
        [SQLite.Column("user_name")]
        public string user_name { get; set; }
        [SQLite.Column("first_name")]
        public string first_name { get; set; }
        [SQLite.Column("last_name")]
        public string last_name { get; set; }
        [SQLite.Column("password")]
        public string password { get; set; }
        [SQLite.Column("language_code")]
        public string language_code { get; set; }
        /// <summary>
        /// Both menu references are nullable, so a user row may carry either, both or neither.
        /// </summary>
        [SQLite.Column("menu_id")]
        public int? menu_id { get; set; }
        [SQLite.Column("auxillary_menu_id")]
        public int? auxillary_menu_id { get; set; }
        /// <summary>
        /// Stored as a nullable integer, not a bool, so null, 0 and other values are distinct
        /// states for callers to interpret.
        /// </summary>
        [SQLite.Column("must_change_password")]
        public int? must_change_password { get; set; }
    }

    /// <summary>
    /// No property here carries a PrimaryKey attribute, so id is an ordinary nullable column. Each
    /// row holds group_code, key_code and key_value as text, and typed settings must be parsed by
    /// the reader.
    /// </summary>
    [SQLite.Table("Configuration")]
    public class Configuration
    {
        [SQLite.Column("id")]
        public int? id { get; set; }
        [SQLite.Column("group_code")]
        public string group_code { get; set; }
        [SQLite.Column("key_code")]
        public string key_code { get; set; }
        [SQLite.Column("key_value")]
        public string key_value { get; set; }
    }

    [SQLite.Table("BarcodePrefix")]
    public class BarcodePrefix
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }
        [SQLite.Column("valid_barcode")]
        public string valid_barcode { get; set; }

        [SQLite.Column("barcode_type")]
        public string barcode_type { get; set; }
    }

    /// <summary>
    /// Mirrors the two text columns of BarcodePrefix, with ID in place of id plus an OprFlag
    /// string; it has no mapping attributes and is not stored on its own.
    /// </summary>
    public class BarcodePrefixModel
    {
        public string OprFlag { get; set; }
        public int ID { get; set; }
        public string valid_barcode { get; set; }
        public string barcode_type { get; set; }
    }

    [Table("ConfigurableFormType")]
    public class ConfigurableFormType
    {
        /// <summary>
        /// Ignore keeps this string out of the ConfigurableFormType table, so it exists only on the
        /// in-memory object.
        /// </summary>
        [Ignore]
        public string OprFlag { get; set; }
        [PrimaryKey, Column("id")]
        public int id { get; set; }
        [Column("type_code")]
        public string type_code { get; set; }
        [Column("title")]
        public string title { get; set; }
        [Column("html_file")]
        public string html_file { get; set; }
        /// <summary>
        /// These three switches are non-nullable integers and read 0 on a fresh object.
        /// </summary>
        [Column("is_signature_required")]
        public int is_signature_required { get; set; }
        [Column("is_printing_enabled")]
        public int is_printing_enabled { get; set; }
        [Column("is_archive_enabled")]
        public int is_archive_enabled { get; set; }
        [Column("material_type")]
        public string material_type { get; set; }
        [Column("material_number")]
        public string material_number { get; set; }
    }

    /// <summary>
    /// Plain holder with no mapping attributes; its ids are ints and every text value is a string.
    /// </summary>
    public class DangerousGoodTextModel
    {
        public int DangerousGoodsDescId { get; set; }
        public int DangerousGoodsId { get; set; }
        public string UNNUmber { get; set; }
        public string Language_Code { get; set; }
        public string UNProperShippingName { get; set; }
        public string SafetyPhrase { get; set; }
    }

    [SQLite.Table("DangerousGood")]
    public class DangerousGood
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }
        [SQLite.Column("un_number")]
        public string un_number { get; set; }
        [SQLite.Column("un_number_prefix")]
        public string un_number_prefix { get; set; }
        [SQLite.Column("un_class")]
        public string un_class { get; set; }
        [SQLite.Column("subsidiary_class")]
        public string subsidiary_class { get; set; }
        [SQLite.Column("second_subsidiary_class")]
        public string second_subsidiary_class { get; set; }
        [SQLite.Column("packing_group")]
        public string packing_group { get; set; }
        [SQLite.Column("un_category")]
        public string un_category { get; set; }
        /// <summary>
        /// Non-nullable integer columns, each reading 0 when not set in code.
        /// </summary>
        [SQLite.Column("environmentally_hazardous_material_flag")]
        public int environmentally_hazardous_material_flag { get; set; }
        [SQLite.Column("target_system")]
        public int target_system { get; set; }
        [SQLite.Column("nos_flag")]
        public int nos_flag { get; set; }
        [SQLite.Column("chemical_hazardous")]
        public int chemical_hazardous { get; set; }
        [SQLite.Column("tunnel_code")]
        public string tunnel_code { get; set; }
        /// <summary>
        /// Nullable, so a dangerous good row may exist with no hazardous good reference.
        /// </summary>
        [SQLite.Column("hazardous_good_id")]
        public int? hazardous_good_id { get; set; }
    }

    /// <summary>
    /// Root of the delivery XML document. With no XmlRoot attribute, XmlSerializer names the root
    /// element after the class, and the DeliveryHeader property becomes a child element of the same
    /// name.
    /// </summary>
    public class DeliveryHeaders
    {
        public DeliveryHeader DeliveryHeader { get; set; }


        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object while
        /// reading; this one leaves DeliveryHeader null until the child element is read.
        /// </summary>
        public DeliveryHeaders()
        {
        }
    }

    public class DeliveryHeader
    {
        /// <summary>
        /// Every header value is a string written as an attribute on the DeliveryHeader element, so
        /// the serializer does no number parsing. A property left null is omitted from the output;
        /// for example, a sequence number of 3 appears as DeliverySequenceNumber="3".
        /// </summary>
        [XmlAttribute(AttributeName = "DeliverySequenceNumber")]
        public string DeliverySequenceNumber { get; set; }

        [XmlAttribute(AttributeName = "DeliveryNumber")]
        public string DeliveryNumber { get; set; }

        [XmlAttribute(AttributeName = "CustomerPurchaseOrderNo")]
        public string CustomerPurchaseOrderNo { get; set; }

        [XmlAttribute(AttributeName = "OrderType")]
        public string OrderType { get; set; }

        [XmlAttribute(AttributeName = "SalesOrganisation")]
        public string SalesOrganisation { get; set; }

        /// <summary>
        /// The totals are text as well, so any arithmetic on them needs parsing in calling code.
        /// </summary>
        [XmlAttribute(AttributeName = "TotalShipped")]
        public string TotalShipped { get; set; }

        [XmlAttribute(AttributeName = "TotalReturned")]
        public string TotalReturned { get; set; }
        /// <summary>
        /// Without an Xml attribute, this becomes a child element named DeliveryItems that wraps
        /// the item elements.
        /// </summary>
        public DeliveryItems DeliveryItems { get; set; }
    }

    public class DeliveryItems
    {
        /// <summary>
        /// XmlElement on a list writes each entry as its own DeliveryItem element directly inside
        /// DeliveryItems, with no further wrapper. Two items therefore give two sibling
        /// DeliveryItem elements, and an element with no items reads back with this list left null.
        /// </summary>
        [XmlElement(ElementName = "DeliveryItem")]
        public List<DeliveryItem> DeliveryItem { get; set; }
    }

    public class DeliveryItem
    {
        /// <summary>
        /// The string in each XmlAttribute is the exact attribute name in the XML. Renaming the
        /// property alone leaves the XML unchanged, while changing the string stops existing
        /// documents from matching.
        /// </summary>
        [XmlAttribute("DeliveryItemNumber")]
        public string DeliveryItemNumber { get; set; }

        [XmlAttribute("UTCOffset")]
        public string UTCOffset { get; set; }

        /// <summary>
        /// Yes/no values such as IsReturn and IsFull travel as raw strings, so their meaning
        /// depends on the text the calling code writes and expects.
        /// </summary>
        [XmlAttribute("IsReturn")]
        public string IsReturn { get; set; }

        [XmlAttribute("IsFull")]
        public string IsFull { get; set; }

        [XmlAttribute("MaterialCode")]
        public string MaterialCode { get; set; }

        [XmlAttribute("WasMaterialCodeScanned")]
        public string WasMaterialCodeScanned { get; set; }

        [XmlAttribute("TransactionDate")]
        public string TransactionDate { get; set; }

        [XmlAttribute("TransactionTime")]
        public string TransactionTime { get; set; }

        /// <summary>
        /// The attribute name is matched character for character, so an element whose attribute is
        /// spelled any other way leaves this property null on reading.
        /// </summary>
        [XmlAttribute("WasBarodeScanned")]
        public string WasBarodeScanned { get; set; }

        [XmlAttribute("Quantity")]
        public string Quantity { get; set; }

        [XmlAttribute("Volume")]
        public string Volume { get; set; }

        [XmlAttribute("BarcodeNo")]
        public string BarcodeNo { get; set; }

        [XmlAttribute("BatchNumber")]
        public string BatchNumber { get; set; }

        [XmlAttribute("HardgoodsSerialNumber")]
        public string HardgoodsSerialNumber { get; set; }
    }

    /// <summary>
    /// Plain holder with no mapping attributes; the NOS and placard descriptions are free text.
    /// </summary>
    public class HazardousGoodTextModel
    {
        public int HazardousGoodTextID { get; set; }
        public int HazardousGoodID { get; set; }
        public string HazardousMaterialNumber { get; set; }
        public string Language_Code { get; set; }
        public string NOSDescription1 { get; set; }
        public string NOSDescription2 { get; set; }
        public string PlacardDescription { get; set; }
    }

    /// <summary>
    /// Unlike most tables in this file, the primary key here is a string, and target_system is
    /// text, while DangerousGood stores target_system as an int.
    /// </summary>
    [SQLite.Table("HazardousGood")]
    public class HazardousGood
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public string id { get; set; }
        [SQLite.Column("hazardous_material_number")]
        public string hazardous_material_number { get; set; }
        [SQLite.Column("poison_flag")]
        public int? poison_flag { get; set; }
        [SQLite.Column("inhalation_hazard_flag")]
        public int? inhalation_hazard_flag { get; set; }
        [SQLite.Column("target_system")]
        public string target_system { get; set; }
    }

    [SQLite.Table("MaterialBarcode")]
    public class MaterialBarcode
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }
        [SQLite.Column("material_number")]
        public string material_number { get; set; }
        [SQLite.Column("barcode")]
        public string barcode { get; set; }
        /// <summary>
        /// Both markers are nullable integers, so null, 0 and other values must be handled apart.
        /// </summary>
        [SQLite.Column("is_trip")]
        public int? is_trip { get; set; }
        [SQLite.Column("is_manual")]
        public int? is_manual { get; set; }
    }
    /// <summary>
    /// Every member uses the String alias, so the ids are text too and must be parsed before
    /// numeric use.
    /// </summary>
    public class MaterialDescriptionModel
    {
        public String MaterialDescriptionId { get; set; }
        public String MaterialID { get; set; }
        public String MaterialNumber { get; set; }
        public String Language_Code { get; set; }
        public String Description { get; set; }
    }

    /// <summary>
    /// description is marked Ignore, so it is not a column of the Material table; MaterialText
    /// below has its own description column beside material_id, material_number and language_code,
    /// and this property must be set from outside the row.
    /// </summary>
    [Table("Material")]
    public class Material
    {
        [PrimaryKey, Column("id")]
        public int id { get; set; }
        [Ignore]
        public string description { get; set; }
        [Column("sales_uom")]
        public string sales_uom { get; set; }
        [Column("volume_uom")]
        public string volume_uom { get; set; }
        [Column("material_type")]
        public string material_type { get; set; }
        [Column("material_number")]
        public string material_number { get; set; }
        [Column("un_number")]
        public string un_number { get; set; }
        [Column("un_transport_units")]
        public string un_transport_units { get; set; }
        [Column("business_line_id")]
        public int? business_line_id { get; set; }
        [Column("batch_management")]
        public int batch_management { get; set; }
        [Column("is_vendor_batch_number")]
        public int is_vendor_batch_number { get; set; }
        [Column("f_e_id")]
        public string f_e_id { get; set; }
        [Column("rece_no")]
        public string rece_no { get; set; }
        [Column("icc_container")]
        public int icc_container { get; set; }
        [Column("gtin")]
        public string gtin { get; set; }
        [Column("is_hardgood_serial_number")]
        public int? is_hardgood_serial_number { get; set; }
        [Column("is_variable_volume")]
        public int? is_variable_volume { get; set; }
        /// <summary>
        /// Weights and volumes are nullable single-precision floats, unlike the double quantities
        /// on Delivery, so null and 0.0 are different states.
        /// </summary>
        [Column("full_weight")]
        public float? full_weight { get; set; }
        [Column("empty_weight")]
        public float? empty_weight { get; set; }
        [Column("cylinder_volume")]
        public float? cylinder_volume { get; set; }
        [Column("typical_volume")]
        public float? typical_volume { get; set; }
        [Column("tdg_quantity")]
        public float? tdg_quantity { get; set; }
        [Column("barcoded_material_code")]
        public string barcoded_material_code { get; set; }
        [Column("availability_check")]
        public string availability_check { get; set; }
        [Column("hazardous_material_number")]
        public string hazardous_material_number { get; set; }
        [Column("is_unknown_material")]
        public int? is_unknown_material { get; set; }
        /// <summary>
        /// purge_flag and is_ldb are non-nullable integers and read 0 when not set.
        /// </summary>
        [Column("purge_flag")]
        public int purge_flag { get; set; }
        [Column("time_stamp")]
        public string time_stamp { get; set; }
        [Column("is_ldb")]
        public int is_ldb { get; set; }
    }

    /// <summary>
    /// One entry of the device XML. Each value, including port and usehttps, is read as an
    /// attribute string, so a port of 8080 arrives as the text 8080 and must be parsed by callers.
    /// </summary>
    public class system
    {
        [XmlAttribute("type")]
        public string type { get; set; }
        [XmlAttribute("name")]
        public string name { get; set; }
        [XmlAttribute("host")]
        public string host { get; set; }
        [XmlAttribute("port")]
        public string port { get; set; }
        [XmlAttribute("path")]
        public string path { get; set; }
        [XmlAttribute("usehttps")]
        public string usehttps { get; set; }
        [XmlAttribute("protocol")]
        public string protocol { get; set; }
    }

    /// <summary>
    /// XmlElement makes each list entry a repeated system element directly inside the systems
    /// element.
    /// </summary>
    public class systems
    {
        [XmlElement("system")]
        public List<system> system { get; set; }
    }

    /// <summary>
    /// Root of the device XML: the root element is named after the class, and its systems property
    /// maps to a child element named systems. If that child is absent, systems stays null.
    /// </summary>
    public class DeviceConfiguration
    {
        public systems systems { get; set; }
    }

    /// <summary>
    /// Maps the MaterialText table. Its rows carry both the numeric material_id and the text
    /// material_number, so they can be matched to a material by either.
    /// </summary>
    [SQLite.Table("MaterialText")]
    public class MaterialText
    {
        [SQLite.PrimaryKey, SQLite.Column("id")]
        public int id { get; set; }
        [SQLite.Column("material_id")]
        public int material_id { get; set; }
        [SQLite.Column("material_number")]
        public string material_number { get; set; }
        [SQLite.Column("language_code")]
        public string language_code { get; set; }
        [SQLite.Column("description")]
        public string description { get; set; }
    }
}
