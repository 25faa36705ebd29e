/*
 * Deletes unused or delivery-linked rows and does small lookups and updates through the shared
 * SQLite connection `Db`. Most methods issue one or two direct SQL statements. Questionnaire
 * deletes remove response rows before their parent form rows.
 */
namespace Draravo.LiMA_NG.DataAccess
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Draravo.LiMA_NG.Common;
	using Draravo.LiMA_NG.Model;
	using Serilog;
	using SQLite.Net;
	using System.Reflection;

	/// <summary>
	/// DataAccessManager is the respository of all the methods related to actions
	/// </summary>
	public partial class DataAccessManager : DataAccessBase
	{
		#region

		public void DeleteUnknownMaterialsIntouch()
		{
			try
			{
				// Only the first product with code 'UNKNOWN' and indo_follow_up = 1 anchors the
				// cleanup; without one, nothing is deleted.
				var unknowProduct = Db.Query<Product>("Select * from Product where product_code = 'UNKNOWN' and indo_follow_up = 1").FirstOrDefault();
				if (unknowProduct != null)
				{
					// Candidates are all products whose id is greater than the anchor's id.
					var sql = string.Format("SELECT * FROM Product WHERE id > '{0}'", unknowProduct.id);
					var products = Db.Query<Product>(sql);
					List<int> deleteItemsIds = new List<int>();
					foreach (var product in products)
					{
						// Each candidate reloads the whole actual, planned and inventory tables
						// and filters them in memory.
						var actualItems = Db.Table<DeliveryItemActual>().ToList().Where(ddItems => ddItems.material_id == product.id);
						var plannedItems = Db.Table<DeliveryItemPlanned>().ToList().Where(planneditem => planneditem.material_id == product.id);
						var inventoryitem = Db.Table<InventoryItem>().ToList().Where(item => item.material_id == product.id);

						// A product is queued for deletion only when no actual, inventory or
						// planned item references it.
						if (actualItems == null || actualItems.Count() == 0)
						{
							if (inventoryitem == null || inventoryitem.Count() == 0)
							{
								if (plannedItems == null || plannedItems.Count() == 0)
								{
									deleteItemsIds.Add(product.id);
								}
							}

                        }
					}
					// All deletions run as one statement at the end, so an exception before this
					// point deletes nothing.
					if (deleteItemsIds.Count > 0)
					{
						var ids = string.Join(",", deleteItemsIds);
						var query = string.Format("Delete from Product where id in ({0})", ids);
						Db.Execute(query);
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are not rethrown: the failure sound plays and the exception is logged.
				CommonBase.playRumble(CommonBase.Sound.FAILURE);
				NGLog.Logger(
				   MethodBase.GetCurrentMethod().Name,
				   NGLog.GetCurrentClassFile(),
				   NGLog.GetCurrentLineNumber()
			   ).Error(ex, "Exception while delete unknown material in DeleteUnknownMaterialsIntouch method");
			}
		}

		#endregion

		public void DeleteQuestionnaires(int deliveryId)
		{
			// Responses go first because their subquery still needs the form rows to find matching
			// ids.
			Db.Execute("delete from ConfigurableFormResponse where configurable_form_id in (select id from ConfigurableForm where delivery_id = ?)", deliveryId);
			Db.Execute("delete from ConfigurableForm where delivery_id = ?", deliveryId);
		}

		public void DeleteNonArchivedQuestionnaires(int deliveryId)
		{
			// Only forms with a null resource_object are selected, and the list is materialized
			// before any rows are deleted.
			IEnumerable<ConfigurableForm> items = ((from x in Db.Table<ConfigurableForm>()
													where (x.delivery_id == deliveryId) && (x.resource_object == null)
													select x).ToList());

			foreach (var item in items)
			{
				Db.Execute("delete from ConfigurableFormResponse where configurable_form_id = ?", item.id);
				Db.Execute("delete from ConfigurableForm where id = ?", item.id);
			}
		}

		public string GetVehicleCodeById(int VehicleID)
		{
			string getVehicleCodeQuery = string.Format("Select vehicle_code from Vehicle where id='{0}'", VehicleID);
			return Db.ExecuteScalar<string>(getVehicleCodeQuery);
		}


		public void UpdateDifotUsage(string reasonCode)
		{
			// Adds one to the usage counter; an unmatched reason code changes no rows.
			Db.Execute("UPDATE Reasoncode SET usage = usage + 1 WHERE reason_code = ?", reasonCode);
		}

		public int GetHandlingUnitMappingId(string barcode, string delivery)
		{
			// The serial number and the delivery number must both match.
			HandlingUnitMapping result = Db.Table<HandlingUnitMapping>().FirstOrDefault(x => x.serial_number == barcode && x.delivery_number == delivery);
			if (result != null)
			{
				return result.id;
			}
			else
			{
				// -1 signals that no mapping was found.
				return -1;
			}
		}

		public void DeleteExistingMemoItems(string customerIds)
		{
			// Example: "'A', 'B',," splits and trims to ["A","B"], giving "in (?,?)" with those
			// values bound as parameters.
			object[] ids = (customerIds ?? string.Empty).Split(',').Select(id => id.Trim().Trim('\'')).Where(id => id.Length > 0).Cast<object>().ToArray();
			string query = string.Format("DELETE FROM Memo where customer_id in ({0})", string.Join(",", ids.Select(id => "?")));
			Db.Execute(query, ids);
		}

		public void DeleteExistingCustHoldingItems(string customerIds)
		{
			// Parses the ids the same way as DeleteExistingMemoItems.
			object[] ids = (customerIds ?? string.Empty).Split(',').Select(id => id.Trim().Trim('\'')).Where(id => id.Length > 0).Cast<object>().ToArray();
			string query = string.Format("DELETE FROM CustomerHoldingItem where customer_id in ({0})", string.Join(",", ids.Select(id => "?")));
			Db.Execute(query, ids);
		}

	}
}
