/*
 * Defines the XML document rooted at ShipmentHeader that carries one shipment's deliveries.
 * TripDeliverGen6 holds the user, plant, software version and shipment number as attributes and
 * nests DeliveryHeaders, which in turn holds one DeliveryHeader. That header carries
 * delivery-level attributes and two collections: discrepancy entries written as repeated sibling
 * elements, and delivery items written inside a wrapper element. System.Xml.Serialization writes
 * every value as a string exactly as the caller assigned it, with no parsing, format or range
 * checks. Null strings and null lists are left out of the output rather than written empty.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Model
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(ElementName="ShipmentHeader", Namespace="", IsNullable=false)]
	public partial class TripDeliverGen6 {
		
		/// <summary>
		/// Has no XML attribute, so it is written as a child element named DeliveryHeaders; when
		/// null, the element is left out.
		/// </summary>
		private TripDeliverGen6DeliveryHeaders deliveryHeadersField;
		
		private string userIdField;
		
		private string plantCodeField;
		
		private string deviceSoftwareVersionField;
		
		private string shipmentNumberField;
		
		public TripDeliverGen6DeliveryHeaders DeliveryHeaders {
			get {
				return this.deliveryHeadersField;
			}
			set {
				this.deliveryHeadersField = value;
			}
		}
		
		/// <summary>
		/// Each string property marked this way becomes an attribute on the ShipmentHeader element,
		/// named exactly after the property, so renaming a property changes the XML that receivers
		/// read.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string UserId {
			get {
				return this.userIdField;
			}
			set {
				this.userIdField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string PlantCode {
			get {
				return this.plantCodeField;
			}
			set {
				this.plantCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DeviceSoftwareVersion {
			get {
				return this.deviceSoftwareVersionField;
			}
			set {
				this.deviceSoftwareVersionField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShipmentNumber {
			get {
				return this.shipmentNumberField;
			}
			set {
				this.shipmentNumberField = value;
			}
		}
	}
	
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class TripDeliverGen6DeliveryHeaders {
		
		/// <summary>
		/// Holds a single header object, so each ShipmentHeader document carries one DeliveryHeader
		/// inside the DeliveryHeaders wrapper.
		/// </summary>
		private TripDeliverGen6DeliveryHeader deliveryHeaderField;
		
		public TripDeliverGen6DeliveryHeader DeliveryHeader {
			get {
				return this.deliveryHeaderField;
			}
			set {
				this.deliveryHeaderField = value;
			}
		}
	}
	
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class TripDeliverGen6DeliveryHeader {
		
		/// <summary>
		/// Both lists start out null; callers must create them before adding entries.
		/// </summary>
		private List<TripDeliverGen6DeliveryDiscrepancies> deliveryDiscrepanciesField;
		
		private List<TripDeliverGen6DeliveryItem> deliveryItemsField;
		
		private string deliverySequenceNumberField;
		
		private string deliveryNumberField;
		
		private string customerPurchaseOrderNoField;

		private string orderTypeField;

		private string salesOrganisationField;

		private string totalShippedField;

		private string totalReturnedField;

		/// <summary>
		/// XmlElement on a list flattens it: two entries serialize as two DeliveryDiscrepancies
		/// elements placed directly inside DeliveryHeader, with no wrapper element around them.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("DeliveryDiscrepancies")]
		public List<TripDeliverGen6DeliveryDiscrepancies> DeliveryDiscrepancies {
			get {
				return this.deliveryDiscrepanciesField;
			}
			set {
				this.deliveryDiscrepanciesField = value;
			}
		}
		
		/// <summary>
		/// Unlike the discrepancies, XmlArrayItem keeps a wrapper: three items serialize as one
		/// DeliveryItems element containing three DeliveryItem children.
		/// </summary>
		[System.Xml.Serialization.XmlArrayItemAttribute("DeliveryItem", IsNullable=false)]
		public List<TripDeliverGen6DeliveryItem> DeliveryItems {
			get {
				return this.deliveryItemsField;
			}
			set {
				this.deliveryItemsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DeliverySequenceNumber {
			get {
				return this.deliverySequenceNumberField;
			}
			set {
				this.deliverySequenceNumberField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DeliveryNumber {
			get {
				return this.deliveryNumberField;
			}
			set {
				this.deliveryNumberField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string CustomerPurchaseOrderNo {
			get {
				return this.customerPurchaseOrderNoField;
			}
			set {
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

		/// <summary>
		/// The totals are separate strings; nothing here sums the DeliveryItems quantities, so the
		/// caller must keep them consistent with the items.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string TotalShipped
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

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string TotalReturned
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
	
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class TripDeliverGen6DeliveryDiscrepancies {
		
		/// <summary>
		/// Uses the same DeliveryItemNumber and MaterialCode attribute names as a delivery item,
		/// but nothing here checks that a matching item exists in DeliveryItems.
		/// </summary>
		private string deliveryItemNumberField;
		
		private string materialCodeField;
		
		private string dIFOTReasonCodeField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DeliveryItemNumber {
			get {
				return this.deliveryItemNumberField;
			}
			set {
				this.deliveryItemNumberField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string MaterialCode {
			get {
				return this.materialCodeField;
			}
			set {
				this.materialCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DIFOTReasonCode {
			get {
				return this.dIFOTReasonCodeField;
			}
			set {
				this.dIFOTReasonCodeField = value;
			}
		}
	}
	
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	public partial class TripDeliverGen6DeliveryItem {
		
		private string deliveryItemNumberField;
		
		/// <summary>
		/// Date, time and UTC offset are three independent strings; no format is enforced, so they
		/// are written exactly as assigned.
		/// </summary>
		private string transactionDateField;
		
		private string transactionTimeField;
		
		private string uTCOffsetField;
		
		/// <summary>
		/// IsReturn and IsFull are strings, not booleans, so whatever text is assigned, such as "1"
		/// or "true", appears verbatim in the attribute.
		/// </summary>
		private string isReturnField;
		
		private string isFullField;
		
		private string materialCodeField;
		
		/// <summary>
		/// Quantity and Volume are strings; Volume is paired with VolumeUoM, and neither is parsed
		/// or converted here.
		/// </summary>
		private string quantityField;
		
		private string wasBarodeScannedField;
		
		private string volumeField;
		
		private string volumeUoMField;
		
		private string barcodeNoField;
		
		private string vendorBatchNumberField;

		private string batchNumberField;

		private string expirationDateField;
		
		private string dIFOTReasonCodeField;
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DeliveryItemNumber {
			get {
				return this.deliveryItemNumberField;
			}
			set {
				this.deliveryItemNumberField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string TransactionDate {
			get {
				return this.transactionDateField;
			}
			set {
				this.transactionDateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string TransactionTime {
			get {
				return this.transactionTimeField;
			}
			set {
				this.transactionTimeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string UTCOffset {
			get {
				return this.uTCOffsetField;
			}
			set {
				this.uTCOffsetField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string IsReturn {
			get {
				return this.isReturnField;
			}
			set {
				this.isReturnField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string IsFull {
			get {
				return this.isFullField;
			}
			set {
				this.isFullField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string MaterialCode {
			get {
				return this.materialCodeField;
			}
			set {
				this.materialCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Quantity {
			get {
				return this.quantityField;
			}
			set {
				this.quantityField = value;
			}
		}
		
		/// <summary>
		/// The XML attribute name is WasBarodeScanned, spelled exactly as the property, so that
		/// spelling is part of the wire format.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string WasBarodeScanned {
			get {
				return this.wasBarodeScannedField;
			}
			set {
				this.wasBarodeScannedField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Volume {
			get {
				return this.volumeField;
			}
			set {
				this.volumeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string VolumeUoM {
			get {
				return this.volumeUoMField;
			}
			set {
				this.volumeUoMField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BarcodeNo {
			get {
				return this.barcodeNoField;
			}
			set {
				this.barcodeNoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string VendorBatchNumber {
			get {
				return this.vendorBatchNumberField;
			}
			set {
				this.vendorBatchNumberField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string BatchNumber {
			get {
				return this.batchNumberField;
			}
			set {
				this.batchNumberField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ExpirationDate {
			get {
				return this.expirationDateField;
			}
			set {
				this.expirationDateField = value;
			}
		}
		
		/// <summary>
		/// Held independently of any DIFOTReasonCode on the discrepancy entries; nothing copies or
		/// compares the two.
		/// </summary>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DIFOTReasonCode {
			get {
				return this.dIFOTReasonCodeField;
			}
			set {
				this.dIFOTReasonCodeField = value;
			}
		}
	}
}
