/*
 * Defines the object graph that XmlSerializer maps to and from a <Deliver> document in the NIPP
 * shape. The root holds string attributes and optional <Ships> and <Returns> children. Each of
 * those holds a <Serials> list and a <NonSerials> list of <Item> elements. Ships and Returns share
 * one member layout and reuse the same two item classes, so an item is written the same way in
 * either section. Serial items carry a Serial attribute where non-serial items carry Qty. Every
 * attribute value is a string, so numbers, dates and flags pass through unparsed and their format
 * is set by whoever fills or reads the object.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// AnonymousType keeps this class from becoming a named schema type. XmlRoot maps it to a
    /// top-level &lt;Deliver&gt; element with no namespace, so XmlSerializer rejects a document
    /// whose root has another name or carries a namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("Deliver", Namespace = "")]
    public class DeliverNIPP
    {
        /// <summary>
        /// Backs the &lt;Ships&gt; child element. A null value leaves the element out of the
        /// output, and a document without &lt;Ships&gt; deserializes with this still null, so
        /// readers must check it before use.
        /// </summary>
        private DeliverShipsNIPP shipsField;

        /// <summary>
        /// Backs &lt;Returns&gt;. It is written after &lt;Ships&gt; because XmlSerializer follows
        /// member declaration order. A null value omits the element.
        /// </summary>
        private DeliverReturnsNIPP returnsField;

        /// <summary>
        /// Each string field from here down backs one attribute of &lt;Deliver&gt;. A null value
        /// omits the attribute on output, and a missing attribute reads back as null, so an absent
        /// attribute stays distinguishable from an empty one.
        /// </summary>
        private string sequenceField;

        private string autoLUField;

        private string delNbrScannedField;

        private string deliveryNbrField;

        private string plantField;

        private string referenceField;

        private string typeidField;

        private string userIdField;

        private string versionField;

        public DeliverShipsNIPP Ships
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

        public DeliverReturnsNIPP Returns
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
        /// An XmlAttribute with no name takes the property name, so this is written as
        /// Sequence="..." and renaming the property changes the wire format. The same holds for
        /// every attribute below.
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
        /// XML attribute names are case-sensitive, so only an attribute spelled exactly Typeid
        /// fills this property.
        /// </summary>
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
    /// XmlType("Ships") names only the XML type. The element name still comes from the
    /// DeliverNIPP.Ships property. DeliverReturnsNIPP repeats this layout member for member.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute("Ships")]
    public class DeliverShipsNIPP
    {
        /// <summary>
        /// A null array omits the &lt;Serials&gt; wrapper entirely, while an empty array writes an
        /// empty &lt;Serials /&gt; element.
        /// </summary>
        private DeliverSerialsItemNIPP[] serialsField;

        private DeliverNonSerialsItemNIPP[] nonSerialsField;

        /// <summary>
        /// Section-level Qty attribute. Nothing here derives it from the item arrays, so whatever
        /// string the caller sets is written as is.
        /// </summary>
        private string qtyField;

        /// <summary>
        /// XmlArrayItem writes each entry as &lt;Item .../&gt; inside a &lt;Serials&gt; wrapper.
        /// IsNullable = false means no xsi:nil marker is emitted for an entry.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public DeliverSerialsItemNIPP[] Serials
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

        /// <summary>
        /// Uses the same &lt;Item&gt; element name as Serials. Only the enclosing &lt;Serials&gt;
        /// or &lt;NonSerials&gt; wrapper decides which item class an &lt;Item&gt; is read into.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public DeliverNonSerialsItemNIPP[] NonSerials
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
    /// One &lt;Item&gt; under a &lt;Serials&gt; wrapper, identified by its Serial attribute. Both
    /// the Ships and Returns sections use this class.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DeliverSerialsItemNIPP
    {
        /// <summary>
        /// Date and time of the event are kept as two separate strings with no parsing, so they
        /// arrive in whatever format the producer wrote.
        /// </summary>
        private string dateofeventField;

        private string emptyField;

        private string gasCodeField;

        private string manualenteredField;

        private string ownerField;

        private string serialField;

        private string timeofeventField;

        private string complaintField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Complaint
        {
            get
            {
                return this.complaintField;
            }
            set
            {
                this.complaintField = value;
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
    }

    /// <summary>
    /// Same attributes as DeliverSerialsItemNIPP, except Qty takes the place of Serial.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DeliverNonSerialsItemNIPP
    {
        private string dateofeventField;

        private string emptyField;

        private string gasCodeField;

        private string manualenteredField;

        private string ownerField;

        /// <summary>
        /// Held as a string, so a fractional or non-numeric quantity passes through without any
        /// check.
        /// </summary>
        private string qtyField;

        private string timeofeventField;

        private string complaintField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Complaint
        {
            get
            {
                return this.complaintField;
            }
            set
            {
                this.complaintField = value;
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
    }

    /// <summary>
    /// Member-for-member copy of DeliverShipsNIPP under the XML type name Returns. A layout change
    /// made to one section has to be repeated in the other to keep both shapes alike.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute("Returns")]
    public class DeliverReturnsNIPP
    {
        private DeliverSerialsItemNIPP[] serialsField;

        private DeliverNonSerialsItemNIPP[] nonSerialsField;

        private string qtyField;

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public DeliverSerialsItemNIPP[] Serials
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
        public DeliverNonSerialsItemNIPP[] NonSerials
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
