/*
 * Holds one Item of a Serials list in SingleDeliverShipsNIPP or SingleDeliverReturnsNIPP as seven
 * string attributes: Dateofevent, Empty, GasCode, Manualentered, Owner, Serial and Timeofevent.
 * Compared with SingleDeliverShipsItem it lacks UTC, BatchNumber, VariableVolume, ComplaintReason
 * and DeliveryItemNumber, and its Owner is serialized rather than ignored. It has the same shape
 * as SingleDeliverNonSerialsNIPP, with Serial in place of Qty.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SingleDeliverSerialsNIPP {
        
        private string dateofeventField;
        
        private string emptyField;
        
        private string gasCodeField;
        
        private string manualenteredField;
        
        private string ownerField;
        
        /// <summary>
        /// The serial is kept exactly as sent; leading zeros and spacing are not trimmed or
        /// checked.
        /// </summary>
        private string serialField;
        
        private string timeofeventField;

        /// <summary>
        /// Attribute names equal property names, case included, and a null property leaves its
        /// attribute out.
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
        public string Serial {
            get {
                return this.serialField;
            }
            set {
                this.serialField = value;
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
