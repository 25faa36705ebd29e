/*
 * Validates typed delivery numbers, downloads one or several deliveries from the server, prints an
 * ADR report and builds the customer preview text for the single-delivery controller. The download
 * methods read a dictionary carrying DeliveryNumber and ManualEntry, check connectivity first,
 * call the server manager's DownloadShipment and map its result to an error, popup or message
 * result for the view. A single download that adds or finds the delivery stores the zero-padded
 * number in the deliveryNumber field and in SingleDeliveryInfo.Instance so later steps can find
 * it. The customer-preview dispatcher shares the isProcessing flag with its progress query, so the
 * check command must run before the progress query reports the preview as in progress. Customer
 * details are assembled line by line from the Delivery's customer record and its DEHD text lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Others; 

#pragma warning disable 1591

namespace Draravo.LiMA_NG
{
    public partial class SingleDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Checks a delivery number against the DeliverCylinder configuration: first its character
        /// type (numeric or alphanumeric), then, if fixed sizes are on, its length against the
        /// configured list. Returns true when all active checks pass; on false, message holds the
        /// text for the first failed check. On true, message still holds the generic invalid text,
        /// so callers should read it only after a false result.
        /// </summary>
        private bool ValidateDeliveryNum(string deliveryNumber, out string message)
        {
            // Preset so that an empty or null number, which skips every check and reaches the
            // final return false, reports the generic invalid-number text.
            message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumber");
            if (!String.IsNullOrEmpty(deliveryNumber))
            {
                // The key path is "DeliverCylinder\DeliveryNbrType"; only the value "Num" (any
                // case) selects the numeric rule, and a missing key falls back to "" and so to the
                // alphanumeric rule.
                if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join(@"\", "DeliverCylinder", "DeliveryNbrType"), "")
                    .Equals("Num", StringComparison.OrdinalIgnoreCase))
                {
                    long x;
                    // Uses long.TryParse with default number styles; a value outside the 64-bit
                    // range, such as twenty nines, fails the parse and gets the numeric-specific
                    // message.
                    if (!long.TryParse(deliveryNumber, out x))
                    {
                        message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumberNumeric");
                        return false;
                    }
                }
                else
                {
                    // Letters A-Z in either case and digits only; "AB-12" fails on the hyphen. The
                    // * quantifier would accept an empty string, but empty input never reaches
                    // this point.
                    if (!Regex.IsMatch(deliveryNumber, "^[a-zA-Z0-9]*$"))
                    {
                        message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumberAplhaNumeric");
                        return false;
                    }
                }
                // A missing DeliveryNbrFixed key defaults to "Yes", so the length check is on
                // unless configured off with another value.
                if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join(@"\", "DeliverCylinder", "DeliveryNbrFixed"), 
                    "Yes")
                   .Equals("Yes", StringComparison.OrdinalIgnoreCase))
                {
                    // DeliveryNbrSize holds the allowed lengths separated by semicolons; for
                    // example "8;10" gives ["8","10"].
                    var lengthList = ConfigurationManager.Instance.checkByKeyInSection("DeliverCylinder", "DeliveryNbrSize")
                                     .Split(';').ToList<string>();
                    int length = deliveryNumber.Length;
                    // Compares the length as text against the list: with "8;10", "1234567890"
                    // (length 10) passes, while "12345" (length 5) fails and the message lists
                    // "8,10".
                    if (lengthList != null && !lengthList.Contains(length.ToString()))
                    {
                        message = string.Format(LNGResourceManager.Instance.GetString("InvalidDeliveryNumberLength"), string.Join(",", lengthList));
                        return false;
                    }
                    // Length matches a configured size, so all checks have passed.
                    return true;
                }
                // Fixed sizes are switched off, so only the character-type check applied.
                return true;
            }
            // Reached only for a null or empty number, with the generic message preset above.
            return false;
        }
        /// <summary>
        /// Downloads one delivery by number: after the connectivity check it asks whether the
        /// delivery is already delivered, then calls DownloadShipment with the SingleDelivery
        /// request type. Each download result becomes an error or a popup with DisplayStatus set,
        /// and any exception inside the try is logged and shown as a download failure.
        /// </summary>
        private async Task<LNGControllerResult> DownloadSingleDeliveryNIPP(object data)
        {
            // The caller passes a dictionary that must hold the DeliveryNumber and ManualEntry
            // keys; the indexer throws for a missing key.
            var additionalData = data as Dictionary<string, object>;
            string delNumber = additionalData["DeliveryNumber"] as string;
            // Whitespace-only numbers are rejected here before any network or process call is
            // made.
            if (string.IsNullOrWhiteSpace(delNumber)) 
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null,
                    LNGResourceManager.Instance.GetString("SingleDeliveryErrorMessage"));
            }
            // Convert.ToBoolean turns a null value into false and parses strings such as "True";
            // it runs outside the try, so a value it cannot convert is not turned into a
            // download-failure result here.
            bool manualEntry = Convert.ToBoolean(additionalData["ManualEntry"]);
            // Connectivity is checked before any server work; without it the user gets the network
            // failure message and nothing is downloaded.
            if (new ValidateController().CheckForConnectivity())
            {
                try
                {
                    // Runs before the download, so an already delivered number never reaches
                    // DownloadShipment; the popup offers the ADR print for it instead.
                    if (process.CheckifDeliveryisDelivered(delNumber))
                    {
                        return GetControllerResult(
                            LNGControllerResult.ResultCode.ShowPopup,
                            null,
                            new Dictionary<string, object>()
                            {
                                {"PopUpMessage", String.Format(LNGResourceManager.Instance.GetString("MultipleDeliveryConfirmPrintADR"),delNumber)}, //Ask user if ADR needs to printed for the delivered shipment
                                {"DisplayStatus", true}
                            });
                    }

                    // ManualEntry is passed through to the server manager unchanged together with
                    // the raw, unpadded number the user entered.
                    ShipmentDownloadResultPack ret = await ServerManagerFactory.Instance.Manager.DownloadShipment(ShipmentRequestType.SingleDelivery, delNumber, manualEntry);
                    // NoSuchFile means the server has no such delivery and is shown as an error
                    // rather than a popup.
                    if (ret.Result == ShipmentDownloadResultPack.ShipmentDownloadResult.NoSuchFile)
                    {
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("DeliveryNotExists") };
                    }
                    else if (ret.Result == ShipmentDownloadResultPack.ShipmentDownloadResult.DuplicateFound)
                    {
                        // The number is kept in the 10-character form the delivery is stored
                        // under (GetDeliveryDataByNumber), which the NIPP item lookups match as
                        // given, e.g. "1234" is kept as "0000001234". The number is kept for a
                        // duplicate as well as for a new download, so later steps can work on the
                        // delivery either way.
                        deliveryNumber =  delNumber.PadLeft(10, '0');
                        SingleDeliveryInfo.Instance.DeliveryNumber = deliveryNumber;
                        return GetControllerResult(
                            LNGControllerResult.ResultCode.ShowPopup,
                            null,
                            new Dictionary<string, object>()
                            {
                                {"PopUpMessage", String.Format(LNGResourceManager.Instance.GetString("ExistingDeliveryMessage"), ret.ExistingDeliveryNumbers)},
                                {"DisplayStatus", true}
                            });
                    }
                    else if (ret.Result == ShipmentDownloadResultPack.ShipmentDownloadResult.AddNewSuccess)
                    {
                        deliveryNumber = delNumber.PadLeft(10, '0');
                        SingleDeliveryInfo.Instance.DeliveryNumber = deliveryNumber;
                        return GetControllerResult(
                            LNGControllerResult.ResultCode.ShowPopup,
                            null,
                            new Dictionary<string, object>()
                            {
                                {"PopUpMessage", String.Format(LNGResourceManager.Instance.GetString("DownloadedDeliveryCountMessage"), ret.NumberOfDownloadedDeliveries)},
                                {"DisplayStatus", true}
                            });
                    }
                    else
                    {
                        // Any other download result, beyond the three handled above, is treated as
                        // a failed download.
                        return new LNGControllerResult(){ Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("DeliveryDownloadFailure")};
                    }

                }
                catch (Exception e)
                {
                    // The log entry carries the raw number; the user sees only the generic
                    // download-failure text, not the exception message.
                    NGLog.Logger("DownloadSingleDeliveryNIPP").Error(e, "Failed to download single delivery #" + delNumber);
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("DeliveryDownloadFailure") };
                }
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("NetworkFailureMessage"));
            }
        }
        /// <summary>
        /// Downloads a group of deliveries through DownloadShipment with the MultipleDelivery
        /// request type and maps the result the same way as the single download. Unlike that method
        /// it has no already-delivered check and stores no delivery number, so later steps are not
        /// pointed at any one delivery.
        /// </summary>
        private async Task<LNGControllerResult> DownloadMultipleDelivery(object data)
        {
            var additionalData = data as Dictionary<string, object>;
            string delNumber = additionalData["DeliveryNumber"] as string;
            if (string.IsNullOrWhiteSpace(delNumber))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null,
                    LNGResourceManager.Instance.GetString("MultipleDeliveryErrorMessage"));
            }
            if (new ValidateController().CheckForConnectivity())
            {             
                try
                {
                    // Here the ManualEntry conversion sits inside the try, so a value
                    // Convert.ToBoolean cannot read is caught and reported as a download failure.
                    bool manualEntry = Convert.ToBoolean(additionalData["ManualEntry"]);
                    ShipmentDownloadResultPack ret = await ServerManagerFactory.Instance.Manager.DownloadShipment(ShipmentRequestType.MultipleDelivery, delNumber, manualEntry);
                    if (ret.Result == ShipmentDownloadResultPack.ShipmentDownloadResult.NoSuchFile)
                    {
                        // A missing shipment uses the NoShipmentMessage text, not the
                        // single-delivery DeliveryNotExists text.
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("NoShipmentMessage") };
                    }
                    else if (ret.Result == ShipmentDownloadResultPack.ShipmentDownloadResult.DuplicateFound)
                    {                      
                        // ExistingDeliveryNumbers from the result pack fills the message
                        // placeholder, listing the deliveries that were already present.
                        return GetControllerResult(
                           LNGControllerResult.ResultCode.ShowPopup,
                           null,
                           new Dictionary<string, object>()
                            {
                                {"PopUpMessage", String.Format(LNGResourceManager.Instance.GetString("ExistingDeliveryMessage"), ret.ExistingDeliveryNumbers)},
                                {"DisplayStatus", true}
                            });
                    }
                    else if (ret.Result == ShipmentDownloadResultPack.ShipmentDownloadResult.AddNewSuccess)
                    {                        
                        // NumberOfDownloadedDeliveries fills the placeholder so the popup shows
                        // how many deliveries were added.
                        return GetControllerResult(
                          LNGControllerResult.ResultCode.ShowPopup,
                          null,
                          new Dictionary<string, object>()
                            {
                                {"PopUpMessage", String.Format(LNGResourceManager.Instance.GetString("DownloadedDeliveryCountMessage"), ret.NumberOfDownloadedDeliveries)},
                                {"DisplayStatus", true}
                            });
                    }
                    else
                    {
                        return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("DeliveryDownloadFailure")};
                    }
                }
                catch (Exception e)
                {
                    NGLog.Logger("DownloadMultipleDelivery").Error(e, "Failed to download shipment #" + delNumber);
                    return new LNGControllerResult() { Result = LNGControllerResult.ResultCode.ShowError, Data = LNGResourceManager.Instance.GetString("DeliveryDownloadFailure") };
                }
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("NetworkFailureMessage"));
            }
        }
        /// <summary>
        /// Builds the ADR print model for one delivery, cooks it into the ADRReportNG layout and
        /// sends it to the printer. A null layout becomes a language-not-configured error; a print
        /// failure becomes an error result; a successful print ends with the AnotherPrint message.
        /// </summary>
        private async Task<LNGControllerResult> PrintADRReport(string deliveryNum)
        {          
            PrintController ctrl = new PrintController();
            // The first argument is passed as string.Empty and the last as false; the delivery is
            // selected by deliveryNum alone.
            ADRReportPrintModel printModel = process.GetADRPrintModel(string.Empty, deliveryNum, false);
            // The model is handed to the layout engine under the single key "dataobject".
            ParsedLayout layout = PrintController.PrintDataCooking("ADRReportNG", new Dictionary<string, object>(1) { { "dataobject", printModel } });
            // A null layout means no ADR layout could be produced, which is reported as the ADR
            // language not being configured.
            if (layout != null)
            {
                try
                {
                    NGLog.Logger("PrintADRReport").Information("Started printing ADRReportNG for " + printModel.DeliveryNbr?.ToString() + ".");
                    // Awaiting the print keeps the success log and the AnotherPrint result from
                    // appearing until printing has finished without throwing.
                    await PrintController.Print(layout);
                }
                catch (PrintController.PrintControllerException e)
                {
                    NGLog.Logger("PrintADRReport").Error(e, "Print failed!");
                    // A PrintControllerException carries a message meant for the user, so it is
                    // shown as is; any other exception is replaced by the general printer-failure
                    // text and is not logged.
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, e.Message);
                }
                catch (Exception)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("PrinterGeneralFailure"));
                }
                NGLog.Logger("PrintADRReport").Information("Printing completed successfully.");
                // ShowMessage with AnotherPrint follows a successful print so the view can offer a
                // further print.
                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("AnotherPrint"));
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("ADRLanguageNotConfigured"));
            }
        }
        /// <summary>
        /// Dispatches customer-preview commands by the what code: 0 marks the preview as running, 1
        /// reports the progress state, 25 builds the customer text for the Delivery passed in data.
        /// Any other code returns null, so callers must handle a null result.
        /// </summary>
        private LNGControllerResult ProcessCustomerPreview(int what, object data)
        {
            const int CMD_CHECK = 0;
            const int CMD_GET_PROGRESS_MESSAGE = 1;
            const int CMD_GET_CUSTOMER_INSTRUCTION = 25;

            if(what == CMD_CHECK)        //check for processing Customer Preview
            {
                // Setting isProcessing here is what makes the later progress query (code 1) answer
                // CustomerPreviewInProgress; before code 0 has run it answers OtherError.
                isProcessing = true;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null,
                    ProcessFlowConstants.actionResultCode.resultOK);
            }
            else if(what == CMD_GET_PROGRESS_MESSAGE)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null,
                    isProcessing ? ProcessFlowConstants.actionResultCode.CustomerPreviewInProgress :
                    ProcessFlowConstants.actionResultCode.OtherError);
            }
            else if(what == CMD_GET_CUSTOMER_INSTRUCTION)
            {
                // data is cast with as, so anything that is not a Delivery arrives as null.
                return GetCustomerInstruction(data as Delivery);
            }
            return null;
        }
        /// <summary>
        /// Returns an Ok result whose data is a dictionary with SpecialInstruction and
        /// CustomerDetails. The customer text is built in a fixed order: number, name lines, street
        /// line, postal line, today's delivery windows, phone, PO number, then the next due date.
        /// </summary>
        private LNGControllerResult GetCustomerInstruction(Delivery objDelivery)
        {
            // Both keys start as empty strings so the view always finds them, even when the
            // delivery has no text lines or no customer record.
            Dictionary<string, string> additionalData = new Dictionary<string, string>();
            additionalData.Add("SpecialInstruction", string.Empty);
            additionalData.Add("CustomerDetails", string.Empty);

            // Only a non-null text list is read; GetSpecialInstruction iterates it directly.
            if (objDelivery.deliveryText != null)
            {
                additionalData["SpecialInstruction"] = GetSpecialInstruction(objDelivery.deliveryText);
            }

            // With no customer record, CustomerDetails stays empty and only the special
            // instruction is filled in.
            if (objDelivery.customerInfo != null)
            {
                StringBuilder customerDetails = new StringBuilder();

                if (!string.IsNullOrEmpty(objDelivery.customerInfo.number))
                {
                    customerDetails.AppendLine(objDelivery.customerInfo.number);
                }
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.name1))
                {
                    customerDetails.AppendLine(objDelivery.customerInfo.name1);
                }
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.name2))
                {
                    // Ends with a bare "\n" rather than AppendLine's Environment.NewLine.
                    customerDetails.AppendFormat("{0}\n", objDelivery.customerInfo.name2);
                }
                StringBuilder street = new StringBuilder();

                if (!string.IsNullOrEmpty(objDelivery.customerInfo.house_number))
                {
                    street.AppendFormat("{0} ", objDelivery.customerInfo.house_number);
                }
                // street1 is appended without a check; a null value adds nothing, so the street
                // line can come out empty. For example house number "12", street1 "Main St" and
                // street2 "Rear" give "12 Main St Rear".
                street.Append(objDelivery.customerInfo.street1);
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.street2))
                {
                    street.AppendFormat(" {0}", objDelivery.customerInfo.street2);
                }
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.street3))
                {
                    street.AppendFormat(" {0}", objDelivery.customerInfo.street3);
                }
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.street4))
                {
                    street.AppendFormat(" {0}", objDelivery.customerInfo.street4);
                }
                // The street line is always added, even when empty, so the postal line keeps its
                // place below it.
                customerDetails.AppendLine(street.ToString());

                StringBuilder address = new StringBuilder();
                // Postal code leads the line, followed by each non-empty field among city,
                // district, country and region, each after a space; "10115" with city "Berlin"
                // gives "10115 Berlin".
                address.Append(objDelivery.customerInfo.postal_code);
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.city))
                {
                    address.AppendFormat(" {0}", objDelivery.customerInfo.city);
                }
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.district))
                {
                    address.AppendFormat(" {0}", objDelivery.customerInfo.district);
                }
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.country))
                {
                    address.AppendFormat(" {0}", objDelivery.customerInfo.country);
                }
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.region))
                {
                    address.AppendFormat(" {0}", objDelivery.customerInfo.region);
                }
                customerDetails.AppendLine(address.ToString());
                // DayOfWeek.ToString() gives the English enum name regardless of culture, so the
                // case labels match on every system; only the windows for today's weekday are
                // shown.
                switch (DateTime.Now.DayOfWeek.ToString())
                {
                    case "Monday":
                        // A window is shown only when both its from and till values are present; a
                        // lone from or till is skipped.
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.monday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.monday_morning_till))
                        {
                            // The line starts with the weekday name and the localized Window1
                            // label; the time range is appended after it on the same line.
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            // Convert.ToDateTime parses each stored time with the current culture,
                            // and TimeOfDay prints it as hh:mm:ss; "08:00" and "12:00" give "
                            // 08:00:00-12:00:00".
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.monday_morning_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.monday_morning_till).TimeOfDay));
                        }
                        // The second, noon window follows the same rule and format with the
                        // Window2 label.
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.monday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.monday_noon_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.monday_noon_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.monday_noon_till).TimeOfDay));
                        }
                        break;
                    case "Tuesday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.tuesday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.tuesday_morning_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.tuesday_morning_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.tuesday_morning_till).TimeOfDay));
                        }
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.tuesday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.tuesday_noon_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.tuesday_noon_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.tuesday_noon_till).TimeOfDay));
                        }
                        break;
                    case "Wednesday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.wednesday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.wednesday_morning_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.wednesday_morning_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.wednesday_morning_till).TimeOfDay));
                        }
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.wednesday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.wednesday_noon_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.wednesday_noon_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.wednesday_noon_till).TimeOfDay));
                        }
                        break;
                    case "Thursday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.thursday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.thursday_morning_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.thursday_morning_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.thursday_morning_till).TimeOfDay));
                        }
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.thursday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.thursday_noon_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.thursday_noon_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.thursday_noon_till).TimeOfDay));
                        }
                        break;
                    case "Friday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.friday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.friday_morning_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.friday_morning_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.friday_morning_till).TimeOfDay));
                        }
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.friday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.friday_noon_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.friday_noon_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.friday_noon_till).TimeOfDay));
                        }
                        break;
                    case "Saturday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.saturday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.saturday_morning_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.saturday_morning_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.saturday_morning_till).TimeOfDay));
                        }
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.saturday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.saturday_noon_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.saturday_noon_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.saturday_noon_till).TimeOfDay));
                        }
                        break;
                    case "Sunday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.sunday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.sunday_morning_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.sunday_morning_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.sunday_morning_till).TimeOfDay));
                        }
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.sunday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.sunday_noon_till))
                        {
                            customerDetails.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetails.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.sunday_noon_from).TimeOfDay,
                                Convert.ToDateTime(objDelivery.customerInfo.sunday_noon_till).TimeOfDay));
                        }
                        break;
                    default:
                        break;
                }

                // The extension is only used when a phone number exists; number "5550100" with
                // extension "12" gives " 5550100-12", with a leading space.
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.phone_number))
                {
                    if (!string.IsNullOrEmpty(objDelivery.customerInfo.phone_number_extension))
                    {
                        customerDetails.AppendLine(string.Format(" {0}-{1}", objDelivery.customerInfo.phone_number, objDelivery.customerInfo.phone_number_extension));
                    }
                    else
                    {
                        customerDetails.AppendLine(objDelivery.customerInfo.phone_number);
                    }
                }
                if (!string.IsNullOrEmpty(objDelivery.purchase_order_number))
                {
                    // The PO number comes from the delivery itself, not the customer record, and
                    // its "PO No." prefix is fixed text, not a resource string.
                    customerDetails.AppendLine(String.Format("PO No. {0}", objDelivery.purchase_order_number));
                }
                // The zero-date string and empty values are skipped, so only a real date reaches
                // Convert.ToDateTime.
                if (!string.Equals(objDelivery.customerInfo.delivery_date, "0000-00-00") && !string.IsNullOrEmpty(objDelivery.customerInfo.delivery_date))
                {
                    string message = string.Empty;
                    // The date is parsed with the current culture and printed as a two-digit day,
                    // abbreviated month name and two-digit year, joined by hyphens.
                    message = LNGResourceManager.Instance.GetString("NextDueDeliveryDate") + Convert.ToDateTime(objDelivery.customerInfo.delivery_date).ToString("dd-MMM-yy");
                    customerDetails.AppendLine(string.Format("{0}", message));
                }

                additionalData["CustomerDetails"] = customerDetails.ToString();
            }
            // Returned as Ok with the dictionary as data, whether or not customer details were
            // found.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, additionalData);
        }
        /// <summary>
        /// Joins the text lines whose text id is DEHD into one string; each line is prefixed with a
        /// space, and a line tagged "*" starts on a new line. Lines with other ids are dropped. For
        /// example DEHD lines ("*","Ring"), ("","bell"), ("*","Gate") give " Ring bell" and " Gate"
        /// on separate lines.
        /// </summary>
        private string GetSpecialInstruction(List<DeliveryText> item)
        {
            var Instruction = new StringBuilder();
            // order counts every entry in the list, not just the DEHD ones, so the line break is
            // skipped only when the list's first entry is itself a "*" line.
            var order = 0;
            foreach (var entry in item)
            {
                if (entry.icc_text_id == "DEHD")   //Special Instruction from the text id
                {
                    if (entry.tag_column == "*" && order != 0)  //Each text line is placed in newline
                    {
                        Instruction.AppendLine();
                    }
                    // Each kept line is joined with a leading space, so the result starts with a
                    // space and continuation lines run on from the line before.
                    Instruction.Append(string.Format(" {0}", entry.text_line));
                }
                order++;
            }
            return Instruction.ToString();
        }
        /// <summary>
        /// Handles customer-delivery-details commands: code 1 always reports OtherError, because no
        /// progress state is kept here, and every other code returns null.
        /// </summary>
        private LNGControllerResult ProcessCustomerDeliveryDetails(int what, object data)
        {
            const int CMD_GET_PROGRESS_MESSAGE = 1;

            if (what == CMD_GET_PROGRESS_MESSAGE)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null,
                    ProcessFlowConstants.actionResultCode.OtherError);
            }
            return null;
        }
    }
}
