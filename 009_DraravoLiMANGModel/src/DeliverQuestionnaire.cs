/*
 * Three-level XML shape for questionnaire answers. DeliverQuestionnaire has a CustomerNumber
 * attribute and repeated "ServiceAudit" elements. Each QuestionnaireItem writes its values as
 * child elements: TypeCode, repeated "i-grp" responses, Comment, TransactionDate and
 * TransactionTime. Each QuestionnaireResponse uses the short attributes "co" and "r", plus
 * TypeCode.
 */
namespace Draravo.LiMA_NG.Model {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DeliverQuestionnaire {
        
        private string customerNumber;
        
        /// <summary>
        /// Null until assigned. No list is created here.
        /// </summary>
        private List<QuestionnaireItem> questionnaire;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerNumber {
            get {
                return this.customerNumber;
            }
            set {
                this.customerNumber = value;
            }
        }
        
        /// <summary>
        /// Each item becomes a sibling "ServiceAudit" element, with no wrapper element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ServiceAudit")]
        public List<QuestionnaireItem> Questionnaire {
            get {
                return this.questionnaire;
            }
            set {
                this.questionnaire = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class QuestionnaireItem {
        
        private string questionnaireType;
        
        private List<QuestionnaireResponse> response;
        
        private string comment;
        private string dateOfEvent;
        private string timeOfEvent;

        /// <summary>
        /// Written as a child element here, while QuestionnaireResponse has its own TypeCode
        /// attribute. The two values are separate.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TypeCode")]
        public string TypeCode {
            get {
                return this.questionnaireType;
            }
            set {
                this.questionnaireType = value;
            }
        }
        
        /// <summary>
        /// The XML name is fixed as "i-grp", so renaming this lowercase property leaves the output
        /// unchanged. Each response is a sibling "i-grp" element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("i-grp")]
        public List<QuestionnaireResponse> responses {
            get {
                return response;
            }
            set {
                response = value;
            }
        }
        
        /// <summary>
        /// Unnamed element attribute, so the element takes the property name, Comment.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public string Comment {
            get {
                return this.comment;
            }
            set {
                this.comment = value;
            }
        }

        /// <summary>
        /// Date and time are child elements holding strings, unlike the attribute-based delivery
        /// shapes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TransactionDate")]
        public string TransactionDate {
            get {
                return this.dateOfEvent;
            }
            set {
                this.dateOfEvent = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TransactionTime")]
        public string TransactionTime {
            get {
                return this.timeOfEvent;
            }
            set {
                this.timeOfEvent = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class QuestionnaireResponse {
        
        private string questionCode;
        
        private string answerCode;
        private string typeCode;

        /// <summary>
        /// The wire names are "co" and "r", not QuestionCode and AnswerCode. Readers of this XML
        /// must use the short names.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("co")]
        public string QuestionCode {
            get {
                return this.questionCode;
            }
            set {
                this.questionCode = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttribute("r")]
        public string AnswerCode {
            get {
                return this.answerCode;
            }
            set {
                this.answerCode = value;
            }
        }

        /// <summary>
        /// Written as an attribute on each response, independent of the item-level TypeCode
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("TypeCode")]
        public string TypeCode {
            get {
                return this.typeCode;
            }
            set {
                this.typeCode = value;
            }
        }
    }
}
