/*
 * Reads and writes patient, contact-person, customer, delivery and returned-item rows through the
 * shared Db SQLite connection of DataAccessManager. Most methods are a single query or upsert,
 * where InsertOrReplace replaces any row that has the same primary key. UpdateDeliveryActual moves
 * one unit of a returned item from a source reason code to a target reason code by splitting,
 * merging or relabelling DeliveryItemActual rows. The item is keyed by material, barcode, delivery
 * and empty flag. CancelOrRestre and UpdateSequence rewrite the sort_sequence ordering of
 * deliveries, and delivery status changes are logged through NGLog.
 */
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using SQLite;
using Draravo.LiMA_NG.Common;
using System.Linq;
using System.Globalization;

namespace Draravo.LiMA_NG.DataAccess
{
    public partial class DataAccessManager : DataAccessBase
    {
        /// <summary>
        /// Verify that the contact number is available or not.
        /// </summary>
        /// <param name="contactPersonNumber">Contact person number</param>
        public bool IsContactPersonExists(string contactPersonNumber)
        {
            // Returns true as soon as any contact person carries the number, so duplicate numbers
            // are not an error here.
            if (Db.Table<ContactPerson>().FirstOrDefault(x => x.contact_person_number == contactPersonNumber) != null)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Patient Data を追加する。
        /// Method for creating new patient
        /// </summary>
        /// <param name="patientData"></param>
        public void UpsertPatientData(PatientData patientData)
        {
            //インサート・アップデート
            //insert and update
            Db.InsertOrReplace(patientData);
        }


        /// <summary>
        /// Register the patient concentrator
        /// </summary>
        /// <param name="patientConcentrator"></param>
        public void UpsertPatientConcentrator(PatientConcentrators patientConcentrator)
        {
            //インサート・アップデート
            //insert and update
            Db.InsertOrReplace(patientConcentrator);
        }


        /// <summary>
        /// Get the customer id by customer number
        /// Added for Customer
        /// </summary>
        /// <param name="custNum">Customer Number</param>
        public int GetCustomerIDByCustNum(string custNum)
        {
            string sql = "SELECT id FROM Customer WHERE number = ?";
            // If several customers share the number, only the first row's id is read;
            // IsCustomerExist tells whether any row matched at all.
            return Db.ExecuteScalar<int>(sql, custNum);
        }

        /// <summary>
        /// Check the customer is already exist in LIMA or not
        /// To create an order, this method is needed to check if the customer is present in the system or not.
        /// </summary>
        /// <param name="custNum">Customer Number</param>
        public bool IsCustomerExist(string custNum)
        {
            //Get the Count , if equal or greater than 1 then customer exist
            string sql = "SELECT count(*) FROM Customer WHERE number = ?";
            return Db.ExecuteScalar<int>(sql, custNum) > 0;
        }


        public void SetNegativeLoadItems()
        {
            // Clamps every negative LoadItem quantity in the whole table to 0, across all loads;
            // rows at 0 or above are left unchanged.
            Db.Execute("Update LoadItem set quantity = 0 where quantity < 0 ");
        }

        /// <summary>
        /// With no status given, the delivery is set to "D".
        /// </summary>
        public void UpdateDeliverStatus(int delivery_id, string status = "D")
        {
            string sql = "UPDATE Delivery set delivery_status = ? where id = ?";
            // The message is written before the update runs, so it appears even when no delivery
            // has this id.
            NGLog.Logger().Information("Delivery with Id " + delivery_id + " status updated to " + status);
            Db.Execute(sql, status, delivery_id);
        }

        /// <summary>
        /// Moves one returned unit (is_return 1) of a material, for the given barcode, delivery and
        /// empty flag, from the row under selectedReasonId to the row under reasonCode. It merges
        /// into a target row if one exists; otherwise it splits or relabels the source row. Returns
        /// the target row, or null when neither a target nor a source row with at least 1 is found.
        /// </summary>
        public DeliveryItemActual UpdateDeliveryActual(string _materialNumber, int reasonCode, string selectedBarcode, int delivery_id,int selectedReasonId,int is_empty)
        {
            DeliveryItemActual actual = new DeliveryItemActual();

            int material_ID = 0;
            // UNKNOWN in any letter case maps to material id 0; an unmatched material number also
            // falls back to 0 through FirstOrDefault.
            if (_materialNumber.Equals("UNKNOWN", StringComparison.OrdinalIgnoreCase))
            {
                material_ID = 0;
            }
            else
            {
                // The whole Material table is loaded and then filtered in memory with a
                // case-insensitive match.
                material_ID = Db.Table<Material>().ToList().Where(materl => materl.material_number.Equals(_materialNumber, StringComparison.OrdinalIgnoreCase)).Select(materl => materl.id).FirstOrDefault();
            }

            // quantity is the TryParse output shared by the lambdas below; a quantity_actual that
            // does not parse counts as 0 and fails the >= 1 filter. record is the target row: same
            // keys, a return, already under reasonCode and holding at least 1.
            double quantity = 0;
            //Must add empty parameter, else will got empty+FULL in 1 reason code
            var record = Db.Table<DeliveryItemActual>().ToList().Where(recrd => recrd.material_id ==  material_ID && ((double.TryParse(recrd.quantity_actual, NumberStyles.Any, CultureInfo.InvariantCulture, out quantity) ? quantity : 0) >=1 && recrd.delivery_id == delivery_id && recrd.reason_code_id == reasonCode && recrd.barcode == selectedBarcode && recrd.is_return == 1 && recrd.is_empty == is_empty)).FirstOrDefault();

            // No target row yet, so the source row under selectedReasonId is looked up and then
            // either split or relabelled.
            if (record == null)
            {
                actual = Db.Table<DeliveryItemActual>().ToList().Where(recrd => recrd.material_id == material_ID && ((double.TryParse(recrd.quantity_actual, NumberStyles.Any, CultureInfo.InvariantCulture, out quantity) ? quantity : 0) >= 1 && recrd.delivery_id == delivery_id && recrd.reason_code_id == selectedReasonId && recrd.barcode == selectedBarcode && recrd.is_return == 1 && recrd.is_empty == is_empty)).FirstOrDefault();

                // A null source gives a null string, TryParse fails and the split is skipped. Only
                // a source above 1 gets a fresh row: moving from reason 5 holding 3 to reason 7
                // turns actual into a new row with quantity 1 and reason 7.
                if ((double.TryParse(actual?.quantity_actual, NumberStyles.Any, CultureInfo.InvariantCulture, out quantity) ? quantity : 0) > 1)
                {
                    // The largest existing id plus one replaces the source id on this object, so
                    // the later InsertOrReplace adds a row instead of overwriting the source.
                    var maxID = Db.ExecuteScalar<int>("SELECT max(id) FROM DeliveryItemActual ORDER BY id DESC LIMIT 1");
                    actual.id = maxID + 1;
                    var material = GetMaterialByID(material_ID);
                    var materialText = GetMaterialDescrption(material_ID);
                    if (actual != null && material != null)
                    {
                        actual.delivery_id = delivery_id;
                        actual.quantity_actual = "1";
                        actual.quantity_planned = "1";
                        actual.material_number = material.material_number ?? string.Empty;
                        actual.material_description = materialText == null ? "UNKNOWN" : materialText.description;
                        actual.material_uom = material.sales_uom ?? string.Empty;
                        actual.reason_code_id = reasonCode;
                        actual.is_return = 1;
                        actual.is_empty = is_empty;
                    }
                }

                double val;
                // Reads the source quantity again, this time without the >= 1
                // filter. The choice between decrementing and relabelling depends on this value.
                Double.TryParse(Db.Table<DeliveryItemActual>().ToList().Where(recrd => recrd.material_id == material_ID && (recrd.delivery_id == delivery_id && recrd.reason_code_id == selectedReasonId && recrd.barcode == selectedBarcode && recrd.is_return == 1 && recrd.is_empty == is_empty)).Select(recrd => recrd.quantity_actual).FirstOrDefault() ?? "0", NumberStyles.Any, CultureInfo.InvariantCulture, out val);

                // Above 1, the source is decremented and the split row is inserted only when the
                // decrement changed a row. In the example above, reason 5 drops from 3 to 2 and a
                // new row with 1 appears under reason 7.
                if (val > 1)
                {
                    string sql1 = "UPDATE DeliveryItemActual set quantity_actual = quantity_actual - 1, quantity_planned = quantity_planned - 1 WHERE material_id = ? and reason_code_id = ? and quantity_actual > 1 and barcode = ? and delivery_id = ? and is_return = '1' and is_empty = ?";
                    if (Db.Execute(sql1, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty) != 0)
                        Db.InsertOrReplace(actual);
                }
                else
                {
                    // At most 1, so only a source row holding exactly 1 is relabelled to
                    // reasonCode in the database. actual keeps the source id and is filled in for
                    // the caller, not written.
                    string sql1 = "UPDATE DeliveryItemActual set reason_code_id = ? WHERE material_id = ? and reason_code_id = ? and quantity_actual = 1 and barcode = ? and delivery_id = ? and is_return='1' and is_empty = ?";
                    Db.Execute(sql1, reasonCode, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty);

                    var material = GetMaterialByID(material_ID);
                    var materialText = GetMaterialDescrption(material_ID);
                    if (actual != null && material != null)
                    {
                        actual.delivery_id = delivery_id;
                        actual.quantity_actual = "1";
                        actual.quantity_planned = "1";
                        actual.material_number = material.material_number ?? string.Empty;
                        actual.material_description = materialText == null ? "UNKNOWN" : materialText.description;
                        actual.material_uom = material.sales_uom ?? string.Empty;
                        actual.reason_code_id = reasonCode;
                        actual.is_return = 1;
                        actual.is_empty = is_empty;
                    }
                }

                return actual;
            }

            // A target row exists. When source and target reasons differ, the unit is merged: the
            // target goes up by 1 in memory and is written only if the source decrement changed a
            // row. For example, a target of 2 and a source of 1 become a target of 3, and the
            // emptied source is deleted.
            if (record.reason_code_id != selectedReasonId)
            {
                // Quantities are stored as text, so they are parsed, incremented and turned back
                // into strings.
                record.quantity_actual = (Convert.ToSingle(record.quantity_actual, CultureInfo.InvariantCulture) + 1f).ToString();
                record.quantity_planned = (Convert.ToSingle(record.quantity_planned, CultureInfo.InvariantCulture) + 1f).ToString();

                string sql = "UPDATE DeliveryItemActual set quantity_actual = quantity_actual - 1, quantity_planned = quantity_planned - 1 WHERE material_id = ? and reason_code_id = ? and quantity_actual >= 1 and barcode = ? and delivery_id = ? and is_return = '1' and is_empty = ?";
                if (Db.Execute(sql, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty) != 0)
                {
                    Db.InsertOrReplace(record);
                    // Removes the source row once its quantity has reached 0.
                    string sql1 = "DELETE FROM DeliveryItemActual WHERE material_id = ? and reason_code_id = ? and barcode = ? and delivery_id = ? and is_return = '1' and is_empty = ? and quantity_actual =0";
                    Db.Execute(sql1, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty);
                }
            }
            else
            {
                // Source and target reasons are the same, so every matching row is deleted and the
                // found row alone is written back. This collapses any duplicates into one row
                // holding the found quantity.
                string sql = "DELETE FROM DeliveryItemActual WHERE material_id = ? and reason_code_id = ? and barcode = ? and delivery_id = ? and is_return = '1' and is_empty = ?";
                Db.Execute(sql, material_ID, selectedReasonId, selectedBarcode, delivery_id, is_empty);
                Db.InsertOrReplace(record);
            }
            
            return record;
        }

        public void UpsertContactPerson(ContactPerson contactPerson)
        {
            Db.InsertOrReplace(contactPerson);
        }

        public string GetReasonCodeById(int reason_code_id)
        {
            // The id is formatted into the SQL text, and the reason_code of the first matching row
            // is returned.
            string sql = string.Format("Select reason_code from ReasonCode where id = {0}", reason_code_id);
            return Db.ExecuteScalar<string>(sql);
        }

        public List<DeliveryItemPlanned> GetDeliveryItemPlannedByDeliveryId(int deliveryId)
        {
            string sql = string.Empty;
            sql = string.Format("Select * from DeliveryItemPlanned where delivery_id ='{0}' ", deliveryId);
            // Returns every planned item of the delivery; an id with no items gives an empty list.
            return Db.Query<DeliveryItemPlanned>(sql).ToList<DeliveryItemPlanned>();
        }

        public List<string> GetVehicleCode(int trip_id)
        {
            // Both tables are read in full and joined in memory on shipping_point. Each vehicle
            // code at the shipping points of the trip's deliveries is returned once, and the list
            // is empty when the trip has no deliveries.
            return (from vehicle in Db.Table<Vehicle>().ToList()
                    join delivery in Db.Table<Delivery>().ToList() on vehicle.shipping_point equals delivery.shipping_point
                    select new { vehicle, delivery }).Where(a => a.delivery.trip_id == trip_id).Select(a => a.vehicle.vehicle_code).Distinct().ToList();

        }
        public string UpdateSequence(string deliveryId, int? newPosition)
        {
            // newPosition is formatted into the statement as quoted text, so a null position
            // stores an empty string. The returned string is the count of changed rows.
            string sql = string.Format("UPDATE delivery SET sort_sequence = '{0}' WHERE delivery_number = ?", newPosition);
            return Db.Execute(sql, deliveryId).ToString();
        }

        public void CancelOrRestre(string delNum, string reasonCode, bool isCancel)
        {
            string sql1, sql2, status;
            object[] args2;
            if (isCancel)
            {
                // Cancel moves the deliveries after the cancelled one up by one, then marks it
                // cancelled with reasonCode as its status and places it last. For example, with
                // sequences 1,2,3,4 and delivery 2 cancelled, the others become 1,2,3 and it
                // becomes 4, because the max is read after the shift.
                sql1 = "UPDATE delivery SET sort_sequence = CAST(sort_sequence as INTEGER) - 1 where sort_sequence  > (select CAST(sort_sequence as INTEGER)  from delivery where delivery_number = ?)";
                sql2 = "UPDATE delivery SET is_canceled = 1, delivery_status = ?, sort_sequence = (select  MAX(CAST(sort_sequence as INTEGER)) from delivery) + 1 WHERE delivery_number = ?";
                args2 = new object[] { reasonCode, delNum };
                status = reasonCode;
            }
            else
            {
                // Restore moves every other delivery down one place and gives the restored one
                // sort_sequence 0 with status U, ahead of all others. For example, 1,2,3 become
                // 2,3,4 and the restored delivery gets 0.
                sql1 = "UPDATE delivery SET sort_sequence = CAST(sort_sequence as INTEGER) + 1 where delivery_number != ?";
                sql2 = "UPDATE delivery SET is_canceled = 0, delivery_status = 'U', sort_sequence = 0 WHERE delivery_number = ?";
                args2 = new object[] { delNum };
                status = "U";
            }
            // The status change in sql2 runs after sql1, even when sql1 shifted no rows, for
            // example cancelling the last delivery in the order.
            Db.Execute(sql1, delNum);
            Db.Execute(sql2, args2);
            // Logged after both statements, with the reason code or U as the status.
            NGLog.Logger().Information("Delivery with Number " + delNum + " status updated to " + status);

        }
    }
}
