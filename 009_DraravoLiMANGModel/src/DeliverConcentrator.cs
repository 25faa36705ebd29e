/*
 * XML serialization shapes for concentrator delivery data. DeliverConcentrator holds a customer
 * number as an attribute and a list of ConcentratorItem entries. ConcentratorItem writes every
 * value as a string attribute. Both types are marked as schema-anonymous XML types, so no named
 * schema type is produced for either of them.
 */
namespace Draravo.LiMA_NG.Model
{
    using System.Xml.Serialization;
    using System.Collections.Generic;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DeliverConcentrator {
        
        private string customerNumber;
        
        /// <summary>
        /// Starts null and nothing here creates it, so code that adds items must assign a list
        /// first.
        /// </summary>
        private List<ConcentratorItem> concentrator;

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
        /// Without an XmlArray wrapper, each item is written as its own sibling "contr" element
        /// directly under the parent. No enclosing list element is written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("contr")]
        public List<ConcentratorItem> Concentrator { get { return concentrator; } set { concentrator = value; } }
        
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class ConcentratorItem {
        
        /// <summary>
        /// Backs MaterialCode, so the XML attribute is named MaterialCode, not materialNumber.
        /// </summary>
        private string materialNumber;
        
        private string serial;
        
        private string meterReading;
        
        private string dateOfEvent;

        private string timeOfEvent;

        private string deliveryItemNumber;

        /// <summary>
        /// None of these attributes are given explicit names, so the property names are the XML
        /// attribute names.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryItemNumber
        {
            get
            {
                return this.deliveryItemNumber;
            }
            set
            {
                this.deliveryItemNumber = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TimeOfEvent
        {
            get
            {
                return this.timeOfEvent;
            }
            set
            {
                this.timeOfEvent = value;
            }
        }
        /// <summary>
        /// The date and time are kept as plain strings and written as set. This class enforces no
        /// format.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DateOfEvent {
            get {
                return this.dateOfEvent;
            }
            set {
                this.dateOfEvent = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MeterReading {
            get {
                return this.meterReading;
            }
            set {
                this.meterReading = value;
            }
        }

        /// <summary>
        /// Backed by the field serial, but the XML attribute is SerialNumber.
        /// </summary>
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
        public string MaterialCode {
            get {
                return this.materialNumber;
            }
            set {
                this.materialNumber = value;
            }
        }
    }
}
