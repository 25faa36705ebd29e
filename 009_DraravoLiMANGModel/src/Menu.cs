/*
 * Maps a menu XML document onto a three-level tree through XmlSerializer. A root Menu element
 * holds repeated Menu elements, each of those holds Item elements, and each Item may hold its own
 * Item elements. The two item levels share the element name Item but use different classes. The
 * tree stops at SubMenuItems, so Item elements nested any deeper find no matching member and are
 * not loaded. Labels, flows and parameters stay strings; only Id and Image are numeric and are
 * parsed on load.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// The root element is named Menu, not MenuGenFive, and its children are also named Menu, so
    /// the same tag appears at two levels with different classes behind it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("Menu", Namespace="")]
    public class MenuGenFive {
        
        private UserMenu[] userMainField;

        private string timestampField;

        /// <summary>
        /// XmlElement on an array writes each entry directly as a repeated Menu element with no
        /// wrapper, unlike the XmlArrayItem arrays in Deliver.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Menu")]
        public UserMenu[] userMainMenu {
            get {
                return this.userMainField;
            }
            set {
                this.userMainField = value;
            }
        }
        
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

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class UserMenu {
        
        private UserMenuItem[] itemField;

        private int idField;

        [System.Xml.Serialization.XmlElementAttribute("Item")]
        public UserMenuItem[] Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <summary>
        /// A missing Id attribute leaves 0, which cannot be told apart from an explicit 0, and a
        /// non-numeric value makes deserialization fail.
        /// </summary>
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

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class UserMenuItem {
        
        private SubMenuItems[] itemField;

        private string labelField;

        private byte imageField;

        private string flowField;
        private string paramField;

        [System.Xml.Serialization.XmlElementAttribute("Item")]
        public SubMenuItems[] Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        /// <summary>
        /// Stored as a byte, so the attribute must be a whole number from 0 to 255; a value such as
        /// 300 or -1 makes the serializer throw instead of loading the menu.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Flow {
            get {
                return this.flowField;
            }
            set {
                this.flowField = value;
            }
        }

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

    /// <summary>
    /// The leaf level has the same four attributes as UserMenuItem but no Item array, so nothing
    /// can nest below it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SubMenuItems {
        
        private string labelField;
        
        private byte imageField;

        private string flowField;
        private string paramField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Label {
            get {
                return this.labelField;
            }
            set {
                this.labelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte Image {
            get {
                return this.imageField;
            }
            set {
                this.imageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Flow {
            get {
                return this.flowField;
            }
            set {
                this.flowField = value;
            }
        }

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
