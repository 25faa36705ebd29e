/*
 * Defines the XML shape of one STO delivery upload for XmlSerializer, with a root element named
 * Deliver in no namespace. The root holds Ships and Returns, each a container with Serials and
 * NonSerials lists, plus a QuantityDiscrepencies list. Each list is written as a wrapper element
 * with one Item child per entry. Scalar values are strings written as attributes, so callers must
 * format numbers, dates and flags before serializing. Each class is a field-backed property bag
 * with no validation, so a value is written exactly as it was set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Draravo.LiMA_NG.Model
{

    #region New STO upload format


    /// <summary>
    /// AnonymousType keeps this class from appearing as a named type in a generated schema. XmlRoot
    /// makes the document element Deliver with an empty namespace, and IsNullable=false means a
    /// null root is never written as an xsi:nil element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Deliver", Namespace = "", IsNullable = false)]
    public class SingleDeliverySTOUploadFormat
    {

        /// <summary>
        /// Ships, Returns and QuantityDiscrepencies are the only child elements of Deliver. For
        /// example, a filled instance gives a Deliver element holding a Ships child, which in turn
        /// holds a Serials element with one Item per serial. Any of the three left null is left out
        /// of the output.
        /// </summary>
        private SingleSTODeliverShips shipsField;

        private SingleSTODeliverReturns returnsField;

        /// <summary>
        /// Not initialised, so QuantityDiscrepencies stays null until set, and XmlSerializer then
        /// omits the whole QuantityDiscrepencies element.
        /// </summary>
        private List<SingleSTOQuantityDiscrepencies> stoQuantity;

        /// <summary>
        /// On read, this receives any loose text inside the Deliver element. On write, its parts
        /// are written back in order as text content, with no separator between them.
        /// </summary>
        private string[] textField;

        /// <summary>
        /// Backs the Reference attribute. The XML name comes from the property, so no attribute
        /// named ReturnRef appears in this format.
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

        private string customerPONumberField;

        /// <summary>
        /// Ships has no attribute marker, so it becomes a child element rather than an attribute.
        /// </summary>
        public SingleSTODeliverShips Ships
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

        public SingleSTODeliverReturns Returns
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

        /// <summary>
        /// Written as a QuantityDiscrepencies wrapper with one Item child per entry.
        /// IsNullable=false means a null entry in the list is skipped rather than written as
        /// xsi:nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(ElementName = "Item", IsNullable = false)]
        public List<SingleSTOQuantityDiscrepencies> QuantityDiscrepencies
        {
            get
            {
                return this.stoQuantity;
            }
            set
            {
                this.stoQuantity = value;
            }
        }

        /// <summary>
        /// Because this is the XmlText member, the Deliver element can carry mixed content: text
        /// alongside its child elements.
        /// </summary>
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

        /// <summary>
        /// This and the following string properties are attributes of Deliver. An attribute whose
        /// value is null is left out entirely; for example, an unset Sequence gives a Deliver
        /// element with no Sequence attribute.
        /// </summary>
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

        /// <summary>
        /// Held apart from DeliveryNbr, so the two can differ; nothing here compares them.
        /// </summary>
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
        /// <summary>
        /// A plain string attribute; no version format is checked here.
        /// </summary>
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
    /// Container for the Ships element. Serials lists items identified by a serial, NonSerials
    /// lists items identified by an id with a quantity, and Qty is a separate string attribute that
    /// nothing here derives from the two lists.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SingleSTODeliverShips
    {

        /// <summary>
        /// Both lists start null. A null list drops its wrapper element, while an empty list is
        /// written as an empty Serials or NonSerials element.
        /// </summary>
        private List<SingleSTODeliverShipsItem> serialsField;

        private List<SingleSTODeliverShipsNonSerialsItem> nonSerialsField;

        private string[] textField;

        private string qtyField;

        /// <summary>
        /// Entries in both lists are written as elements named Item. Only the wrapper name, Serials
        /// or NonSerials, tells the two kinds apart on read, so renaming either property changes
        /// which list the items are read into.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<SingleSTODeliverShipsItem> Serials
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
        public List<SingleSTODeliverShipsNonSerialsItem> NonSerials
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

        /// <summary>
        /// Qty is text, so a count such as 3 is written as the characters 3 and must be formatted
        /// by the caller.
        /// </summary>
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
    /// Describes one serialized item as twelve string attributes of an Item element. Ships and
    /// Returns both use this class, so any change here alters both sections.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SingleSTODeliverShipsItem
    {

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

        /// <summary>
        /// XmlSerializer reads only the public property, so the private field name has no effect on
        /// the output.
        /// </summary>
        private string complaintReason;

        /// <summary>
        /// UTC, Dateofevent and Timeofevent are separate strings. Nothing here combines or checks
        /// them, so the caller chooses their formats and keeps them consistent.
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
        /// Empty and Manualentered are flags held as text, so any string, not only a boolean form,
        /// is accepted and written.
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
        /// DeliveryItemNumber also appears on non-serial items and on quantity discrepancies. All
        /// of these are plain strings with no enforced link, so matching them up is left to the
        /// caller.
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

    /// <summary>
    /// Carries the same attributes as the serial item, except that Serial is replaced by
    /// NonSerialId and Qty. One entry therefore carries a quantity instead of a single serial,
    /// giving thirteen attributes in all.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SingleSTODeliverShipsNonSerialsItem
    {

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

        /// <summary>
        /// Qty is a string, so a value such as 2.5 passes through unchecked; no parsing happens
        /// here.
        /// </summary>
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

    /// <summary>
    /// Has the same shape as SingleSTODeliverShips and reuses its item classes, so returned Serials
    /// and NonSerials items carry exactly the same attributes as shipped ones, under a Returns
    /// element instead of Ships.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SingleSTODeliverReturns
    {

        /// <summary>
        /// These lists also start null, so Returns without items omits the Serials and NonSerials
        /// wrappers.
        /// </summary>
        private List<SingleSTODeliverShipsItem> serialsField;

        private List<SingleSTODeliverShipsNonSerialsItem> nonSerialsField;

        private string[] textField;

        /// <summary>
        /// This Qty is independent of the Ships Qty; nothing here nets returns against shipments.
        /// </summary>
        private string qtyField;

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<SingleSTODeliverShipsItem> Serials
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
        public List<SingleSTODeliverShipsNonSerialsItem> NonSerials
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
    /// Describes one Item of the QuantityDiscrepencies list. Four string values are written as
    /// attributes, while four nullable ids are kept only on the object in memory.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class SingleSTOQuantityDiscrepencies
    {

        private string deliveryItemNumberField;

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
        /// XmlIgnore keeps this id out of the XML, so only DIFOTCode is sent. XmlSerializer also
        /// cannot write a Nullable&lt;int&gt; as an attribute, so marking it XmlAttribute would
        /// make building the serializer fail.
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
        /// An amount held as text and paired with the unit in SalesUOM; no numeric check is made.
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
        /// Like DIFOTID, this is ignored by the serializer. MaterialId, DeliveryId and TripId let
        /// code hold related ids on the object without them appearing in the upload.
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

    #endregion    

}
