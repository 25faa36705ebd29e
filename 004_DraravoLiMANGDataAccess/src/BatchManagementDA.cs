/*
 * Answers batch questions for materials and deliveries by running SQL against the material,
 * Delivery, DeliveryItemPlanned, DeliveryItemActual and Batch tables, and returns a flag, a string
 * or rows. Several methods first turn a delivery number into its id through GetDeliveryIdByNumber,
 * then filter DeliveryItemActual by material, delivery, barcode, material type and return flag.
 * Flag checks read a 0/1 column from material, and only a value of 1 counts as true. Single-value
 * readers take the first matching row and fall back to false or an empty string. The two NICC
 * string builders pack rows into "value,quantity;" pairs.
 */
using System;
using SQLite.Net;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Serilog;

namespace Draravo.LiMA_NG.DataAccess
{
    /// <summary>
    /// Data-access class whose methods each run one query or command on their own.
    /// </summary>
    public class BatchManagementDA :DataAccessBase
    {
        #region Constructors
        public BatchManagementDA()
        {

        }
        #endregion
        /// <summary>
        /// Only a batch_management value of exactly 1 gives true. Any other value gives false.
        /// </summary>
        public bool ValidateBatchManagement(string materialNo)
        {
            string sqlQuery = "Select batch_management from material where material_number = ?";
            if (Db.ExecuteScalar<int>(sqlQuery, materialNo) == 1)
            {
                return true;
            }
            return false;            
        }

        // Added as delivery number & material number combination enough 
        // Sometimes Material Number only can be a duplicate for a delivery, there can be multiple rows for a material
        public DeliveryItemPlanned GetDeliveryItemForMaterial(string materialNumber, string deliveryNumber = "") 
        {
            // With the default "" the lookup searches for a delivery whose number is the empty
            // string.
            int deliveryId = GetDeliveryIdByNumber(deliveryNumber);
            // The material number is bound as a parameter and the delivery id is formatted into
            // the text as an integer. is_Return = 0 leaves out return rows. When a material has
            // several planned rows in the delivery, the first row returned is used.
            string sqlQuery = string.Format("Select * From DeliveryItemPlanned Where material_id = (Select id from material Where material_number = ?) AND delivery_id = {0} AND is_Return = 0 ", deliveryId);
            return Db.Query<DeliveryItemPlanned>(sqlQuery, materialNumber).FirstOrDefault();
        }

        public int UpsertBatchManagedData(DeliveryItemActual deliveryItem)
        {
            // Replaces the row with the same primary key if one exists and otherwise inserts it.
            // Returns the count that the insert-or-replace call reports.
            return Db.InsertOrReplace(deliveryItem);
        }

        public int GetDeliveryIdByNumber(string deliveryNumberOfMaterial) 
        {
            // A null number is passed as an empty string, so NULL is never bound.
            return Db.ExecuteScalar<int>("SELECT id FROM Delivery where delivery_number = ?", deliveryNumberOfMaterial ?? string.Empty);
        }

        /// <summary>
        /// True when an actual item of this material in this delivery carries a batch or vendor
        /// batch.
        /// </summary>
        public Boolean CheckForBatchEntery(string materialNumber, String deliveryNumber = null)
        {
            Boolean isBatchFound = false;
            int deliveryId = GetDeliveryIdByNumber(deliveryNumber);
            // The SQL only drops NULLs. The check below also rejects empty strings, so a first row
            // with batch_number "" and vendor_batch NULL gives false.
            string sqlQuery = string.Format(@"Select * 
                                    From DeliveryItemActual Where material_id = (Select id from material Where material_number = ? ) 
                                    AND delivery_id = {0} 
                                    AND (batch_number is not null OR vendor_batch is not Null)", deliveryId);
            DeliveryItemActual batchDetail = Db.Query<DeliveryItemActual>(sqlQuery, materialNumber).FirstOrDefault();
            if (batchDetail != null)
            {
                if (!string.IsNullOrEmpty(batchDetail.batch_number) || !string.IsNullOrEmpty(batchDetail.vendor_batch))
                {
                    isBatchFound = true;
                }
            }
            return isBatchFound;
        }

        /// <summary>
        /// Has no delivery filter, so it returns the batch number of the first matching actual row
        /// across all deliveries. It returns an empty string when there is none.
        /// </summary>
        public string GetBatchDetailForMaterial(string materialNumber)
        {
            string batchNumber = string.Empty;
            string sqlQuery = "Select * From DeliveryItemActual Where material_id = (Select id from material Where material_number = ?) AND batch_number is not null ";
            DeliveryItemActual batchDetail = Db.Query<DeliveryItemActual>(sqlQuery, materialNumber).FirstOrDefault();
            if (batchDetail != null && !string.IsNullOrEmpty(batchDetail.batch_number))
            {
                batchNumber = batchDetail.batch_number;
            }
            return batchNumber;
        }

        /// <summary>
        /// Returns true only when a Batch row with this number exists and its is_blocked equals 1.
        /// An unknown batch number gives false.
        /// </summary>
        public bool ValidateBlockedBatchNumber(string batchNumber)
        {
            bool isExpired = false;
            string sqlQuery = "Select * FROM batch where batch_number = ?";
            var batch = Db.Query<Batch>(sqlQuery, batchNumber).FirstOrDefault();
            if (batch != null)
            {
                if (batch.is_blocked.Equals(1))
                {
                    isExpired = true;
                }
            }
            return isExpired;
        }

        /// <summary>
        /// Same test as CheckForBatchEntery, but the row is scoped by barcode instead of by
        /// delivery.
        /// </summary>
        public bool CheckForBatchEnteryForbarcode(string materialNumber, string barcode)
        {
            Boolean isBatchFound = false;
            string sqlQuery = @"Select * 
                                        From DeliveryItemActual Where material_id = (Select id from material Where material_number = ? ) 
                                        AND barcode = ? 
                                        AND (batch_number is not null OR vendor_batch is not Null)";
            DeliveryItemActual batchDetail = Db.Query<DeliveryItemActual>(sqlQuery, materialNumber, barcode).FirstOrDefault();
            if (batchDetail != null)
            {
                if (!string.IsNullOrEmpty(batchDetail.batch_number) || !string.IsNullOrEmpty(batchDetail.vendor_batch))
                {
                    isBatchFound = true;
                }
            }
            return isBatchFound;
        }

        /// <summary>
        /// Takes the first matching row for the material and barcode and prefers vendor_batch over
        /// batch_number. For example, vendor_batch "V1" with batch_number "B1" returns "V1". If
        /// neither is set, it returns "".
        /// </summary>
        public string GetBatchDetailForMaterialWithBarcode(string materialNumber, string barcode)
        {
            string batchNumber = string.Empty;
            string sqlQuery = @"Select * 
                                        From DeliveryItemActual Where material_id = (Select id from material Where material_number = ?) 
                                        AND barcode = ? 
                                        AND (batch_number is not null OR vendor_batch is not Null) ";
            DeliveryItemActual batchDetail = Db.Query<DeliveryItemActual>(sqlQuery, materialNumber, barcode).FirstOrDefault();
            if (batchDetail != null)
            {
                if (!string.IsNullOrEmpty(batchDetail.vendor_batch))
                {
                    batchNumber = batchDetail.vendor_batch;
                }
                else if (!string.IsNullOrEmpty(batchDetail.batch_number))
                {
                    batchNumber = batchDetail.batch_number;
                }
            }
            return batchNumber;
        }

        public string GetVariableVolumeDetailForMaterialWithBarcode(string materialNumber, string barcode)
        {
            // The cast to text lets the scalar be read as a string. The coalesce test drops both
            // NULL and empty volumes.
            string sqlQuery = @"Select cast(variable_volume as text)  
                                        From DeliveryItemActual Where material_id = (Select id from material Where material_number = ?) 
                                        AND barcode = ? 
                                        AND coalesce(variable_volume, '') != '' ";
            // Yields the first matching volume. A null result is turned into an empty string
            // below.
            string variableVolume = Db.ExecuteScalar<String>(sqlQuery, materialNumber, barcode);
            if (!string.IsNullOrEmpty(variableVolume))
            {
                return variableVolume;
            }
            else
            {
                return string.Empty;
            }
        }

        public void DeleteBatchInforFromDB(int directDeliveryItemID, string deliveryNumber)
        {
            // Removes the single DeliveryItemActual row whose pk equals the given id.
            Db.Table<DeliveryItemActual>().Delete(s => s.pk == directDeliveryItemID);
        }

        public void deleteBatchForBarcode(int materialID, int deliveryId, string barcode, string materialType)
        {
            // Only rows with a non-empty batch_number are removed. Rows for the same barcode that
            // carry only vendor_batch or a volume are kept. Material type and barcode are bound as
            // parameters.
            string deleteString = string.Format(@"DELETE FROM DeliveryItemActual WHERE material_id = '{0}' AND delivery_id = {1} AND material_type = ? AND barcode = ? AND coalesce(batch_number, '') != '' ", materialID, deliveryId);
            Db.Execute(deleteString, materialType, barcode);
        }

        public DeliveryItemPlanned GetDeliveryItemPlanned(int materialId)
        {
            // Loads the whole DeliveryItemPlanned table and filters it in memory. Returns the
            // first planned row for the material in any delivery.
            var deliveryItemPlannedList = Db.Table<DeliveryItemPlanned>().ToList();
            return  deliveryItemPlannedList.Where(dd => dd.material_id == materialId).FirstOrDefault();
        }

        /// <summary>
        /// A blocked batch gives the same empty string as an unknown batch, because the query
        /// requires is_blocked = 0.
        /// </summary>
        public string GetExpiryDateForBatch(string batchNumber)
        {
            string batchExpiryDate = string.Empty;
            string sqlQuery = "Select * from Batch WHERE batch_number = ? AND is_blocked = 0 ";
            var batch = Db.Query<Batch>(sqlQuery, batchNumber).FirstOrDefault();
            if (batch != null)
            {
                batchExpiryDate = batch.batch_expiry_date;
            }
            return batchExpiryDate;
        }
        public List<string> GetBatchListFromDB()
        {
            // Only batch_number is selected, so each Batch object has just that field filled
            // before it is projected to strings.
            string sqlQuery = string.Format("Select distinct batch_number From Batch");
            List<Batch> batchList = Db.Query<Batch>(sqlQuery).ToList();
            if (batchList != null)
            {
                return batchList.Select(t => t.batch_number).ToList();
            }
            else
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Lists the non-return actual rows of material type 'n' or 'h' for the material and
        /// delivery. Each row has a batch or vendor batch and a null or empty barcode.
        /// </summary>
        public List<DeliveryItemActual> GetBatchNumberForNICC(int materialID, string deliveryNumber)
        {
            List<DeliveryItemActual> batchItems = new List<DeliveryItemActual>();
            int deliveryId =  GetDeliveryIdByNumber(deliveryNumber);
            string sqlQuery = string.Format(@"Select * 
                                        FROM DeliveryItemActual Where material_id = {0} AND delivery_id = {1} 
                                        AND material_type in('n','h') AND is_return = 0
                                        AND (coalesce(batch_number, '') != '' OR coalesce(vendor_batch, '') != '')
                                        AND coalesce(barcode, '') == '' ", materialID, deliveryId);
            var result = Db.Query<DeliveryItemActual>(sqlQuery).ToList();
            return result;
        }

        /// <summary>
        /// Same row scope as the batch list, but it keeps rows whose variable_volume is neither
        /// NULL, empty nor the text '0.0'.
        /// </summary>
        public List<DeliveryItemActual> GetVariableVolumeForNICC(int materialID, string deliveryNumber)
        {
            List<DeliveryItemActual> batchItems = new List<DeliveryItemActual>();
            int deliveryId =  GetDeliveryIdByNumber(deliveryNumber);
            string sqlQuery = string.Format(@"Select *  
                                        FROM DeliveryItemActual Where material_id = {0} AND delivery_id = {1} 
                                        AND material_type in('n','h') AND is_return = 0
                                        AND (coalesce(variable_volume, '') != '' AND variable_volume != '0.0' )
                                        AND coalesce(barcode, '') == '' ", materialID, deliveryId);
            var result = Db.Query<DeliveryItemActual>(sqlQuery).ToList();
            return result;
        }

        public bool ValidateVendorBatchManagement(string materialNumber)
        {
            // coalesce makes a NULL flag count as 0, so it gives false, as an unknown material
            // does.
            string sqlQuery = "Select coalesce(is_vendor_batch_number, 0) from material where material_number = ?";
            if (Db.ExecuteScalar<int>(sqlQuery, materialNumber) == 1)
            {
                return true;
            }
            return false;
        }

        public bool ValidateMaterialForIsSerialNumber(string materialNumber)
        {
            // NULL is read as 0 here as well. Only an is_hardgood_serial_number of 1 gives true.
            string sqlQuery = "Select coalesce(is_hardgood_serial_number, 0) from material where material_number = ?";
            if (Db.ExecuteScalar<int>(sqlQuery, materialNumber) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same filter as the list overload, but takes a delivery id directly and
        /// concatenates the rows. For example, rows (B1, qty 5) and (vendor V2, no batch, qty 3)
        /// give "B1,5;V2,3;". No rows give "".
        /// </summary>
        public string GetBatchNumberForNICC(int materialID, int deliveryId)
        {
            string batchString = string.Empty;
            List<DeliveryItemActual> batchItems = new List<DeliveryItemActual>();
            string sqlQuery = string.Format(@"Select batch_number, vendor_batch, quantity_actual  
                                from DeliveryItemActual Where material_id = {0} AND delivery_id = {1} 
                                AND material_type in('n','h') AND is_return = 0 
                                AND (coalesce(batch_number, '') != '' OR coalesce(vendor_batch, '') != '') AND coalesce(barcode, '') == '' ", materialID, deliveryId);
            batchItems = Db.Query<DeliveryItemActual>(sqlQuery).ToList();
            if (batchItems != null && batchItems.Count>0)
            {
                foreach (DeliveryItemActual batchItem in batchItems)
                {
                    if (!string.IsNullOrEmpty(batchItem.batch_number))
                    {
                        // Each quantity is joined in by string concatenation, so it is formatted
                        // with the current culture.
                        batchString = batchString + batchItem.batch_number + "," + batchItem.quantity_actual + ";";
                    }
                    else
                    {
                        batchString = batchString + batchItem.vendor_batch + "," + batchItem.quantity_actual + ";";
                    }
                }
            }
            return batchString;
        }

        /// <summary>
        /// Builds "volume,quantity;" pairs from the same rows as GetVariableVolumeForNICC(int,
        /// string). For example, volume 2.5 with quantity 4 gives "2.5,4;".
        /// </summary>
        public string GetVariableVolumeForNICC(int materialID, int deliveryId)
        {
            string variableVolumeString = string.Empty;
            List<DeliveryItemActual> batchItems = new List<DeliveryItemActual>();
            string sqlQuery = string.Format(@"Select variable_volume, quantity_actual  
                                from DeliveryItemActual Where material_id = {0} AND delivery_id = {1} 
                                AND material_type in('n','h') AND is_return = 0 
                                AND (coalesce(variable_volume, '') != '' AND variable_volume != '0.0' ) AND coalesce(barcode, '') == '' ", materialID, deliveryId);
            batchItems = Db.Query<DeliveryItemActual>(sqlQuery).ToList();
            if (batchItems != null && batchItems.Count > 0)
            {
                foreach (DeliveryItemActual batchItem in batchItems)
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(batchItem.variable_volume)))
                    {
                        // The volume is formatted with the invariant culture, so its decimal
                        // separator is always '.', whatever the device locale.
                        variableVolumeString = variableVolumeString + batchItem.variable_volume.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + batchItem.quantity_actual + ";";
                    }
                    else
                    {
                        variableVolumeString = variableVolumeString + batchItem.variable_volume.ToString() + "," + batchItem.quantity_actual + ";";
                    }
                }
            }
            return variableVolumeString;
        }

        public void DeleteBatchNumberForNICC(int materialID, string deliveryNumber)
        {
            int deliveryId = GetDeliveryIdByNumber(deliveryNumber);
            // The WHERE clause matches the GetBatchNumberForNICC filter, so this removes exactly
            // the rows those methods list for the delivery.
            string sqlQuery = string.Format(@"Delete from 
                                    DeliveryItemActual Where material_id = {0} 
                                    AND delivery_id = {1} AND material_type in('n','h') AND is_return = 0 
                                    AND (coalesce(batch_number, '') != '' OR coalesce(vendor_batch, '') != '') AND coalesce(barcode, '') == '' ", materialID, deliveryId);
            Db.Execute(sqlQuery);
        }

        public int GetBatchPrimaryKeyValue(string tableName)
        {
            // Returns the id of the first row when the named table is sorted by id descending,
            // that is, its highest id. The table name is formatted into the quoted text.
            return Db.ExecuteScalar<int>(String.Format("SELECT id FROM '{0}' ORDER BY id DESC LIMIT 1", tableName));
        }

        public int GetBatchPrimaryKeyFromBatchType(string batchtype)
        {
            // Reads the id of the first Batch row of the given batch_type.
            return Db.ExecuteScalar<int>("SELECT id FROM Batch WHERE batch_type = ?", batchtype);
        }

        public string GetBatchNumber(string batchtype)
        {
            // Reads the batch_number of the first Batch row of the given batch_type.
            return Db.ExecuteScalar<string>("SELECT batch_number FROM Batch WHERE batch_type = ?", batchtype);
        }

        public Batch GetBatchDetais(string batchtype)
        {
            string sqlQuery = "Select * from Batch WHERE batch_type = ?";
            // Returns the first full Batch row of the type, or null when there is none.
            return Db.Query<Batch>(sqlQuery, batchtype).FirstOrDefault();
        }

        public int UpsertBatchData(Batch batchData)
        {
            // Inserts the Batch row, or replaces the one with the same primary key.
            return Db.InsertOrReplace(batchData);
        }
    }
}
