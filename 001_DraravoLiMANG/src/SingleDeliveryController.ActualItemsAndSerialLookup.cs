/*
 * Creates, updates, confirms and unconfirms actual delivery items for one delivery, and runs the
 * lookup of unresolved cylinder barcodes. ProcessCreateOrUpdateActualItem compares an entered
 * quantity with the actual rows already recorded for a material. It changes both the in-memory
 * Delivery and storage, and passes new rows to ProcessCreateDeliveryItem. CheckForCylinderLookUp
 * loads the delivery into the getSerialDelivery field and may ask the user whether to fetch serial
 * materials. The answer comes back through ProcessAnswerYes or ProcessAnswerNo, which act only for
 * ownerIDGetSerials. CallGetSerialMaterials then works on the getSerialDelivery that
 * CheckForCylinderLookUp set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Security.Cryptography;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.ControllerHelper;
using Draravo.LiMA_NG.DataAccess;
using System.Globalization;

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        #region Process Create/Update Single Item
        /// <summary>
        /// Process Create/ Update Actual Item
        /// </summary>
        /// <param name="data"></param>
        /// <returns>Controller Data</returns>
        private LNGControllerResult ProcessCreateOrUpdateActualItem(Dictionary<string, object> data)
        {

            // productId starts at -1 and is filled only on the Impress and NIPP paths. The other
            // backend resolves materialId instead, and productId is read later only inside
            // NIPP-guarded branches.
            int plannedItemId;
            int actualItemId;
            Dictionary<string, object> actualData = data;
            int productId = -1;
            int materialId;

            // IsReturn and IsConfirmFlag are converted, while the text fields are read with 'as
            // string' and become null if another type was stored. Quantity stays a string and is
            // parsed with the current culture wherever it is compared.
            var isReturn = Convert.ToInt32(actualData[Constants.IsReturn]);
            var materialNumber = actualData[Constants.Material] as string;
            var quantity = actualData[Constants.Quantity] as string;
            var materialDescription = actualData[Constants.MaterialDescription] as string;
            var isConfirmFlag = Convert.ToBoolean(actualData[Constants.IsConfirmFlag]);
            var materialType = actualData[Constants.MaterialType] as string;
            Delivery deliveryModel = (actualData[Constants.DeliveryModel] as Delivery);
            String matType = string.Empty;

            // Impress is handled entirely inside this block, which always returns, so the code
            // after it runs only for other backends. Here a material can have several actual rows,
            // so their quantities are totalled and adjusted across rows rather than set on one.
            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                // NICC and HG map to type n and everything else to i. This type filters every
                // lookup below, so rows stored under another type are not seen.
                matType = materialType == Constants.NICC || materialType == Constants.HG ? Constants.n : Constants.i;
                productId = process.GetProductByNumber(materialNumber).id;
                List<int> actualItemIdLst = process.GetDeliveryItemActualIdByMaterialIDForImpress(productId, deliveryModel.id, isReturn, matType);
                plannedItemId = process.GetDeliveryItemPlannedIdByMaterialID(productId, deliveryNumber, isReturn, matType, false);
                float diffQty = 0;
                string batchNumber = string.Empty;
                // Confirming matches the entered quantity against what is recorded. Unconfirming,
                // in the else branch, only clears flags and never changes quantities.
                if (isConfirmFlag)
                {
                    // When no actual row exists yet, the else branch creates one carrying the full
                    // entered quantity.
                    if (actualItemIdLst.Count > 0)
                    {
                        foreach (int actualId in actualItemIdLst)
                        {
                            // Only rows of the resolved type with the matching return flag are
                            // counted into the total; other matches are still confirmed in storage
                            // but add nothing to diffQty.
                            var deliveryItemModel = deliveryModel.DeliveryItemActual.Where(item => item.material_type == matType && item.id == actualId && item.is_return == isReturn).FirstOrDefault();
                            if (deliveryItemModel != null)
                            {
                                deliveryItemModel.is_confirmed = 1;
                                diffQty += Convert.ToSingle(deliveryItemModel.quantity_actual);
                            }
                            process.UpdateDeliveryItemActualConfirmation(actualId, isConfirmFlag);
                            // The planned rows are fetched and confirmed again on every pass of
                            // the outer loop. batchNumber ends as the batch of the last planned
                            // row visited, and the single-row case below compares against that
                            // value.
                            var plannedItems = process.GetPlannedItemsByDeliveryNumber(productId, deliveryNumber, isReturn, matType, false);
                            if (plannedItems != null)
                            {
                                foreach (DeliveryItemPlanned plannedItem in plannedItems)
                                {
                                    var plannedDeliveryItem = deliveryModel.DeliveryItemPlanned.Where(item => item.material_type == matType && item.id == plannedItem.id && item.is_return == isReturn).FirstOrDefault();
                                    // This assumes every planned row returned by storage is also
                                    // in the model with the resolved type; otherwise FirstOrDefault yields
                                    // null and this line throws.
                                    plannedDeliveryItem.is_quantity_confirmed = 1;
                                    batchNumber = plannedDeliveryItem.batchnumber;
                                    process.UpdateDeliveryItemPlannedConfirmation(plannedItem.id, isConfirmFlag);
                                }
                            }

                        }
                        // Comparing the entered quantity with diffQty gives three outcomes. If it
                        // is larger, the extra is written onto the only row or added as a new row.
                        // If it is smaller, the excess is taken off existing rows. If equal,
                        // nothing changes beyond the confirmations above. Example: entered 10 with
                        // rows totalling 6 leaves an extra of 4.
                        if (Convert.ToSingle(quantity) > diffQty)
                        {
                            // Only with exactly one existing row can the quantity be rewritten in
                            // place; with several rows the difference always goes into a new row.
                            if (actualItemIdLst.Count == 1)
                            {

                                var actualModelItem = deliveryModel.DeliveryItemActual.First(x => x.id == actualItemIdLst[0]);
                                // Null batch numbers become empty strings, so the equality test
                                // below treats null and empty as the same batch.
                                batchNumber = string.IsNullOrEmpty(batchNumber) ? string.Empty : batchNumber;
                                actualModelItem.batch_number = string.IsNullOrEmpty(actualModelItem.batch_number) ? string.Empty : actualModelItem.batch_number;
                                // The row is rewritten in place only if it is not palletised and
                                // either the planned batch is set or the row has no batch.
                                // Example: an empty planned batch with a row batch of B1 goes to
                                // the else branch, and a new row is created.
                                if (actualModelItem.is_palletised != 1 && (!string.IsNullOrEmpty(batchNumber) || string.IsNullOrEmpty(actualModelItem.batch_number)))
                                {
                                    if (batchNumber == actualModelItem.batch_number)
                                    {
                                        // With matching batches the row receives the full entered
                                        // quantity, not the difference, because diffQty was this
                                        // single row's own quantity. Example: a row of 6 and an
                                        // entry of 10 make the row 10.
                                        dataAccessManager.UpdateDeliveryItemActualQty(actualItemIdLst[0], Convert.ToString(quantity));
                                        deliveryModel.DeliveryItemActual.First(x => x.id == actualItemIdLst[0]).quantity_actual = Convert.ToString(quantity);
                                    }
                                    else
                                    {
                                        // With a different batch the existing row keeps its
                                        // quantity and a new row carries only the difference, e.g.
                                        // 10 minus 6 gives a new row of 4. The CreateDeliveryItem
                                        // result returns the updated model in its data.
                                        quantity = (Convert.ToSingle(quantity) - diffQty).ToString();
                                        Delivery returnDeliveryModel = ProcessCreateDeliveryItem(materialNumber, materialDescription, quantity, isReturn, materialType, deliveryModel);
                                        Dictionary<string, object> createDeliveryItemData = new Dictionary<string, object>() { { Constants.DeliveryModel, returnDeliveryModel } };
                                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "CreateDeliveryItem", createDeliveryItemData);
                                    }
                                }
                                else
                                {
                                    // A palletised row, or one with a batch while the planned
                                    // batch is empty, is left as it is; the difference goes into a
                                    // new row.
                                    quantity = (Convert.ToSingle(quantity) - diffQty).ToString();
                                    Delivery returnDeliveryModel = ProcessCreateDeliveryItem(materialNumber, materialDescription, quantity, isReturn, materialType, deliveryModel);
                                    Dictionary<string, object> createDeliveryItemData = new Dictionary<string, object>() { { Constants.DeliveryModel, returnDeliveryModel } };
                                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "CreateDeliveryItem", createDeliveryItemData);
                                }
                            }
                            else
                            {
                                // With several rows the difference is added as one more row rather
                                // than spread over the existing ones.
                                quantity = (Convert.ToSingle(quantity) - diffQty).ToString();
                                Delivery returnDeliveryModel = ProcessCreateDeliveryItem(materialNumber, materialDescription, quantity, isReturn, materialType, deliveryModel);
                                Dictionary<string, object> createDeliveryItemData = new Dictionary<string, object>() { { Constants.DeliveryModel, returnDeliveryModel } };
                                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "CreateDeliveryItem", createDeliveryItemData);
                            }
                        }
                        else if (Convert.ToSingle(quantity) < diffQty)
                        {
                            // The excess is removed in the order the ids were returned. Rows no
                            // larger than the remaining excess are deleted, and the first larger
                            // row is reduced. Example: rows 3 and 5 (total 8) with an entry of 4
                            // give an excess of 4. The row of 3 is deleted, leaving 1, then the
                            // row of 5 becomes 4.
                            var deletequantity = diffQty - Convert.ToSingle(quantity);
                            foreach (int actualId in actualItemIdLst)
                            {
                                // Stops once the excess is used up, so later rows keep their
                                // quantities.
                                if (deletequantity <= 0) break;
                                  String qty = deliveryModel.DeliveryItemActual.First(x => x.id == actualId).quantity_actual;
                                if (deletequantity >= Convert.ToSingle(qty))
                               { 
                                // Storage and the in-memory list are both changed, so the Delivery
                                // object stays in step with what was saved.
                                dataAccessManager.deleteActualItemBasedOnID(actualId);
                                deliveryModel.DeliveryItemActual.RemoveAll(x => x.id == actualId);
                                deletequantity = deletequantity - Convert.ToSingle(qty);
                                }
                                else
                                {
                                    // The row is reduced by the remaining excess, which is then
                                    // set to zero so the next pass breaks out.
                                    dataAccessManager.UpdateDeliveryItemActualQty(actualId, (Convert.ToSingle(qty) - deletequantity ).ToString());
                                    deliveryModel.DeliveryItemActual.First(x => x.id == actualId).quantity_actual = (Convert.ToSingle(qty) - deletequantity).ToString();
                                    deletequantity = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The new row holds the whole entered quantity and, when a planned row
                        // exists, is linked to it by ProcessCreateDeliveryItem.
                        Delivery returnDeliveryModel = ProcessCreateDeliveryItem(materialNumber, materialDescription, quantity, isReturn, materialType, deliveryModel);
                        Dictionary<string, object> createDeliveryItemData = new Dictionary<string, object>() { { Constants.DeliveryModel, returnDeliveryModel } };
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "CreateDeliveryItem", createDeliveryItemData);
                    }
                }
                else
                {
                    // plannedItemId is -1 when no planned row matched; then only the actual rows
                    // below are unconfirmed.
                    if (plannedItemId != -1)
                    {
                        // Requires the model to hold the planned row with this id.
                        deliveryModel.DeliveryItemPlanned.Where(val => val.id == plannedItemId).FirstOrDefault().is_quantity_confirmed = 0;
                        // When the backend also reports NIPP, every planned row of the product
                        // with this type and return flag is unconfirmed in storage; otherwise only
                        // the id found above.
                        if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                        {
                            List<DeliveryItemPlanned> plannedItems = process.GetPlannedItemsByDeliveryNumber(productId, deliveryNumber, isReturn, matType, false);
                            if (plannedItems != null)
                            {
                                foreach (DeliveryItemPlanned plannedItem in plannedItems)
                                {
                                    process.UpdateDeliveryItemPlannedConfirmation(plannedItem.id, isConfirmFlag);
                                }
                            }
                        }
                        else
                        {
                            process.UpdateDeliveryItemPlannedConfirmation(plannedItemId, isConfirmFlag);
                        }
                    }
                    if (actualItemIdLst.Count > 0)
                    {
                        foreach (int actualId in actualItemIdLst)
                        {
                            deliveryModel.DeliveryItemActual.Where(val => val.id == actualId).FirstOrDefault().is_confirmed = 0;
                            process.UpdateDeliveryItemActualConfirmation(actualId, isConfirmFlag);
                        }
                    }
                }
                // Paths that did not create a row end here with Ok and no data. Their changes were
                // made directly on the Delivery object taken from the input.
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
            }

            // Non-Impress backends look up a single actual id and a single planned id, with -1
            // treated as no match. NIPP uses the product table with types n or i. The other
            // backends use the material table, map NICC to n and anything else to h, and pass true
            // as the last lookup argument.
            if (ConfigurationController.ConfiguredBackendType.IsNIPP)
            {
                matType = materialType == Constants.NICC || materialType == Constants.HG ? Constants.n : Constants.i;
                productId = process.GetProductByNumber(materialNumber).id;
                actualItemId = process.GetDeliveryItemActualIdByMaterialID(productId, deliveryModel.id, isReturn, matType);
                plannedItemId = process.GetDeliveryItemPlannedIdByMaterialID(productId, deliveryNumber, isReturn, matType, false);
            }
            else
            {
                matType = materialType == Constants.NICC ? Constants.n : Constants.h;
                materialId = new CoreDirectDelvieryProcess().GetMaterialIDByNumber(materialNumber);
                actualItemId = process.GetDeliveryItemActualIdByMaterialID(materialId, deliveryModel.id, isReturn, matType);
                plannedItemId = process.GetDeliveryItemPlannedIdByMaterialID(materialId, deliveryNumber, isReturn, matType, true);
            }
           
            if (isConfirmFlag)
            {

                if (actualItemId != -1)  //item is confirmed in actual..so update quantity from scanned pop up
                {
                    // The model row is picked by type n for NICC and h otherwise. It then gets the
                    // entered quantity, which replaces the recorded amount rather than adding to
                    // it, and storage receives the same value.
                    if (materialType == Constants.NICC)
                    {
                        deliveryModel.DeliveryItemActual.Where(item => item.material_type == Constants.n && item.id == actualItemId && item.is_return == isReturn).FirstOrDefault().quantity_actual=quantity;
                    }
                    else
                    {
                        deliveryModel.DeliveryItemActual.Where(item => item.material_type == Constants.h && item.id == actualItemId && item.is_return == isReturn).FirstOrDefault().quantity_actual=quantity;
                    }
                    process.UpdateDeliveryItemActualQty(actualItemId, quantity);
                    process.UpdateDeliveryItemActualConfirmation(actualItemId, isConfirmFlag);
                    // NIPP confirms all planned rows of the product with this type and return
                    // flag; other backends confirm only plannedItemId.
                    if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                    {
                        List<DeliveryItemPlanned> plannedItems = process.GetPlannedItemsByDeliveryNumber(productId, deliveryNumber, isReturn, matType, false);
                        if (plannedItems != null)
                        {
                            foreach (DeliveryItemPlanned plannedItem in plannedItems)
                            {
                                process.UpdateDeliveryItemPlannedConfirmation(plannedItem.id, isConfirmFlag);
                            }
                        }
                    }
                    else
                    {
                        process.UpdateDeliveryItemPlannedConfirmation(plannedItemId, isConfirmFlag);
                    }
                }
                else  // new material item. need to be added
                {
                    Delivery returnDeliveryModel = ProcessCreateDeliveryItem(materialNumber, materialDescription, quantity, isReturn, materialType, deliveryModel);
                    Dictionary<string, object> createDeliveryItemData = new Dictionary<string, object>() { { Constants.DeliveryModel, returnDeliveryModel } };
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "CreateDeliveryItem", createDeliveryItemData);
                }
            }
            else
            {
                // Unconfirming follows the Impress branch, but for the single actual id instead of
                // a list.
                if (plannedItemId != -1)
                {
                    deliveryModel.DeliveryItemPlanned.Where(val => val.id == plannedItemId).FirstOrDefault().is_quantity_confirmed = 0;
                    if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                    {
                        List<DeliveryItemPlanned> plannedItems = process.GetPlannedItemsByDeliveryNumber(productId, deliveryNumber, isReturn, matType, false);
                        if (plannedItems != null)
                        {
                            foreach (DeliveryItemPlanned plannedItem in plannedItems)
                            {
                                process.UpdateDeliveryItemPlannedConfirmation(plannedItem.id, isConfirmFlag);
                            }
                        }
                    }
                    else
                    {
                        process.UpdateDeliveryItemPlannedConfirmation(plannedItemId, isConfirmFlag);
                    }
                }
                if (actualItemId != -1)
                {
                    deliveryModel.DeliveryItemActual.Where(val => val.id == actualItemId).FirstOrDefault().is_confirmed = 0;
                    process.UpdateDeliveryItemActualConfirmation(actualItemId, isConfirmFlag);
                }
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }
        #endregion

        private async Task<LNGControllerResult> CheckForCylinderLookUp()
        {
            // The loaded delivery is kept in getSerialDelivery, which ProcessAnswerNo and
            // CallGetSerialMaterials read later. Connectivity is checked before any condition,
            // even when the configuration switch is off.
            getSerialDelivery = await Business.Delivery.Delivery.LoadByNumber(deliveryNumber);

            LNGControllerResult result = new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok };
            bool isConnected = new CoreBusinessProcessNIPP().CheckForConnectivity();
            // The user is offered the lookup only when all four conditions hold: the LiMATrip
            // section's GetSerialMaterialTrip key is Yes, should_be_synchronized is not 1,
            // unresolved ICC barcodes remain, and a connection exists. The GetSerial result
            // carries ownerIDGetSerials, which the answer handlers require back unchanged.
            if (ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "GetSerialMaterialTrip", "Yes") &&
                getSerialDelivery.RawDeliveryData.should_be_synchronized != 1 && getSerialDelivery.HasUnresolvedICC && isConnected)
            {
                result = new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.GetSerial,
                    Data = LNGResourceManager.Instance.GetString("SAPBarcodeResolution"),
                    Owner = ownerIDGetSerials
                };
            }
            else if (ConfigurationController.ConfiguredBackendType.IsImpress &&
                     getSerialDelivery.RawDeliveryData.should_be_synchronized == 1
                     && getSerialDelivery.HasUnresolvedICC)
            {
                // On Impress, a delivery already flagged as synchronized that still has unresolved
                // barcodes is not offered the lookup. Instead a message under owner ManualResolve
                // asks for manual resolution.
                result = new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowMessage,
                    Data = LNGResourceManager.Instance.GetString("ManualResolveBarcode"),
                    Owner = "ManualResolve"
                };

            }
            // Ok is returned when neither case applies, for example when offline or when nothing
            // is unresolved.
            return result;
        }

        /// <summary>
        /// MobilePOD118586 - Processes the controller request 'AnswerNo'.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>Result of the controller call.</returns>
        private LNGControllerResult ProcessAnswerNo(object data)
        {
            // A declined lookup is accepted only for the prompt's owner id and a loaded delivery;
            // the delivery's serial-material sync value is then set to 1 in storage. Any other
            // owner id raises InvalidOperationException naming it.
            var ownerID = data as string;

            if (ownerID == ownerIDGetSerials && getSerialDelivery != null && getSerialDelivery.RawDeliveryData != null)
            {
                dataAccessManager.UpdateSerialMaterialSync(getSerialDelivery.RawDeliveryData.id, 1);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, "GetSerialAnswerNo");
            }
            else
            {
                throw new InvalidOperationException($"Unexpected 'AnswerNo' event from owner ID {ownerID}");
            }
        }

        //MobilePOD118586 - Processes the controller request 'AnswerYes'.
        private async Task<LNGControllerResult> ProcessAnswerYes(object data)
        {
            // Only the prompt's owner id starts the lookup; any other id raises
            // InvalidOperationException naming it.
            var ownerID = data as string;

            if (ownerID == ownerIDGetSerials)
            {
                return await CallGetSerialMaterials();
            }
            else
            {
                throw new InvalidOperationException($"Unexpected 'AnswerYes' event from owner ID {ownerID}");
            }
        }


        /// <summary>
        /// calls Get Serial Materials interface
        /// </summary>
        /// <returns>Result of the controller call.</returns>
        private async Task<LNGControllerResult> CallGetSerialMaterials(bool showProgressBar = true)
        {
            // Every exit, including the early returns and the catch, passes through finally, which
            // calls FireProgressUpdate with null even when showProgressBar is false.
            try
            {
                if (showProgressBar)
                {
                    FireProgressUpdate(LNGResourceManager.Instance.GetString("msgSAPSerialMaterialSync"));//MobilePOD - 127058
                }
                LNGControllerResult intfResult = new LNGControllerResult();

                // An empty list skips the call; after finally runs, the method returns
                // DoNothingResult.
                List<string> unResolvedICCs = getSerialDelivery.GetUnresolvedICC();

                if (unResolvedICCs.Count > 0)
                {
                    // Being offline yields ShowError with the connection message instead of
                    // attempting the call.
                    bool isConnected = new CoreBusinessProcessNIPP().CheckForConnectivity();
                    if (!isConnected)
                    {
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("InternetConnectionErrMsg") };
                    }

                    // The manager's result is awaited as Task<object> and cast with 'as'. Any
                    // exception from the call or the awaited task is caught below and reported as
                    // the same failure result used when the server declines.
                    CylinderLookupResponse cylinderLookupResponse = await (ServerManagerFactory.Instance.Manager.GetSerialMaterials(new SerialMaterialRequest { Barcodes = unResolvedICCs }) as Task<object>) as CylinderLookupResponse;
                    // A successful response must contain containers; null or an empty array gives
                    // ShowError.
                    if (cylinderLookupResponse.IsSAPSynchronized)
                    {
                        DT_CylinderResponseContainer[] containers = cylinderLookupResponse.Response.Containers;
                        if (containers == null || containers.Length == 0)
                        {
                            return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("msgSAPSerialNumberFailed") };//MobilePOD - 127058
                        }
                        // The array returned by UpdateCylinderMaster replaces the received one.
                        // The resolver is chosen from the configured backend type and resolves the
                        // response against getSerialDelivery.
                        containers = UpdateCylinderMaster(containers);

                        ISerialMaterialResolver serialMaterialResolver = new ResolveSerialMaterialManager(ConfigurationManager.Instance.ConfiguredBackendType).SerialMaterialResolver;

                        var result = await serialMaterialResolver.ResolveGetSerialMaterialCallAsync(cylinderLookupResponse, getSerialDelivery);

                        // The sync value is written only after the resolver returns without
                        // throwing, and the resolver's result is passed back as it is.
                        dataAccessManager.UpdateSerialMaterialSync(getSerialDelivery.RawDeliveryData.id, 1);
                        return result;
                    }
                    else
                    {
                        // A declined response returns GetSerial with owner FailureInSerialMaterial
                        // and the formatted failure reason, the same result the catch builds.
                        NGLog.Logger().Error("GetSerialMaterials interface call failed!");
                        intfResult.Result = LNGControllerResult.ResultCode.GetSerial;
                        intfResult.Owner = "FailureInSerialMaterial";
                        intfResult.Data = String.Format(LNGResourceManager.Instance.GetString("FailedDownloadingReason"), "GetSerialMaterials interface call failed!");
                        return intfResult;
                    }
                }
            }
            catch (Exception e)
            {
                //PRB0040077 - Exception handling while calling Get Serial interface to avoid app crash at startup
                NGLog.Logger().Error(e, "Failed to call GetSerialMaterials interface");
                LNGControllerResult intfResult = new LNGControllerResult();
                intfResult.Result = LNGControllerResult.ResultCode.GetSerial;
                intfResult.Owner = "FailureInSerialMaterial";
                intfResult.Data = String.Format(LNGResourceManager.Instance.GetString("FailedDownloadingReason"), "GetSerialMaterials interface call failed!");
                return intfResult;
            }
            finally
            {
                FireProgressUpdate(null);
            }
            // Reached only when there were no unresolved barcodes.
            return LNGControllerResult.DoNothingResult;

        }

        private Delivery ProcessCreateDeliveryItem(string materialNumber, string materialDescription, string quantity, int isReturn, string materialType, Delivery deliveryModel)
        {

            // Builds a new confirmed actual row for a material and links it to the matching
            // planned row when one exists. The row is added to both deliveryModel and storage, and
            // the same deliveryModel instance is returned.
            int plannedItemId = -1;
            int materialId;
            float plannedQuantity = 0;
            string matTypeAPI = string.Empty;
            String batchNumber = string.Empty;
            DeliveryItemActual deliveryItem = new DeliveryItemActual();
            // NIPP and Impress look the material up in the product table and map NICC and HG to n,
            // else i. Other backends use the material table and map NICC to n, else h.
            if (ConfigurationController.ConfiguredBackendType.IsNIPP || ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                matTypeAPI = materialType == Constants.NICC || materialType == Constants.HG ? Constants.n : Constants.i;

                materialId = process.GetProductByNumber(materialNumber).id;
                plannedItemId = process.GetDeliveryItemPlannedIdByMaterialID(materialId, deliveryNumber, isReturn, matTypeAPI, false);
            }
            else
            {
                matTypeAPI = materialType == Constants.NICC ? Constants.n : Constants.h;
                materialId = new CoreDirectDelvieryProcess().GetMaterialIDByNumber(materialNumber);
                plannedItemId = process.GetDeliveryItemPlannedIdByMaterialID(materialId, deliveryNumber, isReturn, matTypeAPI, true);
            }
            // When a planned row exists, it is marked quantity-confirmed in the model and storage,
            // and its batch and planned quantity are copied onto the new row. The model must
            // contain that planned row.
            if (plannedItemId != -1)
            {
                DeliveryItemPlanned plannedDeliveryItem = deliveryModel.DeliveryItemPlanned.Where(val => val.id == plannedItemId).FirstOrDefault();
                plannedDeliveryItem.is_quantity_confirmed = 1;
                if (!string.IsNullOrEmpty(plannedDeliveryItem.batchnumber))
                {
                    batchNumber = plannedDeliveryItem.batchnumber;
                }

                // NIPP sums every planned row in the model with the same material, type n or h and
                // return flag. It parses with the invariant culture and counts a null quantity as
                // zero, so planned n of 4 and h of 2 give 6. Other backends take the single row's
                // quantity, or 0 when unset.
                if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    plannedQuantity = deliveryModel.DeliveryItemPlanned.Where(s =>
                                      s.material_id == plannedDeliveryItem.material_id && (s.material_type == Constants.n || s.material_type == Constants.h) && s.is_return == isReturn)
                                      .Sum(a => Convert.ToSingle(a.quantity, CultureInfo.InvariantCulture));
                }
                else
                {
                    plannedQuantity = plannedDeliveryItem.quantity.HasValue ? plannedDeliveryItem.quantity.Value : 0;
                }
                process.UpdateDeliveryItemPlannedConfirmation(plannedItemId, true);
            }

            // The new id is one above the value GetPrimaryKeyValue returns for the actual-item
            // table, and the same id goes into both the model and CreateDeliveryItemActual.
            var ActualItemID = process.GetPrimaryKeyValue(Constants.DeliveryItemActual);
            ActualItemID = ActualItemID + 1;
            deliveryItem.id = ActualItemID;
            deliveryItem.material_id = materialId;
            // Only NICC and HG set material_type; any other type leaves the field at the value a
            // new DeliveryItemActual has.
            if (materialType == Constants.NICC)
            {
                deliveryItem.material_type = Constants.n;
            }
            if (materialType == Constants.HG)
            {
                deliveryItem.material_type = Constants.h;
            }
            deliveryItem.barcode = string.Empty;
            deliveryItem.delivery_id = deliveryModel.id;
            // planned_delivery_item_id stays -1 when no planned row matched, and quantity_planned
            // is then "0".
            deliveryItem.planned_delivery_item_id = plannedItemId;
            deliveryItem.quantity_actual = quantity;
            deliveryItem.quantity_planned = Convert.ToString(plannedQuantity);
            deliveryItem.is_scanned = 0;
            deliveryItem.is_return = isReturn;
            deliveryItem.is_confirmed = 1;
            deliveryItem.variable_volume = 0;
            deliveryItem.material_number = materialNumber;
            deliveryItem.material_description = materialDescription;
            // time_stamp is DateTime.Now formatted with the current culture.
            deliveryItem.time_stamp = Convert.ToString(DateTime.Now);
            // The reason code comes from the planned row with this id, type and return flag; with
            // no such row FirstOrDefault gives the default of reason_code_id.
            deliveryItem.reason_code_id = deliveryModel.DeliveryItemPlanned.Where(s => s.id == plannedItemId && s.material_type == deliveryItem.material_type && s.is_return == isReturn).Select(s => s.reason_code_id).FirstOrDefault();
            // batch_number is assigned only when the planned row had a batch; otherwise the new
            // row keeps its default.
            if (!string.IsNullOrEmpty(batchNumber))
            {
                deliveryItem.batch_number = batchNumber;
            }
            deliveryModel.DeliveryItemActual.Add(deliveryItem);
            process.CreateDeliveryItemActual(deliveryItem);
            return deliveryModel;

        }

       
    }
}
