/*
 * Holds one Item of a Serials list under STODeliverShips or STODeliverReturns as a flat set of
 * string attributes. These are a Serial value plus event date, event time, UTC, gas code, empty,
 * manual-entry, owner, batch, variable-volume, delivery-item-number and complaint-reason values.
 * Each value is stored and returned unchanged, so date and time formats, flags and numbers are
 * whatever the sender wrote.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class STODeliverShipsItem
    {

        /// <summary>
        /// The serializer works from the public properties, not from these private fields, so the
        /// field order here has no effect on the XML.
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

        private string deliveryItemNumberField;

        private string complaintReason;

        /// <summary>
        /// Attribute names match property names exactly, so the XML must spell Timeofevent,
        /// Dateofevent and UTC that way; a null property is simply not written.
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
        /// Empty and Manualentered are strings rather than booleans, so callers comparing them must
        /// match the sender's exact spelling of the flag.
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
        /// Owner and BatchNumber are written and read in this class, whereas SingleDeliverShipsItem
        /// marks the same members XmlIgnore.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        /// <summary>
        /// DeliveryItemNumber stays text; STOQuantityDiscrepencies has an attribute of the same
        /// name, but nothing here links an item to a discrepancy entry.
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
    }
}
