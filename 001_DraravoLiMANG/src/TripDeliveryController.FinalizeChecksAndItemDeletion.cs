/*
 * Runs several steps of trip delivery processing: it breaks pallets, opens delivery
 * questionnaires, classifies service materials, records concentrator meter readings, decides which
 * screen comes before signature when a delivery is finalized, and removes scanned items. Each
 * handler receives an untyped object, casts it to the shape it expects, and returns an
 * LNGControllerResult, mostly built through GetControllerResult. State is shared through the
 * TripDeliveryInfo.Instance singleton, the dataAccessManager, and the delivery field.
 * CheckForCylinderLookUp and TriggerGetSerialCall both overwrite that field. OnProcessFinalize
 * checks its steps in a fixed order and returns as soon as one step needs a screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG
{
    /// <summary>A trip delivery controller.</summary>
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Marks the handling unit whose internal number is the given PalletID as broken, together
        /// with every unit whose higher-level unit is that pallet, and saves each one. It always
        /// returns null, so the caller gets no result object.
        /// </summary>
        LNGControllerResult BreakPalletrForBlockAndRecall(object data)
        {
            var huList = TripDeliveryInfo.Instance.handlingUnits;
            Dictionary<string, object> dataDictionary = data as Dictionary<string, object>;
            string palletID = dataDictionary["PalletID"] as string;

            // ToList takes a snapshot of the matches first, so updating each unit cannot disturb
            // the query while the loop runs.
            foreach (var hu in huList.Where(x => x.internal_hu_number == palletID || x.higher_level_handling_unit == palletID).ToList())
            {
                hu.is_broken = 1;
                dataAccessManager.UpdateHandlingUnitMapping(hu);
            }
            return null;
        }

        /// <summary>
        /// Expects a string dictionary that holds "DeliveryNumber" and "MatNumber". It looks up the
        /// delivery and the configurable form for that material.
        /// </summary>
        LNGControllerResult ShowQuestioneriesFrom(object data)
        {
            Dictionary<string, string> deliveryQuestionaries = data as Dictionary<string, string>;
            string deliveryNumber = deliveryQuestionaries["DeliveryNumber"];
            string materialNumber = deliveryQuestionaries["MatNumber"];

            Model.Delivery deliveryData = this.dataAccessManager.GetDeliveryDataByNumber(deliveryNumber);
            ConfigurableFormType configFormType = this.dataAccessManager.GetConfigFormByMaterialNumber(materialNumber);

            // The singleton fields below are set only when a form exists for the material, so the
            // QuestionariesDetail screen reads the customer, delivery, form title, type code and
            // material from TripDeliveryInfo. If there is no form, an error message is shown
            // instead.
            if (configFormType != null)
            {
                TripDeliveryInfo.Instance.CustomerId = deliveryData.customer_id;
                TripDeliveryInfo.Instance.DeliveryId = deliveryData.id;
                TripDeliveryInfo.Instance.Title = configFormType.title;
                TripDeliveryInfo.Instance.TypeCode = configFormType.type_code;
                TripDeliveryInfo.Instance.IsQuestionaries = true;
                TripDeliveryInfo.Instance.QuestionarieMaterial = materialNumber;

                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.QuestionariesDetail);
            }
            else
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("QuestionariesNotFound"));
        }

        /// <summary>
        /// Maps the product's material type to an owner label. For example, type "08" gives
        /// "Install", types "09" or "10" give "Service/Remove", and "07" gives "Questionnaire". Any
        /// other type, or a null or empty material number, gives an empty owner. The result code is
        /// Ok in every case.
        /// </summary>
        async Task<LNGControllerResult> FindServiceMaterialType(object data)
        {
            var serviceMaterialNumber = data as string;
            // Also check if the selected material is a Questionnaire .
            var owner = string.Empty;
            if (!string.IsNullOrEmpty(serviceMaterialNumber))
            {
                var product = await Business.DataObjects.Product.GetProductByNumber(serviceMaterialNumber);
                if (product.MaterialType == "07")
                {
                    owner = "Questionnaire";
                }
                else if (product.MaterialType == "08")
                {
                    owner = "Install";
                }
                else if (product.MaterialType == "09" || product.MaterialType == "10")
                {
                    owner = "Service/Remove";
                }
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, owner, null);
        }
        /// <summary>
        /// Records a concentrator reading for the current customer and then attaches the service
        /// barcode to the delivery.
        /// </summary>
        async Task<LNGControllerResult> ProcessConcentrator(object data)
        {
            TripDeliveryProcessingDto trip = data as TripDeliveryProcessingDto;
            // A service material must already be selected; otherwise the handler stops here with
            // an error message and nothing is saved.
            if (string.IsNullOrEmpty(trip.SelectedServiceMaterial))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("TempTagSelectItemErrorMessage"));
            }
            // A value of -1 means no concentrator with this serial number exists for the customer,
            // so a new row is inserted; otherwise only the meter reading of the existing row is
            // updated.
            if (this.dataAccessManager.GetConcentratorsID(trip.Barcode, TripDeliveryInfo.Instance.CustomerId) == -1)
            {
                // The new id is one more than the value GetPrimaryKeyValue returns for the
                // PatientConcentrators table.
                PatientConcentrators objconcentratordata = new PatientConcentrators()
                {
                    id = (dataAccessManager.GetPrimaryKeyValue("PatientConcentrators") + 1),
                    customer_id = TripDeliveryInfo.Instance.CustomerId,
                    serial_number = trip.Barcode,
                    meter_reading = trip.meterReading
                };
                dataAccessManager.UpsertPatientConcentrator(objconcentratordata);
            }
            else
            {
                dataAccessManager.UpdatePatientConcentrator(trip.Barcode, TripDeliveryInfo.Instance.CustomerId, trip.meterReading);
            }
            // The DTO returned by AddServiceBarcodeToDelivery replaces the input and is sent back
            // with FinishWithResult.
            trip = await AddServiceBarcodeToDelivery(trip);
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, trip);
        }
        /// <summary>
        /// Passes the serial number straight to the data layer and returns the stored previous
        /// reading as the result data with code Ok.
        /// </summary>
        private LNGControllerResult GetPreviousMeterReading(object data)
        {
            var serialNumber = data as string;
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, dataAccessManager.GetPreviousMeterReading(serialNumber));
        }
        /// <summary>
        /// Uses the same material-type mapping as FindServiceMaterialType, but types "09" and "10"
        /// give the label "Removal/Service". The material number is not checked for null or empty
        /// before the product lookup.
        /// </summary>
        private async Task<LNGControllerResult> GetDialogFragment(object data)
        {
            var materialNumber = data as string;
            var product = await Business.DataObjects.Product.GetProductByNumber(materialNumber);
            if (product.MaterialType == "07")
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "Questionnaire", null);
            else if (product.MaterialType == "09" || product.MaterialType == "10")
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "Removal/Service", null);
            else if (product.MaterialType == "08")
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "Install", null);
            // Any other material type ends with Cancel and no owner, so no dialog is chosen.
            return GetControllerResult(LNGControllerResult.ResultCode.Cancel, null, null);
        }
        /// <summary>
        /// Finalize chain: on NIPP backends the cylinder lookup runs first, then the print-preview
        /// return, DIFOT, UK lifeline and prescription checks. The first check that needs a screen
        /// returns; if none does, DoNothingResult is returned.
        /// </summary>
        private LNGControllerResult OnProcessFinalize(object data)
        {
            var deliveryObj = data as Model.Delivery;
            TripDeliveryInfo.Instance.IsPrinterConfigured = false;

            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                // Blocks until the async lookup finishes. Only the GetSerial and ShowMessage
                // outcomes stop finalizing; an Ok result lets the later checks run.
                var cylinderLookUpResult = this.CheckForCylinderLookUp(data).Result;
                if (cylinderLookUpResult.Result.Equals(LNGControllerResult.ResultCode.GetSerial) || cylinderLookUpResult.Result.Equals(LNGControllerResult.ResultCode.ShowMessage)) return cylinderLookUpResult;
            }

            // Coming back from print preview, outside the TDG path, clears the flag and skips all
            // remaining checks for this pass.
            if (CommonBase.IsReturnFromPrintPreview && !TripDeliveryInfo.Instance.IsFromTDG) CommonBase.IsReturnFromPrintPreview = false;
            else if (!TripDeliveryInfo.Instance.IsPrinterConfigured)
            {
                // DIFOT is checked only when the signature step has not already been passed after
                // DIFOT, the backend is not Intouch, and the DIFOT process reports it is needed
                // for this delivery type and its planned items.
                if (!TripDeliveryInfo.Instance.DifotDoneShowSignature && !ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch && difotProcessGenFive.IsDifotNeeded((CommonBase.DeliveryType)deliveryObj.delivery_type_id, deliveryObj.DeliveryItemPlanned))
                {
                    TripDeliveryInfo.Instance.SwConfirmation = true;

                    // ShowDifot works as a one-shot switch: when it is false the screen is skipped
                    // for this pass and the flag is set back to true, so the next finalize shows
                    // DIFOT again.
                    if (TripDeliveryInfo.Instance.ShowDifot)
                    {
                        TripDeliveryInfo.Instance.DifotItems = difotProcessGenFive.GetDifotItems(deliveryObj);

                        if (TripDeliveryInfo.Instance.DifotItems.Count > 0)
                        {
                            // The due date is shown as year, month and day separated by " - " with
                            // spaces around each dash.
                            TripDeliveryInfo.Instance.DeliveryDueDate = Convert.ToDateTime(deliveryObj.delivery_date).ToString(@"yyyy - MM - dd");
                            // The DIFOT screen is opened only when there is at least one DIFOT
                            // item; with an empty list, finalizing continues to the lifeline
                            // check.
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, ownerIDShowDifot, new Tuple<string, ProcessFlowConstants.actionResultCode>(LNGResourceManager.Instance.GetString("EnterDifot"), ProcessFlowConstants.actionResultCode.DifotDetails));
                        }
                    }
                    else
                    {
                        TripDeliveryInfo.Instance.ShowDifot = true;
                    }
                }

                // The UK lifeline screen opens only when a configurable form exists for the
                // UK_LIFELINE type code (the enum's integer value, passed as a string) and
                // ShowUkLifeLine is true.
                if (!string.IsNullOrWhiteSpace(dataAccessManager.GetConfigForm(Convert.ToInt32(CommonBase.ConfigFormTypeCode.UK_LIFELINE).ToString())) && TripDeliveryInfo.Instance.ShowUkLifeLine)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, ownerIDShowLifeLine, ProcessFlowConstants.actionResultCode.LifeLineUK);
                }
                else
                {
                    // This line is reached when the form is missing as well as when the flag is
                    // false, so a skipped lifeline is re-armed for the next pass.
                    TripDeliveryInfo.Instance.ShowUkLifeLine = true;
                }
                // The prescription screen requires the PrescriptionInformation setting to be
                // "Yes", the ShowUsHealthCare flag, and a prescription text on the current
                // delivery.
                if (ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "PrescriptionInformation", "Yes") && TripDeliveryInfo.Instance.ShowUsHealthCare)
                {
                    if (IsPrescribedInformation(TripDeliveryInfo.Instance.DeliveryId))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, ProcessFlowConstants.actionResultCode.PrescriptionInformation);
                    }
                }
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Reloads the delivery into the shared delivery field and decides whether unresolved ICC
        /// barcodes must be handled before finalizing.
        /// </summary>
        async Task<LNGControllerResult> CheckForCylinderLookUp(object data)
        {
            delivery = await Business.Delivery.Delivery.LoadByNumber((data as Model.Delivery).delivery_number);
            var result = new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok };
            bool isFromIntouch = ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "GetSerialMaterialTrip", "Yes");
            // On NIPP backends, the serial request depends on the connectivity value from the
            // request context; on other backends this condition always passes.
            bool showSapResolutionAlert = ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP ? Convert.ToBoolean(this.GetContext((int)ProcessFlowConstants.requestContextData.CheckConnectivity)) : true;
            // Asks for serial numbers only when GetSerialMaterialTrip is "Yes", the delivery is
            // not flagged for synchronization (should_be_synchronized is not 1), and it has
            // unresolved ICC.
            if (isFromIntouch && delivery.RawDeliveryData.should_be_synchronized != 1 && delivery.HasUnresolvedICC &&
                showSapResolutionAlert == true)
            {
                result = new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.GetSerial,
                    Data = LNGResourceManager.Instance.GetString("SAPBarcodeResolution"),
                    Owner = ownerIDGetSerials
                };
            }
            else if (IsImpress && delivery.RawDeliveryData.should_be_synchronized == 1 && delivery.HasUnresolvedICC)
            {
                // Under IsImpress the opposite synchronization state applies: a delivery that is
                // flagged for sync and still unresolved gets a manual-resolve message instead of a
                // serial request.
                result = new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowMessage,
                    Data = LNGResourceManager.Instance.GetString("ManualResolveBarcode"),
                    Owner = "ManualResolve"
                };
            }
            return result;
        }

        /// <summary>
        /// Reloads the delivery by the number held on the singleton, so that CallGetSerialMaterials
        /// runs against the current data in the delivery field.
        /// </summary>
        async Task<LNGControllerResult> TriggerGetSerialCall()
        {
            delivery = await Business.Delivery.Delivery.LoadByNumber(TripDeliveryInfo.Instance.DeliveryNumber);
            return await CallGetSerialMaterials(false);
        }

        /// <summary>
        /// Returns true only when the delivery has a text row with the Prescription text id and
        /// line number "00004". A null or empty text list returns false.
        /// </summary>
        bool IsPrescribedInformation(int deliveryId)
        {
            var isPrescribedInformation = false;
            var deliveryTextList = this.dataAccessManager.GetDeliveryText(deliveryId);
            if (deliveryTextList != null && deliveryTextList.Count > 0)
            {
                var list = deliveryTextList.Where(item => item.icc_text_id == CommonBase.IccTextId.Prescription.ToString() && item.line_number == "00004").ToList();
                if (list != null && list.Count > 0)
                {
                    isPrescribedInformation = true;
                }
            }
            return isPrescribedInformation;
        }
        #region Deleting items

        /// <summary>
        /// Sorts the barcodes chosen for deletion into palletized items and loose items. Each entry
        /// may hold comma-separated fields, and only the first field is matched. For example,
        /// "ABC,2" is matched as "ABC".
        /// </summary>
        private LNGControllerResult ProcessDeleteListItems(object data)
        {
            Dictionary<string, object> objData = data as Dictionary<string, object>;
            var objDto = objData["TripDeliveryItems"] as TripDeliveryProcessingDto;
            var barcodeList = objData["barcodeList"] as List<string>;
            List<TripDeliveryProcessingData> palletList = new List<TripDeliveryProcessingData>();
            List<string> NonPalletList = new List<string>();
            foreach (var item in barcodeList)
            {
                // This match is exact and case-sensitive, unlike the case-insensitive match in
                // ProcessDeleteDeliveryItem. Entries with no matching item are dropped from both
                // lists.
                var itemToRemove = objDto.lstDeliveryProcessingData.Where(x => x.barcode == item.Split(',')[0]).FirstOrDefault();
                if (itemToRemove != null)
                {
                    // Palletized matches are returned as item objects, while loose matches keep
                    // their original comma-separated string.
                    if (itemToRemove.is_palletized == 1)
                    {
                        palletList.Add(itemToRemove);
                    }
                    else
                    {
                        NonPalletList.Add(item);
                    }
                }
            }

            var returnData = new Dictionary<string, object>();

            returnData.Add("PalletList", palletList);
            returnData.Add("NonPalletList", NonPalletList);

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, returnData);
        }

        /// <summary>
        /// Removes scanned items from a delivery or return. For each matching row it lowers the
        /// actual counts by one and adjusts the loaded stock, then the ICC and service removal
        /// helpers rebuild the DTO. The last argument to those helpers is 0 for a delivery and 1
        /// for a return.
        /// </summary>
        LNGControllerResult ProcessDeleteDeliveryItem(object data)
        {
            var objDto = data as TripDeliveryProcessingDto;
            var barcodeList = new List<string>();
            // barcodeList is shared by the ICC and service passes, so the service removal helper
            // also receives the barcodes collected in the ICC pass.
            if (!objDto.IsReturn)
            {
                //ICC
                if (objDto.lstBarcodes.Count != 0)
                {
                    // The nested loops compare every selected barcode with every row, so each row
                    // whose barcode matches has its count lowered once.
                    List<TripDeliveryProcessingData> deliveryProcessingDataList = new List<TripDeliveryProcessingData>(objDto.lstDeliveryProcessingData);
                    foreach (var item in objDto.lstBarcodes)
                    {
                        foreach (var prodItem in deliveryProcessingDataList)
                        {
                            if (prodItem.barcode.Equals(item.Split(',')[0], StringComparison.OrdinalIgnoreCase))
                            {
                                // Clearing the barcode stops this row from matching again if the
                                // same barcode appears twice in the selection.
                                prodItem.barcode = string.Empty;
                                barcodeList.Add(item.Split(',')[0]);
                                objDto.ActualSupplyQuantity -= 1F;
                                // quantityActual is stored as text, so it is parsed, decremented
                                // and stored back. For example, "3" becomes "2".
                                prodItem.quantityActual = Convert.ToString((Convert.ToSingle(prodItem.quantityActual) - 1F));
                                objDto.IccActualTotalCount -= 1F;
                                // On a delivery, removing an ICC item lowers the loaded quantity
                                // for that material by one, which reverses the load change made
                                // when it was scanned.
                                dataAccessManager.UpdateLoadItem(prodItem.material_number, -1, 0);
                            }
                        }
                    }
                    objDto = RemoveICCDeliveryItem(objDto, barcodeList, 0);
                }

                //SERVICE
                if (objDto.lstServiceBarcodes.Count != 0)
                {
                    List<TripDeliveryProcessingData> deliveryProcessingDataList = new List<TripDeliveryProcessingData>(objDto.lstDeliveryProcessingData);
                    foreach (var item in objDto.lstServiceBarcodes)
                    {
                        foreach (var prodItem in deliveryProcessingDataList)
                        {
                            if (prodItem.barcode.Equals(item.Split(',')[0], StringComparison.OrdinalIgnoreCase))
                            {
                                prodItem.barcode = string.Empty;
                                barcodeList.Add(item.Split(',')[0]);
                                objDto.ActualSupplyQuantity -= 1F;
                                prodItem.quantityActual = Convert.ToString((Convert.ToSingle(prodItem.quantityActual) - 1F));
                                objDto.ServiceActualTotalCount -= 1F;
                            }
                        }
                    }
                    objDto = RemoveServiceDeliveryItem(objDto, barcodeList, 0);
                }
            }
            else
            {
                // On a return the stock moves the other way: each removed ICC item adds one to the
                // load.
                if (objDto.lstBarcodes.Count != 0)
                {
                    List<TripDeliveryProcessingData> deliveryProcessingDataList = new List<TripDeliveryProcessingData>(objDto.lstDeliveryProcessingData);
                    foreach (var item in objDto.lstBarcodes)
                    {
                        foreach (var prodItem in deliveryProcessingDataList)
                        {
                            if (prodItem.barcode.Equals(item.Split(',')[0], StringComparison.OrdinalIgnoreCase))
                            {

                                prodItem.barcode = string.Empty;
                                prodItem.quantityActual = Convert.ToString((Convert.ToSingle(prodItem.quantityActual) - 1F));
                                barcodeList.Add(item.Split(',')[0]);
                                // The temporary barcode count is updated for each removed return
                                // barcode before the return totals are lowered.
                                objDto = UpdateTempBarcodeCount(objDto, item.Split(',')[0]);
                                objDto.ActualReturnQuantity -= 1F;
                                objDto.IccReturnActualTotalCount -= 1F;
                                dataAccessManager.UpdateLoadItem(prodItem.material_number, 1, 0);
                            }
                        }
                    }
                    objDto = RemoveICCDeliveryItem(objDto, barcodeList, 1);
                }

                if (objDto.lstServiceBarcodes.Count != 0)
                {
                    List<TripDeliveryProcessingData> deliveryProcessingDataList = new List<TripDeliveryProcessingData>(objDto.lstDeliveryProcessingData);
                    foreach (var item in objDto.lstServiceBarcodes)
                    {
                        foreach (var prodItem in deliveryProcessingDataList)
                        {
                            if (prodItem.barcode.Equals(item.Split(',')[0], StringComparison.OrdinalIgnoreCase))
                            {
                                prodItem.barcode = string.Empty;
                                barcodeList.Add(item.Split(',')[0]);
                                objDto.ActualReturnQuantity -= 1F;
                                prodItem.quantityActual = Convert.ToString((Convert.ToSingle(prodItem.quantityActual) - 1F));
                                objDto.ServiceReturnActualTotalCount -= 1F;
                            }
                        }
                    }
                    objDto = RemoveServiceDeliveryItem(objDto, barcodeList, 1);
                }
            }
            // When no actual items remain after removal, the delivery status is set to "U", both
            // in storage and on the DTO that is returned.
            if (objDto.TripDelivery.DeliveryItemActual.Count == 0)
            {
                this.dataAccessManager.UpdateCanceledDeliveryStatus(0, "U", objDto.TripDelivery.delivery_number);
                objDto.TripDelivery.delivery_status = "U";
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, objDto);
        }
        /// <summary>
        /// Checks the first handling-unit barcode before it is deleted. It reports whether that
        /// unit is a pallet and whether it has been broken, so the caller can decide how to delete
        /// it.
        /// </summary>
        LNGControllerResult ProcessHUBeforeDelete(object data)
        {
            TripDeliveryProcessingDto objData = data as TripDeliveryProcessingDto;

            var huDbHu = TripDeliveryInfo.Instance.handlingUnits;
            if (objData.lstHUBarcodes.Count > 0)
            {
                // The serial number is compared with its leading zeros removed. For example,
                // "000123" matches "123". ZPAL is matched by serial number only, while ZNIC is
                // matched by serial number or internal number. First throws an exception if no
                // unit matches.
                var isPallet = huDbHu.First(x => x.serial_number.TrimStart('0') == objData.lstHUBarcodes.First().barcode).packaging_material_type == "ZPAL"
                    || huDbHu.First(x => x.serial_number.TrimStart('0') == objData.lstHUBarcodes.First().barcode || x.internal_hu_number == objData.lstHUBarcodes.First().barcode).packaging_material_type == "ZNIC";
                // The broken flag is read from the first unit that matches by trimmed serial
                // number or by internal number.
                var isBroken = huDbHu.First(x => x.serial_number.TrimStart('0') == objData.lstHUBarcodes.First().barcode || x.internal_hu_number == objData.lstHUBarcodes.First().barcode).is_broken == 1 ? true : false;
                // The "PalletID" key holds the pallet flag as a boolean, not an id.
                return new LNGControllerResult()
                {
                    Data = new Dictionary<string, object>
                    {
                        { "TripDeliveryItems", objData},
                        { "PalletID", isPallet},
                        { "IsBroken", isBroken},
                    },
                    Owner = null,
                    Result = LNGControllerResult.ResultCode.Ok
                };
            }
            else
            {
                // With no handling-unit barcodes there is nothing to check, so the DTO is returned
                // unchanged with FinishWithResult.
                return new LNGControllerResult()
                {
                    Data = objData,
                    Owner = null,
                    Result = LNGControllerResult.ResultCode.FinishWithResult
                };
            }
        }
        #endregion
    }
}
