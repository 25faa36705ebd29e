/*
 * These members of the single-delivery controller confirm delivery items, record manually entered
 * quantities, refresh cylinder master records from barcode data, decide on and handle ADR
 * information, print ADR or trip-delivery reports, and dispatch the actions of the
 * multiple-delivery due list. Most handlers read typed values from a string-keyed dictionary,
 * branch on the configured backend type (NIPP, Impress or another), call the process and
 * data-access layers, and mirror each persisted change in the in-memory Delivery model before
 * returning an LNGControllerResult. They share the controller's deliveryNumber field and the
 * SingleDeliveryInfo singleton. Due-list actions such as SelectedDelivery and GetCustomerAddress
 * set deliveryNumber before later steps like ProcessADRItems, DeleteADRItems or PrintADRInfo read
 * it.
 */
namespace Draravo.LiMA_NG
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Draravo.LiMA_NG.Business;
    using Draravo.LiMA_NG.Business.DataObjects;
    using Draravo.LiMA_NG.Business.Others;
    using Draravo.LiMA_NG.Business.Process;
    using Draravo.LiMA_NG.Common;
    using Draravo.LiMA_NG.DataAccess;
    using Draravo.LiMA_NG.Model;

    using Material = Draravo.LiMA_NG.Model.Material;

    #endregion

    /// <summary>
    /// Controller for single delivery processing.
    /// </summary>
    public partial class SingleDeliveryController : LNGControllerBase
    {
        #region Methods

        /// <summary>
        /// The process confirm item.
        /// </summary>
        /// <param name="data"> The data. </param>
        /// <returns>
        /// The <see cref="LNGControllerResult"/> .
        /// </returns>
        private LNGControllerResult ProcessConfirmItem(Dictionary<string, object> data)
        {
            // Every key read here must be present, or the dictionary indexer throws. The "as"
            // casts yield null when a value has another type. IsReturn is converted to an int
            // because the lookups and item rows compare it numerically.
            var isReturn = Convert.ToInt32(data["IsReturn"]);
            var materialNumber = data["MaterialNumber"] as string;
            var isConfrimFlag = Convert.ToBoolean(data["IsConfirmFlag"]);
            var materialType = data["MaterialType"] as string;
            var deliveryModel = data["DeliveryModel"] as Delivery;
            int actualItemId;
            // -1 is treated as "no planned item". Only a value other than -1 triggers the
            // planned-item update below.
            int plannedItemId = -1;
            // NIPP resolves a product object and passes its id with a final false argument. Other
            // backends resolve the material ID through CoreDirectDelvieryProcess and pass true.
            // The actual item is looked up by the model's delivery id, while the planned item is
            // looked up by the delivery number held in the singleton.
            if (ConfigurationController.ConfiguredBackendType.IsNIPP)
            {
                var product = this.process.GetProductByNumber(materialNumber);
                actualItemId = this.process.GetDeliveryItemActualIdByMaterialID(product.id, deliveryModel.id, isReturn, materialType);
                plannedItemId = this.process.GetDeliveryItemPlannedIdByMaterialID(product.id, SingleDeliveryInfo.Instance.DeliveryNumber, isReturn, materialType, false);
            }
            else
            {
                var product = new CoreDirectDelvieryProcess().GetMaterialIDByNumber(materialNumber);
                actualItemId = this.process.GetDeliveryItemActualIdByMaterialID(product, deliveryModel.id, isReturn, materialType);
                plannedItemId = this.process.GetDeliveryItemPlannedIdByMaterialID(product, SingleDeliveryInfo.Instance.DeliveryNumber, isReturn, materialType, true);
            }            
            // The in-memory planned row is updated first and then persisted. The model must
            // contain a planned row with this id, because the FirstOrDefault result is
            // dereferenced directly.
            if (plannedItemId != -1)
            {
                // The boolean flag is stored as 1 or 0 in the row's integer field.
                deliveryModel.DeliveryItemPlanned.Where(val => val.id == plannedItemId).FirstOrDefault().is_quantity_confirmed = isConfrimFlag == true ? 1 : 0;
                this.process.UpdateDeliveryItemPlannedConfirmation(plannedItemId, isConfrimFlag);
            }

            // Impress confirms every actual item returned for the material, not just one. It
            // passes an empty string where the other lookups pass the material type.
            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                var product = this.process.GetProductByNumber(materialNumber);
                var actualItemIdList = this.dataAccessManager.GetDeliveryItemActualIdByMaterialIDForImpress(product.id, deliveryModel.id, isReturn, String.Empty);
                foreach (var aId in actualItemIdList)
                {
                    // Ids of -1 are skipped. For the rest, the model row is updated only when
                    // present, but the database update runs either way.
                    if (aId != -1)
                    {
                        var actualItem = deliveryModel.DeliveryItemActual.Where(val => val.id == aId).FirstOrDefault();
                        if (actualItem != null)
                        {
                            actualItem.is_confirmed = isConfrimFlag == true ? 1 : 0;
                        }
                        this.dataAccessManager.UpdateDeliveryItemActualConfirmation(aId, isConfrimFlag);
                    }
                }
            }
            else
            {
                // Other backends update the single actual item found earlier. The model must
                // contain that row, since FirstOrDefault is dereferenced without a null check.
                if (actualItemId != -1)
                {
                    deliveryModel.DeliveryItemActual.Where(val => val.id == actualItemId).FirstOrDefault().is_confirmed = isConfrimFlag == true ? 1 : 0;
                    this.process.UpdateDeliveryItemActualConfirmation(actualItemId, isConfrimFlag);
                }
            }
           
            // The result always reports Ok, whether or not any row was found to update.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ConfirmItems", "ConfirmItems");
        }

        /// <summary>
        /// The process create or update actual item for impress.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <returns>
        /// The <see cref="LNGControllerResult"/>.
        /// </returns>
        private LNGControllerResult ProcessCreateOrUpdateActualItemForImpress(Dictionary<string, object> data)
        {
            // The product lookup blocks on .Result. The delivery id comes from
            // this.deliveryNumber, not from the passed model.
            var isReturn = Convert.ToInt32(data["IsReturn"]);
            var materialNumber = data["MaterialNumber"] as string;
            var deliveryModel = data["DeliveryModel"] as Delivery;            
            var product = Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false).Result;
            // The material number is converted to an int here, so it must be a numeric string or
            // Convert throws.
            var nonCheckedActualItemList = this.dataAccessManager.GetNICCDeliveryItemActuals(this.dataAccessManager.GetDeliveryId(this.deliveryNumber), isReturn, Convert.ToInt32(materialNumber));
            if (nonCheckedActualItemList != null && nonCheckedActualItemList.Count > 0)
            {
                // Each returned actual item is marked confirmed and stamped with the material
                // number and the product description. The product must therefore be found whenever
                // this list is non-empty.
                foreach (var actualitem in nonCheckedActualItemList)
                {
                    actualitem.is_confirmed = 1;
                    actualitem.material_number = materialNumber;
                    actualitem.material_description = product.Description;
                    // Contains relies on the item type's equality, so a duplicate is skipped only
                    // when that equality matches an item already in the model.
                    if (!deliveryModel.DeliveryItemActual.Contains(actualitem))
                    {
                        deliveryModel.DeliveryItemActual.Add(actualitem);
                    }
                }
            }

            // The same delivery instance passed in, now extended, is returned under
            // "DeliveryModel".
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DeliveryModel", deliveryModel);
        }

        /// <summary>
        /// The process create or update delivery processing data.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <returns>
        /// The <see cref="LNGControllerResult"/>.
        /// </returns>
        private LNGControllerResult ProcessCreateOrUpdateDeliveryProcessingData(Dictionary<string, object> data)
        {
            // Quantity stays a string and is stored unparsed in quantityActual.
            var isReturn = Convert.ToInt32(data["IsReturn"]);
            var materialNumber = data["MaterialNumber"] as string;
            var quantity = data["Quantity"] as string;
            var materialDescription = data["MaterialDescription"] as string;
            var materialType = data["MaterialType"] as string;
            var deliveryModel = data["DeliveryModel"] as Delivery;
            var lstEntryFactory = data["Data"] as List<SingleDeliveryModel>;

            List<SingleDeliveryModel> itemExisting = null;

            // NIPP matches on material number, return flag, actualitemId 0 and material type.
            // Other backends ignore material type. Rows with actualitemId 0 are not yet tied to an
            // actual item, and manual rows created below use 0. Example: for rows (A, return 0,
            // actual 0, type X) and (A, 0, 5, X), input A/0/X matches only the first.
            if (ConfigurationController.ConfiguredBackendType.IsNIPP)
            {
                itemExisting = lstEntryFactory.Where(
                    s =>
                    {
                        if (s.material_number == materialNumber && s.is_return == isReturn && s.actualitemId == 0)
                        {
                            return s.material_type == materialType;
                        }

                        return false;
                    }).ToList();
            }
            else
            {
                itemExisting = lstEntryFactory.Where(
                    s =>
                    {
                        if (s.material_number == materialNumber && s.is_return == isReturn)
                        {
                            return s.actualitemId == 0;
                        }

                        return false;
                    }).ToList();
            }
            
            // Manual addition
            if (itemExisting.Count == 0)
            {
                int plannedItemId = -1;
                Draravo.LiMA_NG.Business.DataObjects.Product product = null;
                // Only the non-NIPP branch loads the product object. It is used solely for the
                // dangerous-good check, which NIPP skips and sets to false.
                if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    plannedItemId = this.process.GetDeliveryItemPlannedIdByMaterialID(
                    this.process.GetProductByNumber(materialNumber).id,
                    this.deliveryNumber,
                    isReturn,
                    materialType,
                    false);
                }
                else
                {
                    product = Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(materialNumber, false, false, null, false).Result;
                    plannedItemId = this.process.GetDeliveryItemPlannedIdByMaterialID(new CoreDirectDelvieryProcess().GetMaterialIDByNumber(materialNumber), this.deliveryNumber, isReturn, materialType, true);
                }
                
                // plannedItemId may be -1 when no planned item exists. The row starts unconfirmed,
                // with planned quantity 0, an empty barcode and is_manual set to 1.
                SingleDeliveryModel itemToBeAdded = new SingleDeliveryModel();
                itemToBeAdded.plannedItemId = plannedItemId;
                itemToBeAdded.actualitemId = 0;
                itemToBeAdded.material_number = materialNumber;
                itemToBeAdded.barcode = string.Empty;
                itemToBeAdded.material_description = materialDescription;
                itemToBeAdded.quantityActual = quantity;
                itemToBeAdded.quantityPlanned = 0;
                // The unit of measure comes from the planned row matching id, material type and
                // return flag. It is an empty string when no row matches.
                var itemToMeReturned = deliveryModel.DeliveryItemPlanned.Where(s => s.id == plannedItemId && s.material_type == materialType && s.is_return == isReturn).FirstOrDefault();
                itemToBeAdded.uom = itemToMeReturned == null ? string.Empty : itemToMeReturned.material_uom;
                // The reason code is taken from the same planned-row match, or -1 when none
                // matches.
                var itemToBeReturned = deliveryModel.DeliveryItemPlanned.Where(s => s.id == plannedItemId && s.material_type == materialType && s.is_return == isReturn).FirstOrDefault();
                itemToBeAdded.reasoncode_id = itemToBeReturned == null ? -1 : itemToBeReturned.reason_code_id;
                itemToBeAdded.dangerousGoodFlag = ConfigurationController.ConfiguredBackendType.IsNIPP ? false : this.process.isDangerousGood(product.Id);
                itemToBeAdded.isConfirmed = false;
                itemToBeAdded.is_return = isReturn;
                itemToBeAdded.material_type = materialType;
                itemToBeAdded.is_manual = 1;
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ProcessCreateOrUpdateDeliveryProcessingData", itemToBeAdded);
            }
            else
            {
                // When several rows match, only the first gets the new quantity. The result then
                // carries no payload.
                itemExisting.FirstOrDefault().quantityActual = quantity;
            }

            return GetControllerResult(LNGControllerResult.ResultCode.Ok);
        }

        /// <summary>
        /// Updates cylinder master
        /// </summary>
        /// <param name="barcodeMaterials">barcode Materials</param>
        /// <returns>Cylinder master container of materials</returns>
        private DT_CylinderResponseContainer[] UpdateCylinderMaster(DT_CylinderResponseContainer[] barcodeMaterials)
        {
            // Rows are built for every barcode entry that has a material number, and written in
            // one ProcessCylinderStatus call.
            List<CylinderMaster> CylinderData = new List<Model.CylinderMaster>();
            // The key is read once and pre-incremented for each unknown serial, so new ids are
            // consecutive. If this returns 100 and two unknown serials arrive, they get 101 and
            // 102.
            int primaryKey = this.dataAccessManager.GetPrimaryKeyValue("CylinderMaster");
            // This is the same array instance as the parameter, so the batch_id values written
            // below are visible to the caller's array too.
            DT_CylinderResponseContainer[] barcodeMaterialLocal = barcodeMaterials;
            List<CylinderMaster> lstCylinderStatus = this.dataAccessManager.GetCylinderStatusData();
            int id;
            CylinderMaster data = null;
            foreach (DT_CylinderResponseContainer item in barcodeMaterialLocal)
            {
                if (!string.IsNullOrEmpty(item.MaterialNumber))
                {
                    // A serial number already present in the status data keeps its existing id.
                    // Only unmatched serials consume a new key.
                    data = lstCylinderStatus.Where(x => x.serial_number == item.SerialNumber).FirstOrDefault();
                    if (data != null)
                    {
                        id = data.id;
                    }
                    else
                    {
                        id = ++primaryKey;
                    }
                   
                    // Each record is flagged to_be_deleted = 1 and stamped with the local time,
                    // formatted by the current culture.
                    CylinderMaster cylinderData = new CylinderMaster()
                    {
                        id = id,
                        material_number = item.MaterialNumber,
                        batch_number = item.BatchNumber,
                        serial_number = item.SerialNumber,
                        batch_expiry_date = item.BatchExpiryDate,
                        cylinder_owner_flag = item.CylinderOwnerFlag,
                        sub_status_code = item.SubStatusCode,
                        tech_status = item.TechStatus,
                        cylinder_inspection_date_next = item.CylinderInspectionDateNext,
                        valve_expiry_date1 = item.ValveExpiryDate1,
                        valve_expiry_date2 = item.ValveExpiryDate2,
                        stock_type = item.StockType,
                        container_type = item.ContainerType,
                        to_be_deleted = 1,
                        chgtimestamp = DateTime.Now.ToString()
                    };
                    
                    // Container codes are normalised. 01, 04 and 08 become BUN; 02, 05, 06, 07, 32
                    // and 33 become CYL. Any other value, including null, becomes PAL.
                    if (cylinderData.container_type == "01" || cylinderData.container_type == "04" || cylinderData.container_type == "08")
                    {
                        cylinderData.container_type = "BUN";
                    }
                    else if (cylinderData.container_type == "02" || cylinderData.container_type == "05" || cylinderData.container_type == "06" || cylinderData.container_type == "07" || cylinderData.container_type == "32" || cylinderData.container_type == "33")
                    {
                        cylinderData.container_type = "CYL";
                    }
                    else
                    {
                        cylinderData.container_type = "PAL";
                    }

                    CylinderData.Add(cylinderData);                    
                    // The record id is written to the first array entry with this serial. If
                    // several entries share a serial, only the first receives it.
                    barcodeMaterialLocal.First(x => x.SerialNumber == cylinderData.serial_number).batch_id = cylinderData.id;
                }
            }

            // The data layer is called only when at least one record was built.
            if (CylinderData.Count > 0)
            {
                this.dataAccessManager.ProcessCylinderStatus(CylinderData);
            }

            return barcodeMaterialLocal;
        }

        /// <summary>
        /// The process adr items.
        /// </summary>
        /// <param name="input">
        /// Input parameters.
        /// </param>
        /// <returns>
        /// LNGController result.
        /// </returns>
        private LNGControllerResult ProcessADRItems(Dictionary<string, object> input)
        {
            // Only Impress does any ADR work. Every other backend finishes immediately with
            // FinishWithResult.
            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                // For Impress to optimize time taken for web service call, checking with the Database initially and if existing calling the service.
                if (this.process.CheckforADRInfo(this.deliveryNumber))
                {
                    // Unused planned items decide between two prompts. ConfirmADRDelete carries
                    // both a delete and a print message, while ConfirmADRPrint carries only the
                    // print message. DeliveryId must be present and convertible to an int.
                    var unUsedPlannedItems = this.process.GetUnUsedPlannedItems(Convert.ToInt32(input["DeliveryId"]));
                    if (unUsedPlannedItems != null && unUsedPlannedItems.Count > 0)
                    {
                        var responseParameters = new Dictionary<string, string>();
                        responseParameters.Add("DeleteMessage", LNGResourceManager.Instance.GetString("ConfirmDeleteADRforNonScannedPlannedItems"));
                        responseParameters.Add("PrintMessage", LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"));
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ConfirmADRDelete", responseParameters);
                    }

                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ConfirmADRPrint", LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"));
                }

                // Without ADR information for the current delivery number, Impress also finishes
                // without a prompt.
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult);
            }

            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult);
        }

        /// <summary>
        /// A new CoreBusinessProcessNIPP is created on each call, whatever the configured backend.
        /// The current deliveryNumber is passed with the material list, and the result is always
        /// Ok.
        /// </summary>
        private LNGControllerResult AddMaterialToProductBarcodeForADR(List<string> materialsList)
        {
            var processManager = new CoreBusinessProcessNIPP();
            processManager.AddMaterialToProductBarcodeForADR(this.deliveryNumber, materialsList);
            return GetControllerResult(LNGControllerResult.ResultCode.Ok);
        }

        /// <summary>
        /// The delete adr items.
        /// </summary>
        /// <param name="input">
        /// Input parameters.
        /// </param>
        /// <returns>
        /// LNGController result.
        /// </returns>
        private LNGControllerResult DeleteADRItems(Dictionary<string, object> input)
        {
            // This uses the same unused-planned-item query that ProcessADRItems uses to decide on
            // the ConfirmADRDelete prompt. The ADR information is then removed for those items of
            // the current delivery.
            var plannedItems = this.process.GetUnUsedPlannedItems(Convert.ToInt32(input["DeliveryId"]));
            this.process.DeleteADRInformation(this.deliveryNumber, plannedItems);
            
            return GetControllerResult(LNGControllerResult.ResultCode.Ok);
        }


        /// <summary>
        /// The print adr info.
        /// </summary>
        /// <param name="input">
        /// The input.
        /// </param>
        /// <returns>
        /// The <see cref="LNGControllerResult"/>.
        /// </returns>
        private async Task<LNGControllerResult> PrintADRInfo(Dictionary<string, object> input)
        {
            // persistID becomes the key of the success result, so the caller can tell which report
            // was printed.
            var persistID = string.Empty;
            object ADRReportReturn;
            string fileName;
            var languageCode = ConfigurationManager.Instance.CurrentUser.language.language_code;
            PrinterLayout adrPrintLayout = null;
            // PrintType 1 prints the ADR report. Any other value prints the trip delivery with the
            // driver-signed texts.
            if (Convert.ToInt32(input["PrintType"]) == 1)
            {
                fileName = "ADRReportNG";
                // The ADR layout is looked up by the current user's language code. A null layout
                // here also skips the UpdateADRInfo refresh below.
                adrPrintLayout = this.dataAccessManager.GetPrinterLayout(fileName, languageCode, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP);
                // The ADR info is refreshed from the processing data only when coming from the
                // finalize tab on Impress, with a printer Bluetooth address set and a layout
                // found.
                if (SingleDeliveryInfo.Instance.IsFromFinalizeTab && ConfigurationController.ConfiguredBackendType.IsImpress && !string.IsNullOrEmpty(PrintController.PrinterDescriptor.BTAddress) && adrPrintLayout != null)
                {
                    this.UpdateADRInfo(SingleDeliveryInfo.Instance.LstDeliveryProcessingData);
                }
                
                // persistID is still empty when passed here. It becomes "ConfirmADRPrint" only for
                // the returned result.
                ADRReportReturn = this.process.GetADRPrintModel(persistID, this.deliveryNumber, false);
                persistID = "ConfirmADRPrint";
            }
            else
            {
                var deliveryItem = this.process.GetSingleDelivery(this.deliveryNumber);
                // Both customer-not-available texts are filled only when the driver has signed.
                // Otherwise they are set to empty strings.
                deliveryItem.CustNotAvailable1 = signModel.HasDriverSigned ? LNGResourceManager.Instance.GetString("DriverSignedForCust1") : string.Empty;
                deliveryItem.CustNotAvailable2 = signModel.HasDriverSigned ? LNGResourceManager.Instance.GetString("DriverSignedForCust2") : string.Empty;
                ADRReportReturn = deliveryItem;
                fileName = "TripDeliveryNG";
                persistID = "PrintDelivery";
            }

            // Both branches send signModel.Bitmap[0] as the signature, so signModel must hold at
            // least one bitmap.
            var data = new Dictionary<string, object>(2)
            {
                ["dataobject"] = ADRReportReturn, ["signature"] = signModel.Bitmap[0]
            };

            // A null parsed layout skips printing and leads to the layout error messages further
            // down.
            var parsedLayout = PrintController.PrintDataCooking(
                fileName,
                data,
                null);

            if (parsedLayout != null)
            {
                // A PrintControllerException is logged, plays the error rumble and shows its own
                // message. Any other exception shows a generic printer failure message without
                // logging.
                try
                {
                    NGLog.Logger().Information($"Started printing {fileName}.");
                    await PrintController.Print(parsedLayout);
                }
                catch (PrintController.PrintControllerException pce)
                {
                    NGLog.Logger().Error(pce, "Print failed!");
                    CommonBase.playRumble(CommonBase.Sound.Error);

                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, pce.Message);
                }
                catch (Exception)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));
                }

                NGLog.Logger().Information("Printing completed successfully.");
                // On success, the prompt asks whether to print again, keyed by persistID.
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, persistID, LNGResourceManager.Instance.GetString("AnotherPrint"));
            }

            // Without a layout, LiMA5 backends and PrintType 0 get "NoLayoutFound". Other cases,
            // such as an ADR print with PrintType 1 on another backend, get the
            // language-not-configured message.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5 || Convert.ToInt32(input["PrintType"]) == 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, string.Empty, LNGResourceManager.Instance.GetString("NoLayoutFound"));
            }

            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("ADRLanguageNotConfigured"));
        }

        /// <summary>
        /// The process multiple delivery due list.
        /// </summary>
        /// <param name="what"> The what. </param>
        /// <param name="data"> The data. </param>
        /// <returns> The <see cref="Task"/>. </returns>
        private async Task<LNGControllerResult> ProcessMultipleDeliveryDueList(int what, object data)
        {
            // Dispatches on the action code. Every branch returns a result except DeleteADRofTrip
            // and unknown codes, which reach the final return null, so callers must handle null.
            if (what == (int)Constants.actionResultCode.PrintADR)
            {
                // Both print actions record the origin screen and the layout name in the context,
                // then hand control to the SelectPrinter step.
                this.SetContext(Constants.contextKeyOriginScreen, "DueList");
                this.SetContext(Constants.contextKeyPrintLayout, "ADRReportNG");
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.SelectPrinter);
            }
            else if (what == (int)Constants.actionResultCode.PrintTripDelivery)
            {
                this.SetContext(Constants.contextKeyOriginScreen, "DueList");
                this.SetContext(Constants.contextKeyPrintLayout, "TripDeliveryNG");
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.SelectPrinter);
            }
            else if (what == (int)Constants.actionResultCode.UploadTripDeliveries)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.UploadTripDeliveries);
            }
            else if (what == (int)Constants.actionResultCode.CheckTripForADR)
            {
                // data is expected to be a delivery number string. A null or empty value shows a
                // message instead of checking.
                var checkForADR = data as string;
                if (string.IsNullOrEmpty(checkForADR))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("NoDeliverytoPrintADRMessage"));
                }
                else
                {
                    if (this.process.CheckforADRInfo(checkForADR))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("NoADRItemsinDelivery"));
                    }
                }
            }
            else if (what == (int)Constants.actionResultCode.PrintTripADR)
            {
                // The delivery number is passed on as a string. A non-string value becomes null
                // through the cast.
                return await this.PrintADRReport(data as string);
            }
            
            else if (what == (int)Constants.actionResultCode.DeleteADRofTrip)
            {
                // A null item list is passed, unlike DeleteADRItems, which passes the unused
                // planned items.
                this.process.DeleteADRInformation(data as string, null);
            }
            
            else if (what == (int)Constants.actionResultCode.UpdateDelivery)
            {
                // The status change is persisted first, then the delivery's transaction file and
                // resource table are deleted. Only then is the local row marked "U" and the list
                // re-sorted. The list must contain the delivery, since its row is dereferenced
                // directly.
                var data1 = data as Dictionary<string, object>;
                var deliveryNumber = data1["DeliveryNumber"] as string;
                var deliveryList = data1["DeliveryItems"] as List<ItemModel>;
                this.process.ChangeDeliveryStatus(deliveryNumber);
                var deliveryToBeUpdated = deliveryList.FirstOrDefault(d => d.DeliveryNo == deliveryNumber);
                await this.DeleteTranscationFile(deliveryToBeUpdated.deliveryId);
                this.process.DeleteResourceTable(deliveryToBeUpdated.deliveryId);                                                                
                deliveryList.FirstOrDefault(d => d.DeliveryNo == deliveryNumber).Status = "U";
                deliveryList = this.SortData(deliveryList);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, deliveryList);
            }            
            else if (what == (int)Constants.actionResultCode.SelectedDelivery)
            {
                // The number is stored both in the controller and in the singleton, so the
                // following ADR check and later handlers see the same delivery.
                this.deliveryNumber = data as string;
                SingleDeliveryInfo.Instance.DeliveryNumber = this.deliveryNumber;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.AdrCheck);
            }else if(what == (int)Constants.actionResultCode.GetCustomerAddress)
            {
                // deliveryNumber is set before the delegate runs, so the address lookup acts on
                // this delivery.
                var dataPassed = data as Dictionary<string, object>;
                this.deliveryNumber = dataPassed["DeliveryNumber"] as string;
                return this.GetCustomerAddressDetails(dataPassed["DeliveryItem"] as Delivery);
            }
            else if (what == (int)Constants.actionResultCode.OpenFB)
            {
                this.deliveryNumber = data as string;
                SingleDeliveryInfo.Instance.DeliveryNumber = this.deliveryNumber;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.SingleDeliveryOpenFB);
            }
            else if (what == (int)Constants.actionResultCode.CancelTripDelivery)
            {
                // The current context info is cleared before finishing with CancelTripDelivery.
                this.ClearCurrentContextInfo();
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.CancelTripDelivery);
            }
            else if (what == (int)Constants.actionResultCode.DeleteTripDelivery)
            {
                // The delivery is deleted and removed from the list before its transaction file is
                // deleted. The removed item is still referenced, so its id stays usable after
                // removal.
                var data1 = data as Dictionary<string, object>;
                var deliveryNumToBeDeleted = data1["DeliveryNumber"] as string;
                var deliveryList = data1["DeliveryItems"] as List<ItemModel>;
                this.process.DeleteDelivery(deliveryNumToBeDeleted);
                var deliveryItem = deliveryList.FirstOrDefault(x => x.DeliveryNo == deliveryNumToBeDeleted);
                deliveryList.Remove(deliveryItem);
                deliveryList = this.SortData(deliveryList);
                await this.DeleteTranscationFile(deliveryItem.deliveryId);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, deliveryList);
            }
            else if (what == (int)Constants.actionResultCode.UploadCompleted)
            {
                try
                {
                    // Uploading runs only when connectivity is detected. Without it, the error
                    // rumble plays and a network failure message is shown.
                    var networkAvailable = new CoreBusinessProcessGenFive().CheckForConnectivity();
                    if (networkAvailable)
                    {
                        // Transactions are uploaded and the result processed. The delivery items
                        // are then reloaded and rebuilt into a sorted due-list model. Both the raw
                        // items and the model are returned.
                        var transactionsUploadResult = await ServerManagerFactory.Instance.Manager.UploadTransactions();
                        await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(transactionsUploadResult, true);

                        var lstdelivery = this.process.GetDeliveryItems();
                        var model = this.GetDeliveryDueList(lstdelivery);

                        model = this.SortData(model);
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, object> { { "DeliveryItems", lstdelivery }, { "ModelItems", model } });                        
                    }

                    CommonBase.playRumble(CommonBase.Sound.Error);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("NetworkFailureMessage"));
                }
                catch (Exception ex)
                {
                    // Any exception from the upload or reload is logged and reported as a failed
                    // trip-delivery upload.
                    NGLog.Logger().Error(ex, "Exception");
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("TripDeliveryUploadfailed"));
                }
            }
            
            // Reached only by DeleteADRofTrip and by action codes that no branch handles.
            return null;
        }

        #endregion

    }
}
