/*
 * Describes the memo XML document that XmlSerializer reads and writes. XmlRoot gives no element
 * name, so the root element takes the class name, MemoHeader. The Memos list becomes a wrapper
 * element with one Memo child per item, and every other property becomes a string attribute on the
 * root. The properties only pass values to and from their backing fields, so no checking or
 * conversion happens here.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class MemoHeader
    {

        private List<MemosItem> memosField;
        private string uTCField;
        private string userIdField;
        private string shippingPointField;
        private string deliveryDateField;
        private string softwareVersionField;
        private string tripSequenceNumberField;

        /// <summary>
        /// A null list writes no Memos element at all, and an empty list writes an empty Memos
        /// element.
        /// </summary>
        [XmlArrayItem("Memo", IsNullable = false)]
        public List<MemosItem> Memos
        {
            get
            {
                return this.memosField;
            }
            set
            {
                this.memosField = value;
            }
        }

        /// <summary>
        /// Attributes whose value is null are left out of the output, so unset header values are
        /// absent rather than empty.
        /// </summary>
        [XmlAttribute()]
        public string UTC
        {
            get
            {
                return this.uTCField;
            }
            set
            {
                this.uTCField = value;
            }
        }

        [XmlAttribute()]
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

        [XmlAttribute()]
        public string ShippingPoint
        {
            get
            {
                return this.shippingPointField;
            }
            set
            {
                this.shippingPointField = value;
            }
        }

        [XmlAttribute()]
        public string DeliveryDate
        {
            get
            {
                return this.deliveryDateField;
            }
            set
            {
                this.deliveryDateField = value;
            }
        }

        [XmlAttribute()]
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

        /// <summary>
        /// Held as text, so the numbering format is set entirely by the caller.
        /// </summary>
        [XmlAttribute()]
        public string TripSequenceNumber
        {
            get
            {
                return this.tripSequenceNumberField;
            }
            set
            {
                this.tripSequenceNumberField = value;
            }
        }
    }

}
