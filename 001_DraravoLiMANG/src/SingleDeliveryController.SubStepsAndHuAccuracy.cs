/*
 * Routes each sub-step input of the single-delivery step, keyed by an input-type code, to the
 * handler that does the work and returns its LNGControllerResult; several input types carry a
 * dictionary whose "inputMode" entry picks a second-level handler. Cases that leave the switch
 * through a break, and codes with no case, end in a null result. The handlers share controller
 * state: the current deliveryNumber, the isProcessing flag, flow context values set with
 * SetContext and the SingleDeliveryInfo singleton that holds the handling units. The helpers
 * further down update a scanned actual item and queue the upload transaction for the delivery.
 * They also work out the earliest expiry date of a cylinder and run the recall, expiry and
 * inspection checks on a selected handling unit before it is accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// Handle the controller actions for delivery step
    /// </summary>
    public partial class SingleDeliveryController: LNGControllerBase
    {
        #region Sub-step handling
        /// <summary>
        /// Handles delivery step Sub-steps
        /// </summary>
        /// <param name="what">indicating sub-step (inputtype)</param>
        /// <param name="data">Object type data sent back from the step processor</param>
        private async Task<LNGControllerResult> SingleDeliveryProcessing(int what, object data)
        {
            // Each case either returns straight away or ends in a break. A break reaches the null
            // result at the end, and so does any code that no case matches.
            switch (what)
            {
                case InputType.CYLINDER_SCAN:
                    {
                        return await ProcessSaveNICCBatchData(data as Dictionary<string, object>);
                    }
                case InputType.CANCEL:
                    {
                        // Setting the next step action and then the ADR_DG step type, together
                        // with the NextStep result code, sends the flow to the dangerous-goods
                        // step rather than ending the delivery.
                        SetContext(ProcessFlowConstants.nextStepAction, FlowActionType.PROCESSING);
                        SetContext(ProcessFlowConstants.nextStepType, StepType.ADR_DG);
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.NextStep);
                    }
                case InputType.ITEM_SELECT:
                    {
                       return await ProcessValidateBatchManagement(data as Dictionary<string, object>);
                       
                    }

                case InputType.DELETESAVEDITEMS:
                    {
                        // The current isProcessing flag is sent along with the delete result code,
                        // so the caller knows whether the delete happens during processing.
                        var responseDictionary = new Dictionary<string, object>
                        {
                            { "ResultCode", ProcessFlowConstants.actionResultCode.DeleteAllScanDeliveryItems },
                            { "IsProcessing", isProcessing }
                        };
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, responseDictionary);
                    }
                case InputType.FINALIZE_TAP:
                    {
                        // The flag is cleared before the finalize result is returned. A later
                        // delete request then reports IsProcessing as false.
                        isProcessing = false;
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.FinalizeSingleDelivery);
                    }
                case InputType.RFID:
                    {
                        // The backend type decides which barcode rules apply. A NIPP backend uses
                        // its own validation and the other backends share ValidateBarcode. The
                        // same split is made for manual input below.
                        if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                        {
                            return ValidateBarcodeForNIPP(data as Dictionary<string, object>);
                        }
                        else
                        {
                            return ValidateBarcode(data as Dictionary<string, object>);
                        }


                    }
                case InputType.MANUALINPUT:
                    {
                        if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                        {
                            return await ValidateManualBarcodeFragmentForNIPP(data as Dictionary<string, object>);
                        }
                        else
                        {
                            return ValidateManualBarcodeFragment(data as Dictionary<string, object>);
                        }

                    }
                  
                case InputType.SINGLEDELIVERY_DELETE:
                    {
                        return DeleteSingleDeliveryItems(data as Dictionary<string, object>);
                    }
                case InputType.SINGLE_DELETE:
                    {
                        return ProcessDeleteListItems(data);
                    }
                case InputType.CYLINDER_DELETE:
                    {
                        return ProcessHUBeforeDelete(data);
                       
                    }
                case InputType.CYLINDERBARCODE_BATCHMGT:
                    {
                        return await CheckForCylinderLookUp();
                    }
                case InputType.PALLET_BREAK:
                    {
                        return BreakPalletrForBlockAndRecall(data);

                    }
                
                case InputType.PALLET_DELETE:
                    {
                        return ProcessDeletePalletItem(data);
                    }
                case InputType.CYLINDERINFO_DATACHECK:
                    {
                        return ProcessDataAccuracyCheckForHU(data);
                    }
                case InputType.BATCH_RESULT:
                    {
                        return await AddHuDataToActualItem(data);
                    }
                case InputType.FINALIZE_TAB:
                    {
                        // Reads the stored delivery again by the current number and returns only
                        // its should_be_synchronized value as the result data.
                        var getDel = dataAccessManager.GetDeliveryDataByNumber(deliveryNumber);
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, getDel.should_be_synchronized);
                    }


                case InputType.CYLINDERINFO_START:
                    {
                        return await TriggerGetSerialCall();
                    }
                case InputType.GET_SERIALCALL_MANUAL:
                    {
                        return FillDataForBarcode(data);

                    }
                case InputType.PROCESSING_DELIVERY:
                    {
                        // The data must be a dictionary that holds an inputMode entry. Null data
                        // or a missing key throws before any mode is checked. A mode that matches
                        // no case leaves through the break and ends in a null result.
                        var inputMode = (data as Dictionary<string, object>)[ProcessFlowConstants.inputMode] as string;
                        switch (inputMode)
                        {
                            case Constants.ModeBarcode:
                                {
                                    // In barcode mode, only the NIPP backend awaits its
                                    // asynchronous handler. Every other backend uses the
                                    // synchronous ProcessDeliveryItem.
                                    if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                                    {
                                        return await ProcessDeliveryItemForNIPP(data as Dictionary<string, object>);
                                    }
                                    else
                                    {
                                        return ProcessDeliveryItem(data as Dictionary<string, object>);
                                    }

                                }
                            case Constants.ModeBatch:
                                {
                                    return await ProcessBatchInformation(data as Dictionary<string, object>);
                                }
                            case Constants.ModeClearBatchInformation:
                                {
                                    return await ProcessClearBatchInformation(data as Dictionary<string, object>);
                                }
                            case Constants.ModeGetMaterialType:
                                {
                                    return ProcessGetMaterialType(data as Dictionary<string, object>);
                                }
                            case Constants.ModeCreateOrUpdateActualItem:
                                {
                                    return ProcessCreateOrUpdateActualItem(data as Dictionary<string, object>);
                                }
                            case Constants.ModeConfirmItems:
                                {
                                    return ProcessConfirmItem(data as Dictionary<string, object>);
                                }
                            case Constants.ModeCreateOrUpdateDeliveryProcessingData:
                                {
                                    return ProcessCreateOrUpdateDeliveryProcessingData(data as Dictionary<string, object>);
                                }
                            case Constants.ModeCreateOrUpdateActualItemForImpress:
                                {
                                    return ProcessCreateOrUpdateActualItemForImpress(data as Dictionary<string, object>);
                                }
                        }
                        break;
                    }
                    
                case InputType.ONLINECONTAINERCHECK:
                    {
                        return await ProcessOnlineContainerCheck(data as Dictionary<string, object>);
                    }
                case InputType.MAINSCAN_EVENT:
                    {
                        // The main-scan event handles only the actual-items and material modes.
                        // Any other mode ends in a null result.
                        var Data = data as Dictionary<string, object>;
                        var inputMode = Data[ProcessFlowConstants.inputMode] as string;
                        switch (inputMode)
                        {
                            case Constants.IsModeActualItems:
                                {
                                    return await ProcessDeliveryItemActual(Data);
                                }
                            case Constants.IsModeMaterial:
                                {
                                    return await ProcessAddMaterial(Data);
                                }
                        }
                        break;
                    }
                case InputType.LOAD_BARCODE:
                    {
                        var Data = data as Dictionary<string, object>;
                        var inputMode = Data[ProcessFlowConstants.inputMode] as string;
                        switch (inputMode)
                        {
                            case Constants.IsModeUnknownBarcode:
                                {
                                    // The delivery id is read from the dictionary and converted
                                    // with Convert.ToInt32, so a missing or non-numeric value
                                    // throws.
                                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null,
                                        new CoreBusinessProcessNIPP().GetUnknownBarcode(Convert.ToInt32(Data[SingleDeliveryConstants.DeliveryId])));
                                }
                            case Constants.IsModePurchaseOrder:
                                {
                                    // The delivery number is padded with zeros on the left to 10
                                    // characters before the purchase order is looked up. For
                                    // example, "12345" becomes "0000012345".
                                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null,
                                        process.GetSingleDeliveryPurchaseOrderNumber(deliveryNumber.PadLeft(10, '0')));
                                }

                        }
                        break;
                    }
                case InputType.CLEARSAVEDITEM:
                    {
                        var Data = data as Dictionary<string, object>;
                        var inputMode = Data[ProcessFlowConstants.inputMode] as string;
                        switch (inputMode)
                        {
                            case Constants.IsModeMaterial:
                                {
                                    return await ProcessUpdateMaterial(Data);
                                }
                            case Constants.IsModeDelivery:
                                {
                                    // This mode updates the delivery status and then breaks, so
                                    // the caller gets a null result rather than an OK result.
                                    process.UpdateDeliverStatus(Convert.ToInt32(Data[SingleDeliveryConstants.DeliveryId]));
                                    break;
                                }
                            case Constants.IsModeQuantity:
                                {
                                    // The current items are cast with as, so a value of another
                                    // list type reaches the count handler as null.
                                    return ProcessDeliveryQuantityCount(Data[SingleDeliveryConstants.CurrentItems] as List<SingleDeliveryModel>);
                                }
                            case Constants.IsModeActualQuantity:
                                {
                                    return ProcessActualQuantityCount(Data[SingleDeliveryConstants.CurrentItems] as List<DeliveryItemActual>);
                                }
                            case "PurchaseOrder":
                                {
                                    // The purchase order is stored against the current
                                    // deliveryNumber exactly as it is held, without the padding
                                    // used when it is read in the load-barcode case.
                                    process.UpdateSingleDeliveryPurchaseOrderNumber(Data[SingleDeliveryConstants.PurchaseOrder] as string, deliveryNumber);
                                    return LNGControllerResult.OkResult;
                                }

                        }
                        break;
                    }
                
                case InputType.TRIP_DELIVERY:
                    {
                        // Like the cancel case, this sets a processing action and a step type, but
                        // here it moves the flow to the trip-delivery step.
                        SetContext(ProcessFlowConstants.nextStepAction, FlowActionType.PROCESSING);
                        SetContext(ProcessFlowConstants.nextStepType, StepType.TRIP_DELIVERY);
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.NextStep);
                    }
                case InputType.CONTINUE_SINGLE_DELIVERY:
                    {
                        // Marks on the shared SingleDeliveryInfo that the return to single
                        // delivery comes from the processing screen.
                        SingleDeliveryInfo.Instance.IsFromProcessingScreen = true;
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null,
                                                   ProcessFlowConstants.actionResultCode.ReturnToSingleDelivery);
                    }
                case InputType.PRINT_PREVIEW:
                    {
                        return ProcessPrintPreview();
                    }
                case InputType.FINALIZE_SINGLEDELIVERY:
                    {
                        return ProcessFinalizeDelivery(data as Dictionary<string, object>);
                    }
                case InputType.ADR_BUTTON:
                    {
                        return ProcessADRItems(data as Dictionary<string, object>);
                    }
                case InputType.ADR_CONFIRMATION:
                    {
                        return await ProcessAnswerYes(data);
                    }
                case InputType.NO_ADR_CONFIRMATION:
                    {
                        return ProcessAnswerNo(data);
                    }
                case InputType.ADR_DELETE:
                    {
                        return DeleteADRItems(data as Dictionary<string, object>);
                    }
                case InputType.ADR_PRINT:
                    {
                        return await PrintADRInfo(data as Dictionary<string, object>);
                    }
                case InputType.SINGLE_DELIVERY:
                    {
                        var inputMode1 = (data as Dictionary<string, object>)[ProcessFlowConstants.inputMode] as string;
                        switch (inputMode1)
                        {
                            case Constants.IsModeOnSubmit:
                                {
                                    return await SingleDeliveryProcessingOnSubmit(data as Dictionary<string, object>); 
                                    
                                }
                            case "Done":
                                {
                                    // When no delivery number is held, the context is only cleared
                                    // and the flow returns to single delivery. No status update or
                                    // transaction happens.
                                    if (deliveryNumber != null)
                                    {
                                        // On an Impress backend, the ADR information from the
                                        // shared processing data is written before the status
                                        // changes and before the transaction reads the delivery
                                        // for upload.
                                        if (ConfigurationController.ConfiguredBackendType.IsImpress)
                                        {
                                            UpdateADRInfo(SingleDeliveryInfo.Instance.LstDeliveryProcessingData);
                                        }
                                        
                                        // The status is updated before the transaction is
                                        // generated, so the upload data is read after the status
                                        // change. GenerateTranscation may also pad deliveryNumber
                                        // for later use.
                                        process.UpdateDeliverStatus(Convert.ToInt32((data as Dictionary<string, object>)[SingleDeliveryConstants.DeliveryId]));
                                        await GenerateTranscation();
                                        // The finalize-tab flag and the current context are reset
                                        // only after the transaction has been awaited.
                                        SingleDeliveryInfo.Instance.IsFromFinalizeTab = false;
                                        ClearCurrentContextInfo();
                                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null,
                                                           ProcessFlowConstants.actionResultCode.SingleDelivery);
                                    }
                                    else
                                    {
                                        ClearCurrentContextInfo();
                                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null,
                                                          ProcessFlowConstants.actionResultCode.SingleDelivery);
                                    }
                                }
                        }
                        break;
                    }
                case InputType.DELIVERYITEMPLANNED:
                    {
                        return ProcessGetDeliveryItemPlanned(data as Dictionary<string, object>);
                    }
                case InputType.STARTSCAN:
                    {
                        var _data = data as Dictionary<string, object>;
                        // Starting a scan runs the same status update and transaction generation
                        // as the "Done" mode. It then breaks, so its result is null.
                        process.UpdateDeliverStatus(Convert.ToInt32(_data[SingleDeliveryConstants.DeliveryId]));
                        await GenerateTranscation();
                        break;
                    }
                case InputType.UPDATE_ACTUAL_ITEM_DATA:
                    {
                        return UpDateActualItem(data as Dictionary<string, object>);
                    }
                case (int)SingleDeliveryUserEvent.SelectLayout:
                    {
                        // The delivery note's layout is chosen on the language screen, which reads
                        // the layout type from this context and returns to processing (context 23).
                        SetContext((int)ProcessFlowConstants.actionResultCode.AdrLanguagePrint, "TripDeliveryNG");
                        SetContext(23, "Processing");
                        return GetControllerResult(LNGControllerResult.ResultCode.TRANSITION, null, ProcessFlowConstants.actionResultCode.resultSelectLangage);
                    }
                case (int)SingleDeliveryUserEvent.CustomerInformation:
                    {
                        // The drawer's Customer Details goes back to the customer preview, as the
                        // processing states take resultGoToDetails.
                        return GetControllerResult(LNGControllerResult.ResultCode.TRANSITION, null,
                            new Dictionary<string, object> { { "ResultCode", ProcessFlowConstants.actionResultCode.resultGoToDetails }, { "IsProcessing", isProcessing } });
                    }
            }
            return null;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Saves the edited actual item and copies its material and batch fields onto the matching
        /// actual item of the in-memory delivery. That delivery object is returned, so the screen
        /// sees the change without reloading.
        /// </summary>
        private LNGControllerResult UpDateActualItem(Dictionary<string, object> data)
        {
            var _Data = data[SingleDeliveryConstants.ActualItems] as DeliveryItemActual;
            dataAccessManager.UpdateActualItem(_Data);
            var deliveryData = data[SingleDeliveryConstants.DeliveryData] as Delivery;
            // The match compares each stored barcode with the incoming barcode stripped of leading
            // zeros. For example, "000123" matches "123". First throws when no actual item
            // matches, so the barcode must already be on the delivery.
            var updatedItems = deliveryData.DeliveryItemActual.First(x => x.barcode == _Data.barcode.TrimStart(new char[] { '0' }));
            updatedItems.material_id = _Data.material_id;
            updatedItems.batch_id = _Data.batch_id;
            updatedItems.batch_number = _Data.batch_number;
            // The material number is kept without leading zeros, the same form that the barcode
            // match above relies on.
            updatedItems.material_number = _Data.material_number.TrimStart(new char[] { '0' });
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, deliveryData);
        }

        /// <summary>
        /// Builds the upload transaction for the current delivery from its stored upload details.
        /// The delivery must be readable by deliveryNumber after any padding.
        /// </summary>
        private async Task GenerateTranscation()
        {
            // NIPP deliveries are stored in the same 10-character form (the download keeps the
            // number without its leading zeros).
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5 || ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                // This overwrites the controller's deliveryNumber field, so every later use in the
                // controller sees the padded value. For example, "4711" becomes "0000004711".
                deliveryNumber = deliveryNumber.PadLeft(10, '0');//To handle PO numbers
            }
            // A NIPP backend records the delivery, and every other backend sends a delivery
            // confirmation.
            var transactionType = ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP ? TransactionManager.TransactionType.DELIVERY_RECORD : TransactionManager.TransactionType.DELIVERY_CONFIRM;
            var delivery = dataAccess.GetSingleDeliveryDetailsForUpload(deliveryNumber);
            // When no upload details are found, only an information line is logged. No exception
            // is raised and no transaction is queued.
            if (delivery != null)
            {
                await TransactionManager.Instance.GenerateTransaction(transactionType, delivery);
                NGLog.Logger().Information("Generated transaction for delivery number: " + delivery.delivery_number);
            }
            else
            {
                NGLog.Logger().Information("Not able to generate transaction for delivery");
            }
        }

        /// <summary>
        /// Returns the earliest of the batch expiry date and the two valve expiry dates, or null
        /// when none is set. A date is left out when its string is null, empty or contains
        /// "0001-01-01", the text of DateTime.MinValue. For example, if only the batch date and the
        /// second valve date are set, the earlier of those two is returned.
        /// </summary>
        public DateTime? FindMinDateForExpiryCheck(CylinderMaster dates)
        {
            var expiryDatesList = new List<DateTime>();

            if (!string.IsNullOrEmpty(dates.batch_expiry_date) && !dates.batch_expiry_date.Contains("0001-01-01"))
            {
                // Convert.ToDateTime parses with the current culture and throws on a non-empty
                // string it cannot parse.
                expiryDatesList.Add(Convert.ToDateTime(dates.batch_expiry_date));
            }
            if (!string.IsNullOrEmpty(dates.valve_expiry_date1) && !dates.valve_expiry_date1.Contains("0001-01-01"))
            {
                expiryDatesList.Add(Convert.ToDateTime(dates.valve_expiry_date1));
            }
            if (!string.IsNullOrEmpty(dates.valve_expiry_date2) && !dates.valve_expiry_date2.Contains("0001-01-01"))
            {
                expiryDatesList.Add(Convert.ToDateTime(dates.valve_expiry_date2));
            }

            if (expiryDatesList.Count > 0)
            {
                return expiryDatesList.Min(date => date);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Process Data accuracy for HU
        /// </summary>
        /// <param name="data"></param>
        /// <returns> LNGControllerResult</returns>
        private LNGControllerResult ProcessDataAccuracyCheckForHU(object data)
        {
            var Data = data as Dictionary<string, object>;
            // Every key read here must be present in the dictionary, or the indexer throws
            // KeyNotFoundException.
            var skipCylinderDateExpiry = Convert.ToBoolean(Data["SkipCylinderDateExpiry"]);
            var barcode = Data[SingleDeliveryConstants.SelectedHU] as string;
            var IsScanned = Convert.ToInt32(Data[SingleDeliveryConstants.IsScanned]);
            var section = Convert.ToBoolean(Data["Section"]);
            var itemList = Data["Items"] as List<SingleDeliveryModel>;
            var hUmapping = SingleDeliveryInfo.Instance.HandlingUnits;
            // First throws InvalidOperationException when no handling unit matches, so the barcode
            // must belong to a known handling unit.
            var processingData = hUmapping.First(s => s.package_no.TrimStart(new char[] { '0' }) == barcode || s.internal_hu_number == barcode);
            Dictionary<string, object> vs;
            var recallandExpiryList = new List<string>();
            var recallList = new List<string>();
            var expiryList = new List<string>();
            var CylinderMasterData = new List<CylinderMaster>();

            // The inspection-date check runs only when the configuration check for the LiMATrip
            // section, key CheckCylinderMaintenanceDate and value "Yes" returns true.
            bool checkByKeyInSection = ConfigurationManager.Instance.checkByKeyInSection("LiMATrip","CheckCylinderMaintenanceDate", "Yes");
            var expiryCylinderMaintainenceDateList = new List<string>();


            if (!Convert.ToBoolean(skipCylinderDateExpiry))
            {
                // The cylinder master data is loaded only when the date checks run. Otherwise the
                // list stays empty until the kit-batch check further down loads it.
                CylinderMasterData = dataAccessManager.GetCylinderStatusData();
                if (processingData.packaging_material_type == SingleDeliveryConstants.PalletBarType ||
                    processingData.packaging_material_type == SingleDeliveryConstants.PalletWoodType)
                {
                    if (!section)
                    {
                        // For an unbroken bar or wood pallet outside a section, every unbroken
                        // kit-batch handling unit is checked. Any finding stops the flow with the
                        // "RecallandBlock" result.
                        if (processingData.is_broken == 0)//Pallet not broken
                        {
                            foreach (var item in hUmapping.Where(_ => _.user_kitbatch == 1 && _.is_broken == 0).ToList())
                            {
                                // Units of material type "i" are checked against the cylinder
                                // master by serial number without leading zeros. All other units
                                // are checked only by their batch expiry date.
                                if (item.material_type == "i")
                                {
                                    foreach (var cylInfo in CylinderMasterData)
                                    {
                                        if (cylInfo.serial_number.TrimStart(new char[] { '0' }) == item.serial_number.TrimStart(new char[] { '0' }))
                                        {
                                            var minDate = FindMinDateForExpiryCheck(cylInfo);
                                            // If minDate is null, the lifted comparison with
                                            // DateTime.Now is false, so a cylinder with no usable
                                            // expiry date never counts as expired here.
                                            if (cylInfo.sub_status_code != "01" && minDate < DateTime.Now)
                                            {
                                                // A cylinder goes into exactly one list. It is
                                                // recall-and-expiry when its sub-status is not "01"
                                                // and it has expired, recall when only the
                                                // sub-status differs, and expiry when only the date
                                                // has passed. It goes into the inspection list only
                                                // when neither applies and the next inspection date
                                                // is due.
                                                recallandExpiryList.Add(item.serial_number.TrimStart(new char[] { '0' }));
                                            }
                                            else
                                            {
                                                if (cylInfo.sub_status_code != "01")
                                                {
                                                    recallList.Add(item.serial_number.TrimStart(new char[] { '0' }));
                                                }
                                                else
                                                {
                                                  
                                                    if (minDate < DateTime.Now)
                                                    {
                                                        expiryList.Add(item.serial_number.TrimStart(new char[] { '0' }));
                                                    }
                                                    else 
                                                    {
                                                        if (checkByKeyInSection && !string.IsNullOrEmpty(cylInfo.cylinder_inspection_date_next) && !cylInfo.cylinder_inspection_date_next.Contains("0001-01-01") && Convert.ToDateTime(cylInfo.cylinder_inspection_date_next) <= DateTime.Now)
                                                        {
                                                            expiryCylinderMaintainenceDateList.Add(item.serial_number.TrimStart(new char[] { '0' }));
                                                        }
                                                       
                                                    }
                                                    
                                                }
                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(item.batch_expiry_date) && !item.batch_expiry_date.Contains("0001-01-01") && Convert.ToDateTime(item.batch_expiry_date) <= DateTime.Now)
                                    {
                                        // Expired non-cylinder units are listed by material number
                                        // rather than by serial number.
                                        expiryList.Add(item.material_number.TrimStart(new char[] { '0' }));
                                    }

                                }

                            }
                            // When all four lists are empty, the pallet passes and the method goes
                            // on to the common flow below.
                            if (recallList.Count > 0 || expiryList.Count > 0 || recallandExpiryList.Count > 0 || expiryCylinderMaintainenceDateList.Count > 0)
                            {
                                vs = new Dictionary<string, object>
                                {
                                    { SingleDeliveryConstants.SelectedHU, processingData },
                                    { SingleDeliveryConstants.PalletID, processingData.internal_hu_number },
                                    { "Recall",recallList},
                                    { SingleDeliveryConstants.Expiry,expiryList},
                                    { SingleDeliveryConstants.RecallandExpiry,recallandExpiryList},
                                    { SingleDeliveryConstants.ExpiredCylinderMaintainenceDate, expiryCylinderMaintainenceDateList},

                                };
                                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "RecallandBlock", vs);
                            }
                        }
                    }

                }
                else if (!section)
                {
                   
                    // For a single unit outside a section, material type MaterialType_n skips the
                    // cylinder checks. Otherwise the checks are made in the order recall, expiry
                    // and inspection date, and the first one that applies ends the method.
                    if (processingData.material_type != SingleDeliveryConstants.MaterialType_n)
                    {
                        foreach (var item in CylinderMasterData)
                        {
                            if (item.serial_number.TrimStart(new char[] { '0' }) == processingData.serial_number.TrimStart(new char[] { '0' }))
                            {
                                if (item.sub_status_code != "01")
                                {
                                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, SingleDeliveryConstants.RecallItem, null);
                                }
                                var DateMin = FindMinDateForExpiryCheck(item);
                                if (DateMin != null && DateMin <= System.DateTime.Now)
                                {
                                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, SingleDeliveryConstants.ExpiryItem, null);
                                }
                                

                                if (checkByKeyInSection && !string.IsNullOrEmpty(item.cylinder_inspection_date_next) && !(item.cylinder_inspection_date_next).Contains("0001-01-01") && Convert.ToDateTime(item.cylinder_inspection_date_next) <= System.DateTime.Now)
                                {
                                    // Unlike the recall and expiry results, this result passes the
                                    // original request data back.
                                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, SingleDeliveryConstants.CylinderDateExpiryItem, data);
                                }
                            }
                        }
                    }
                }
            }
            // The current item list is attached to the selected unit before any of the results
            // below are returned.
            processingData.singlelstDeliveryProcessingData = itemList;
            var checkForUnplannedItems = Convert.ToBoolean(Data["CheckForUnplannedItems"]);
            var palletID = string.Empty;
            // A bundle returns its own result straight away. Its pallet ID is the internal HU
            // number of the first handling unit that shares its package number, and the delivery
            // checks below are skipped.
            if (processingData.packaging_material_type == SingleDeliveryConstants.PalletBundleType)
            {
                palletID = hUmapping.First(_ => _.package_no == processingData.package_no).internal_hu_number;
                var bundleDic = new Dictionary<string, object>
                {
                    { SingleDeliveryConstants.SelectedHU, processingData },
                    { SingleDeliveryConstants.PalletID, palletID },
                };
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "BundleBarcode", bundleDic);

            }
            // A null force_pallet_individual_scan value is treated as 0.
            var forcePalletIndividualScan = DataAccessManager.GetDeliveryByNumber(deliveryNumber).force_pallet_individual_scan ?? 0;
            if (processingData.packaging_material_type != SingleDeliveryConstants.PalletBarType &&
                processingData.packaging_material_type != SingleDeliveryConstants.PalletWoodType)
            {
                // Outside bar and wood pallets, the pallet ID is the package number of the first
                // unbroken kit-batch unit. First throws when there is no such unit.
                palletID = hUmapping.Where(_ => _.user_kitbatch == 1 && _.is_broken == 0).Select(x => x.package_no.ToString()).First();

                var dltItems = hUmapping.Where(_ => _.user_kitbatch == 1 && _.is_broken == 0).ToList();
                foreach (var item in dltItems)
                {
                    if (item.material_type == "i")
                    {
                        // The master data is loaded here when it is still empty, for example
                        // because the date checks were skipped.
                        if (CylinderMasterData.Count <= 0)
                            CylinderMasterData = dataAccessManager.GetCylinderStatusData();
                        foreach (var cylInfo in CylinderMasterData)
                        {
                            if (cylInfo.serial_number.TrimStart(new char[] { '0' }) == item.serial_number.TrimStart(new char[] { '0' }))
                            {
                                
                                var DateMin = FindMinDateForExpiryCheck(cylInfo);
                                // Each matching cylinder is added once, at the first check that
                                // applies: a sub-status other than "01", an expiry date already
                                // reached, or a due inspection date. Each break leaves only the
                                // loop over the cylinder master.
                                if(cylInfo.sub_status_code != "01" && DateMin != null) 
                                {
                                    if (DateMin <= System.DateTime.Now)
                                    {
                                        recallandExpiryList.Add(item.serial_number.TrimStart(new char[] { '0' }));
                                        break;
                                    }

                                }
                                if (cylInfo.sub_status_code != "01")
                                {
                                    recallandExpiryList.Add(item.serial_number.TrimStart(new char[] { '0' }));
                                    break;
                                }
                                if(DateMin != null)
                                {
                                    if (DateMin <= System.DateTime.Now)
                                    {
                                        recallandExpiryList.Add(item.serial_number.TrimStart(new char[] { '0' }));
                                        break;
                                    }
                                }
                                if (checkByKeyInSection && !string.IsNullOrEmpty(cylInfo.cylinder_inspection_date_next) && !cylInfo.cylinder_inspection_date_next.Contains("0001-01-01") && Convert.ToDateTime(cylInfo.cylinder_inspection_date_next) <= System.DateTime.Now)
                                {
                                    recallandExpiryList.Add(item.serial_number.TrimStart(new char[] { '0' }));
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(item.batch_expiry_date) && !item.batch_expiry_date.Contains("0001-01-01") && Convert.ToDateTime(item.batch_expiry_date) <= System.DateTime.Now)
                        {
                            recallandExpiryList.Add(item.material_number.TrimStart(new char[] { '0' }));
                            // This break leaves the loop over handling units, so no later unit is
                            // checked after the first expired batch item.
                            break;
                        }

                    }
                }
            }
            else
            {
                // For bar and wood pallets, the pallet ID is the internal HU number of the first
                // unit sharing the package number, and the kit-batch check above does not run.
                palletID = hUmapping.First(_ => _.package_no == processingData.package_no).internal_hu_number;
            }

            var hasUnPlannedItems = false;
            var isEmptyFulLKey = false;
            var sameDelivery = false;
            var checkQuantity = false;
            // The delivery flags are worked out only when the unit already carries a delivery
            // number. Otherwise all of them stay false.
            if (!string.IsNullOrEmpty(processingData.delivery_number))
            {
                if (processingData.delivery_number != deliveryNumber)
                {
                    // This is set when the unit's delivery number differs from the current
                    // delivery, and the result reports it as AssignedToDiffDelivery.
                    sameDelivery = true;
                }
                else
                {
                    var matchedHU = hUmapping.Where(_ => _.package_no == processingData.package_no).ToList();

                    var currentUnplannedItems = new List<HandlingUnitMapping>();
                    if (matchedHU.Count > 0)
                    {
                        // Outside a section, the quantity flag is set when the first matching
                        // unit's pallet quantity is above the supplied quantity. For example, a
                        // pallet quantity of 12 against a supply quantity of 10 sets it.
                        if (!section && (hUmapping.First(_ => _.package_no == processingData.package_no)).pallet_quantity > Convert.ToInt32(Data[SingleDeliveryConstants.SupplyQuantity]))
                        {
                            checkQuantity = true;
                        }
                        currentUnplannedItems = matchedHU.Where(_ => _.isunplanned > 0).ToList();
                    }
                    else
                    {
                        // When no handling unit shares the package number, the full/empty key flag
                        // is set instead of the quantity and unplanned checks.
                        isEmptyFulLKey = true;

                    }
                    hasUnPlannedItems = currentUnplannedItems.Count > 0;
                }


            }
            
            var cylinderComplete = new Dictionary<string, object>() {
                { SingleDeliveryConstants.SelectedHU, processingData },
                { SingleDeliveryConstants.HasUnplannedItems, hasUnPlannedItems },
                { SingleDeliveryConstants.PalletID, palletID },
                { SingleDeliveryConstants.FullEmptyKey, isEmptyFulLKey },
                { SingleDeliveryConstants.IsBroken, processingData.is_broken !=0 },
                { SingleDeliveryConstants.AssignedToDiffDelivery, sameDelivery },
                { SingleDeliveryConstants.SpecialInstruction, forcePalletIndividualScan },
                { SingleDeliveryConstants.CheckQuantity,checkQuantity },
                { SingleDeliveryConstants.RecallandExpiry,recallandExpiryList.Count != 0 },
            };
            // Bar and wood pallets, or a request that asks for the unplanned-items check, get the
            // pallet barcode result. Every other unit gets the cylinder barcode result with the
            // same dictionary.
            if ((processingData.packaging_material_type == SingleDeliveryConstants.PalletBarType ||
                     processingData.packaging_material_type == SingleDeliveryConstants.PalletWoodType) || checkForUnplannedItems)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, SingleDeliveryConstants.PalletBarcode, cylinderComplete);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, SingleDeliveryConstants.CylinderBarcode, cylinderComplete);
        }
        #endregion
    }
}
