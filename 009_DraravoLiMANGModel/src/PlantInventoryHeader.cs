/*
 * Describes a plant inventory XML document for XmlSerializer. PlantInventoryHeader is the root,
 * with identifying values as attributes and its items inside a PlantInventoryItems wrapper, one
 * PlantInventoryItem element each. Every value on both types is a string, including quantities,
 * dates, times and the UTC offset, so the code that fills them does all formatting and arithmetic.
 * The properties on PlantInventoryItem only pass values to and from their backing fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class PlantInventoryHeader 
    {
        /// <summary>
        /// A null list writes no wrapper element, and an empty list writes an empty one.
        /// </summary>
        [XmlArrayItem("PlantInventoryItem", IsNullable = false)]
        public List<PlantInventoryItem> PlantInventoryItems { get; set; }

        [XmlAttribute]
        public String Sequence { get; set; }

        [XmlAttribute]
        public String TypeID { get; set; }

        [XmlAttribute]
        public String ProcessCode { get; set; }

        [XmlAttribute]
        public String PlantCode { get; set; }

        /// <summary>
        /// Held as text, so it is not checked against the number of entries in PlantInventoryItems.
        /// </summary>
        [XmlAttribute]
        public String Quantity { get; set; }

        [XmlAttribute]
        public String DeviceId { get; set; }

        [XmlAttribute]
        public String SoftwareVersion { get; set; }

        [XmlAttribute]
        public String UserId { get; set; }

        [XmlAttribute]
        public String LanguageCode { get; set; }
    }

    /// <summary>
    /// Each non-null property becomes an attribute of one PlantInventoryItem element, and null ones
    /// are left out.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    public class PlantInventoryItem
    {

        private string materialCodeField;

        private string transactionDateField;

        private string transactionTimeField;

        private string uTCOffsetField;

        private string vendorNumberField;

        private string barcodeField;

        private string batchNumberField;

        private string vendorBatchNumberField;

        private string hardgoodsSerialNumberField;

        private string quantityField;

        [XmlAttributeAttribute()]
        public string MaterialCode
        {
            get
            {
                return this.materialCodeField;
            }
            set
            {
                this.materialCodeField = value;
            }
        }

        /// <summary>
        /// Date and time are separate attributes, and the offset from UTC has an attribute of its
        /// own.
        /// </summary>
        [XmlAttributeAttribute()]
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

        [XmlAttributeAttribute()]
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

        [XmlAttributeAttribute()]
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

        [XmlAttributeAttribute()]
        public string VendorNumber
        {
            get
            {
                return this.vendorNumberField;
            }
            set
            {
                this.vendorNumberField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string Barcode
        {
            get
            {
                return this.barcodeField;
            }
            set
            {
                this.barcodeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string BatchNumber
        {
            get
            {
                return this.batchNumberField;
            }
            set
            {
                this.batchNumberField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string VendorBatchNumber
        {
            get
            {
                return this.vendorBatchNumberField;
            }
            set
            {
                this.vendorBatchNumberField = value;
            }
        }

        /// <summary>
        /// Carries a serial number alongside Barcode and the batch fields, and nothing here
        /// requires any of them to be set.
        /// </summary>
        [XmlAttributeAttribute()]
        public string HardgoodsSerialNumber
        {
            get
            {
                return this.hardgoodsSerialNumberField;
            }
            set
            {
                this.hardgoodsSerialNumberField = value;
            }
        }

        /// <summary>
        /// Text, unlike the float Qty on InventoryNonSerials, so no number formatting is applied
        /// here.
        /// </summary>
        [XmlAttributeAttribute()]
        public string Quantity
        {
            get
            {
                return this.quantityField;
            }
            set
            {
                this.quantityField = value;
            }
        }
    }
}
