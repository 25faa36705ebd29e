/*
 * Describes a nested menu XML document for XmlSerializer in which three levels all use the element
 * name Menu. The root Menu holds repeated Menu children, one per UserMenuGenSix, each with an Id
 * attribute. Each of those holds repeated Menu children, one per UserMenuLangauage, each with a
 * Language attribute, and those hold repeated Item elements. XmlElement is used on the arrays, so
 * no wrapper element sits between a parent and its children.
 */
namespace Draravo.LiMA_NG.Model
{
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("Menu", Namespace="")]
    public class MenuGenSix {
        
        private UserMenuGenSix[] menu1Field;

        private string timestampField;

        /// <summary>
        /// Written as repeated Menu elements directly under the root Menu, with no enclosing list
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Menu")]
        public UserMenuGenSix[] Menu1 {
            get {
                return this.menu1Field;
            }
            set {
                this.menu1Field = value;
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
    public class UserMenuGenSix {
        
        private UserMenuLangauage[] menuField;
        
        private int idField;
        
        [System.Xml.Serialization.XmlElementAttribute("Menu")]
        public UserMenuLangauage[] Menu {
            get {
                return this.menuField;
            }
            set {
                this.menuField = value;
            }
        }
        
        /// <summary>
        /// An int attribute is always written, as 0 when never set, and a document without Id reads
        /// back as 0.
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
    public class UserMenuLangauage {
        
        private UserMenuItem[] itemField;
        
        private string languageField;
        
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
        /// Written as the Language attribute of this group of Item elements, and omitted when null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
    }
}
