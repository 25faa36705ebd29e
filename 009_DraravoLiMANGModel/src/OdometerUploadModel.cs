/*
 * Shapes one odometer record as a single XML element for XmlSerializer. XmlRoot gives no name, so
 * the element is named OdometerUploadModel, and every property is written as an attribute. Dates,
 * times and UTC values are passed in as strings that are already formatted.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class OdometerUploadModel
    {
        [XmlAttribute()]
        public string Typeid { get; set; }

        [XmlAttribute]
        public string Sequence { get; set; }

        [XmlAttribute]
        public string ShipmentNumber { get; set; }

        /// <summary>
        /// Value-type attributes are always written, so an unset reading appears as 0, while string
        /// attributes that are null are omitted.
        /// </summary>
        [XmlAttribute]
        public int OdometerStart { get; set; }

        [XmlAttribute]
        public string StartDate { get; set; }

        [XmlAttribute]
        public string StartTime { get; set; }

        [XmlAttribute]
        public string StartUTC { get; set; }

        [XmlAttribute]
        public int OdometerEnd { get; set; }

        [XmlAttribute]
        public string EndDate { get; set; }

        [XmlAttribute]
        public string EndTime { get; set; }

        [XmlAttribute]
        public string EndUTC { get; set; }

        [XmlAttribute]
        public string Plant { get; set; }

        [XmlAttribute]
        public string UserId { get; set; }

        [XmlAttribute]
        public string TruckId { get; set; }
    }
}
