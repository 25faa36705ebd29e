/*
 * Describes, for XmlSerializer, a two-level menu document. The root element is named AuxillaryMenu
 * after the class and carries a Timestamp attribute and repeated AuxillaryMenu children. Each
 * child has an integer Id and a flat run of Item elements with Label, Image, Flow and Param
 * attributes. Unlike the three-level GenSix layout, items hang directly under the Id-bearing
 * element, with no per-language level.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class AuxillaryMenu {
        
        /// <summary>
        /// Repeated AuxillaryMenu children sit directly under the root with no wrapper element;
        /// with none present, the array is left null.
        /// </summary>
        private AuxillaryMenuAuxillaryMenu[] auxillaryMenu1Field;
        
        private string timestampField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AuxillaryMenu")]
        public AuxillaryMenuAuxillaryMenu[] AuxillaryMenu1 {
            get {
                return this.auxillaryMenu1Field;
            }
            set {
                this.auxillaryMenu1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AuxillaryMenuAuxillaryMenu {
        
        private AuxillaryMenuAuxillaryMenuItem[] itemField;
        
        /// <summary>
        /// Id is an int, so it accepts negative numbers and values above 65535, which the GenSix
        /// layout's ushort Id would reject.
        /// </summary>
        private int idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Item")]
        public AuxillaryMenuAuxillaryMenuItem[] Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AuxillaryMenuAuxillaryMenuItem {
        
        /// <summary>
        /// Label, Flow and Param are strings: a missing attribute reads as null, and a null is left
        /// out when serializing.
        /// </summary>
        private string labelField;
        
        /// <summary>
        /// Image is a byte, limited to whole numbers from 0 to 255; a missing attribute reads as 0.
        /// </summary>
        private byte imageField;
        
        private string flowField;
        
        private string paramField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Flow {
            get {
                return this.flowField;
            }
            set {
                this.flowField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Param {
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
    }
}
