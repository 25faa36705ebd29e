/*
 * Models an XML document rooted at ShipmentHeader, with user, plant, software version and shipment
 * number attributes and a DeliveryHeaders child holding one header. Its root name and attributes
 * match those of TripDeliverGen6, so the XmlSerializer must be built for the intended type; the
 * element name alone does not tell the two apart.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", ElementName = "ShipmentHeader", IsNullable = false)]
	public partial class UnplannedComplaintDataXML
	{

		/// <summary>
		/// Written as a DeliveryHeaders child element and left out when null.
		/// </summary>
		private ShipmentHeaderDeliveryHeaders deliveryHeadersField;

		private string userIdField;

		private string plantCodeField;

		private string deviceSoftwareVersionField;

		private string shipmentNumberField;

		public ShipmentHeaderDeliveryHeaders DeliveryHeaders
		{
			get
			{
				return this.deliveryHeadersField;
			}
			set
			{
				this.deliveryHeadersField = value;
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
		public string PlantCode
		{
			get
			{
				return this.plantCodeField;
			}
			set
			{
				this.plantCodeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string DeviceSoftwareVersion
		{
			get
			{
				return this.deviceSoftwareVersionField;
			}
			set
			{
				this.deviceSoftwareVersionField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ShipmentNumber
		{
			get
			{
				return this.shipmentNumberField;
			}
			set
			{
				this.shipmentNumberField = value;
			}
		}
	}

	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public partial class ShipmentHeaderDeliveryHeaders
	{
		/// <summary>
		/// Holds one header of type ShipmentHeaderDeliveryHeadersDeliveryHeader rather than the
		/// TripDeliverGen6 header type, so the two header shapes can change independently.
		/// </summary>
		private ShipmentHeaderDeliveryHeadersDeliveryHeader deliveryHeaderField;

		public ShipmentHeaderDeliveryHeadersDeliveryHeader DeliveryHeader
		{
			get
			{
				return this.deliveryHeaderField;
			}
			set
			{
				this.deliveryHeaderField = value;
			}
		}
	}
}
