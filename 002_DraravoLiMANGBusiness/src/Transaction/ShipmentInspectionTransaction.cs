/*
 * Builds load and unload cylinder transactions from a ShipmentInventory. CreateInternal maps
 * store_type to a type code held in storeType and requests a sequence number with it. It then
 * builds a ShipmentLoadUploadFormat for the two load cases or a ShipmentUnLoadUploadFormat for
 * every other case, sorting each shipment item into a serial or non-serial entry before
 * serializing to XMLPayload. The four subclasses each fix Type to one code and only provide Load,
 * which rebuilds an instance from a stored file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

using Serilog;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Integration;

namespace Draravo.LiMA_NG.Business.Transaction
{
	public class ShipmentInspectionTransaction : TransactionBase
	{
		/// <summary>
		/// Type code chosen in CreateInternal from store_type; it stays null until then and for any
		/// store_type outside the four handled names.
		/// </summary>
		private string storeType;

		#region Constructor
		protected ShipmentInspectionTransaction(string path) : base(path)
		{
		}
		#endregion

		#region Properties
		protected override string Type
		{
			get
			{
				return (storeType);
			}
		}
		#endregion

		#region CreateInternal
		public static async Task<ShipmentInspectionTransaction> Create(string path, object data)
		{
			if (data is ShipmentInventory)
			{
				ShipmentInspectionTransaction transaction = new ShipmentInspectionTransaction(path);
				await transaction.CreateInternal(data as ShipmentInventory);
				return (transaction);
			}
			else
			{
				throw (new InvalidOperationException("Invalid data type for Load Cylinder Transaction generation! Expected ShipmentInventory, given " + data.GetType().ToString()));
			}
		}

		private async Task CreateInternal(ShipmentInventory s)
		{
			UserDecriptor userData = ConfigurationManager.Instance.CurrentUser;

			// Codes match the fixed Type values of the subclasses below, so each store_type name
			// lines up with one subclass.
			switch (s.store_type)
			{
				case "LoadCylinderAdd": { storeType = "80"; break; }
				case "LoadCylinderRemove": { storeType = "82"; break; }
				case "UnLoadCylinderAdd": { storeType = "81"; break; }
				case "UnLoadCylinderRemove": { storeType = "83"; break; }
				default:
					break;
			}

			ID = s.id.ToString();
			// The sequence number is requested only after storeType is set, since the code is part
			// of the request; SequenceNumber is then the device ID joined to TSN.
			await SetTransactionSequenceNumber(storeType, ID);
			SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;

			// Only the two load names take the load format; unload names and any unrecognised
			// store_type go to the unload format.
			if (s.store_type == "LoadCylinderAdd" || s.store_type == "LoadCylinderRemove")
			{

				// A manual value of "Y" marks the control number as not scanned, and any other
				// value, including null, counts as scanned. Qty uses current-culture grouping, so
				// 1234.5 becomes "1,234.500" where the separator is a comma.
				ShipmentLoadUploadFormat payload = new ShipmentLoadUploadFormat
				{
					IsShipmentControlNoScanned = s.manual == "Y" ? "N" : "Y",
					Qty = String.Format("{0:#,0.000}", s.quantity),
					Plant = userData.plantId,
					Sequence = SequenceNumber,
					ShipmentNbr = s.shipment_number,
					Typeid = storeType,
					UserId = userData.userId,
					Version = CommonBase.VersionNumber,

					Serials = new List<ShipmentSerials>(),
					NonSerials = new List<ShipmentNonSerials>()
				};

				foreach (InventoryItem item in s.shipmentItems)
				{
					// Items with is_icc equal to 1 go to Serials; all others go to NonSerials.
					if (item.is_icc == 1)
					{
						payload.Serials.Add(GetSerialData(item, CommonBase.LocalUTCOffset));
					}
					else
					{
						payload.NonSerials.Add(GetNonSerialData(item, CommonBase.LocalUTCOffset));
					}
				}

				XMLPayload = ConstructXML<ShipmentLoadUploadFormat>(payload, null);
			}
			else
			{

				// Same fields and item sorting as the load payload, only serialized as the unload
				// format.
				ShipmentUnLoadUploadFormat payload = new ShipmentUnLoadUploadFormat
				{
					IsShipmentControlNoScanned = s.manual == "Y" ? "N" : "Y",
					Qty = String.Format("{0:#,0.000}", s.quantity),
					Plant = userData.plantId,
					Sequence = SequenceNumber,
					ShipmentNbr = s.shipment_number,
					Typeid = storeType,
					UserId = userData.userId,
					Version = CommonBase.VersionNumber,

					Serials = new List<ShipmentSerials>(),
					NonSerials = new List<ShipmentNonSerials>()
				};

				foreach (InventoryItem item in s.shipmentItems)
				{
					if (item.is_icc == 1)
					{
						payload.Serials.Add(GetSerialData(item, CommonBase.LocalUTCOffset));
					}
					else
					{
						payload.NonSerials.Add(GetNonSerialData(item, CommonBase.LocalUTCOffset));
					}
				}

				XMLPayload = ConstructXML<ShipmentUnLoadUploadFormat>(payload, null);
			}
		}

		/// <summary>
		/// An is_scanned of 1 gives Manualentered "N", and anything else gives "Y". The time keeps
		/// hundredths, so 14:05:09.37 becomes "14050937". GasCode is dropped when the material
		/// number is null, empty or UNKNOWN in any letter case.
		/// </summary>
		ShipmentSerials GetSerialData(InventoryItem item, string utc)
		{
			ShipmentSerials data = new ShipmentSerials
			{
				Complaint = (item.stock_type == (int)StockType.Complaint ? "XXX" : null),
				Dateofevent = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date),
				Empty = (item.stock_type == (int)StockType.Empty ? "Y" : "N"),
				GasCode = ((!string.IsNullOrEmpty(item.material_number) && !item.material_number.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase)) ? item.material_number : null),
				Manualentered = (item.is_scanned == 1 ? "N" : "Y"),
				Timeofevent = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff"),
				UTC = utc,
				Serial = item.barcode
			};
			return (data);
		}

		/// <summary>
		/// Unlike the serial entry, GasCode here is dropped only for null or UNKNOWN, so an empty
		/// material number is sent as an empty string; Qty is whole-number invariant text, so 3
		/// becomes "3".
		/// </summary>
		ShipmentNonSerials GetNonSerialData(InventoryItem item, string utc)
		{
			ShipmentNonSerials data = new ShipmentNonSerials
			{
				BatchNumber = item.batch,
				Complaint = (item.stock_type == (int)StockType.Complaint ? "XXX" : null),
				Dateofevent = Convert.ToDateTime(item.time_stamp).ToString(CommonBase.Date),
				Empty = (item.stock_type == (int)StockType.Empty ? "Y" : "N"),
				GasCode = ((item.material_number != null && !item.material_number.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase)) ? item.material_number : null),
				Manualentered = (item.is_scanned == 1 ? "N" : "Y"),
				Qty = item.quantity.ToString("F0", CultureInfo.InvariantCulture),
				Timeofevent = Convert.ToDateTime(item.time_stamp).ToString("HHmmssff"),
				UTC = utc
			};
			return (data);
		}
		#endregion
	}

	/// <summary>
	/// Fixes Type to "80", the code CreateInternal assigns to LoadCylinderAdd, and offers only
	/// Load; the three classes below follow the same pattern with their own codes.
	/// </summary>
	public class LoadCylinderAddTransaction : ShipmentInspectionTransaction
	{
		public LoadCylinderAddTransaction(string path) : base(path) { }
		protected override string Type
		{
			get { return ("80"); }
		}
		static public async Task<LoadCylinderAddTransaction> Load(string path, string fileName)
		{
			// create an instance of this class
			LoadCylinderAddTransaction transaction = new LoadCylinderAddTransaction(path);
			transaction.Deserialize(path, fileName);
			return (transaction);
		}
	}

	public class UnLoadCylinderAddTransaction : ShipmentInspectionTransaction
	{
		public UnLoadCylinderAddTransaction(string path) : base(path) { }
		protected override string Type
		{
			get { return ("81"); }
		}
		static public async Task<UnLoadCylinderAddTransaction> Load(string path, string fileName)
		{
			// create an instance of this class
			UnLoadCylinderAddTransaction transaction = new UnLoadCylinderAddTransaction(path);
			transaction.Deserialize(path, fileName);
			return (transaction);
		}
	}

	public class LoadCylinderRemoveTransaction : ShipmentInspectionTransaction
	{
		public LoadCylinderRemoveTransaction(string path) : base(path) { }
		protected override string Type
		{
			get { return ("82"); }
		}
		static public async Task<LoadCylinderRemoveTransaction> Load(string path, string fileName)
		{
			// create an instance of this class
			LoadCylinderRemoveTransaction transaction = new LoadCylinderRemoveTransaction(path);
			transaction.Deserialize(path, fileName);
			return (transaction);
		}
	}

	public class UnLoadCylinderRemoveTransaction : ShipmentInspectionTransaction
	{
		public UnLoadCylinderRemoveTransaction(string path) : base(path) { }
		protected override string Type
		{
			get { return ("83"); }
		}
		static public async Task<UnLoadCylinderRemoveTransaction> Load(string path, string fileName)
		{
			// create an instance of this class
			UnLoadCylinderRemoveTransaction transaction = new UnLoadCylinderRemoveTransaction(path);
			transaction.Deserialize(path, fileName);
			return (transaction);
		}
	}

}
