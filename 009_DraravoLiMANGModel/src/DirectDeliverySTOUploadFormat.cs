/*
 * Describes a second, richer shape of the <Deliver> document for XmlSerializer. It uses the same
 * root name as DeliverNIPP, but adds a CustomerPONumber attribute, mixed text content and
 * List-based item collections. Ships and Returns again share one layout, each with <Serials> and
 * <NonSerials> lists of <Item> elements. Both item classes add UTC, BatchNumber, VariableVolume
 * and DeliveryItemNumber to the NIPP attributes; serial items also carry IsTempTag, and non-serial
 * items NonSerialId. Both root classes claim <Deliver> with no namespace, so a serializer for
 * either type accepts the other's documents. It ignores the attributes and elements its type
 * lacks, which means the class chosen decides what survives a round trip.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// IsNullable = false keeps a null instance from being written as an xsi:nil root element. The
    /// root name Deliver matches DeliverNIPP.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Deliver", Namespace = "", IsNullable = false)]
    public class DirectDeliverySTOUploadFormat
    {

        /// <summary>
        /// Backs &lt;Ships&gt;. It stays null when the element is absent and is omitted on output
        /// when null.
        /// </summary>
        private DirectDeliverySTOShips shipsField;

        private DirectDeliverySTOReturns returnsField;

        /// <summary>
        /// Backs the XmlText member: character data found directly inside &lt;Deliver&gt;, between
        /// or around its child elements, is collected here and written back as text. A null array
        /// writes no text.
        /// </summary>
        private string[] textField;

        private float? qtyField;

        /// <summary>
        /// Backs the Reference attribute, the same attribute name DeliverNIPP uses. The field name
        /// plays no part in the XML.
        /// </summary>
        private string returnRefField;

        private string versionField;

        private string plantField;

        private string autoLUField;

        private string typeidField;

        private string delNbrScannedField;

        private string userIdField;

        private string deliveryNbrField;

        private string sequenceField;

        /// <summary>
        /// Attribute absent from the NIPP shape, so a DeliverNIPP reader drops it.
        /// </summary>
        private string customerPONumberField;

        public DirectDeliverySTOShips Ships
        {
            get
            {
                return this.shipsField;
            }
            set
            {
                this.shipsField = value;
            }
        }

        public DirectDeliverySTOReturns Returns
        {
            get
            {
                return this.returnsField;
            }
            set
            {
                this.returnsField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Sequence
        {
            get
            {
                return this.sequenceField;
            }
            set
            {
                this.sequenceField = value;
            }
        }

        /// <summary>
        /// The property name sets the attribute name, so this reads and writes Reference="..." even
        /// though the backing field is named returnRefField.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Reference
        {
            get
            {
                return this.returnRefField;
            }
            set
            {
                this.returnRefField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryNbr
        {
            get
            {
                return this.deliveryNbrField;
            }
            set
            {
                this.deliveryNbrField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerPONumber
        {
            get
            {
                return this.customerPONumberField;
            }
            set
            {
                this.customerPONumberField = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UserId
        {
            get
            {
                return this.userIdField;
            }
            set
            {
                this.userIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DelNbrScanned
        {
            get
            {
                return this.delNbrScannedField;
            }
            set
            {
                this.delNbrScannedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Typeid
        {
            get
            {
                return this.typeidField;
            }
            set
            {
                this.typeidField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutoLU
        {
            get
            {
                return this.autoLUField;
            }
            set
            {
                this.autoLUField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Plant
        {
            get
            {
                return this.plantField;
            }
            set
            {
                this.plantField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
    }

    /// <summary>
    /// Unlike DeliverShipsNIPP, this section holds List&lt;T&gt; collections, so items can be
    /// appended after creation. The lists start null and must be assigned before the first Add.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DirectDeliverySTOShips
    {

        /// <summary>
        /// Null until assigned or filled by deserialization. Calling Add on a freshly constructed
        /// instance throws NullReferenceException.
        /// </summary>
        private List<DirectDeliverySTOSerialItem> serialsField;

        private List<DirectDeliverySTONonSerialItem> nonSerialsField;

        /// <summary>
        /// Character data appearing directly inside &lt;Ships&gt;, kept as mixed content the same
        /// way as on the root.
        /// </summary>
        private string[] textField;

        /// <summary>
        /// Section-level quantity. It is not derived from the lists and is written exactly as set.
        /// </summary>
        private string qtyField;

        /// <summary>
        /// Each entry becomes &lt;Item .../&gt; inside &lt;Serials&gt;, and no xsi:nil marker is
        /// written for an entry.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<DirectDeliverySTOSerialItem> Serials
        {
            get
            {
                return this.serialsField;
            }
            set
            {
                this.serialsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<DirectDeliverySTONonSerialItem> NonSerials
        {
            get
            {
                return this.nonSerialsField;
            }
            set
            {
                this.nonSerialsField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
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
    }

    /// <summary>
    /// Same members and XML mapping as DirectDeliverySTOShips. A layout change must be made in both
    /// classes to keep the sections alike.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DirectDeliverySTOReturns
    {

        private List<DirectDeliverySTOSerialItem> serialsField;

        private List<DirectDeliverySTONonSerialItem> nonSerialsField;

        private string[] textField;

        private string qtyField;

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<DirectDeliverySTOSerialItem> Serials
        {
            get
            {
                return this.serialsField;
            }
            set
            {
                this.serialsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<DirectDeliverySTONonSerialItem> NonSerials
        {
            get
            {
                return this.nonSerialsField;
            }
            set
            {
                this.nonSerialsField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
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

    }

    /// <summary>
    /// One &lt;Item&gt; in a &lt;Serials&gt; list, identified by Serial. Both the Ships and Returns
    /// lists use this class.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DirectDeliverySTOSerialItem
    {

        private string manualenteredField;

        private string dateofeventField;

        private string gasCodeField;

        private string emptyField;

        private string timeofeventField;

        private string serialField;

        /// <summary>
        /// Held as text next to Dateofevent and Timeofevent. Nothing here converts between these
        /// values or checks that they agree.
        /// </summary>
        private string uTCField;

        private string ownerField;

        private string batchNumberField;

        private string variableVolumeField;

        /// <summary>
        /// Kept as a string, so leading zeros or other formatting written by the producer are
        /// preserved exactly.
        /// </summary>
        private string deliveryItemNumberField;
        /// <summary>
        /// Plain backing field for Complaint, named without the Field suffix. The XML attribute
        /// name still comes from the property.
        /// </summary>
        private string complaint;
        /// <summary>
        /// Backs IsTempTag. It is held as a string, so how the flag is encoded is left to producer
        /// and consumer.
        /// </summary>
        private string isTempTag;

        /// <summary>
        /// Attribute named exactly UTC, in upper case as the property is spelled.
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
        public string Complaint
        {
            get { return complaint; }
            set { complaint = value; }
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
        /// Present only on serial items. DirectDeliverySTONonSerialItem has no IsTempTag, so it
        /// cannot carry this attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsTempTag
        {
            get { return isTempTag; }
            set { isTempTag = value; }
        }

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
    }

    /// <summary>
    /// Counterpart of DirectDeliverySTOSerialItem for &lt;Item&gt; entries under
    /// &lt;NonSerials&gt;. NonSerialId and Qty take the place of Serial, and there is no IsTempTag.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DirectDeliverySTONonSerialItem
    {

        /// <summary>
        /// String quantity, written and read unparsed, so a value like 1.5 or a blank passes
        /// through unchanged.
        /// </summary>
        private string qtyField;

        private string manualenteredField;

        private string dateofeventField;

        private string gasCodeField;

        private string emptyField;

        private string timeofeventField;

        private string uTCField;

        private string batchNumberField;

        /// <summary>
        /// Identifies a non-serial item in place of Serial. A null value omits the attribute.
        /// </summary>
        private string nonSerialIdField;

        private string ownerField;

        private string variableVolumeField;

        private string deliveryItemNumberField;
        /// <summary>
        /// Plain backing field for Complaint. The attribute name comes from the property, not from
        /// this field.
        /// </summary>
        private string complaint;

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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Complaint
        {
            get { return complaint; }
            set { complaint = value; }
        }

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
