/*
 * Reads and writes the local data behind unplanned complaint deliveries: Delivery rows whose
 * delivery type is UCD, together with their DeliveryItemActual lines. The class extends
 * DataAccessManager and works on its Db object directly. It mixes ORM calls, parameterised
 * statements and SQL formatted from integer ids. Clearing a delivery after sync removes resources
 * first, then item lines, then the Delivery row itself.
 */
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using System.Linq;
using Draravo.LiMA_NG.Database;
using Serilog;

namespace Draravo.LiMA_NG.DataAccess
{
	public class UnplannedComplaintDA : DataAccessManager
	{
		public UnplannedComplaintDA()
		{
		}

		public void InsertDeliveryActualItems(DeliveryItemActual item)
		{
			Db.InsertOrReplace(item);
		}

		public DeliveryType GetDeliveryType()
		{
			// Compares the upper-cased value, so ucd or Ucd also match. Returns null when no such
			// type row exists.
			return Db.Query<DeliveryType>("SELECT * FROM DeliveryType WHERE UPPER(value) = 'UCD'").FirstOrDefault();
		}

		public void InsertDeliveryItems(Delivery item)
		{
			Db.InsertOrReplace(item);
		}

		public List<DeliveryItemActual> GetDeliveryItemActualData(int _deliveryId)
		{
			// The whole table is loaded into a list and then filtered lazily. Both the foreach and
			// the final ToList walk the same item objects, so the numbers and descriptions set in
			// the loop are kept.
			var itemsList = Db.Table<DeliveryItemActual>().ToList().Where(ddItems => ddItems.delivery_id == _deliveryId);
			foreach (var item in itemsList)
			{
				// Lines with material_id 0 keep the material_number and material_description they
				// were loaded with.
				if (item.material_id != 0)
				{
					item.material_number = this.GetMaterialByID(item.material_id).material_number;
					// The description lookup runs twice: once to test for null and once to read
					// it. When it returns null, the description becomes an empty string.
					if (this.GetMaterialDescrption(item.material_id) != null)
					{
						item.material_description = this.GetMaterialDescrption(item.material_id).description;                        
					} 
					else {
						item.material_description = string.Empty;
					}
				}
			}
			return itemsList.ToList();
		}

		public void DeleteUnPlannedComplaintDataAfterSync(int deliveryID)
		{
			DeleteResource(deliveryID);
			DeleteDeliveryItemActualData(deliveryID);
			DeleteDeliveryData(deliveryID);
		}

		public string GetMaterialDesc(int material_id)
		{
			string desc = string.Empty;
			string sql = string.Format("Select description from MaterialText where material_id = {0}", material_id);
			// ExecuteScalar takes the first column of the first returned row. No language is
			// filtered, so with several MaterialText rows for the material, whichever comes first
			// is returned.
			desc = Db.ExecuteScalar<string>(sql);
			return desc;
		}

		public string GetMaterialUOM(int material_id)
		{
			string uom = string.Empty;
			string sql = string.Format("Select sales_uom from Material where id = {0}", material_id);
			uom = Db.ExecuteScalar<string>(sql);
			return uom;
		}

		public List<Delivery> GetUnplannedComplaintDeliveryDataForSync()
		{
			var deliveryType = GetDeliveryType();
			var status = CustomerInventoryStatus.New.ToString();
			// Matches deliveries still in status New, compared as the enum's name text, whose
			// delivery_type equals the UCD type's value.
			return Db.Table<Delivery>().Where(s=>s.delivery_status == status && s.delivery_type == deliveryType.value).ToList();
		}

		public void DeleteDeliveryForCustomer(int customerId)
		{
			int deliveryId = 0;
			string sqlDelivery = string.Format("Select id From Delivery Where customer_id = {0} AND UPPER(delivery_type) = 'UCD' ", customerId);
			// Only the first matching delivery id is used. A result of 0 is treated as no
			// delivery, and nothing is deleted.
			deliveryId = Db.ExecuteScalar<int>(sqlDelivery);
			if (deliveryId != 0)
        	{
				// Item lines go before the Delivery row. Unlike
				// DeleteUnPlannedComplaintDataAfterSync, this path does not call DeleteResource.
				DeleteDeliveryItemActualData(deliveryId);    
				DeleteDeliveryData(deliveryId);                               
			}
		}

		void DeleteDeliveryData(int deliveryId)
		{
			string sqlDelivery = string.Format("Delete From Delivery where id = {0}", deliveryId);
			Db.Execute(sqlDelivery);
		}

		public Customer GetCustomerById(int customerId)
		{
			// Loads every customer and filters in memory. Returns the first match, or null when
			// there is none.
			var customer = Db.Table<Customer>().ToList().Where(customer1 => (customer1).id == customerId);
			if (customer.Count() != 0)
			{
				return customer.FirstOrDefault();
			}
			return null;
		}

		public string GetShipmentNumber(int custId)
		{
			string returnShipment = string.Empty;
			var delivery = GetDeliveryDataByCustomerId(custId);
			// Returns an empty string when no delivery is found. Otherwise it returns the
			// shipment_number of the delivery's Trip, which is null if no trip row matches.
			if (delivery != null)
			{
				string sqlTrip = string.Format("Select shipment_number From Trip Where id = {0} ", delivery.trip_id);
				returnShipment = Db.ExecuteScalar<string>(sqlTrip);
			}
			return returnShipment;
		}

		void DeleteDeliveryItemActualData(int deliveryId)
		{
			string sql = string.Format("Delete From DeliveryItemActual where delivery_id = {0}", deliveryId);
			Db.Execute(sql);
		}

		public Delivery GetDeliveryByCustomerId(int customer_id)
		{
			// Type matching ignores letter case. Returns the first UCD delivery for the customer,
			// or null.
			var delivery = Db.Table<Delivery>().ToList().Where(delivery1 => (delivery1.customer_id == customer_id && (delivery1.delivery_type.ToUpper() == "UCD")));
			if (delivery.Count() != 0)
			{
				return delivery.FirstOrDefault();
			}
			return null;
		}

		public string GetDeliveryNumberByID(int customerId)
		{
			string deliveryID = string.Empty;
			// Not limited to UCD deliveries. Returns the first non-empty delivery_number among the
			// customer's deliveries, or null.
			string sql = string.Format("Select delivery_number From Delivery Where customer_id = {0} AND coalesce(delivery_number, '') != '' ", customerId);
			deliveryID = Db.ExecuteScalar<string>(sql);
			return deliveryID;
		}

		public void UpdateDeliveryItemActualReasonCode(int reasonCodeId, int material_ID, string selectedBarcode, int _deliveryId, int actualItemId)
		{
			string sql = string.Empty;
			// coalesce turns a NULL barcode into '', and a null argument is also sent as ''. As a
			// result, a null selectedBarcode matches lines stored with no barcode.
			sql = "UPDATE DeliveryItemActual set reason_code_id = ? WHERE material_id = ? and coalesce(barcode, '') = ? and delivery_id = ? and id = ?";
			Db.Execute(sql, reasonCodeId, material_ID, selectedBarcode ?? string.Empty, _deliveryId, actualItemId);
		}

		public List<string> GetPlannedMaterials()
		{
			var plannedMaterialNumbers = new List<string>();
			// Only planned items of type "i" are considered. Material numbers are de-duplicated
			// with Contains, keeping first-seen order.
			var deliveryItems = Db.Table<DeliveryItemPlanned>().ToList().Where(dd => dd.type == "i");
			foreach (var item in deliveryItems)
			{
				var materialNumber = this.GetMaterialByID(item.material_id).material_number;
				if (!plannedMaterialNumbers.Contains(materialNumber))
				{
					plannedMaterialNumbers.Add(materialNumber);
				}
			}
			return plannedMaterialNumbers;
		}



		public void UpdateDeliveryItemPlannedQuantity(int deliveryActualItemId, float quantity)
		{
			// Writes the planned quantity onto an actual item line, looked up by its id.
			Db.Execute("UPDATE DeliveryItemActual SET quantity_planned = ? WHERE Id = ?", quantity, deliveryActualItemId);
		}

		public void InsertUnknownMaterial(Material material)
		{
			// The new id is one more than the value GetPrimaryKeyValue returns for Material; for
			// example, 57 becomes 58. InsertOrReplace then overwrites any row already holding that
			// id.
			var recordId = this.GetPrimaryKeyValue("Material");
			material.id = recordId + 1;
			Db.InsertOrReplace(material);
		}

		public void DeleteDeliveryItemActualBarcodes(List<string> barcodesList, int deliveryId)
		{
			foreach (string barcode in barcodesList)
			{
				// Each pass reloads the table and deletes only the first type "i" line of the
				// delivery with that barcode. A barcode listed twice therefore removes two lines.
				var deliveryItemActualData = Db.Table<DeliveryItemActual>().ToList().Where(item => item.delivery_id == deliveryId && item.material_type == "i" && item.barcode == barcode);
				if (deliveryItemActualData.Count() != 0)
				{
					string sql = string.Format("DELETE FROM DeliveryItemActual WHERE id = '{0}'", deliveryItemActualData.First().id);
					Db.Execute(sql);
				}
			}
		}

		public void FinalizeUnplannedComplaint(int customerInventoryId,string status)
		{
			// customerInventoryId is matched against Delivery.Id, and a null status is stored as
			// an empty string.
			Db.Execute("UPDATE Delivery SET delivery_status = ? WHERE Id = ?", status ?? string.Empty, customerInventoryId);
		}

		public void DeleteDeliveryItemActualMaterials(List<int> materialsList, int deliveryId, int isICC)
		{

			// Each entry is a DeliveryItemActual id, deleted with its own statement.
			foreach (int id in materialsList)
			{
				Db.Execute(string.Format("DELETE FROM DeliveryItemActual WHERE id = '{0}'", id ));
			}
		}

		public void UpdateCustomerDeliveryDetails(Delivery deliveryItem)
		{
			string sql = "UPDATE Delivery SET contact_name = ?, contact_phone = ?, complaint_text = ? WHERE Id = ?";
			// Null contact or complaint fields are stored as empty strings, not NULL.
			Db.Execute(sql, deliveryItem.contact_name ?? string.Empty, deliveryItem.contact_phone ?? string.Empty, deliveryItem.complaint_text ?? string.Empty, deliveryItem.id);
		}

		public CustomerInventory GetCustomerInventoryByCustomerId(string customerId)
		{
			// customer_id is compared as a string. Returns the first inventory found, or null.
			var inventoryList = Db.Table<CustomerInventory>().ToList().Where(inventory => (inventory as CustomerInventory).customer_id == customerId);
			if (inventoryList.Count() != 0)
			{
				return inventoryList.FirstOrDefault();
			}
			return null;
		}

		public void DeleteDeliveryItemActualDataForReset(int _deliveryId)
		{
			string sql = string.Format("Delete From DeliveryItemActual where delivery_id = {0}", _deliveryId);
			Db.Execute(sql);
		}

		public void UpdateDeliveryItemActualDataForResolveMaterial(int deliveryId, string barcode, int materialId)
		{
			// Re-points every line of the delivery that has this barcode. A null barcode is sent
			// as '', which does not match NULL barcodes.
			string sql = "Update DeliveryItemActual Set material_id = ? where delivery_id = ? AND barcode = ?";
			Db.Execute(sql, materialId, deliveryId, barcode ?? string.Empty);
		}



		/// <summary>
		/// Gets the unplanned complaint delivery data for print.
		/// </summary>
		/// <returns>The unplanned complaint delivery data for print.</returns>
		/// <param name="deliveryId">Delivery identifier.</param>
		/// <param name="languageCode">Language code.</param>
		public List<UnplannedComplaintDeliveryItem> GetUnplannedComplaintDeliveryDataForPrint(int deliveryId, string languageCode = "EN")
		{
			// The inner join returns nothing for a delivery with no item lines. The left joins
			// keep lines whose material, text or reason code is missing, leaving those columns
			// null. The column aliases name the fields filled on UnplannedComplaintDeliveryItem.
			string sql = @"Select 
			                        D.id as DeliveryId, D.customer_id, D.delivery_type_id, d.delivery_type, d.delivery_status, d.contact_name, d.contact_phone, d.complaint_text,
			                        DA.material_id, DA.reason_code_id, DA.material_type, DA.barcode, DA.is_confirmed, DA.quantity_planned, DA.quantity_actual, DA.time_stamp, DA.is_scanned,
			                        M.material_number, M.sales_uom AS uom, MT.description AS material_text, RC.description AS complaintReasonCode, R.reason_code AS reason_code
			                        FROM Delivery D
			                        Inner JOIN DeliveryItemActual DA ON D.id = DA.delivery_id
			                        LEFT JOIN Material M ON M.id = DA.material_id
			                        LEFT JOIN MaterialText MT ON MT.material_id = DA.material_id AND MT.language_code = ?
                                    LEFT JOIN ReasonCodeText RC ON DA.reason_code_id = RC.reason_code_id AND RC.language_code = ?
                                    LEFT JOIN ReasonCode R ON DA.reason_code_id = R.id
			                        WHERE D.id = ?";

			// The same language code, or '' if null, filters both MaterialText and ReasonCodeText.
			var returnValue = Db.Query<UnplannedComplaintDeliveryItem>(sql, languageCode ?? string.Empty, languageCode ?? string.Empty, deliveryId);
			return returnValue;
		}

		public bool CheckForMaterialWithReasionCode(string materialNo, int reasonCodeID = 0)
		{
			var materialId = GetMaterialIDByNumber(materialNo);

			// With the default reasonCodeID of 0, this checks for lines of that material stored
			// with reason_code_id 0. The check spans every delivery.
			var deliveryActualItems = string.Format("SELECT * FROM DeliveryItemActual WHERE material_id = {0} AND reason_code_id = {1}", materialId, reasonCodeID);

			if (Db.Query<DeliveryItemActual>(deliveryActualItems).Count != 0)
			{
				return true;
			}

			return false;
		}

		public bool CheckForMaterialConfirm(int itemId)
		{
			var deliveryActualItems = string.Format("SELECT * FROM DeliveryItemActual WHERE id = {0}", itemId);

			var deliveryActualItemList = Db.Query<DeliveryItemActual>(deliveryActualItems);
			if(deliveryActualItemList.Count != 0)
			{
				// True only when the line exists and is_confirmed equals 1. An unknown id returns
				// false.
				if(deliveryActualItemList.FirstOrDefault().is_confirmed == 1)
				{
					return true;
				}
			}

			return false;
		}

		public void UpdateDeliveryItemMaterial(string barcode, int materialId, int deliveryId)
		{
			// A null barcode is sent as '', so only lines with an empty barcode are re-pointed,
			// not lines where the barcode is NULL.
			Db.Execute("UPDATE DeliveryItemActual SET material_id = ? WHERE barcode = ? AND delivery_id = ?", materialId, barcode ?? string.Empty, deliveryId);
		}



}
}
