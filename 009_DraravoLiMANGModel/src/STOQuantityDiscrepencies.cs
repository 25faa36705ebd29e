/*
 * Holds one Item of the QuantityDiscrepencies list under STODeliver. Only four members reach the
 * XML, all as string attributes: DeliveryItemNumber, DIFOTCode, QuantityNotDelivered and SalesUOM.
 * The four nullable integers, DIFOTID, MaterialId, DeliveryId and TripId, carry XmlIgnore and
 * exist only in memory. They are therefore null right after deserializing, and they are dropped
 * when the object is serialized.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class STOQuantityDiscrepencies
    {

        private string deliveryItemNumberField;

        /// <summary>
        /// Nullable, so an id that was never set reads as null rather than 0.
        /// </summary>
        private int? dIFOTId;

        private string dIFOTCode;

        private string quantityNotDelivered;

        private string salesUOM;

        private int? materialid;
        private int? deliveryId;
        private int? tripId;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryItemNumber
        {
            get
            {
                return this.deliveryItemNumberField;
            }
            set
            {
                this.deliveryItemNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DIFOTCode
        {
            get
            {
                return this.dIFOTCode;
            }
            set
            {
                this.dIFOTCode = value;
            }
        }

        /// <summary>
        /// Because of XmlIgnore, a DIFOTID attribute in the input is not read into this property,
        /// even though DIFOTCode beside it is.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int? DIFOTID
        {
            get
            {
                return this.dIFOTId;
            }
            set
            {
                this.dIFOTId = value;
            }
        }

        /// <summary>
        /// A quantity such as "2.5" and its unit in SalesUOM stay as separate raw strings; no
        /// conversion or check ties them together.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string QuantityNotDelivered
        {
            get
            {
                return this.quantityNotDelivered;
            }
            set
            {
                this.quantityNotDelivered = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SalesUOM
        {
            get
            {
                return this.salesUOM;
            }
            set
            {
                this.salesUOM = value;
            }
        }

        /// <summary>
        /// MaterialId, DeliveryId and TripId, like DIFOTID, are ignored by the serializer and must
        /// be filled by other code after reading.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int? MaterialId
        {
            get
            {
                return this.materialid;
            }
            set
            {
                this.materialid = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int? DeliveryId
        {
            get
            {
                return this.deliveryId;
            }
            set
            {
                this.deliveryId = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int? TripId
        {
            get
            {
                return this.tripId;
            }
            set
            {
                this.tripId = value;
            }
        }
    }
}
