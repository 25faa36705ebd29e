/*
 * Finishes a trip delivery: it builds manual processing rows, keeps ADR totals per delivery,
 * decides whether and how to print a receipt, prints it, and closes the delivery. Inputs arrive as
 * Dictionary<string, object> with fixed keys such as "TripDelivery", "delivery_number",
 * "delivery_id" and "IsUpsert". Results go back as an LNGControllerResult whose result code and
 * action name ("ProcessPrint", "ShowAlertDialogueYesNo", "ShowADRPopup", "No") tell the caller
 * which step comes next. State is shared through the TripDeliveryInfo singleton and the static
 * signModel arrays. UpdateDeliverStatus must run before GenerateTransactionForDelivery, because
 * the latter is passed the delivery number that the former stores.
 */
namespace Draravo.LiMA_NG
{
    #region Imports

    using Android.Content.Res;
    using Android.Graphics;
    using Android.Net;
    using Common;
    using Draravo.LiMA_NG.Business;
    using Draravo.LiMA_NG.Business.DataObjects;
    using Draravo.LiMA_NG.Business.Delivery;
    using Draravo.LiMA_NG.Business.ParagonEventHandler;
    using Draravo.LiMA_NG.Business.Process;
    using Draravo.LiMA_NG.DataAccess;
    using Draravo.LiMA_NG.Model;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

    #endregion Imports

    /// <summary>
    /// The tripdelivery controller.
    /// </summary>
    public partial class TripDeliveryController : LNGControllerBase
    {
        #region Private Methods

        /// <summary>
        /// Builds one manual processing row for a material. The item id comes from the data layer
        /// by product id, delivery id, return flag and material type. The unit of measure and
        /// reason code come from the delivery's planned item with that id, type and return flag, so
        /// such a planned item must exist. The row has planned quantity 0, is_manual 1 and
        /// isConfirmed false. It is returned with an Ok code and no action name.
        /// </summary>
        private LNGControllerResult CreateOrUpdateDelivery(object data, int id = 0)
        {
            var objdata = data as Dictionary<string, object>;
            Draravo.LiMA_NG.Model.Delivery tripDelivery = objdata["TripDelivery"] as Draravo.LiMA_NG.Model.Delivery;
            int isReturn = Convert.ToInt32(objdata["IsReturn"]);
            string materialType = Convert.ToString(objdata["MaterialType"]);
            // Blocks on the product lookup through .Result, so this method stays synchronous.
            Draravo.LiMA_NG.Business.DataObjects.Product objProduct = Product.GetProductByNumber(Convert.ToString(objdata["MaterialNumber"])).Result;
            int plannedItemId = dataAccessManager.GetDeliveryItemPlannedIdByMaterialID(objProduct.Id, tripDelivery.id, isReturn, materialType);
            // actualitemId takes the optional id argument, so the default of 0 is used when no
            // existing actual item is being updated.
            TripDeliveryProcessingData tripDeliveryprocessingdata = new TripDeliveryProcessingData
            {
                plannedItemId = plannedItemId,
                actualitemId = id,
                material_number = Convert.ToString(objdata["MaterialNumber"]),
                barcode = string.Empty,
                material_description = Convert.ToString(objdata["MaterialDescription"]),
                quantityActual = Convert.ToString(objdata["Quantity"]),
                quantityPlanned = 0,
                uom = tripDelivery.DeliveryItemPlanned.Where(s => s.id == plannedItemId && s.material_type == materialType && s.is_return == isReturn).FirstOrDefault().material_uom,
                reasoncode_id = tripDelivery.DeliveryItemPlanned.Where(s => s.id == plannedItemId && s.material_type == materialType && s.is_return == isReturn).FirstOrDefault().reason_code_id,
                isConfirmed = false,
                is_return = isReturn,
                material_type = materialType,
                is_manual = 1,
                time_stamp = DateTime.Now.ToString()
            };

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, tripDeliveryprocessingdata);
        }

        /// <summary>
        /// Handles a "no print" answer: the delivery is closed, the signature and receiver name in
        /// slot 0 are cleared, and the screen is finished with actionResultCode 0.
        /// </summary>
        private LNGControllerResult ShowAlertDialogueNo(Dictionary<string, object> data)
        {
            var returnData = new Dictionary<string, object>();
            // Runs first so that TripDeliveryInfo.Instance.DeliveryNumber holds this delivery's
            // number before the transaction is generated below.
            UpdateDeliverStatus(data);
            // Clears slot 0 so the next delivery does not reuse this signature and receiver name.
            Draravo.LiMA_NG.Model.signModel.Sign[0] = null;
            Draravo.LiMA_NG.Model.signModel.ReceiverName[0] = null;

            returnData.Add("actionResultCode", 0);
            // A missing receipt layout does not stop the delivery from closing; it only adds a
            // message the caller can show.
            if (!this.business.CheckforPrinterLayout("TripDeliveryNG", ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP))
            {
                returnData.Add("ProcessMissingPrintImageMessage", LNGResourceManager.Instance.GetString("NoLayoutForReceiptGeneration"));
            }

            // The returned task is not awaited here, unlike in the "Never" branch of
            // PerformActionBasedOnConfiguration.
            GenerateTransactionForDelivery(TripDeliveryInfo.Instance.DeliveryNumber);

            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, returnData);
        }

        /// <summary>
        /// Recalculates the ADR totals first. It asks for the ADR popup only when the delivery has
        /// ADR data and ADR printing is enabled in configuration. In every other case it finishes
        /// and hands the incoming dictionary back unchanged.
        /// </summary>
        private LNGControllerResult ShowAlertDialogueForADRPrinting(Dictionary<string, object> data)
        {
            // Must run before CheckforADRInfo, so that the check sees the totals that include the
            // items just added.
            UpdateADRInfo(data);
            var deliveryinfo = data["TripDelivery"] as Draravo.LiMA_NG.Model.Delivery;
            if (this.tripDeliveryProcess.CheckforADRInfo(deliveryinfo.delivery_number) && ConfigurationManager.Instance.HasPrintADRIsEnbled)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowADRPopup", LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"));
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, data);
            }
        }

        /// <summary>
        /// Handles a "print" answer. With a receipt layout, it prints the parsed layout stored
        /// under "ParsedPrintingLayout". Without one, it stores the signature image, runs the
        /// configured print option, and adds the missing-layout message to that result's data.
        /// </summary>
        private async Task<LNGControllerResult> ShowAlertDialogueYes(Dictionary<string, object> data)
        {
            if (tripDeliveryProcess.CheckforPrinterLayout("TripDeliveryNG", ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP))
            {
                return await Print(data["ParsedPrintingLayout"] as ParsedLayout, data["delivery_number"] as string);
            }
            else
            {
                // Stores the signature as an "Image" resource, so the delivery keeps proof of
                // receipt even though no receipt can be printed.
                this.ProcessMissingPrintImage(data);
                // The message is added to ans.Data below, so this call must return a dictionary as
                // its data.
                var ans = await this.PerformActionBasedOnConfiguration(data);
                (ans.Data as Dictionary<string, object>).Add("ProcessMissingPrintImageMessage", LNGResourceManager.Instance.GetString("NoLayoutForReceiptGeneration"));
                return ans;
            }
        }

        /// <summary>
        /// Print data
        /// </summary>
        /// <param name="ParsedPrintingLayout"></param>
        /// <param name="delivery_number"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> Print(ParsedLayout ParsedPrintingLayout, string delivery_number)
        {
            // Prints the layout and turns the outcome into a controller result. A
            // PrintControllerException becomes ShowError, with the exception text under
            // "eMessage". Any other exception becomes ShowMessage, with a general printer-failure
            // text under "message". Success returns Ok with the "ShowAlertDialogueYesNo" action,
            // so the caller can offer another print.
            var returnData = new Dictionary<string, object>();
            try
            {
                NGLog.Logger().Information("Started printing template TripDeliveryNG for delivery " + delivery_number + ".");
                await PrintController.Print(ParsedPrintingLayout);
            }
            catch (PrintController.PrintControllerException e)
            {
                // This catch must come before the general one, because every
                // PrintControllerException is also an Exception and the general handler would
                // otherwise take it.
                NGLog.Logger().Error(e, $"Print failed!");
                returnData.Add("eMessage", e.Message);
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, returnData);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, $"Print failed!");
                returnData.Add("message", LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, string.Empty, returnData);
            }
            NGLog.Logger().Information($"Printing completed successfully.");
            // The "AnotherPrint" text is the question shown with the yes/no dialog when printing
            // succeeds.
            returnData.Add("message", LNGResourceManager.Instance.GetString("AnotherPrint"));
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ShowAlertDialogueYesNo", returnData);
        }

        /// <summary>
        /// Validates and starts finalising the delivery. A driver signature is demanded when
        /// configuration requires one and none is stored. After that, a receipt is generated only
        /// if a printer layout exists; otherwise the "NoLayoutFound" message is returned.
        /// </summary>
        private LNGControllerResult FinaliseBtnClick(Dictionary<string, object> dataToEvaluate)
        {
            List<TripDeliveryProcessingData> lstDeliveryProcessingData = dataToEvaluate["dataModel"] as List<TripDeliveryProcessingData>;
            string isUpsert = dataToEvaluate["IsUpsert"] as string;
            // A value that is missing as an int (null or another boxed type) turns into 0 instead
            // of throwing.
            int delivery_id = (dataToEvaluate["delivery_id"] as int?) ?? default(int);
            // Changes the caller's rows in place: the "UNKNOWN" placeholder becomes an empty
            // material number before the receipt is built.
            foreach (var item in lstDeliveryProcessingData)
            {
                item.material_number = item.material_number == "UNKNOWN" ? string.Empty : item.material_number;
            }

            // GetResourceKey returning 0 means no "DriverSignImage" resource is stored under the
            // key "-1". The check only applies when the setting is exactly "ENABLE".
            if (ConfigurationManager.Instance.GetKeyAsString("LiMATrip\\DriverSignature") == "ENABLE" && this.GetResourceKey("Resource", "-1", "DriverSignImage") == 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "DriverSignature", LNGResourceManager.Instance.GetString("DriverSignatureMandatory"));
            }
            else
            {
                // The sort sequence is changed only on this path, just before the receipt is
                // generated, so a delivery without a layout keeps its place in the list.
                if (this.business.CheckforPrinterLayout("TripDeliveryNG", ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP))
                {
                    this.UpdateTripDeliveryDataModel(isUpsert, delivery_id);
                    return GeneratePrintReceipt(dataToEvaluate);
                }
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "NoLayoutFound", LNGResourceManager.Instance.GetString("NoLayoutFound"));
            }
        }

        /// <summary>
        /// Updates the ADR infomartion in the Delivery
        /// </summary>
        /// <param name="dataToEvaluate"></param>
        private void UpdateADRInfo(Dictionary<string, object> dataToEvaluate)
        {
            // Adds each not-yet-counted actual item to the per-delivery ADR record in the data
            // layer. Return items add to the totals and may create the record; delivered items
            // subtract from an existing record, with each total floored at 0. Every field is the
            // product's per-unit value times quantity_actual, stored as text with the format
            // "#,0.0000".
            SingleDeliveryDA singleDeliveryDa = new SingleDeliveryDA();
            string culture;
            {
                // The user's language id, as a string, is the culture argument passed to
                // GetADRProduct.
                int actionResultCode = ConfigurationManager.Instance.CurrentUser.language.id;
                culture = actionResultCode.ToString();
            }
            // Only items with updateADR 0 are taken, and each is set to 1 in the loop, so calling
            // this again on the same delivery object does not count an item twice.
            var items = (dataToEvaluate["TripDelivery"] as Draravo.LiMA_NG.Model.Delivery).DeliveryItemActual.Where(x => x.updateADR== 0).ToList();
            foreach (var item in items)
            {
                item.updateADR = 1;
                Draravo.LiMA_NG.Business.DataObjects.Product objProduct = Draravo.LiMA_NG.Business.DataObjects.Product.GetProductByNumber(item.material_number).Result;
                // The material number is converted to an int for the lookup, so it must be numeric
                // or Convert.ToInt32 throws.
                Draravo.LiMA_NG.Model.ProductBarcode objADRProduct = singleDeliveryDa.GetADRProduct(Convert.ToInt32(item.material_number), TripDeliveryInfo.Instance.DeliveryId, culture);

                // Return items add to the ADR totals; any other item subtracts from them, as shown
                // in the else branch.
                if (item.is_return == 1)
                {
                    if (objADRProduct == null)
                    {
                        // A record is created only when all four product values are non-empty. A
                        // value that then fails to parse leaves its field unset.
                        if (!string.IsNullOrEmpty(objProduct.ADRqty) &&
                        !string.IsNullOrEmpty(objProduct.Content) &&
                        !string.IsNullOrEmpty(objProduct.Grossweight) &&
                        !string.IsNullOrEmpty(objProduct.Netweight))
                        {
                            Draravo.LiMA_NG.Model.ProductBarcode adrProductBarcodes = new Draravo.LiMA_NG.Model.ProductBarcode();
                            // The new id is the current primary key value for "ProductBarcode"
                            // plus one, e.g. 41 gives 42.
                            adrProductBarcodes.id = dataAccessManager.GetPrimaryKeyValue("ProductBarcode") + 1;
                            adrProductBarcodes.product_code = objProduct.Code;

                            float x;
                            // Product values are parsed with the invariant culture, so "2.5"
                            // always means two and a half, whatever the device culture is.
                            if (float.TryParse(objProduct.ADRqty, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                            {
                                // Example: ADRqty "2.5" and quantity_actual 4 give 10, stored as
                                // "10.0000". The format uses the current culture, so 1234.5
                                // becomes "1,234.5000" under en-US.
                                adrProductBarcodes.adr_quantity = string.Format("{0:#,0.0000}", (x * Convert.ToSingle(item.quantity_actual)));
                            }

                            if (float.TryParse(objProduct.Content, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                            {
                                adrProductBarcodes.content = string.Format("{0:#,0.0000}", (x * Convert.ToSingle(item.quantity_actual)));
                            }

                            if (float.TryParse(objProduct.Grossweight, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                            {
                                adrProductBarcodes.gross_weight = string.Format("{0:#,0.0000}", (x * Convert.ToSingle(item.quantity_actual)));
                            }

                            if (float.TryParse(objProduct.Netweight, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                            {
                                adrProductBarcodes.net_weight = string.Format("{0:#,0.0000}", (x * Convert.ToSingle(item.quantity_actual)));
                            }
                            adrProductBarcodes.product_code = objProduct.Code;
                            adrProductBarcodes.id = adrProductBarcodes.id;
                            adrProductBarcodes.delivery_id = TripDeliveryInfo.Instance.DeliveryId;
                            adrProductBarcodes.unit = objProduct.Unit;
                            adrProductBarcodes.un_number = objProduct.UNno;
                            adrProductBarcodes.un_description = objProduct.UNdescription;
                            adrProductBarcodes.adr_label = objProduct.ADRlabel;
                            adrProductBarcodes.nos_desc = objProduct.NOSdesc;
                            adrProductBarcodes.trem_cards = objProduct.Tremcards;
                            singleDeliveryDa.UpsertADRProduct(adrProductBarcodes);
                        }
                    }
                    else
                    {
                        // Adds to the stored totals. Convert.ToSingle(string) parses with the
                        // current culture and accepts group separators, so the "#,0.0000" text
                        // written earlier reads back correctly on the same device.
                        float x;

                        //recalculate quantities, to the previous and new value
                        if (float.TryParse(objProduct.ADRqty, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            objADRProduct.adr_quantity = string.Format("{0:#,0.0000}", (Convert.ToSingle(objADRProduct.adr_quantity) + (x * Convert.ToSingle(item.quantity_actual))));
                        }

                        if (float.TryParse(objProduct.Content, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            objADRProduct.content = string.Format("{0:#,0.0000}", (Convert.ToSingle(objADRProduct.content) + (x * Convert.ToSingle(item.quantity_actual, CultureInfo.InvariantCulture))));
                        }

                        if (float.TryParse(objProduct.Grossweight, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            objADRProduct.gross_weight = string.Format("{0:#,0.0000}", (Convert.ToSingle(objADRProduct.gross_weight) + (x * Convert.ToSingle(item.quantity_actual))));
                        }

                        if (float.TryParse(objProduct.Netweight, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            objADRProduct.net_weight = string.Format("{0:#,0.0000}", (Convert.ToSingle(objADRProduct.net_weight) + (x * Convert.ToSingle(item.quantity_actual))));
                        }

                        singleDeliveryDa.UpsertADRProduct(objADRProduct);
                    }
                }
                else
                {
                    // A delivered item only reduces an existing ADR record; when there is no
                    // record for this material, nothing is written.
                    if (objADRProduct != null)
                    {
                        float x;

                        //recalculate quantities, to the previous and new value
                        if (float.TryParse(objProduct.ADRqty, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            // Example: a stored "10.0000" minus 2.5 × 6 = 15 gives -5, which the
                            // next line replaces with "0".
                            objADRProduct.adr_quantity = string.Format("{0:#,0.0000}", (Convert.ToSingle(objADRProduct.adr_quantity) - (x * Convert.ToSingle(item.quantity_actual))));
                            // Negative totals are clamped to "0" so a delivered amount larger than
                            // the recorded one never leaves a negative ADR quantity.
                            objADRProduct.adr_quantity = Convert.ToSingle(objADRProduct.adr_quantity) < 0 ? "0" : objADRProduct.adr_quantity;
                        }

                        if (float.TryParse(objProduct.Content, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            objADRProduct.content = string.Format("{0:#,0.0000}", (Convert.ToSingle(objADRProduct.content) - (x * Convert.ToSingle(item.quantity_actual, CultureInfo.InvariantCulture))));
                            objADRProduct.content = Convert.ToSingle(objADRProduct.content) < 0 ? "0" : objADRProduct.content;
                        }

                        if (float.TryParse(objProduct.Grossweight, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            objADRProduct.gross_weight = string.Format("{0:#,0.0000}", (Convert.ToSingle(objADRProduct.gross_weight) - (x * Convert.ToSingle(item.quantity_actual))));
                            objADRProduct.gross_weight = Convert.ToSingle(objADRProduct.gross_weight) < 0 ? "0" : objADRProduct.gross_weight;
                        }

                        if (float.TryParse(objProduct.Netweight, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                        {
                            objADRProduct.net_weight = string.Format("{0:#,0.0000}", (Convert.ToSingle(objADRProduct.net_weight) - (x * Convert.ToSingle(item.quantity_actual))));
                            objADRProduct.net_weight = Convert.ToSingle(objADRProduct.net_weight) < 0 ? "0" : objADRProduct.net_weight;
                        }

                        singleDeliveryDa.UpsertADRProduct(objADRProduct);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the print flow from the LiMATrip/PrintDelivery setting and returns the next action
        /// for the caller. "Always" prints when a layout exists. "Never" closes the delivery at
        /// once. "Question" asks the user. Any other value, including an unset one, asks for
        /// printing without checking the layout.
        /// </summary>
        protected async Task<LNGControllerResult> PerformActionBasedOnConfiguration(Dictionary<string, object> dataToEvaluate)
        {
            var returnData = new Dictionary<string, object>();
            string printOption = this.configurationController.checkByKeyInSection("LiMATrip", "PrintDelivery");
            switch (printOption)
            {
                // With no layout, the signature image is stored and the "No" action is returned,
                // so the delivery can still be finished without a receipt.
                case "Always":
                    if (tripDeliveryProcess.CheckforPrinterLayout("TripDeliveryNG", ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP))
                    {
                        // The data is null on this path; the caller only needs the "ProcessPrint"
                        // action name.
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ProcessPrint", null);
                    }
                    else
                    {
                        this.ProcessMissingPrintImage(dataToEvaluate);
                        returnData.Add("NoLayoutForReceiptGeneration", LNGResourceManager.Instance.GetString("NoLayoutForReceiptGeneration"));
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "No", returnData);
                    }
                // Closes the delivery without printing, in the same order as ShowAlertDialogueNo:
                // status first, then the transaction, then the signature slots are cleared.
                case "Never":
                    UpdateDeliverStatus(dataToEvaluate);
                    // Awaited here, so the transaction is generated before the finish result is
                    // returned.
                    await GenerateTransactionForDelivery(TripDeliveryInfo.Instance.DeliveryNumber);
                    Draravo.LiMA_NG.Model.signModel.Sign[0] = null;
                    Draravo.LiMA_NG.Model.signModel.ReceiverName[0] = null;
                    returnData.Add("actionResultCode", 0);
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, returnData);
                // The QPrint text is the question for the yes/no dialog the caller shows.
                case "Question":
                    returnData.Add("QPrint", LNGResourceManager.Instance.GetString("QPrint"));
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "ShowAlertDialogueYesNo", returnData);
                // Unknown or empty settings behave like "Always" with a layout, but without the
                // layout check.
                default:
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "ProcessPrint", null);
            }
        }

        /// <summary>
        /// Stores the delivery number in the shared TripDeliveryInfo, sets the delivery status to
        /// "D" when IsUpsert is non-empty, and always raises an UpdatePumpStatus event for the
        /// number.
        /// </summary>
        private void UpdateDeliverStatus(Dictionary<string, object> dataToEvaluate)
        {
            string deliveryNumber = dataToEvaluate["delivery_number"] as string;
            // Later steps read the number from here; GenerateTransactionForDelivery is passed
            // TripDeliveryInfo.Instance.DeliveryNumber.
            TripDeliveryInfo.Instance.DeliveryNumber = deliveryNumber;
            var tripDeliveryId = (dataToEvaluate["delivery_id"] as int?) ?? default(int);
            var isUpsert = dataToEvaluate["IsUpsert"] as string;

            // An empty or missing IsUpsert only skips the status change and log line; the pump
            // event below is still raised.
            if (!string.IsNullOrEmpty(isUpsert))
            {
                NGLog.Logger().Information("Delivery Number " + deliveryNumber + " has been finialised.");
                dataAccessManager.UpdateStatus(tripDeliveryId, "D");
            }
            ParagonEventManager.Instance.GenerateEvent(EventType.UpdatePumpStatus, deliveryNumber);
        }

        /// <summary>
        /// Saves the signature bitmap under "Bitmap" as PNG bytes in an "Image" resource for the
        /// delivery, together with the receiver name and the driver-signed flag. An existing image
        /// resource for the delivery is overwritten instead of being duplicated.
        /// </summary>
        protected void ProcessMissingPrintImage(Dictionary<string, object> dataToEvaluate)
        {
            // The dictionary must hold a Bitmap under "Bitmap"; a null value makes the Compress
            // call throw.
            Bitmap driverSignature = dataToEvaluate["Bitmap"] as Bitmap;
            int tripDeliveryId = (dataToEvaluate["delivery_id"] as int?) ?? default(int);
            string rcvrNameText = dataToEvaluate["rcvrNameText"] as string;
            Resource objResource = new Resource();
            var tripDeliveryController = new TripDeliveryController();
            using (MemoryStream memory = new MemoryStream())
            {
                // PNG is lossless, so the quality argument 0 does not reduce the image.
                driverSignature.Compress(Bitmap.CompressFormat.Png, 0, memory);
                byte[] bitmapData = memory.ToArray();

                // Reuses the id of an existing "Image" resource for this delivery, so the upsert
                // replaces it instead of adding a second row.
                objResource.id = tripDeliveryController.GetResourceKey("Resource", Convert.ToString(tripDeliveryId), "Image");
                if (objResource.id == 0)
                {
                    // With no existing resource, the new id is the current "Resource" primary key
                    // value plus one.
                    objResource.id = tripDeliveryController.GetPrimaryKeyValue("Resource") + 1;
                }

                objResource.delivery_id = Convert.ToInt32(tripDeliveryId);
                objResource.signer_name = rcvrNameText;
                objResource.type = "Image";
                objResource.has_driver_signed = signModel.HasDriverSigned ? 1 : 0;
                objResource.resource_object = bitmapData;
                dataAccessManager.UpsertResources(objResource);
            }
        }

        /// <summary>
        /// Counts actual items whose material_type is exactly "i" (case-sensitive) and that carry a
        /// temporary barcode; an empty list gives 0.
        /// </summary>
        private int TempBarcodeCount(List<DeliveryItemActual> lstDeliveryItemActual)
        {
            int counter = 0;
            foreach (var mat in lstDeliveryItemActual)
            {
                // Both conditions must hold; items of any other type are skipped even if
                // isTempBarcode is set.
                if (mat.material_type == "i" && mat.isTempBarcode)
                    counter++;
            }
            return counter;
        }

        /// <summary>
        /// Update the data in trip delivery data model
        /// </summary>
        /// <param name="isUpsert"></param>
        /// <param name="delivery_id"></param>
        private void UpdateTripDeliveryDataModel(string isUpsert, int delivery_id)
        {
            // Moves the finalised delivery to the end of the shared delivery list's ordering, and
            // only when IsUpsert is non-empty.
            if (!string.IsNullOrEmpty(isUpsert))
            {
                List<Draravo.LiMA_NG.Model.Delivery> _tripDelivery = TripDeliveryInfo.Instance.tripDeliveryDetails;
                // Select is used only for its assignment side effect, and ToList forces it to run.
                // Example: sort sequences 1, 2, 3 with the target at 1 leave the target at 4. With
                // no matching delivery, nothing changes.
                _tripDelivery.Where(d => d.id == delivery_id).Select(s => s.sort_sequence = _tripDelivery.Max(sq => sq.sort_sequence) + 1).ToList();
            }
        }

        /// <summary>
        /// Undoes a material when its toggle is switched off. It marks the DTO for deletion and
        /// clears or deletes the stored actual item. It then takes the summed quantity off the
        /// supply or return totals and removes the matching rows from both in-memory lists.
        /// Matching uses the material number ignoring case, types "n", "h" or "c", and the DTO's
        /// return flag.
        /// </summary>
        private void DeleteActualItemOnToggleOff(TripDeliveryProcessingDto objData)
        {
            //Delete Actual Item on toggle off
            objData.DeleteActualItem = true;
            int deliveryId = TripDeliveryInfo.Instance.DeliveryId;
            int materialId = 0;
            string materialType = string.Empty;
            // Only the first match supplies the material id and type used for the database change;
            // if there is none, both stay 0/empty and no database call is made.
            var itemToRemove = objData.TripDelivery.DeliveryItemActual.Where(s => s.material_number.ToUpper() == objData.MaterialNumber.ToUpper() && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c") && s.is_return == objData.Return).FirstOrDefault();
            if (itemToRemove != null)
            {
                materialId = itemToRemove.material_id;
                materialType = itemToRemove.material_type;
            }
            // Sums the quantities of every matching processing row, including rows with
            // actualitemId -1. Example: rows "3" and "2" give 5.
            float qty = objData.lstDeliveryProcessingData.Where(s => s.material_number.ToUpper() == objData.MaterialNumber.ToUpper() && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c") && s.is_return == objData.Return).Sum(x => Convert.ToSingle(x.quantityActual));
            // Both ids must be non-zero: 0 means no current delivery or no stored actual item for
            // this material.
            if (deliveryId != 0 && materialId != 0)
            {
                // When IsImpress is set, the row is kept and its confirmation set to 0 instead of
                // being deleted.
                if (IsImpress)
                {
                    this.updateActualItemConfirmation(deliveryId, objData.Return, materialId, 0);
                }
                else
                {
                    //Remove Delivery item actual data in database
                    dataAccessManager.DeleteDeliveryItemActual(deliveryId, materialId, materialType, objData.Return);
                }
            }
            // Example: ActualSupplyQuantity 12 with a summed quantity of 5 becomes 7; return items
            // change the return totals instead.
            if (objData.Return == 0)
            {
                objData.ActualSupplyQuantity = objData.ActualSupplyQuantity - qty;
                objData.NiccActualTotalCount = objData.NiccActualTotalCount - qty;
            }
            else
            {
                objData.ActualReturnQuantity = objData.ActualReturnQuantity - qty;
                objData.NiccReturnActualTotalCount = objData.NiccReturnActualTotalCount - qty;
            }
            // Removes by material id, not number, so all stored entries of that material, type
            // group and return flag go, not only the first match.
            int itemsToRemove = objData.TripDelivery.DeliveryItemActual.RemoveAll(s => s.material_id == materialId && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c") && s.is_return == objData.Return);
            // Rows whose actualitemId is -1 are kept in the processing list; every other matching
            // row is removed.
            var removedItems = objData.lstDeliveryProcessingData.Where(s => s.material_number.ToUpper() == objData.MaterialNumber.ToUpper() && (s.material_type == "n" || s.material_type == "h" || s.material_type == "c") && s.is_return == objData.Return && s.actualitemId != -1).ToList();
            if (removedItems.Count > 0)
            {
                foreach (var item in removedItems)
                {
                    objData.lstDeliveryProcessingData.Remove(item);
                }
            }
        }
        #endregion Private Methods
    }
}
