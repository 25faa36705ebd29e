/*
 * Runs the plant inventory queries against the shared Db connection inherited from DataAccessNIPP:
 * looking up storage locations, plants and materials, writing PlantInventory rows and their
 * InventoryItem lines, and approving or deleting them. Most methods run one SQL statement or table
 * query and hand its result straight back. Three static methods run their query inside Task.Run so
 * callers can await them. The is_approved flag splits the data: GetSyncPlantInventoryData returns
 * rows whose flag is 1, and DeleteLocationEntry passes every other row to DeletePlantInventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Model;
using System.Threading.Tasks;


namespace Draravo.LiMA_NG.DataAccess
{
	public class PlantInventoryDA : DataAccessNIPP
	{
		#region Public Constructor
		public PlantInventoryDA()
		{
		}
		public PlantInventoryDA(string dbPath)
		{

		}
		#endregion
		#region Public functions

		public int ExecuteSQL(string qryString)
		{
			int result;
			result = Db.Execute(qryString);
			return result;
		}

		public List<StorageLocation> GetStorageLocation()
		{
			string qryString = string.Format("Select * from StorageLocation");
			var result = Db.Query<StorageLocation>(qryString);
			return result;
		}

		public List<Material> GetMaterialForPlantInventory(string materialId)
		{
			string qryString = "Select * from Material where id = ?";
			var result = Db.Query<Material>(qryString, materialId);
			return result;
		}

		public List<MaterialBarcode> GetMaterialBarcode(string materialNum)
		{
			string qryString = "Select * from MaterialBarcode where material_number= ?";
			var result = Db.Query<MaterialBarcode>(qryString, materialNum);
			return result;
		}
		public MaterialText GetMaterialDescrptionForPlantInventory(int materialNum)
		{
			// The language is fixed to English and only the description column is selected.
			// FirstOrDefault gives null when the material has no matching text.
			string languageCode = "EN";
			return (Db.Query<MaterialText>("SELECT description FROM MaterialText WHERE language_code=? and material_number = ?", languageCode, materialNum)).FirstOrDefault();
		}

		public void PlantInventoryData(int id, int storage_location_id, int plant_id, int quantity_expected, int quantity_actual, string special_stock_type, string customer_vendor_number, int is_approved, string sequenceNumber)
		{
			string qryString = string.Empty;
			// The nine ? placeholders are bound in order to the nine arguments. The caller
			// supplies the id.
			qryString = "INSERT into PlantInventory(id,storage_location_id,plant_id,quantity_expected,quantity_actual,special_stock_type,customer_vendor_number,is_approved,sequence_number) Values(?, ?, ?,?,?,?,?,?,?)";
			Db.Execute(qryString, id, storage_location_id, plant_id, quantity_expected, quantity_actual, special_stock_type, customer_vendor_number, is_approved, sequenceNumber);

		}

		public int GetStoragelocationId(string locationType)
		{
			string qryString = "SELECT id FROM StorageLocation where location_type = ?";
			var id = Db.ExecuteScalar<int>(qryString, locationType);
			return id;
		}

		public int GetMaterialId(string materialNum)
		{
			// Both sides are upper-cased, so "ab12" finds a material stored as "AB12". A null
			// materialNum throws at ToUpper before any query runs.
			string qryString = "SELECT id FROM Material where UPPER(material_number) = ?";
			var id = Db.ExecuteScalar<int>(qryString, materialNum.ToUpper());
			return id;
		}

		public string GetPlantInventoryVendorNumber(int plantInventoryId)
		{
			var id = string.Empty;
			id = Db.ExecuteScalar<string>(string.Format("SELECT customer_vendor_number FROM PlantInventory where id = {0}", plantInventoryId));
			return id;
		}

		public string GetMaterialNumber(int id)
		{
			string materialNumber = Db.ExecuteScalar<string>("SELECT Material_Number FROM Material where id = ?", id);
			return materialNumber;
		}

		public static Task<List<InventoryItem>> GetInventoryItems(int inventoryID)
		{
			// Task.Run moves the query onto a background task. The awaited list holds the items
			// whose plant_inventory_id equals inventoryID.
			return Task<List<InventoryItem>>.Run<List<InventoryItem>>(() =>
			{
				return (Db.Query<InventoryItem>("select * from InventoryItem where plant_inventory_id = ?", inventoryID));
			});
		}

		public List<InventoryItem> GetInventoryItemData(int plantInventoryId)
		{
			// The whole InventoryItem table is read first and then filtered in memory, whereas
			// GetInventoryItems filters in SQL.
			var objInventoryItemList = Db.Table<InventoryItem>().ToList();
			var result = objInventoryItemList.Where(ii => ii.plant_inventory_id == plantInventoryId).ToList();

			return result;

		}

		public void DeleteInventoryItem(InventoryItem objInventoryItem)
		{
			// A null item is ignored. Otherwise the delete matches on id alone.
			if (objInventoryItem != null)
			{
				Db.Table<InventoryItem>().Delete(s => s.id == objInventoryItem.id);
			}
		}

		public void UpdatePlantInventoryStatus(string plantInventoryId, string status, float quantity)
		{
			string qryString = string.Empty;
			// The status argument is written into is_approved. A value stored as 1 makes the row
			// appear in GetSyncPlantInventoryData, and keeps it out of DeleteLocationEntry.
			qryString = "Update PlantInventory set is_approved=? , quantity_actual = ? where id=?";
			Db.Execute(qryString, status, quantity, plantInventoryId);
		}

		public List<PlantInventory> GetSyncPlantInventoryData()
		{
			var objPlantInventoryList = Db.Table<PlantInventory>().ToList();
			// Only rows with is_approved exactly 1 are kept.
			var result = objPlantInventoryList.Where(item => item.is_approved == 1);
			if (result != null)
			{
				return result.ToList();
			}
			else
			{
				return null;
			}

		}
		public static Task<string> GetStorageLocation(int id)
		{
			// This awaitable counterpart of GetStorageLoactionType binds id as a parameter.
			return Task<string>.Run<string>(() =>
			{
				return (Db.ExecuteScalar<string>("select location_type From StorageLocation where id = ?", id));
			});
		}
		public string GetStorageLoactionType(int locationId)
		{
			string qryString = string.Format("Select location_type From StorageLocation Where id = '{0}'", locationId);
			var result = Db.ExecuteScalar<string>(qryString);
			return result;
		}

		public static Task<string> GetPlant(int id)
		{
			// This awaitable counterpart of GetPlantCode returns the plant_code for the given
			// plant id.
			return Task<string>.Run<string>(() =>
			{
				return (Db.ExecuteScalar<string>("select plant_code From plant where id = ?", id));
			});
		}

		public string GetPlantCode(int plantId)
		{
			string qryString = string.Format("Select plant_code From Plant Where id = '{0}'", plantId);
			var result = Db.ExecuteScalar<string>(qryString);
			return result;
		}

		public void DeleteLocationEntry()
		{
			// This selects every row whose flag is anything other than 1, including 0.
			var objLocationEntry = Db.Table<PlantInventory>().ToList().Where(pi => pi.is_approved != 1);
			DeletePlantInventory(objLocationEntry);
		}

		public PlantInventory GetPlantInventoryData(int id)
		{

			var objPlantInventoryList = Db.Table<PlantInventory>().ToList();
			var result = objPlantInventoryList.Where(item => item.id == id).FirstOrDefault();

			return result;
		}

		public int UpsertPlantInventory(PlantInventory objPlantInventory)
		{
			// The object is written as a new row or over an existing one. Its id is returned, so
			// callers can pass it to the item methods.
			Db.InsertOrReplace(objPlantInventory);
			return objPlantInventory.id;
		}

		public void DeletePlantInventoryItems(int plantInventoryId)
		{
			// This removes all items of one inventory, unlike DeleteInventoryItem, which removes a
			// single item by id.
			Db.Table<InventoryItem>().Delete(s => s.plant_inventory_id == plantInventoryId);
		}
		#endregion
	}
}
