/*
 * Maps the same Deliver root element as STODeliver but with a different set of child types. Ships
 * and Returns become SingleDeliverShips and SingleDeliverReturns, which add LDBMaterials and
 * Concentrators members, and on Ships a ServiceAudits member as well. The root also carries an
 * extra DIFOTCode attribute. Loose text goes to Text, every other root value is a raw string
 * attribute, and the properties are plain accessors with no checks.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Deliver", Namespace = "", IsNullable = false)]
    public class SingleDeliver
    {

        private SingleDeliverShips shipsField;

        private SingleDeliverReturns returnsField;

        /// <summary>
        /// There is no XmlArrayItem attribute here, so entries are not named Item as in STODeliver
        /// but take the serializer's default item name derived from
        /// SingleDeliverQuantityDiscrepencies. A list written through one class is therefore not
        /// read into this list by the other.
        /// </summary>
        private List<SingleDeliverQuantityDiscrepencies> quantityDiscrepenciesField;

        private string[] textField;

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
        /// STODeliver has no root-level DIFOTCode; there the code appears only on each discrepancy
        /// entry.
        /// </summary>
        private string DIFOTCodeField;



        /// <summary>
        /// This maps to a child element named Ships, and a null value leaves the element out of the
        /// output.
        /// </summary>
        public SingleDeliverShips Ships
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

        public SingleDeliverReturns Returns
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

        /// <summary>
        /// Collects text nodes directly inside Deliver, one string per text run, excluding text
        /// within child elements.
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

        /// <summary>
        /// Written as a DIFOTCode attribute on the root; it is left out when null.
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
        /// These attributes are named exactly after their properties and kept as strings, so
        /// leading zeros survive and renaming a property changes the XML contract.
        /// </summary>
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
