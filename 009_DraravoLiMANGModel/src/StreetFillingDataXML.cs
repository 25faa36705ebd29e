/*
 * XML root "Deliver" for a street-filling delivery. StreetFillingDataXML holds header values as
 * string attributes and a Ships child. ShipedQty has a Qty attribute and a NonSerials list. Each
 * entry is a StreetFillingNonSerial whose values are all string attributes.
 */
using System.Xml.Serialization;
using System.Collections.Generic;


namespace Draravo.LiMA_NG.Model
{

    /// <summary>
    /// The root element is named Deliver with an empty namespace, regardless of the class name.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(ElementName = "Deliver", Namespace = "", IsNullable =false)]
    public class StreetFillingDataXML
    {
        /// <summary>
        /// Has no XML attribute, so it is written as a child element named Ships. The XmlRoot on
        /// ShipedQty applies only when ShipedQty itself is serialized as the root.
        /// </summary>
        public ShipedQty Ships { get; set; }
        [XmlAttribute]
        public string Version { get; set; }
        [XmlAttribute]
        public string Plant { get; set; }
        [XmlAttribute]
        public string AutoLU { get; set; }
        [XmlAttribute]
        public string Typeid { get; set; }
        [XmlAttribute]
        public string DelNbrScanned { get; set; }
        [XmlAttribute]
        public string UserId { get; set; }
        [XmlAttribute]
        public string DeliveryNbr { get; set; }
        [XmlAttribute]
        public string Sequence { get; set; }
        [XmlAttribute]
        public string Reference { get; set; }
        /// <summary>
        /// This Qty, Ships.Qty and each item's Qty are independent strings. Nothing here keeps them
        /// consistent.
        /// </summary>
        [XmlAttribute]
        public string Qty { get; set; }
    }

    public class StreetFillingNonSerial
    {
        [XmlAttribute]
        public string UTC { get; set; }
        [XmlAttribute]
        public string Qty { get; set; }
        [XmlAttribute]
        public string Manualentered { get; set; }
        [XmlAttribute]
        public string Dateofevent { get; set; }
        [XmlAttribute]
        public string Empty { get; set; }
        [XmlAttribute]
        public string Timeofevent { get; set; }
        [XmlAttribute]
        public string GasCode { get; set; }
        [XmlAttribute]
        public string VariableVolume { get; set; }
        [XmlAttribute]
        public string TankId { get; set; }
    }

    [XmlType(AnonymousType = true)]
    [XmlRoot(ElementName = "Ships", IsNullable = false)]
    public class ShipedQty
    {
        [XmlAttribute]
        public string Qty { get; set; }
        /// <summary>
        /// Written as a "NonSerials" wrapper element containing one "Item" element per entry.
        /// </summary>
        [XmlArrayItem("Item", IsNullable = false)]
        public List<StreetFillingNonSerial> NonSerials { get; set; }
    }
}
