/*
 * Shapes, for XmlSerializer, a Form document. A root Form element carries attributes for software
 * version, user, sequence number, customer number, type, transaction date, time, UTC offset and
 * comment, and a FormLines wrapper holds one FormLine element per question and response. Each
 * property only stores and returns its private backing field. The FormLine class is shared with
 * the Forms layout, but here the root and item elements are named differently and Type is kept as
 * text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Form", Namespace = "", IsNullable = false)]
    public partial class FormGenSix
    {

        /// <summary>
        /// When this list is null, the FormLines wrapper element is not written at all; each entry
        /// becomes a FormLine child.
        /// </summary>
        private List<FormLine> formLinesField;

        private string softwareVersionField;

        private string userIdField;

        /// <summary>
        /// The attribute name is taken from the property, so it appears as lowercase seqnbr in the
        /// XML and must match that case when read.
        /// </summary>
        private string seqnbrField;

        private string customerNumberField;

        /// <summary>
        /// Type is a string here, so any text passes through, while Form.Type in the Forms layout
        /// is an int.
        /// </summary>
        private string typeField;

        /// <summary>
        /// Transaction date, transaction time and UTC offset are three separate strings; nothing
        /// here checks their formats or combines them.
        /// </summary>
        private string transactionDateField;

        private string transactionTimeField;

        private string uTCOffsetField;

        /// <summary>
        /// Comment is an attribute, so the serializer escapes any quotes or angle brackets in its
        /// text rather than rejecting them.
        /// </summary>
        private string commentField;

        /// <remarks/>
        [XmlArrayItem("FormLine", IsNullable = false)]
        public List<FormLine> FormLines
        {
            get
            {
                return this.formLinesField;
            }
            set
            {
                this.formLinesField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string SoftwareVersion
        {
            get
            {
                return this.softwareVersionField;
            }
            set
            {
                this.softwareVersionField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string UserId
        {
            get
            {
                return this.userIdField;
            }
            set
            {
                this.userIdField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string seqnbr
        {
            get
            {
                return this.seqnbrField;
            }
            set
            {
                this.seqnbrField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string CustomerNumber
        {
            get
            {
                return this.customerNumberField;
            }
            set
            {
                this.customerNumberField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string TransactionDate
        {
            get
            {
                return this.transactionDateField;
            }
            set
            {
                this.transactionDateField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string TransactionTime
        {
            get
            {
                return this.transactionTimeField;
            }
            set
            {
                this.transactionTimeField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string UTCOffset
        {
            get
            {
                return this.uTCOffsetField;
            }
            set
            {
                this.uTCOffsetField = value;
            }
        }

        /// <remarks/>
        [XmlAttribute]
        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }
    }

}
