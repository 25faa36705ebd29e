/*
 * XML record for one delivery item with a quantity shortfall. It holds the item number as an int
 * attribute, and the DIFOT code, the quantity not delivered and the sales unit of measure as
 * string attributes.
 */
namespace Draravo.LiMA_NG.Model
{
    using System.Xml.Serialization;
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class SingleDeliverQuantityDiscrepencies {
        
        /// <summary>
        /// A value type, so it is always written. An unset item number appears as 0.
        /// </summary>
        private int deliveryItemNumber;
        
        private string difotCode;
        
        /// <summary>
        /// Kept as a string. No numeric check or unit conversion happens here.
        /// </summary>
        private string quantityNotDelivered;
        
        private string salesUOM;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DeliveryItemNumber {
            get {
                return this.deliveryItemNumber;
            }
            set {
                this.deliveryItemNumber = value;
            }
        }
        

        /// <summary>
        /// Attribute name follows the property, DIFOTCode.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DIFOTCode {
            get {
                return this.difotCode;
            }
            set {
                this.difotCode = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string QuantityNotDelivered {
            get {
                return this.quantityNotDelivered;
            }
            set {
                this.quantityNotDelivered = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SalesUOM {
            get {
                return this.salesUOM;
            }
            set {
                this.salesUOM = value;
            }
        }
    }

}
