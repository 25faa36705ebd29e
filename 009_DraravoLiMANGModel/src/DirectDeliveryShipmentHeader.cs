/*
 * Shapes the XML shipment message. The ShipmentHeader root carries attributes for the user, the
 * plant, the software version and the shipment number. Inside it, a DeliveryHeaders element holds
 * one DeliveryHeader, and that holds a DeliveryItems element with one DeliveryItem per list entry.
 * Most values are XML attributes and every leaf value is a string, so callers format numbers,
 * dates and flags before serializing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// XmlRoot names the root ShipmentHeader instead of the class name and puts it in no namespace.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot("ShipmentHeader", Namespace = "", IsNullable = false)]
    public class DirectDeliveryShipmentHeader
    {
        /// <summary>
        /// An attribute whose value is null is left out of the output.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserId { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PlantCode { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceSoftwareVersion { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ShipmentNumber { get; set; }
        /// <summary>
        /// Holds a single DeliveryHeader, so one message carries one delivery.
        /// </summary>
        public DirectDeliveryDeliveryHeaders DeliveryHeaders { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class DirectDeliveryDeliveryHeaders
    {
        public DirectDeliveryDeliveryHeader DeliveryHeader { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class DirectDeliveryDeliveryHeader
    {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliverySequenceNumber { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryNumber { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerNo { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OrderType { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SalesOrganisation { get; set; }

        /// <summary>
        /// The totals are written as given and are not summed from the items.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TotalShipped { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TotalReturned { get; set; }
        public DirectDeliveryDeliveryItems DeliveryItems { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class DirectDeliveryDeliveryItems
    {
        /// <summary>
        /// Naming the XmlElement makes each list entry a DeliveryItem element directly inside
        /// DeliveryItems, with no extra wrapper; a null or empty list writes no DeliveryItem
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DeliveryItem")]
        public List<DirectDeliveryDeliveryItem> DeliveryItem { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class DirectDeliveryDeliveryItem
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryItemNumber { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UTCOffset { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsReturn { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsFull { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MaterialCode { get; set; }

        /// <summary>
        /// Flags such as IsReturn, IsFull and the scan markers are strings, so the text written is
        /// whatever the caller set.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WasMaterialCodeScanned { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TransactionDate { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TransactionTime { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WasBarodeScanned { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Quantity { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Volume { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BarcodeNo { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BatchNumber { get; set; }
    }
}
