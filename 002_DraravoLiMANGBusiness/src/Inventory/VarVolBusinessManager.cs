/*
 * Validates and stores variable-volume entries for a material on a delivery. An entered volume is
 * accepted when it falls inside a band around the material's typical volume, widened by the
 * VariableVolumePercentageVariance setting. Each public validation method returns a dictionary
 * with exactly one entry, keyed by ValidationType with a localized message or result. The two
 * submit methods read the material number, delivery number, unit and barcode from an Android
 * Bundle, resolve ids through DataAccessManager, and build DeliveryItemActual rows with
 * CreateDeliveryItem before upserting them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draravo.LiMA_NG.DataAccess;
using static Draravo.LiMA_NG.Common.CommonBase;
using Android.OS;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Business.Inventory
{
    public class VarVolBusinessManager
    {
        private DataAccessManager daManager;
         
        public VarVolBusinessManager()
        {
            daManager = new DataAccessManager();
        }

        /// <summary>
        /// Returns true when the entered volume lies inside the band, with both limits inclusive.
        /// For example, typical volume 50 and 10 percent give limits 45 and 55, so "45" and "55"
        /// pass and "55.5" fails. A non-numeric string makes Convert.ToSingle throw.
        /// </summary>
        public bool ValidateVariableVolume(string varVolQuantity, float typicalVolume, float varInPercent)
        {
            float actualVariableVolume = System.Convert.ToSingle(varVolQuantity);
            float topLimit = typicalVolume + ((varInPercent * typicalVolume) / 100);
            float lowerLimit = typicalVolume - ((varInPercent * typicalVolume) / 100);

            return actualVariableVolume >= lowerLimit && actualVariableVolume <= topLimit;
        }

        public float GetTypicalVolume(string materialNumber)
        {
            return daManager.GetTypicalVolume(materialNumber);
        }

        /// <summary>
        /// Checks in order: an empty string gives VarVolMandatory, a value of zero or less gives
        /// BatchQtyCanNotZeroMessage, and then the tolerance band decides between OK and
        /// VarVolErrorMsg. The method returns at the first failure, so only one message is ever
        /// produced.
        /// </summary>
        public Dictionary<ValidationType, string> IsValidInput(string varVol, string materialNumber)
        {
            Dictionary<ValidationType, string> errList = new Dictionary<ValidationType, string>();
            if (string.IsNullOrEmpty(varVol))
            {
                errList.Add(ValidationType.Error, LNGResourceManager.Instance.GetString("VarVolMandatory"));
                return errList;
            }

            if (System.Convert.ToSingle(varVol) <= 0)
            {
                errList.Add(ValidationType.Error, LNGResourceManager.Instance.GetString("BatchQtyCanNotZeroMessage"));
                return errList;
            }

            float typicalVolume = GetTypicalVolume(materialNumber);
            // The variance percentage is read as a string from configuration and converted. A
            // missing or non-numeric setting makes this conversion throw.
            float varPercent = System.Convert.ToSingle(ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "VariableVolumePercentageVariance"));

            if (ValidateVariableVolume(varVol, typicalVolume, varPercent))
            {
                errList.Add(ValidationType.OK, LNGResourceManager.Instance.GetString("Ok"));
                return errList;
            }
            errList.Add(ValidationType.Error, LNGResourceManager.Instance.GetString("VarVolErrorMsg"));
            return errList;
        }

        public List<DeliveryItemActual> GetVariableVolumeForMaterial(string materialId, string deliveryId)
        {
            return daManager.GetVariableVolumeForMaterial(materialId, deliveryId); 
        }

        public float GetVariableVolume(string materialId, string deliveryId, string barcode)
        {
            return daManager.GetVariableVolume(materialId, deliveryId, barcode);
        }

        /// <summary>
        /// Stores one ICC item whose variable volume is the entered value and whose quantity is 1.
        /// On success the result is FinishedWithResult with the material's description.
        /// Whitespace-only input counts as empty, and values of zero or less get VarVolErrorMsg.
        /// </summary>
        public Dictionary<ValidationType, string> ProcessVarVolIccOnSubmit(string varVolQuantity, Bundle arguments)
        {
            Dictionary<ValidationType, string> errList = new Dictionary<ValidationType, string>();
            if (string.IsNullOrEmpty(varVolQuantity) || string.IsNullOrWhiteSpace(varVolQuantity))
            {
                errList.Add(ValidationType.Error, LNGResourceManager.Instance.GetString("errMandTitle"));
                return errList;
            }

            if (System.Convert.ToSingle(varVolQuantity) <= 0)
            {
                errList.Add(ValidationType.Error, LNGResourceManager.Instance.GetString("VarVolErrorMsg"));
                return errList;
            }

           int materialId = System.Convert.ToInt32(daManager.GetMaterialID(arguments.GetString("material_number")));
            // The delivery number may carry a prefix before a dash: "ABC - 123" yields "123",
            // while "123" is used as is. With several dashes, only the second segment is taken.
            string[] deliveryTemp = arguments.GetString("deliveryNumber").Split('-');
            string deliveryNumber = deliveryTemp.Length > 1 ? deliveryTemp[1].Trim() : deliveryTemp[0];
            int deliveryId = daManager.GetDeliveryId(deliveryNumber);

            float typicalVolume = GetTypicalVolume(arguments.GetString("material_number"));
            float varPercent = System.Convert.ToSingle(ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "VariableVolumePercentageVariance"));

            if (ValidateVariableVolume(varVolQuantity, typicalVolume, varPercent))
            {
                DeliveryItemActual deliveryItem = CreateDeliveryItem(System.Convert.ToSingle(varVolQuantity), 1, arguments, materialId, deliveryId);
                if(deliveryItem != null)
                    daManager.UpsertDeliveryItemActual(deliveryItem);
                // The description lookup is used without a null check, so the material must have a
                // text row by this point.
                MaterialText materialData = daManager.GetMaterialDescrption(materialId);
                errList.Add(ValidationType.FinishedWithResult, materialData.description);
                return errList;
            }

            errList.Add(ValidationType.Error, LNGResourceManager.Instance.GetString("VarVolErrorMsg"));
            return errList;
        }
         
        /// <summary>
        /// Accepts a list of volume/quantity pairs for a non-ICC material. The sum of the
        /// quantities must match actualQuantity before any item is stored. An empty list gives
        /// EnterVarVol, and a mismatch gives QuantityDifferMessageForBatch.
        /// </summary>
        public Dictionary<ValidationType, string> ProcessVarVolOnSubmit(List<VarVolNiccItem> vvNiccItem, string actualQuantity, Bundle arguments)
        {
            Dictionary<ValidationType, string> errList = new Dictionary<ValidationType, string>();
            if (vvNiccItem.Count > 0)
            {
                string volSum = string.Empty;
                // A zero sum leaves volSum empty, so it can only match an empty actualQuantity.
                if (vvNiccItem.Sum(item => item.quantity) != 0)
                {
                    volSum = System.Convert.ToString(vvNiccItem.Sum(item => item.quantity));
                }

                // The comparison is on strings, not numbers: a sum of 3 formats as "3", which
                // matches "3" but not "3.0".
                if (actualQuantity.Equals(volSum))
                {
                    int materialId = System.Convert.ToInt32(daManager.GetMaterialID(arguments.GetString("material_number")));
                    string[] deliveryTemp = arguments.GetString("deliveryNumber").Split('-');
                    string deliveryNumber = deliveryTemp.Length > 1 ? deliveryTemp[1].Trim() : deliveryTemp[0];
                    int deliveryId = daManager.GetDeliveryId(deliveryNumber);

                    // One row is upserted per pair. Each row gets its id from CreateDeliveryItem,
                    // which reads the primary key fresh after the previous item's upsert.
                    foreach (VarVolNiccItem item in vvNiccItem)
                    {
                        DeliveryItemActual deliveryItem = CreateDeliveryItem(item.varVolume, item.quantity, arguments, materialId, deliveryId);
                        if(deliveryItem != null)
                            daManager.UpsertDeliveryItemActual(deliveryItem);
                    }
                    
                    bool confirmBatch = ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "DirectDeliveryBatchKey", "Yes");
                    bool askForBatch = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AskForBatchNbr", "Yes");
                    // The material lookup is dereferenced directly, so the material number in the
                    // Bundle must resolve to a material.
                    bool isBatchManagedMaterial = daManager.GetMaterial(arguments.GetString("material_number")).batch_management == 1;

                    // OK is returned only when both settings are "Yes" and the material is batch
                    // managed. Otherwise the result is FinishedWithResult with an empty string.
                    if (!(confirmBatch & askForBatch & isBatchManagedMaterial)) // If any of these cond is false, we return blank
                    {
                        errList.Add(ValidationType.FinishedWithResult, string.Empty);
                        return errList;
                    }

                    errList.Add(ValidationType.OK, LNGResourceManager.Instance.GetString("Ok"));
                    return errList;
                }
                errList.Add(ValidationType.Error, LNGResourceManager.Instance.GetString("QuantityDifferMessageForBatch"));
                return errList;
            }
            errList.Add(ValidationType.Error, LNGResourceManager.Instance.GetString("EnterVarVol"));
            return errList;
        }

        /// <summary>
        /// Builds an unsaved row for the given volume and quantity, with a new id equal to the
        /// table's primary key value plus one. The planned quantity is set to "0" and is_confirmed
        /// to null.
        /// </summary>
        private DeliveryItemActual CreateDeliveryItem(float varVol, float varVolQuantity, Bundle arguments, int materialId, int deliveryId)
        {
            arguments.GetString("material_number");
            string uom = arguments.GetString("UOM");
            int isBarcodeScaned = arguments.GetInt("isBarcodeScaned");
            string barcodeEntry = arguments.GetString("barcodeEntry");

            DeliveryItemActual item = new DeliveryItemActual();
            int deliveryActualItemId = daManager.GetPrimaryKeyValue("DeliveryItemActual") + 1;
            item.id = deliveryActualItemId;
            item.material_id = materialId;
            item.barcode = barcodeEntry;
            item.is_scanned = isBarcodeScaned;
            item.material_uom = uom;
            item.is_confirmed = null;

            item.variable_volume = varVol;
            item.isVariableVolume = true;

            item.quantity_actual = System.Convert.ToString(varVolQuantity);
            item.delivery_id = deliveryId;
            // The material_type flag is "n" when no barcode was entered and "i" when one was.
            item.material_type = (string.IsNullOrWhiteSpace(barcodeEntry)) ? "n" : "i";
            item.reason_code_id = -1;
            item.quantity_planned = "0";
            item.difot_reason_code_id = 0;
            // The timestamp is the local time formatted with the current culture's default format.
            item.time_stamp = System.DateTime.Now.ToString();
            item.is_return = 0;
            return item;
        }
    }
}
