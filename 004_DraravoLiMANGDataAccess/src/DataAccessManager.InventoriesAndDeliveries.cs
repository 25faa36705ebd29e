/*
 * Reads, writes and deletes inventory, delivery, reason-code and product data in SQLite through
 * the static Db connection that every method here uses, including the static ones. Delete methods
 * remove the child InventoryItem rows before their parent row (shipment, plant inventory, customer
 * inventory or material movement). CreateNewDelivery inserts a delivery row and then reads it back
 * by number or by reference, and the by-number and by-reference lookups fill the planned and
 * actual item lists through LoadDeliveryItems. The async helpers run the synchronous SQLite calls
 * inside Task.Run so callers can await them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net;

using Serilog;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using System.Globalization;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        #region Common Methods

        /// <summary>
        /// Both layout_type and is_selected are bound as parameters, and ExecuteScalar returns the
        /// first column of the first matching row, so if several layouts match, only one name comes
        /// back.
        /// </summary>
        public String GetLayoutNameForPrint(string layoutType, int isSelected = 0)
        {
            String qry = "Select layout_name From PrinterLayout Where layout_type = ? and is_selected=?";
            return Db.ExecuteScalar<String>(qry, layoutType, isSelected);
        }

        #endregion

        #region Inventory

        public List<PlantInventory> GetPlantInventoryData()
        {
            // The whole PlantInventory table is read into memory first, and the select passes
            // every row through unchanged.
            var query = from item in Db.Table<PlantInventory>().ToList()

                        select item;
            if (query == null)
            {
                return new List<PlantInventory>();
            }
            return query.ToList();
        }

        public void UpsertDeliveryItemPlanned(List<DeliveryItemPlanned> deliveryItemPlanned)
        {
            // Rows whose primary key already exists are replaced and the others are inserted, so
            // calling this again with the same list does not create duplicates.
            Db.InsertOrReplaceAll(deliveryItemPlanned);

        }

        #endregion Inventory

        #region Complaint Management

        public List<ReasonCodeModel> PopulateComplaintCode(string codeType)
        {
            var complaintData = new List<ReasonCodeModel>();
            try
            {
                // Codes come from getCmplntCodeData, filtered by codeType, and texts from
                // GetComplaintData; they are matched in memory by comparing reason_code_id with
                // the code's id, and the first matching text wins.
                var cmplntCodeList = getCmplntCodeData(codeType);
                var complaintText = GetComplaintData();

                foreach (var item in cmplntCodeList)
                {
                    // If a code has no text row, complaintItem is null and the description is left
                    // null.
                    var complaintItem = complaintText.Where(t => t.reason_code_id == item.id).FirstOrDefault();

                    complaintData.Add(new ReasonCodeModel() { reasonCode = item.reason_code, description = complaintItem != null ? complaintItem.description : null });

                }
                return complaintData;
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        #endregion

        public void DeleteShipmentControlPostSync(int shipid)
        {
            // The id filter matches at most one shipment in practice, but the loop handles
            // whatever the query returns, and an empty result deletes nothing.
            var shipInventory = Db.Table<ShipmentInventory>().Where(s => s.id == shipid).ToList<ShipmentInventory>();
            if (shipInventory != null && shipInventory.Count > 0)
            {
                foreach (ShipmentInventory ship in shipInventory)
                {
                    // Items that reference the shipment are deleted before the shipment row, so
                    // none are left pointing at a removed parent.
                    Db.Table<InventoryItem>().Delete(s => s.shipment_inventory_id == ship.id);
                    Db.Table<ShipmentInventory>().Delete(s => s.id == ship.id);
                }
            }
        }

        #region Automated Uploads
        public void DeleteUploadedPlanInventories(int plantInventoryId)
        {
            // The table is loaded in full and filtered by id in memory; the resulting sequence is
            // enumerated only inside DeletePlantInventory.
            var query = (from pi in Db.Table<PlantInventory>().ToList() where pi.id == plantInventoryId select pi);
            DeletePlantInventory(query);
        }

        /// <summary>
        /// For each plant inventory, its InventoryItem rows are deleted first and then the header
        /// row; a null sequence does nothing.
        /// </summary>
        protected void DeletePlantInventory(IEnumerable<PlantInventory> plantInventory)
        {
            if (plantInventory != null)
            {
                foreach (PlantInventory objPlantInventory in plantInventory)
                {
                    Db.Table<InventoryItem>().Delete(s => s.plant_inventory_id == objPlantInventory.id);
                    Db.Table<PlantInventory>().Delete(s => s.id == objPlantInventory.id);
                }
            }
        }
        #endregion Automated Uploads

        #region Transaction Delete methods

        public void DeleteCustomerInventory(int customerInventoryId)
        {

            // Item rows go first, then the CustomerInventory header, matching the
            // child-before-parent order used elsewhere in this class.
            DeleteCustomerInventoryItems(customerInventoryId);
            Db.Execute(String.Format("DELETE FROM CustomerInventory WHERE id = '{0}'", customerInventoryId));

        }

        public void DeleteCustomerInventoryItems(int customerInventoryId)
        {
            Db.Execute(String.Format("DELETE FROM InventoryItem WHERE customer_inventory_id = '{0}'", customerInventoryId));
        }

        public void DeleteMaterialMovement(int materialMovementId)
        {
            // The id is concatenated into the SQL text; items linked through material_movement_id
            // are removed before the MaterialMovement row itself.
            string qry = "DELETE from InventoryItem where material_movement_id = " + materialMovementId.ToString();
            Db.Execute(qry);

            qry = "DELETE from MaterialMovement where id = " + materialMovementId.ToString();
            Db.Execute(qry);
        }
        #endregion Transaction Delete

        #region Update Status Methods
        /// <summary>
        ///  Update Planned Inventory Status for that period
        /// </summary>
        /// <param name="id"></param>

        public void UpdatePlantInventoryStatus(int id, string status)
        {
            // The status string is written into the is_approved column of the single
            // PlantInventory row with the given id.
            string strQuery = string.Empty;
            ///Update  status readonly after finish.
            strQuery = "Update PlantInventory set is_approved=?  where id=?";
            Db.Execute(strQuery, status, id);
        }

        public void FinalizeCustomerBlindAudit(int customerInventoryId, string status)
        {
            // Only record_state changes; the inventory's items are left as they are.
            Db.Execute("UPDATE CustomerInventory SET record_state=? WHERE Id=?", status, customerInventoryId);
        }
        /// <summary>
        /// Update Customer Material Movement status for that period
        /// </summary>
        /// <param name="materialMovementId"></param>
        /// <param name="status"></param>
        public void FinalizeMaterialMovement(int materialMovementId, string status)
        {
            string strQuery = string.Empty;
            ///Update Material Movement status readonly after finish.
            strQuery = "UPDATE MaterialMovement set record_state = ? WHERE id =?";
            Db.Execute(strQuery, status, materialMovementId);
        }

        /// <summary>
        /// Only status and id are bound as parameters; table and column are pasted into the SQL
        /// text, so they must be real identifiers. For example, (5, "Delivery", "delivery_status",
        /// "S") produces "UPDATE Delivery SET delivery_status = ? WHERE id = ?" with "S" and 5
        /// bound.
        /// </summary>
        public void UpdateTransactionStatus(int id, string table, string column, string status)
        {
            Db.Execute(String.Format("UPDATE {0} SET {1} = ? WHERE id = ?", table, column), status, id);
        }

        #endregion Update Status Methods
        #region Deliveries

        /// <summary>
        /// Retrieves the delivery from database by its number. Returns null when no record was found.
        /// </summary>
        /// <param name="deliveryNumber"></param>
        /// <returns></returns>
        public static Delivery GetDeliveryByNumber(string deliveryNumber)
        {
            var records = Db.Query<Delivery>("SELECT * FROM Delivery WHERE delivery_number = ?", deliveryNumber);
            if (records != null)
            {
                if (records.Count > 1)
                {
                    NGLog.Logger().Warning("Found more than one delivery record with number " + deliveryNumber + ". First record is used!");
                }
                if (records.Count > 0)
                {
                    // Only the first record gets its planned and actual item lists loaded before
                    // it is returned.
                    LoadDeliveryItems(records[0]);
                    return records[0];
                }
            }
            return null;
        }


        /// <summary>
        /// Returns the id of the first HandlingUnit with this internal number, or 0 when there is
        /// none.
        /// </summary>
        public static int GetHandlingUnitID(string internal_hu_number)
        {
            var records = Db.Query<HandlingUnit>("SELECT * FROM HandlingUnit WHERE internal_hu_number = ?", internal_hu_number);
            if (records.Count > 0)
            {
                return records[0].id;
            }
            return 0;
        }

        public Delivery GetDeliveryById(int deliveryId)
        {
            // Unlike the lookups by number and by reference, this returns the bare row without
            // loading DeliveryItemPlanned or DeliveryItemActual, and returns null when the id is
            // unknown.
            return Db.Query<Delivery>("SELECT * FROM Delivery WHERE id = ?", deliveryId).FirstOrDefault();
        }

        public static string GetDeliveryNumberById(int deliveryId)
        {
            return Db.ExecuteScalar<string>("SELECT delivery_number FROM Delivery WHERE id = ?", deliveryId);
        }

        /// <summary>
        /// Retrieves the delivery from database by its reference/invoice number. Returns null when no record was found.
        /// </summary>
        /// <param name="referenceNumber"></param>
        /// <returns></returns>
        public static Task<Delivery> GetDeliveryByReference(string referenceNumber)
        {
            // Same duplicate warning and first-record rule as GetDeliveryByNumber, but the query
            // and the item loading run on a thread-pool thread.
            return Task.Run<Delivery>(() =>
            {
                var records = Db.Query<Delivery>("SELECT * FROM Delivery WHERE reference_number = ?", referenceNumber);
                if (records != null)
                {
                    if (records.Count > 1)
                    {
                        NGLog.Logger().Warning("Found more than one delivery record with reference number " + referenceNumber + ". First record is used!");
                    }
                    if (records.Count > 0)
                    {
                        LoadDeliveryItems(records[0]);
                        return records[0];
                    }
                }
                return null;
            });
        }

        private static void LoadDeliveryItems(Delivery d)
        {
            // Both lists are replaced with fresh query results keyed on d.id, so any items already
            // on the object are discarded.
            d.DeliveryItemPlanned = Db.Query<DeliveryItemPlanned>("select * from DeliveryItemPlanned where delivery_id = ?", d.id);
            d.DeliveryItemActual = Db.Query<DeliveryItemActual>("select * from DeliveryItemActual where delivery_id = ?", d.id);
        }

        /// <summary>
        /// At least one of deliveryNumber and referenceNumber must be non-empty. The row is created
        /// with status "U", the current date as a string and a sequence number one higher than
        /// GetCurSequenceNum returns, and it is then read back so the caller gets the stored id and
        /// item lists.
        /// </summary>
        public static async Task<Delivery> CreateNewDelivery(string deliveryNumber, string referenceNumber, int deliveryTypeID, int isManual)
        {
            if(string.IsNullOrEmpty(deliveryNumber) && string.IsNullOrEmpty(referenceNumber))
            {
                throw new InvalidOperationException("Cannot create the new delivery - either delivery or reference number is required!");
            }            

            var deliveryDate = GetDateInCurrentStringFormat();
            // The sequence number is computed before the insert runs, outside the Task.Run block.
            var seqNum = GetCurSequenceNum() + 1;

            await Task.Run(() =>
            {
                var d = new Delivery { delivery_number = deliveryNumber, reference_number = referenceNumber, sequence_number = seqNum, delivery_type_id = deliveryTypeID, delivery_status = "U", delivery_date = deliveryDate, is_manually_entered = isManual};
                Db.Insert(d);
            });

            // The read-back prefers the delivery number; with an empty number and reference "R1",
            // the lookup is by "R1". If an older row shares that number or reference, the first
            // record found is returned and a warning is logged.
            if(!string.IsNullOrEmpty(deliveryNumber))
            {
                return GetDeliveryByNumber(deliveryNumber);
            }
            else
            {
                return await GetDeliveryByReference(referenceNumber);
            }            
        }

        /// <summary>
        /// Produces today's date in the current culture's short date pattern. Single-digit month
        /// and day patterns in the two slash forms are widened, so month 3 and day 5 come out as
        /// 03/05 rather than 3/5.
        /// </summary>
        private static string GetDateInCurrentStringFormat()
        {
            DateTime date = DateTime.Now;
            string currentFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            if (currentFormat == "M/d/yyyy")
                currentFormat = "MM/dd/yyyy";
            if (currentFormat == "d/M/yyyy")
                currentFormat = "dd/MM/yyyy";
            // Formatting with the invariant culture makes a "/" in the pattern print as "/" rather
            // than the current culture's date separator; other patterns, such as one with literal
            // dots, are used unchanged.
            return date.ToString(currentFormat, CultureInfo.InvariantCulture);
        }
        

        public static async Task WriteDelivery(Delivery d)
        {
            // The delivery row is updated and its actual items are upserted; DeliveryItemPlanned
            // is not written here.
            await Task.Run(() =>
            {
                Db.Update(d);
                Db.InsertOrReplaceAll(d.DeliveryItemActual);
            });
        }

        /// <summary>
        /// This helper and the ones that follow each run one SQLite call inside Task.Run, so the
        /// caller awaits completion without blocking on the database call.
        /// </summary>
        public static async Task Add<T>(T i)
        {
            await Task.Run(() =>
            {
                Db.Insert(i);
            });
        }

        public static async Task AddOrUpdate<T>(T i)
        {
            await Task.Run(() =>
            {
                // InsertOrReplace overwrites the row with the same primary key, or inserts the
                // item if there is none.
                Db.InsertOrReplace(i);
            });
        }

        public static async Task AddOrUpdateAll<T>(IEnumerable<T> ts)
        {
            await Task.Run(() =>
            {
                Db.InsertOrReplaceAll(ts);
            });
        }

        public static async Task Update<T>(T i)
        {
            await Task.Run(() =>
            {
                Db.Update(i);
            });
        }

        public static async Task Delete<T>(T i)
        {
            await Task.Run(() =>
            {
                Db.Delete(i);
            });
        }
        #endregion Deliveries

        /// <summary>
        /// Returns data (code and description) of reason codes.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="langCode"></param>
        /// <returns></returns>
        public static List<ReasonCodeModel> LoadReasonCodes(string type, string langCode)
        {
            // The type filter is either "IS NULL" or a bound parameter. The language filter also
            // accepts texts that have no language, so a code with both a matching-language text
            // and a language-less text appears twice. The column aliases map onto the
            // ReasonCodeModel properties.
            string query = string.Format(@"Select RC.id as ID, RC.reason_code as reasonCode, RCT.description as description 
                                FROM ReasonCode RC 
								Inner Join ReasonCodeText RCT On RC.id = RCT.reason_code_id 
                                Where {0} AND {1} ORDER BY reasonCode ASC ",
                                string.IsNullOrEmpty(type) ? "RC.reason_code_type IS NULL" : "RC.reason_code_type = ?",
                                "(RCT.language_code = ? OR  RCT.language_code IS NULL) "
                                );
            // Arguments must follow the placeholder order: type only when it is non-empty, then
            // the language. For example, a null type and "en" give the arguments ["en"], and a
            // null langCode is bound as an empty string.
            var args = new List<object>();
            if (!string.IsNullOrEmpty(type))
            {
                args.Add(type);
            }
            args.Add(langCode ?? string.Empty);
            var results = Db.Query<ReasonCodeModel>(query, args.ToArray());

            return results.ToList();
        }

        /// <summary>
        /// Returns complete data for the product that has either given internal ID (when keyIsID is true) or external (shipping set) product code, or alternate product code.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="keyIsID"></param>
        /// <returns></returns>
        public static Product LoadProductIntouch(string key, bool keyIsID)
        {
            // With keyIsID the key is matched against id; otherwise it is matched against
            // product_code first, and alternate_product_code is tried only when that finds
            // nothing.
            string query;
            if (keyIsID)
            {//expecting that key is a string with internal ID
                query = @"select * from product where id = ?";
            }
            else
            {
                query = @"select * from product where product_code = ?";
            }
            var results = Db.Query<Product>(query, key);
            if (results == null || results.Count == 0)
            {
                if (!keyIsID)
                {
                    results = Db.Query<Product>("select * from product where alternate_product_code = ?", key);
                }
            }
            if (results == null || results.Count == 0)
            {
                // The exception's reason records which kind of key failed: material id when
                // keyIsID is true, material number otherwise.
                throw new Common.LiMA_NGExceptions.MaterialNotFoundException("Product [" + key + "] is not found.", keyIsID ? Common.LiMA_NGExceptions.MaterialNotFoundException.Reason.NotFoundByMaterialId : Common.LiMA_NGExceptions.MaterialNotFoundException.Reason.NotFoundByMaterialNumber);
            }
            // When several products match, the first row returned is used.
            return results[0];
        }

        /// <summary>
        /// Searches product which has at lease one of its product_codes present in 'materials' parameter, and returns list of found products' IDs.
        /// </summary>
        public static List<int> GetProductIntouch(string materials)
        {
            // materials is a single string, so a product matches when its product_code occurs
            // anywhere inside it; for example, "A1,B2" matches the codes "A1" and "B2".
            return Db.Table<Product>().Where(x => materials.Contains(x.product_code)).Select(x => x.id).ToList();
        }

        #region Automated Uploads
        /// <summary>
        /// Delete Single Delivery with all related transaction.
        /// </summary>
        /// <param name="deliveryId"></param>
        public void DeleteUploadedDeliveries(int deliveryId, bool deleteTrip = true)
        {
            // The delivery number is read here only so it can appear in the log message when the
            // status is changed.
            string qry = String.Format("Select delivery_number From Delivery Where id = '{0}' ", deliveryId.ToString());
            string deliveryNumber = Db.ExecuteScalar<String>(qry);

            qry = String.Format("Select trip_id From Delivery Where id = '{0}' ", deliveryId.ToString());

            int tripID = Db.ExecuteScalar<Int32>(qry);

            // A delivery on a trip is not deleted here. The trip is deleted only when no
            // undelivered ("U") deliveries with a matching Customer row remain on it and
            // deleteTrip is true; otherwise this delivery is marked "S". For example, trip 7 with
            // two "U" deliveries leaves the trip and sets this delivery to "S".
            if (tripID > 0)
            {
                // The inner join on Customer means deliveries without a matching customer row are
                // not counted as undelivered.
                qry = string.Format(@"Select count(*) from Delivery D inner join Customer C on D.customer_id = C.id  where trip_id = {0} and delivery_status = '{1}' ", tripID, "U");
                int unDelivered = Db.ExecuteScalar<int>(qry);

                if (unDelivered == 0 & deleteTrip)
                {

                    var tripItem = Db.Table<Trip>().Where(trip => trip.id == tripID).FirstOrDefault();
                    if (tripItem != null)
                    {
                        NGLog.Logger().Information(string.Format(@"Deleting trip data od trip id :::{0} ", tripID));

                        DeleteTripData(tripItem);
                    }
                }
                else
                {
                    NGLog.Logger().Information(string.Format(@"Updating delivery status of delivery number :::{0}, to Status S", deliveryNumber));
                    UpdateStatus(deliveryId, "S");
                }
            }
            else
            {
                // A delivery without a trip is deleted with its transactions: the matching
                // delivery is passed through the actual-item and planned-item steps and then to
                // DeleteSingleDeliveryTransaction.
                var tableItemsDelivery = Db.Table<Delivery>().ToList().Where(d => d.id == deliveryId);
                GetActualItemListDelivery(tableItemsDelivery);
                GetPlannedItemListDelivery(tableItemsDelivery);
                DeleteSingleDeliveryTransaction(tableItemsDelivery);
            }

        }
        /// <summary>
        /// Deletes trip Data when trip is empty and post Synchronously.
        /// </summary>
        /// <param name="tripItem"></param>
        private void DeleteTripData(Trip tripItem)
        {
            // Nothing happens unless the trip has no deliveries according to DeliveryCount, has a
            // positive id and has a shipment number. Its details are then removed, and deleteTrip
            // is called with a one-element list holding that shipment number.
            if (tripItem != null && DeliveryCount(tripItem.id) == 0 && tripItem.id > 0 && !string.IsNullOrEmpty(tripItem.shipment_number))
            {

                DeleteTripDetails(tripItem.id);
                var tripItems = new List<string>();
                tripItems.Add(tripItem.shipment_number);
                deleteTrip(tripItems);
            }
        }

        public void DeleteCompleteADRInfo()
        {
            // Every ProductBarcode row is removed; there is no filter.
            Db.Execute("Delete From ProductBarcode");
        }
        #endregion Automated Uploads
    }

}
