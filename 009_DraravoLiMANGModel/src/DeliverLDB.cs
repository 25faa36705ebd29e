/*
 * XML shape for LDB delivery data. DeliverLDB writes the customer number as an attribute and one
 * "LDBMaterial" element per LDBItem. LDBItem carries its values as string attributes, including
 * barcode-scan state, serial, UTC offset and the transaction date and time.
 */
namespace Draravo.LiMA_NG.Model
{
    using System.Xml.Serialization;
    using System.Collections.Generic;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DeliverLDB {
        
        /// <summary>
        /// Null until assigned, so callers must set a list before adding items.
        /// </summary>
        private List<LDBItem> ldb_Item;
        
        private string customerNumber;
        
        private string sourceGeography;
        
        private string transactionKey;
        
        private string tripNumber;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerNumber {
            get {
                return this.customerNumber;
            }
            set {
                this.customerNumber = value;
            }
        }
        
        /// <summary>
        /// Items are written as repeated "LDBMaterial" sibling elements, with no wrapping list
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LDBMaterial")]
        public List<LDBItem> LDB_Item { get { return ldb_Item; } set { ldb_Item = value; } }
        
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class LDBItem {
        
        private string deliveryItemNumber;
        
        /// <summary>
        /// Backs MaterialCode, which is the XML attribute name.
        /// </summary>
        private string materialNumber;
        
        /// <summary>
        /// Held as a string rather than a bool, so the attribute text is exactly what the caller
        /// sets, with no true/false conversion.
        /// </summary>
        private string isBarcodeScanned;
        
        private string serial;
        
        private string utcOffset;
        
        /// <summary>
        /// Backs TransactionDate, so the attribute is named TransactionDate, not after the field.
        /// </summary>
        private string dateofeventField;
        
        /// <summary>
        /// Backs TransactionTime, written verbatim as a string.
        /// </summary>
        private string timeofeventField;


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryItemNumber {
            get {
                return this.deliveryItemNumber;
            }
            set {
                this.deliveryItemNumber = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MaterialCode {
            get {
                return this.materialNumber;
            }
            set {
                this.materialNumber = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsBarcodeScanned
        {
            get
            {
                return this.isBarcodeScanned;
            }
            set
            {
                this.isBarcodeScanned = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SerialNumber {
            get {
                return this.serial;
            }
            set {
                this.serial = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TransactionDate {
            get {
                return this.dateofeventField;
            }
            set {
                this.dateofeventField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TransactionTime {
            get {
                return this.timeofeventField;
            }
            set {
                this.timeofeventField = value;
            }
        }
        
        /// <summary>
        /// The offset is a free string. Nothing here parses it or applies it to TransactionDate or
        /// TransactionTime.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string UTCOffset
        {
            get
            {
                return utcOffset;
            }
            set
            {
                utcOffset = value;
            }
        }
    }
}
