/*
 * Validates batch numbers against the DeliverCylinder configuration and relays batch and
 * variable-volume queries to a BatchManagementDA created per instance. ValidateBatchNumber throws
 * an exception with a localized message at the first rule a batch number breaks, and returns
 * "Valid" otherwise. The NICC getters flatten the rows they fetch into one "value,quantity" entry
 * per row, joined by semicolons. Material id and primary key lookups build a new DataAccessManager
 * on each call instead of using the field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;



namespace Draravo.LiMA_NG.Business.Inventory
{
    public class BatchManagementManager
    {
        BatchManagementDA batchManagementDAInstance ;
        public BatchManagementManager()
        {
            batchManagementDAInstance = new BatchManagementDA();
        }

        /// <summary>
        /// Order matters: the numeric test runs first, and only when batches are both numeric and
        /// mandatory. The length test then runs only when batches are mandatory. When batches are
        /// not mandatory, any input returns "Valid".
        /// </summary>
        public string ValidateBatchNumber(string batchNumber)
        {
            string result = string.Empty;

            // perform the batch number validations here
            // 1. CHECK WHETHER THE BATCH ENTERY IS MANDATORY
            // 2. CHECK WHETHER THE BATCH NUMBER SHOULD BE NUMERIC OR NOT
            // 3. CHECK WHETHER MAX NUMBER OF CHARCTERS ARE MATCHED OR NOT
            try
            {
                bool blnIsBatchMandatory = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "BatchIsMandatory", "Yes");
                bool blnBatchIsNumeric = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "BatchIsNumeric", "Yes");
                // Holds one or more allowed lengths separated by semicolons, for example "6;8".
                String blnBatchMaxLength = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "BatchNbrLength");

                Decimal IntsBatchMaxLength;
                // Decimal.TryParse also accepts forms such as "12.5" or "-3", so this test checks
                // that the text parses as a number, not that it is all digits.
                if ((blnBatchIsNumeric & blnIsBatchMandatory) && (!Decimal.TryParse(batchNumber, out IntsBatchMaxLength)))
                {
                    throw new Exception(LNGResourceManager.Instance.GetString("BatchNumberMustBeANumber"));
                }

                if (blnIsBatchMandatory)
                {
                    var strBathLengthChecklist = blnBatchMaxLength.ToString().Split(';').ToList();

                    if ((strBathLengthChecklist.Count > 0) & blnIsBatchMandatory)
                    {
                        // Only the first two entries are compared. Example with "6;8": "12345678"
                        // matches the second entry and passes, while "1234567" matches neither and
                        // throws with the message followed by "6 or 8".
                        if (strBathLengthChecklist.Count > 1)
                        {
                            // The batch length must equal a configured length exactly.
                            if (strBathLengthChecklist[0].Trim() != batchNumber.Length.ToString())
                            {
                                if (strBathLengthChecklist[1].Trim() != batchNumber.Length.ToString())
                                {
                                    string availableBatchLenghts = blnBatchMaxLength.ToString().Replace(";", " or ");
                                    throw new Exception(LNGResourceManager.Instance.GetString("BatchNumberLength") + availableBatchLenghts);
                                }
                            }
                        }
                        else
                        {
                            // A single configured value must equal the length exactly; for
                            // example, "10" accepts only ten-character batch numbers.
                            if (strBathLengthChecklist[0].Trim() != batchNumber.Length.ToString())
                            {
                                string availableBatchLenghts = blnBatchMaxLength.ToString().Replace(";", " or ");
                                throw new Exception(LNGResourceManager.Instance.GetString("BatchNumberLength") + availableBatchLenghts);
                            }
                        }
                    }
                }
                result = "Valid";
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }
        public int GetDeliveryIdByNumber(string deliveryNumberOfMaterial)
        {
            return batchManagementDAInstance.GetDeliveryIdByNumber(deliveryNumberOfMaterial);
        }

        /// <summary>
        /// deliveryNumber defaults to null and is passed on to the data layer as given.
        /// </summary>
        public bool CheckForBatchEntery(string material_number, string deliveryNumber = null )
        {
            return batchManagementDAInstance.CheckForBatchEntery(material_number, deliveryNumber);
        }
        /// <summary>
        /// Makes the same data call as ValidateBatchManagement below.
        /// </summary>
        public bool  CheckMaterialForBatchManaged(string material_number)
        {            
            return batchManagementDAInstance.ValidateBatchManagement(material_number);
        }
        
        public bool CheckForBatchEnteryForbarcode(string material_number, string  barcode)
        {

            return batchManagementDAInstance.CheckForBatchEnteryForbarcode(material_number, barcode);
        }
        public string GetBatchDetailForMaterialWithBarcode(string materialNumber , string barcode )
        {
            return batchManagementDAInstance.GetBatchDetailForMaterialWithBarcode(materialNumber, barcode);
        }
        public string GetVariableVolumeDetailForMaterialWithBarcode(string materialNumber, string barcode)
        {
            return batchManagementDAInstance.GetVariableVolumeDetailForMaterialWithBarcode(materialNumber, barcode);
        }
        
        public int GetMaterialIDByNumber(string materialNumber)
        {
            return new DataAccessManager().GetMaterialIDByNumber(materialNumber);
        }

        public bool ValidateVendorBatchManagement(string materialNumber)
        {
            return (batchManagementDAInstance.ValidateVendorBatchManagement(materialNumber));
        }

        public string GetBatchNumberForNICC(int materialID,string deliveryNumber)
        {
            List<DeliveryItemActual> batchNumbersAndQuant= batchManagementDAInstance.GetBatchNumberForNICC(materialID,deliveryNumber);
            // Each row becomes "batch_number,quantity_actual". For example, rows (B1, 2) and (B2,
            // 3) give "B1,2;B2,3", and no rows give an empty string.
            string batchNumbers = string.Join(";", batchNumbersAndQuant.Select(item => {
                var li = new List<string>();
                li.Add(item.batch_number + "," + item.quantity_actual);
 
                return li;
            }).SelectMany(item => item));
            return batchNumbers;
        }
        public string GetVariableVolumeForNICC(int materialID, string deliveryNumber)
        {
            List<DeliveryItemActual> batchNumbersAndQuant = batchManagementDAInstance.GetVariableVolumeForNICC(materialID, deliveryNumber);
            // Same format with variable_volume in place of the batch number, for example
            // "1.5,4;2,1".
            string batchNumbers = string.Join(";", batchNumbersAndQuant.Select(item => {
                var li = new List<string>();
                li.Add(item.variable_volume.ToString() + "," + item.quantity_actual);

                return li;
            }).SelectMany(item => item));
            return batchNumbers;
        }
        public void DeleteBatchNumberForNICC(int materialID, string deliveryNumber)
        {
            batchManagementDAInstance.DeleteBatchNumberForNICC(materialID,deliveryNumber); 
        }


        public int GetPrimaryKeyValue(string tableName)
        {
            return new DataAccessManager().GetPrimaryKeyValue(tableName);
        }
        /// <summary>
        /// Reads only the mandatory flag, the same key that ValidateBatchNumber checks first.
        /// </summary>
        public bool ValidateBatchNumberMandatory()
        {
            return ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "BatchIsMandatory", "Yes");
        }
        public bool ValidateBatchManagement(string materialNo)
        {
            return batchManagementDAInstance.ValidateBatchManagement(materialNo);  
        }
    }
}
