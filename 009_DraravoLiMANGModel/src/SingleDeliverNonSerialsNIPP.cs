/*
 * Holds one Item of a NonSerials list in SingleDeliverShipsNIPP or SingleDeliverReturnsNIPP as
 * seven string attributes: Dateofevent, Empty, GasCode, Manualentered, Owner, Qty and Timeofevent.
 * Compared with SingleDeliverShipsNonSerialsItem it has no UTC, NonSerialId, BatchNumber,
 * VariableVolume, ComplaintReason or DeliveryItemNumber, and its Owner is serialized rather than
 * ignored. Values are stored and returned unchanged, so any other attribute on such an Item is not
 * read.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SingleDeliverNonSerialsNIPP {
        
        private string dateofeventField;
        
        private string emptyField;
        
        private string gasCodeField;
        
        private string manualenteredField;
        
        private string ownerField;
        
        /// <summary>
        /// A quantity such as "4" stays text; nothing checks that it is numeric or positive.
        /// </summary>
        private string qtyField;
        
        private string timeofeventField;

        /// <summary>
        /// The attribute name is the property name exactly, and a null value omits the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Dateofevent {
            get {
                return this.dateofeventField;
            }
            set {
                this.dateofeventField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Empty {
            get {
                return this.emptyField;
            }
            set {
                this.emptyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GasCode {
            get {
                return this.gasCodeField;
            }
            set {
                this.gasCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Manualentered {
            get {
                return this.manualenteredField;
            }
            set {
                this.manualenteredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty {
            get {
                return this.qtyField;
            }
            set {
                this.qtyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Timeofevent {
            get {
                return this.timeofeventField;
            }
            set {
                this.timeofeventField = value;
            }
        }
    }
}
