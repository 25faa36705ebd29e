/*
 * Holds the data types used while processing and uploading deliveries: two plain property bags
 * with no serialization attributes, and the XML model rooted at Deliver. TripDeliver nests Ships
 * and Returns, which reuse the same two entry types for serial-tracked and non-serial entries. It
 * also nests a QuantityDiscrepencies list and an AddressChanges block, and its scalar values go
 * out as attributes. Every XML value is a string assigned by the caller. TripQuantityDiscrepencies
 * also carries integer ids marked XmlIgnore; these exist only in memory and are lost when the
 * object is serialized and read back.
 */
using System;

using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Xml.Schema;

namespace Draravo.LiMA_NG.Model
{
    /// <summary>
    /// Carries no XML or JSON attributes, so a serializer sees the property names exactly as
    /// written, lower-case and snake_case included.
    /// </summary>
    public class TripDeliveryProcessingData
    {
        public TripDeliveryProcessingData()
        {
        }
        public int plannedItemId { get; set; }
        public int actualitemId { get; set; }
        public string material_number { get; set; }
        public string barcode { get; set; }
        public string material_description { get; set; }
        public string quantityActual { get; set; }
        /// <summary>
        /// The planned quantity is a nullable float while the actual quantity is a string, so
        /// comparing them needs a conversion on the caller's side.
        /// </summary>
        public float? quantityPlanned { get; set; }
        public string uom { get; set; }
        /// <summary>
        /// A non-nullable int, so an unset reason code reads as 0.
        /// </summary>
        public int reasoncode_id { get; set; }
        public bool dangerousGoodFlag { get; set; }
        public bool isConfirmed { get; set; }
        /// <summary>
        /// is_return and is_palletized are nullable ints rather than bools like isConfirmed, so
        /// null, 0 and 1 are three distinct states.
        /// </summary>
        public int? is_return { get; set; }
        public string material_type { get; set; }
        public int is_manual { get; set; }
        public string batch_Number { get; set; }
        public string time_stamp { get; set; }
        /// <summary>
        /// Rental Specific
        /// </summary>
        public string vendor_Batch { get; set; }
        public bool isquestionnaire { get; set; }

        public int? is_palletized { get; set; }
        public string pallet_serial_number { get; set; }
        public int delivery_item_number { get; set; }
    }

    public class TripDeliveryUploadDetails
    {
        public int TripId { get; set; }
        /// <summary>
        /// DeliveryId and DeliveryNumber have no initializer and stay null until assigned, so
        /// callers must create them before adding entries.
        /// </summary>
        public List<int> DeliveryId { get; set; }
        /// <summary>
        /// Both counts are plain ints set by the caller; nothing here ties them to the list sizes
        /// or keeps UploadedDeliveryCount at or below TotalDeliveryCount.
        /// </summary>
        public int UploadedDeliveryCount { get; set; }
        public int TotalDeliveryCount { get; set; }

        public List<string> DeliveryNumber { get; set; }

    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("Deliver", Namespace = "", IsNullable = false)]
    public partial class TripDeliver
    {

        /// <summary>
        /// Ships and Returns are written as child elements of Deliver and left out when null.
        /// </summary>
        private TripDeliverShips shipsField;

        private TripDeliverReturns returnsField;

        /// <summary>
        /// Serialized under a QuantityDiscrepencies wrapper, with one Item element per entry; for
        /// example, two entries give QuantityDiscrepencies containing two Item elements.
        /// </summary>
        private List<TripQuantityDiscrepencies> quantityDiscrepenciesField;
        
        /// <summary>
        /// Written as an AddressChanges element holding a single address.
        /// </summary>
        private DeliveryAddressChanges addressChangesField;

        /// <summary>
        /// Bound through XmlText, so any text nodes that sit inside Deliver between its child
        /// elements are collected into this array, and on output they are written back as text
        /// content.
        /// </summary>
        private string[] textField;

        /// <summary>
        /// Backs the attribute named Reference; the field name differs from the XML name.
        /// </summary>
        private string returnRefField;

        private string versionField;

        private string plantField;

        private string autoLUField;

        private string typeidField;

        private string delNbrScannedField;

        private string userIdField;

        private string deliveryNbrField;

        private string sequenceField;

        private string customerPONumberField;

        public TripDeliverShips Ships
        {
            get
            {
                return this.shipsField;
            }
            set
            {
                this.shipsField = value;
            }
        }

        public TripDeliverReturns Returns
        {
            get
            {
                return this.returnsField;
            }
            set
            {
                this.returnsField = value;
            }
        }


        [XmlArrayItem(ElementName = "Item", IsNullable = false)]
        public List<TripQuantityDiscrepencies> QuantityDiscrepencies
        {
            get
            {
                return this.quantityDiscrepenciesField;
            }
            set
            {
                this.quantityDiscrepenciesField = value;
            }
        }
        public DeliveryAddressChanges AddressChanges
        {
            get
            {
                return this.addressChangesField;
            }
            set
            {
                this.addressChangesField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        /// <summary>
        /// The remaining scalar values of Deliver are all string attributes and are left out of the
        /// output when null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Sequence
        {
            get
            {
                return this.sequenceField;
            }
            set
            {
                this.sequenceField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Reference
        {
            get
            {
                return this.returnRefField;
            }
            set
            {
                this.returnRefField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeliveryNbr
        {
            get
            {
                return this.deliveryNbrField;
            }
            set
            {
                this.deliveryNbrField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CustomerPONumber
        {
            get
            {
                return this.customerPONumberField;
            }
            set
            {
                this.customerPONumberField = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DelNbrScanned
        {
            get
            {
                return this.delNbrScannedField;
            }
            set
            {
                this.delNbrScannedField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Typeid
        {
            get
            {
                return this.typeidField;
            }
            set
            {
                this.typeidField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AutoLU
        {
            get
            {
                return this.autoLUField;
            }
            set
            {
                this.autoLUField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Plant
        {
            get
            {
                return this.plantField;
            }
            set
            {
                this.plantField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class TripDeliverShips
    {        
        /// <summary>
        /// Serials and NonSerials both name their entries Item; the wrapper elements Serials and
        /// NonSerials keep them apart, for example Ships containing Serials with Item Serial="..."
        /// and NonSerials with Item Qty="2".
        /// </summary>
        private List<TripDeliverShipsItem> serialsField;

        private List<TripDeliverShipsNonSerialsItem> nonSerialsField;

        private string[] textField;

        /// <summary>
        /// Qty on Ships is its own string attribute and is not computed from the entries in Serials
        /// or NonSerials.
        /// </summary>
        private string qtyField;

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<TripDeliverShipsItem> Serials
        {
            get
            {
                return this.serialsField;
            }
            set
            {
                this.serialsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<TripDeliverShipsNonSerialsItem> NonSerials
        {
            get
            {
                return this.nonSerialsField;
            }
            set
            {
                this.nonSerialsField = value;
            }
        }



        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty
        {
            get
            {
                return this.qtyField;
            }
            set
            {
                this.qtyField = value;
            }
        }
    }
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class TripDeliverShipsItem
    {

        /// <summary>
        /// One serial-tracked entry, identified by Serial and Owner; unlike the non-serial entry it
        /// has no Qty attribute. Ships and Returns both use this type.
        /// </summary>
        private string manualenteredField;

        private string dateofeventField;

        private string gasCodeField;

        /// <summary>
        /// Empty and Manualentered are flag-like values kept as strings and written verbatim.
        /// </summary>
        private string emptyField;

        private string timeofeventField;

        private string serialField;

        private string uTCField;

        private string ownerField;

        private string batchNumberField;

        private string variableVolumeField;

        private string deliveryItemNumberField;

        /// <summary>
        /// The field lacks the Field suffix, but the XML attribute name comes from the
        /// ComplaintReason property.
        /// </summary>
        private string complaintReason;
               
        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Serial
        {
            get
            {
                return this.serialField;
            }
            set
            {
                this.serialField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Timeofevent
        {
            get
            {
                return this.timeofeventField;
            }
            set
            {
                this.timeofeventField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Empty
        {
            get
            {
                return this.emptyField;
            }
            set
            {
                this.emptyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GasCode
        {
            get
            {
                return this.gasCodeField;
            }
            set
            {
                this.gasCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Dateofevent
        {
            get
            {
                return this.dateofeventField;
            }
            set
            {
                this.dateofeventField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Manualentered
        {
            get
            {
                return this.manualenteredField;
            }
            set
            {
                this.manualenteredField = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Owner
        {
            get
            {
                return this.ownerField;
            }
            set
            {
                this.ownerField = value;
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
        public string VariableVolume
        {
            get
            {
                return this.variableVolumeField;
            }
            set
            {
                this.variableVolumeField = value;
            }
        }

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
        public string ComplaintReason
        {
            get
            {
                return this.complaintReason;
            }
            set
            {
                this.complaintReason = value;
            }
        }
    }


    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class TripDeliverShipsNonSerialsItem
    {

        /// <summary>
        /// A non-serial entry, identified by NonSerialId and carrying its own Qty. Apart from those
        /// two, its attributes match the serial entry.
        /// </summary>
        private string qtyField;

        private string manualenteredField;

        private string dateofeventField;

        private string gasCodeField;

        private string emptyField;

        private string timeofeventField;

        private string uTCField;

        private string batchNumberField;

        private string nonSerialIdField;

        private string ownerField;

        private string variableVolumeField;

        private string deliveryItemNumberField;

        private string complaintReason;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty
        {
            get
            {
                return this.qtyField;
            }
            set
            {
                this.qtyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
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

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NonSerialId
        {
            get
            {
                return this.nonSerialIdField;
            }
            set
            {
                this.nonSerialIdField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Timeofevent
        {
            get
            {
                return this.timeofeventField;
            }
            set
            {
                this.timeofeventField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Dateofevent
        {
            get
            {
                return this.dateofeventField;
            }
            set
            {
                this.dateofeventField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GasCode
        {
            get
            {
                return this.gasCodeField;
            }
            set
            {
                this.gasCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Empty
        {
            get
            {
                return this.emptyField;
            }
            set
            {
                this.emptyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Manualentered
        {
            get
            {
                return this.manualenteredField;
            }
            set
            {
                this.manualenteredField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Owner
        {
            get
            {
                return this.ownerField;
            }
            set
            {
                this.ownerField = value;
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
        public string VariableVolume
        {
            get
            {
                return this.variableVolumeField;
            }
            set
            {
                this.variableVolumeField = value;
            }
        }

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
        public string ComplaintReason
        {
            get
            {
                return this.complaintReason;
            }
            set
            {
                this.complaintReason = value;
            }
        }
    }
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class TripDeliverReturns
    {

        /// <summary>
        /// Has the same shape as TripDeliverShips and reuses its entry types, so changing either
        /// entry type changes the output of both Ships and Returns.
        /// </summary>
        private List<TripDeliverShipsItem> serialsField;

        private List<TripDeliverShipsNonSerialsItem> nonSerialsField;

        private string[] textField;

        private string qtyField;

        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable=false)]
        public List<TripDeliverShipsItem> Serials
        {
            get
            {
                return this.serialsField;
            }
            set
            {
                this.serialsField = value;
            }
        }
        [System.Xml.Serialization.XmlArrayItemAttribute("Item", IsNullable = false)]
        public List<TripDeliverShipsNonSerialsItem> NonSerials
        {
            get
            {
                return this.nonSerialsField;
            }
            set
            {
                this.nonSerialsField = value;
            }
        }



        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Qty
        {
            get
            {
                return this.qtyField;
            }
            set
            {
                this.qtyField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class TripQuantityDiscrepencies
    {

        private string deliveryItemNumberField;
        /// <summary>
        /// Only DeliveryItemNumber, DIFOTCode, QuantityNotDelivered and SalesUOM reach the XML; the
        /// integer ids below are marked XmlIgnore.
        /// </summary>
        private Nullable<int> dIFOTId;
        private string dIFOTCode;
        private string quantityNotDelivered;
        private string salesUOM;
        private Nullable<int> materialid;
        private Nullable<int> deliveryId;
        private Nullable<int> tripId;
        /// <summary>
        /// Non-nullable, so it defaults to 0 when never set.
        /// </summary>
        private Int32 isReturn;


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
        public string DIFOTCode
        {
            get
            {
                return this.dIFOTCode;
            }
            set
            {
                this.dIFOTCode = value;
            }
        }

        /// <summary>
        /// Excluded from serialization, so after the XML is read back this is null and only
        /// DIFOTCode carries the reason.
        /// </summary>
        [XmlIgnoreAttribute]
        public Nullable<int> DIFOTID
        {
            get
            {
                return this.dIFOTId;
            }
            set
            {
                this.dIFOTId = value;
            }
        }

        /// <summary>
        /// The quantity is a string, and SalesUOM gives its unit as a separate attribute; neither
        /// is parsed here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string QuantityNotDelivered
        {
            get
            {
                return this.quantityNotDelivered;
            }
            set
            {
                this.quantityNotDelivered = value;
            }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SalesUOM
        {
            get
            {
                return this.salesUOM;
            }
            set
            {
                this.salesUOM = value;
            }
        }
        /// <summary>
        /// MaterialId, DeliveryId and TripId are also excluded from XML; they are null after
        /// deserialization unless set again in code.
        /// </summary>
        [XmlIgnoreAttribute]
        public Nullable<int> MaterialId
        {
            get
            {
                return this.materialid;
            }
            set
            {
                this.materialid = value;
            }
        }

        [XmlIgnoreAttribute]
        public Nullable<int> DeliveryId
        {
            get
            {
                return this.deliveryId;
            }
            set
            {
                this.deliveryId = value;
            }
        }

        [XmlIgnoreAttribute]
        public Nullable<int> TripId
        {
            get
            {
                return this.tripId;
            }
            set
            {
                this.tripId = value;
            }
        }

        /// <summary>
        /// Excluded from XML and non-nullable, so it reads back as 0 after deserialization.
        /// </summary>
        [XmlIgnoreAttribute]
        public Int32 IsReturn
        {
            get
            {
                return isReturn;
            }
            set
            {
                isReturn = value;
            }
        }
    }
}
