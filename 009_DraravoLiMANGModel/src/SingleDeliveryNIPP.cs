/*
 * Defines the XML shape of one NIPP delivery upload for XmlSerializer, also rooted at an element
 * named Deliver in no namespace. Ships and Returns carry no attribute marker, so they become child
 * elements and are left out when null. The other thirteen string properties become attributes of
 * Deliver. Each property reads and writes its own private field with no checks, so values reach
 * the XML exactly as set.
 */
using System;
using System.Xml.Serialization;
namespace Draravo.LiMA_NG.Model
{
    #region New NIPP upload format

    /// <summary>
    /// Shares the root name Deliver with the STO format, so a document alone does not say which
    /// class to read it with; the reader must choose the XmlSerializer type.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Deliver", Namespace = "", IsNullable = false)]
    public class SingleDeliveryNIPP
    {

        private SingleDeliverShipsNIPP shipsField;

        private SingleDeliverReturnsNIPP returnsField;

        private string sequenceField;

        private string autoLUField;

        private string custLocCodeField;

        private string customerNameField;

        private string delNbrScannedField;

        private string deliveryDateField;

        private string deliveryNbrField;

        private string plantField;

        private string referenceField;

        private string typeidField;

        private string userIdField;

        private string returnRefField;

        private string versionField;

        /// <summary>
        /// Unlike the STO format, there is no QuantityDiscrepencies list and no Text member, so
        /// loose text inside Deliver is not kept on read.
        /// </summary>
        public SingleDeliverShipsNIPP Ships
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

        public SingleDeliverReturnsNIPP Returns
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
        /// An attribute whose value is null is omitted; for example, leaving Sequence unset writes
        /// a Deliver element without a Sequence attribute.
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

        /// <summary>
        /// CustLocCode and CustomerName put the customer's identity into the upload itself, which
        /// the STO root format does not carry.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustLocCode
        {
            get
            {
                return this.custLocCodeField;
            }
            set
            {
                this.custLocCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerName
        {
            get
            {
                return this.customerNameField;
            }
            set
            {
                this.customerNameField = value;
            }
        }

        /// <summary>
        /// Held apart from DeliveryNbr; nothing here checks that the scanned number matches the
        /// delivery number.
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

        /// <summary>
        /// A text attribute; no date format is checked or applied here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryDate
        {
            get
            {
                return this.deliveryDateField;
            }
            set
            {
                this.deliveryDateField = value;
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

        /// <summary>
        /// Reference and ReturnRef have separate backing fields, so they can hold different values.
        /// In the STO format only Reference exists, and it is backed by a field named
        /// returnRefField.
        /// </summary>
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

    }
    #endregion
}
