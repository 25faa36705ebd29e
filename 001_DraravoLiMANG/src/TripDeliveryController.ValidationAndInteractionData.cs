/*
 * Pre-validates driver input from the trip delivery screens and builds the data dictionaries those
 * screens ask for. Each validator reads named keys from a caller-supplied dictionary and checks
 * them in a fixed order. The first failing check returns a ShowError result carrying a localized
 * message, and reaching the end returns an Ok result. GetInteractionData routes on the numeric
 * view code who and action code what to build a reply. Much of its data is keyed off the shared
 * TripDeliveryInfo.Instance, so TripId, CustomerId, TypeCode and similar fields must be set before
 * these calls are made.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Performs Pre-Validation if required for finalise Button.
        /// </summary>
        /// <param name="data">Custom Dictionary with required Data.</param>
        /// <returns>LNGControllerResult</returns>
        private LNGControllerResult FinaliseBtnClickValidation(Dictionary<string, object> data)
        {
            // The dictionary indexer throws KeyNotFoundException if rcvrName, signLayoutEnabled,
            // signLayoutVisibility or signLayoutIsBlank is missing, so the caller must always send
            // all four keys. A missing receiver name is only an error while the signature layout
            // is enabled.
            if (string.IsNullOrEmpty(data["rcvrName"] as string))
            {
                // The "as bool?" cast turns a value that is null or not a boolean (for example the
                // string "true") into null, and "?? false" then treats it as false, which skips
                // this check.
                if ((data["signLayoutEnabled"] as bool?) ?? false)
                {
                    return GetControllerResult(
                                       LNGControllerResult.ResultCode.ShowError,
                                       null,
                                       LNGResourceManager.Instance.GetString("recNameErr"));
                }
            }

            // A blank signature blocks finalising only when the layout is both visible and
            // enabled. A hidden or disabled pad lets a blank signature through.
            if ((data["signLayoutVisibility"] as bool?) ?? false)
            {
                if ((data["signLayoutEnabled"] as bool?) ?? false)
                {
                    if ((data["signLayoutIsBlank"] as bool?) ?? false)
                    {
                        return GetControllerResult(
                                           LNGControllerResult.ResultCode.ShowError,
                                           null,
                                           LNGResourceManager.Instance.GetString("SignatureNotEntered"));
                    }
                }
            }

            // Reached when the receiver name is present or not required and the signature is
            // present or not required.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }

        /// <summary>
        /// Performs Pre-Validation if required for driver submit Button.
        /// </summary>
        /// <param name="data">Custom Dictionary with required Data.</param>
        /// <returns>LNGControllerResult</returns>
        private LNGControllerResult DriverSubmitBtnClickValidation(Dictionary<string, object> data)
        {
            // Unlike the finalise check, the driver submit path ignores visibility and enabled
            // state, so it rejects any blank signature. A missing or non-boolean value counts as
            // not blank.
            if ((data["signLayoutIsBlank"] as bool?) ?? false)
            {
                return GetControllerResult(
                                   LNGControllerResult.ResultCode.ShowError,
                                   null,
                                   LNGResourceManager.Instance.GetString("SignatureNotEntered"));
            }

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, null);
        }

        /// <summary>
        /// Validates the PurchaseOrderNumber.
        /// Displays error message if PurchaseOrderNumber field is empty
        /// or not alphanumeric.
        /// </summary>
        /// <param name="data">Custom Dictionary for Purchase order Number values</param>
        /// <returns>LNGControllerResult</returns>
        private LNGControllerResult ValidatePurchaseOrderNumber(Dictionary<string, object> data)
        {
            var purchaseOrderNumber = data["PurchaseOrderNumber"] as string;
            // A null, empty or all-whitespace number fails here, before the pattern test, because
            // the pattern below would otherwise accept an empty string.
            if (string.IsNullOrWhiteSpace(purchaseOrderNumber))
            {
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    null,
                    new Dictionary<string, object>()
                    {
                        { "ErrorMsg", LNGResourceManager.Instance.GetString("PurchaseOrderNumErr") }
                    });
            }

            // Letters, digits and spaces only. "PO 123" passes, while "PO-123" fails on the hyphen
            // and returns the PoAlphaNumeric message.
            var pattern = "^[a-zA-Z0-9 ]*$";
            Regex regex = new Regex(pattern);
            var isAlphaNumeric = regex.IsMatch(purchaseOrderNumber);
            if (!isAlphaNumeric)
            {
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    null,
                    new Dictionary<string, object>()
                    {
                        { "ErrorMsg", LNGResourceManager.Instance.GetString("PoAlphaNumeric") }
                    });
            }

            // The error results put the text under ErrorMsg in the data dictionary, but success
            // returns the shared OkResult with no data.
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Validates the Selected Change Date.
        /// </summary>
        /// <param name="data">Custom Dictionary for Select Date value.</param>
        /// <returns>LNGControllerResult</returns>
        private LNGControllerResult ValidateSelectDate(Dictionary<string, object> data)
        {
            DateTime dateResult;
            // The value must match the current culture's short date pattern exactly. A string that
            // also holds a time part, uses another separator, or is null or not a string fails and
            // returns the WrongDateFormat message.
            if (!DateTime.TryParseExact(
                data["SelectedDate"] as string,
                       System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                       System.Globalization.CultureInfo.CurrentCulture,
                       System.Globalization.DateTimeStyles.None,
                       out dateResult))
            {
                return GetControllerResult(
                   LNGControllerResult.ResultCode.ShowError,
                   null,
                   new Dictionary<string, object>()
                   {
                        { "ErrorMsg", LNGResourceManager.Instance.GetString("WrongDateFormat") }
                   });
            }

            // The parsed date goes back as dateResult.ToString(), so the caller gets a string in
            // the current culture's general format, with a midnight time part, rather than a
            // DateTime.
            return GetControllerResult(
                   LNGControllerResult.ResultCode.Ok,
                   null,
                   new Dictionary<string, object>()
                   {
                       { "ParsedDate", dateResult.ToString() }
                   });
        }

        /// <summary>
        /// Checks if the entered memo reply exceeds max length
        /// or if it is empty when submitting.
        /// </summary>
        /// <param name="data">Dictionary with the Memo text and onSubmit boolean</param>
        /// <returns>LNGControllerResult</returns>
        private LNGControllerResult ValidateMemoReply(Dictionary<string, object> data)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            // Convert.ToBoolean accepts a bool or the strings "True"/"False" and maps null to
            // false, so a missing value selects the typing path below rather than the submit path.
            if (Convert.ToBoolean(data["OnSubmit"]))
            {
                // On submit only emptiness is checked. A non-blank reply skips the length test and
                // falls through to OkResult with no length flag.
                if (string.IsNullOrWhiteSpace(data["MemoReplyText"] as string))
                {
                    result.Add("errMsgMemoText", LNGResourceManager.Instance.GetString("MemoTextErrMsg"));
                    return GetControllerResult(
                                    LNGControllerResult.ResultCode.ShowError,
                                  null,
                                  result);
                }
            }
            else
            {
                var replyText = data["MemoReplyText"] as string;
                // While typing, the result is always Ok and the flag only reports length for the
                // caller to act on. A reply of 254 characters gives false, and one of 255 or more
                // gives true.
                if (replyText.Length >= 255)
                {
                    result.Add("MemoReplyTextExcedesLength", true);
                }
                else
                {
                    result.Add("MemoReplyTextExcedesLength", false);
                }

                return GetControllerResult(
                                    LNGControllerResult.ResultCode.Ok,
                                  null,
                                  result);
            }

            // Reached only on the submit path with a non-blank reply.
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Validates Stock delivery inputs for Empty values
        /// </summary>
        /// <param name="data">Data input values for Plant stock delivery.</param>
        /// <returns>LNGControllerResult</returns>
        private LNGControllerResult ValidateStockDeliveryInputs(Dictionary<string, object> data)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            // All four keys must be present or the indexer throws. Values that are not strings
            // become null and then fail the blank checks.
            string plantId = data["PlantId"] as string;
            string plantName = data["PlantName"] as string;
            string plantAddress = data["PlantAddress"] as string;
            string postalCode = data["PostalCode"] as string;

            // Checks run in field order and the first failure returns at once. Each failure
            // therefore adds "message" to the fresh result exactly once, so Add never hits a
            // duplicate key. The TripUIViewHolder value's string form tells the caller which input
            // failed.
            if (string.IsNullOrWhiteSpace(plantId))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("InvalidPlantId"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.plantId.ToString(),
                    result);
            }

            // The plant ID must be one or more letters or digits with no spaces. "AB12" passes,
            // while "AB 12" fails with the same InvalidPlantId message as an empty ID.
            if (!Regex.IsMatch(plantId, @"^[a-zA-Z0-9]+$"))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("InvalidPlantId"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.plantId.ToString(),
                    result);
            }

            // Name, address and postal code only need to be non-blank, with no format rule, and
            // all share the errMandTitle message. Only the field identifier tells them apart.
            if (string.IsNullOrWhiteSpace(plantName))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("errMandTitle"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.plantName.ToString(),
                    result);
            }

            if (string.IsNullOrWhiteSpace(plantAddress))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("errMandTitle"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.plantAddress.ToString(),
                    result);
            }

            if (string.IsNullOrWhiteSpace(postalCode))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("errMandTitle"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.postalCode.ToString(),
                    result);
            }

            // Reached only when all four plant fields passed.
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Validates Customer delivery inputs for Empty values
        /// </summary>
        /// <param name="data">Data input values for Customer delivery.</param>
        /// <returns>LNGControllerResult</returns>
        private LNGControllerResult ValidateCustomerDeliveryInputs(Dictionary<string, object> data)
        {
            // This mirrors the stock delivery check with the customer keys. Customer number gets
            // the blank and letters-or-digits checks, and the other three fields only need to be
            // non-blank, tried in this order.
            Dictionary<string, object> result = new Dictionary<string, object>();
            string customerNumber = data["CustomerNumber"] as string;
            string customerName = data["CustomerName"] as string;
            string customerAddress = data["CustomerAddress"] as string;
            string customerPostalCode = data["CustomerPostalCode"] as string;

            if (string.IsNullOrWhiteSpace(customerNumber))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("InvalidCustomerNumber"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.customerNumber.ToString(),
                    result);
            }

            // No spaces are allowed here, unlike the purchase order pattern. "C 100" fails and
            // "C100" passes.
            if (!Regex.IsMatch(customerNumber, @"^[a-zA-Z0-9]+$"))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("InvalidCustomerNumber"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.customerNumber.ToString(),
                    result);
            }

            if (string.IsNullOrWhiteSpace(customerName))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("errMandTitle"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.customerName.ToString(),
                    result);
            }

            if (string.IsNullOrWhiteSpace(customerAddress))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("errMandTitle"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.customerAddress.ToString(),
                    result);
            }

            if (string.IsNullOrWhiteSpace(customerPostalCode))
            {
                result.Add("message", LNGResourceManager.Instance.GetString("errMandTitle"));
                return GetControllerResult(
                    LNGControllerResult.ResultCode.ShowError,
                    TripUIViewHolder.customerPostalCode.ToString(),
                    result);
            }

            // Reached only when all four customer fields passed.
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// what must be a Dictionary&lt;string, object&gt; holding DeliveryNumber. Any other type
        /// makes the as-cast null, and the indexer then throws NullReferenceException.
        /// </summary>
        private LNGControllerResult ValidateAddDeliveryOnSubmit(object what)
        {
            // The number is written to the shared TripDeliveryInfo singleton before any check
            // runs. A rejected value therefore stays stored there until it is overwritten.
            TripDeliveryInfo.Instance.DeliveryNumber = (what as Dictionary<string, object>)["DeliveryNumber"] as string;

            Dictionary<string, object> data;

            if (string.IsNullOrWhiteSpace(TripDeliveryInfo.Instance.DeliveryNumber))
            {
                data = new Dictionary<string, object>();
                data.Add("message", LNGResourceManager.Instance.GetString("SingleDeliveryErrorMessage"));
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, data);
            }
            // Same letters-or-digits rule as plant and customer numbers. A blank number was
            // already caught above with its own message.
            if (!Regex.IsMatch(TripDeliveryInfo.Instance.DeliveryNumber, @"^[a-zA-Z0-9]+$"))
            {
                data = new Dictionary<string, object>();
                data.Add("message", LNGResourceManager.Instance.GetString("InvalidDeliveryNumber"));
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, data);
            }

            // The duplicate check uses the TripId already held on the singleton, so the current
            // trip must be set before this runs.
            if (IsExistingDeliveryForTrip(TripDeliveryInfo.Instance.TripId, TripDeliveryInfo.Instance.DeliveryNumber))
            {
                data = new Dictionary<string, object>();
                data.Add("message", LNGResourceManager.Instance.GetString("ExistingDeliveryNumber"));
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, data);
            }

            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// The method has no await and runs synchronously. Codes 12 and 21 are tested before the
        /// else-if chain, so they win over any later branch. A who that matches but whose what does
        /// not falls through to the final null.
        /// </summary>
        public override async Task<Dictionary<string, object>> GetInteractionData(object data, int who = 0, int what = 0)
        {
            if (who == 12)
            {
                return GetInteractionDataForMemoCreate();
            }

            if (who == 21)
            {
                return GetInteractionDataForMemoView();
            }

            // Only the options-menu action is served for the trip list. It passes the caller's
            // data on to GetInteractionDataForDeliveryData.
            if (who == (int)TripUI.TripListView)
            {
                if (what == (int)TripDeliveryProccessUI.OptionsMenu)
                {
                    return GetInteractionDataForDeliveryData(data);
                }
            }
            else if (who == (int)UIView.DriverSignaturePageView)
            {
                if (what == (int)TripDeliveryProccessUI.OptionsMenu)
                {
                    return GetConfigFormFinaliseData();
                }
            }
            else if (who == 999)
            {
                // Code 999 needs no lookup and always answers with IsSingleDelivery set to false.
                Dictionary<string, object> invalidData = new Dictionary<string, object>();
                invalidData.Add("IsSingleDelivery", false);
                return invalidData;
            }
            else if (who == 10)
            {
                if (what == (int)TripDeliveryProccessUI.OptionsMenu)
                {
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj.Add("Title", TripDeliveryInfo.Instance.Title);
                    obj.Add("CustomerName", dataAccessManager.GetCustomerName(TripDeliveryInfo.Instance.CustomerId));
                    // Convert.ToString turns a null account number into an empty string. For 4711
                    // the text is "  Account Number 4711 ", and with no number it is "  Account
                    // Number  ".
                    obj.Add("AccountNumber", "  Account Number " + Convert.ToString(dataAccessManager.GetCustomerAccNumber(TripDeliveryInfo.Instance.CustomerId)) + " ");

                    // The stored config form for the delivery's TypeCode is Base64 text and is
                    // decoded to bytes for the view. Text that is not valid Base64 makes
                    // FromBase64String throw FormatException.
                    var formData = Convert.FromBase64String(dataAccessManager.GetConfigForm(TripDeliveryInfo.Instance.TypeCode));
                    obj.Add("FormData", formData);

                    return obj;
                }
            }
            else if (who == 13)
            {
                // The UK lifeline form asked for at a delivery's finalising: its page, stored as
                // Base64 text like the other configurable forms.
                return new Dictionary<string, object> { { "FormData", Convert.FromBase64String(dataAccessManager.GetConfigForm(Convert.ToInt32(CommonBase.ConfigFormTypeCode.UK_LIFELINE).ToString())) } };
            }
            else if (who == (int)TripUI.CheckOutView)
            {
                if (what == (int)TripDeliveryProccessUI.OptionsMenu)
                {
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj.Add("Title", TripDeliveryInfo.Instance.Title);
                    obj.Add("CustomerName", dataAccessManager.GetCustomerName(TripDeliveryInfo.Instance.CustomerId));
                    obj.Add("AccountNumber", "  Account Number " + Convert.ToString(dataAccessManager.GetCustomerAccNumber(TripDeliveryInfo.Instance.CustomerId)) + " ");

                    // This looks up an earlier questionnaire answer for this customer, type code,
                    // material and delivery so the checkout form can be prefilled.
                    ConfigurableForm form = dataAccessManager.FindQuestionarieItem(TripDeliveryInfo.Instance.CustomerId, Convert.ToInt32(TripDeliveryInfo.Instance.TypeCode), TripDeliveryInfo.Instance.QuestionarieMaterial, TripDeliveryInfo.Instance.DeliveryId);
                    // With no stored form, both AutoFillData and Comment are empty strings rather
                    // than null, so the view can bind them without a null check.
                    obj.Add("AutoFillData", form != null ? form.previous_response : string.Empty);
                    obj.Add("Comment", form != null ? form.comment : string.Empty);

                    var formData = Convert.FromBase64String(dataAccessManager.GetConfigForm(TripDeliveryInfo.Instance.TypeCode));
                    obj.Add("FormData", formData);
                    return obj;
                }
            }
            else if (who == (int)UIView.TripMemoListView)
            {
                if (what == (int)TripDeliveryProccessUI.OptionsMenu)
                {
                    // data must be a List<ItemModel>. LoadData returns a pair whose first item
                    // becomes TripDeliveryDetails and whose second becomes DeliveryData.
                    var data1 = LoadData(data as List<ItemModel>);
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj.Add("TripDeliveryDetails", data1.Item1);
                    obj.Add("DeliveryData", data1.Item2);
                    obj.Add("ReasonCode", this.tripDeliveryProcess.PopulateReasonData());
                    string tripNumber = this.dataAccessManager.GetTripNumber(TripDeliveryInfo.Instance.TripId);
                    obj.Add("TripNumber", tripNumber);
                    return obj;
                }
            }
            else if (who == (int)UIView.DataCardView)
            {
                if (what == (int)DataCardUI.LoadPatientData)
                {
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    // data must convert to an int, for example a boxed number or a numeric string,
                    // which is passed to LoadPatientData.
                    obj.Add("PatientDetails", this.dataAccessManager.LoadPatientData(Convert.ToInt32(data)));

                    return obj;
                }
            }
            else if (who == (int)UIView.PlantView)
            {
                if (what == (int)TripDeliveryProccessUI.OptionsMenu)
                {
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    // GetConfigForm takes the type code as a string, so the Plant enum is cast to
                    // int and then turned into text before the stored Base64 form is decoded.
                    var bytes = Convert.FromBase64String(dataAccessManager.GetConfigForm(Convert.ToInt32(CommonBase.ConfigFormTypeCode.Plant).ToString()));
                    obj.Add("FormData", bytes);
                    return obj;
                }
            }
            else if (who == 20)
            {
                if (what == 13)
                {
                    // This sub-action hands the raw data straight to
                    // GetTripDeliveryProcessingData.
                    return this.GetTripDeliveryProcessingData(data);
                }
                else if (what == (int)TripDeliveryProccessUI.ScanBarCodeInputView)
                {
                    Dictionary<string, string> barCodeData = data as Dictionary<string, string>;
                    var isBatchBarcode = false;

                    // data must be a Dictionary<string, string> with MaterialNumber and Barcode.
                    // Without a material number the batch controller is not asked, and
                    // IsBatchBarcode stays false.
                    if (!string.IsNullOrEmpty(Convert.ToString(barCodeData["MaterialNumber"])))
                    {
                        Dictionary<string, object> tempParams = new Dictionary<string, object>();
                        tempParams.Add("Mode", "CheckForBarcodeBatchEntry");
                        tempParams.Add("MaterialNumber", Convert.ToString(barCodeData["MaterialNumber"]));
                        tempParams.Add("Barcode", Convert.ToString(barCodeData["Barcode"]));
                        // The batch controller answers through the Data of its result, which is
                        // read here as a boolean.
                        isBatchBarcode = Convert.ToBoolean(batchController.ValidateUserInput((int)BatchControlUI.BatchManagementView, tempParams).Data);
                    }

                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result.Add("IsBatchBarcode", isBatchBarcode);
                    return result;
                }
                else if (what == (int)TripDeliveryProccessUI.ReasonCodeView)
                {
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    int reasonCodeId = Convert.ToInt32(data);
                    dict.Add("ReasonCodeId", ReasonCodeById(reasonCodeId));
                    return dict;
                }
                else if (what == (int)TripDeliveryProccessUI.QuestionConfigView)
                {
                    Dictionary<string, object> refVal = data as Dictionary<string, object>;
                    List<string> batchManagedNICCItems = refVal["BatchManagedNICCItems"] as List<string>;
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj.Add("IsBatchItem", false);
                    // Each item is checked for an existing batch entry on this delivery. The first
                    // hit sets IsBatchItem and breaks, which also stops the batch-managed check
                    // for the rest of the items.
                    foreach (TripDeliveryProcessingData item in refVal["Items"] as IEnumerable<TripDeliveryProcessingData>)
                    {
                        Dictionary<string, object> tempParams = new Dictionary<string, object>();
                        tempParams.Add("Mode", "CheckForBatchEntry");
                        tempParams.Add("Material", Convert.ToString(item.material_number));
                        tempParams.Add("DeliveryNumber", Convert.ToString(refVal["DeliveryNumber"]));

                        // Because of the break, items after a hit never reach the NICC list below.
                        if (Convert.ToBoolean(batchController.ValidateUserInput((int)BatchControlUI.BatchManagementView, tempParams).Data))
                        {
                            obj["IsBatchItem"] = true;
                            break;
                        }

                        // Keeps the flag false while no item so far has a batch entry.
                        obj["IsBatchItem"] = false;

                        tempParams = new Dictionary<string, object>();
                        tempParams.Add("Mode", "CheckIfMaterialIsBatchManaged");
                        tempParams.Add("Material", Convert.ToString(item.material_number));

                        // A material is added only if it is batch-managed, the request is not a
                        // return (IsReturn converts to 0), and it is not already listed. The list
                        // object comes from the caller's dictionary, so the caller's list grows
                        // too. For example, if item A is batch-managed and B has a batch entry, A
                        // is added and the loop stops at B.
                        if (Convert.ToBoolean(batchController.ValidateUserInput((int)BatchControlUI.BatchManagementView, tempParams).Data) && Convert.ToInt32(refVal["IsReturn"]) == 0 && !batchManagedNICCItems.Contains(item.material_number))
                        {
                            batchManagedNICCItems.Add(item.material_number);
                        }
                    }

                    // The same list that was passed in is sent back, now holding any materials
                    // added in the loop.
                    obj.Add("BatchManagedNICCItems", batchManagedNICCItems);
                    return obj;
                }
                else if (what == (int)TripDeliveryProccessUI.ListViewData)
                {
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    dict.Add("MaterialType", this.tripDeliveryProcess.GetMaterialType(Convert.ToString(data)));
                    return dict;
                }
                else if (what == (int)TripDeliveryProccessUI.GetBatchOutValidData)
                {
                    return IntialiseData(data);
                }
            }
            else if (who == (int)UIView.CustomerHoldingInventoryView)
            {
                // This branch ignores what and data. It returns every reason code, the singleton's
                // DifotItems, and a short list of frequently used codes.
                List<ReasonCodeModel> reasonCodeModel = tripDeliveryProcess.GetAllReasonCodes();
                Dictionary<string, object> obj = new Dictionary<string, object>();
                obj.Add("dataModel", reasonCodeModel);
                obj.Add("difotItems", TripDeliveryInfo.Instance.DifotItems);
                // Keeps codes of type "002" with usage above zero and takes the top five by usage.
                // Usages 9, 0, 4, 12, 4, 7 give 12, 9, 7, 4, 4, and OrderByDescending keeps equal
                // usages in their original order.
                obj.Add("MostUsed",
                    reasonCodeModel.Where(x => x.reasonCodetype == "002" && x.usage > 0)
                                    .OrderByDescending(x => x.usage)
                                    .Take(5)
                                    .ToList());
                return obj;
            }
            else if (who == 1 || who == 3 || who == (int)TripViews.ACT_SHIFT_DT || who == (int)TripViews.ACT_SHIFT_STATUS_DT || who == (int)StockDataCardUI.StockDataCardView || who == (int)StockDataCardUI.StockDeliveryOptionsView)
            {
                // All six listed views share this branch. Only action 2 returns the trip details
                // for the singleton's TripId.
                if (what == 2)
                {
                    Trip trip = dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId);
                    Dictionary<string, object> obj = new Dictionary<string, object>();
                    obj.Add("TripDeliveryDetails", trip);
                    return obj;
                }
            }
            else if (who == 38)
            {
                Dictionary<string, object> obj = new Dictionary<string, object>();
                // Code 38 ignores what. Holding items with a quantity of zero or less are dropped
                // before the list is returned with the customer's name and number.
                obj.Add("HoldingItems", dataAccessManager.GetCustomerHoldingItemsByCustomerId(TripDeliveryInfo.Instance.CustomerId, "EN").Where(item => item.quantity > 0).ToList());
                obj.Add("CustomerName", dataAccessManager.GetCustomerName(TripDeliveryInfo.Instance.CustomerId));
                obj.Add("CustomerNumber", dataAccessManager.GetCustomerNumber(TripDeliveryInfo.Instance.CustomerId));
                return obj;
            }

            // Any unhandled who, or a handled who with an unhandled what, ends here with a null
            // dictionary, so callers must check for null.
            return null;
        }
    }
}
