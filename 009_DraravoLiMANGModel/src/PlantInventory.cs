/*
 * Builds the inventory upload XML, with Inventory as the root element. SetItems sorts stored
 * InventoryItem rows into two lists: items whose is_icc equals 1 become InventorySerials, and
 * every other item becomes InventoryNonSerials. Each constructor splits the item's text timestamp
 * into separate date and time strings and maps is_scanned to a Y/N manual-entry flag. Every entry
 * gets the same UTC value that was passed to SetItems. The caller sets the header attributes,
 * including Qty, as text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Inventory
    {
        /// <summary>
        /// A null list writes no Serials element; otherwise a Serials wrapper holds one Item child
        /// per entry.
        /// </summary>
        [XmlArrayItem("Item", IsNullable = false)]
        public List<InventorySerials> Serials { get; set; }

        [XmlArrayItem("Item", IsNullable = false)]
        public List<InventoryNonSerials> NonSerials { get; set; }

        [XmlAttribute()]
        public String Sequence { get; set; }

        [XmlAttribute()]
        public String UserId { get; set; }

        [XmlAttribute()]
        public String Storageloc { get; set; }

        [XmlAttribute()]
        public String Loccustcode { get; set; }

        [XmlAttribute()]
        public String Typeid { get; set; }

        [XmlAttribute()]
        public String Plant { get; set; }

        [XmlAttribute()]
        public String Qty { get; set; }

        [XmlAttribute()]
        public String Version { get; set; }

        /// <summary>
        /// Both lists are reset first, so a second call replaces the contents rather than
        /// appending. A list is created only when an item for it appears, so empty input leaves
        /// both null and no wrapper element is written. For three items with is_icc 1, 0 and 1,
        /// Serials gets two entries and NonSerials gets one. A null list throws at the foreach.
        /// </summary>
        public void SetItems(List<Model.InventoryItem> list, String utc)
        {
            Serials = null;
            NonSerials = null;
            foreach (Model.InventoryItem item in list)
            {
                if (item.is_icc == 1)
                {
                    if (Serials == null) Serials = new List<InventorySerials>();
                    Serials.Add(new InventorySerials(item, utc));
                }
                else
                {
                    if (NonSerials == null) NonSerials = new List<InventoryNonSerials>();
                    NonSerials.Add(new InventoryNonSerials(item, utc));
                }
            }
        }

    }

    [XmlTypeAttribute(AnonymousType = true)]
    public class InventorySerials
    {
        /// <summary>
        /// XmlSerializer requires a parameterless constructor. This one leaves every property null
        /// or false.
        /// </summary>
        public InventorySerials()
        {
        }

        public InventorySerials(Model.InventoryItem item, String utc)
        {
            UTC = utc;
            Serial = item.barcode;
            // Each field parses the timestamp separately with Convert.ToDateTime under the current
            // culture. A time of 14:05:09.37 gives "14050937", and unparseable text throws
            // FormatException.
            Timeofevent = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff");
            GasCode = item.material_number;
            // XmlSerializer writes GasCode only while this flag is true, so an item with
            // material_id 0 sends no GasCode even when material_number is set.
            GasCodeSpecified = item.material_id != 0;
            Dateofevent = Convert.ToDateTime(item.time_stamp).ToString("yyyyMMdd");
            Manualentered = item.is_scanned == 1 ? "N" : "Y";
            // Always "A" for entries built from an item. Empty is not assigned here, so it stays
            // null and is omitted.
            Owner = "A";
        }

        [XmlAttributeAttribute()]
        public string UTC { get; set; }

        [XmlAttributeAttribute()]
        public string Serial { get; set; }

        [XmlAttributeAttribute()]
        public string Timeofevent { get; set; }

        [XmlAttributeAttribute()]
        public string Empty { get; set; }

        [XmlAttributeAttribute()]
        public string GasCode { get; set; }

        [XmlIgnoreAttribute()]
        public bool GasCodeSpecified { get; set; }

        [XmlAttributeAttribute()]
        public string Dateofevent { get; set; }

        [XmlAttributeAttribute()]
        public string Manualentered { get; set; }

        [XmlAttributeAttribute()]
        public string Owner { get; set; }
    }

    [XmlTypeAttribute(AnonymousType = true)]
    public class InventoryNonSerials
    {
        public InventoryNonSerials()
        {
        }

        public InventoryNonSerials(Model.InventoryItem item, String utc)
        {
            UTC = utc;
            Qty = item.quantity;
            // Uses the same conversions as InventorySerials. There is no Specified flag, so
            // GasCode is written whenever material_number is not null, and this type has no Owner
            // or Empty attribute.
            Timeofevent = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff");
            GasCode = item.material_number;
            Dateofevent = Convert.ToDateTime(item.time_stamp).ToString("yyyyMMdd");
            Manualentered = item.is_scanned == 1 ? "N" : "Y";
        }

        [XmlAttributeAttribute()]
        public string UTC { get; set; }

        /// <summary>
        /// Copied from the item's Single quantity with no rounding.
        /// </summary>
        [XmlAttributeAttribute()]
        public float Qty { get; set; }

        [XmlAttributeAttribute()]
        public string Timeofevent { get; set; }

        [XmlAttributeAttribute()]
        public string GasCode { get; set; }

        [XmlAttributeAttribute()]
        public string Dateofevent { get; set; }

        [XmlAttributeAttribute()]
        public string Manualentered { get; set; }
    }
}
