/*
 * Maps a <DownloadedDeliveries> XML document to a list of entries for XmlSerializer. Each entry is
 * a <DownloadedDelivery> element whose delivery number, customer number and event date and time
 * are string attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "DownloadedDeliveries", Namespace = "", IsNullable = false)]
    public class DownloadedDeliveries
    {

        /// <summary>
        /// Null until assigned or deserialized, so iterating it on a new instance throws.
        /// </summary>
        private List<DownloadedDelivery> downloadedDelivery;

        /// <summary>
        /// XmlElement on a list drops any wrapper element: each entry is a repeated child named
        /// after this property, directly under the root, as in
        /// &lt;DownloadedDeliveries&gt;&lt;DownloadedDelivery DeliveryNumber="1"
        /// /&gt;&lt;DownloadedDelivery DeliveryNumber="2" /&gt;&lt;/DownloadedDeliveries&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute()]
        public List<DownloadedDelivery> DownloadedDelivery
        {
            get
            {
                return this.downloadedDelivery;
            }
            set
            {
                this.downloadedDelivery = value;
            }
        }
    }

    /// <summary>
    /// One entry in the list. Attributes left null are omitted on output, and missing ones read
    /// back as null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DownloadedDelivery
    {

        private string deliveryNumber;

        private string customerNumber;

        private string dateOfEvent;

        private string timeOfEvent;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryNumber
        {
            get
            {
                return this.deliveryNumber;
            }
            set
            {
                this.deliveryNumber = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerNumber
        {
            get
            {
                return this.customerNumber;
            }
            set
            {
                this.customerNumber = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DateOfEvent
        {
            get
            {
                return this.dateOfEvent;
            }
            set
            {
                this.dateOfEvent = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TimeOfEvent
        {
            get
            {
                return this.timeOfEvent;
            }
            set
            {
                this.timeOfEvent = value;
            }
        }


    }
}
