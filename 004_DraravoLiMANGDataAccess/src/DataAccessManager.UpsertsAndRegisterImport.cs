/*
 * Reads and writes the local database behind DataAccessManager through the static Db connection.
 * It covers scalar lookups for deliveries, customers and materials, single-row upserts via
 * InsertOrReplace, and sync routines that apply lists of additions and deletions. Multi-statement
 * operations wrap their statements in BeginDBTransaction and CommitDB, and call RollBackDB when a
 * statement throws. The barcode prefix and gas code routines take new ids by counting up from
 * GetPrimaryKeyValue. Static methods run their queries inside Task.Run so callers can await them.
 * DeleteTripDetails and DeleteTransactions remove dependent rows such as loads, items, texts and
 * memos before the deliveries, customers and trips they belong to.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Database;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        /// <summary>
        /// Sums quantity times weight over every LoadItem joined to its Material, using
        /// empty_weight when f_e_id is '0' and full_weight otherwise. For example, 3 units of a
        /// material with empty weight 10 and full weight 25 add 30 when f_e_id is '0', and 75
        /// otherwise. LoadItem rows with no matching Material drop out of the inner join.
        /// </summary>
        public float getTotalweight()
        {
            string SQL = "SELECT SUM(CASE Material.f_e_id WHEN '0' THEN(item.quantity * Material.empty_weight)ELSE(item.quantity * Material.full_weight)END)FROM LoadItem as item JOIN Material on item.material_id = Material.id ";
            return Db.ExecuteScalar<float>(SQL);
        }

        /// <summary>
        /// Runs the same UPDATE as UpdateDDStatus but also logs the delivery id and its new status.
        /// </summary>
        public void ChangeDeliveryStatus(int delivery_id, string status)
        {
            string SQL = string.Empty;
            SQL = "UPDATE Delivery SET delivery_status=? where id=?";
            Db.Execute(SQL, status, delivery_id);
            NGLog.Logger(nameof(ChangeDeliveryStatus)).Information("Delivery with Id " + delivery_id + " status updated to " + status);
        }

        public void ClearConfigForm()
        {
            try
            {
                // Deletes in the order responses, forms, types, all inside one transaction.
                BeginDBTransaction();
                string SQL = "Delete from ConfigurableFormResponse ";
                Db.Execute(SQL);
                SQL = "Delete from ConfigurableForm ";
                Db.Execute(SQL);
                SQL = "Delete from ConfigurableFormType ";
                Db.Execute(SQL);
            }
            catch (Exception ex)
            {
                // A failing delete is rolled back and logged but not rethrown, so the caller sees
                // no error.
                RollBackDB();
                NGLog.Logger(nameof(ClearConfigForm)).Error(ex, "Exception");
            }
            finally
            {
                // CommitDB sits in finally, so it runs on both paths, including after RollBackDB.
                CommitDB();
            }
        }

        /// <summary>
        /// Clears ConfigurableFormType alone on a pool thread with no transaction; the returned
        /// task finishes when the delete does.
        /// </summary>
        public static Task DeleteConfigurableFormType()
        {
            return Task.Run(() =>
            {
                Db.Execute("Delete from ConfigurableFormType");
            });
        }

        /// <summary>
        /// Returns the id of the newest SalesOrg with this name, or inserts one when none exists.
        /// </summary>
        public int UpsertSalesOrganization(string SalesOrgName)
        {
            int salesOrgId = -1;
            salesOrgId = Db.ExecuteScalar<int>("SELECT id FROM SalesOrg where name = ? ORDER BY id DESC LIMIT 1", SalesOrgName);
            // A scalar result of 0 counts as no match. The new id is one more than
            // GetPrimaryKeyValue("SalesOrg"), so a value of 7 gives the new row id 8.
            if (salesOrgId == 0)
            {
                var salesOrg = new SalesOrg();
                salesOrgId = GetPrimaryKeyValue("SalesOrg") + 1;
                salesOrg.id = salesOrgId;
                salesOrg.name = SalesOrgName;
                Db.InsertOrReplace(salesOrg);
            }
            return salesOrgId;
        }

        public void UpsertMatrialMovementType(List<MaterialMovementType> materialMovementTypelist)
        {
            // Writes the whole list in one InsertOrReplaceAll call, replacing rows whose key
            // already exists.
            Db.InsertOrReplaceAll(materialMovementTypelist);
        }

        public void UpsertLoaditem(LoadItem objLoadItem)
        {
            Db.InsertOrReplace(objLoadItem);
        }

        public List<Customer> GetCustomerInfoByCustNum(string customer_number)
        {
            // Loads the entire Customer table into memory and then filters by number, so the cost
            // grows with the table.
            var customers = Db.Table<Customer>().ToList().Where(customer => customer.number == customer_number);
            // Returns null rather than an empty list when nothing matches, so callers must test
            // for null.
            if (customers.Count() != 0)
                return customers.ToList();
            return null;
        }

        public void UpsertRecallShipment(Recall recallModel)
        {
            Db.InsertOrReplace(recallModel);
        }

        public List<CustomerHoldingItem> GetCustomerHoldingItem(int customerId)
        {
            string SQL = " Select * from CustomerHoldingItem where customer_id = ?";
            return Db.Query<CustomerHoldingItem>(SQL, customerId);
        }

        /// <summary>
        /// True when at least one planned item of this material and delivery has a non-empty
        /// material_belonging_to_customer. COUNT of a column skips NULLs, so NULL values never
        /// count.
        /// </summary>
        public bool IsValidCustomerMatNum(int matId, int deliveryId)
        {
            string SQL = string.Empty;
            bool retVal = false;
            int count;
            
            SQL = String.Format("Select Count(material_belonging_to_customer) from DeliveryItemPlanned where material_id = '{0}' and delivery_id = '{1}' and material_belonging_to_customer<>''",
          matId, deliveryId);
            count = Db.ExecuteScalar<int>(SQL);
            if (count != 0)
                retVal = true;
            return retVal;
        }
        /// <summary>
        /// Reads the customer's delivery_date text, strips the dashes and parses what is left as a
        /// number. The result is true only when that number is non-zero: '00-00' parses to 0 and
        /// gives false, while '12-3' parses to 123 and gives true.
        /// </summary>
        public bool GetNextDeliveryDueDate(int id)
        {
            string SQL = string.Empty;
            bool retVal = false;
            string deliveryDue;

            SQL = String.Format("select delivery_date from Customer where id = '{0}'",
          id);

            deliveryDue = Db.ExecuteScalar<string>(SQL);
            // Null, empty or whitespace text leaves the result false without any parsing.
            if (!String.IsNullOrWhiteSpace(deliveryDue))
            {
                double date = Convert.ToDouble(deliveryDue.Replace("-", ""));

                if (date == 0)
                    retVal = false;
                else
                    retVal = true;
            }
            return retVal;
        }
        public string GetDeliveryDateTime(int id)
        {
            string SQL = string.Empty;
            string deliveryDateTime = string.Empty;
            // Sorts on the stored time_stamp value, so the row returned is the one that sorts
            // last.
            SQL = String.Format("select time_stamp from DeliveryItemActual where delivery_id = '{0}' order by time_stamp desc LIMIT 1",
          id);

            deliveryDateTime = Db.ExecuteScalar<string>(SQL);

            return deliveryDateTime;
        }
        public string GetCustMatNum(int matId, int deliveryId)
        {
            string SQL = string.Empty;
            // GROUP BY on both filter columns folds all matches into one row. The query does not
            // fix which matching row supplies the non-aggregated column.
            SQL = String.Format("Select material_belonging_to_customer from DeliveryItemPlanned where material_id= '{0}' and delivery_id ='{1}' and material_belonging_to_customer<>'' group by material_id , delivery_id",
                  matId, deliveryId);
            string COMMaterialNumber = Db.ExecuteScalar<string>(SQL);
            return COMMaterialNumber;
        }

        public string GetComplaint(int id)
        {
            string SQL = string.Empty;
            // Maps a ReasonCode id to its reason_code text.
            SQL = String.Format("SELECT reason_code from ReasonCode where id = '{0}'",
                  id);
            string reasonCode = Db.ExecuteScalar<string>(SQL);
            return reasonCode;
        }
        public string GetSignerName(int id)
        {
            string SQL = string.Empty;
            // GROUP BY delivery_id leaves one row, so a single signer_name comes back even when
            // the delivery has several Resource rows.
            SQL = String.Format("select signer_name from Resource where delivery_id = '{0}' group by delivery_id",
                  id);
            string reasonCode = Db.ExecuteScalar<string>(SQL);
            return reasonCode;
        }

        #region Public Functions
        /// <summary>
        /// Runs on a pool thread and returns the first plant with this code, or null when none
        /// matches.
        /// </summary>
        public async static Task<Plant> GetPlantData(string plant_code)
        {
            return await Task.Run(() =>
            {
                return Db.Query<Plant>("SELECT * FROM Plant WHERE plant_code = ?", plant_code).FirstOrDefault();
            });
        }

        public void UpsertLanguage(Language language)
        {
            Db.InsertOrReplace(language);
        }

        public void UpdateDDStatus(int id, string status)
        {
            string SQL = string.Empty;
            SQL = "UPDATE Delivery SET delivery_status=? where id=?";
            Db.Execute(SQL, status, id);
        }

        public void UpsertLoad(Load objLoad)
        {
            Db.InsertOrReplace(objLoad);
        }

        /// <summary>
        /// Formats both values into the SQL text, which is why an empty argument array is passed.
        /// </summary>
        public void UpdateDDPrintStatus(int id, int printStatus)
        {
            string SQL = string.Empty;
            SQL = String.Format("UPDATE Delivery SET is_printed='{0}' where id='{1}'",
                printStatus, id);
            Db.Execute(SQL, new object[] { });
        }

        public void UpsertDeliveryText(List<DeliveryText> lstDeliveryText)
        {
            // Passes each element to UpsertDeliveryText(DeliveryText) in list order, outside any
            // transaction here, so a failure partway through leaves the earlier items written.
            foreach (var deliveryText in lstDeliveryText)
            {
                UpsertDeliveryText(deliveryText);
            }
        }

        public List<DeliveryText> GetDeliveryText(int deliveryId)
        {
            // Loads the whole DeliveryText table and filters it in memory.
            return Db.Table<DeliveryText>().ToList().Where(deliveryText => deliveryText.delivery_id == deliveryId).ToList();
        }

        public void DeleteDeliveryText(int deliveryId, string iccTextId, string lineNumber)
        {
            string SQL = string.Empty;
            // All three values must match, so only one text line of one delivery is removed.
            SQL = "Delete From DeliveryText Where delivery_id = ? and icc_text_id = ? and line_number = ?";
            Db.Execute(SQL, deliveryId, iccTextId, lineNumber);
        }

        public void UpdateDifotForPlannedItem(int difotId, int plannedItemId)
        {
            Db.Execute(String.Format("UPDATE DeliveryItemPlanned set difot_reason_code_id = '{0}' WHERE id='{1}' ", difotId, plannedItemId), new object[] { });
        }
        public string GetMaterialNumber(int materialId)
        {
            var material = Db.Query<Material>("SELECT * FROM Material WHERE id = ?", materialId);
            // Returns an empty string when no material has this id; otherwise returns the first
            // row's material_number.
            return material.Count == 0 ? string.Empty : material.FirstOrDefault().material_number;
        }
        public void UpdateCanceledDeliveryStatus(int isCanceled, string deliveryStatus, string deliveryNum)
        {
            string SQL = string.Empty;
            // Matches on delivery_number rather than id, so every delivery sharing that number is
            // updated.
            SQL = "UPDATE Delivery set is_canceled=?, delivery_status=? where delivery_number=?";
            Db.Execute(SQL, isCanceled, deliveryStatus, deliveryNum);
            NGLog.Logger(nameof(UpdateCanceledDeliveryStatus)).Information("Delivery with Number " + deliveryNum + " status updated to " + deliveryStatus);
        }

        public void DeleteCustomer(string customerIds)
        {
            string SQL = string.Empty;
            // customerIds is inserted as written, so '3,5,9' becomes id in (3,5,9).
            SQL = String.Format("DELETE FROM Customer where id in ({0})", customerIds);
            Db.Execute(SQL, new object[] { });
        }

        public void DeleteCustomerHoldingItem(int deliveryId)
        {
            string SQL = string.Empty;
            // The scalar subquery gives the delivery's customer_id. For an unknown delivery id it
            // gives NULL, '=' then matches nothing, and no rows are deleted.
            SQL = String.Format("DELETE from CustomerHoldingItem where customer_id = (select customer_id from Delivery where id='{0}')", deliveryId);
            Db.Execute(SQL, new object[] { });
        }

        public void DeleteMemo(int deliveryId)
        {
            string SQL = string.Empty;
            // Uses the same customer lookup as DeleteCustomerHoldingItem, applied to Memo.
            SQL = String.Format("DELETE from Memo where customer_id = (select customer_id from Delivery where id='{0}')", deliveryId);
            Db.Execute(SQL, new object[] { });
        }

        public void DeleteMaterialBarcode()
        {
            var SQL = string.Empty;
            // AND binds tighter than OR. Rows with is_trip = 1 are always deleted, while rows with
            // is_manual = 1 are deleted only when Trip is empty.
            SQL = String.Format("Delete from MaterialBarcode WHERE is_trip = 1 or is_manual = 1 and (Select count(id) from Trip) = 0");
            Db.Execute(SQL, new object[] { });
        }

        public async static Task<int> GetLanguageId(string languageCode)
        {
            return await Task.Run(() =>
            {
                var lang = Db.Query<Language>("SELECT * FROM Language WHERE language_code = ?", languageCode).FirstOrDefault();
                // Falls back to id 1 when no language has this code.
                return lang == null ? 1 : lang.id;
            });
        }
        /// <summary>
        /// Values of Delivery.should_be_synchronized: 1 once the delivery's serial materials are
        /// resolved with the backend.
        /// </summary>
        public enum SerialMaterialSyncDefinitions
        {
            NOT_DONE = 0,
            DONE = 1
        }

        /// <summary>
        /// isSynchronized is expected to hold one of the SerialMaterialSyncDefinitions values, 0 or
        /// 1.
        /// </summary>
        public void UpdateSerialMaterialSync(int deliveryId, int isSynchronized)
        {
            string SQL = string.Empty;
            SQL = String.Format("UPDATE Delivery SET should_be_synchronized='{0}' where id='{1}'",
                isSynchronized, deliveryId);
            Db.Execute(SQL, new object[] { });
        }
        public int UpsertInventoryItem(InventoryItem objInventoryItem)
        {
            Db.InsertOrReplace(objInventoryItem);
            // Returns whatever id the object holds after InsertOrReplace.
            return objInventoryItem.id;
        }
       
        /// <summary>
        /// Removes everything tied to the given shipment numbers in one transaction. Child tables
        /// go first: loads, load items, actual and planned items, texts, and the holding items and
        /// memos of the trips' customers. Then come the deliveries, those customers, the shipping
        /// points and finally the trips.
        /// </summary>
        public string DeleteTripDetails(List<string> tripToBeDeletd)
        {
            try
            {
                var SQL = string.Empty;
                var trip = GetTripNumberWithFormat(tripToBeDeletd);
                // When GetTripNumberWithFormat returns an empty string, no statement runs and the
                // success text is still returned.
                if (trip != string.Empty)
                {
                    // Builds one placeholder per shipment number, so three numbers give '?,?,?'.
                    // tripArgs binds them in the same order.
                    var tripParams = string.Join(",", tripToBeDeletd.Select(t => "?"));
                    var tripArgs = tripToBeDeletd.Cast<object>().ToArray();
                    BeginDBTransaction();
                    SQL = string.Format(@"DELETE FROM Load where delivery_id in (SELECT  D.id FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs); 
                    SQL = string.Format(@"DELETE FROM LoadItem where trip_id in (SELECT  T.id FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs); 
                    SQL = string.Format(@"DELETE FROM DeliveryItemActual where delivery_id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs);
                    SQL = string.Format(@"DELETE FROM DeliveryItemPlanned where delivery_id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs);
                    SQL = string.Format(@"DELETE FROM DeliveryText where delivery_id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs);
                    SQL = string.Format(@"DELETE FROM CustomerHoldingItem where customer_id in (SELECT  D.customer_id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs);
                    SQL = string.Format(@"DELETE FROM Memo where customer_id in (SELECT  D.customer_id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs);
                    // Customer ids are read before the Delivery rows are deleted, because those
                    // rows are the only link between trips and customers here.
                    SQL = string.Format(@"SELECT  D.customer_id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0})", tripParams);
                    var delivery = Db.Query<Delivery>(SQL, tripArgs);
                    var custIds = GetCustomerIds(delivery);
                    SQL = string.Format(@"DELETE FROM Delivery where id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs);
                    // The ids from GetCustomerIds are formatted directly into the IN list instead
                    // of being bound.
                    SQL = string.Format(@"DELETE FROM Customer where id in ({0})", custIds);
                    Db.Execute(SQL);
                    SQL = string.Format(@"DELETE FROM ShippingPoint where trip_id in  (Select id from Trip where shipment_number in ({0}))", tripParams);
                    Db.Execute(SQL, tripArgs);
                    SQL = string.Format(@"DELETE FROM Trip where shipment_number in ({0})", tripParams);
                    Db.Execute(SQL, tripArgs);
                }
                // Reports the result as the ToString text of an Exception whose message is 'true'
                // on success or 'False' on failure, so callers have to compare against that text.
                return new Exception("true").ToString();
            }
            catch (Exception ex)
            {
                // Rolls back and logs; the CommitDB in finally still runs afterwards.
                RollBackDB();
                NGLog.Logger(nameof(DeleteTripDetails)).Error(ex, "Exception");
                return new Exception("False").ToString();
            }
            finally
            {
                CommitDB();
            }
        }
        public List<Trip> GetAllTrip()
        {
            return Db.Table<Trip>().ToList();
        }
        public void DeleteDeliveryItemActual(int deliveryId, int matId, string materialType, int isReturn)
        {
            string SQL = string.Empty;
            // is_return is part of the match, so a returned row and a non-returned row of the same
            // material are deleted separately.
            SQL = @"DELETE FROM DeliveryItemActual WHERE delivery_id = ? AND material_id=? AND material_type = ? AND is_return = ? ";
            Db.Execute(SQL, deliveryId, matId, materialType, isReturn);
        }

        public int ReadDBVersionNumber()
        {
            // Returns DatabaseManager.DatabaseVersion as it is, without querying the database.
            return DatabaseManager.DatabaseVersion;
        }

        /// <summary>
        /// Applies prefix changes in one transaction. Flag 'RS' inserts the prefix under a new id
        /// with barcode_type 'C', and flag 'Del' removes the rows with that valid_barcode.
        /// </summary>
        public void ProcessBarcodePrefixes(List<BarcodePrefixModel> barcodePrefixes)
        {
            try
            {
                var SQL = string.Empty;
                var args = new object[] { };
                // GetPrimaryKeyValue is read once before the loop and ids count up from it, so a
                // value of 12 with two RS entries gives ids 13 and 14.
                int PrimaryKey = GetPrimaryKeyValue("BarcodePrefix");
                BeginDBTransaction();
                foreach (var barcodePrefix in barcodePrefixes)
                {
                    if (barcodePrefix.OprFlag == "RS")
                    {
                        PrimaryKey++;
                        SQL = "INSERT OR REPLACE INTO BarcodePrefix (id, valid_barcode,barcode_type) Values (?, ?, ?)";
                        args = new object[] { PrimaryKey, barcodePrefix.valid_barcode, "C" };
                    }
                    else if (barcodePrefix.OprFlag == "Del")
                    {
                        SQL = "DELETE FROM BarcodePrefix where valid_barcode = ?";
                        args = new object[] { barcodePrefix.valid_barcode };
                    }
                    Db.Execute(SQL, args);
                }
            }
            catch (Exception ex)
            {
                RollBackDB();
                NGLog.Logger(nameof(ProcessBarcodePrefixes)).Error(ex, "Exception");
            }
            finally
            {
                CommitDB();
            }
        }

        /// <summary>
        /// Reads the whole BarcodePrefix table on a pool thread.
        /// </summary>
        public async static Task<List<BarcodePrefix>> GetBarcodePrefixes()
        {
            return await Task.Run<List<BarcodePrefix>>(() =>
            {
                return Db.Table<BarcodePrefix>().ToList();
            });
        }

        /// <summary>
        /// Empties the listed tables one at a time in a single transaction, with dependent tables
        /// such as LoadItem and DeliveryItemPlanned before Delivery, Trip and Customer. Tables not
        /// in the list, such as Configuration, Plant, Language and Material, keep their rows.
        /// </summary>
        public static void DeleteTransactions()
        {
            try
            {
                NGLog.Logger(nameof(DeleteTransactions)).Information("Delete transaction started for logged in user");
                BeginDBTransaction();
                var tables = new List<string>()
                {
                    "LoadItem", "Load", "DeliveryItemActual", "ShippingPoint", "Memo", "CustomerHoldingItem", "DeliveryText",
                    "DeliveryItemPlanned", "Resource", "ProductBarcode", "MultipleDelivery", "Delivery", "Trip", "InventoryItem",
                    "MaterialMovement", "ShipmentInventory", "CustomerInventory", "Batch", "ConfigurableFormResponse",
                    "ConfigurableForm", "PatientData", "PatientConcentrators", "ContactPerson", "Customer", "Recall"
                };
                foreach (var table in tables)
                {
                    Db.Execute(string.Format("Delete  from  {0} ", table));
                }
            }
            catch (Exception e)
            {
                // Logs and rolls back without rethrowing. The finally block then commits and logs
                // the completion message either way.
                NGLog.Logger(nameof(DeleteTransactions)).Error(e, "Exception");
                RollBackDB();
            }
            finally
            {
                CommitDB();
                NGLog.Logger(nameof(DeleteTransactions)).Information("Delete transaction completed successfully for new logged user");
            }
        }

        public static async Task<bool> TransactionExist()
        {
            // True when any entry of TableStores reports a Count above zero; the check runs on a
            // pool thread.
            return await Task.Run(() => TableStores.Where(tblstore => tblstore.Count() > 0).Any());
        }

        public static async Task ProcessConfigurations(List<Configuration> toAdd, List<Configuration> toDel)
        {
            await Task.Run(() =>
            {
                // The whole sync runs in one transaction that is committed at the end. On an
                // exception it is rolled back and the exception reaches the awaiting caller.
                try
                {
                BeginDBTransaction();
                if (toDel.Count > 0)
                    Db.Execute("DELETE FROM Configuration where LOWER(key_code) in (" + string.Join(",", toDel.Select(config => "?")) + ")", toDel.Select(config => (object)config.key_code?.ToLower()).ToArray());

                if (toAdd.Count > 0)
                {
                    // Loads every configuration row so that matching and the final write both work
                    // on one in-memory list.
                    var fromDB = Db.Query<Configuration>("SELECT * FROM Configuration");

                    foreach (var itemToAdd in toAdd)
                    {
                        // A match on group and key (key case-insensitive) only copies the value
                        // onto the stored row, keeping its id.
                        var existItem = fromDB.Find(config => config.group_code == itemToAdd.group_code && config.key_code.ToLower() == itemToAdd.key_code.ToLower());
                        if (existItem == null)
                        {
                            itemToAdd.id = null;
                            fromDB.Add(itemToAdd);
                        }
                        else
                        {
                            existItem.key_value = itemToAdd.key_value;
                        }
                    }

                    // Writes back every row that was read, changed or not, together with the new
                    // rows.
                    Db.InsertOrReplaceAll(fromDB);
                }
                CommitDB();
                }
                catch
                {
                    RollBackDB();
                    throw;
                }
            });
        }

        /// <summary>
        /// Handles Cylinder rows the way ProcessBarcodePrefixes handles prefixes. Flag 'RS' inserts
        /// the five columns under the next id, and flag 'Del' removes rows by gas_code_type.
        /// </summary>
        public void ProcessGasCodes(List<Cylinder> cylinders)
        {
            try
            {
                var SQL = string.Empty;
                var args = new object[] { };
                // Ids count up from this single read, so a value of 4 with three RS entries gives
                // ids 5, 6 and 7.
                int PrimaryKey = GetPrimaryKeyValue("Cylinder");
                BeginDBTransaction();
                foreach (var cylinder in cylinders)
                {
                    if (cylinder.OprFlag == "RS")
                    {
                        PrimaryKey++;
                        SQL = "INSERT OR REPLACE INTO Cylinder (id, gas_code_type, package_type, maint_date_flag, cylinder_return_flag, service_flag) Values (?, ?, ?, ?, ?, ?)";
                        args = new object[] { PrimaryKey, cylinder.gas_code_type, cylinder.package_type, cylinder.maint_date_flag, cylinder.cylinder_return_flag, cylinder.service_flag };
                    }
                    else if (cylinder.OprFlag == "Del")
                    {
                        SQL = "DELETE FROM Cylinder where gas_code_type = ?";
                        args = new object[] { cylinder.gas_code_type };
                    }
                    Db.Execute(SQL, args);
                }
            }
            catch (Exception ex)
            {
                // Errors are rolled back and logged, not rethrown, and CommitDB still runs in
                // finally.
                RollBackDB();
                NGLog.Logger(nameof(ProcessGasCodes)).Error(ex, "Exception");
            }
            finally
            {
                CommitDB();
            }
        }

        public void ProcessLangauges(List<Language> languages)
        {
            try
            {
                var SQL = string.Empty;
                BeginDBTransaction();
                foreach (var lang in languages)
                {
                    // Writes each language under the id it carries, so an existing row with that
                    // id is overwritten instead of getting a new id.
                    SQL = "INSERT OR REPLACE INTO Language (id, language_code, language_name) Values (?, ?, ?)";
                    Db.Execute(SQL, lang.id, lang.language_code, lang.language_name);
                }
            }
            catch (Exception ex)
            {
                RollBackDB();
                NGLog.Logger(nameof(ProcessLangauges)).Error(ex, "Exception");
            }
            finally
            {
                CommitDB();
            }
        }

        public List<PatientConcentrators> getConcentratorBarcodes()
        {
            return Db.Query<PatientConcentrators>("select * from PatientConcentrators");

        }

        public int GetConcentratorsID(string barcode, int custID)
        {
            // Both the serial number and the customer must match; -1 signals that no concentrator
            // was found.
            var result = Db.Table<PatientConcentrators>().Where(x => x.serial_number.Equals(barcode) && x.customer_id.Equals(custID)).FirstOrDefault();
            if (result != null)
                return result.id;
            return (-1);
        }

        public async Task ProcessNGUsers(NGUser user)
        {
            await Task.Run(() =>
            {
                // Writes the user on a pool thread; the value returned by InsertOrReplace is not
                // passed to the caller.
                return Db.InsertOrReplace(user);
            });

        }

        /// <summary>
        /// Works like ProcessConfigurations but without a transaction, and matches plant_code
        /// exactly, including case. For a plant that already exists, only config_id, cluster_id and
        /// language_code are copied onto the stored row.
        /// </summary>
        public async static Task ProcessPlants(List<Plant> toAdd, List<Plant> toDel)
        {
            await Task.Run(() =>
            {
                try
                {
                    if (toDel.Count > 0)
                        Db.Execute("DELETE FROM Plant where plant_code in (" + string.Join(",", toDel.Select(plant => "?")) + ")", toDel.Select(plant => (object)plant.plant_code).ToArray());

                    if (toAdd.Count > 0)
                    {
                        var fromDB = Db.Table<Plant>().ToList();

                        foreach (var itemToAdd in toAdd)
                        {
                            var existItem = fromDB.Find(a => a.plant_code == itemToAdd.plant_code);
                            if (existItem == null)
                            {
                                // New plants are written with a null id instead of the id they
                                // arrived with.
                                itemToAdd.id = null;
                                fromDB.Add(itemToAdd);
                            }
                            else
                            {
                                existItem.config_id = itemToAdd.config_id;
                                existItem.cluster_id = itemToAdd.cluster_id;
                                existItem.language_code = itemToAdd.language_code;
                            }
                        }

                        Db.InsertOrReplaceAll(fromDB); 
                    }
                }
                catch (Exception e)
                {
                    NGLog.Logger(nameof(ProcessPlants)).Error(e, "Exception while inserting plants");
                    // Rethrows after logging, so the awaiting caller sees the failure.
                    throw e;
                }
            });
        }
    }
    #endregion
}
