/*
 * Describes one delivery and its items in the shape XmlSerializer reads and writes: the header's
 * scalar fields and every item's fields become XML attributes, and the items become DeliveryItem
 * children inside a DeliveryItems element. Each property only stores and returns a private backing
 * field, with no checks or conversion, so values pass through serialization unchanged apart from
 * float formatting. The header owns the list of item objects. Flags, dates and times are plain
 * strings, so callers must interpret whatever text the XML holds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// AnonymousType = true keeps this type out of the schema's named types; it is described inline
    /// under the element that holds it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ShipmentHeaderDeliveryHeadersDeliveryHeader
    {

        /// <summary>
        /// Stays null until set; a null list writes no DeliveryItems element, while an empty list
        /// writes an empty one.
        /// </summary>
        private System.Collections.Generic.List<ShipmentHeaderDeliveryHeadersDeliveryHeaderDeliveryItem> deliveryItemsField;

        /// <summary>
        /// DeliverySequenceNumber and DeliveryNumber are kept as text, so leading zeros, as in
        /// 0042, survive a round trip.
        /// </summary>
        private string deliverySequenceNumberField;

        private string deliveryNumberField;

        private string customerNoField;

        private string customerPurchaseOrderNoField;

        private string orderTypeField;

        private string salesOrganisationField;

        /// <summary>
        /// Contact details are free text; because ContactPhone is a string, spaces or a leading
        /// plus sign are kept.
        /// </summary>
        private string contactPersonField;

        private string contactPhoneField;

        /// <summary>
        /// Float totals hold about seven significant digits: 16777217 is stored as 16777216, so
        /// large or very precise totals lose their last digits.
        /// </summary>
        private float totalShippedField;

        private float totalReturnedField;

        /// <summary>
        /// IsNullable = false means a null entry in the list is not written as an element with
        /// xsi:nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("DeliveryItem", IsNullable = false)]
        public System.Collections.Generic.List<ShipmentHeaderDeliveryHeadersDeliveryHeaderDeliveryItem> DeliveryItems
        {
            // Returns the stored list itself, so items added through it change this header.
            get
            {
                return this.deliveryItemsField;
            }
            set
            {
                this.deliveryItemsField = value;
            }
        }

        /// <summary>
        /// Each string property marked XmlAttribute is written as an attribute named after the
        /// property; a null value writes no attribute, and reading XML without that attribute
        /// leaves the field null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliverySequenceNumber
        {
            get
            {
                return this.deliverySequenceNumberField;
            }
            set
            {
                this.deliverySequenceNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryNumber
        {
            get
            {
                return this.deliveryNumberField;
            }
            set
            {
                this.deliveryNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerNo
        {
            get
            {
                return this.customerNoField;
            }
            set
            {
                this.customerNoField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerPurchaseOrderNo
        {
            get
            {
                return this.customerPurchaseOrderNoField;
            }
            set
            {
                this.customerPurchaseOrderNoField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OrderType
        {
            get
            {
                return this.orderTypeField;
            }
            set
            {
                this.orderTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SalesOrganisation
        {
            get
            {
                return this.salesOrganisationField;
            }
            set
            {
                this.salesOrganisationField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ContactPerson
        {
            get
            {
                return this.contactPersonField;
            }
            set
            {
                this.contactPersonField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ContactPhone
        {
            get
            {
                return this.contactPhoneField;
            }
            set
            {
                this.contactPhoneField = value;
            }
        }

        /// <summary>
        /// Float attributes are always written, as 0 when unset, because no Specified property
        /// exists to suppress them; XmlSerializer formats them with the invariant culture, so 12.5
        /// appears as 12.5 whatever the device locale.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float TotalShipped
        {
            get
            {
                return this.totalShippedField;
            }
            set
            {
                this.totalShippedField = value;
            }
        }

        /// <summary>
        /// Nothing in this class sums the items, so TotalShipped and TotalReturned must be set by
        /// the caller and can disagree with the item quantities.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float TotalReturned
        {
            get
            {
                return this.totalReturnedField;
            }
            set
            {
                this.totalReturnedField = value;
            }
        }
    }

    /// <summary>
    /// Each item is written as one DeliveryItem element whose data sits entirely in attributes; it
    /// is anonymous in the schema in the same way as the header.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ShipmentHeaderDeliveryHeadersDeliveryHeaderDeliveryItem
    {

        /// <summary>
        /// Identifies the item as text; nothing checks that it is unique within the DeliveryItems
        /// list.
        /// </summary>
        private string deliveryItemNumberField;

        /// <summary>
        /// The offset is kept as the exact text given; nothing here applies it to TransactionDate
        /// or TransactionTime.
        /// </summary>
        private string uTCOffsetField;

        /// <summary>
        /// IsReturn and IsFull are strings, so the XML carries whatever flag text the caller sets,
        /// without validation.
        /// </summary>
        private string isReturnField;

        private string isFullField;

        private string materialCodeField;

        /// <summary>
        /// Volume is a float and its unit is a separate string in VolumeUoM; the two aren't tied
        /// together, so a caller who changes one must update the other.
        /// </summary>
        private float volumeField;

        private string volumeUoMField;

        private string wasMaterialCodeScannedField;

        /// <summary>
        /// Date and time are separate strings that XmlSerializer does not parse, so any format the
        /// caller writes is read back as the same text.
        /// </summary>
        private string transactionDateField;

        private string transactionTimeField;

        private string complaintReasonField;

        /// <summary>
        /// The property keeps this spelling, so the XML attribute is named WasBarodeScanned and
        /// other code must use that exact name.
        /// </summary>
        private string wasBarodeScannedField;

        /// <summary>
        /// Quantity is a float like Volume, so it can hold fractions but keeps only about seven
        /// significant digits.
        /// </summary>
        private float quantityField;

        /// <summary>
        /// BatchNumber and VendorBatchNumber are separate attributes; setting one does not fill the
        /// other.
        /// </summary>
        private string batchNumberField;

        private string vendorBatchNumberField;

        private string hardgoodsSerialNumberField;

        private string barcodeNoField;

        private string barcodeNoSpecifiedField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryItemNumber
        {
            get
            {
                return this.deliveryItemNumberField;
            }
            set
            {
                this.deliveryItemNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsReturn
        {
            get
            {
                return this.isReturnField;
            }
            set
            {
                this.isReturnField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string IsFull
        {
            get
            {
                return this.isFullField;
            }
            set
            {
                this.isFullField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Volume
        {
            get
            {
                return this.volumeField;
            }
            set
            {
                this.volumeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VolumeUoM
        {
            get
            {
                return this.volumeUoMField;
            }
            set
            {
                this.volumeUoMField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WasMaterialCodeScanned
        {
            get
            {
                return this.wasMaterialCodeScannedField;
            }
            set
            {
                this.wasMaterialCodeScannedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ComplaintReason
        {
            get
            {
                return this.complaintReasonField;
            }
            set
            {
                this.complaintReasonField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WasBarodeScanned
        {
            get
            {
                return this.wasBarodeScannedField;
            }
            set
            {
                this.wasBarodeScannedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Quantity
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        /// BarcodeNo and HardgoodsSerialNumber are independent strings; an item can carry both, one
        /// or neither.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string BarcodeNo
        {
            get
            {
                return this.barcodeNoField;
            }
            set
            {
                this.barcodeNoField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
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
    }
}
