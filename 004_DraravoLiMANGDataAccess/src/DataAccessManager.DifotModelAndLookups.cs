/*
 * Data-access methods on the shared Db connection that read and update a local SQLite store of
 * deliveries, trips, customers, reason codes, memos, materials and scanned items.
 * UpdateDeliveryModelForDIFOT fills a delivery's discrepancy lists from its planned items and
 * resolves each reason id to its code through GetReasonCodeDatabyId. Most lookups load a whole
 * table into memory, filter it with LINQ and return the first match or null. The update methods
 * issue parameterised SQL through Db.Execute. No method here keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Model;
using SQLite.Net;

namespace Draravo.LiMA_NG.DataAccess
{	
	public partial class DataAccessManager : DataAccessBase
	{
        /// <summary>
        /// Rebuilds the discrepancy list that matches the delivery type, replacing any earlier
        /// list, then always refreshes CustomerHoldingItem, even when there are no planned items.
        /// The two string flags take part only when the delivery is cancelled and not "ts"/"tr",
        /// and only the exact value "Yes" turns them on.
        /// </summary>
        private void UpdateDeliveryModelForDIFOT(Delivery delivery,string difotForCustReturnDel,string difotEnabledForReturns)
        {
            if(delivery.DeliveryItemPlanned.Count != 0)
            {
                // Only "ts" and "tr" fill STOQuantityDiscrepencies; every other type fills
                // TripQuantityDiscrepencies. The other list is left as it was.
                if (delivery.delivery_type == "ts" || delivery.delivery_type == "tr")
                {					
					delivery.STOQuantityDiscrepencies = new List<STOQuantityDiscrepencies>();
					STOQuantityDiscrepencies STOtripQuantity;
					// The status "D" test comes first, so a delivery with status "D" and
					// is_canceled 1 takes this branch and not the cancelled one.
					if (delivery.delivery_status == "D")
                    {
                        // Each planned item with a positive reason id yields one entry. The
                        // numeric reason id is turned into its code text through
                        // GetReasonCodeDatabyId.
                        foreach (STOQuantityDiscrepencies difotItem in delivery.DeliveryItemPlanned.Where(pitem => pitem.difot_reason_code_id > 0).Select(pitem => new STOQuantityDiscrepencies { DeliveryId = pitem.delivery_id, DIFOTID = pitem.difot_reason_code_id, MaterialId = pitem.material_id, SalesUOM = pitem.material_uom, DeliveryItemNumber = Convert.ToString(pitem.delivery_item_number) }).Distinct())
                        {
							// If no reason code row has that id, DIFOTCode stays unset and the
							// entry is still added.
							STOtripQuantity = new STOQuantityDiscrepencies();ReasonCode reasonitem=GetReasonCodeDatabyId(difotItem.DIFOTID);STOtripQuantity.TripId = delivery.trip_id;STOtripQuantity.DeliveryId = delivery.id;STOtripQuantity.SalesUOM = difotItem.SalesUOM;STOtripQuantity.MaterialId = difotItem.MaterialId;STOtripQuantity.DeliveryItemNumber = difotItem.DeliveryItemNumber;if (reasonitem != null) {STOtripQuantity.DIFOTCode = reasonitem.reason_code;}delivery.STOQuantityDiscrepencies.Add(STOtripQuantity);
                        }
                    }						
					else if (delivery.is_canceled==1)
					{

						// For a cancelled transfer, only non-return items that carry a reason id
						// are used.
						foreach (STOQuantityDiscrepencies difotItem in delivery.DeliveryItemPlanned.Where(pitem => pitem.is_return == 0 && pitem.difot_reason_code_id > 0).Select(pitem => new STOQuantityDiscrepencies { DeliveryId = pitem.delivery_id, DIFOTID = pitem.difot_reason_code_id, MaterialId = pitem.material_id, SalesUOM = pitem.material_uom, DeliveryItemNumber = Convert.ToString(pitem.delivery_item_number) }).Distinct())
                        {
							// The list is new for this call, so this keeps only the first entry
							// per material, whatever its item number.
							if(delivery.STOQuantityDiscrepencies.Where(t=>t.MaterialId == difotItem.MaterialId).Count()==0)
							{
							    // Here DIFOTCode holds the delivery status and not a looked-up
							    // reason code.
							    STOtripQuantity = new STOQuantityDiscrepencies();STOtripQuantity.TripId = delivery.trip_id;STOtripQuantity.DeliveryId = delivery.id;STOtripQuantity.SalesUOM = difotItem.SalesUOM;STOtripQuantity.MaterialId = difotItem.MaterialId;STOtripQuantity.DeliveryItemNumber = difotItem.DeliveryItemNumber;STOtripQuantity.DIFOTCode = delivery.delivery_status;delivery.STOQuantityDiscrepencies.Add(STOtripQuantity);
							}
                        }
					}
                }
                else
                {
                    delivery.TripQuantityDiscrepencies = new List<TripQuantityDiscrepencies>();
                    if (delivery.delivery_status == "D")
                    {

                        // is_return.Value needs is_return to be non-null for every planned item
                        // that has a reason id, or it throws.
                        foreach (TripQuantityDiscrepencies difotItem in delivery.DeliveryItemPlanned.Where(pitem => pitem.difot_reason_code_id > 0).Select(pitem => new TripQuantityDiscrepencies { DeliveryId = pitem.delivery_id, DIFOTID = pitem.difot_reason_code_id, MaterialId = pitem.material_id, SalesUOM = pitem.material_uom, DeliveryItemNumber = Convert.ToString(pitem.delivery_item_number), IsReturn = pitem.is_return.Value }).Distinct())
                        {
                            TripQuantityDiscrepencies tripQuantity = new TripQuantityDiscrepencies();
                            ReasonCode reasonitem = GetReasonCodeDatabyId(difotItem.DIFOTID);
                            tripQuantity.TripId = delivery.trip_id;
                            tripQuantity.DeliveryId = delivery.id;
                            tripQuantity.SalesUOM = difotItem.SalesUOM;
                            tripQuantity.MaterialId = difotItem.MaterialId;
                            tripQuantity.IsReturn = difotItem.IsReturn;
                            tripQuantity.DeliveryItemNumber = difotItem.DeliveryItemNumber;
                            if (reasonitem != null)
                            {
                                tripQuantity.DIFOTCode = reasonitem.reason_code;
                            }
                            delivery.TripQuantityDiscrepencies.Add(tripQuantity);

                        }
                    }
                    else if (delivery.is_canceled == 1)
                    {
                        // Non-return items (flag 0) are always processed first. Return items (flag
                        // 1) follow only when the type and its config flag allow it.
                        int isReturnFlag = 0;
                        List<TripQuantityDiscrepencies> deliveryItemPlannedDIFOTdetails = GetPlannedItemDIFOTDetails(delivery, isReturnFlag);                        
                        GetTripDeliveryDIFOTDetails(delivery, deliveryItemPlannedDIFOTdetails.ToList(), isReturnFlag);
                        isReturnFlag = 1;
                        ConfigurationDA configurationDA = new ConfigurationDA();
                        // Example: type "cr" with difotForCustReturnDel "Yes" adds the return
                        // pass. Type "c" instead needs difotEnabledForReturns "Yes". Any other
                        // type gets only the non-return pass.
                        if (delivery.delivery_type == "cr")
                        {
                            if (difotForCustReturnDel == "Yes")
                            {
                                deliveryItemPlannedDIFOTdetails = GetPlannedItemDIFOTDetails(delivery, isReturnFlag);
                                GetTripDeliveryDIFOTDetails(delivery, deliveryItemPlannedDIFOTdetails.ToList(), 1); 
                            }
                        }
                        else if (delivery.delivery_type == "c" && difotEnabledForReturns == "Yes")
                        {
                                deliveryItemPlannedDIFOTdetails = GetPlannedItemDIFOTDetails(delivery, isReturnFlag);
                                GetTripDeliveryDIFOTDetails(delivery, deliveryItemPlannedDIFOTdetails.ToList(), 1);                            
                        }
                    }
                }
            }
            delivery.CustomerHoldingItem = GetCustomerHoldingItem(delivery.customer_id);            
        }

		/// <summary>
		/// Returns the first customer whose number equals the argument exactly, or null when none
		/// matches.
		/// </summary>
		public Customer GetCustomerInfo(string customer_number)
		{
            var query = from customer in Db.Table<Customer>().ToList() where customer.number == customer_number select customer;
			if (query.Count() != 0) 
			{
				return query.FirstOrDefault();
			}
			return null;
		}

		/// <summary>
		/// Unless the delivery is paperless, the number is left-padded with zeros to 10 characters
		/// before matching. For example, "12345" becomes "0000012345", and a number of 10 or more
		/// characters is unchanged.
		/// </summary>
		public Delivery GetDeliveryDataByNumber(string delivery_number, bool isPaperlessDelivery = false)
		{
            if (!isPaperlessDelivery)
            {
                delivery_number = delivery_number.PadLeft(10, '0');
            }
            var query = from delivery in Db.Table<Delivery>().ToList() where delivery.delivery_number == delivery_number select delivery;
			return query.FirstOrDefault();
		}

		#region SHIPMENT
		/// <summary>
		/// Rows are matched on barcode and delivery_id, so every actual item with that barcode on
		/// that delivery gets the same material and batch values.
		/// </summary>
		public void UpdateActualItem(DeliveryItemActual deliveryItemActual)
		{
            string sql = "UPDATE DeliveryItemActual SET material_id = ?,batch_id =?, batch_number = ? WHERE barcode = ? AND delivery_id = ?";
			Db.Execute(sql, deliveryItemActual.material_id, deliveryItemActual.batch_id, deliveryItemActual.batch_number, deliveryItemActual.barcode, deliveryItemActual.delivery_id);
		}
		#region PATIENT_CONCENTRATOR
		/// <summary>
		/// The barcode is matched against serial_number. When there is no such concentrator or its
		/// reading is null or empty, an empty string is returned, never null.
		/// </summary>
		public string GetPreviousMeterReading(string barcode)
		{
			var query = Db.Table<PatientConcentrators>().FirstOrDefault(x => x.serial_number == barcode);
            if (query != null && !String.IsNullOrEmpty(query.meter_reading))
			{
                return query.meter_reading;
			}
			return string.Empty;
		}

        /// <summary>
        /// Only a row matching both customer and serial number is changed. If nothing matches,
        /// nothing happens.
        /// </summary>
        public void UpdatePatientConcentrator(string barcode, int custID, string meterReading)
		{
            string sql = "UPDATE PatientConcentrators SET meter_reading = ? WHERE customer_id = ? AND serial_number = ?";
			Db.Execute(sql, meterReading, custID, barcode);
		}
		#endregion
		#endregion

		#region MEMO
		/// <summary>
		/// Returns the first memo subject with exactly this code, or null.
		/// </summary>
		public MemoSubject GetMemoSubjectDatabySubjectCode(string subjectCode)
		{
			var query = from memoitem in Db.Table<MemoSubject>().ToList() 
						where memoitem.memo_subject_code == subjectCode
						select memoitem;
			if (query.Count() != 0) 
			{
				return query.FirstOrDefault();
			}
			return null;
		}
		#endregion

		#region CHECK_LIST

		/// <summary>
		/// The user name is compared case-sensitively here, unlike in GetAuxillaryMenuId.
		/// </summary>
		public NGUser GetUserDatabyUserName(string userName)
		{
			var query = from user in Db.Table<NGUser>().ToList() 
						where user.user_name == userName
						select user;
			if (query.Count() != 0) 
			{
				return query.FirstOrDefault();
			}
			return null;
		}
		#endregion

		#region Database Update

		/// <summary>
		/// Returns the first delivery found for the customer, or null. Other deliveries of that
		/// customer are not returned.
		/// </summary>
		public Delivery GetDeliveryDataByCustomerId(int customer_id)
		{
			var query = from deliveryItem in Db.Table<Delivery>().ToList() where deliveryItem.customer_id == customer_id select deliveryItem;
			
			if(query.Count() != 0)
			{
				return query.FirstOrDefault();
			}
			return null;
		}
		public ReasonCode GetReasonCodeDataByCode(string reason_code)
		{
			var query = from item in Db.Table<ReasonCode>().ToList() where item.reason_code == reason_code select item;

			if (query.Count() != 0) 
			{
				return query.FirstOrDefault();
			}
			return null;
		}
		/// <summary>
		/// Returns null when no reason code has this id. UpdateDeliveryModelForDIFOT relies on this
		/// null to leave DIFOTCode unset.
		/// </summary>
		public ReasonCode GetReasonCodeDatabyId(int? id)
		{
			var query =(from item in Db.Table<ReasonCode>().ToList() where item.id == id select item);

			return query.FirstOrDefault();
		}
		public List<Trip> GetTripdata()
		{
			return (from trips in Db.Table<Trip>() select trips).ToList();
		}
		/// <summary>
		/// The number is compared as given, without the zero padding GetDeliveryDataByNumber
		/// applies. When no delivery matches, nothing is updated.
		/// </summary>
		public void UpdateDeliveryData(string deliveryNumber, int customer_id)
		{
			var query = from item in Db.Table<Delivery>().ToList() where item.delivery_number == deliveryNumber select item;
			if(query.Count() != 0)
			{
				string sql = string.Format("UPDATE Delivery SET customer_id = '{0}' WHERE id = '{1}'", customer_id, query.FirstOrDefault().id);
				Db.Execute(sql);
			}
		}

		#endregion

		#region Shipment Export 

		/// <summary>
		/// The filter is applied by the table query. Returns the first matching trip's id, or -1
		/// when no trip has that shipment number.
		/// </summary>
		public int GetTripIdByShipmentNumber(string shipment_number)
		{
            TableQuery<Trip> trips = Db.Table<Trip>();
            var query = trips.Where(item => item.shipment_number == shipment_number).ToList();
            if (query == null)
            {
                return -1;
            }
            Trip trip = query.FirstOrDefault();
            if (trip != null)
            {
                return trip.id;
            }
            return -1;
		}
		#endregion
		#region
		public int GetAuxillaryMenuId(string userID)
		{
			// Only the stored name is upper-cased, so a match needs userID already in upper case.
			// ExecuteScalar yields 0 when no row matches.
			return Db.ExecuteScalar<int>("SELECT auxillary_menu_id FROM NGUser WHERE UPPER(user_name) = ?", userID);
		}
		#endregion

		#region Memo
		/// <summary>
		/// Returns every memo of the trip with customerInfo filled in, or an empty list.
		/// </summary>
		public List<Memo> GetTripMemo(int trip_id)
		{
            List<Memo> memo_List = new List<Memo>();
			var query = from item in Db.Table<Memo>().ToList() where item.trip_id == trip_id select item;
			if (query.Count() != 0) 
			{
				memo_List = query.ToList();
			}

			foreach(Memo item in memo_List)
			{
				// A customer_id of 0 marks a general memo. It gets a placeholder customer with id
				// 0 and the localised "GeneralMemo" name, so callers can show it like any other
				// memo.
				if(item.customer_id == 0)
				{
					Customer customer = new Customer();
					customer.id = 0;
					customer.name1 = LNGResourceManager.Instance.GetString("GeneralMemo");
					customer.postal_code = string.Empty;
					customer.number = string.Empty;
					item.customerInfo = customer;
				}
				else
				{
					// The customer table is loaded again for each memo with a customer. A memo
					// whose customer is not stored gets a null customerInfo.
					var queryMemo = from customer in Db.Table<Customer>().ToList() where customer.id == item.customer_id select customer;
					
					if (queryMemo.Count() != 0) 
					{
						item.customerInfo = queryMemo.FirstOrDefault();
					}
					else
					{
						item.customerInfo = null;
					}
				}
			}
			return memo_List;
		}
		#endregion

		#region Dangerous Good
		/// <summary>
		/// A material counts as dangerous when its UN number matches any DangerousGood row or its
		/// hazardous material number matches any HazardousGood row. An unknown material id gives
		/// false.
		/// </summary>
		public bool isDangerousGood(int materialID)
		{
			Material materialItem = GetMaterialByID(materialID);
			if(materialItem != null)
			{
				var queryDG = from item in Db.Table<DangerousGood>().ToList() 
							  where item.un_number ==  materialItem.un_number
							  select item;

				var queryHG = from item in Db.Table<HazardousGood>().ToList() 
							  where item.hazardous_material_number == materialItem.hazardous_material_number
							  select item;
				if (queryDG.Count() != 0 || queryHG.Count() != 0) 
				{
					return true;
				}
				return false;
			}
			return false;
		}
		#endregion

		#region Tracking

        /// <summary>
        /// type narrows the search only when it is non-empty. barcode is applied only together with
        /// a non-empty type, so a barcode passed without a type is ignored.
        /// </summary>
        public int GetDeliveryItemActualIdByMaterialID(int materialID, int delivery_id, int isReturn,string type = "",string barcode = "")
		{
            int id = -1;
            if (string.IsNullOrEmpty(type))
            {
                string sql = "SELECT id FROM DeliveryItemActual WHERE delivery_id = ? AND material_id = ? AND is_return = ?";
                id = Db.ExecuteScalar<int>(sql, delivery_id, materialID, isReturn);
            }
            else if (string.IsNullOrEmpty(barcode))
            {
                string sql = "SELECT id FROM DeliveryItemActual WHERE delivery_id = ? AND material_id = ? AND is_return = ? AND material_type = ?";
                id = Db.ExecuteScalar<int>(sql, delivery_id, materialID, isReturn, type);
            }
            else
            {
                string sql = "SELECT id FROM DeliveryItemActual WHERE delivery_id = ? AND material_id = ? AND is_return = ? AND material_type = ? AND barcode = ?";
                id = Db.ExecuteScalar<int>(sql, delivery_id, materialID, isReturn, type, barcode);
            }
			
            // ExecuteScalar gives 0 when no row matches. Any non-positive id is reported as -1,
            // the same "not found" value GetTripIdByShipmentNumber uses.
            if (id <= 0)
            {
                return -1;
            }
			return id;
		}

		/// <summary>
		/// Returns the barcode of every actual item across all deliveries. Repeated barcodes stay
		/// in the list.
		/// </summary>
		public List<string> GetActualItemsBarcode()
		{
			return (from x in Db.Table<DeliveryItemActual>() select x.barcode).ToList();
		}

		#endregion
	}
}
