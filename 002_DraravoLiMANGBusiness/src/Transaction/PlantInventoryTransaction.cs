/*
 * Turns a PlantInventory count into a transaction whose XMLPayload is a serialized
 * Model.Inventory. CreateInternal requests a sequence number and builds the header from the
 * current user, configuration and the storage location looked up by id. It then loads the
 * inventory items, fills each item's material number from its product and hands the list to the
 * inventory. Load restores a stored transaction through Deserialize.
 */
using System;
using System.Threading.Tasks;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business.DataObjects;

using System.Xml.Serialization;
using Draravo.LiMA_NG.Business;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Business.Transaction
{
	public class PlantInventoryTransaction : TransactionBase
	{
		#region Constructor
		private PlantInventoryTransaction(string path) : base(path)
		{ }
		#endregion

		#region Overrides
		protected override string Type
		{
			get { return ("50"); }
		}
		#endregion

		#region Creation
		public static async Task<PlantInventoryTransaction> Create(string path, object data)
		{
			if (data is PlantInventory)
			{
				PlantInventoryTransaction transaction = new PlantInventoryTransaction(path);
				await transaction.CreateInternal(data as PlantInventory);
				return (transaction);
			}
			else
			{
				throw (new InvalidOperationException("Invalid data type for PlantInventory Transaction generation! Expected Model.PlantInventory, given " + data.GetType().ToString()));
			}
		}

		public static async Task<PlantInventoryTransaction> Load(string path, string fileName)
		{
			PlantInventoryTransaction transaction = new PlantInventoryTransaction(path);
			transaction.Deserialize(path, fileName);
			return (transaction);
		}

		private async Task CreateInternal(PlantInventory pi)
		{
			ID = pi.id.ToString();

			await SetTransactionSequenceNumber(Type, ID);
			SequenceNumber = ConfigurationManager.Instance.DeviceID + TSN;
			UserDecriptor userDescriptor = ConfigurationManager.Instance.CurrentUser;

			Model.Inventory inventory = new Model.Inventory();

			// Construct the inventory header
			inventory.Sequence = SequenceNumber;
			inventory.UserId = userDescriptor.userId;
			inventory.Storageloc = await PlantInventoryDA.GetStorageLocation(pi.storage_location_id);
			inventory.Typeid = Type;
			inventory.Plant = userDescriptor.plantId;
			inventory.Version = CommonBase.VersionNumber;
			// Invariant culture and three decimals keep the quantity independent of the device
			// locale; for example, 12.5 becomes "12.500".
			inventory.Qty = pi.quantity_actual.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);

			// construct the inventory item(s)
			var list = await PlantInventoryDA.GetInventoryItems(pi.id);

			// Find MaterialNumber
			foreach (InventoryItem item in list)
			{
				// Each product lookup is awaited one at a time; a product that is not found leaves
				// material_number null rather than throwing.
				Product product = await Product.GetProductById(item.material_id);
				item.material_number = product?.Code;
			}

			// Runs after the loop so the items passed on already carry their material numbers.
			inventory.SetItems(list, CommonBase.LocalUTCOffset);

			// commit our records
			XMLPayload = ConstructXML<Model.Inventory>(inventory, null);
		}
		#endregion

	}
}
