/*
 * Shapes, for XmlSerializer, a Forms document: a root with a Plant attribute and a single Form
 * child. The Form's attributes hold comment, version, user, sequence, customer, an integer type,
 * transaction date, time and UTC offset, and it carries a Lines list of Question and Response
 * pairs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class Forms
    {

        /// <remarks/>
        [XmlAttribute]
        public string Plant { get; set; }

        /// <remarks/>
        [XmlElement("Form", IsNullable = false)]
        public Form Form { get; set; }
    }

    public partial class Form
    {

        /// <remarks/>
        [XmlAttribute]
        public string Comment { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// Each FormLine is written as a Line element inside a Lines wrapper, while FormGenSix
        /// writes the same class as FormLine elements. Type below is an int, so a non-numeric Type
        /// attribute makes reading fail, and a missing one reads as 0.
        /// </summary>
        [XmlArrayItem("Line", IsNullable = false)]
        public List<FormLine> Lines { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string UserId { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string seqnbr { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string CustomerNumber { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public int Type { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string TransactionDate { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string TransactionTime { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string UTCOffset { get; set; }

    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class FormLine
    {

        /// <remarks/>
        [XmlAttribute]
        public string Question { get; set; }

        /// <remarks/>
        [XmlAttribute]
        public string Response { get; set; }
    }
}
