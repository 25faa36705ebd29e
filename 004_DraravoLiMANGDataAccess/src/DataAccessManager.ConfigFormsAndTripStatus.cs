/*
 * Reads and writes the local SQLite store for memos, trips, configurable forms with their question
 * responses, customers, deliveries and a dangerous-goods report. Every method goes through the
 * same static Db connection, so the Task-returning static helpers and the instance methods work on
 * the same data. Several methods form cycles: memos picked by GetMemoForUploadAsync are later
 * deleted or have their reply cleared, and deliveries marked with status 'D' by
 * UpdateDeliveryStatus are the ones GetDeliveryToUpload returns. Form responses are written after
 * their parent ConfigurableForm row and are deleted before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using SQLite.Net;
using Draravo.LiMA_NG.Common;
namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        /// <summary>
        /// Runs on a pool thread and picks a trip's memos that have action_flag 2 or a non-empty
        /// reply, then copies each one's subject code from the MemoSubject row whose id matches
        /// memo_subject_id.
        /// </summary>
        public static Task<List<Memo>> GetMemoForUploadAsync(int tripid)
        {
            return Task.Run(() =>
            {
                
                // Both tables are read fully into memory, so the subject lookup below is a list
                // search rather than a query per memo.
                var memoSubjectlist = Db.Table<MemoSubject>().ToList();

                // Where is lazy over a list that is already loaded, so the foreach and the final
                // ToList walk the same Memo objects and the subject codes set in the loop remain
                // in the result.
                var testMemoList = Db.Table<Memo>().ToList().Where(item => (item.action_flag == 2 || !string.IsNullOrEmpty(item.reply_description)) && item.trip_id == tripid);

                foreach (var memo in testMemoList)
                {
                    var memosubject = memoSubjectlist.Find(a=>a.id==memo.memo_subject_id);

                    // A memo with no matching subject keeps whatever memo_subject_code it already
                    // had.
                    if (memosubject !=null)
                    {
                        memo.memo_subject_code = memosubject.memo_subject_code;     
                    }
                }
                return testMemoList.ToList();    
            });
        }

        /// <summary>
        /// Loads every Trip row and filters in memory, returning null when no trip has the id.
        /// </summary>
        public static Task<Trip> GetTripByID(int tripid)
        {
            return Task.Run(() =>
            {
                return Db.Table<Trip>().ToList().Where(item => item.id == tripid).FirstOrDefault();
            });
        }

        /// <summary>
        /// Removes one memo row by id, for use after it has been uploaded.
        /// </summary>
        public void DeleteUploadedMemos(int memoid)
        {
                string sqlQuery = string.Format("DELETE FROM Memo WHERE id = '{0}'", memoid);
                Db.Execute(sqlQuery);
        }

        /// <summary>
        /// Sets reply_description to an empty string, so the memo no longer meets the reply
        /// condition in GetMemoForUploadAsync and is picked only if its action_flag is 2.
        /// </summary>
        public void updateUploadedMemos(int memoid)
        {
                string sqlQuery = string.Format("UPDATE Memo SET reply_description = '{0}' WHERE id = '{1}'",string.Empty, memoid);
                Db.Execute(sqlQuery);
        }

        /// <summary>
        /// Only type_code and title are selected, so the other properties of the returned objects
        /// keep their defaults.
        /// </summary>
        public List<ConfigurableFormType> GetConfigFormTitle()
        {
                return Db.Query<ConfigurableFormType>("SELECT type_code,title from ConfigurableFormType order by type_code");
        }

        /// <summary>
        /// Returns the html_file column of the form type, or null when no type has that code.
        /// </summary>
        public string GetConfigForm(string typecode)
        {
                String sqlQuery = "SELECT html_file from ConfigurableFormType where type_code=?";
                return Db.ExecuteScalar<string>(sqlQuery, typecode);

        }

        /// <summary>
        /// Matches case-insensitively on a substring of material_number, so "ab1" matches a row
        /// holding "XAB12"; when several rows match, only the first is returned.
        /// </summary>
        public ConfigurableFormType GetConfigFormByMaterialNumber(string materialNumber)
        {                
                    return Db.Table<ConfigurableFormType>().Where(x => x.material_number.ToUpper().Contains(materialNumber.ToUpper())).FirstOrDefault();

                }
            

        /// <summary>
        /// Loads the forms for one material and delivery plus every response row, joins them in
        /// memory on form id, and returns trimmed copies that also carry the parent form's type id
        /// and comment.
        /// </summary>
        public List<ConfigurableFormResponse> GetConfigFormResponseByMaterialNumber(string materialNumber, int deliveryID)
        {
                   return (from configForm in Db.Table<ConfigurableForm>().Where(x => x.material_number ==materialNumber && x.delivery_id == deliveryID).ToList()
                           join configFormResponse in Db.Table<ConfigurableFormResponse>().ToList() 
                                on configForm.id equals configFormResponse.configurable_form_id                         
                                              select new ConfigurableFormResponse()
                                              {
                                                  id = configFormResponse.id,
                                                  answer = configFormResponse.answer.Trim(),
                                                  question = configFormResponse.question.Trim(),
                                                  configurable_form_id = configFormResponse.configurable_form_id,
                                                  language_code = configFormResponse.language_code,
                                                  print_label = configFormResponse.print_label,
                                                  print_value = configFormResponse.print_value,
                                                  typeID = configForm.configurable_form_type_id,
                                                  comment = configForm.comment
                                              }).ToList();
               
        }



        /// <summary>
        /// The new row's id is the value from GetPrimaryKeyValue plus one, so two inserts without a
        /// write in between would get the same id.
        /// </summary>
        public void ConfigurableFormData(int configformtypeid, int custid, string comment, string timestamp)
        { 
            string query = string.Empty;
            int id = this.GetPrimaryKeyValue("ConfigurableForm") + 1;
            query = "INSERT into ConfigurableForm(id,configurable_form_type_id,customer_id,comment,time_stamp) Values(?, ?, ?, ?, ?)";

            Db.Execute(query, id, configformtypeid, custid, comment, timestamp);

        }

        /// <summary>
        /// InsertOrReplace replaces the whole row when the id already exists, so any column not
        /// passed here is overwritten rather than kept.
        /// </summary>
        public void InsertOrUpdateQuestionarieFormData(int id,int configformtypeid, int custid, string comment, string timestamp, string materialNumber, int deliveryID, byte []  image, string previousResponse)
        {

            Db.InsertOrReplace(new ConfigurableForm { 
                                                        id = id,
                                                        configurable_form_type_id = configformtypeid,                                                        
                                                        customer_id = custid, 
                                                        comment = comment, 
                                                        time_stamp = timestamp,
                                                        material_number = materialNumber,
                                                        delivery_id = deliveryID, 
                                                        previous_response = previousResponse, 
                                                        resource_object = image});
            
        }


        /// <summary>
        /// Inserts each response with consecutive ids starting one past GetPrimaryKeyValue, and
        /// writes the assigned id back into the caller's objects.
        /// </summary>
        public void ConfigFormResponseData(List<ConfigurableFormResponse> listData)
        { 
            int id = this.GetPrimaryKeyValue("ConfigurableFormResponse") + 1;
            foreach (ConfigurableFormResponse item in listData)
            {
                string query = string.Empty;
                    
                // Strips every backslash, closing brace and closing bracket, so "a]b}c\d" becomes
                // "abcd"; the same cleaning is applied to the four text fields.
                item.question = System.Text.RegularExpressions.Regex.Replace(item.question, @"\\|\}|\]", "");
                item.answer = System.Text.RegularExpressions.Regex.Replace(item.answer, @"\\|\}|\]", "");
                item.print_value = System.Text.RegularExpressions.Regex.Replace(item.print_value, @"\\|\}|\]", "");

                item.print_label = System.Text.RegularExpressions.Regex.Replace(item.print_label, @"\\|\}|\]", "");


                item.id = id;

                query = "INSERT INTO ConfigurableFormResponse (id, configurable_form_id, question, answer, print_label, print_value, language_code) Values (?, ?, ?, ?, ?, ?, ?)";

                Db.Execute(query, id, item.configurable_form_id, item.question, item.answer, item.print_label, item.print_value, item.language_code);
                // Moves to the next id only after the insert, so a list of three items starting at
                // 10 gets ids 10, 11 and 12.
                id++;
            }

        }
        /// <summary>
        /// Returns the highest ConfigurableForm id, which InsertOrUpdateQuestionarieFormData
        /// callers can use to pick the next id.
        /// </summary>
        public int GetConfigurableFormId()
        {
            string query = string.Empty;
            query = string.Format("SELECT max(id) from ConfigurableForm ");
            return Db.ExecuteScalar<int>(query);
        }

        /// <summary>
        /// The id passed in is a form type id: all forms of that type and their responses are
        /// removed in one transaction.
        /// </summary>
        public void DeleteConfigResponse(int id)
        {
            try
            {
                BeginDBTransaction();

                // Responses go first because the subquery finds their forms, and the forms would
                // be gone if deleted first.
                string qry = string.Format("Delete from ConfigurableFormResponse where configurable_form_id in (select id from ConfigurableForm where configurable_form_type_id = '{0}')",id);
                           Db.Execute(qry);

                string query = string.Format("Delete from ConfigurableForm where configurable_form_type_id = '{0}'", id);
                Db.Execute(query);

                CommitDB();
            }
            catch (Exception err)
            {
                // A failure rolls back both deletes and is only logged, so the caller is not told
                // the delete failed.
                RollBackDB();
                NGLog.Logger().Error(err,"Exception" );
            }
        }

        /// <summary>
        /// Reads the number column of the customer, the same column GetCustomerAccNumber reads.
        /// </summary>
        public string GetCustomerNumber(int id)
        {
            string query = string.Empty;
            query = string.Format("SELECT number from Customer where id='{0}'", id);
            return Db.ExecuteScalar<string>(query);
        }

        /// <summary>
        /// Same value as GetCustomerNumber but computed on a pool thread with a bound parameter.
        /// </summary>
        public static Task<string> GetCustomerNumberByID(int id)
        {
            return Task.Run(() =>
            {
                return Db.ExecuteScalar<string>("SELECT number from Customer where id=?", id);
            });
        }

        public string GetCustomerPostalCode(int id)
        {
            string query = string.Empty;
            query = string.Format("SELECT postal_code from Customer where id='{0}'", id);
            return Db.ExecuteScalar<string>(query);
        }
        public string GetCustomerName(int id)
        {
            string query = string.Empty;
            query = string.Format("SELECT name1 from Customer where id='{0}'", id);
            return Db.ExecuteScalar<string>(query);
        }


        public string GetCustomerAccNumber(int id)
        {
            string query = string.Empty;
            query = string.Format("SELECT number from Customer where id='{0}'", id);
            return Db.ExecuteScalar<string>(query);
        }

        /// <summary>
        /// With an empty or null material number only customer and type are matched; otherwise
        /// material number and delivery id must match as well. When several forms match, the id
        /// from the first row returned is used.
        /// </summary>
        public int GetFormId(int custId, int typeCode, string materialNumber = "", int delivery_id = 0)
        {

            string query = string.Empty;
            object[] args;
            if (String.IsNullOrEmpty(materialNumber) == true)
            {
                query = "SELECT id from ConfigurableForm where customer_id=? and configurable_form_type_id=?";
                args = new object[] { custId, typeCode };
            }
            else
            {
                query = "SELECT id from ConfigurableForm where customer_id=? and configurable_form_type_id=? and material_number=? and delivery_id=?";
                args = new object[] { custId, typeCode, materialNumber, delivery_id };
            }
            return Db.ExecuteScalar<int>(query, args);

        }

        /// <summary>
        /// Changes only the comment of one form and leaves its responses alone.
        /// </summary>
        public void UpdateConfigurableFormData(int id, string comment)
        {
            String query = string.Empty;
            query = "UPDATE ConfigurableForm set comment=? where id=?";
            Db.Execute(query,
                                        comment,
                                        id);
        }  
        public List<Delivery> GetSTOSingleDelivery()
        {
            {
                // Selects deliveries with status 'D', trip_id of -1 or lower, and delivery_type
                // 'ts' or 'tr'.
                string query = string.Format(" select * from delivery  \r\n                                        where delivery_status = '{0}'  AND trip_id <= {1} AND \r\n                                        (delivery_type = '{2}' OR delivery_type = '{3}' )",
                                        "D", -1, "ts", "tr");

                List<Delivery> result = Db.Query<Delivery>(query);

                if (result != null)
                {
                    // Both helpers receive the same list, so item data they add is attached to the
                    // Delivery objects being returned.
                    GetActualItemListDelivery(result);
                    GetPlannedItemListDelivery(result);
                }
                else
                {
                    // A null query result becomes an empty list, so callers always get a list.
                    result = new List<Delivery>();
                }
                return result.ToList();
            }
        }
        public bool IsExistingDeliveryForTrip(int tripId, string deliveryNumber)
        {
            // Delivery numbers are stored ten characters long with leading zeros, so "12345" is
            // compared as "0000012345".
            deliveryNumber = deliveryNumber.PadLeft(10, '0');
            String query = "Select Count(T.id) from Trip T INNER JOIN Delivery D on T.id = D.trip_id where T.id = ? AND d.delivery_number =?";
            // The count is over the join, so a delivery number that exists on another trip does
            // not count.
            if (Db.ExecuteScalar<int>(query, tripId, deliveryNumber) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Loads all reason code texts and returns the first whose reason_code_id matches, or null.
        /// </summary>
        public ReasonCodeText GetReasonCodeData(int id)
        {
            return Db.Table<ReasonCodeText>().ToList().Where(code => code.reason_code_id == id).FirstOrDefault();
        }

        /// <summary>
        /// Marks one delivery with status 'D', which makes it appear in GetDeliveryToUpload.
        /// </summary>
        public void UpdateDeliveryStatus(int delivery_id)
        {
            string query = string.Empty;
            query = string.Format("UPDATE Delivery SET delivery_status='{0}' where id='{1}'",
                                        "D",
                                        delivery_id);
            Db.Execute(query);
        }
        /// <summary>
        /// Despite the parameter name, the value is matched against the id of the
        /// DeliveryItemActual row, so it updates one item row.
        /// </summary>
        public void UpdateDeliveryItemQuantity(int delivery_id, string plannedQty, string actualQty)
        {
            string query = string.Empty;
            query = "UPDATE DeliveryItemActual SET quantity_planned=?, quantity_actual = ? where id=?";
            Db.Execute(query,
                                        plannedQty,
                                        actualQty,
                                        delivery_id);
        }

        /// <summary>
        /// Stores the planned supply and return quantities on one Delivery row as strings.
        /// </summary>
        public void UpdateDeliveryQuantites(int delivery_id, string plannedSupQty, string plannedRetQty)
        {
            string query = string.Empty;

            query = "UPDATE Delivery SET planned_quantity_supply=?, planned_quantity_return=? where id=?";
            Db.Execute(query,
                                        plannedSupQty,
                                        plannedRetQty,
                                        delivery_id);
        }
        /// <summary>
        /// Each call also resets trip_start_time to the current local time, formatted by the
        /// current culture.
        /// </summary>
        public void UpdateTripStatus(int tripid, string status)
        {
            string query = string.Empty;
            query = "UPDATE Trip SET status=?, trip_start_time = ? where id=?";
            Db.Execute(query,
                                        status,
                                        System.DateTime.Now.ToString(),
                                        tripid);
        }
        
        /// <summary>
        /// Returns every DeliveryItemActual row without any status filter.
        /// </summary>
        public List<DeliveryItemActual> GetAllPendingDeliveries()
        {
            return  Db.Table<DeliveryItemActual>().ToList();
            
        }
        public Trip GetTripDetails(int tripId)
        { 
            // The filter is applied through the table query, and null comes back when no trip has
            // the id.
            return Db.Table<Trip>().Where(t => t.id == tripId).FirstOrDefault();
        }

        public Trip GetTripDeliveryDataByTripNumber(string trip_number)
        {
            // Trip numbers are padded to ten characters with leading zeros before comparing
            // against shipment_number, as with delivery numbers.
            trip_number = trip_number.PadLeft(10, '0');
            return Db.Table<Trip>().Where(t => t.shipment_number== trip_number).FirstOrDefault();
        }

        /// <summary>
        /// The inner join with Customer leaves out deliveries whose customer row is absent, and
        /// deliveries with status 'S' are not counted.
        /// </summary>
        public int DeliveryCount(int tripId)
        {
            string query = string.Format("Select count(*) from Delivery D inner Join Customer C on D.customer_id = C.id where D.trip_id = {0} AND D.delivery_status != '{1}'",
                                                tripId, "S");
            return Db.ExecuteScalar<int>(query);
        }
        /// <summary>
        /// Loads all deliveries and keeps those with status 'D', the value UpdateDeliveryStatus
        /// sets.
        /// </summary>
        public List<Delivery> GetDeliveryToUpload()
        {
            return Db.Table<Delivery>().ToList().Where(dd=>dd.delivery_status == "D").ToList();
        }
        /// <summary>
        /// Builds one dangerous-goods row per material number from all loaded items with a positive
        /// quantity, joining material, text, dangerous-good, transport-unit and hazard data in the
        /// requested language.
        /// </summary>
        public List<TdgReportModel> GetTdgReportDetails(string languageCode)
        {
            string query = string.Empty;
            // For TotalRukWeight a material with f_e_id '0' counts empty weight, so 3 units at 10
            // empty and 25 full give 30, otherwise 75. A dangerous good whose UN number is not in
            // TransportUnit falls back to the transport row with an empty UN number and the same
            // category. Columns outside aggregates and GROUP BY take values from one row of each
            // group, as SQLite allows.
            query = @"SELECT mat.material_number AS MaterialNumber,
		                                         dan.un_number AS UnNumber,
		                                         dan.un_number_prefix AS UnPrefix,
		                                         SUM(load.quantity) AS Quantity,
		                                         SUM(load.quantity * mat.tdg_quantity) AS QuantityBundles,
		                                         SUM(CASE mat.f_e_id
		                                         WHEN '0' THEN (load.quantity * mat.empty_weight)
		                                         ELSE (load.quantity * mat.full_weight)
		                                         END) AS TotalRukWeight,
		                                         SUM(load.quantity * mat.full_weight) AS TotalRnaWeight,
		                                         dant.un_proper_shipping_name AS ProperShippingName,
		                                         dan.un_category AS UnCategory,
		                                         dan.un_class AS UnClass,
		                                         dan.subsidiary_class AS SubsidiaryClass,
		                                         dan.second_subsidiary_class AS SecondSubsidiaryClass,
		                                         tran.transport_combination AS TransportCombination,
		                                         mat.un_transport_units AS TransportUnits,
		                                         SUM(tran.transport_unit_factor * load.quantity * mat.un_transport_units) AS TotalTransportUnits,
		                                         matt.description AS ShippingName,
		                                         hazt.nos_description1 AS ShippingDescription1,
		                                         hazt.nos_description2 AS ShippingDescription2,
		                                         haz.poison_flag AS Poison,
		                                         haz.inhalation_hazard_flag AS Inhalation,
		                                         dan.environmentally_hazardous_material_flag AS EnvHazard,
		                                         dan.packing_group AS PackingGroup,
		                                         dant.safety_phrase as SafetyPhrase,
		                                         trip.default_vehicle_code As VehicleId,
	                                             trip.shipment_number As TripId,
                                                 mat.sales_uom  As SalesUom   	       
                                        FROM LoadItem AS load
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
                                         ON dan.un_category = tran.un_category
                                         AND (dan.un_number = tran.un_number
                                         OR (dan.un_number NOT IN (SELECT un_number FROM TransportUnit)
                                         AND tran.un_number = ''))
                                         LEFT JOIN HazardousGood AS haz
                                         ON mat.hazardous_material_number = haz.hazardous_material_number
                                         LEFT JOIN HazardousGoodText AS hazt
                                         ON haz.id = hazt.hazardous_good_id
                                         AND matt.language_code = hazt.language_code
                                         LEFT JOIN UOM AS uom
                                         ON trim(uom.uom) = trim(mat.Sales_UOM) AND uom.language_code = ?
                                         WHERE matt.language_code = ? AND load.quantity > 0
                                         --AND trip.status = ? 
                                         GROUP BY mat.Material_Number
                                         --, Material_Id";
            // The language code is bound twice, first for the UOM join and then for the WHERE
            // filter on material text.
            return Db.Query<TdgReportModel>(query, languageCode, languageCode);

        }
    }
}
