/*
 * Models the AddressChanges block of a Deliver document. DeliveryAddressChanges wraps one
 * DeliveryAddressDetails, written as an Item element whose customer number, name, street and
 * postal code are string attributes.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Xml.Schema;

namespace Draravo.LiMA_NG.Model
{
    public class DeliveryAddressChanges
    {
        /// <summary>
        /// A single object rather than a list, so each AddressChanges element carries one address.
        /// </summary>
        DeliveryAddressDetails address;

        /// <summary>
        /// XmlElement here sits on a single object rather than a collection, so the element name
        /// is "Item".
        /// </summary>
        [XmlElement(ElementName = "Item", IsNullable = false)]
        public DeliveryAddressDetails Item
        {
            get
            {
                return this.address;
            }
            set
            {
                this.address = value;
            }
        }
        
    }

    public class DeliveryAddressDetails
    {
        /// <summary>
        /// The fields have no access modifier and are therefore private, reachable only through the
        /// properties; null values are left out of the attributes.
        /// </summary>
        string customerNumber;
        string name1;
        string street1;
        string postalCode;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerNumber
        {
            get
            {
                return this.customerNumber;
            }
            set
            {
                this.customerNumber = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name1
        {
            get
            {
                return this.name1;
            }
            set
            {
                this.name1 = value;
            }
        }
        /// <summary>
        /// Backed by the street1 field, but the attribute is named Street after the property.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Street
        {
            get
            {
                return this.street1;
            }
            set
            {
                this.street1 = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PostalCode
        {
            get
            {
                return this.postalCode;
            }
            set
            {
                this.postalCode = value;
            }
        }

    }
}
