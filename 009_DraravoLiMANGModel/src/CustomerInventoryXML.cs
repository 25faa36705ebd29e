/*
 * Shapes, for XmlSerializer, an Inventory document. The root element carries attributes for
 * sequence, user, type, plant, customer, contact, quantity, device, version and local customer
 * code, and holds a Serials list and a NonSerials list. Serial entries record a serial number, gas
 * code, manufacturer serial, registration-mark flag and event date and time; non-serial entries
 * record gas code, quantity and event date and time. Every attribute is a string, so the formats
 * of dates, times and quantities are left to whoever fills the object, and a null string is left
 * out of the XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Inventory", Namespace = "", IsNullable = false)]
    public class CustomerInventoryXML
    {
        /// <summary>
        /// With no XmlArray attribute, the list is wrapped in an element named after the property,
        /// Serials, with one Item child per entry; when the list is null, the wrapper is not
        /// written.
        /// </summary>
        [XmlArrayItem("Item", IsNullable = false)]
        public List<CustomerInventorySerials> Serials{get;set;}

        /// <summary>
        /// NonSerials uses the same Item child name, so only the wrapper element, NonSerials or
        /// Serials, tells a reader which class each Item becomes; the two wrappers must keep
        /// distinct names.
        /// </summary>
        [XmlArrayItem("Item", IsNullable = false)]
        public List<CustomerInventoryNonSerials> NonSerials { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Sequence { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string UserId { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Typeid { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string Plant { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string CustomerAddress { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string CustomerPostalCode { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string CustomerName { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string CustomerNumber { get; set; }
        /// <remarks/>
        [XmlAttribute]    
        public string ContactPhone { get; set; }
        /// <remarks/>
        [XmlAttribute]    
        public string Qty { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string DeviceId { get; set; }
        /// <remarks/>
        [XmlAttribute] 
        public string ContactName { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string Version { get; set; }
        /// <remarks/>
        [XmlAttribute]  
        public string Loccustcode { get; set; }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CustomerInventorySerials
    {
        /// <remarks/>
        [XmlAttribute]
        public string UTC { get; set; }
        /// <remarks/>
        [XmlAttribute]    
        public string Serial { get; set; }
        /// <remarks/>
        [XmlAttribute]    
        public string Qty { get; set; }
        /// <remarks/>
        [XmlAttribute]    
        public string Timeofevent { get; set; }
        /// <remarks/>
        [XmlAttribute]    
        public string Dateofevent { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string RegistrationMarkPresent { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string GasCode { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string MfrSerialNo { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string Manualentered { get; set; }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CustomerInventoryNonSerials
    {
        /// <remarks/>
        [XmlAttribute]
        public string UTC { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string Qty { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string Timeofevent { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string GasCode { get; set; }
        /// <remarks/>
        [XmlAttribute]   
        public string Dateofevent { get; set; }
        /// <remarks/>
        [XmlAttribute]
        public string Manualentered { get; set; }
    }
}
