/*
 * Holds one Item of a Serials list under SingleDeliverShips or SingleDeliverReturns as string
 * attributes. It has the same members as STODeliverShipsItem, but Owner and BatchNumber are marked
 * XmlIgnore, so they never appear in this class's XML. Every other value is stored and returned
 * unchanged, with no parsing of dates, times, flags or numbers.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SingleDeliverShipsItem
    {

        /// <summary>
        /// The private fields are not serialized; only the public properties below shape the XML.
        /// </summary>
        private string manualenteredField;

        private string dateofeventField;

        private string gasCodeField;

        private string emptyField;

        private string timeofeventField;

        private string serialField;

        private string uTCField;

        private string ownerField;

        private string batchNumberField;

        private string variableVolumeField;

        private string complaintReason;
        private string deliveryItemNumberField;

        /// <summary>
        /// Attribute names match property names exactly, so UTC, Timeofevent and Dateofevent must
        /// be spelled that way in the XML, and a null value omits the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UTC
        {
            get
            {
                return this.uTCField;
            }
            set
            {
                this.uTCField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Serial
        {
            get
            {
                return this.serialField;
            }
            set
            {
                this.serialField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GasCode
        {
            get
            {
                return this.gasCodeField;
            }
            set
            {
                this.gasCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Timeofevent
        {
            get
            {
                return this.timeofeventField;
            }
            set
            {
                this.timeofeventField = value;
            }
        }

        /// <summary>
        /// Empty and Manualentered are strings, not booleans, so comparisons must match the
        /// sender's exact text.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Empty
        {
            get
            {
                return this.emptyField;
            }
            set
            {
                this.emptyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Dateofevent
        {
            get
            {
                return this.dateofeventField;
            }
            set
            {
                this.dateofeventField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Manualentered
        {
            get
            {
                return this.manualenteredField;
            }
            set
            {
                this.manualenteredField = value;
            }
        }

        /// <summary>
        /// XmlIgnore takes effect over XmlAttribute, so Owner is neither written nor read. It stays
        /// null after deserializing, even when the XML has an Owner attribute, and any value set in
        /// code is dropped on output.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Owner
        {
            get
            {
                return this.ownerField;
            }
            set
            {
                this.ownerField = value;
            }
        }

        /// <summary>
        /// BatchNumber is ignored in the same way as Owner, whereas STODeliverShipsItem serializes
        /// both.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string BatchNumber
        {
            get
            {
                return this.batchNumberField;
            }
            set
            {
                this.batchNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VariableVolume
        {
            get
            {
                return this.variableVolumeField;
            }
            set
            {
                this.variableVolumeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ComplaintReason
        {
            get
            {
                return this.complaintReason;
            }
            set
            {
                this.complaintReason = value;
            }
        }

        /// <summary>
        /// Kept as text; nothing here ties it to a discrepancy entry with the same number.
        /// </summary>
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
    }
}
