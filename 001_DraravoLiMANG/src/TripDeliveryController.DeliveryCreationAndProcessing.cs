namespace Draravo.LiMA_NG
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Draravo.LiMA_NG.Business;
    using Draravo.LiMA_NG.Business.DataObjects;
    using Draravo.LiMA_NG.Business.Process;
    using Draravo.LiMA_NG.Business.Others;
    using Draravo.LiMA_NG.Common;
    using Draravo.LiMA_NG.DataAccess;
    using Draravo.LiMA_NG.HardwareAbstraction;
    using Draravo.LiMA_NG.Model;
    using Product = Draravo.LiMA_NG.Business.DataObjects.Product;
    using Memo = Draravo.LiMA_NG.Model.Memo;

#if __ANDROID__
		using Android.Runtime;
#endif
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Fills the processing item actual.
        /// </summary>
        /// <returns>The processing item actual.</returns>
        /// <param name="item">Item.</param>
        private TripDeliveryProcessingData FillProcessingItemActual(DeliveryItemActual item)
        {
            TripDeliveryProcessingData itemActual = new TripDeliveryProcessingData()
            {
                plannedItemId = item.planned_delivery_item_id,
                material_number = item.material_number,
                actualitemId = item.id,
                barcode = item.barcode,
                material_description = item.material_description,
                quantityActual = GetTrimedValue(item.quantity_actual),
                quantityPlanned = 0,
                uom = string.IsNullOrEmpty(item.material_uom) ? item.uom : item.material_uom,
                reasoncode_id = item.reason_code_id,
                isConfirmed = item.is_confirmed == 0 ? false : true,
                is_return = item.is_return,
                material_type = item.material_type,
                is_manual = item.is_scanned == 1 || item.is_scanned == null ? 0 : 1,
                batch_Number = item.batch_number,
                time_stamp = item.time_stamp,
                vendor_Batch = item.vendor_batch,
                isquestionnaire = item.isquestionnaire,
                is_palletized = item.is_palletised,
                pallet_serial_number = item.pallet_serial_number

            };
            return itemActual;
        }

        private string GetTrimedValue(string value)
        {
            if (value.Contains("."))
            {
                value = value.TrimEnd('0');
                if (value.EndsWith("."))
                {
                    value = value.Split('.')[0];
                }
            }
            return value;
        }

        private Dictionary<string, object> GetInteractionDataForMemoView()
        {
            Dictionary<string, object> uiData = new Dictionary<string, object>();
            TripDeliveryInfo tripInfo = TripDeliveryInfo.Instance;
            if (tripInfo.MemoId != 0)
            {
                tripInfo.MemoId = 0;
            }

            List<Memo> tripMemoInfo = tripInfo.tripMemoInfo;

            List<int> memoGroups = new List<int>();
            int nTripMemoCount = 0;

            if (tripMemoInfo.Count > 0)
            {
                foreach (Memo tripitem in tripMemoInfo)
                {
                    memoGroups.Add(nTripMemoCount);
                    nTripMemoCount++;
                }
            }

            uiData.Add("tripMemoInfo", tripMemoInfo);
            uiData.Add("nGroupList", memoGroups);
            uiData.Add("strMemoCountLable", string.Format("{0} - ({1}) ", LNGResourceManager.Instance.GetString("MemoCount"), nTripMemoCount));

            return uiData;
        }

        private Dictionary<string, object> GetInteractionDataForMemoCreate()
        {
            int mid = -1;
            int tid = -1;

            Dictionary<string, object> uiData = new Dictionary<string, object>();
            TripDeliveryInfo tripInfo = TripDeliveryInfo.Instance;
            tid = tripInfo.TripId;
            if (tripInfo.MemoId != 0)
            {
                mid = tripInfo.MemoId;
            }

            List<Customer> customerList = this.dataAccessManager.GetCustomerList(tid);

            Customer tempCustomer = new Customer { id = -1, name1 = LNGResourceManager.Instance.GetString("SelectCustomer") };
            List<Customer> tempItems = new List<Customer>();
            tempItems.Add(tempCustomer);

            tempCustomer = new Customer { id = 0, name1 = LNGResourceManager.Instance.GetString("GeneralMemo") };
            tempItems.Add(tempCustomer);
            customerList.AddRange(tempItems);
            customerList = customerList.OrderBy(x => x.id != -1).ThenBy(x => x.name1).ToList();

            //get memo subject
            List<MemoSubject> memoSubject = this.dataAccessManager.GetMemoSubjectList();

            MemoSubject tempMemoSubGeneral = new MemoSubject();
            tempMemoSubGeneral = new MemoSubject { id = -1, memo_subject = LNGResourceManager.Instance.GetString("SelectMemoSubject") };
            memoSubject.Add(tempMemoSubGeneral);

            memoSubject = memoSubject.OrderBy(x => x.id != -1).ThenBy(x => x.memo_subject).ToList();

            //get memo phrase
            List<MemoPhrase> memoPhrases = this.dataAccessManager.GetMemoPhrases();

            MemoPhrase tempMemoPipGeneral = new MemoPhrase();
            tempMemoPipGeneral = new MemoPhrase { id = -1, memo_phrase = LNGResourceManager.Instance.GetString("ChooseMemoPhrase") };
            memoPhrases.Add(tempMemoPipGeneral);

            memoPhrases = memoPhrases.OrderBy(x => x.id != -1).ThenBy(x => x.memo_phrase).ToList();

            uiData.Add("memo_id", mid);
            uiData.Add("tripId", tid);
            uiData.Add("lstCustomer", customerList);
            uiData.Add("lstMemoSubject", memoSubject);
            uiData.Add("lstMemoPhrase", memoPhrases);

            if (mid != -1)
            {
                Memo memo = this.dataAccessManager.GetMemoById(mid);
                if (memo != null)
                {
                    if (!string.IsNullOrEmpty(memo.memo_subject))
                    {
                        this.dataAccessManager.GetMemoSubjectById(memo.memo_subject_id);
                        uiData.Add("MemoSubject", memo.memo_subject_id);
                    }
                    if (memo.customer_id != 0)
                    {
                        this.dataAccessManager.GetCustomerInfoByID(memo.customer_id);
                        uiData.Add("CustomerName", memo.customer_id);
                    }
                    if (memo.memo_phrase_id != 0)
                    {
                        this.dataAccessManager.GetMemoPhraseByID(memo.memo_phrase_id);
                    }
                    uiData.Add("memoDescription", memo.memo_phrase_id);
                }
            }
            return uiData;
        }

        /// <summary>
        /// Determines whether this instance is existing delivery for trip the specified tripId deliveryNumber.
        /// </summary>
        /// <returns><c>true</c> if this instance is existing delivery for trip the specified tripId deliveryNumber; otherwise, <c>false</c>.</returns>
        /// <param name="tripId">Trip identifier.</param>
        /// <param name="deliveryNumber">Delivery number.</param>
        private bool IsExistingDeliveryForTrip(int tripId, string deliveryNumber)
        {
            return this.dataAccessManager.IsExistingDeliveryForTrip(tripId, deliveryNumber);
        }

        /// <summary>
        /// Downloads the delivery.
        /// </summary>
        /// <returns>The delivery.</returns>
        private async Task<LNGControllerResult> DownloadDelivery()
        {
            try
            {

                //// Warehouse case
                TripDownloadResultPack resultPack = await ServerManagerFactory
                                                          .Instance
                                                          .Manager
                                                          .DownloadTrip(TripRequestType.TripRequestByDeliveryNumber,
                                                                                       TripDeliveryInfo.Instance.DeliveryNumber, false, false);

                if (resultPack.Result != Business.Others.TripDownloadResultPack.TripDownloadResult.Ok)
                {
                    NGLog.Logger().Error("Trip download failed with result " + resultPack.Result.ToString());

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = PickTripDownloadFailureMessage(resultPack)
                    };
                }
                else
                {
                    deliveryData = this.dataAccessManager.GetDeliveryDataByNumber(TripDeliveryInfo.Instance.DeliveryNumber, false);
                    // The download stores a delivery of its own (ParseHeaderAttributeNode); added here, it joins the trip.
                    deliveryData.trip_id = TripDeliveryInfo.Instance.TripId;
                    this.dataAccessManager.UpsertDelivery(deliveryData);

                    if (deliveryData.delivery_type.Equals("tr") || deliveryData.delivery_type.Equals("ts"))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
                    }
                    else
                    {

                        UpdateTripData(true);
                        return GetControllerResult(LNGControllerResult.ResultCode.Warning, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, ex.Message);
            }
        }

        /// <summary>
        /// Processs the create stock delivery.
        /// </summary>
        /// <returns>The create stock delivery.</returns>
        /// <param name="what">What.</param>
        /// <param name="data">Data.</param>
        private LNGControllerResult ProcessCreateStockDelivery(int what, object data)
        {
            if (what == (int)ProcessFlowConstants.processAction.processActionCreateDelivery)
            {
                return this.ProcessDeliveryOncreate(data as Dictionary<string, object>);
            }

            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Processes the delivery oncreate.
        /// </summary>
        /// <returns>The delivery oncreate.</returns>
        /// <param name="data">Data.</param>
        private LNGControllerResult ProcessDeliveryOncreate(Dictionary<string, object> data)
        {
            InsertCustomerDetails(data);
            InsertDeliveryDetails(data);
            UpdateTripData(true);
            TripDeliveryInfo.Instance.DeliveryNumber = string.Empty;
            int id = (int)LNGControllerResult.ResultCode.FinishWithResult;
            Dictionary<string, object> results = new Dictionary<string, object>();
            results.Add("Data", ProcessFlowConstants.actionResultCode.ActionResultCodeDone);
            return LNGControllerBase.GetControllerResult((LNGControllerResult.ResultCode)id, null, results);
        }

        /// <summary>
        /// Processs the create customer delivery.
        /// </summary>
        /// <returns>The create customer delivery.</returns>
        /// <param name="what">What.</param>
        /// <param name="data">Data.</param>
        private LNGControllerResult ProcessCreateCustomerDelivery(int what, object data)
        {
            if (what == (int)ProcessFlowConstants.processAction.processActionCreateDelivery)
            {
                return this.ProcessDeliveryOncreate(data as Dictionary<string, object>);
            }

            return LNGControllerResult.DoNothingResult;
        }
        /// <summary>
        /// Inserts the delivery details.
        /// </summary>
        /// <param name="data">Data.</param>
        private void InsertDeliveryDetails(Dictionary<string, object> data)
        {
            Delivery delivery = new Delivery();

            if (Convert.ToBoolean(data["IsCustomerDelivery"]))
            {
                delivery.delivery_type_id = Convert.ToInt32(CommonBase.DeliveryType.DeliveryTypeCustomer);
                delivery.delivery_type = "c";
            }
            else
            {
                bool value = true;
                if (Convert.ToBoolean(data["IsSupplyDirection"]) == value)
                {
                    delivery.delivery_type = "ts";
                    delivery.delivery_type_id = Convert.ToInt32(CommonBase.DeliveryType.DeliveryTypePlant);
                }
                else
                {
                    delivery.delivery_type = "tr";
                    delivery.delivery_type_id = Convert.ToInt32(CommonBase.DeliveryType.DeliveryTypeWarehouse);
                }
            }

            delivery.trip_id = TripDeliveryInfo.Instance.TripId;
            delivery.delivery_number = TripDeliveryInfo.Instance.DeliveryNumber.PadLeft(10, '0');
            delivery.delivery_status = "U";
            delivery.is_manually_entered = 1;
            delivery.delivery_date = DateTime.Now.ToString();
            delivery.isReturn = 0;
            this.dataAccessManager.UpsertDelivery(delivery);
        }

        /// <summary>
        /// Inserts the customer details.
        /// </summary>
        /// <param name="data">Data.</param>
        private void InsertCustomerDetails(Dictionary<string, object> data)
        {
            Customer ldata = new Customer();
            if (Convert.ToBoolean(data["IsCustomerDelivery"]))
            {
                ldata.number = data["CustomerNumber"] as string;
                ldata.name1 = data["CustomerName"] as string;
                ldata.street1 = data["CustomerAddress"] as string;
                ldata.postal_code = data["CustomerPostalCode"] as string;
            }
            else
            {
                ldata.number = data["PlantId"] as string;
                ldata.name1 = data["PlantName"] as string;
                ldata.street1 = data["PlantAddress"] as string;
                ldata.postal_code = data["PostalCode"] as string;
            }
            this.dataAccessManager.UpsertCustData(ldata);
        }

        /// <summary>
        /// Updates the trip data.
        /// </summary>
        /// <param name="isFromAddDeliveryToTrip">If set to <c>true</c> is from add delivery to trip.</param>
        private void UpdateTripData(bool isFromAddDeliveryToTrip = false)
        {
            this.dataAccessManager.CancelOrRestre(TripDeliveryInfo.Instance.DeliveryNumber.PadLeft(10, '0'), string.Empty, false);

            List<Delivery> tripDetails = new List<Delivery>();
            tripDetails = this.dataAccessManager.GetTripDelivery(TripDeliveryInfo.Instance.TripId, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP, ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);
            TripDeliveryInfo tripInfo = TripDeliveryInfo.Instance;

            tripInfo.tripDeliveryDetails.Clear();
            tripInfo.tripDeliveryDetails = tripDetails;
            Delivery delivery = this.dataAccessManager.GetDeliveryDataByNumber(TripDeliveryInfo.Instance.DeliveryNumber, false);
            tripInfo.DeliveryId = delivery.id;

            if (!isFromAddDeliveryToTrip)
            {
                this.dataAccessManager.UpserLoadData(TripDeliveryInfo.Instance.TripId,
                                                ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP);
            }
        }
        /// <summary>
        /// Processs the trip customer details
        /// </summary>
        /// <param name="what">What.</param>
        /// <param name="data">Data.</param>
        private LNGControllerResult ProcessTripCustomerDetails(int what, object data)
        {
            if (what == (int)ProcessFlowConstants.processAction.processActionTripDeliveryLoadingService)
            {
                List<Delivery> details = data as List<Delivery>;
                TripDeliveryInfo.Instance.tripDeliveryDetails = details;
                Delivery itemSelected = details.Where(x => x.delivery_number.Equals(TripDeliveryInfo.Instance.DeliveryNumber.PadLeft(LiMANGConstants.DeliveryNumberLength, '0'))).FirstOrDefault();
                Dictionary<string, string> resultsitemData = this.GetCustomerInstruction(itemSelected).Data as Dictionary<string, string>;

                StringBuilder stringBuilder = new StringBuilder();

                foreach (Memo itemMemoObj in TripDeliveryInfo.Instance.tripMemoInfo.Where(memoitem => memoitem.delivery_number.Equals(TripDeliveryInfo.Instance.DeliveryNumber.PadLeft(LiMANGConstants.DeliveryNumberLength, '0'))).ToList())
                {
                    stringBuilder.AppendLine(itemMemoObj.description);
                    stringBuilder.AppendLine(itemMemoObj.reply_description);
                }

                resultsitemData.Add("memo", Convert.ToString(stringBuilder));
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, resultsitemData);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Processes the trip delivery Processing.
        /// </summary>
        /// <param name="what">What.</param>
        /// <param name="data">Data.</param>
        private async Task<LNGControllerResult> ProcessTripDeliveryProcessing(int what, object data)
        {
            if (what == (int)ProcessFlowConstants.processAction.processActionAddICCBarcodeFromList)
            {
                Dictionary<string, string> iccData = data as Dictionary<string, string>;
                Dictionary<string, string> iccItemData = new Dictionary<string, string>();
                iccItemData.Add("Material", iccData["MaterialNumber"]);
                iccItemData.Add("Barcode", iccData["Barcode"]);
                iccItemData.Add("IsICC", "true");
                LNGControllerResult result = await this.batchController.ProcessUserEvent((int)BatchControlUI.BatchManagementView, (int)BatchManagementController.BatchManagementUserEvents.ReadBatchInformation, iccItemData);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, Convert.ToString(result.Data));
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionCreateOrUpdateDelivery)
            {
                return this.CreateOrUpdateDelivery(data, 0);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionFindServiceMaterials)
            {
                return await FindServiceMaterialType(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionShowQuestionnaire)
            {
                return this.ShowQuestioneriesFrom(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionDialogFragment)
            {
                return await this.GetDialogFragment(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionConcentrator)
            {
                return await this.ProcessConcentrator(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionConfirm)
            {
                return await this.OnChildConfirm(data);
            }            
            else if (what == (int)ProcessFlowConstants.processAction.processActionNICCBatchImage)
            {
                return await this.ProcessNiccBatchImage(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionActualItem_BeforeDelete)
            {
                return await this.AddHuDataToActualItem(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processAction_BreakPalletForBlockAndRecall)
            {
                return this.BreakPalletrForBlockAndRecall(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionCancelOrRetour)
            {
                Dictionary<string, string> strValues = data as Dictionary<string, string>;
                this.dataAccessManager.UpdateCanceledDeliveryStatus(0, strValues["Status"], strValues["DeliveryNumber"]);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionNoConfirm)
            {
                return await this.OnHeaderConfirm(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionTempBarcode)
            {
                return this.ProcessTempBarcode(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionBatchManagement)
            {
                return await this.ProcessBatchManagement(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionAddSupply)
            {
                return this.ProcessAddSupplyMaterial(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionAddBarcode)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, (object)this.AddBarcode(data as TripDeliveryProcessingDto));
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionAccuracycheating)
            {
                return this.ProcessDataAccuracyCheck(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processAction_DataAccuracyCheckForHU)
            {
                return this.ProcessDataAccuracyCheckForHU(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionUpdateDelivery)
            {
                return this.ProcessUpdateDelivery(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionCheckAccuracy)
            {
                return this.ProcessAccuracyCheck(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionicc)
            {
                return this.ProcessAddIccBarcode(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionAddMaterial)
            {
                return await this.AddMaterialToDelivery(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionMeterReading)
            {
                return GetPreviousMeterReading(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionBarcodeScan)
            {
                TripDeliveryProcessingDto tripdata = data as TripDeliveryProcessingDto;
                tripdata = this.AddBarcodeInAddMaterialItem(tripdata);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "Bind", (object)tripdata);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionFindMaterial)
            {
                return await AddMaterialFromMaterialScreen(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionTripDeliveryDocumentPopulated)
            {
              return await this.ProcessDeliveryPrintPreview(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionAddMaterialFromList)
            {

                Dictionary<string, object> addMaterialData = data as Dictionary<string, object>;
                Delivery tripDelivery = addMaterialData["TripDelivery"] as Delivery;
                int matId = (await Product.GetProductByNumber(Convert.ToString(addMaterialData["MaterialNumber"]), false, false, null, false)).Id;
                int tripDeliveryId = tripDelivery.id;
                int itemType = 1;
                if (this.dataAccessManager.GetDeliveryItemActualIdByMaterialID(matId, tripDeliveryId, itemType,
                                                                                string.Empty,
                                                                                string.Empty) != -1)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
                }
                else
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("TripDeliveryReasonCodeMessage"));
                }
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionDelItemFromList)
            {
                return this.ProcessDeleteDeliveryItem(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionDeleteListItems)
            {
                return this.ProcessDeleteListItems(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionDeletePalletItem)
            {
                return this.ProcessDeletePalletItem(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processAction_DeleteActualitemFromHU)
            {
                return this.ProcessHUBeforeDelete(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionFinalize)
            {
                return this.OnProcessFinalize(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessImageSelfieProcess)
            {
                return await this.CheckForCylinderLookUp(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionQueryAction)
            {
                return await this.TriggerGetSerialCall();
            }
            else if (what == (int)ProcessFlowConstants.processAction.DecisionTripDifot)
            {
                TripDeliveryInfo.Instance.IsDifotItemSelected = false;
                TripDeliveryInfo.Instance.DifotDoneShowSignature = false;
                TripDeliveryInfo.Instance.ShowDifot = true;
                TripDeliveryInfo.Instance.ShowUkLifeLine = true;
                TripDeliveryInfo.Instance.ShowUsHealthCare = true;
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionCancel_RetourReasonCode)
            {
                Dictionary<string, string> strValues = data as Dictionary<string, string>;
                this.dataAccessManager.UpdateCanceledDeliveryStatus(1, strValues["Code"], strValues["DeliveryNumber"]);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionTripDeliveryCustomerSignature)
            {
                CommonBase.IsManuallyAddedDelivery = false;
                TripDeliveryInfo.Instance.DifotDoneShowSignature = false;
                int id = (int)LNGControllerResult.ResultCode.FinishWithResult;
                return LNGControllerBase.GetControllerResult((LNGControllerResult.ResultCode)id, 
                    string.Empty, 
                    TripDeliveryInfo.Instance.IsDifotItemSelected ? (object)ProcessFlowConstants.actionResultCode.TripDeliveryDifotPage : TripDeliveryInfo.Instance.IsHomeCareTrip ? (object)ProcessFlowConstants.actionResultCode.HomeCareCustomerSignature : (object)ProcessFlowConstants.actionResultCode.ActionResultCodeCustomerSign);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionfinaliseBtn)
            {
                return FinaliseBtnClick(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionFinalizeForPalletrProcessing)
            {                
                return await this.PerformActionBasedOnConfiguration(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionyes)
            {
                return await this.ShowAlertDialogueYes(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionno)
            {
                return this.ShowAlertDialogueNo(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionAlertDialogueYesForADRPrinting)
            {
                return ShowAlertDialogueForADRPrinting(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionPrinter)
            {
                Dictionary<string, object> printerDetails = data as Dictionary<string, object>;
                return await this.Print(printerDetails["ParsedPrintingLayout"] as ParsedLayout, printerDetails["delivery_number"] as string);
            }
            else if (what == (int)NotificationType.ProcessActionADRPrinting)
            {
                this.FireProgressUpdate(LNGResourceManager.Instance.GetString("Processing"));
                Dictionary<string, string> printerDetails = data as Dictionary<string, string>;
                LNGControllerResult result = await this.PrintADRReport(string.Empty, printerDetails["DeliveryNumber"]);
                result.Owner = "PrintADRFlowCtrl";
                this.FireProgressUpdate(null);
                return result;
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionShowSignatureForCustomerTripDelivery)
            {
                this.SetContext((int)ProcessFlowConstants.actionResultCode.ProcessActionShowCustomerSignatureForADRReport,
                    "ADRReportNG");

                int action = (int)LNGControllerResult.ResultCode.FinishWithResult;
                return GetControllerResult((LNGControllerResult.ResultCode)action, null, (Object)ProcessFlowConstants.actionResultCode.ProcessActionShowCustomerSignatureForADRReport);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionResetTripDelivery)
            {
                return await ProcessResetTripDelivery(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionDirectGoodsReceipt)
            {
                TripDeliveryInfo.Instance.IsFromTripProcessing = true;
                int action = (int)LNGControllerResult.ResultCode.FinishWithResult;
                Dictionary<string, object> ids = new Dictionary<string, object>();
                ids.Add("Data", ProcessFlowConstants.actionResultCode.ProcessActionShowDirectGoodsReceiptStockPopUp);
                return GetControllerResult((LNGControllerResult.ResultCode)action, null, ids);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionBlock)
            {
                TripDeliveryInfo.Instance.IsFromTripProcessing = true; 
                int action = (int)LNGControllerResult.ResultCode.FinishWithResult;
                Dictionary<string, object> ids = new Dictionary<string, object>();
                ids.Add("Data", ProcessFlowConstants.actionResultCode.ProcessActionShowBlockUnblockPopUp);
                return GetControllerResult((LNGControllerResult.ResultCode)action, null, ids);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionYesReasonCode)
            {
                return this.ProcessReasonCodePopup(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.processActionGetReasonCode)
            {
                int action = (int)LNGControllerResult.ResultCode.Ok;
                Dictionary<string, object> ids = new Dictionary<string, object>();
                ids.Add("ReasonCodeList", (Object)tripDeliveryProcess.PopulateReasonData());
                return GetControllerResult((LNGControllerResult.ResultCode)action, null, ids);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionSaveNiccBatch)
            {
                return await this.ProcessSaveNICCBatchData(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionDeviatePrintPreview)
            {
                this.SetContext((int)ProcessFlowConstants.actionResultCode.ProcessActionShowCustomerSignatureForADRReport,
                    "TripDeliveryNG");

                int action = (int)LNGControllerResult.ResultCode.FinishWithResult;
                return GetControllerResult((LNGControllerResult.ResultCode)action, null, (Object)ProcessFlowConstants.actionResultCode.ProcessActionShowCustomerSignatureForADRReport);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionTripYes)
            {
                return await ProcessAnswerYes(data);

            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionTripNo)
            {
                return ProcessAnswerNo(data);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionisLimaSynchronizable)
            {
                int action = (int)LNGControllerResult.ResultCode.Ok;
                return GetControllerResult((LNGControllerResult.ResultCode)action, null, (Object)this.dataAccessManager.GetDeliveryDataByNumber(data as string, false).should_be_synchronized);
            }
            else if(what == (int)ProcessFlowConstants.processAction.ProcessActionSavingDriverSignature)
            {
                return DriverSignatureSave(data as Dictionary<string, object>);
            }
            else if (what == (int)ProcessFlowConstants.processAction.ProcessActionUpdateHUActualQuantity)
            {
                return UpDateActualItem(data as Dictionary<string, object>);
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Processs the update  Actualitem.
        /// </summary>
        /// <returns>The create Actualitem.</returns>
        /// <param name="data">Data.</param>
        private LNGControllerResult UpDateActualItem(Dictionary<string, object> data)
        {
            DeliveryItemActual actualData = data["ActualItems"] as DeliveryItemActual;
            dataAccessManager.UpdateActualItem(actualData);
            dataAccessManager.UpdateLoadItem(string.Empty, 1, actualData.material_id);
            dataAccessManager.SetNegativeLoadItems();
            Delivery deliveryData = data["DeliveryData"] as Delivery;
            deliveryData.DeliveryItemActual.First(x => x.barcode == actualData.barcode.TrimStart('0')).material_id = actualData.material_id;
            deliveryData.DeliveryItemActual.First(x => x.barcode == actualData.barcode.TrimStart('0')).batch_id = actualData.batch_id;
            deliveryData.DeliveryItemActual.First(x => x.barcode == actualData.barcode.TrimStart('0')).batch_number = actualData.batch_number;
            deliveryData.DeliveryItemActual.First(x => x.barcode == actualData.barcode.TrimStart('0')).material_number = actualData.material_number.TrimStart('0');
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, deliveryData);
        }

    }

}
