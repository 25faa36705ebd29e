/*
 * Shapes an XML cylinder status message. A wrapper holds the CylinderStatus root, whose Containers
 * array lists one ContainerStatus element per cylinder, each with serial, material, status, batch
 * and expiry strings.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    public class CylinderStatusPush
    {
        public CylinderStatus Response { get; set; }
    }

    /// <summary>
    /// The root carries the namespace set in XmlRoot, so a CylinderStatus root in any other
    /// namespace is rejected when deserializing.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://schemas.datacontract.org/2004/07/LiMA.InterfaceApi.RequestModels", IsNullable = false)]
    public class CylinderStatus
    {

        [System.Xml.Serialization.XmlArrayItemAttribute("ContainerStatus", IsNullable = false)]
        public CylinderStatusContainers[] Containers { get; set; }

    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CylinderStatusContainers
    {
        /// <summary>
        /// XmlSerializer writes elements in declaration order, and this order differs from the
        /// order in the lookup container.
        /// </summary>
        public string SerialNumber { get; set; }

        public string MaterialNumber { get; set; }

        public string CylinderOwnerFlag { get; set; }

        public string SubStatusCode { get; set; }

        public string TechStatus { get; set; }

        public string CylinderInspectionDateNext { get; set; }

        public string BatchNumber { get; set; }

        public string ContainerType { get; set; }

        public string BatchExpiryDate { get; set; }

        public string ValveExpiryDate1 { get; set; }

        public string ValveExpiryDate2 { get; set; }

        public string StockType { get; set; }
    }
}
