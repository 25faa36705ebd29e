/*
 * Deletes trips, deliveries and the rows that hang off them, and maintains load-item and
 * planned-item quantities for the active trip and delivery. Trip deletion first turns shipment
 * numbers into a quoted, zero-padded IN list and holds back every trip with actual items on a
 * delivery whose status is not 'S'. It then deletes child tables before Delivery and Trip inside
 * one transaction, and removes customers only when no kept trip still references them. Several
 * load and planned-item methods read the trip or delivery id from TripDeliveryInfo.Instance, so
 * that must be set before they are called.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using System.Globalization;
using System.Text;
using Serilog;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        /// <summary>
        /// Delete trips including detail transactions.
        /// </summary>
        /// <param name="tripToBeDeletd">shipment numbers of the trips to delete</param>
        /// <returns>text of an exception carrying the result</returns>
        public string deleteTrip(List<string> tripToBeDeletd)
        {
            // Receives the trips that have actual items; they are kept, and their shipment numbers
            // become the return value.
            List<Trip> tripNotToBeDeleted = new List<Trip>();
            try
            {
                List<string> tripNotBeDeletdlist = new List<string>();
                List<string> tripToBeDeletdlist = new List<string>();

                string contactperson = string.Empty;
                // Builds the quoted IN list from the raw input, e.g. ["4711"] becomes
                // "'0000004711'", so the lookup matches the padded stored form.
                contactperson = GetTripNumberWithFormat(tripToBeDeletd);
                //Query trip with actual detail in tripToBeDeletd collection 
                tripNotToBeDeleted = GetTripWithActualItem(contactperson);
                //Trip to be deleted
                tripToBeDeletdlist = tripToBeDeletd.Where(x => !tripNotToBeDeleted.Any(y => y.shipment_number.PadLeft(10, '0') == x.PadLeft(10, '0'))).ToList();

                tripNotBeDeletdlist.Clear();

                // Rebuilds the IN list from deletable trips only. With input ["1","2"] where trip
                // 2 has actual items, this gives "'0000000001'". It is empty when every requested
                // trip is kept.
                contactperson = GetTripNumberWithFormat(tripToBeDeletdlist);

                string deletelist = string.Empty;


                // With an empty list no transaction is begun and no statement below runs.
                if (contactperson != string.Empty)
                {
                    // Every delete from here on runs in one transaction, which the catch block
                    // rolls back on any failure.
                    BeginDBTransaction();

                    // Dependent rows go before Delivery and Trip. Load rows are matched through
                    // the delivery ids of the selected trips.
                    string query = string.Format(@"DELETE FROM Load where delivery_id in (SELECT  D.id FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);
                    Db.Execute(query);

                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted Load Table for  Trip " + contactperson);

                    // Matched by trip id, but the inner join means only trips that have at least
                    // one delivery are found.
                    query = string.Format(@"DELETE FROM LoadItem where trip_id in (SELECT  T.id FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);
                    Db.Execute(query);

                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted LoadItem Table for  Trip " + contactperson);

                    query = string.Format(@"DELETE FROM DeliveryItemActual where delivery_id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);

                    Db.Execute(query);

                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted DeliveryItemActual Table for Trip " + contactperson);

                    query = string.Format(@"DELETE FROM DeliveryItemPlanned where delivery_id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);

                    Db.Execute(query);

                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted DeliveryItemPlanned Table for Trip " + contactperson);

                    // Handling unit items are matched by delivery_number, not by delivery id.
                    query = string.Format(@"DELETE FROM HandlingUnitItem where delivery_number in (SELECT  D.delivery_number FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);

                    Db.Execute(query);

                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted HandlingUnitItem Table for Trip " + contactperson);

                    // Handling units are matched by trip id through the same Trip and Delivery
                    // join.
                    query = string.Format(@"DELETE FROM HandlingUnit where trip_id in (SELECT  T.id FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);

                    Db.Execute(query);

                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted HandlingUnit Table for Trip " + contactperson);

                    // The mapping table holds the shipment number itself, so the padded IN list is
                    // used directly without a join.
                    query = string.Format(@"DELETE FROM HandlingUnitMapping where shipment_number in ({0})", contactperson);

                    Db.Execute(query);

                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted HandlingUnitMapping Table for Trip " + contactperson);

                    query = string.Format(@"DELETE FROM Resource where delivery_id in (SELECT  D.id FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);

                    Db.Execute(query);

                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted Resource Table for Trip " + contactperson);

                    // Placed before the Delivery delete, so the deliveries of these trips can
                    // still be looked up by shipment number.
                    DeleteNonArchivedQuestionariesByTripNumberList(contactperson);

                    query = string.Format(@"DELETE FROM DeliveryText where delivery_id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);

                    Db.Execute(query);
                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted DeliveryText Table for Trip " + contactperson);

                    query = string.Format(@"DELETE FROM RECALL WHERE Delivery_id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);

                    Db.Execute(query);
                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted RECALL Table for Trip " + contactperson);

                    // Memos of customers who also have deliveries on trips that are kept stay.
                    query = string.Format(@"DELETE FROM Memo where customer_id in (SELECT  D.customer_id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0})) and customer_id not in (SELECT  D.customer_id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number NOT in ({0}))", contactperson);

                    Db.Execute(query);
                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted Memo Table for Trip " + contactperson);

                    // Customer ids are collected before Delivery rows are removed at the next
                    // step, because afterwards this join would return nothing. There is one row
                    // per delivery, so a customer can appear more than once.
                    query = string.Format(@"SELECT  D.customer_id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0})", contactperson);

                    List<Delivery> customerData = Db.Query<Delivery>(query);
                    string customerIds = GetCustomerIds(customerData);

                    query = string.Format(@"DELETE FROM Delivery where id in (SELECT  D.id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number in ({0}))", contactperson);

                    Db.Execute(query);
                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted Delivery Table for Trip " + contactperson);

                    // Finds which of those customers still have deliveries on trips outside the
                    // delete list.
                    query = string.Format(@"SELECT  D.customer_id  FROM Trip T INNER JOIN Delivery D ON T.id = D.trip_id
                            WHERE T.shipment_number NOT in ({0}) and D.customer_id in ({1})", contactperson, customerIds);

                    List<Delivery> customerInAnotherTrip = Db.Query<Delivery>(query);

                    // Drops customers still in use elsewhere. Example: customers 5 and 7 are
                    // collected and 7 also has a delivery on a kept trip, so only 5 remains for
                    // deletion.
                    customerData.RemoveAll(x => customerInAnotherTrip.Exists(y => y.customer_id == x.customer_id));

                    // Customer-level tables are touched only when at least one customer has no
                    // remaining delivery.
                    if (customerData.Count > 0)
                    {
                        string CuctomerToBeDelete = GetCustomerIds(customerData);

                        query = string.Format(@"DELETE FROM CustomerHoldingItem where customer_id in ({0})", CuctomerToBeDelete);

                        Db.Execute(query);
                        //statement for deleting trip
                        NGLog.Logger("deleteTrip").Information("Deleted CustomerHoldingItem Table for Trip " + contactperson);

                        query = string.Format(@"DELETE FROM PatientData where customer_id in ({0})", CuctomerToBeDelete);

                        Db.Execute(query);
                        //statement for deleting trip
                        NGLog.Logger("deleteTrip").Information("Deleted PatientData Table for Trip " + contactperson);

                        query = string.Format(@"DELETE FROM PatientConcentrators where customer_id in ({0})", CuctomerToBeDelete);

                        Db.Execute(query);
                        //statement for deleting trip
                        NGLog.Logger("deleteTrip").Information("Deleted PatientConcentrators Table for Trip " + contactperson);

                        query = string.Format(@"DELETE FROM ContactPerson where customer_id in ({0})", CuctomerToBeDelete);

                        Db.Execute(query);
                        //statement for deleting trip
                        NGLog.Logger("deleteTrip").Information("Deleted ContactPerson Table for Trip " + contactperson);

                        // The Customer row itself goes last, after its holding items, patient
                        // data, concentrators and contact persons.
                        query = string.Format(@"DELETE FROM Customer where id in ({0})", CuctomerToBeDelete);

                        Db.Execute(query);
                        //statement for deleting trip
                        NGLog.Logger("deleteTrip").Information("Deleted Customer Table for Trip " + contactperson);
                    }


                    // Shipping points are matched by trip id straight from Trip, with no join on
                    // Delivery.
                    query = string.Format(@"DELETE FROM ShippingPoint where trip_id in  (Select id from Trip where shipment_number in ({0}))", contactperson);

                    Db.Execute(query);
                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted ShippingPoint Table for Trip " + contactperson);

                    // Removes every MaterialBarcode row flagged is_trip = 1, not just rows tied to
                    // the deleted trips.
                    query = string.Format(@"DELETE FROM MaterialBarcode where is_trip = {0}", 1);

                    Db.Execute(query);
                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted MaterialBarcode Table for Trip " + contactperson);

                    // Trip rows are removed only after all their dependent tables.
                    query = string.Format(@"DELETE FROM Trip where shipment_number in ({0})", contactperson);

                    Db.Execute(query);
                    //statement for deleting trip
                    NGLog.Logger("deleteTrip").Information("Deleted Trip Table for Trip " + contactperson);

                    // Removes every Resource of type DriverSignImage, whichever trip it belongs
                    // to.
                    query = string.Format(@"DELETE FROM Resource where type = 'DriverSignImage'");
                    Db.Execute(query);
                }

                // Reused to concatenate the shipment numbers of kept trips, as stored and without
                // separators, e.g. "12" and "15" give "1215".
                deletelist = string.Empty;

                //Formulate trip that can not be deleted
                if (tripNotToBeDeleted.Count > 0)
                {
                    foreach (Trip tripObj in tripNotToBeDeleted)
                    {
                        deletelist = deletelist + tripObj.shipment_number;

                    }

                    // The result is Exception.ToString text, such as "System.Exception: true". It
                    // carries "true" when some trips were deleted and the kept list differs from
                    // the deleted list, and otherwise carries the kept shipment numbers.
                    if (deletelist != contactperson && contactperson != string.Empty)
                    {
                        return new Exception("true").ToString();
                    }
                    else
                        return new Exception(deletelist).ToString();
                }
                else
                    return new Exception("true").ToString();
            }
            catch (Exception)
            {
                // Any failure rolls back the transaction and reports "False" in the same
                // exception-text form.
                RollBackDB();
                return new Exception("False").ToString();
            }
            finally
            {
                // Runs on every path, including after a rollback and when no transaction was
                // begun.
                CommitDB();
            }
        }


        /// <summary>
        /// Expects the same quoted IN-list string that GetTripNumberWithFormat builds, and removes
        /// non-archived questionnaires one delivery id at a time.
        /// </summary>
        public void DeleteNonArchivedQuestionariesByTripNumberList(string shipmentNumbers)
        {

            var getListOfDelivery = GetAllDelivery(shipmentNumbers);
            foreach (Delivery deliveryObj in getListOfDelivery)
            {
                DeleteNonArchivedQuestionnaires(deliveryObj.id);
            }

        }



        /// <summary>
        /// Delete single delivery with its related data.
        /// </summary>
        /// <param name="singleDelivery">deliveries to delete</param>
        public void DeleteSingleDeliveryTransaction(IEnumerable<Delivery> singleDelivery)
        {
            // Null entries are skipped. Each delivery has its items, related data and row removed
            // in turn.
            foreach (var delivery in singleDelivery)
            {
                if (delivery != null)
                {
                    if (delivery.DeliveryItemActual != null)
                    {
                        foreach (var actualItem in delivery.DeliveryItemActual)
                        {
                            Db.Delete(actualItem);
                        }
                        // Runs only when the actual-item list is non-null. After the per-object
                        // deletes, it also clears remaining actual rows of this delivery that
                        // carry a batch number.
                        DeteteBatchTransaction(delivery.id);
                    }
                    if (delivery.DeliveryItemPlanned != null)
                    {
                        foreach (var plannedItem in delivery.DeliveryItemPlanned)
                        {
                            Db.Delete(plannedItem);
                        }
                    }

                    // Must run before the Delivery row is deleted, because it reads the customer
                    // id from that row and counts the customer's deliveries.
                    DeleteSingleDeliveryRelatedData(delivery.id, delivery.delivery_number);
                    Db.Delete(delivery);

                    // Checked after each delivery. Once the Delivery table is empty, every
                    // MultipleDelivery row is cleared too.
                    if (Db.ExecuteScalar<int>("Select Count(*) as Count from Delivery") == 0)
                    {
                        Db.Execute("DELETE FROM MultipleDelivery");
                    }

                    NGLog.Logger("DeleteSingleDeliveryTransaction").Information("Deleted delivery ::" + delivery.delivery_number);
                }
            }
        }

        public void DeleteSingleDeliveryRelatedData(int id, string deliveryNumber)
        {
            // Reads the customer of this delivery from the row that still exists.
            int customerId = Db.ExecuteScalar<int>(string.Format("Select customer_id from Delivery Where id ={0}", id));
            // The customer is removed only when this delivery is its sole one. Example: customer 5
            // with deliveries 10 and 11 counts 2 while deleting 10, so the customer is kept.
            if (customerId > 0 && Db.ExecuteScalar<int>(string.Format("Select Count(*) as Count from Delivery Where customer_id ={0}", customerId)) == 1)
            {
                Db.Execute(string.Format("DELETE FROM Customer where id = {0}", customerId));
            }
            Db.Execute(string.Format("DELETE FROM Resource where delivery_id = {0}", id));
            Db.Execute(string.Format("DELETE FROM DeliveryText where delivery_id = {0}", id));
            Db.Execute(string.Format("DELETE FROM ProductBarcode where delivery_id = {0}", id));
            Db.Execute(string.Format("DELETE FROM ShippingPoint where delivery_id = {0}", id));
            // These three deletes bind the delivery number as a parameter. HandlingUnit matches it
            // against key_handling_unit.
            Db.Execute("DELETE FROM HandlingUnitMapping WHERE delivery_number = ?", deliveryNumber);
            Db.Execute("DELETE FROM HandlingUnitItem WHERE delivery_number = ?", deliveryNumber);
            Db.Execute("DELETE FROM HandlingUnit WHERE key_handling_unit = ?", deliveryNumber);            
        }

        public void DeleteDeliveriesOfTrip(int tripId)
        {
            // Reads the whole Delivery table and filters by trip in memory.
            var tripDeliveries = Db.Table<Delivery>().ToList().Where(d => d.trip_id == tripId).ToList();
            foreach (var delivery in tripDeliveries)
            {
                // Each delivery is wrapped in a one-element list and passed through the actual and
                // planned item helpers before deleteDeliveryTransaction. That method deletes only
                // the items found on DeliveryItemActual and DeliveryItemPlanned.
                List<Delivery> deliveriesList = new List<Delivery>();
                deliveriesList.Add(delivery);
                GetActualItemListDelivery(deliveriesList);
                GetPlannedItemListDelivery(deliveriesList);
                deleteDeliveryTransaction(deliveriesList);
            }
        }

        /// <summary>
        /// Delete deliveries of trip.
        /// </summary>
        /// <param name="Delivery">List of deliveries of trip</param>
        public void deleteDeliveryTransaction(IEnumerable<Delivery> Delivery)
        {
            // Same item and row removal as DeleteSingleDeliveryTransaction, but related data,
            // customers and MultipleDelivery are left untouched.
            foreach (var delivery in Delivery)
            {
                if (delivery != null)
                {
                    if (delivery.DeliveryItemActual != null)
                    {
                        foreach (var actualItem in delivery.DeliveryItemActual)
                        {
                            Db.Delete(actualItem);
                        }
                        DeteteBatchTransaction(delivery.id);
                    }
                    if (delivery.DeliveryItemPlanned != null)
                    {
                        foreach (var plannedItem in delivery.DeliveryItemPlanned)
                        {
                            Db.Delete(plannedItem);
                        }
                    }
                    Db.Delete(delivery);
                }
            }
        }

        public void DeteteBatchTransaction(int deliveryId)
        {
            // coalesce maps NULL to '', so only rows with a non-empty batch number are deleted.
            // Rows with NULL or '' remain.
            string query = string.Format("DELETE FROM DeliveryItemActual WHERE delivery_id = {0} AND coalesce(batch_number, '') != '' ", deliveryId);
            Db.Execute(query);
        }

        public List<LoadItem> GetLoadItemdata()
        {
            // Uses the current trip id from TripDeliveryInfo, compared as quoted text.
            string query = string.Format("select * from LoadItem where trip_id='{0}'", TripDeliveryInfo.Instance.TripId);
            var retVal = Db.Query<LoadItem>(query);
            return retVal;
        }

        public string GetEmptyCylinderNumberForReturn(string materialNumber)
        {
            // Returns the material number itself when f_e_id is 0 and rece_no when it is 1. Any
            // other value, or no match, yields NULL. The argument is compared against
            // Upper(material_number) without being uppercased here, so callers must pass it in
            // upper case.
            string query = @"SELECT CASE  WHEN 
                                                (SELECT f_e_id  from material where Upper(material_number) = ?) = 0 
                                                    then (SELECT material_number  from material where Upper(material_number) = ?)
                                                    WHEN
                                                    (SELECT f_e_id  from material where Upper(material_number) = ?) = 1 
                                                    then(SELECT rece_no  from material where Upper(material_number) = ?)
                                                    end as result";

            var retVal = Db.ExecuteScalar<String>(query, materialNumber, materialNumber, materialNumber, materialNumber);
            return retVal;
        }

        public void InsertLoadItemOnReturn(string materialNumber, float quantity, int materialId = 0)
        {
            string query = string.Empty;
            object[] queryArgs = new object[0];
            // Without a material number, the given materialId is inserted directly, defaulting to
            // 0. Otherwise the id is looked up with INSERT ... SELECT, and nothing is inserted
            // when no material matches.
            if (string.IsNullOrEmpty(materialNumber))
            {

                // InvariantCulture keeps the decimal point, so 2.5 is written as "2.5" whatever
                // the device culture.
                query = string.Format(CultureInfo.InvariantCulture, "Insert into LoadItem (trip_id,material_id,quantity)  values ('{0}' , '{1}'  , '{2}' ) ",
                TripDeliveryInfo.Instance.TripId, materialId, quantity
                );
            }
            else
            {

                query = string.Format(CultureInfo.InvariantCulture, "Insert into LoadItem (trip_id,material_id,quantity)  Select '{0}' as trip_id,ID,'{1}' as quantity from Material WHERE Upper(material_number) = ? LIMIT 1",
         TripDeliveryInfo.Instance.TripId, quantity
         );
                // The number is uppercased to match Upper(material_number). LIMIT 1 keeps
                // duplicates from inserting more than one row.
                queryArgs = new object[] { materialNumber.ToUpper() };
            }


            Db.Execute(query, queryArgs);
        }

        public List<ReasonCode> getCmplntCodeData(string codeType)
        {
            List<Model.ReasonCode> resultResonCode = new List<Model.ReasonCode>();

            // Reads all reason codes and keeps those whose type equals codeType exactly.
            var reasonList = Db.Table<Model.ReasonCode>().ToList();
            foreach (var reason in reasonList.Where(reason => reason.reason_code_type == codeType))
            {
                resultResonCode.Add(reason);
            }

            return resultResonCode;
        }

        /// <summary>
        /// Sets the LoadItem quantity to zero for the given materials.
        /// </summary>
        ///  <param name="selectedLoadItems">List of materialnumber</param>
        public void UpdateLoadQuantity(List<string> selectedLoadItems)
        {
            // Builds one ? placeholder per material, e.g. two materials give "in (?,?)". The
            // values are bound unchanged, so they must already be upper case to match.
            List<string> materialData = new List<string>();

            foreach (var material in selectedLoadItems)
            {
                materialData.Add("?");
            }
            var matidquery = string.Format(@"Select id from Material where Upper(material_number) in ({0}) ", string.Join(",", materialData.ToArray()));
            // The update is not limited to a trip: every LoadItem row for these materials is
            // zeroed.
            var updateLoadItemQuery = string.Format(@"Update LoadItem set quantity = 0 where material_id in ({0})", matidquery);


            Db.Execute(updateLoadItemQuery, selectedLoadItems.Cast<object>().ToArray());
        }

        public string ReasonCodeById(int reasonCodeID)
        {
            // Returns the code text of the first matching id, or null when none matches.
            return Db.Table<Model.ReasonCode>().ToList().Where(reason => reason.id == reasonCodeID).Select(reason => reason.reason_code).FirstOrDefault();
        }

        public void UpdateLoadItem(List<AmendLoadData> ammendLoadDataLst)
        {
            string query = string.Empty;
            foreach (var ammendData in ammendLoadDataLst)
            {
                // Returns are updated here
                query = string.Format(CultureInfo.InvariantCulture, @"Update LoadItem set quantity = '{0}' where material_id ='{1}' and trip_id ='{2}'",
                ammendData.LoadQuantity, ammendData.MaterialId, TripDeliveryInfo.Instance.TripId
                );
                // One update per amended item, each limited to the current trip. A material with
                // no LoadItem row changes nothing.
                Db.Execute(query);
            }
        }

        public void UpdateLoadItemQuantityForImpress(int material_id, float quantity)
        {
            string query = string.Empty;

            // Adds to the stored quantity instead of replacing it. Example: 4 plus 1.5 gives 5.5.
            // With no matching row nothing happens.
            query = string.Format(CultureInfo.InvariantCulture, @"Update LoadItem set quantity = quantity + '{0}' where material_id ='{1}' and trip_id ='{2}'",
            quantity, material_id, TripDeliveryInfo.Instance.TripId
            );

            Db.Execute(query);
        }

        public string UpdateStatus(int delNum, string status)
        {
            // The status is bound as a parameter and the id is formatted in. The method always
            // returns an empty string.
            string materialQuery = string.Format(@"UPDATE Delivery set delivery_status = ? WHERE id = '{0}'", delNum);
            Db.Execute(materialQuery, status);
            return string.Empty;
        }

        /// <summary>
        /// To get the list of values from reasonCode table with code type 002 to be used in the popup
        /// </summary>
        /// <returns>list of reasoncode</returns>
        public List<Model.ReasonCode> getDifotCodeData()
        {
            List<Model.ReasonCode> resultResonCode = new List<Model.ReasonCode>();

            var reasonList = Db.Table<Model.ReasonCode>().ToList();
            // Same in-memory filter as getCmplntCodeData, fixed to type "002".
            foreach (var reason in reasonList.Where(reason => reason.reason_code_type == "002"))
            {
                resultResonCode.Add(reason);
            }
            return resultResonCode;
        }

        /// <summary>
        /// GetCustomerIds
        /// </summary>
        /// <param name="customerData">data</param>
        /// <returns> string</returns>
        private string GetCustomerIds(List<Delivery> customerData)
        {
            List<string> customerIds = new List<string>();

            foreach (Delivery customerId in customerData)
            {
                // Each id is quoted, e.g. 5 and 7 give "'5','7'". Duplicates are kept, which does
                // not change an IN match.
                customerIds.Add(string.Format("'{0}'", customerId.customer_id));
            }
            return string.Join(",", customerIds.ToArray());
        }

        /// <summary>
        /// To validate material number
        /// </summary>
        /// <param name="materialNumber">material number</param>
        public void ValidateMaterialNumber(string materialNumber)
        {
            // A lookup result of 0 counts as unknown and raises the localized invalid-material
            // message.
            var validMaterialId = this.GetMaterialIDByNumber(materialNumber);
            if (validMaterialId == 0)
                throw new Exception(LNGResourceManager.Instance.GetString("invalidMatNo"));
        }

        /// <summary>
        /// To get the shipment number with the proper format
        /// </summary>
        /// <param name="tripToBeDeletd">tripNumbers</param>
        /// <returns>shipment number in proper format</returns>
        private string GetTripNumberWithFormat(List<string> tripToBeDeletd)
        {
            List<string> tripData = new List<string>();

            foreach (var trip in tripToBeDeletd)
            {
                // Pads to 10 digits with zeros and doubles any single quote, e.g. "4711" gives
                // "'0000004711'". Longer numbers are not shortened.
                tripData.Add(string.Format("'{0}'", trip.PadLeft(10, '0').Replace("'", "''")));
            }
            return string.Join(",", tripData.ToArray());
        }

        public void UpdatePlannedItemReturnData(string supplyQuantity, string materialNumber, int delivery_id)
        {
            var matquery = @"Select id from Material where material_number =?";

            // Adds the supplied quantity to the return line (is_return '1') of the given delivery.
            // The current value goes through printf('%.3f') first, so 2 and "1.5" give 3.5.
            // Parameters bind in order: subquery material, added amount, outer material. The
            // material number must match exactly here.
            var updateQuery = string.Format(@"Update DeliveryItemPlanned set quantity = (Select  printf('%.3f',quantity) from DeliveryItemPlanned where material_id = ({0}) and is_return ='1' and delivery_id ='{1}')+?  where material_id = ({0}) and is_return ='1' and delivery_id ='{1}'", matquery, delivery_id);

            Db.Execute(updateQuery, materialNumber, supplyQuantity, materialNumber);
        }

        /// <summary>
        /// Query trip with actual item 
        /// </summary>
        /// <param name="shipmentnumbers">tripid attime of listview selction</param>
        /// <returns>trips that have actual items</returns>
        private List<Trip> GetTripWithActualItem(string shipmentnumbers)
        {
            // Selects trips with at least one actual item on a delivery whose status is not 'S'.
            // These trips are excluded from deletion.
            string query = string.Format(@"SELECT * from Trip where id in (SELECT trip_id from Delivery where id in (
                SELECT delivery_id FROM DeliveryItemActual WHERE delivery_id IN
                (SELECT  D.id AS DELIVERY_ID FROM TRIP T INNER JOIN DELIVERY D ON T.id = D.trip_id AND D.delivery_status != 'S'
                WHERE T.shipment_number in ({0}))
                ))", shipmentnumbers);
            return Db.Query<Trip>(query);
        }

        public float CheckForLoadQuantity(int materialID)
        {
            // Returns the load quantity when a row exists with quantity >= 0. No row makes the
            // comparison NULL, which falls to -1, as does a negative quantity.
            string query = string.Format(@"SELECT CASE  WHEN 
                        (SELECT quantity  from LoadItem   where material_id = '{0}' and trip_id = '{1}') >= 0
                        then 
                        (SELECT quantity  from LoadItem   where material_id = '{0}' and trip_id = '{1}')
                        else -1 
                        end as result", materialID, TripDeliveryInfo.Instance.TripId);

            var retVal = Convert.ToSingle(Db.ExecuteScalar<float>(query), System.Globalization.CultureInfo.InvariantCulture);
            return retVal;

        }

        public void UpdatePlannedItemSupplyData(string supplyQuantity, string materialNumber)
        {

            var matquery = @"Select id from Material where Upper(material_number) =?";

            // Same addition as the return variant, but for the supply line (is_return '0') of the
            // current delivery, matching the material case-insensitively.
            var updateQuery = string.Format(@"Update DeliveryItemPlanned set quantity = (Select  printf('%.3f',quantity) from DeliveryItemPlanned where material_id = ({0}) and is_return ='0' and delivery_id ='{1}')+?  where material_id = ({0}) and is_return ='0' and delivery_id ='{1}'", matquery, TripDeliveryInfo.Instance.DeliveryId);

            // The number is uppercased for both material lookups, and the supply amount binds
            // between them.
            Db.Execute(updateQuery, materialNumber.ToUpper(), supplyQuantity, materialNumber.ToUpper());
        }

        public string GetMaterialID(string materialNumber)
        {
            var countQuery = @"Select id from material where material_number = ?";

            // Returns the exact-match material id as a string.
            return Convert.ToString(Db.ExecuteScalar<int>(countQuery, materialNumber));
        }

        public int GetResourceKey(string table, string delivrId, string resourceType = "Image")
        {
            // The table name is inserted into the SQL as a quoted name. The result is the highest
            // id of the given resource type for the delivery.
            return Db.ExecuteScalar<int>(string.Format("SELECT id FROM '{0}' where delivery_id = ? and type = ? ORDER BY id DESC LIMIT 1", table), delivrId, resourceType);
        }
    }
}
