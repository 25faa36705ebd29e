/*
 * Turns a MaterialMovement model into an uploadable transaction whose XMLPayload is a serialized
 * MaterialMovementInventory. Create checks the data type, builds the instance through the private
 * constructor and awaits CreateInternal. CreateInternal requests a sequence number for this
 * transaction type, collects the movement's inventory items from MaterialMovementDA, and fills the
 * header from configuration and the current user. Load instead rebuilds an instance from a stored
 * file through Deserialize. GetMaterialMovementTypeDescription turns the numeric movement type
 * into the storage location code read from resources.
 */
using System;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

using Serilog;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;

namespace Draravo.LiMA_NG.Business.Transaction
{
	public class MaterialMovementTransaction : TransactionBase
	{
		#region Constructor
		private MaterialMovementTransaction(string path) : base(path)
		{ }
		#endregion

		#region Overrides
		protected override string Type
		{
			// Fixed type code, used both for the sequence number request and as the payload's
			// Typeid.
			get { return ("100"); }
		}
		#endregion

		#region Creation
		public static async Task<MaterialMovementTransaction> Create(string path, object data)
		{
			if (data is MaterialMovement)
			{
				MaterialMovementTransaction transaction = new MaterialMovementTransaction(path);
				await transaction.CreateInternal(data as MaterialMovement);
				return (transaction);
			}
			else
			{
				throw (new InvalidOperationException("Invalid data type for MaterialMovement Transaction generation! Expected Model.MaterialMovement, given " + data.GetType().ToString()));
			}
		}

		public static async Task<MaterialMovementTransaction> Load(string path, string fileName)
		{
			MaterialMovementTransaction transaction = new MaterialMovementTransaction(path);
			transaction.Deserialize(path, fileName);
			return (transaction);
		}

		private async Task CreateInternal(MaterialMovement item)
		{
			// ID must be set before the sequence number is requested, because that call takes it
			// along with the type; SequenceNumber is then the device ID joined to TSN as read
			// after that await.
			ID = item.id.ToString();
			await SetTransactionSequenceNumber(Type, ID);
			SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;
			UserDecriptor userDescriptor = ConfigurationManager.Instance.CurrentUser;

			MaterialMovementDA da = new MaterialMovementDA();

			MaterialMovementInventory mmInventory = new MaterialMovementInventory();
			// Items are loaded by the movement id and stamped with the device's local UTC offset.
			mmInventory.SetItems(da.GetInventoryItemDataForSync(item.id), CommonBase.LocalUTCOffset);
			mmInventory.Sequence = SequenceNumber;
			mmInventory.UserId = userDescriptor.userId;
			mmInventory.Storageloc = GetMaterialMovementTypeDescription(item.material_movement_id);
			mmInventory.Typeid = Type;
			mmInventory.DeviceId = ConfigurationManager.Instance.DeviceID;
			mmInventory.Version = CommonBase.VersionNumber;
			mmInventory.Plant = userDescriptor.plantId;

			XMLPayload = ConstructXML<MaterialMovementInventory>(mmInventory, null);
		}

		/// <summary>
		/// Maps type ids 1 to 14 to resource strings. For example, typeId 3 returns the text stored
		/// under MM_EmptiesToFreeCode, while 0, negatives or anything above 14 return an empty
		/// string, which leaves Storageloc empty.
		/// </summary>
		public string GetMaterialMovementTypeDescription(int typeId)
		{
			switch (typeId)
			{
				case 1:
					return LNGResourceManager.Instance.GetString("MM_ComplantsToFreeCode");
				case 2:
					return LNGResourceManager.Instance.GetString("MM_CustomerReserveToFreeUsableFullCode");
				case 3:
					return LNGResourceManager.Instance.GetString("MM_EmptiesToFreeCode");
				case 4:
					return LNGResourceManager.Instance.GetString("MM_FreeToComplaintsCode");
				case 5:
					return LNGResourceManager.Instance.GetString("MM_FreeToMaintenaceCode");
				case 6:
					return LNGResourceManager.Instance.GetString("MM_FreeToStrategicCode");
				case 7:
					return LNGResourceManager.Instance.GetString("MM_FreeUsableToCustomerReserveFullCode");
				case 8:
					return LNGResourceManager.Instance.GetString("MM_FreeUsableToStrategicCode");
				case 9:
					return LNGResourceManager.Instance.GetString("MM_FreeUsableToStrategicEmptyCode");
				case 10:
					return LNGResourceManager.Instance.GetString("MM_SALToStrategicCode");
				case 11:
					return LNGResourceManager.Instance.GetString("MM_StrategicToFreeCode");
				case 12:
					return LNGResourceManager.Instance.GetString("MM_StrategicToFreeUsableCode");
				case 13:
					return LNGResourceManager.Instance.GetString("MM_StrategicToFreeUsableEmptyCode");
				case 14:
					return LNGResourceManager.Instance.GetString("MM_StrategicToSALCode");
				default:
					return string.Empty;
			}
		}
		#endregion
	}
}
