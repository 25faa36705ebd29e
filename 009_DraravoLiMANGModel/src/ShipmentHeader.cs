/*
 * Gives the XML shape of a shipment header. Four values are written as attributes, while
 * DeliveryHeaders has no attribute marker and becomes a child element.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    public class ShipmentHeader
    {
        [XmlAttribute]
        public string UserId { get; set; }
        [XmlAttribute]
        public string PlantCode { get; set; }
        [XmlAttribute]
        public string DeviceSoftwareVersion { get; set; }
        [XmlAttribute]
        public string ShipmentNumber { get; set; } 
        public DeliveryHeaders DeliveryHeaders { get; set; }

    }
}
