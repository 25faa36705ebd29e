/*
 * Fills a loaded Delivery with derived detail and answers a few lookups. Actual items get material
 * number, type code, description, temp-barcode flag and reason codes; the delivery also gets text
 * lines, a memo flag, quantity discrepancies grouped by DIFOT reason, and customer holding items.
 * Most reads pull whole tables with Db.Table<T>().ToList() and filter in memory. The prepare
 * methods change the passed Delivery in place. UpdateDeliveryDiscrepencies reads
 * DeliveryItemPlanned, so that list must be set before it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Model.Product_0;

namespace Draravo.LiMA_NG.DataAccess
{
	public partial class DataAccessManager : DataAccessBase
	{
		private void PrepareActualItem(Delivery delivery, bool isNippType, bool isImpress = false)
		{
			// Keeps this delivery's rows: type "n" rows only when confirmed, any other type
			// always. Where is deferred, so the filter runs again on each enumeration (Count,
			// foreach, final ToList), and the last run sees material_type as rewritten in the
			// loop.
			var actualItems =
				Db.Table<DeliveryItemActual>().ToList().Where(ddItems =>
				{
					if (ddItems.delivery_id == delivery.id)
					{
						return (ddItems.material_type != "n" || (ddItems.material_type == "n" && ddItems.is_confirmed == 1));
					}
					return false;
				});

			if (actualItems.Count() != 0)
			{
				var listOfTempPrefixes = new List<string>();
				// These prefixes are compared against the lower-cased barcode, so a prefix holding
				// upper-case letters can never match.
				listOfTempPrefixes = GetTempTagDefaultPrefixes();
				foreach (var item in actualItems)
				{
					// Items with material_id -1 skip all material enrichment but still get their
					// reason codes resolved below.
					if (item.material_id != -1)
					{
						if (isNippType)
						{
							if (isImpress)
							{
								var product = LoadProductImpress(Convert.ToString(item.material_id));
								if (product != null)
								{
									// A product code of "000000" is shown as "UNKNOWN" rather than
									// as the raw code.
									item.material_number = product.productcode == "000000" ? "UNKNOWN" : product.productcode;
									// A return already typed "n" stays "n"; otherwise indfollowup
									// 1 gives "i", else "n". Example: type "i", is_return 1,
									// indfollowup 0 gives "n".
									item.material_type = item.material_type == "n" && item.is_return == 1 ? "n" : product.indfollowup == 1 ? "i" : "n";
									if (product.descriptions.FirstOrDefault() != null)
									{
										item.material_description = product.descriptions.First().ProductName;
									}
									else
									{
										item.material_description = string.Empty;
									}
								}
							}
							else
							{
								var product = LoadProductIntouch(Convert.ToString(item.material_id), true);
								if (product != null)
								{
									item.material_number = product.product_code;
									item.material_type = product.indo_follow_up == 1 ? "i" : "n";
									item.material_description = product.gas_code_description;
								}
							}
						}
						else
						{
							var list = GetMaterialByID(item.material_id);
							if (list != null)
							{
								item.material_number = list.material_number;
								item.material_uom = list.sales_uom;
								// Order matters: is_ldb wins over material_type, so a "05"
								// material with is_ldb 1 becomes "l", not "c". A material_type not
								// matched here leaves the item's type unchanged.
								if (list.is_ldb == 1)
								{
									item.material_type = "l";
								}
								else if (list.material_type == "01" && list.icc_container == 1)
								{
									item.material_type = "i";
								}
								else if (list.material_type == "01" && list.icc_container == 0)
								{
									item.material_type = "n";
								}
								else if (list.material_type == "05")
								{
									item.material_type = "c";
								}
								else if (list.material_type == "02")
								{
									item.material_type = "h";
								}
								else if (list.material_type == "07" || list.material_type == "08" || list.material_type == "09" || list.material_type == "10")
								{
									item.material_type = "s";
									// Only "s" items fetch a previous meter reading, keyed by
									// barcode.
									item.meterReading = GetPreviousMeterReading(item.barcode);
								}

								// isquestionnaire is only ever set true here; when the material is
								// found but is not "07", the item keeps its existing value.
								if (list.material_type == "07")
								{
									item.isquestionnaire = true;
								}
							}
							else
							{
								item.material_number = string.Empty;
								item.material_uom = string.Empty;
								item.isquestionnaire = false;
							}

							// The description is looked up separately from the material row, so it
							// can be filled even when GetMaterialByID returned null.
							var t = GetMaterialDescrption(item.material_id);
							
							if (t != null)
							{
								item.material_description = t.description;
							}

							else
							{
								item.material_description = string.Empty;
							}

							if (listOfTempPrefixes.Any(item.barcode.ToLower().StartsWith))
							{
								item.isTempBarcode = true;
							}
						}
					}

					// Runs for every kept item, including those with material_id -1.
					var reasonCode = GetReasonCodeDatabyId(item.reason_code_id);
					if (reasonCode != null)
					{
						item.complaintReasonCode = reasonCode.reason_code;
					}
					// A DIFOT id of 0 or less means none, so no lookup is made.
					if (item.difot_reason_code_id > 0)
					{
						reasonCode = GetReasonCodeDatabyId(item.difot_reason_code_id);
						if (reasonCode != null)
						{
							item.difotReasonCode = reasonCode.reason_code;
						}
					}
				}
			}
			// Assigned even when no rows matched, giving an empty list rather than leaving the old
			// value.
			delivery.DeliveryItemActual = actualItems.ToList();
		}

		public List<CustomerInventoryItem> GetCustomerHoldingItemsByCustomerId(int customerId, string languageCode = "EN")
		{
			// LEFT JOINs keep holding rows that have no Material or no text in the requested
			// language; those columns come back null. The two ? placeholders bind positionally:
			// languageCode, then customerId.
			string cmdString = @"SELECT CHI.material_id,CHI.expected_quantity AS quantity,M.material_number,MT.description AS material_text
                                    FROM CustomerHoldingItem CHI
                                    LEFT JOIN Material M ON M.id = CHI.material_id
                                    LEFT JOIN MaterialText MT ON MT.material_id = CHI.material_id AND MT.language_code = ?
                                    WHERE customer_id=?";

			return Db.Query<CustomerInventoryItem>(cmdString, languageCode, customerId);
		}

		private void PrepareDeliveryText(Delivery delivery, bool isNiPPType, bool isImpress = false)
		{
			var deliveryText = new List<DeliveryText>();
			if (isNiPPType)
			{
				if (isImpress)
				{
					deliveryText =
					Db.Table<DeliveryText>()
						.ToList()
						.Where(x => x.delivery_id == delivery.id).ToList();
				}
				else
				{
					// Only the non-Impress branch orders by line number. The other branches keep table
					// order.
					deliveryText =
					Db.Table<DeliveryText>()
						.ToList()
						.Where(x => x.delivery_id == delivery.id).OrderBy(x => x.line_number).ToList();
				}

			}
			else
			{
				foreach (var text in Db.Table<DeliveryText>().ToList().Where(x => x.delivery_id == delivery.id))
				{
					deliveryText.Add(text);
				}
			}
			// With no matching rows, delivery.deliveryText is left as it was instead of being
			// cleared.
			if (deliveryText.Count > 0)
			{
				delivery.deliveryText = deliveryText;
			}
		}


		/// <summary>
		/// When customerInfo is null, MemoFlag is not touched at all.
		/// </summary>
		private void SetDeliveryMemoFlag(Delivery delivery)
		{
			if (delivery.customerInfo != null)
			{
				if (Db.Table<Memo>().ToList().Where(memo => memo.customer_id == delivery.customerInfo.id).Count() != 0)
				{
					delivery.MemoFlag = true;
				}
				else
				{
					delivery.MemoFlag = false;
				}
			}
		}

		/// <summary>
		/// Both string flags enable return DIFOT only when exactly "Yes".
		/// </summary>
		private void UpdateDeliveryDiscrepencies(Delivery delivery, string difotForCustReturnDel = "", string difotEnabledForReturns = "")
		{
			if (delivery.DeliveryItemPlanned.Count != 0)
			{
				// "ts" and "tr" deliveries fill the STO list; every other type fills the trip
				// list. The chosen list is replaced on each call.
				if (delivery.delivery_type == "ts" || delivery.delivery_type == "tr")
				{
					delivery.STOQuantityDiscrepencies = new List<STOQuantityDiscrepencies>();
					// Status "D" is checked first, so a delivered delivery never takes the
					// cancelled branch, even with is_canceled set.
					if (delivery.delivery_status == "D")
					{
						// Distinct uses the type's equality; under default reference equality
						// every freshly built object counts as distinct.
						foreach (var item in delivery.DeliveryItemPlanned.Where(pitem => pitem.difot_reason_code_id > 0).Select(pitem => new Model.STOQuantityDiscrepencies { DeliveryId = pitem.delivery_id, DIFOTID = pitem.difot_reason_code_id, MaterialId = pitem.material_id, SalesUOM = pitem.material_uom, DeliveryItemNumber = pitem.delivery_item_number.ToString() }).Distinct())
						{
							var q = new Model.STOQuantityDiscrepencies();
							var difotCode = GetReasonCodeDatabyId(item.DIFOTID);
							q.TripId = delivery.trip_id; q.DeliveryId = delivery.id; q.SalesUOM = item.SalesUOM; q.MaterialId = item.MaterialId; q.DeliveryItemNumber = item.DeliveryItemNumber;
							if (difotCode != null)
							{
								q.DIFOTCode = difotCode.reason_code;
							}
							delivery.STOQuantityDiscrepencies.Add(q);
						}
					}
					else if (delivery.is_canceled == 1)
					{
						// For cancelled deliveries only non-return items count, and only the first
						// entry per MaterialId is added. DIFOTCode here holds the delivery status,
						// not a reason code.
						foreach (var item in delivery.DeliveryItemPlanned.Where(pitem => pitem.is_return == 0 && pitem.difot_reason_code_id > 0).Select(pitem => new Model.STOQuantityDiscrepencies { DeliveryId = pitem.delivery_id, DIFOTID = pitem.difot_reason_code_id, MaterialId = pitem.material_id, SalesUOM = pitem.material_uom, DeliveryItemNumber = pitem.delivery_item_number.ToString() }).Distinct())
						{
							if (delivery.STOQuantityDiscrepencies.Where(t => t.MaterialId == item.MaterialId).Count() == 0)
							{
								var q = new Model.STOQuantityDiscrepencies();
								q.TripId = delivery.trip_id; q.DeliveryId = delivery.id; q.SalesUOM = item.SalesUOM; q.MaterialId = item.MaterialId; q.DeliveryItemNumber = item.DeliveryItemNumber;
								q.DIFOTCode = delivery.delivery_status;
								delivery.STOQuantityDiscrepencies.Add(q);
							}
						}
					}
				}
				else
				{
					delivery.TripQuantityDiscrepencies = new List<TripQuantityDiscrepencies>();
					if (delivery.delivery_status == "D")
					{
						// is_return must have a value for these items, since .Value is read.
						foreach (var item in delivery.DeliveryItemPlanned.Where(pitem => pitem.difot_reason_code_id > 0).Select(pitem => new Model.TripQuantityDiscrepencies { DeliveryId = pitem.delivery_id, DIFOTID = pitem.difot_reason_code_id, MaterialId = pitem.material_id, SalesUOM = pitem.material_uom, DeliveryItemNumber = pitem.delivery_item_number.ToString(), IsReturn = pitem.is_return.Value }).Distinct())
						{
							var q = new Model.TripQuantityDiscrepencies();
							var difotCode = GetReasonCodeDatabyId(item.DIFOTID);
							q.TripId = delivery.trip_id; q.DeliveryId = delivery.id; q.SalesUOM = item.SalesUOM; q.MaterialId = item.MaterialId; q.IsReturn = item.IsReturn; q.DeliveryItemNumber = item.DeliveryItemNumber;
							if (difotCode != null)
							{
								q.DIFOTCode = difotCode.reason_code;
							}
							delivery.TripQuantityDiscrepencies.Add(q);
						}
					}
					else if (delivery.is_canceled == 1)
					{
						// Non-return items (returns = 0) are always processed. Returns (1) follow
						// only for "cr" with difotForCustReturnDel "Yes", or "c" with
						// difotEnabledForReturns "Yes".
						int returns = 0;

						var DIFOTQty = this.GetPlannedItemDIFOTDetails(delivery, returns);
						this.GetTripDeliveryDIFOTDetails(delivery, DIFOTQty.ToList(), returns);

						returns = 1;
						var configurationDA = new ConfigurationDA();

						if ((delivery.delivery_type == "cr"))
						{
							if ((difotForCustReturnDel == "Yes"))
							{
								DIFOTQty = this.GetPlannedItemDIFOTDetails(delivery, returns);
								this.GetTripDeliveryDIFOTDetails(delivery, DIFOTQty.ToList(), returns);
							}
						}
						else if ((delivery.delivery_type == "c") && difotEnabledForReturns == "Yes")
						{
							DIFOTQty = this.GetPlannedItemDIFOTDetails(delivery, returns);
							this.GetTripDeliveryDIFOTDetails(delivery, DIFOTQty.ToList(), returns);
						}
					}
				}
			}

			// Set on every call, even when there are no planned items.
			delivery.CustomerHoldingItem = GetCustomerHoldingItem(delivery.customer_id);
		}

		public bool HasPatientData(int customer_id)
		{
			// Stops at the first matching row; any patient row for the customer gives true.
			var patientData = Db.Table<PatientData>().FirstOrDefault(x => x.customer_id == customer_id);
			if (patientData != null)
			{
				return true;
			}

			return false;
		}

		public bool HasPatientData(List<int> tripIds)
		{
			// Chains trip to delivery to customer to patient data in memory; true when any listed
			// trip reaches at least one patient row. An empty tripIds list gives false.
			var patientData = (from p in Db.Table<Trip>().ToList().Where(trip => tripIds.Contains(trip.id))
							   join d in Db.Table<Delivery>().ToList() on
								   p.id equals d.trip_id
							   join c in Db.Table<Customer>().ToList() on
								   d.customer_id equals c.id
							   join pd in Db.Table<PatientData>().ToList() on
								   c.id equals pd.customer_id
							   select pd).ToList();

			if (patientData != null && patientData.Count != 0)
			{
				return true;
			}

			return false;
		}

		public bool HasPatientData(List<string> deliveryNumbers)
		{
			// Same check keyed by delivery number, starting from deliveries instead of trips.
			var patientData = (from d in Db.Table<Delivery>().ToList().Where(delivery => deliveryNumbers.Contains(delivery.delivery_number))
							   join c in Db.Table<Customer>().ToList() on
								   d.customer_id equals c.id
							   join pd in Db.Table<PatientData>().ToList() on
								   c.id equals pd.customer_id
							   select pd).ToList();

			if (patientData != null && patientData.Count != 0)
			{
				return true;
			}

			return false;
		}
	}
}
