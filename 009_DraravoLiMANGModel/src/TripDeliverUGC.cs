/*
 * Defines the XML request rooted at SendUGC and the XML reply rooted at Response; both classes put
 * every value into string attributes on their root element, with no child elements.
 */
using System.Xml.Serialization;

namespace Draravo.LiMA_NG.Model
{
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute(ElementName = "SendUGC", Namespace = "", IsNullable = false)]
	public partial class UGCModel
	{
		/// <summary>
		/// This field backs the Version property, so the XML attribute is named Version, not
		/// DeviceSoftwareVersion.
		/// </summary>
		private string deviceSoftwareVersionField;
		private string userIdField;
		private string plantCodeField;
		/// <summary>
		/// Date, time and UTC offset are stored as separate strings and written unchecked, in
		/// whatever format the caller supplies.
		/// </summary>
		private string transactionDateField;
		private string transactionTimeField;
		private string uTCOffsetField;
		private string barcodeField;

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Version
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
	}

	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute(ElementName = "Response", Namespace = "", IsNullable = false)]
	public partial class UGCResponse
	{
		/// <summary>
		/// Status and Message keep the reply's attribute text as received; nothing here interprets
		/// the status value.
		/// </summary>
		private string statusField;
		private string messageField;
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Status
		{
			get
			{
				return this.statusField;
			}
			set
			{
				this.statusField = value;
			}
		}
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Message
		{
			get
			{
				return this.messageField;
			}
			set
			{
				this.messageField = value;
			}
		}
	}
}
