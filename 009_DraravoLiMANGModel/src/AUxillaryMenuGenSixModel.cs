/*
 * Describes, for XmlSerializer, a menu document nested three deep, where every level uses the
 * element name AuxillaryMenu. The root carries a Timestamp attribute and repeated AuxillaryMenu
 * children. Each child has a numeric Id and its own repeated AuxillaryMenu children, one per
 * Language value. Each of those lists Item elements whose Label, Image, Flow and Param attributes
 * describe one entry. Only nesting depth tells the levels apart, so the class a given
 * AuxillaryMenu element maps to depends on where it sits.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute("AuxillaryMenu", Namespace = "")]
    public partial class AuxillaryMenuGenSix
    {

        /// <summary>
        /// XmlElement on an array writes each child as a bare repeated AuxillaryMenu element with
        /// no wrapper; when no such child is present, the array stays null rather than empty.
        /// </summary>
        private AuxillaryMenuAuxillaryMenuGenSix[] auxillaryMenu1Field;

        /// <summary>
        /// Timestamp is read and written as raw text, and no date format is checked here.
        /// </summary>
        private string timestampField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AuxillaryMenu")]
        public AuxillaryMenuAuxillaryMenuGenSix[] AuxillaryMenu1
        {
            get
            {
                return this.auxillaryMenu1Field;
            }
            set
            {
                this.auxillaryMenu1Field = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string Timestamp
        {
            get
            {
                return this.timestampField;
            }
            set
            {
                this.timestampField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AuxillaryMenuAuxillaryMenuGenSix
    {

        private AuxillaryMenuAuxillaryMenuAuxillaryMenu[] auxillaryMenuField;

        /// <summary>
        /// Id is a ushort, so an Id attribute outside 0 to 65535, or one that is not a whole
        /// number, makes deserialization fail; a missing Id leaves 0.
        /// </summary>
        private ushort idField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AuxillaryMenu")]
        public AuxillaryMenuAuxillaryMenuAuxillaryMenu[] AuxillaryMenu
        {
            get
            {
                return this.auxillaryMenuField;
            }
            set
            {
                this.auxillaryMenuField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public ushort Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AuxillaryMenuAuxillaryMenuAuxillaryMenu
    {

        private AuxillaryMenuAuxillaryMenuAuxillaryMenuItem[] itemField;

        /// <summary>
        /// Language is plain text, and nothing here checks that each Language appears once per
        /// parent, so any duplicates are all kept in document order.
        /// </summary>
        private string languageField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Item")]
        public AuxillaryMenuAuxillaryMenuAuxillaryMenuItem[] Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string Language
        {
            get
            {
                return this.languageField;
            }
            set
            {
                this.languageField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AuxillaryMenuAuxillaryMenuAuxillaryMenuItem
    {

        private string labelField;

        /// <summary>
        /// Image is a byte: attribute values must be whole numbers from 0 to 255, and a missing
        /// Image reads as 0.
        /// </summary>
        private byte imageField;

        private string flowField;

        /// <summary>
        /// Param, like Label and Flow, is a string, so a missing attribute reads as null, and a
        /// null value is left out when serializing.
        /// </summary>
        private string paramField;

        /// <remarks/>
        [XmlAttribute]
        public string Label
        {
            get
            {
                return this.labelField;
            }
            set
            {
                this.labelField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public byte Image
        {
            get
            {
                return this.imageField;
            }
            set
            {
                this.imageField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string Flow
        {
            get
            {
                return this.flowField;
            }
            set
            {
                this.flowField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string Param
        {
            get
            {
                return this.paramField;
            }
            set
            {
                this.paramField = value;
            }
        }
    }
}
