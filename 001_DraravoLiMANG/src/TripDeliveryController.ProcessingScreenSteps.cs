using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG
{
    /// <summary>
    /// The trip delivery steps the other pieces call and that stood nowhere: the processing
    /// screen's item, barcode and confirmation steps, the transactions of a finished delivery and
    /// trip, and the checks of the material screens. Written from their callers and from the same
    /// steps of the single delivery controller.
    /// </summary>
    public partial class TripDeliveryController : LNGControllerBase
    {
        #region Processing screen: items and barcodes

        /// <summary>
        /// A processing row for an actual item, as FillProcessingItemActual shows it.
        /// </summary>
        private TripDeliveryProcessingData CreateEntryForActualItemInDeliveryProcessingModel(DeliveryItemActual deliveryItem)
        {
            return FillProcessingItemActual(deliveryItem);
        }

        /// <summary>
        /// Fills the actual item of a scanned ICC barcode as a supply (is_return 0) and stores it;
        /// the caller updates the load.
        /// </summary>
        private void AddIccMaterialInSupplySection(TripDeliveryProcessingDto objData, DeliveryItemActual deliveryItem)
        {
            FillIccActualItem(objData, deliveryItem, 0);
        }

        /// <summary>
        /// Fills the actual item of a scanned ICC barcode as a return (is_return 1) and stores it;
        /// the caller updates the load.
        /// </summary>
        private void AddIccBarcodeToReturnSection(TripDeliveryProcessingDto objData, DeliveryItemActual deliveryItem)
        {
            FillIccActualItem(objData, deliveryItem, 1);
        }

        private void FillIccActualItem(TripDeliveryProcessingDto objData, DeliveryItemActual deliveryItem, int isReturn)
        {
            Product product = Product.GetProductByNumber(objData.MaterialNumber, false, false, null, false).Result;
            FillActualItem(objData, deliveryItem, isReturn, product, "i");
        }

        /// <summary>
        /// Fills and stores the actual item of a scanned service (concentrator) barcode.
        /// </summary>
        private void AddServiceBarcodeToActualTable(TripDeliveryProcessingDto objData, DeliveryItemActual deliveryItem, int isReturn, Product product)
        {
            FillActualItem(objData, deliveryItem, isReturn, product, "s");
        }

        private void FillActualItem(TripDeliveryProcessingDto objData, DeliveryItemActual deliveryItem, int isReturn, Product product, string materialType)
        {
            int plannedItemId = dataAccessManager.GetDeliveryItemPlannedIdByMaterialID(product.Id, objData.TripDelivery.id, isReturn, materialType);
            deliveryItem.id = GetPrimaryKeyValue("DeliveryItemActual") + 1;
            deliveryItem.delivery_id = objData.TripDelivery.id;
            deliveryItem.planned_delivery_item_id = plannedItemId;
            deliveryItem.material_id = product.Id;
            deliveryItem.material_number = objData.MaterialNumber;
            deliveryItem.material_description = product.Description;
            deliveryItem.material_type = materialType;
            deliveryItem.barcode = objData.Barcode;
            deliveryItem.quantity_actual = "1";
            deliveryItem.is_return = isReturn;
            deliveryItem.is_scanned = objData.IsScanned;
            deliveryItem.is_confirmed = 1;
            deliveryItem.reason_code_id = -1;
            deliveryItem.time_stamp = DateTime.Now.ToString();
            objData.TripDelivery.DeliveryItemActual.Add(deliveryItem);
            tripDeliveryProcess.CreateDeliveryItemActual(deliveryItem);
        }

        /// <summary>
        /// Updates the vehicle load for items of the delivery: a supplied item leaves the load, a
        /// returned one (isReturn 1) comes onto it; with takeBack the change is undone.
        /// </summary>
        private void UpdateLoadItem(string materialNumber, float quantity, int isReturn, bool takeBack)
        {
            float reduction = isReturn == 1 ? -quantity : quantity;
            dataAccessManager.UpdateLoadItem(materialNumber, takeBack ? -reduction : reduction);
        }

        /// <summary>
        /// Removes the actual ICC items of the given barcodes (supply or return) from storage and
        /// from the delivery, and their emptied rows from the processing list.
        /// </summary>
        private TripDeliveryProcessingDto RemoveICCDeliveryItem(TripDeliveryProcessingDto objDto, List<string> barcodeList, int isReturn)
        {
            return RemoveBarcodedItems(objDto, barcodeList, isReturn, "i");
        }

        /// <summary>
        /// Removes the actual service items of the given barcodes, as RemoveICCDeliveryItem does.
        /// </summary>
        private TripDeliveryProcessingDto RemoveServiceDeliveryItem(TripDeliveryProcessingDto objDto, List<string> barcodeList, int isReturn)
        {
            return RemoveBarcodedItems(objDto, barcodeList, isReturn, "s");
        }

        private TripDeliveryProcessingDto RemoveBarcodedItems(TripDeliveryProcessingDto objDto, List<string> barcodeList, int isReturn, string materialType)
        {
            var removed = objDto.TripDelivery.DeliveryItemActual
                .Where(item => item.is_return == isReturn && item.material_type == materialType && barcodeList.Any(barcode => string.Equals(barcode, item.barcode, StringComparison.OrdinalIgnoreCase)))
                .ToList();
            new UnplannedComplaintDA().DeleteDeliveryItemActualBarcodes(removed.Select(item => item.barcode).ToList(), objDto.TripDelivery.id);
            foreach (var item in removed)
            {
                objDto.TripDelivery.DeliveryItemActual.Remove(item);
            }
            objDto.lstDeliveryProcessingData.RemoveAll(row => row.is_return == isReturn && row.material_type == materialType && string.IsNullOrEmpty(row.barcode) && row.actualitemId != -1);
            return objDto;
        }

        /// <summary>
        /// A removed temporary tag no longer counts among the delivery's temporary barcodes.
        /// </summary>
        private TripDeliveryProcessingDto UpdateTempBarcodeCount(TripDeliveryProcessingDto objDto, string barcode)
        {
            if (validateController.IsTempTag(barcode, true) && TripDeliveryInfo.Instance.tempBarcodeCount > 0)
            {
                TripDeliveryInfo.Instance.tempBarcodeCount = TripDeliveryInfo.Instance.tempBarcodeCount - 1;
            }
            return objDto;
        }

        /// <summary>
        /// Adds a scanned ICC barcode to the delivery.
        /// </summary>
        private LNGControllerResult ProcessAddIccBarcode(object data)
        {
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, AddICCBarcodeToDelivery(data as TripDeliveryProcessingDto));
        }

        /// <summary>
        /// A barcode scanned on the add material screen is kept with the material being added,
        /// once.
        /// </summary>
        private TripDeliveryProcessingDto AddBarcodeInAddMaterialItem(TripDeliveryProcessingDto objData)
        {
            if (!string.IsNullOrWhiteSpace(objData.Barcode) && !objData.lstBarcodes.Any(barcode => barcode.Split(',')[0].Equals(objData.Barcode, StringComparison.OrdinalIgnoreCase)))
            {
                objData.lstBarcodes.Add(objData.Barcode);
            }
            return objData;
        }

        /// <summary>
        /// Adds a non-barcoded material with its quantity to the delivery and to the processing
        /// list.
        /// </summary>
        private async Task<LNGControllerResult> AddMaterialToDelivery(object data)
        {
            TripDeliveryProcessingDto objData = data as TripDeliveryProcessingDto;
            string materialType = string.IsNullOrEmpty(objData.MaterialType) ? "n" : objData.MaterialType;
            DeliveryItemActual deliveryItem = await Task.Run(() => CreateDeliveryItem(objData, materialType));
            objData.lstDeliveryProcessingData.Add(CreateEntryForActualItemInDeliveryProcessingModel(deliveryItem));
            if (objData.Return == 0)
            {
                objData.NiccActualTotalCount = objData.NiccActualTotalCount + Convert.ToSingle(objData.ActualQuantity);
                objData.ActualSupplyQuantity = objData.ActualSupplyQuantity + Convert.ToSingle(objData.ActualQuantity);
            }
            else
            {
                objData.NiccReturnActualTotalCount = objData.NiccReturnActualTotalCount + Convert.ToSingle(objData.ActualQuantity);
                objData.ActualReturnQuantity = objData.ActualReturnQuantity + Convert.ToSingle(objData.ActualQuantity);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, objData);
        }

        /// <summary>
        /// The material chosen on the material screen: its id, description and type, or the
        /// invalid material message.
        /// </summary>
        private async Task<LNGControllerResult> AddMaterialFromMaterialScreen(object data)
        {
            var input = data as Dictionary<string, object>;
            string materialNumber = Convert.ToString(input["MaterialNumber"]);
            Product product = await Product.GetProductByNumber(materialNumber, false, false, null, false);
            if (product == null || product.Id <= 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("invalidMatNo") } });
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, object>
            {
                { "MaterialNumber", product.Code },
                { "MaterialId", product.Id },
                { "MaterialDescription", product.Description },
                { "MaterialType", tripDeliveryProcess.GetMaterialType(product.Code) }
            });
        }

        /// <summary>
        /// Confirms or unconfirms the actual items of one material row.
        /// </summary>
        private Task<LNGControllerResult> OnChildConfirm(object data)
        {
            TripDeliveryProcessingDto objData = data as TripDeliveryProcessingDto;
            foreach (var row in objData.lstDeliveryProcessingData.Where(row => string.Equals(row.material_number, objData.MaterialNumber, StringComparison.OrdinalIgnoreCase) && row.is_return == objData.Return))
            {
                row.isConfirmed = objData.IsConfirmed;
            }
            ConfirmActualItems(objData, objData.MaterialNumber, objData.IsConfirmed);
            return Task.FromResult(GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, objData));
        }

        /// <summary>
        /// Confirms or unconfirms every material row of the section (supply or return) under a
        /// header.
        /// </summary>
        private Task<LNGControllerResult> OnHeaderConfirm(object data)
        {
            TripDeliveryProcessingDto objData = data as TripDeliveryProcessingDto;
            foreach (var row in objData.lstDeliveryProcessingData.Where(row => row.is_return == objData.Return))
            {
                row.isConfirmed = objData.IsHeaderChecked;
                ConfirmActualItems(objData, row.material_number, objData.IsHeaderChecked);
            }
            return Task.FromResult(GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, objData));
        }

        private void ConfirmActualItems(TripDeliveryProcessingDto objData, string materialNumber, bool isConfirmed)
        {
            foreach (var item in objData.TripDelivery.DeliveryItemActual.Where(item => string.Equals(item.material_number, materialNumber, StringComparison.OrdinalIgnoreCase) && item.is_return == objData.Return))
            {
                item.is_confirmed = isConfirmed ? 1 : 0;
                this.updateActualItemConfirmation(objData.TripDelivery.id, objData.Return, item.material_id, isConfirmed ? 1 : 0);
            }
        }

        private void updateActualItemConfirmation(int deliveryId, int isReturn, int materialId, int isConfirmed)
        {
            dataAccessManager.updateActualItemConfirmation(deliveryId, isReturn, materialId, isConfirmed);
        }

        /// <summary>
        /// The batch of a NICC material picked from its batch image: kept with the material's
        /// actual items of the delivery.
        /// </summary>
        private Task<LNGControllerResult> ProcessNiccBatchImage(object data)
        {
            TripDeliveryProcessingDto objData = data as TripDeliveryProcessingDto;
            foreach (var item in objData.TripDelivery.DeliveryItemActual.Where(item => string.Equals(item.material_number, objData.MaterialNumber, StringComparison.OrdinalIgnoreCase) && item.is_return == objData.Return))
            {
                item.batch_number = objData.batchNumber;
                dataAccessManager.UpdateActualItem(item);
            }
            return Task.FromResult(GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, objData));
        }

        /// <summary>
        /// Before an actual item of a handling unit is deleted, the unit's data is kept on it.
        /// </summary>
        private Task<LNGControllerResult> AddHuDataToActualItem(object data)
        {
            TripDeliveryProcessingDto objData = data as TripDeliveryProcessingDto;
            var handlingUnit = objData.lstHUBarcodes.FirstOrDefault();
            if (handlingUnit != null)
            {
                foreach (var item in objData.TripDelivery.DeliveryItemActual.Where(item => item.barcode == handlingUnit.barcode))
                {
                    item.batch_number = handlingUnit.batch_Number;
                    dataAccessManager.UpdateActualItem(item);
                }
            }
            return Task.FromResult(GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, objData));
        }

        /// <summary>
        /// Deletes the actual items of a pallet (handling unit) from the delivery.
        /// </summary>
        private LNGControllerResult ProcessDeletePalletItem(object data)
        {
            TripDeliveryProcessingDto objData = data as TripDeliveryProcessingDto;
            var barcodes = objData.lstHUBarcodes.Select(row => row.barcode).ToList();
            objData = RemoveBarcodedItems(objData, barcodes, objData.Return, "i");
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, objData);
        }

        /// <summary>
        /// Saves the vendor batch of a NICC material through the batch management.
        /// </summary>
        private async Task<LNGControllerResult> ProcessSaveNICCBatchData(Dictionary<string, object> data)
        {
            return await batchController.ProcessUserEvent((int)BatchManagementController.BatchView.EnterVendorBatch, (int)BatchManagementController.BatchEvent.SaveVendorBatchEvent, data);
        }

        /// <summary>
        /// The reason codes to choose from.
        /// </summary>
        private LNGControllerResult ProcessReasonCodePopup(Dictionary<string, object> data)
        {
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, tripDeliveryProcess.PopulateReasonData());
        }

        /// <summary>
        /// Starts the delivery anew: its actual items go, it is undelivered again.
        /// </summary>
        private Task<LNGControllerResult> ProcessResetTripDelivery(Dictionary<string, object> data)
        {
            string deliveryNumber = Convert.ToString(data["DeliveryNumber"]);
            var deliveryToReset = dataAccessManager.GetDeliveryDataByNumber(deliveryNumber, false);
            new UnplannedComplaintDA().DeleteDeliveryItemActualDataForReset(deliveryToReset.id);
            dataAccessManager.UpdateCanceledDeliveryStatus(0, "U", deliveryNumber);
            TripDeliveryInfo.Instance.tempBarcodeCount = 0;
            return Task.FromResult(GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null));
        }

        /// <summary>
        /// The driver's signature: refused while blank, else kept for the receipt.
        /// </summary>
        private LNGControllerResult DriverSignatureSave(Dictionary<string, object> data)
        {
            var result = DriverSubmitBtnClickValidation(data);
            if (result.Result != LNGControllerResult.ResultCode.Ok)
            {
                return result;
            }
            signModel.HasDriverSigned = true;
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }

        #endregion

        #region Processing screen: interaction data

        /// <summary>
        /// The processing rows of the current delivery, as the trip holds it with its planned and
        /// actual items and customer: a row per planned item (actualitemId -1, nothing delivered
        /// yet) followed by a row per actual item.
        /// </summary>
        private Dictionary<string, object> GetTripDeliveryProcessingData(object data)
        {
            var tripDelivery = GetTripDelivery(TripDeliveryInfo.Instance.TripId).FirstOrDefault(delivery => delivery.id == TripDeliveryInfo.Instance.DeliveryId)
                ?? dataAccessManager.GetDeliveryDataByNumber(TripDeliveryInfo.Instance.DeliveryNumber, false);
            // The delivery in processing is the current one by its number too, as the screens it
            // opens (customer holdings, customer details) read it.
            TripDeliveryInfo.Instance.DeliveryNumber = tripDelivery?.delivery_number ?? TripDeliveryInfo.Instance.DeliveryNumber;
            var rows = new List<TripDeliveryProcessingData>();
            foreach (var planned in tripDelivery?.DeliveryItemPlanned ?? new List<DeliveryItemPlanned>())
            {
                rows.Add(new TripDeliveryProcessingData
                {
                    plannedItemId = planned.id,
                    actualitemId = -1,
                    material_number = planned.material_number,
                    barcode = string.Empty,
                    material_description = planned.material_description,
                    quantityActual = "0",
                    quantityPlanned = planned.quantity,
                    uom = planned.material_uom,
                    reasoncode_id = planned.reason_code_id,
                    isConfirmed = planned.is_quantity_confirmed == 1,
                    is_return = planned.is_return,
                    material_type = planned.material_type,
                    is_manual = planned.is_manually_entered == null ? 0 : Convert.ToInt32(planned.is_manually_entered),
                    delivery_item_number = planned.delivery_item_number
                });
            }
            rows.AddRange(tripDelivery?.DeliveryItemActual?.Select(FillProcessingItemActual) ?? Enumerable.Empty<TripDeliveryProcessingData>());
            return new Dictionary<string, object> { { "TripDelivery", tripDelivery }, { "DeliveryProcessingData", rows } };
        }

        /// <summary>
        /// The title, customer and configurable form of the delivery for its finalising page.
        /// </summary>
        private Dictionary<string, object> GetConfigFormFinaliseData()
        {
            var finaliseData = new Dictionary<string, object>();
            finaliseData.Add("Title", TripDeliveryInfo.Instance.Title);
            finaliseData.Add("CustomerName", dataAccessManager.GetCustomerName(TripDeliveryInfo.Instance.CustomerId));
            finaliseData.Add("AccountNumber", "  Account Number " + Convert.ToString(dataAccessManager.GetCustomerAccNumber(TripDeliveryInfo.Instance.CustomerId)) + " ");
            string form = dataAccessManager.GetConfigForm(TripDeliveryInfo.Instance.TypeCode);
            finaliseData.Add("FormData", string.IsNullOrEmpty(form) ? new byte[0] : Convert.FromBase64String(form));
            finaliseData.Add("AskPrint", dataAccessManager.GetConfigPrint(TripDeliveryInfo.Instance.TypeCode));
            return finaliseData;
        }

        /// <summary>
        /// The finalise fragment's data: from the processing rows it passes (dataModel), the
        /// supplied and returned lines (filled into the lists it passes, "material description:
        /// quantity") and the planned and actual totals of ICC (i), NICC (n) and service (s) items
        /// for supply and return, with the delivery's id.
        /// </summary>
        private Dictionary<string, object> IntialiseData(object data)
        {
            var input = data as Dictionary<string, object>;
            var rows = input["dataModel"] as List<TripDeliveryProcessingData> ?? new List<TripDeliveryProcessingData>();
            var supply = input["lstSupply"] as List<string> ?? new List<string>();
            var returned = input["lstReturn"] as List<string> ?? new List<string>();
            foreach (var row in rows.Where(row => Convert.ToSingle(string.IsNullOrEmpty(row.quantityActual) ? "0" : row.quantityActual) > 0))
            {
                (row.is_return == 1 ? returned : supply).Add(row.material_description + ": " + row.quantityActual);
            }

            float Actual(string type, int isReturn) => rows.Where(row => row.material_type == type && (row.is_return ?? 0) == isReturn)
                .Sum(row => Convert.ToSingle(string.IsNullOrEmpty(row.quantityActual) ? "0" : row.quantityActual));
            float Planned(string type, int isReturn) => rows.Where(row => row.material_type == type && (row.is_return ?? 0) == isReturn)
                .Sum(row => row.quantityPlanned ?? 0f);

            return new Dictionary<string, object>
            {
                { "delivery_id", TripDeliveryInfo.Instance.DeliveryId },
                { "dataModel", rows },
                { "lstSupply", supply },
                { "lstReturn", returned },
                { "iccActTotalCount", Actual("i", 0) },
                { "iccPlnTotalCount", Planned("i", 0) },
                { "iccRActTotalCount", Actual("i", 1) },
                { "iccRPlnTotalCount", Planned("i", 1) },
                { "niccActTotalCount", Actual("n", 0) },
                { "niccPlnTotalCount", Planned("n", 0) },
                { "niccRActTotalCount", Actual("n", 1) },
                { "niccRPlnTotalCount", Planned("n", 1) },
                { "serviceActTotalCount", Actual("s", 0) },
                { "servicePlnTotalCount", Planned("s", 0) },
                { "serviceRActTotalCount", Actual("s", 1) },
                { "serviceRPlnTotalCount", Planned("s", 1) }
            };
        }

        #endregion

        #region Select material

        private LNGControllerResult GetMaterialNumberById(Dictionary<string, object> data)
        {
            var material = dataAccessManager.GetMaterialByID(Convert.ToInt32(data["MaterialId"]));
            string materialNumber = material != null && material.material_number != null ? material.material_number : string.Empty;
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, object> { { "MaterialNumber", materialNumber } });
        }

        private LNGControllerResult GetMaterialDescription(Dictionary<string, object> data)
        {
            var materialText = dataAccessManager.GetMaterialDescrption(Convert.ToInt32(data["MaterialId"]));
            string description = materialText != null && materialText.description != null ? materialText.description : string.Empty;
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, object> { { "MaterialDescription", description } });
        }

        private LNGControllerResult GetDeliveryItemPlanned(Dictionary<string, object> data)
        {
            var plannedItems = dataAccessManager.GetDeliveryItemPlanned(Convert.ToBoolean(data["IsReturn"]), data["DeliveryNumber"] as string, false, "");
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, plannedItems);
        }

        /// <summary>
        /// A material must be chosen from the list.
        /// </summary>
        private LNGControllerResult ValidateSelectMaterial(Dictionary<string, object> data)
        {
            if (string.IsNullOrWhiteSpace(Convert.ToString(data["MaterialNumber"])))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("SelectMaterialFromList") } });
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }

        /// <summary>
        /// The material to add must be given and stand in the material register, unless unknown
        /// product codes are allowed.
        /// </summary>
        private LNGControllerResult ValidateAddMaterial(Dictionary<string, object> data)
        {
            string materialNumber = Convert.ToString(data["MaterialNumber"]);
            if (string.IsNullOrWhiteSpace(materialNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripUIViewHolder.materialEntry.ToString(), new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("errMandTitle") } });
            }
            Material material = dataAccessManager.GetMaterial(materialNumber);
            if (material == null && !ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "AllowUnknownProdCodes", "Yes"))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripUIViewHolder.materialEntry.ToString(), new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("invalidMatNo") } });
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, new Dictionary<string, object> { { "MaterialId", material?.id ?? 0 } });
        }

        /// <summary>
        /// A NICC material: given, of letters and digits, with a quantity from 1 to 99999.
        /// </summary>
        private LNGControllerResult ValidateNICCMaterial(Dictionary<string, object> data)
        {
            string materialNumber = Convert.ToString(data["MaterialNumber"]);
            if (string.IsNullOrWhiteSpace(materialNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripUIViewHolder.materialEntry.ToString(), new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("errMandTitle") } });
            }
            if (!validateController.IsLetterOrDigit(materialNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, TripUIViewHolder.materialEntry.ToString(), new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("InvalidCharacter") } });
            }
            float quantity;
            if (!float.TryParse(Convert.ToString(data["Quantity"]), out quantity) || quantity < 1f || quantity > 99999f)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "qntyEntry", new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("InvalidQuantity") } });
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }

        #endregion

        #region Views 24, 25, 27

        /// <summary>
        /// The add ICC item view: checks the entry, then adds the barcode.
        /// </summary>
        private LNGControllerResult ProcessAddICCItemManually(int what, object data)
        {
            // 13 asks for the entry's configuration: numeric keypads, confirmation of the barcode.
            if (what == 13)
            {
                return GetConfiguration();
            }
            if (data is TripDeliveryProcessingDto objData)
            {
                return ProcessAddIccBarcode(objData);
            }
            return ValidateAddICCItemManually(data as Dictionary<string, object>);
        }

        /// <summary>
        /// The add material view: checks the material, then adds it with its quantity.
        /// </summary>
        private LNGControllerResult ProcessAddMaterial(int what, object data)
        {
            if (data is TripDeliveryProcessingDto)
            {
                return AddMaterialToDelivery(data).Result;
            }
            return ValidateAddMaterial(data as Dictionary<string, object>);
        }

        /// <summary>
        /// The complaint view: the reason codes to complain with.
        /// </summary>
        private LNGControllerResult ProcessComplaintCode(int what, object data)
        {
            // With a choice, the actual items of the material (or only the one of the barcode)
            // get the reason code; without, the reason codes to choose from.
            if (data is Dictionary<string, object> choice)
            {
                var delivery = choice["TripDelivery"] as Delivery;
                string materialNumber = Convert.ToString(choice["MaterialNumber"]);
                string barcode = Convert.ToString(choice["Barcode"]);
                int reasonCodeId = Convert.ToInt32(choice["ReasonCodeId"]);
                foreach (var item in (delivery?.DeliveryItemActual ?? new List<DeliveryItemActual>()).Where(item =>
                    string.Equals(item.material_number, materialNumber, StringComparison.OrdinalIgnoreCase) && (string.IsNullOrEmpty(barcode) || item.barcode == barcode)))
                {
                    item.reason_code_id = reasonCodeId;
                    new UnplannedComplaintDA().UpdateDeliveryItemActualReasonCode(reasonCodeId, item.material_id, item.barcode ?? string.Empty, delivery.id, item.id);
                }
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, tripDeliveryProcess.PopulateReasonData());
        }

        #endregion

        #region Print, ADR and transactions

        /// <summary>
        /// The print preview of the delivery's receipt.
        /// </summary>
        private Task<LNGControllerResult> ProcessDeliveryPrintPreview(object data)
        {
            return Task.FromResult(PrintPreviewReport(TripDeliveryInfo.Instance.DeliveryNumber));
        }

        /// <summary>
        /// The delivery note on finalising: the customer's signature and name are kept with the
        /// delivery (its "Image" resource) and the note is laid out from the delivery as stored,
        /// with its planned and actual items and that signature. The finalise screen prints it
        /// (ParsedPrintingLayout) and closes the delivery once IsUpsert is set.
        /// </summary>
        private LNGControllerResult GeneratePrintReceipt(Dictionary<string, object> dataToEvaluate)
        {
            int deliveryId = (dataToEvaluate["delivery_id"] as int?) ?? default(int);
            int hasDriverSigned = (dataToEvaluate["HasDriverSigned"] as int?) ?? default(int);
            signModel.Bitmap[0] = dataToEvaluate["signModelBitmap"] as Android.Graphics.Bitmap;
            signModel.ReceiverName[0] = dataToEvaluate["rcvrNameText"] as string;
            signModel.HasDriverSigned = hasDriverSigned == 1;
            ProcessMissingPrintImage(dataToEvaluate);

            Delivery delivery = tripDeliveryProcess.GetTripDelivery(TripDeliveryInfo.Instance.TripId).FirstOrDefault(d => d.id == deliveryId);
            if (delivery == null)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "NoLayoutFound", LNGResourceManager.Instance.GetString("NoLayoutFound"));
            }
            delivery.CustNotAvailable1 = hasDriverSigned == 1 ? LNGResourceManager.Instance.GetString("DriverSignedForCust1") : string.Empty;
            delivery.CustNotAvailable2 = hasDriverSigned == 1 ? LNGResourceManager.Instance.GetString("DriverSignedForCust2") : string.Empty;

            var layout = PrintController.PrintDataCooking("TripDeliveryNG", new Dictionary<string, object> { { "dataobject", delivery }, { "signature", signModel.Bitmap[0] } });
            if (layout == null)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "NoLayoutFound", LNGResourceManager.Instance.GetString("NoLayoutFound"));
            }
            TripDeliveryInfo.Instance.ParsedLayout = layout;
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, new Dictionary<string, object>
            {
                { "ParsedPrintingLayout", layout },
                { "IsUpsert", bool.TrueString }
            });
        }

        public bool CheckforADRInfo()
        {
            return tripDeliveryProcess.CheckforADRInfo(TripDeliveryInfo.Instance.DeliveryNumber);
        }

        public ADRReportPrintModel GetADRPrintModel()
        {
            return tripDeliveryProcess.GetADRPrintModel(TripDeliveryInfo.Instance.shipmentNumber, TripDeliveryInfo.Instance.DeliveryNumber);
        }

        /// <summary>
        /// Prints the ADR report of a shipment or delivery; a missing layout or a printer failure
        /// is shown.
        /// </summary>
        private async Task<LNGControllerResult> PrintADRReport(string shipmentNumber, string deliveryNumber)
        {
            ADRReportPrintModel printModel = tripDeliveryProcess.GetADRPrintModel(shipmentNumber, deliveryNumber);
            ParsedLayout layout = PrintController.PrintDataCooking("ADRReportNG", new Dictionary<string, object>(1) { { "dataobject", printModel } });
            if (layout == null)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("NoLayoutFound"));
            }
            try
            {
                await PrintController.Print(layout);
            }
            catch (PrintController.PrintControllerException e)
            {
                NGLog.Logger("PrintADRReport").Error(e, "Print failed!");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, e.Message);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }

        /// <summary>
        /// Queues the finished delivery for upload.
        /// </summary>
        private async Task GenerateTransactionForDelivery(string deliveryNumber)
        {
            var deliveryForUpload = dataAccessManager.GetSingleDeliveryDetailsForUpload(deliveryNumber);
            if (deliveryForUpload != null)
            {
                await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.SendDelivery, deliveryForUpload);
            }
        }

        /// <summary>
        /// Queues the trip's memos with their replies and the answered configurable forms of its deliveries and customers.
        /// </summary>
        private async Task GenerateTransactionForMemoAndConfigForm()
        {
            foreach (var memo in dataAccessManager.GetTripMemo(TripDeliveryInfo.Instance.TripId).Where(memo => memo.action_flag != null))
            {
                await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.SendMemo, memo);
            }
            // A questionnaire names its delivery; a configurable form only its customer (ConfigurableFormData).
            var tripDeliveries = dataAccessManager.GetTripDelivery(TripDeliveryInfo.Instance.TripId, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP, IsImpress);
            foreach (var form in dataAccessManager.GetAllConfigurationForm().Where(form => tripDeliveries.Any(tripDelivery => tripDelivery.id == form.delivery_id || tripDelivery.customer_id == form.customer_id)))
            {
                await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.ConfigForm, form);
            }
        }

        /// <summary>
        /// Queues the trip's cancelled deliveries (status C) as ship returns.
        /// </summary>
        private async Task GenerateTransactionForCancelledDelivery()
        {
            var tripDeliveries = dataAccessManager.GetTripDelivery(TripDeliveryInfo.Instance.TripId, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP, IsImpress);
            foreach (var cancelled in tripDeliveries.Where(tripDelivery => tripDelivery.delivery_status == "C"))
            {
                await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.ShipReturn, cancelled);
            }
        }

        #endregion
    }
}
