/*
 * Holds one Item of a NonSerials list under STODeliverShips or STODeliverReturns. It carries the
 * same string attributes as STODeliverShipsItem, except that NonSerialId and Qty stand where that
 * class has Serial. Values are kept verbatim with no parsing, range checks or defaults. Owner and
 * BatchNumber are serialized here, unlike in SingleDeliverShipsNonSerialsItem.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class STODeliverShipsNonSerialsItem
    {

        /// <summary>
        /// Qty is a string, so a count of 3 arrives as "3"; it is never parsed, and zero, negative
        /// or non-numeric text passes through unchanged.
        /// </summary>
        private string qtyField;
        private string manualenteredField;

        private string dateofeventField;

        private string gasCodeField;

        private string emptyField;

        private string timeofeventField;

        private string uTCField;

        private string batchNumberField;

        private string nonSerialIdField;

        private string ownerField;

        private string variableVolumeField;

        private string deliveryItemNumberField;

        private string complaintReason;

        /// <summary>
        /// Each attribute is named exactly after its property, so renaming a property changes the
        /// XML it reads and writes, and a null value omits the attribute.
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
        public string Qty
        {
            get
            {
                return this.qtyField;
            }
            set
            {
                this.qtyField = value;
            }
        }

        /// <summary>
        /// NonSerialId is the only identifying attribute in this class; there is no Serial member,
        /// so a Serial attribute on a NonSerials Item is not read.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NonSerialId
        {
            get
            {
                return this.nonSerialIdField;
            }
            set
            {
                this.nonSerialIdField = value;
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
        /// Owner and BatchNumber reach the XML here; the matching members of
        /// SingleDeliverShipsNonSerialsItem carry XmlIgnore and do not.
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
        /// Kept as text, with no link enforced to the DeliveryItemNumber of any
        /// STOQuantityDiscrepencies entry.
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
