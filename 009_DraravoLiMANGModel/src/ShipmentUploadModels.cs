/*
 * Defines the XML documents uploaded for shifts and for loading and unloading shipments, all built
 * for XmlSerializer with scalar values written as attributes. The load and unload formats have the
 * same members and differ only in their root names, LoadCylinder and UnLoadCylinder. Each holds a
 * Serials list of ShipmentSerials and a NonSerials list of ShipmentNonSerials. Nothing in these
 * classes fills or checks the values, so callers set every attribute, Qty included, as the text to
 * be sent.
 */
using SQLite.Net.Attributes;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// No ElementName is given, so the root is named ShiftUploadModel. Both odometer readings are
    /// ints and are always written, even when 0, while null strings are left out.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class ShiftUploadModel
    {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Typeid { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Sequence { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int OdometerStart { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartDate { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartTime { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartUTC { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int OdometerEnd { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EndDate { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EndTime { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EndUTC { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Plant { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserId { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", ElementName = "LoadCylinder", IsNullable = false)]
    public class ShipmentLoadUploadFormat
    {

        /// <summary>
        /// Each list becomes a wrapper element named after its property, Serials or NonSerials,
        /// holding one Item element per entry; a null list writes no wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<ShipmentSerials> Serials { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<ShipmentNonSerials> NonSerials { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Sequence { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Typeid { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Plant { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsShipmentControlNoScanned { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ShipmentNbr { get; set; }

        /// <summary>
        /// Qty is a string here, unlike the int Qty of the inventory upload. It is not derived from
        /// the list counts, so it is written exactly as assigned.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version { get; set; }
    }

    /// <summary>
    /// Has the same members as ShipmentLoadUploadFormat; only the root name UnLoadCylinder marks
    /// the document as an unload.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", ElementName = "UnLoadCylinder", IsNullable = false)]
    public class ShipmentUnLoadUploadFormat
    {

        /// <summary>
        /// Serial and non-serial entries share the Item element name and are told apart only by
        /// their wrapper, Serials or NonSerials.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<ShipmentSerials> Serials { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<ShipmentNonSerials> NonSerials { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Sequence { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserId { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Typeid { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Plant { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsShipmentControlNoScanned { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ShipmentNbr { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version { get; set; }
    }

    /// <summary>
    /// One serialized unit identified by its Serial. The event date and time are separate
    /// attributes, and UTC is carried as its own string.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ShipmentSerials
    {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UTC { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Serial { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Timeofevent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Empty { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GasCode { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Dateofevent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Manualentered { get; set; }

        /// <summary>
        /// Complaint, like Empty and Manualentered, is a free string here, with no allowed values
        /// enforced.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Complaint { get; set; }
    }
    /// <summary>
    /// A bulk entry without a serial: Qty and BatchNumber take its place, and the other attributes
    /// match ShipmentSerials.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ShipmentNonSerials
    {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UTC { get; set; }

        /// <summary>
        /// Qty is text, so any numeric formatting is left to the caller.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Timeofevent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BatchNumber { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Empty { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GasCode { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Dateofevent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Manualentered { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Complaint { get; set; }
    }
}
