/*
 * Maps a delivery XML document onto objects through XmlSerializer. A Deliver root with header
 * attributes holds one Ships and one Returns element, and each lists serial-tracked items and
 * quantity-only items under wrapper elements whose children are named Item. Ships and Returns
 * share the same item classes, so a field added to DeliverSerialsItem or DeliverNonSerialsItem
 * appears in both sections. Every scalar property, counts and times included, is a string, so
 * nothing is parsed or validated on load. Callers convert and check values themselves, and an
 * attribute absent from the XML leaves its property null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// The root element takes the class name Deliver and no namespace, so Deserialize throws
    /// InvalidOperationException on a document whose root has another name or carries a namespace;
    /// AnonymousType marks the type as having no named schema type of its own.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Deliver
    {

        /// <summary>
        /// Stays null when the document has no Ships child element, and Serials or NonSerials
        /// inside it can be null as well, so readers must check each level before walking items.
        /// </summary>
        private DeliverShips shipsField;

        private DeliverReturns returnsField;

        private string[] textField;

        private float qtyField;

        private string returnRefField;

        private string versionField;

        private string plantField;

        private string autoLUField;

        private string typeidField;

        private string delNbrScannedField;

        private string userIdField;

        private string deliveryNbrField;

        private string sequenceField;

        private string referenceField;

        /// <summary>
        /// Nothing here allocates this list: it is null until a caller assigns one or until a
        /// QuantityDiscrepencies element is read during deserialization.
        /// </summary>
        private List<SingleDeliverQuantityDiscrepencies> quantityDiscrepenciesField;

        private string DIFOTCodeField;


        /// <summary>
        /// Carries no XML attribute marker, so it is written as a child element named Ships;
        /// Returns and QuantityDiscrepencies work the same way, which makes these three the only
        /// child elements of Deliver, while every marked string below becomes an attribute.
        /// </summary>
        public DeliverShips Ships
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

        public DeliverReturns Returns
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
        /// XmlText gathers any loose text nodes sitting directly inside the Deliver element into
        /// this array, and on writing each entry is emitted as text among the child elements rather
        /// than as an element of its own.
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
        /// XmlAttribute writes the value as an attribute of the Deliver element named after the
        /// property, and a null value writes no attribute at all, so absent and null round-trip to
        /// the same thing.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ReturnRef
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

        /// <summary>
        /// Kept as text, so ordering or numeric comparison needs a conversion first; compared as
        /// strings, "10" sorts before "9", which would misorder sequences read straight from this
        /// property.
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
                return this.referenceField;
            }
            set
            {
                this.referenceField = value;
            }
        }

        /// <summary>
        /// The property name is the attribute name in the XML, so renaming this or any other mapped
        /// property changes the document format unless an explicit name is passed to the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DIFOTCode
        {
            get
            {
                return this.DIFOTCodeField;
            }
            set
            {
                this.DIFOTCodeField = value;
            }
        }
        /// <summary>
        /// With no XmlArrayItem marker, the list is written as a QuantityDiscrepencies wrapper
        /// element whose children are named after the element type,
        /// SingleDeliverQuantityDiscrepencies; an empty list writes an empty wrapper, while a null
        /// list writes nothing, so readers cannot tell null from a missing element.
        /// </summary>
        public List<SingleDeliverQuantityDiscrepencies> QuantityDiscrepencies
        {
            get
            {
                return this.quantityDiscrepenciesField;
            }
            set
            {
                this.quantityDiscrepenciesField = value;
            }
        }
    }

    /// <summary>
    /// Shape of the Ships element: a Serials array and a NonSerials array, each under its own
    /// wrapper, plus a Qty attribute and loose text content.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DeliverShips
    {

        /// <summary>
        /// Null when the Serials wrapper element is absent from the XML; a wrapper with no Item
        /// children yields an empty array instead.
        /// </summary>
        private DeliverSerialsItem[] serialsField;

        private DeliverNonSerialsItem[] nonSerialsField;


        private string[] textField;

        private string qtyField;
        /// <summary>
        /// XmlArrayItem makes the XML a Serials wrapper element holding one Item child per array
        /// entry; IsNullable=false means a null entry is skipped when writing rather than emitted
        /// as a nil element, so the count in the XML can be smaller than the array length.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public DeliverSerialsItem[] Serials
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
        public DeliverNonSerialsItem[] NonSerials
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
        /// Held as the raw attribute text; a caller summing quantities must parse it, and a missing
        /// attribute gives null rather than 0, so parsing code has to handle null as well as
        /// non-numeric text.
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
    /// One serial-tracked item, read from an Item element under Serials in either Ships or Returns;
    /// every field is a plain attribute string with no conversion.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DeliverSerialsItem
    {

        private string manualenteredField;

        private string dateofeventField;

        private string gasCodeField;

        private string emptyField;

        private string timeofeventField;

        private string serialField;

        private string utcField;
        private string ownerField;

        private string complaint;

        private string isTempTag;

        private string batchNumber;

       

        private string variableVolumeField;

        /// <summary>
        /// Flag-like values such as this one, Empty, IsTempTag and Complaint are strings, so the
        /// serializer applies no boolean parsing and the code reading them decides which text
        /// counts as set.
        /// </summary>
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
        public string IsTempTag
        {
            get
            {
                return this.isTempTag;
            }
            set
            {
                this.isTempTag = value;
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

        /// <summary>
        /// Date, time and UTC are three separate string attributes with no format enforced here;
        /// turning them into one point in time is left to the code that reads them.
        /// </summary>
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
        public string BatchNumber
        {
            get
            {
                return this.batchNumber;
            }
            set
            {
                this.batchNumber = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UTC
        {
            get
            {
                return this.utcField;
            }
            set
            {
                this.utcField = value;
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
        public string Complaint
        {
            get
            {
                return this.complaint;
            }
            set
            {
                this.complaint = value;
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
    }

    /// <summary>
    /// One quantity-based item without a serial number; it carries Qty, NonSerialId and TankId
    /// where the serial class has Serial, Owner and IsTempTag, and shares the remaining attributes
    /// with it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DeliverNonSerialsItem
    {

        private string qtyField;

        private string manualenteredField;

        private string dateofeventField;

        private string gasCodeField;

        private string emptyField;

        private string timeofeventField;

        private string utcField;

        private string batchNumberField;

        private string nonSerialIdField;

        private string complaint;

        private string variableVolumeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UTC
        {
            get
            {
                return this.utcField;
            }
            set
            {
                this.utcField = value;
            }
        }

        /// <summary>
        /// A string like the other quantities, so "2.5" and "abc" load equally well; validation
        /// happens only where the value is converted.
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
        public string Complaint
        {
            get
            {
                return this.complaint;
            }
            set
            {
                this.complaint = value;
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
        /// Auto-property with no explicit backing field but the same attribute mapping, so it is
        /// written and read exactly like the field-backed properties above.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TankId
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Same members and mappings as DeliverShips but a separate class, so a change to one must be
    /// copied to the other to keep the Ships and Returns XML alike.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DeliverReturns
    {

        private DeliverSerialsItem[] serialsField;

        private DeliverNonSerialsItem[] nonSerialsField;

        private string[] textField;

        private string qtyField;
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public DeliverSerialsItem[] Serials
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
        public DeliverNonSerialsItem[] NonSerials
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

}
