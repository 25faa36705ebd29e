/*
 * Describes the XML document for an inventory upload: a root element named Inventory whose scalar
 * properties become attributes, and a Serials element with one Item element per unit. SetItems
 * builds those items from InventoryItem records. It splits each time stamp into date and time
 * strings and turns the scan flag into Y or N. Qty is matched to the item count only inside
 * SetItems.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Inventory", IsNullable = false)]
    public class MaterialMovementInventory
    {
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<MaterialMovementInventoryItem> Serials { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Sequence { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Qty { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Storageloc { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Typeid { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Plant { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version { get; set; }

        /// <summary>
        /// Replaces any existing Serials with a new list, one entry per input item in input order,
        /// all sharing the same utc string. Qty becomes the count, so three items give 3 and an
        /// empty input gives 0.
        /// </summary>
        public void SetItems(List<InventoryItem> items, string utc)
        {
            Serials = new List<MaterialMovementInventoryItem>();

            foreach (InventoryItem item in items)
            {
                Serials.Add(new MaterialMovementInventoryItem(item, utc));
            }

            Qty = Serials.Count;
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class MaterialMovementInventoryItem
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances when reading.
        /// </summary>
        public MaterialMovementInventoryItem()
        {
        }

        public MaterialMovementInventoryItem(InventoryItem item, string utc)
        {
            UTC = utc;
            Serial = item.barcode;

            // The custom format HHmmssff gives 24-hour hours, minutes, seconds and hundredths, so
            // 14:05:09.37 becomes 14050937.
            DateTime time = Convert.ToDateTime(item.time_stamp);
            Timeofevent = time.ToString("HHmmssff");
            time = Convert.ToDateTime(item.time_stamp);
            time = time.Date;
            Dateofevent = time.ToString("yyyyMMdd");
            // An is_scanned value of 0 marks the entry as manually entered (Y), and any other
            // value gives N.
            Manualentered = item.is_scanned == 0 ? "Y" : "N";
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UTC { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Serial { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Timeofevent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Dateofevent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Manualentered { get; set; }

        /// <summary>
        /// The converting constructor does not set MaterialCode, IsEmpty or BatchNumber.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MaterialCode { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsEmpty { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BatchNumber { get; set; }
    }
}
