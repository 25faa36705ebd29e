/*
 * Validates a scanned item against a trip delivery and posts it into the delivery and the vehicle
 * load, returning a controller result that tells the flow what to do next: finish, show a message,
 * ask a question or move to another step. ProcessAccuracyCheck resolves a material from the
 * barcode through the data access layer and compares it with the delivery's planned items.
 * ProcessDataAccuracyCheck either routes to the accuracy check step or derives the material from
 * backend cylinder or batch data, with expiry and status checks. Both then call
 * AddICCBarcodeToDelivery and UpdateLoadItem or InsertLoadItemOnReturn, which change the shared
 * delivery DTO and the load tables. FindMinDateForExpiryCheck supplies the earliest cylinder
 * expiry date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Globalization;
using Draravo.LiMA_NG.Database;
using Serilog;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Resolves the scanned barcode to a material and picks one of five outcomes. A planned
        /// item on a return is posted and finished. A planned item on a supply goes to the
        /// AddMaterial step. An unplanned return shows a popup. An unplanned supply is checked
        /// against the load quantity. If no material is found, the manual add popup is shown. The
        /// data argument is expected to be a TripDeliveryProcessingDto.
        /// </summary>
        private LNGControllerResult ProcessAccuracyCheck(object data)
        {
            TripDeliveryProcessingDto deliveryData = data as TripDeliveryProcessingDto;            
            // The return flag is passed in, so the same barcode can resolve differently for supply
            // and return; an empty result goes to the manual add branch at the bottom.
            string materialNumber = dataAccessManager.GetAccuracyMaterial(deliveryData.Barcode, deliveryData.IsReturn);            
            if (!string.IsNullOrEmpty(materialNumber))
            {
                bool isMaterialFoundInDelivery = false;
                // If no planned item has this number, the null-conditional and the coalesce give
                // 0, so a planned item whose material_id is 0 also counts as not found.
                int materialId = deliveryData.TripDelivery.DeliveryItemPlanned.FirstOrDefault(item => item.material_number == materialNumber)?.material_id ?? 0;
                if (materialId != 0)
                {
                    isMaterialFoundInDelivery = true;
                }
                if (isMaterialFoundInDelivery)
                {
                    if (deliveryData.IsReturn)
                    {
                        deliveryData.MaterialNumber = materialNumber;
                        deliveryData.MaterialId = materialId;
                        deliveryData.IsFromAddMaterial = true;
                        // IsFromAddMaterial and the material fields are set first, so
                        // AddICCBarcodeToDelivery sees them; the DTO it returns replaces the local
                        // one and is the one sent back in the result.
                        deliveryData = AddICCBarcodeToDelivery(deliveryData);
                        // The existence check uses the uppercased number, while the update or
                        // insert gets the number as resolved. A count above 0 adds one unit to the
                        // existing load row, with the third argument as the return flag, as at
                        // 116. Otherwise a new return load row with quantity 1 is inserted.
                        int loadCount = dataAccessManager.CheckMaterialExistsInLoadItem(materialNumber.ToUpper());
                        if (loadCount > 0)
                        {
                            UpdateLoadItem(materialNumber, 1, 1, false);
                        }                        
                        else
                        {
                            dataAccessManager.InsertLoadItemOnReturn(materialNumber, 1);
                        }
                        return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, deliveryData);
                    }
                    else
                    {
                        // On supply, a planned item is not posted here; the load and delivery are
                        // left unchanged, and the AddMaterial step gets the resolved number and
                        // ID.
                        deliveryData.MaterialNumber = materialNumber;
                        deliveryData.MaterialId = materialId;
                        return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.Ok, "AddMaterial", deliveryData);
                    }
                }
                else if (deliveryData.IsReturn)
                {
                    // An unplanned return is only logged and offered to the user through the
                    // ShowAddMaterial popup; neither the load nor the delivery is changed at this
                    // point.
                    NGLog.Logger().Information("Unplanned item added in delivery " + deliveryData.TripDelivery.delivery_number +
                                                " in direction Return.Material number - " + materialNumber + " determined by system.");

                    deliveryData.MaterialNumber = materialNumber;
                    deliveryData.Message = LNGResourceManager.Instance.GetString("AddMaterialManuallyPopup");
                    return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowAddMaterial", deliveryData);
                }
                else
                {
                    // materialId is 0 when this branch is reached, so the ID is looked up by
                    // number here.
                    if (materialId == 0)
                    {
                        materialId = dataAccessManager.GetMaterialIDByNumber(materialNumber);
                    }

                    // The load quantity decides the outcome. For example, 3 or -1 leads to the
                    // quantity popup, and 0 gives LoadMismatch. Any other negative value matches
                    // neither branch and falls through to DoNothingResult.
                    deliveryData.Quantity = dataAccessManager.CheckForLoadQuantity(materialId);
                    if (deliveryData.Quantity >= 1 || deliveryData.Quantity == -1)
                    {
                        deliveryData.MaterialNumber = materialNumber;
                        deliveryData.Message = LNGResourceManager.Instance.GetString("AddMaterialManuallyPopup");
                        NGLog.Logger().Information("Unplanned item added in delivery" + deliveryData.TripDelivery.delivery_number + " in direction Supply." +
                                                "Material number - " + materialNumber + " determined by system.");

                        return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowQuantityAddMaterial", deliveryData);
                    }
                    else if (deliveryData.Quantity == 0)
                    {
                        // Unlike the other results, this one carries only the material number
                        // string, not the DTO.
                        return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "LoadMismatch", materialNumber);
                    }
                }
            }
            else
            {
                deliveryData.MaterialNumber = materialNumber;
                deliveryData.Message = LNGResourceManager.Instance.GetString("MaterialDeterminationFailedMsg");
                return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowManualAddMaterial", deliveryData);
            }
                
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Posts a material that has already been chosen and reports the DTO with FinishWithResult.
        /// A non-empty batch number marks the item as batch managed before the barcode is added.
        /// The load row changed is the one for SelectedIccMaterial, not MaterialNumber.
        /// </summary>
        private LNGControllerResult ProcessUpdateDelivery(object data)
        {
            TripDeliveryProcessingDto updateData = data as TripDeliveryProcessingDto;
            if (!string.IsNullOrEmpty(updateData.batchNumber))
            {
                updateData.IsBatchManaged = true;
            }
            updateData = this.AddICCBarcodeToDelivery(updateData);
            // The product lookup is blocked on synchronously through Result before the load update
            // runs.
            var productmaterial = Product.GetProductByNumber(updateData.MaterialNumber, false, false, null).Result;
            UpdateLoadItem(updateData.SelectedIccMaterial, 1, updateData.IsReturn == true ? 1 : 0, false);
            return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, updateData);
        }

        /// <summary>
        /// Entry point for a scanned or selected item. When UseAccuracyCheck is on, it only routes
        /// to the AccuracyCheck step. On a NIPP backend with a scanned item and connectivity, the
        /// material comes from Impress cylinder master data or Intouch batch data, or is set to
        /// UNKNOWN. Otherwise the user's selected material is used. The non-UNKNOWN paths then post
        /// returns directly and check supplies against the load and the planned quantity.
        /// </summary>
        private LNGControllerResult ProcessDataAccuracyCheck(object data)
        {
            TripDeliveryProcessingDto objData = data as TripDeliveryProcessingDto;
            // This setting takes priority over every other path, so none of the backend checks
            // below run while it is "Yes".
            bool useAccuracyCheck = ConfigurationManager.Instance.checkByKeyInSection("Common", "UseAccuracyCheck", "Yes");
            string materialNumber = objData.SelectedIccMaterial;            
            if (useAccuracyCheck)
            {
                return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.Ok, "AccuracyCheck", null);
            }
            else if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP && objData.IsScanned == 1 && Convert.ToBoolean(GetContext((int)ProcessFlowConstants.requestContextData.CheckConnectivity)))
            {
                CylinderMaster cylinderMasterData = null;
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    cylinderMasterData = dataAccessManager.getCylinderMasterDataBySerialNum(objData.Barcode);
                }
                
                Model.CylinderBatch.CylinderBatch BatchInfo = null;
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
                {
                    // The async batch lookup is waited on synchronously; BatchInfo is assigned
                    // inside the lambda and is set once Wait returns. A fault surfaces from Wait.
                    Task.Run(async () => 
                    {
                        BatchInfo = await DataAccessManager.GetProductFromBatchData(objData.Barcode);
                    }).Wait();
                }

                // Impress and Intouch are tested separately. If the Impress lookup found nothing,
                // the Intouch branch can still apply, and if neither applies the material becomes
                // UNKNOWN.
                var CheckMinDate = new DateTime?();
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress && cylinderMasterData != null)
                {
                    if (objData.IsReturn == false)
                    {
                        CheckMinDate = FindMinDateForExpiryCheck(cylinderMasterData);

                        // The expiry and status checks run only for supply. A maintenance date in
                        // the past, or equal to now, returns ShowQuestion with the original data
                        // object. The check is skipped when skipCylinderDateExpiry is set, when
                        // the config key is not "Yes", or when the date is empty or holds the
                        // DateTime.MinValue text.
                        if (!objData.skipCylinderDateExpiry && ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "CheckCylinderMaintenanceDate", "Yes")
                         && !String.IsNullOrEmpty(cylinderMasterData.cylinder_inspection_date_next)
                         && !cylinderMasterData.cylinder_inspection_date_next.Contains("0001-01-01") && Convert.ToDateTime(cylinderMasterData.cylinder_inspection_date_next) <= DateTime.Now)
                        {
                            return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowQuestion, null, data);
                        }

                        // Any sub status code other than "01" blocks the cylinder with the
                        // RecallCylinder error, before the expiry date check.
                        if (cylinderMasterData.sub_status_code != "01")
                        {
                            return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("RecallCylinder"));
                        }

                        // CheckMinDate is the earliest of the batch and valve expiry dates; if it
                        // is now or earlier, the cylinder is reported as expired.
                        if (CheckMinDate.HasValue && CheckMinDate <= DateTime.Now)
                        {
                            return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ExpiredCylinder"));
                        }
                    }

                    // Leading zeros are stripped so the number can match the delivery's material
                    // numbers; for example "000012345" becomes "12345". This also runs for
                    // returns, which skip the checks above.
                    objData.MaterialNumber = cylinderMasterData.material_number.TrimStart('0');
                    objData.SelectedIccMaterial = cylinderMasterData.material_number.TrimStart('0');

                    if (!String.IsNullOrEmpty(cylinderMasterData.batch_number))
                    {
                        objData.IsBatchManaged = true;
                        objData.batchNumber = cylinderMasterData.batch_number;
                    }
                }
                else if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch && BatchInfo != null)
                {
                    if (objData.IsReturn== false)
                    {
                        // An expiration date of "00000000" or an empty one is treated as no date,
                        // so no expiry error is raised for it.
                        if (BatchInfo != null && !String.IsNullOrEmpty(BatchInfo.expirationdate) && BatchInfo.expirationdate != "00000000")
                        {
                            var ExpDate = DateTime.ParseExact(BatchInfo.expirationdate, "yyyyMMdd", CultureInfo.InvariantCulture);
                            // Formatting and reconverting keeps only the date at midnight, so a
                            // batch that expires today already counts as expired.
                            if (Convert.ToDateTime(ExpDate.ToString("yyyy-MM-dd")) <= DateTime.Now)
                            {
                                return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ExpiredCylinder"));
                            }
                        }

                        // A container status of "X" blocks the cylinder with BatchCylinderBlocked;
                        // this check runs after the expiry check, so an expired batch reports
                        // expiry first.
                        if (BatchInfo != null && BatchInfo.containerstatus == "X")
                        {
                            return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("BatchCylinderBlocked"));
                        }
                    }

                    // As in the Impress branch, leading zeros are removed from the product code,
                    // and the batch number and expiry are copied only when they are present.
                    objData.MaterialNumber = BatchInfo.productcode.TrimStart('0');
                    objData.SelectedIccMaterial = BatchInfo.productcode.TrimStart('0');

                    if (!String.IsNullOrEmpty(BatchInfo.batchnbr))
                    {
                        objData.IsBatchManaged = true;
                        objData.batchNumber = BatchInfo.batchnbr;
                    }
                    if (!String.IsNullOrEmpty(BatchInfo.expirationdate))
                    {
                        objData.expireDate = BatchInfo.expirationdate;
                    }

                }
                else
                {
                    // The "UNKNOWN" marker is tested at 228 to skip load handling for cylinders
                    // whose material could not be found.
                    objData.MaterialNumber = "UNKNOWN";
                    objData.SelectedIccMaterial = "UNKNOWN";
                }

                // The product lookup for the resolved number is waited on synchronously, with a
                // Material whose icc_container reflects the scan flag, before any load handling.
                Material m = new Material();
                m.icc_container = objData.IsScanned == 1 ? 1 : 0;
                m.material_type = string.Empty;
                Task.Run(async () =>
                {                    
                    await Product.GetProductByNumber(objData.MaterialNumber, true, true, m).ConfigureAwait(false);
                }).Wait();
                

                // Known materials go through the same return and supply handling as the manual
                // path below. UNKNOWN ones are only added to the delivery and finished, without
                // touching the load.
                if (objData.SelectedIccMaterial != "UNKNOWN")
                {
                    if (objData.IsReturn)
                    {
                        objData = AddICCBarcodeToDelivery(objData);
                        int loadCount = dataAccessManager.CheckMaterialExistsInLoadItem(objData.SelectedIccMaterial.ToUpper());
                        if (loadCount > 0)
                        {
                            UpdateLoadItem(objData.SelectedIccMaterial, 1, 1, false);
                        }
                        else
                        {
                            dataAccessManager.InsertLoadItemOnReturn(objData.SelectedIccMaterial, 1);
                        }
                        return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, objData);

                    }
                    else
                    {
                        // A result of 1 lets the scan of one unit go ahead; any other value
                        // returns LoadMismatch with the DTO.
                        int loadMismatch = CheckForLoadMismatch(objData.SelectedIccMaterial, Convert.ToSingle(1));
                        if (loadMismatch == 1)
                        {
                            string scannedMaterial = objData.SelectedIccMaterial.ToUpper();
                            // Sums only supply rows of material type "i" for this material,
                            // without regard to case, and adds the unit being scanned. For
                            // example, planned rows totalling 2 with 2 already delivered give
                            // actual 3 against planned 2, so QuantityMismatch is returned.
                            float actualQty = objData.lstDeliveryProcessingData.Where(s => s.material_number.ToUpper() == scannedMaterial
                            && s.material_type == "i" && s.is_return == 0).Sum(s => Convert.ToSingle(s.quantityActual)) + Convert.ToSingle(1);

                            float plannedQty = objData.lstDeliveryProcessingData.Where(s => s.material_number.ToUpper() == scannedMaterial
                            && s.material_type == "i" && s.is_return == 0).Sum(s => Convert.ToSingle(s.quantityPlanned));
                            // For an item added by hand with no planned quantity, the planned
                            // limit is skipped, because any scan would exceed a planned total of
                            // 0.
                            if (!objData.isManualAddedItem || plannedQty != 0)
                            {
                                if (actualQty > plannedQty)
                                {
                                    return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "QuantityMismatch", objData);
                                }
                            }
                            // The delivery is changed and the load is reduced only after both the
                            // load and the quantity checks pass.
                            objData = AddICCBarcodeToDelivery(objData);
                            UpdateLoadItem(objData.SelectedIccMaterial, 1, objData.IsReturn == true ? 1 : 0, false);
                            return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, objData);
                        }
                        else
                        {
                            return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "LoadMismatch", objData);
                        }
                    }

                }
                else
                {
                    objData = AddICCBarcodeToDelivery(objData);
                    return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, objData);
                }
            }
            else
            {
                // On this manual path the user must have selected a material, so an empty
                // selection stops processing with an error before anything is posted.
                if (string.IsNullOrEmpty(objData.SelectedIccMaterial))
                {
                    return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty,
                                                                LNGResourceManager.Instance.GetString("TempTagSelectItemErrorMessage"));
                }
                if (!string.IsNullOrEmpty(objData.batchNumber))
                {
                    objData.IsBatchManaged = true;
                }
                if (objData.IsReturn)
                {
                    objData = AddICCBarcodeToDelivery(objData);
                    int loadCount = dataAccessManager.CheckMaterialExistsInLoadItem(objData.SelectedIccMaterial.ToUpper());
                    if (loadCount > 0)
                    {
                        UpdateLoadItem(objData.SelectedIccMaterial, 1, 1, false);
                    }
                    else
                    {
                        dataAccessManager.InsertLoadItemOnReturn(objData.SelectedIccMaterial, 1);
                    }
                    return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, objData);

                }
                else
                {
                    int loadMismatch = CheckForLoadMismatch(objData.SelectedIccMaterial, Convert.ToSingle(1));
                    if (loadMismatch == 1)
                    {
                        // materialNumber was read from SelectedIccMaterial at the start, and this
                        // branch has not changed it, so it names the same material as the scanned
                        // path uses.
                        float actualQty = objData.lstDeliveryProcessingData.Where(s => s.material_number.ToUpper() == materialNumber.ToUpper()
                        && s.material_type == "i" && s.is_return == 0).Sum(s => Convert.ToSingle(s.quantityActual)) + Convert.ToSingle(1);

                        float plannedQty = objData.lstDeliveryProcessingData.Where(s => s.material_number.ToUpper() == materialNumber.ToUpper()
                        && s.material_type == "i" && s.is_return == 0).Sum(s => Convert.ToSingle(s.quantityPlanned));
                        if (!objData.isManualAddedItem || plannedQty != 0)
                        {
                            if (actualQty > plannedQty)
                            {
                                return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "QuantityMismatch", objData);
                            }
                        }
                        objData = AddICCBarcodeToDelivery(objData);
                        UpdateLoadItem(objData.SelectedIccMaterial, 1, objData.IsReturn == true ? 1 : 0, false);
                        return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, objData);
                    }
                    else
                    {
                        return LNGControllerBase.GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "LoadMismatch", objData);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the batch expiry date and both valve expiry dates that are present and returns
        /// the earliest one, or null when none is usable. For example, if only the two valve dates
        /// are set, the earlier of those two is returned.
        /// </summary>
        public DateTime? FindMinDateForExpiryCheck(CylinderMaster dates)
        {
            List<DateTime> dateLst = new List<DateTime>();

            // Empty strings and strings containing the DateTime.MinValue text count as unset. Any
            // other text is converted with Convert.ToDateTime in the current culture.
            if (!String.IsNullOrEmpty(dates.batch_expiry_date) && !dates.batch_expiry_date.Contains("0001-01-01"))
            {
                dateLst.Add(Convert.ToDateTime(dates.batch_expiry_date));
            }
            if (!String.IsNullOrEmpty(dates.valve_expiry_date1) && !dates.valve_expiry_date1.Contains("0001-01-01"))
            {
                dateLst.Add(Convert.ToDateTime(dates.valve_expiry_date1));
            }
            if (!String.IsNullOrEmpty(dates.valve_expiry_date2) && !dates.valve_expiry_date2.Contains("0001-01-01"))
            {
                dateLst.Add(Convert.ToDateTime(dates.valve_expiry_date2));
            }

            if (dateLst.Count > 0)
            {
                return dateLst.Min(date => date);
            }

            return null;
        }
    }
}
