/*
 * Maps the Deliver XML root element onto objects for XmlSerializer. Attributes on the root become
 * string properties. The Ships and Returns child elements become STODeliverShips and
 * STODeliverReturns. The QuantityDiscrepencies wrapper becomes a list of STOQuantityDiscrepencies
 * entries, and any loose text directly inside the root is collected into Text. Each property is a
 * plain get/set over its own field with no validation, defaults or parsing, so every value,
 * numbers included, travels as the raw attribute string.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// The root element is named Deliver with no namespace. SingleDeliver declares the same root
    /// name, so which class a document is read into depends only on the type the XmlSerializer was
    /// built for, not on anything in the XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Deliver", Namespace = "", IsNullable = false)]
    public class STODeliver
    {

        private STODeliverShips shipsField;

        private STODeliverReturns returnsField;

        /// <summary>
        /// Each entry is written and read as an Item element inside a QuantityDiscrepencies
        /// wrapper. The field starts out null, so code that builds a Deliver by hand must assign a
        /// list before adding entries.
        /// </summary>
        private List<STOQuantityDiscrepencies> stoQuantity;

        private string[] textField;

        /// <summary>
        /// Holds the value written and read as the Reference attribute.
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
        /// With no serialization attribute this maps to a child element named Ships, and a null
        /// value leaves the element out of the output.
        /// </summary>
        public STODeliverShips Ships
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

        public STODeliverReturns Returns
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

        [System.Xml.Serialization.XmlArrayItemAttribute(ElementName = "Item", IsNullable = false)]
        public List<STOQuantityDiscrepencies> QuantityDiscrepencies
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
        /// XmlText on a string array collects the text nodes that sit directly inside Deliver, one
        /// string per text run; text inside child elements is not included.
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
        /// Every attribute from here down is named exactly after its property, case included, and
        /// kept as a string. A value such as "0012" therefore round-trips unchanged, renaming a
        /// property changes the XML it accepts, and a null property omits its attribute.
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
}
