/*
 * Partial DataAccessManager members that query and delete trip, delivery, load, resource and
 * questionnaire rows through the shared static Db connection, and that fill Delivery objects with
 * derived item data. Deletes mostly run raw SQL keyed by delivery id or shipment number, and
 * remove child rows such as items, loads, resources, texts and memos along with the parent.
 * Several helpers wrap the synchronous Db calls in Task.Run so callers can await them. Trip
 * loading goes from GetTripDelivery through UpdateDeliveryModel to the planned-item, actual-item
 * and remaining-detail steps, each of which changes the Delivery objects in place. The trip-wide
 * delete reads TripDeliveryInfo.Instance.shipmentNumber, so that singleton must hold the current
 * trip before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Model;
using System.Xml.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Serilog;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
		/// <summary>
		/// Runs the query on the thread pool and returns every response row for the given form id,
		/// or an empty list when there are none.
		/// </summary>
		public static Task<List<ConfigurableFormResponse>> GetFormResponse(int id)
		{
			return Task.Run(() =>
				{
					return (Db.Query<ConfigurableFormResponse>("Select * from ConfigurableFormResponse where configurable_form_id =?",
						id));
				});
		}

		#region Questionnaire

		/// <summary>
		/// Returns every ConfigurableForm row; the Select is an identity projection, so ToList
		/// alone determines the result.
		/// </summary>
		public List<ConfigurableForm> GetAllConfigurationForm()
		{
			return Db.Table<ConfigurableForm>()
				.Select(cf => cf)
				.ToList();
		}

		#endregion

		#region Delivery Transaction Management

		/// <summary>
		/// Loads the delivery and passes it to DeleteDelivery(Delivery), which does nothing when
		/// given null.
		/// </summary>
		public void DeleteSentDDTransaction(int deliveryId)
		{
			var delivery = GetDirectDelivery(deliveryId);
			DeleteDelivery(delivery);
		}

		/// <summary>
		/// Counts LoadItem rows for a material. With a null or empty number it matches materialId
		/// directly, which defaults to 0. Otherwise it resolves the id through
		/// Upper(material_number) compared with the raw parameter, so only an uppercase number can
		/// match.
		/// </summary>
		public int CheckMaterialExistsInLoadItem(string materialNumber, int materialId = 0)
		{
			var sqlQuery = string.Empty;
			if (string.IsNullOrEmpty(materialNumber))
			{
				sqlQuery = string.Format("Select Count(material_id) from LoadItem where material_id = {0}", materialId);
				return Db.ExecuteScalar<int>(sqlQuery);
			}
			sqlQuery = "Select Count(material_id) from LoadItem where material_id = (Select id from Material where Upper(material_number) = ?)";
			return Db.ExecuteScalar<int>(sqlQuery, materialNumber);
		}

		//Method to delete Delivery and LoadItem for given trip ID
		//and step by step PurgeBackTrip
		public void DeleteTripDeliveryTransaction(int deliveryId, int tripId)
		{
			// Removes the delivery's resources first, then the Load and LoadItem rows of the
			// current shipment, then the delivery's texts, holding items and memo.
			DeleteResource
				(deliveryId);
			DeleteLoadItem(TripDeliveryInfo.Instance.shipmentNumber);
			// Added Following Delete to PurgeBack Delivery Text from DB
			DeleteDeliveryText(deliveryId);
			//Delete Customer Holding Item for given Delivery ID
			DeleteCustomerHoldingItem(deliveryId);
			//Delete Delivery Memo For Deleved ID
			DeleteMemo(deliveryId);
			//Method to delete Customer for given trip ID
			var customerId = GetCustomersId(TripDeliveryInfo.Instance.shipmentNumber);
			// The customer ids were read above while the Delivery rows still existed, because the
			// lookup joins Trip to Delivery; after this line that join finds nothing.
			DeleteDeliveriesOfTrip(tripId);
			// Receives the string built by GetCustomerIds from the deliveries of the shipment.
			DeleteCustomer(customerId);
			DeleteMaterialBarcode();
		}

		/// <summary>
		/// Selects only customer_id for each delivery of the trip with the current TripDeliveryInfo
		/// shipment number, and hands the partly filled Delivery objects to GetCustomerIds to build
		/// the returned string.
		/// </summary>
		private string GetCustomersId(string shipmentNumber)
		{
			var sqlQuery = "SELECT  D.customer_id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id WHERE T.shipment_number in (?)";
			var deliveries = Db.Query<Delivery>(sqlQuery, TripDeliveryInfo.Instance.shipmentNumber);
			return GetCustomerIds(deliveries);
		}

		private void DeleteLoadItem(string shipmentNumber)
		{
			// Load rows are matched by delivery id and LoadItem rows by trip id. Both subqueries
			// join Trip to Delivery, so a trip with no deliveries matches nothing and nothing is
			// deleted.
			var sqlQuery = "DELETE FROM Load where delivery_id in (SELECT  D.id FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id  WHERE T.shipment_number in (?))";

			Db.Execute(sqlQuery, shipmentNumber);

			sqlQuery = "DELETE FROM LoadItem where trip_id in (SELECT  T.id FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id WHERE T.shipment_number in (?))";

			Db.Execute(sqlQuery, shipmentNumber);
		}
		#endregion

		/// <summary>
		/// Joins Resource to Delivery for ReceiptImage rows only, and aliases sequence_nbr as
		/// signpad_delnum so that it maps onto the descriptor.
		/// </summary>
		public static IEnumerable<ReceiptImageDescriptor> GetAllReceiptImages()
		{
			return Db.Query<ReceiptImageDescriptor>("select r.id, delivery_number, r.sequence_nbr as signpad_delnum from Resource as r, Delivery d where r.delivery_id = d.id and r.type = 'ReceiptImage'");
		}

		public static IEnumerable<ConfigurableForm> GetAllQuestionnaires()
		{ 
			var deliveryIDList = new List<int>();
			// Materializes the ids of deliveries with status "D" first, so that the form query
			// below can test membership against an in-memory list.
			deliveryIDList = Db.Table<Delivery>()
					.Where(x => x.delivery_status == "D")
					.Select(x => x.id)
					.ToList();

			// Keeps forms that have a resource_object and belong to one of those deliveries; the
			// returned table query runs when it is enumerated.
			return Db.Table<ConfigurableForm>()
					.Where(x => x.resource_object != null &&
							  deliveryIDList.Contains(x.delivery_id));
		}

		#region Delete Delivery & Resources

		public void DeleteResource(int deliveryId)
		{
				// Deletes every Resource row of the delivery; the scalar result of this DELETE is
				// discarded.
				var sqlQuery = string.Format("DELETE FROM Resource where delivery_id = '{0}' ", deliveryId);
				Db.ExecuteScalar<int>(sqlQuery);
		}

		/// <summary>
		/// Deletes one resource row by its own id, not by delivery, on the thread pool.
		/// </summary>
		public static Task DeleteReceiptImage(int id)
		{
			return Task.Run(() =>
			   {
				   Db.Execute("delete from resource where id = ?", id);
			   });
		}

		public static Task DeleteQuestionnaireImage(int id)
		{
			// Responses are deleted before their form so that no response row is left pointing at
			// a removed form id.
			return Task.Run(() =>
				{
					Db.Execute("delete from ConfigurableFormResponse where configurable_form_id = ?", id);
					Db.Execute("delete from ConfigurableForm where id = ?", id);
				});
		}

		/// <summary>
		/// Fetches only the resource_object column, so the other fields of the returned Resource
		/// are defaults; the result is null when no row matches.
		/// </summary>
		public static Resource GetReceiptImageByID(int id)
		{
			return
				Db.Query<Resource>(String.Format("Select resource_object from Resource where id = {0}", id))
				.FirstOrDefault();
		}

		public void DeleteDelivery(List<Delivery> deliverys)
		{
			foreach (var delivery in deliverys)
			{
				DeleteDelivery(delivery);
			}
		}

		/// <summary>
		/// A null delivery is skipped. Only the items held in the loaded DeliveryItemActual
		/// collection are removed, then the delivery row, then its resources by id.
		/// </summary>
		public void DeleteDelivery(Delivery delivery)
		{
			if (delivery != null)
			{
				//Deleting All the DDItems associated with the Direct Delivery
				foreach (var item in delivery.DeliveryItemActual)
				{
					Db.Delete(item);
				}

				//Deleting The Delivery with the associated resources
				Db.Delete(delivery);
				DeleteResource(delivery.id);
			}
		}

		/// <summary>
		/// Unlike the object overload, this one removes all actual items of the delivery by SQL,
		/// whether or not they were loaded, and does it on the thread pool.
		/// </summary>
		public Task DeleteDelivery(int id)
		{
			return Task.Run(() =>
				{
					Db.Execute("delete from DeliveryItemActual where delivery_id = ?", id);
					Db.Execute("delete from Delivery where id = ?", id);
					DeleteResource(id);
				});
		}
		#endregion

		#region Delete Printing Print Layout

		public void DeletePrintLayout()
		{
				// Clears the entire PrinterLayout table.
				var sqlQuery = string.Format("delete from PrinterLayout"); 
				Db.ExecuteScalar<int>(sqlQuery);
		}
		#endregion

		#region Bulk Material Entry

		//This Method deletes the given entry of the delivery in DeliveryItemActual table if 
		//bulk material screen cacel button is clicked.
		//return type: void
		public void DeleteMaterialsFromDB(int actualItemId, string deliveryNumber)
		{
				// The delivery id is resolved from its number first, and the row is deleted only
				// when both its id and that delivery id match.
				var sqlQuery = string.Format("DELETE FROM DeliveryItemActual WHERE id = '{0}' and delivery_id = '{1}'", actualItemId, GetDeliveryId(deliveryNumber));
				Db.Execute(sqlQuery);
		}

		//This Method will tells whether a particular material has same deviery number,is return,type are available in DeliveryItemActual table or not
		//return type: bool
		public bool isMaterialAvailable(string refno, string materialType, int isReturn)
		{
			// The code treats 0 as no matching delivery and returns false. Otherwise it returns
			// true when at least one actual item has the same material type and return flag.
			var deliveryID =  Db.ExecuteScalar<int>("SELECT id FROM Delivery WHERE delivery_number = ?",refno);
			if(deliveryID != 0) {
				if(Db.Query<DirectDeliveryItemModel>("SELECT * FROM DeliveryItemActual WHERE delivery_id = ? AND material_type = ? AND is_return = ?",deliveryID,materialType,isReturn).Count > 0) {
					return true;
				}
				return false;
			}
			return false;
		}

		#endregion

		#region SAP MRU OPERATIONS
		public bool IsExistingTrip(string tripNumber)
		{
			// Pads to ten characters with leading zeros, so "12345" becomes "0000012345" before it
			// is compared with shipment_number.
			tripNumber = tripNumber.PadLeft(10, '0');
			var sqlQuery = "SELECT id FROM Trip WHERE shipment_number = ?";
				return Db.ExecuteScalar<int>(sqlQuery, tripNumber) > 0;
		}

		public bool UpdateMaterialID()
		{
			// Rewrites each MaterialText row whose material_number matches a Material row. It
			// keeps the text's id and sets material_id to Material.id; unmatched rows are left
			// unchanged. The method returns true whatever happens.
			var sqlQuery = @"REPLACE into MaterialText (id,material_id,material_number,language_code,description)
                            SELECT MT.id,M.id,MT.material_number,MT.language_code,MT.description from Material M
                            INNER JOIN MaterialText MT
                            on M.material_number = MT.material_number";
			Db.Execute(sqlQuery);
			return true;
		}
		public void UpdateHazardousMaterialID()
		{
			// Same relinking as UpdateMaterialID: sets hazardous_good_id from HazardousGood by
			// hazardous_material_number and keeps each text row's id.
			var sqlQuery = @"REPLACE into HazardousGoodText (id,hazardous_good_id,hazardous_material_number,language_code,nos_description1,nos_description2,placard_description)
                            SELECT HT.id,H.id,HT.hazardous_material_number,HT.language_code,HT.nos_description1,HT.nos_description2,HT.placard_description 
								from HazardousGood H
                            INNER JOIN HazardousGoodText HT
                            on H.hazardous_material_number = HT.hazardous_material_number";
			Db.Execute(sqlQuery);
		}

		public void UpdateDangerousGoodsID()
		{
			// Same relinking: sets dangerous_good_id from DangerousGood by un_number and keeps
			// each text row's id.
			var sqlQuery = @"REPLACE into DangerousGoodText (id,dangerous_good_id,un_number,language_code,un_proper_shipping_name,safety_phrase)
                            SELECT DT.id,D.id,DT.un_number,DT.language_code,DT.un_proper_shipping_name,DT.safety_phrase  from DangerousGood D
                            INNER JOIN DangerousGoodText DT
                            on D.un_number = DT.un_number";
			Db.Execute(sqlQuery);
		}

		public int GetPrimaryKeyValue(string tableName)
		{
			// Returns the highest id in the named table by sorting descending and taking the first
			// row.
			var sqlQuery = String.Format("SELECT id FROM '{0}' ORDER BY id DESC LIMIT 1", tableName);
				return Db.ExecuteScalar<int>(sqlQuery);
		}
		public int GetPrinterLayoutValue(string tableName, int layoutid)
		{
			var sqlQuery = string.Empty;
			// Highest id in the named table among rows with the given layout_id.
			sqlQuery = string.Format("SELECT id FROM {0} where  layout_id = {1} ORDER BY id DESC LIMIT 1", tableName, layoutid);
			return Db.ExecuteScalar<int>(sqlQuery);
		}

		public int GetTripPrimaryKeyValue(string tableName, string shipmentNumber)
		{
			// Highest id in the named table among rows with the given shipment number.
			var sqlQuery = String.Format("SELECT id FROM '{0}' where shipment_number = ? ORDER BY id DESC LIMIT 1", tableName);
				return Db.ExecuteScalar<int>(sqlQuery, shipmentNumber);
		}

		public int GetDeliveryId(string deliveryNumber)
		{
			var sqlQuery = "SELECT id FROM Delivery where delivery_number = ?";
				return Db.ExecuteScalar<int>(sqlQuery, deliveryNumber);
		}

		public DeliveryType GetDeliveryType(int delivery_type_id)
		{
			// Returns the first DeliveryType whose id matches, or null when there is none.
			return Db.Query<DeliveryType>("SELECT * FROM DeliveryType WHERE UPPER(id) = UPPER(?)", delivery_type_id).FirstOrDefault();
		}

		public void deleteLoadData(int trip_id)
		{
			// Deletes all LoadItem rows for the trip.
			var sqlQuery = string.Format("DELETE from {0} where {1} = {2}", "LoadItem", "trip_id", trip_id);
			Db.Execute(sqlQuery);
		}

		public void UpsertMaterial(Material materialModel)
		{
			// Inserts the material, or replaces the existing row with the same primary key.
			Db.InsertOrReplace(materialModel);
		}

		public void DeleteUnknownMaterials()
		{
			// An unknown material is deleted only when no actual item and no planned item
			// references its id. Both item tables are read in full into memory for each material.
			var unknownMaterials = Db.Query<Material>("SELECT * FROM Material WHERE is_unknown_material = 1");

			foreach (var unknownMaterial in unknownMaterials)
			{
				var deliveryItems = Db.Table<DeliveryItemActual>().ToList().Where(ddItems => ddItems.material_id == unknownMaterial.id);
				var planndeliveryItems = Db.Table<DeliveryItemPlanned>().ToList().Where(ddItems => ddItems.material_id == unknownMaterial.id);
				if (deliveryItems == null || deliveryItems.Count() == 0)
				{
					if (planndeliveryItems == null || planndeliveryItems.Count() == 0)
					{
						var sqlQuery = string.Format("DELETE FROM Material WHERE id = '{0}'", unknownMaterial.id);
						Db.Execute(sqlQuery);
					}
				}
			}
		}

		public void UpserLoadData(int trip_id, bool isNipp)
		{
			// Inserts one LoadItem per material, summing planned quantities over the trip's
			// deliveries and excluding returns and types 's' and 'c'. Each quantity is rounded to
			// three decimals before summing, so 1.0004 and 2 add up to 3.000. Existing LoadItem
			// rows for the trip are not removed here; deleteLoadData does that.
			var sqlQuery = string.Format(@"INSERT INTO LoadItem(trip_id, material_id, quantity) 
			                             SELECT Delivery.trip_id as trip_id, item.material_id as material_id, sum(printf('%.3f',item.quantity)) as quantity FROM DeliveryItemPlanned as item 
						                 JOIN Delivery ON item.delivery_id = Delivery.id WHERE Delivery.trip_id = {0} AND 
										 item.is_return = 0 AND item.type != 's' AND item.type != 'c' GROUP BY trip_id, item.material_id", trip_id);
			Db.Execute(sqlQuery);
		}

		public Task<float> GetMaterialWeight(string materialNumber, float quantity)
		{
			// Multiplies quantity by empty_weight when f_e_id is '0' and by full_weight otherwise,
			// then sums over rows with that number; for example quantity 3 with empty_weight 10
			// gives 30.
			var query = "SELECT SUM(CASE Material.f_e_id WHEN '0' THEN( ? * Material.empty_weight)ELSE(? * Material.full_weight)END)FROM Material where material_number = ?";
			return Task.Run(() =>
				{
					return Db.ExecuteScalar<float>(query, quantity, quantity, materialNumber);
				});
		}
		public int GetPlantId(string plantCode)
		{
			var sqlQuery = "SELECT id FROM Plant where plant_code = ?";
				// Returns the id of the plant with this code.
				return Db.ExecuteScalar<int>(sqlQuery, plantCode);
		}

		public List<Delivery> GetNativeTripDelivery(int trip_id, bool isNippType, bool isImpress = false)
		{
			// Reads the whole Delivery table into memory and then filters it to the trip. Each
			// delivery of type "ts" or "tr" is flagged IsSTO before it is enriched.
			var tripDelivery = Db.Table<Delivery>().ToList().Where(delivery => delivery.trip_id == trip_id).ToList();
			List<Delivery> deleteDelivery = new List<Delivery>();
			if (tripDelivery.Count != 0)
			{
				foreach (Delivery deliveryItem in tripDelivery)
				{
					if (deliveryItem.delivery_type == "ts" || deliveryItem.delivery_type == "tr")
					{
						deliveryItem.IsSTO = true;
					}
					else
					{
						deliveryItem.IsSTO = false;
					}
					UpdateDeliveryModel(deliveryItem, isNippType, isImpress);
				}
			}
			if (deleteDelivery.Count > 0)
			{
				foreach (Delivery deliveryItem in deleteDelivery)
				{
					tripDelivery.Remove(deliveryItem);
				}
			}
			return tripDelivery;
		}

		public List<Delivery> GetTripDelivery(int trip_id, bool isNippType, bool isImpress = false)
		{
			// Same loading and IsSTO flagging as GetNativeTripDelivery, after which each delivery
			// is enriched in place and the same list is returned.
			var tripDelivery = Db.Table<Delivery>().ToList().Where(delivery => delivery.trip_id == trip_id).ToList();
			if (tripDelivery.Count() != 0)
			{
				foreach (Delivery deliveryItem in tripDelivery)
				{
					if (deliveryItem.delivery_type == "ts" || deliveryItem.delivery_type == "tr")
					{
						deliveryItem.IsSTO = true;
					}
					else
					{
						deliveryItem.IsSTO = false;
					}
					UpdateDeliveryModel(deliveryItem, isNippType, isImpress);
				}
			}

			return tripDelivery;
		}

		public List<Delivery> GetTripDeliveryDifot(List<Delivery> tripDelivery, string difotForCustReturnDel, string difotEnabledForReturns)
		{
			// Works on the caller's list rather than reading the table, and enriches each delivery
			// through the DIFOT variant instead of the full model.
			if (tripDelivery.Count != 0)
			{
				foreach (Delivery deliveryItem in tripDelivery)
				{
					if (deliveryItem.delivery_type == "ts" || deliveryItem.delivery_type == "tr")
					{
						deliveryItem.IsSTO = true;
					}
					else
					{
						deliveryItem.IsSTO = false;
					}
					UpdateDeliveryModelForDIFOT(deliveryItem, difotForCustReturnDel, difotEnabledForReturns);
				}
			}
			return tripDelivery;
		}

		private void UpdateDeliveryModel(Delivery delivery, bool isNippType, bool isImpress = false)
		{
			// Planned items are prepared first, then actual items, then customer, text, memo,
			// discrepancy and holding-item details.
			PreparePlannedItem(delivery, isNippType, isImpress);
			PrepareActualItem(delivery, isNippType, isImpress);
			UpdateDeliveryModelExceptPlanneditem(delivery, isNippType, isImpress);
		}

		private void UpdateDeliveryModelExceptPlanneditem(Delivery delivery, bool isNiPPType, bool isImpress = false)
		{
			delivery.customerInfo = GetCustomerInfoByID(delivery.customer_id);
			// Fetch Text Information for namerUoM,DelText1..3, fetched descriptions for also SourceLoc and DestLoc
			PrepareDeliveryText(delivery, isNiPPType, isImpress);
			//Code changes for Signature OverWrite 
			SetDeliveryMemoFlag(delivery);
			// Empty strings are passed here for both DIFOT settings, which GetTripDeliveryDifot
			// supplies from its caller.
			UpdateDeliveryDiscrepencies(delivery, "", "");

			//Code change for DClogic release 1
			delivery.CustomerHoldingItem = GetCustomerHoldingItem(delivery.customer_id);
		}

		private void PreparePlannedItem(Delivery delivery, bool isNippType, bool isImpress = false)
		{
			// Planned items of this delivery, excluding material_id -1. ToList reads the table
			// once, so the deferred Where below always yields the same objects.
			var deliveryItems = Db.Table<DeliveryItemPlanned>().ToList().Where(ddItems => ddItems.delivery_id == delivery.id
				&& ddItems.material_id != -1);

			foreach (DeliveryItemPlanned deliveryitem in deliveryItems)
			{
				if (deliveryitem.material_id != -1)
				{
					if (isNippType)
					{
						if (isImpress)
						{
							//Impress logic
							var impressProduct = LoadProductImpress(Convert.ToString(deliveryitem.material_id));
							if (impressProduct != null)
							{
								// A product code of "000000" is shown as "UNKNOWN". An "n" return
								// item stays "n"; otherwise indfollowup 1 gives "i" and anything
								// else "n".
								deliveryitem.material_number = impressProduct.productcode == "000000" ? "UNKNOWN" : impressProduct.productcode;
								deliveryitem.material_type = (deliveryitem.type == "n" && deliveryitem.is_return == 1) ? "n" : impressProduct.indfollowup == 1 ? "i" : "n";
								if (impressProduct.descriptions.FirstOrDefault() != null)
									deliveryitem.material_description = impressProduct.descriptions.First().ProductName;
							}
						}
						else
						{
							//NIPP logic
							var nippProduct = LoadProductIntouch(Convert.ToString(deliveryitem.material_id), true);
							if (nippProduct != null)
							{
								deliveryitem.material_number = nippProduct.product_code;
								deliveryitem.material_type = nippProduct.indo_follow_up == 1 ? "i" : "n";
								deliveryitem.material_description = nippProduct.gas_code_description;
							}
						}
					}
					else
					{
						var material = GetMaterialByID(deliveryitem.material_id);
						if (material != null)
						{
							deliveryitem.material_number = material.material_number;
							deliveryitem.rece_no = material.rece_no == null ? string.Empty : material.rece_no;
							// The first matching rule wins: is_ldb takes precedence over
							// material_type, and material types not listed leave material_type as
							// it was.
							if (material.is_ldb == 1)
								deliveryitem.material_type = "l";
							else if (material.material_type == "01" && material.icc_container == 1)
								deliveryitem.material_type = "i";
							else if (material.material_type == "01" && material.icc_container == 0)
								deliveryitem.material_type = "n";
							else if (material.material_type == "05")
								deliveryitem.material_type = "c";
							else if (material.material_type == "02")
								deliveryitem.material_type = "h";
							else if (material.material_type == "07" || material.material_type == "08" ||
									 material.material_type == "09" || material.material_type == "10")
								deliveryitem.material_type = "s";
							// Only type "07" marks the item as a questionnaire, although "07" to
							// "10" all map to "s".
							if (material.material_type == "07")
								deliveryitem.isquestionnaire = true;
							deliveryitem.material_uom = material.sales_uom;
						}
						else
						{
							// With no material found, number, type and UoM are cleared and the
							// questionnaire flag is reset.
							deliveryitem.material_number = string.Empty;
							deliveryitem.material_type = string.Empty;
							deliveryitem.material_uom = string.Empty;
							deliveryitem.isquestionnaire = false;
						}
						var materialDesc = GetMaterialDescrption(deliveryitem.material_id);
						if (materialDesc != null)
						{
							deliveryitem.material_description = materialDesc.description;
						}
						else
						{
							deliveryitem.material_description = string.Empty;
						}
					}
				}
			}
			// Enumerating the deferred query again returns the same objects already changed above,
			// so the stored list carries the derived fields.
			delivery.DeliveryItemPlanned = deliveryItems.ToList();
		}


		#endregion
	}
}
