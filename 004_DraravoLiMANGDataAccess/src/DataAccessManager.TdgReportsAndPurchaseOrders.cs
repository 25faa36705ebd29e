/*
 * Reads and updates the local SQLite tables used for trips and deliveries. Most methods run one
 * SQL statement through Db and map the result to model lists or scalars. The dangerous-goods
 * report queries join load or delivery items with material, dangerous-good, transport-unit and
 * hazardous-good tables and aggregate per material. Several methods take the current trip or
 * delivery from TripDeliveryInfo.Instance instead of parameters, so that singleton must be set
 * before they are called. Delivery loaders fetch rows and then pass the same list objects to
 * helpers that attach items and complaint reason codes in place, so those helpers run in a fixed
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Database;
using Draravo.LiMA_NG.Model;
using Serilog;
using SQLite.Net;
using System;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        /// <summary>
        /// Builds one query from separate SELECT, FROM, WHERE and GROUP BY strings and binds only
        /// the language code, so it covers load items of every trip with quantity above zero.
        /// Grouping by material number gives one row per material; non-aggregated columns such as
        /// TripId or VehicleId come from whichever row SQLite picks in the group. Example: two load
        /// items of one material with quantities 3 and 2 and full_weight 10 give Quantity 5 and
        /// TotalRnaWeight 50.
        /// </summary>
        public List<TdgReportModel> GetTdgEmptiesReportDetails(string languageCode)
        {
            List<TdgReportModel> tdgReportModel = null;

            string tdgTripQuery = string.Empty;
            string fullReceptacleDeliveryComp = string.Empty;

            string sqlFrom = string.Empty;
            string sqlWhere = string.Empty;
            string sqlGroup = string.Empty;

            // Rows whose f_e_id is '0' replace their dangerous-goods fields with
            // 'EMPTY_RECEPTACLE', blanks, NULL, 0 transport units, and the literals '4' for
            // category and '2' for class. For these rows TotalRukWeight uses empty_weight.
            // Example: 4 items with empty_weight 12 and full_weight 30 give TotalRukWeight 48 and
            // TotalRnaWeight 120. TotalTransportUnits still multiplies un_transport_units for
            // them.
            fullReceptacleDeliveryComp = string.Format(@"
                            SELECT 
                            CASE WHEN mat.f_e_id<>'0' THEN mat.material_number ELSE mat.material_number END AS MaterialNumber,
                            CASE WHEN mat.f_e_id<>'0' THEN dan.un_number ELSE dan.un_number END AS UnNumber,
                            CASE WHEN mat.f_e_id<>'0' THEN dan.un_number_prefix ELSE '' END AS UnPrefix,
                            SUM(load.quantity) AS Quantity,
                            SUM(load.quantity * mat.tdg_quantity) AS QuantityBundles,
                            SUM(CASE mat.f_e_id
                            WHEN '0' THEN (load.quantity * mat.empty_weight)
                            ELSE (load.quantity * mat.full_weight)
                            END) AS TotalRukWeight,
                            SUM(load.quantity * mat.full_weight) AS TotalRnaWeight,
                            CASE WHEN mat.f_e_id<>'0' THEN dant.un_proper_shipping_name ELSE 'EMPTY_RECEPTACLE' END AS ProperShippingName,
                            CASE WHEN mat.f_e_id<>'0' THEN dan.un_category ELSE '4' END AS UnCategory,
                            CASE WHEN mat.f_e_id<>'0' THEN dan.un_class ELSE '2' END AS UnClass,
                            CASE WHEN mat.f_e_id<>'0' THEN dan.subsidiary_class ELSE '' END AS SubsidiaryClass,
                            CASE WHEN mat.f_e_id<>'0' THEN dan.second_subsidiary_class ELSE '' END AS SecondSubsidiaryClass,
                            tran.transport_combination AS TransportCombination,
                            CASE WHEN mat.f_e_id<>'0' THEN (mat.un_transport_units) ELSE 0 END AS TransportUnits,
                            SUM(tran.transport_unit_factor * load.quantity * mat.un_transport_units) AS TotalTransportUnits,
                            CASE WHEN mat.f_e_id<>'0' THEN matt.description ELSE matt.description END AS ShippingName,
                            CASE WHEN mat.f_e_id<>'0' THEN hazt.nos_description1 ELSE hazt.nos_description1 END AS ShippingDescription1,
                            CASE WHEN mat.f_e_id<>'0' THEN hazt.nos_description2 ELSE hazt.nos_description2 END AS ShippingDescription2,
                            CASE WHEN mat.f_e_id<>'0' THEN haz.poison_flag ELSE NULL END AS Poison,
                            CASE WHEN mat.f_e_id<>'0' THEN haz.inhalation_hazard_flag ELSE NULL END AS Inhalation,
                            CASE WHEN mat.f_e_id<>'0' THEN dan.environmentally_hazardous_material_flag ELSE '' END AS EnvHazard,
                            CASE WHEN mat.f_e_id<>'0' THEN dan.packing_group ELSE '' END AS PackingGroup,
                            CASE WHEN mat.f_e_id<>'0' THEN dant.safety_phrase ELSE 'EMPTY_RECEPTACLE' END AS SafetyPhrase,
                            trip.default_vehicle_code As VehicleId,	                                                       
                            trip.shipment_number As TripId,
                            mat.sales_uom  As SalesUom ");

            // The TransportUnit join depends on f_e_id. Non-'0' materials match on category plus
            // their exact UN number. If the UN number has no TransportUnit row at all, they match
            // the row whose un_number is empty instead. '0' materials match units with un_category
            // 4. Inner joins drop materials that lack text in the language or a DangerousGood row,
            // while the hazardous tables are left-joined, so their columns can be NULL.
            sqlFrom = string.Format(@" FROM LoadItem AS load
                JOIN Trip AS trip
                ON load.trip_id = trip.id
                JOIN Material AS mat
                ON load.material_id = mat.id
                JOIN MaterialText AS matt
                ON mat.id = matt.material_id
                JOIN DangerousGood AS dan
                ON mat.UN_Number = dan.UN_Number
                JOIN DangerousGoodText AS dant
                ON dan.id = dant.dangerous_good_id
                AND matt.language_code = dant.language_code
                LEFT JOIN TransportUnit AS tran
                ON CASE WHEN mat.f_e_id<>'0' THEN
                 dan.un_category = tran.un_category
                AND (dan.un_number = tran.un_number
                OR (dan.un_number NOT IN (SELECT un_number FROM TransportUnit)
                AND tran.un_number = ''))
                ELSE tran.un_category = 4 END
                LEFT JOIN HazardousGood AS haz
                ON mat.hazardous_material_number = haz.hazardous_material_number
                LEFT JOIN HazardousGoodText AS hazt
                ON haz.id = hazt.hazardous_good_id
                AND matt.language_code = hazt.language_code ");

            // The single placeholder is bound to languageCode. Through the join conditions, the
            // same language also selects the dangerous-good and hazardous-good texts.
            sqlWhere = @" WHERE matt.language_code = ? AND load.quantity > 0";

            sqlGroup = @" GROUP BY mat.Material_Number";

            // Full and empty receptacle components
            tdgTripQuery = fullReceptacleDeliveryComp + sqlFrom + sqlWhere + sqlGroup;

            // Columns are mapped to TdgReportModel by their alias names, so each alias must match
            // a property name.
            tdgReportModel = Db.Query<TdgReportModel>(tdgTripQuery, languageCode);

            return tdgReportModel;
        }
        /// <summary>
        /// Loads the whole ShippingPoint table into memory before filtering by trip_id. Returns the
        /// first match, or null when the trip has none.
        /// </summary>
        public ShippingPoint GetCosignorDetails(int tripId)
        {
            var customerDetails = Db.Table<ShippingPoint>().ToList().Where(customer => customer.trip_id == tripId).ToList();

            if (customerDetails.Count().Equals(0))
            {
                return null;
            }
            return customerDetails.FirstOrDefault();
        }

        /// <summary>
        /// Chooses one of three queries. With isSingleDelivery, the delivery is found by number
        /// with leading zeros stripped on both sides, so "00012345" and "12345" match; if the
        /// subquery finds several deliveries, SQLite uses its first row. Otherwise the current
        /// delivery id from TripDeliveryInfo is used, and materialType selects the item type.
        /// isReturn is sent as 1 or 0.
        /// </summary>
        public List<DeliveryItemPlanned> GetDeliveryItemPlanned(bool isReturn, string deliveryNumber, bool isSingleDelivery, string materialType = "")
        {
            string sql = string.Empty;
            object[] args;

            int isReturnInt = isReturn ? 1 : 0;

            if (isSingleDelivery)
            {
               sql = "Select * from DeliveryItemPlanned where delivery_id = (select id from delivery where ltrim(delivery_Number, '0') = ?) AND is_return = ? AND type = 'i' ";
               // The argument is trimmed the same way the column is trimmed by ltrim in the SQL,
               // so both sides compare without leading zeros.
               args = new object[] { deliveryNumber.TrimStart('0'), isReturnInt };
            }
            else if (string.IsNullOrEmpty(materialType))
            {
                sql = "Select * from DeliveryItemPlanned where delivery_id = ? AND is_return = ? AND type = 'i' ";
                // An empty or null materialType falls back to items of type 'i', the same filter
                // the single-delivery branch uses.
                args = new object[] { TripDeliveryInfo.Instance.DeliveryId, isReturnInt };
            }
            else
            {
                // Only this branch filters on the caller's type, so it is the only way to read
                // items of a type other than 'i'.
                sql = "Select * from DeliveryItemPlanned where delivery_id = ? AND is_return = ? AND type = ? ";
                args = new object[] { TripDeliveryInfo.Instance.DeliveryId, isReturnInt, materialType };
            }

            return Db.Query<DeliveryItemPlanned>(sql, args).ToList();
        }

        /// <summary>
        /// Adds one to sort_sequence for every delivery of the current trip, so 1, 2, 3 become 2,
        /// 3, 4. The trip id is inserted into the SQL text, not bound as a parameter.
        /// </summary>
        public void UpdateDeliverySortSequence()
        {
            string sql = string.Empty;

            sql = string.Format("Update Delivery set sort_sequence = sort_sequence + 1 where trip_id ='{0}'", TripDeliveryInfo.Instance.TripId);

            Db.Execute(sql);
        }

        /// <summary>
        /// Returns the largest sequence_number of the current trip by sorting descending and taking
        /// one row. The sort uses the column's stored type, unlike GetDDSequenceNumber, which casts
        /// to integer first.
        /// </summary>
        public int GetSequenceNumber()
        {
            string sql = string.Empty;
            sql = string.Format("Select  sequence_number from delivery where trip_id ='{0}' order by sequence_number desc  LIMIT 1", TripDeliveryInfo.Instance.TripId);

            return Db.ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Selects deliveries with status 'D' or 'C' whose text column delivery_type is 'dds', then
        /// fills their item lists and reason codes.
        /// </summary>
        public List<Delivery> GetDirectDeliverySTO()
        {
            string queryDD = string.Format("Select  * from  Delivery  Where   (delivery_status = '{0}' OR delivery_status = '{1}') AND delivery_type = '{2}' ",
                     "D", "C", "dds");

            var deliveries = Db.Query<Delivery>(queryDD);

            if (deliveries != null)
            {
                GetActualItemListDelivery(deliveries);
                GetPlannedItemListDelivery(deliveries);
                // Runs after GetActualItemListDelivery because it reads each delivery's
                // DeliveryItemActual list and skips deliveries where that list is null.
                GetComplaintResasonCode(deliveries);
            }
            return deliveries.ToList();
        }
        /// <summary>
        /// With getCanceledDelivery false, the first match is flagged is_canceled in memory only;
        /// nothing is written back. An unknown number then throws on the index. With true, an
        /// unknown number returns null. A deliveryId other than 0 picks that delivery among those
        /// of the number (deliveries opened by reference number alone all have an empty number).
        /// </summary>
        public Delivery GetDirectDeliveryDetailsForUpload(string deliveryNumber, bool getCanceledDelivery = true, int deliveryId = 0)
        {
            List<Delivery> deliveryDetails;
            if (!getCanceledDelivery)
            {
                // The delivery_number filter is applied before ToList, so it goes to the table
                // query. The deliveryId filter is applied afterwards to the loaded list.
                deliveryDetails = Db.Table<Delivery>().Where(x => x.delivery_number == deliveryNumber).ToList().Where(x => deliveryId == 0 || x.id == deliveryId).ToList();

                deliveryDetails[0].is_canceled = 1;
            }
            else
            {
                // This branch loads the whole Delivery table and applies both filters in memory.
                deliveryDetails = Db.Table<Delivery>().ToList().Where(x => x.delivery_number == deliveryNumber && (deliveryId == 0 || x.id == deliveryId)).ToList();
            }

            // Actual items are loaded before complaint reason codes for the same reason as in
            // GetDirectDeliverySTO; planned items are not loaded here. An empty list makes
            // FirstOrDefault return null.
            GetActualItemListDelivery(deliveryDetails);
            GetComplaintResasonCode(deliveryDetails);
            return deliveryDetails.FirstOrDefault();
        }

        /// <summary>
        /// For each actual item with a reason_code_id above zero, looks up the reason code and
        /// copies its reason_code into complaintReasonCode on the same object. Items with 0 or a
        /// negative id keep whatever value they already had. This makes one lookup per qualifying
        /// item.
        /// </summary>
        private void GetComplaintResasonCode(List<Delivery> deliveries)
        {
            if (deliveries != null)
            {
                foreach (var item in deliveries)
                {
                    if (item.DeliveryItemActual != null)
                    {
                        foreach (var deliveryItemActualObj in item.DeliveryItemActual)
                        {
                            if (deliveryItemActualObj.reason_code_id > 0)
                            {
                                var reasonCodeData = GetReasonCodeDatabyId(deliveryItemActualObj.reason_code_id);
                                deliveryItemActualObj.complaintReasonCode = reasonCodeData.reason_code;
                            }
                        }
                    }
                }
            }
        }

        public string GetSubName(string type)
        {
            // Returns sub_name of the DeliveryType row whose value column equals type.
            string query = "Select sub_name from DeliveryType where value=?";
            return Db.ExecuteScalar<string>(query, type);
        }

        public string GetDDSequenceNumber()
        {
            string query = string.Empty;
            // Casting before MAX makes the comparison numeric. As text, '9' would rank above '10';
            // as integers, 10 wins. The maximum is taken over all deliveries with type id 10 or
            // 11, and the result is returned as a string.
            query = string.Format("SELECT MAX(cast(sequence_number as integer)) as sequence_number from delivery where delivery_type_id in(10,11)");
            return Db.ExecuteScalar<string>(query);
        }

        public List<ConfigurableForm> GetConfigurableFormId(int typeCode, int customerId)
        {
            string query = string.Empty;
            // Returns whole ConfigurableForm rows matching both the form type and the customer.
            // The list can hold several rows or none.
            query = string.Format("select * From ConfigurableForm Where configurable_form_type_id = '{0}' and customer_id = '{1}'", typeCode, customerId);
            return Db.Query<ConfigurableForm>(query);
        }

        public string GetPurchaseOrderNumber(int id)
        {
            string query = string.Empty;
            // Reads the purchase order number of one delivery, chosen by its id.
            query = string.Format("SELECT purchase_order_number from Delivery where id='{0}'", id);
            return Db.ExecuteScalar<string>(query);
        }

        public void UpdatePurchaseOrderNumber(string purchase_order_number, int id)
        {
            string query = string.Empty;
            // Besides the new number, stores 1 in purchase_order_number_changed, which marks the
            // delivery as edited. The single-delivery variant does not set this flag.
            query = "UPDATE Delivery set purchase_order_number=? , purchase_order_number_changed = ? where id=?";
            Db.Execute(query, purchase_order_number, 1, id);
        }

        public string GetSingleDeliveryPurchaseOrderNumber(string deliveryNum)
        {
            string query = string.Empty;
            // Looks the delivery up by number. If several deliveries share the number, the value
            // comes from the first row returned.
            query = "SELECT purchase_order_number from Delivery where delivery_number=?";
            return Db.ExecuteScalar<string>(query, deliveryNum);
        }

        public void UpdateSingleDeliveryPurchaseOrderNumber(string purchase_order_number, string deliveryNum)
        {
            string query = string.Empty;
            // Updates every delivery with this number and leaves purchase_order_number_changed
            // untouched.
            query = "UPDATE Delivery set purchase_order_number=? where delivery_number=?";
            Db.Execute(query, purchase_order_number, deliveryNum);
        }

        public void DeleteDeliveryText(int deliveryId)
        {
            string sql = string.Empty;

            // Removes every DeliveryText row of the delivery.
            sql = string.Format("Delete From DeliveryText Where delivery_id = {0}", deliveryId);

            Db.Execute(sql);
        }
        public void DeleteTripDetails(int tripId)
        {
            string sql = string.Empty;

            // Load items are deleted before memos as two separate statements with no transaction
            // here, so a failure in the second statement leaves the load items already deleted.
            sql = string.Format("Delete From LoadItem Where trip_id = {0}", tripId);

            Db.Execute(sql);

            sql = string.Format("Delete From Memo Where trip_id = {0}", tripId);

            Db.Execute(sql);

        }

        public void UpdateTripDeliveryItemReasonCode(int reasonCode, int material_ID, string selectedBarcode, int delivery_id, int actualItemID)
        {
            string sql = string.Empty;

            // Only a return item (is_return '1') is updated. The id already picks one row; the
            // other conditions turn the update into a no-op when that row does not match the given
            // material, barcode and delivery.
            sql = "UPDATE DeliveryItemActual set reason_code_id = ? WHERE material_id = ? and barcode = ? and delivery_id = ? and is_return='1' and id = ?";

            Db.Execute(sql, reasonCode, material_ID, selectedBarcode, delivery_id, actualItemID);
        }

        public bool IsValidPlantId(string userId, string plantId)
        {
            string sql = string.Empty;

            // Only the stored user name is upper-cased, so the caller must pass userId in upper
            // case for a match. The count is of UserPlant rows linking that user to the plant.
            sql = @"Select Count(plant_id) from NGUser user
                INNER JOIN UserPlant UP ON user.id = UP.user_id 
                where UPPER(user.user_name) = ? and UP.plant_id = ?";

            // Any non-zero count counts as valid, so duplicate links also give true.
            return Db.ExecuteScalar<int>(sql, userId, plantId) != 0;

        }

        public bool ValidateBarcodeExists(string barcode)
        {
            // True when the barcode appears on any actual item of a delivery with status 'D'.
            string sql = "SELECT Count(DA.id) FROM DeliveryItemActual DA inner join Delivery D on D.id = DA.delivery_id where DA.barcode = ? and D.delivery_status = 'D'";

            if (Db.ExecuteScalar<int>(sql, barcode) > 0)
            {
                return true;
            }
            return false;
        }

        public bool IsBarcodeExistsInDiffrentDelivery(string barcode, string deliveryNumber)
        {
            // True when the barcode is on an actual item of a delivery with a different number
            // whose status is 'D' or 'U'. Deliveries with the given number are ignored.
            string sql = "SELECT Count(DA.id) FROM DeliveryItemActual DA inner join Delivery D on D.id = DA.delivery_id where DA.barcode = ? and D.delivery_number != ? and (D.delivery_status = 'D' or D.delivery_status = 'U')";

            if (Db.ExecuteScalar<int>(sql, barcode, deliveryNumber) > 0)
            {
                return true;
            }

            return false;
        }

        public bool IsDeliveryContainScannedItem(string deliveryNumber)
        {
            string sql = string.Empty;

            // Counts actual items of the delivery number regardless of status, so any scanned row
            // makes the result true.
            sql = "Select count(*) from Delivery d INNER JOIN DeliveryItemActual Da on D.id = Da.delivery_id where d.delivery_number = ?";

            if (Db.ExecuteScalar<int>(sql, deliveryNumber) > 0)
            {
                return true;
            }

            return false;
        }

        public void UpsertMaterialDescription(MaterialDescriptionModel descriptionModel)
        {
            StringBuilder queryToRun = new StringBuilder();


            // INSERT OR REPLACE deletes any row that conflicts on a key and inserts the new one.
            // Passing an existing MaterialDescriptionId therefore overwrites that text, and any
            // columns not listed take their defaults.
            queryToRun.Append("INSERT OR REPLACE INTO MaterialText (id, material_id,material_number, language_code,description) ");

            queryToRun.Append("Values (?, ?, ?, ");
            queryToRun.Append("?, ? )");
             
            Db.Execute(queryToRun.ToString(), descriptionModel.MaterialDescriptionId, descriptionModel.MaterialID, descriptionModel.MaterialNumber,
                descriptionModel.Language_Code, descriptionModel.Description);
        }

        public List<Delivery> GetSyncTransactionDetails(int[] deliverTypes)
        {
            // Only three columns are selected, so other properties of the returned Delivery
            // objects stay at their defaults. The type ids are joined into the SQL text.
            string sql = string.Format("Select delivery_type,delivery_status,sequence_number from Delivery where delivery_type_id in({0})", string.Join(",", deliverTypes));

            return Db.Query<Delivery>(sql);
        }

       

        /// <summary>
        /// Mutates and returns the same list. Each memo triggers one subject lookup, and memos
        /// whose subject id has no row keep their current memo_subject_code.
        /// </summary>
        public List<Memo> PopulateMemoSubject(List<Memo> memos)
        {
            foreach (var memo in memos)
            {
                MemoSubject memoSubject = GetMemoSubjectById(memo.memo_subject_id);
                if (memoSubject != null)
                {
                    memo.memo_subject_code = memoSubject.memo_subject_code;
                }
            }
            return memos;
        }

        public MemoSubject GetMemoSubjectById(int memosubjectid)
        {
            // Returns the first MemoSubject with that id, or null when there is none.
            var memoSubject = Db.Table<MemoSubject>().Where(ms => ms.id == memosubjectid).FirstOrDefault();
            return memoSubject;
        }

        /// <summary>
        /// Builds the same report columns as GetTdgEmptiesReportDetails, but from quantity_actual
        /// of one delivery's actual items. Here dangerous-goods fields are never replaced for
        /// empties, and trip and vehicle columns are absent. TotalRukWeight still uses empty_weight
        /// for f_e_id '0'. The transport-unit join always matches on category and UN number, with
        /// the empty-number fallback. UOM is joined on the trimmed sales unit, but none of its
        /// columns are selected.
        /// </summary>
        public List<TdgReportModel> GetCrossDockTDGMaterialDetails(string languageCode, int deliveryId)
        {
            string sql = @"SELECT mat.material_number AS MaterialNumber,
                         dan.un_number AS UnNumber,
                         dan.un_number_prefix AS UnPrefix,
                         SUM(load.quantity_actual) AS Quantity,
                         SUM(load.quantity_actual * mat.tdg_quantity) AS QuantityBundles,
                         SUM(CASE mat.f_e_id
                         WHEN '0' THEN (load.quantity_actual * mat.empty_weight)
                         ELSE (load.quantity_actual * mat.full_weight)
                         END) AS TotalRukWeight,
                         SUM(load.quantity_actual * mat.full_weight) AS TotalRnaWeight,
                         dant.un_proper_shipping_name AS ProperShippingName,
                         dan.un_category AS UnCategory,
                         dan.un_class AS UnClass,
                         dan.subsidiary_class AS SubsidiaryClass,
                         dan.second_subsidiary_class AS SecondSubsidiaryClass,
                         tran.transport_combination AS TransportCombination,
                         mat.un_transport_units AS TransportUnits,
                         SUM(tran.transport_unit_factor * load.quantity_actual * mat.un_transport_units) AS TotalTransportUnits,
                         matt.description AS ShippingName,
                         hazt.nos_description1 AS ShippingDescription1,
                         hazt.nos_description2 AS ShippingDescription2,
                         haz.poison_flag AS Poison,
                         haz.inhalation_hazard_flag AS Inhalation,
                         dan.environmentally_hazardous_material_flag AS EnvHazard,
                         dan.packing_group AS PackingGroup,
                         dant.safety_phrase as SafetyPhrase,
                         mat.sales_uom  As SalesUom
                FROM DeliveryItemActual AS load
                JOIN Material AS mat
                                ON load.material_id = mat.id
                JOIN MaterialText AS matt
                                ON mat.id = matt.material_id
                JOIN DangerousGood AS dan
                                ON mat.UN_Number = dan.UN_Number
                JOIN DangerousGoodText AS dant
                                ON dan.id = dant.dangerous_good_id
                                AND matt.language_code = dant.language_code
                LEFT JOIN TransportUnit AS tran
                                ON dan.un_category = tran.un_category 
                                AND(dan.un_number = tran.un_number OR(dan.un_number NOT IN(SELECT un_number FROM TransportUnit)
                                AND tran.un_number = ''))
                LEFT JOIN HazardousGood AS haz
                                ON mat.hazardous_material_number = haz.hazardous_material_number
                LEFT JOIN HazardousGoodText AS hazt
                                ON haz.id = hazt.hazardous_good_id
                                AND matt.language_code = hazt.language_code
                LEFT JOIN UOM AS uom 
                                ON trim(uom.uom) = trim(mat.Sales_UOM)
                                AND uom.language_code = ?
                WHERE matt.language_code = ? AND load.quantity_actual > 0 AND load.delivery_id = ?
                GROUP BY mat.Material_Number";

            // Arguments follow the placeholder order: the UOM language, the text language, then
            // the delivery id.
            return Db.Query<TdgReportModel>(sql, languageCode, languageCode, deliveryId);
        }

        public static string GetLanguageCode(string userName)
        {
            // The user's language_code column holds a Language id, and the join turns it into that
            // row's language_code. As with IsValidPlantId, userName must be in upper case to
            // match.
            string sql = "SELECT ln.language_code FROM NgUser user INNER JOIN Language ln on user.language_code = ln.id where UPPER(user.user_name) = ?";

            return Db.ExecuteScalar<string>(sql, userName);
        }

        public void UpdateDeliveryIsPrint(int is_print, int delivery_id)
        {
            // Sets is_printed on one delivery. Both values are written into the SQL text as quoted
            // strings.
            string sql = string.Format("UPDATE Delivery SET is_printed = '{0}' WHERE id = '{1}'", is_print, delivery_id);

            Db.Execute(sql);
        }

        /// <summary>
        /// Adds one discrepancy for each planned item whose material has no entry yet for the same
        /// isReturn value; existing entries are left alone. The check runs against the growing
        /// list, so a repeated material in planneditem is added only once. Example: with an entry
        /// for material 5 and planned materials 5 and 7, only 7 is added.
        /// delivery.TripQuantityDiscrepencies must not be null. DIFOTCode takes the delivery
        /// status.
        /// </summary>
        private void GetTripDeliveryDIFOTDetails(Delivery delivery, IList<TripQuantityDiscrepencies> planneditem, int isReturn)
        {
            foreach (var item in planneditem)
            {
                if (delivery.TripQuantityDiscrepencies.Where(t => t.MaterialId == item.MaterialId && t.IsReturn == isReturn).Count() == 0)
                {
                    TripQuantityDiscrepencies discrepency = new TripQuantityDiscrepencies();
                    discrepency.TripId = delivery.trip_id;
                    discrepency.DeliveryId = delivery.id;
                    discrepency.SalesUOM = item.SalesUOM;
                    discrepency.MaterialId = item.MaterialId;
                    discrepency.DeliveryItemNumber = item.DeliveryItemNumber;
                    discrepency.DIFOTCode = delivery.delivery_status;
                    discrepency.IsReturn = isReturn;
                    delivery.TripQuantityDiscrepencies.Add(discrepency);
                }
            }
        }

        private List<TripQuantityDiscrepencies> GetPlannedItemDIFOTDetails(Delivery delivery, int isReturn)
        {
            // Requires delivery.DeliveryItemPlanned to be loaded. Distinct relies on the equality
            // defined by TripQuantityDiscrepencies to drop repeated projections.
            return delivery.DeliveryItemPlanned
                .Where(pitem => pitem.is_return == isReturn)
                .Select(pitem => new TripQuantityDiscrepencies
                {
                    DeliveryId = pitem.delivery_id,
                    DIFOTID = pitem.difot_reason_code_id,
                    MaterialId = pitem.material_id,
                    SalesUOM = pitem.material_uom,
                    DeliveryItemNumber = pitem.delivery_item_number.ToString()
                })
                .Distinct()
                .ToList();
        }

        public int GetConfigPrint(string typeId)
        {
            // Returns the is_printing_enabled value of the form type with this type code, as an
            // int.
            string sql = "SELECT is_printing_enabled from ConfigurableFormType where type_code = ?";

            return Db.ExecuteScalar<int>(sql, typeId);
        }

        public string GetTripNumber(int id)
        {
            // Returns the shipment number of the trip with this id.
            string sql = string.Format("SELECT shipment_number from Trip where id = '{0}'", id);

            return Db.ExecuteScalar<string>(sql);
        }

        public int UpdateSalesOrderNumber(string salesOrderNum, string deliveryNum)
        {
            string sql = "UPDATE Delivery SET sales_order_number= ? where delivery_number= ? ";

            // Returns the number of rows changed, so 0 means no delivery had that number. Every
            // delivery sharing the number is updated.
            return Db.Execute(sql, salesOrderNum, deliveryNum);
        }

        public List<Delivery> GetDirectDeliveryDetails()
        {
            // Loads the whole Delivery table, then keeps rows whose type id equals either enum
            // value converted to int. The conversion runs for each row.
            var ddList = Db.Table<Delivery>().ToList().Where(dd => dd.delivery_type_id == Convert.ToInt32(CommonBase.DeliveryType.DirectDelivery) || 
                dd.delivery_type_id == Convert.ToInt32(CommonBase.DeliveryType.DirectDeliverySTO)).ToList();
            // Item lists are attached to the same Delivery objects before the list is returned.
            GetActualPlannedDeliveryItemList(ddList);
            return ddList.ToList();
        }
    }
}
