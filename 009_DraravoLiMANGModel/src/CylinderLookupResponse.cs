/*
 * Models a cylinder lookup result. A wrapper pairs a flag with a response that XmlSerializer can
 * read, and each container in that response carries the serial, material, batch, status and expiry
 * strings for one cylinder.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    public class CylinderLookupResponse
    {
        public bool IsSAPSynchronized { get; set; }
        public DT_CylinderResponse Response { get; set; }
    }

    /// <summary>
    /// With no element name given, the root must be a DT_CylinderResponse element in no namespace
    /// for deserialization to succeed.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class DT_CylinderResponse
    {

        /// <summary>
        /// Read as a Containers element that wraps one Container element per cylinder; if the
        /// wrapper is absent, the array stays null.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Container", IsNullable = false)]
        public DT_CylinderResponseContainer[] Containers { get; set; }

    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DT_CylinderResponseContainer
    {

        public string SerialNumber { get; set; }

        public string MaterialNumber { get; set; }

        /// <summary>
        /// XmlSerializer pairs this flag with MaterialNumber. Reading sets it to true when the
        /// element is present, and writing emits MaterialNumber only while it is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaterialNumberSpecified { get; set; }

        public string BatchNumber { get; set; }

        public string BatchExpiryDate { get; set; }

        public string CylinderOwnerFlag { get; set; }

        public string SubStatusCode { get; set; }

        public string TechStatus { get; set; }

        public string CylinderInspectionDateNext { get; set; }

        public string ValveExpiryDate1 { get; set; }

        public string ValveExpiryDate2 { get; set; }

        public string StockType { get; set; }

        public string ContainerType { get; set; }

        /// <summary>
        /// XmlSerializer skips to_be_deleted and batch_id, so after reading they stay 0 until code
        /// sets them.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int to_be_deleted { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int batch_id { get; set; }
    }

}
