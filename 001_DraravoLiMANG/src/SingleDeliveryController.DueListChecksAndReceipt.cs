/*
 * Backs the single-delivery screens with validation, preview, lookup and receipt steps. The
 * validators read a Mode key from the input dictionary and return either an Ok result carrying a
 * confirmation text or a ShowMessage result carrying a localized error. GetDeliveryDueList and
 * GetCustomerAddressDetails turn Delivery records into display strings. Material, planned-item,
 * ADR and batch requests are forwarded to the shared dataAccess, process and batchController
 * members. GeneratePrintReceipt renders the signed layout to a PNG and upserts it as a
 * ReceiptImage resource keyed by delivery id. Several methods read and write the
 * SingleDeliveryInfo singleton, so its online flags and handling units carry state across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using System.Globalization;
using System.Diagnostics.Tracing;

using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Transaction;
using static System.FormattableString;
using Serilog.Context;

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Loads every stored transaction and deletes the first one whose id equals the delivery id
        /// as text, e.g. delivery 42 matches transaction id "42"; when nothing matches, the
        /// null-conditional call makes this a no-op.
        /// </summary>
        private async Task DeleteTranscationFile(int deliveryId)
        {
            var tranasctions = await TransactionManager.Instance.GetAllTransactions();
            tranasctions.FirstOrDefault(x => x.GetTransactionId() == deliveryId.ToString())?.Delete();
        }
        #region Validations
        /// <summary>
        ///  Validate the selected delivery
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateMultipleDeliveryDueList(Dictionary<string, object> input)
        {
            // Mode selects which check runs; the Mode, DeliveryItems and DeliveryNumber entries
            // are read with the indexer, so a key that a case uses must be present or the lookup
            // throws.
            string mode = input["Mode"] as string;
            switch (mode)
            {
                case "UploadDelivery":
                    {
                        // When the DeliveryItems value is null or is not a List<ItemModel>, the
                        // cast gives null and the upload passes without the status check.
                        var deliveryList = input["DeliveryItems"] as List<ItemModel>;
                        if (deliveryList != null)
                        {
                            // Upload needs at least one item whose Status is exactly "D"; a
                            // non-null but empty list therefore fails with the message below.
                            if (deliveryList.Where(s => s.Status == "D").Count() <= 0)
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("NoDeliveryWithStatusDelivered"));
                            }
                        }
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
                    }

                case "DeleteDelivery":
                    {
                        // Deleting is allowed only when the DeliverCylinder section has
                        // AllowChgAfterReceipt set to Yes; the Ok result then carries a
                        // confirmation text with the delivery number filled into the resource
                        // format.
                        if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder",
                                    "AllowChgAfterReceipt",
                                     "Yes"))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null,
                                           String.Format(LNGResourceManager.Instance.GetString("MultipleDeliveryDeleteMessage"), input["DeliveryNumber"] as string));
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null,
                                                                      LNGResourceManager.Instance.GetString("DeleteNotAllowedAfterReciept"));
                        }
                    }
                case "DeleteADR":
                    {
                        // An empty or missing number returns a message before
                        // process.CheckforADRInfo is ever called.
                        var deliveryNumber = input["DeliveryNumber"] as string;
                        if (string.IsNullOrEmpty(deliveryNumber))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("NoDeliverytoDeleteADRInfo"));
                        }
                        else
                        {
                            // Ok with a confirmation prompt only when the process layer reports
                            // ADR data for this delivery; otherwise the user is told there is
                            // nothing to delete.
                            if (process.CheckforADRInfo(deliveryNumber))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, 
                                                String.Format(LNGResourceManager.Instance.GetString("ConfirmDeleteDeliveryADRInfo"), deliveryNumber));
                            }
                            else
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null,
                                        LNGResourceManager.Instance.GetString("NoADRItemsinDelivery"));
                            }
                        }
                    }
                case "ChangeStatus":
                    {
                        String deliveryNum = input["DeliveryNumber"] as string;
                        List<ItemModel> deliveryItemList = input["DeliveryItems"] as List<ItemModel>;
                        // Status change uses the same configuration gate as deletion, and it is
                        // checked before the delivery number, so a disabled setting wins over a
                        // missing number.
                        if (ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder",
                                       "AllowChgAfterReceipt",
                                        "Yes"))
                        {
                            if (string.IsNullOrEmpty(deliveryNum) )
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("NoDeliverytoStatusChangeMessage"));
                            }
                            else
                            {
                                // As with upload, a null item list skips the check, while a
                                // non-null list without any "D" item blocks the change and names
                                // the delivery in the message.
                                if (deliveryItemList != null)
                                {
                                    if (deliveryItemList.Where(s => s.Status == "D").Count() <= 0)
                                    {
                                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, 
                                                                    String.Format(LNGResourceManager.Instance.GetString("DeliveryisNotDelivered"),deliveryNum));
                                    }
                                }
                                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null,
                                                    String.Format(LNGResourceManager.Instance.GetString("DeliveryNumberStatusChangeMessage"), deliveryNum));
                            }
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null,
                                                       LNGResourceManager.Instance.GetString("StatusChangeNotAllowedAfterReciept"));
                        }
                    }
            }
            // Reached only for a mode that no case handles, so callers receive null rather than a
            // result object.
            return null;
        }
        #endregion
        /// <summary>
        /// GET Delivery ready for Preview
        /// </summary>
        /// <param name="deliveryItems"></param>
        /// <returns></returns>
        private List<ItemModel> GetDeliveryDueList(List<Delivery> deliveryItems)
        {
            // Builds one preview row per delivery that has customer data, keeping the input order;
            // deliveries without customerInfo are logged and dropped.
            var deliveryDueList = new List<ItemModel>();

            foreach (var delivery in deliveryItems)
            {
                if (delivery.customerInfo == null)
                {
                    NGLog.Logger().Information(string.Format(CultureInfo.CurrentCulture, "Delivery {0} do not have any customer, will not be available for preview", delivery.delivery_number));
                    continue;
                }

                // Each non-empty part is appended with a leading space, so the address starts with
                // a space, e.g. house 12 and street1 Main St give " 12 Main St".
                string delimiter = " {0}";
                StringBuilder sbAddress = new StringBuilder();
                if (!string.IsNullOrEmpty(delivery.customerInfo.house_number))
                {
                    sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, delivery.customerInfo.house_number);
                }
                if (!string.IsNullOrEmpty(delivery.customerInfo.street1))
                {
                    sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, delivery.customerInfo.street1);
                }
                if (!string.IsNullOrEmpty(delivery.customerInfo.street2))
                {
                    sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, delivery.customerInfo.street2);
                }
                if (!string.IsNullOrEmpty(delivery.customerInfo.street3))
                {
                    sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, delivery.customerInfo.street3);
                }
                if (!string.IsNullOrEmpty(delivery.customerInfo.street4))
                {
                    sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, delivery.customerInfo.street4);
                }
                // The postal code is written straight after the street parts with no leading
                // space, followed by a line break, so city, district and country go on a second
                // line; a null postal code adds just the line break.
                sbAddress.AppendLine(delivery.customerInfo.postal_code);
                if (!string.IsNullOrEmpty(delivery.customerInfo.city))
                {
                    sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, delivery.customerInfo.city);
                }
                if (!string.IsNullOrEmpty(delivery.customerInfo.district))
                {
                    sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, delivery.customerInfo.district);
                }
                if (!string.IsNullOrEmpty(delivery.customerInfo.country))
                {
                    sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, delivery.customerInfo.country);
                }
                var deliveryAddress = sbAddress.ToString();

                // Without either phone field the text stays the bare prefix; when either is set,
                // the extension is placed before the number with no separator, e.g. extension 49
                // and number 1234 give "P: 491234".
                string phoneNumber = "P: ";
                if (!string.IsNullOrEmpty(delivery.customerInfo.phone_number) || !string.IsNullOrEmpty(delivery.customerInfo.phone_number_extension))
                {
                    phoneNumber = "P: " + delivery.customerInfo.phone_number_extension + delivery.customerInfo.phone_number;
                }
                // name1 is trimmed; a customer without name1 gets an empty name.
                var name = delivery.customerInfo.name1?.Trim() ?? string.Empty;
                // isSplcInstrc is true whenever the deliveryText collection exists, even when it
                // holds no entries; Convert.ToInt32 turns a null sequence_number into 0.
                deliveryDueList.Add(new ItemModel()
                {
                    Name = name,
                    Address = deliveryAddress,
                    deliveryId = delivery.id,
                    DeliveryNo = delivery.delivery_number,
                    PhoneNo = phoneNumber,
                    Memo = delivery.MemoFlag,
                    Status = delivery.delivery_status,
                    isCanceld = delivery.is_canceled,
                    isHazordious = delivery.DangerousGoodFlag,
                    isSplcInstrc = (delivery.deliveryText == null) ? false : true,
                    sequenceNumber = Convert.ToInt32(delivery.sequence_number)
                });
            }
            // The logged count covers only the rows that were added, not the deliveries skipped
            // for missing customer data.
            NGLog.Logger().Information("Total no of deliveries to preview " + deliveryDueList.Count().ToString(CultureInfo.CurrentCulture));
            return deliveryDueList;
        }

        /// <summary>
        /// Get the Customer Address
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private LNGControllerResult GetCustomerAddressDetails(Delivery item)
        {
            // Returns an Ok result whose data dictionary holds two strings, SpecialInstructions
            // and Address; the address part reads customerInfo without a null check.
            string delimiter = " {0}";
            string specialInstructions = string.Empty;
            // Special instructions come only from text lines with id DEHD; each one is prefixed
            // with a space, and a line whose tag_column is "*" starts on a new line unless the
            // counter is still zero.
            if (item.deliveryText != null)
            {
                //create new text for getting multiple row value seperated by new line
                int DEHDCount = 0;
                StringBuilder sb = new StringBuilder();

                //iterate all the delivery texts and take those with Text ID DEHD
                foreach (DeliveryText del_text in item.deliveryText)
                {
                    if (del_text.icc_text_id == "DEHD")
                    {
                        if (del_text.tag_column == "*" && DEHDCount != 0)
                            sb.AppendLine();
                        sb.Append(string.Format(CultureInfo.CurrentCulture, delimiter, del_text.text_line));
                    }

                    // The counter advances for every text entry, DEHD or not, so it stays zero
                    // only while the first entry of the collection is being handled.
                    DEHDCount++;
                }
                specialInstructions = sb.ToString();
            }

            StringBuilder sbAddress = new StringBuilder();

            // The address block is built line by line: customer number, then name1, then name2,
            // which gets a leading space but no line break and so shares the next line with the
            // street text.
            if (!string.IsNullOrEmpty(item.customerInfo.number))
            {
                sbAddress.AppendLine(item.customerInfo.number);
            }

            if (!string.IsNullOrEmpty(item.customerInfo.name1))
            {
                sbAddress.AppendLine(item.customerInfo.name1);
            }
            if (!string.IsNullOrEmpty(item.customerInfo.name2))
            {
                sbAddress.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.name2);
            }

            // Street line holds street1 as-is, then further streets and the house number, each
            // with a leading space, e.g. Main St and 12 give "Main St 12"; here the house number
            // comes last, unlike in the preview row.
            StringBuilder sb1 = new StringBuilder();
            sb1.Append(item.customerInfo.street1);
            if (!string.IsNullOrEmpty(item.customerInfo.street2))
            {
                sb1.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.street2);
            }
            if (!string.IsNullOrEmpty(item.customerInfo.street3))
            {
                sb1.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.street3);
            }
            if (!string.IsNullOrEmpty(item.customerInfo.street4))
            {
                sb1.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.street4);
            }
            if (!string.IsNullOrEmpty(item.customerInfo.house_number))
            {
                sb1.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.house_number);
            }

            var street = sb1.ToString();
            sbAddress.AppendLine(street);

            // Postal line holds the postal code followed by city, district, country and region,
            // each separated by a space when present.
            StringBuilder sb2 = new StringBuilder();
            sb2.Append(item.customerInfo.postal_code);
            if (!string.IsNullOrEmpty(item.customerInfo.city))
            {
                sb2.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.city);
            }
            if (!string.IsNullOrEmpty(item.customerInfo.district))
            {
                sb2.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.district);
            }
            if (!string.IsNullOrEmpty(item.customerInfo.country))
            {
                sb2.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.country);
            }
            if (!string.IsNullOrEmpty(item.customerInfo.region))
            {
                sb2.AppendFormat(CultureInfo.CurrentCulture, delimiter, item.customerInfo.region);
            }
            var strAddress3 = sb2.ToString();

            sbAddress.AppendLine(strAddress3);

            // A phone line is written only when the number is set; an extension follows after a
            // hyphen, e.g. 1234 and 49 give "1234-49", and an extension without a number is
            // dropped.
            if (!string.IsNullOrEmpty(item.customerInfo.phone_number))
            {
                if (!string.IsNullOrEmpty(item.customerInfo.phone_number_extension))
                {
                    sbAddress.AppendLine(String.Format(CultureInfo.CurrentCulture, "{0}-{1}",item.customerInfo.phone_number, item.customerInfo.phone_number_extension));
                }
                else
                {
                    sbAddress.AppendLine(item.customerInfo.phone_number);
                }
            }
            //6925 PO number should be printed in Customer address field
            if (!string.IsNullOrEmpty(item.purchase_order_number))
            {
                sbAddress.AppendLine("PO No. " + item.purchase_order_number);
            }
            
            Dictionary<string, Object> data = new Dictionary<string, Object>();
            data.Add("SpecialInstructions", specialInstructions);
            data.Add("Address", sbAddress.ToString());
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, data);
        }

        /// <summary> 
        /// Checks if a material is scanned or not
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateSelectedMaterial(Dictionary<string, Object> data)
        {
            // A non-string value also counts as empty, since the as-cast gives null; the
            // ShowMessage result targets the SelectMaterial view and carries the text under
            // ErrorMsg.
            if (String.IsNullOrWhiteSpace(data["MaterialNumber"] as string))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, SingleDeliveryController.DeliveryView.SelectMaterial.ToString(), new Dictionary<string, object> { { "ErrorMsg", LNGResourceManager.Instance.GetString("SelectMaterialFromList") } });
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }
        private LNGControllerResult ProcessGetDeliveryItemPlanned(Dictionary<string, Object> input)
        {
            var deliveryNumber = input["DeliveryNumber"] as string;
            // Convert.ToBoolean gives false for null and parses "true" or "false" strings; both
            // flags go to the data layer along with an empty string as the last argument.
            var isSingleDelivery = Convert.ToBoolean(input["IsSingleDelivery"]);
            var isReturn = Convert.ToBoolean(input["IsReturn"]);
            var plannedItems = dataAccess.GetDeliveryItemPlanned(isReturn, deliveryNumber, isSingleDelivery, "");

            if (plannedItems != null)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, plannedItems);
            }
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }
        /// <summary>
        /// what is the event code; only the two material-lookup codes are handled, and any other
        /// code returns DoNothingResult.
        /// </summary>
        private LNGControllerResult ProcessSelectMaterial(int what, Object data)
        {
            if (what == (int)KEY_CODE_PLONRO.WRITE_MATERIAL_NUMBER_BY_ID)
            {
                return GetMaterialNumberById(data as Dictionary<string, Object>);
            }
            else if (what == (int)KEY_CODE_PLONRO.WRITE_MATERIAL_DESCRIPTION_BY_ID)
            {
                return GetMaterialDescription(data as Dictionary<string, Object>);
            }
            return LNGControllerResult.DoNothingResult;
        }
        private LNGControllerResult GetMaterialNumberById(Dictionary<string, Object> data)
        {
            var dataToBeSent = new Dictionary<string, object>();
            // MaterialId goes through Convert.ToInt32, so a null id becomes 0; a missing material
            // or number still returns Ok with an empty MaterialNumber, so the view always finds
            // the key.
            var materialModel = dataAccess.GetMaterialByID(Convert.ToInt32(data["MaterialId"]));
            if (materialModel != null && materialModel.material_number != null)
            {
                dataToBeSent.Add("MaterialNumber", materialModel.material_number);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, dataToBeSent);
            }
            dataToBeSent.Add("MaterialNumber", string.Empty);
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, dataToBeSent);

        }
        private LNGControllerResult GetMaterialDescription(Dictionary<string, Object> data)
        {
            var dataToBeSent = new Dictionary<string, object>();
            // Same pattern as the number lookup: the MaterialDescription key is always present,
            // set to an empty string when no description is found.
            var materialModelText = dataAccess.GetMaterialDescrption(Convert.ToInt32(data["MaterialId"]));
            if (materialModelText != null && materialModelText.description != null)
            {
                dataToBeSent.Add("MaterialDescription", materialModelText.description);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, dataToBeSent);
            }
            dataToBeSent.Add("MaterialDescription", string.Empty);
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, dataToBeSent);
        }
        /// <summary>
        /// Passes straight through to the process layer; the defaults mean an empty delivery number
        /// with exclusion turned off.
        /// </summary>
        public ADRReportPrintModel GetADRPrintModel(String shipmentNumber, string deliveryNumber = "", bool excludeDelivery = false)
        {
            return process.GetADRPrintModel(shipmentNumber, deliveryNumber, excludeDelivery);
        }

        /// <summary>
        /// Passes straight through to the process layer; when no unused planned items are given,
        /// null is forwarded as-is.
        /// </summary>
        public void DeleteADRInformation(String deliveryNumber, List<DeliveryItemPlanned> unUsedPlannedItems = null)
        {
            process.DeleteADRInformation(deliveryNumber, unUsedPlannedItems);
        }

        public bool CheckforADRInfo(String deliveryNumber = "")
        {
            return process.CheckforADRInfo(deliveryNumber);
        }

        #region BatchManagement
        /// <summary>
        /// Both validation modes hand the whole input to the batch controller's EnterVendorBatch
        /// view; any other mode yields DoNothing.
        /// </summary>
        private LNGControllerResult ProcessBatchManagement(Dictionary<string, Object> input)
        {
            var mode = input["Mode"] as string;
            switch (mode)
            {
                case "ValidateVendorBatchManagement":
                    {                        
                        return batchController.ValidateUserInput((int)BatchManagementController.BatchView.EnterVendorBatch, input);
                    }
                case "ValidateEnteredBatchData":
                    {
                        return batchController.ValidateUserInput((int)BatchManagementController.BatchView.EnterVendorBatch, input);
                    }
                default:
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.DoNothing, null, null);
                    }
            }
        }

        private async Task<LNGControllerResult> ProcessSaveNICCBatchData(Dictionary<string, Object> data)
        {
            // Saving goes to the same EnterVendorBatch view as validation, raised as the
            // SaveVendorBatchEvent with the caller's data unchanged.
            return await batchController.ProcessUserEvent((int)BatchManagementController.BatchView.EnterVendorBatch, (int)BatchManagementController.BatchEvent.SaveVendorBatchEvent, data);
        }

        #endregion BatchManagement

        #region Print

        private async Task<LNGControllerResult> GeneratePrintReceipt(Dictionary<string, Object> data)
        {
            // The as bool? casts turn a null or differently typed value into false, so an absent
            // flag turns signing off; deliveryId and hasDriverSigned likewise default to 0.
            bool isSignatureEnabled = (data["signLayoutEnabled"] as bool?).GetValueOrDefault();
            bool isSignatureEmpty = (data["signLayoutIsBlank"] as bool?).GetValueOrDefault();
            // The first bitmap in the shared signModel is the captured signature that goes into
            // the layout.
            var outImg = signModel.Bitmap[0];
            var deliveryId = (data["DeliveryId"] as int?).GetValueOrDefault();
            var receiverName = data["ReceiverName"] as string;
            var deliveryModel = data["Delivery"] as Delivery;
            var hasDriverSigned = (data["HasDriverSigned"] as int?).GetValueOrDefault();

            // A receipt is produced only when the signature layout is on and not blank; otherwise
            // nothing is printed or stored and DoNothingResult is returned.
            if (isSignatureEnabled && !isSignatureEmpty)
            {
                var resModel = new Resource();
                // The receiver name is stored in the same slot 0 of signModel as the signature
                // bitmap read above.
                signModel.ReceiverName[0] = receiverName;

                PrintController.DeliveryType = LNGResourceManager.Instance.GetString("SingleDeliveryTitle");
                const string id = "TripDeliveryNG";
                var dictInput = new Dictionary<String, Object>(2);
                SingleDeliveryInfo.Instance.DifotDoneShowSignature = false;
                // The delivery is loaded again by its number, so the printed record comes from the
                // process layer rather than from the model passed in; deliveryModel must be
                // non-null to reach this call.
                var deliverRecordToPrint = process.GetSingleDelivery(deliveryModel.delivery_number); //#268 print delivery id:1578 according to deliverymodel.id & receiver name, not latest-bcoz latest could be on air condition
                // Only a hasDriverSigned value of 1 fills both customer-not-available lines from
                // resources; any other value leaves them empty.
                deliverRecordToPrint.CustNotAvailable1 = hasDriverSigned == 1 ? LNGResourceManager.Instance.GetString("DriverSignedForCust1") : string.Empty;
                deliverRecordToPrint.CustNotAvailable2 = hasDriverSigned == 1 ? LNGResourceManager.Instance.GetString("DriverSignedForCust2") : string.Empty;
                dictInput["dataobject"] = deliverRecordToPrint;
                dictInput["signature"] = outImg;
                // PrintDataCooking fills the TripDeliveryNG layout with the record and the
                // signature; a null result means no layout could be prepared, which is handled
                // after this block.
                var parsedLayouttoPrint = PrintController.PrintDataCooking(id, dictInput);               
                
                if (parsedLayouttoPrint != null)
                {
                    var bits = await PrintController.PrintToPNGImage(parsedLayouttoPrint, true);

                    // Looks for an existing ReceiptImage resource for this delivery id; a positive
                    // key is reused so a reprint overwrites the stored image, otherwise the new id
                    // is one past the current primary key value, e.g. 57 gives 58.
                    var resourceKey = process.GetResourceKey("Resource", Convert.ToString(deliveryId), "ReceiptImage");//Check for the delivery id- signature pair exists                  
                    if (resourceKey > 0) //if exists use the same Id 
                    {
                        resModel.id = resourceKey;                       
                    }
                    else
                        resModel.id = 1 + process.GetPrimaryKeyValue("Resource");
                    resModel.delivery_id = Convert.ToInt32(deliveryId);
                    resModel.signer_name = receiverName;
                    resModel.type = "ReceiptImage";
                    resModel.resource_object = bits;
                    resModel.has_driver_signed = hasDriverSigned;

                    // Upsert writes the rendered PNG bytes, signer name and driver-signed flag
                    // under the chosen id.
                    dataAccess.UpsertResources(resModel);//instead of insert - update if exists
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, LNGResourceManager.Instance.GetString("QPrint"));
                }
                // With no prepared layout, the message depends on the configured backend type;
                // both branches return ShowMessage and store nothing.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsLiMA5)
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, string.Empty, LNGResourceManager.Instance.GetString("NoLayoutFound"));
                else
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured"));
            }
            return LNGControllerResult.DoNothingResult;
        }

        private LNGControllerResult ProcessOCC(Object input = null)
        {
            // The material number is echoed back unchanged in the FinishWithResult outcomes, and
            // stays empty when no input is given.
            string originalMaterialNumber = string.Empty;
            if (input != null)
            {
                originalMaterialNumber = (input as Dictionary<string, Object>)["MaterialNumber"] as string;
            }

            // Connectivity is pinged only in online single-delivery mode, and the result compared
            // with SwitchedToOnline gives four outcomes: a lost link flips to offline, a regained
            // link flips to online, a steady online state asks for the online container check, and
            // a steady offline state finishes with the material number.
            if (SingleDeliveryInfo.Instance.IsSingleDeliveryOnline)
            {                
                var checkPingResponse = (new CoreBusinessProcessGenFive()).CheckForConnectivity();
                if (SingleDeliveryInfo.Instance.SwitchedToOnline && !checkPingResponse)
                {
                    // The flag is updated before returning, so the next call compares against the
                    // new state and each switch message appears once per transition.
                    SingleDeliveryInfo.Instance.SwitchedToOnline = false;
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "SwitchtoOffline", LNGResourceManager.Instance.GetString("SwitchedToOffline"));
                }
                else if (!SingleDeliveryInfo.Instance.SwitchedToOnline && checkPingResponse)
                {
                    SingleDeliveryInfo.Instance.SwitchedToOnline = true;
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "SwitchtoOnline", LNGResourceManager.Instance.GetString("SwitchedToOnline"));
                }
                else if (SingleDeliveryInfo.Instance.SwitchedToOnline && checkPingResponse)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "OnlineContainerCheck", null);
                }
                else
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, originalMaterialNumber);
            }
            // Outside online mode no ping is made and the material number is returned straight
            // away.
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, originalMaterialNumber);
        }
        #endregion Print

        private LNGControllerResult BreakPalletrForBlockAndRecall(Object data)
        {
            // Marks as broken each handling unit whose own number or parent number equals the
            // pallet id, saving each one; units nested more than one level below the pallet do not
            // match either condition.
            var itemhandlingunitmap = SingleDeliveryInfo.Instance.HandlingUnits;
            var input = data as Dictionary<string, Object>;
            var palletID = input["PalletID"] as string;
            
            var itemList = itemhandlingunitmap.Where(x => x.internal_hu_number == palletID || x.higher_level_handling_unit == palletID).ToList();
            foreach (var item in itemList)
            {
                item.is_broken = 1;
                dataAccessManager.UpdateHandlingUnitMapping(item);
            }
            return null;
        }
        
        private List<ItemModel> SortData(List<ItemModel> deliveryData)
        {
           // Rows sort by Status descending with the default string comparer, then by delivery
           // number ascending as text, so "10" sorts before "9".
           var sortedData = deliveryData.OrderByDescending(s => s.Status).ThenBy(s=>s.DeliveryNo).ToList();
            return sortedData;
        }
    }
}
