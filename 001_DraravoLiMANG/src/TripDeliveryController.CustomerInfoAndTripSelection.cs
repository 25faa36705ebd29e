/*
 * Turns a delivery's customer record and text lines into display strings, and routes
 * trip-selection actions to their handlers. GetCustomerInstruction builds two strings and returns
 * them in a result dictionary. The first holds the special instructions, grouped by text id. The
 * second is a customer block with the address, today's delivery windows, phone, PO number and next
 * due date. ProcessTripSelection maps integer action codes to handlers that load, sync, select or
 * delete trips, or handle ADR checks and printing. Selecting a trip writes it into the shared
 * TripDeliveryInfo.Instance and CommonBase.isRspTrip, then picks a screen code from the running
 * trip, the odometer setting and the trip's memos.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Memo = Draravo.LiMA_NG.Model.Memo;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        #region Private Methods

        /// <summary>
        /// Gets the customer instruction.
        /// </summary>
        /// <param name="objDelivery">The delivery Object.</param>
        /// <returns>
        /// Controller result with success code and the special instruction and customer details.
        /// </returns>
        private LNGControllerResult GetCustomerInstruction(Delivery objDelivery)
        {
            // Both keys are filled with empty strings first, so the result always carries
            // SpecialInstruction and CustomerDetails even when deliveryText or customerInfo is
            // null.
            Dictionary<string, string> controllerResultDictionary = new Dictionary<string, string>();
            controllerResultDictionary.Add("SpecialInstruction", string.Empty);
            controllerResultDictionary.Add("CustomerDetails", string.Empty);
            if (objDelivery.deliveryText != null)
            {
                controllerResultDictionary["SpecialInstruction"] = this.GetSpecialInstruction(objDelivery.deliveryText);
            }

            // The whole customer block depends on customerInfo; without it CustomerDetails stays
            // empty while SpecialInstruction may still be filled.
            if (objDelivery.customerInfo != null)
            {
                StringBuilder customerDetailsBuilder = new StringBuilder();
                if (!string.IsNullOrEmpty(objDelivery.delivery_number))
                {
                    // The localized "Delivery" label is joined directly to the number, so any
                    // separator must come from the resource string itself.
                    customerDetailsBuilder.AppendLine(LNGResourceManager.Instance.GetString("Delivery") + objDelivery.delivery_number);
                }

                if (!string.IsNullOrEmpty(objDelivery.customerInfo.number))
                {
                    customerDetailsBuilder.AppendLine(objDelivery.customerInfo.number);
                }

                if (!string.IsNullOrEmpty(objDelivery.customerInfo.name1))
                {
                    customerDetailsBuilder.AppendLine(objDelivery.customerInfo.name1);
                }

                if (!string.IsNullOrEmpty(objDelivery.customerInfo.name2))
                {
                    // name2 ends with a bare "\n" instead of AppendLine, so this one line gets a
                    // line feed rather than Environment.NewLine.
                    customerDetailsBuilder.AppendFormat("{0}\n", objDelivery.customerInfo.name2);
                }

                StringBuilder address_line1 = new StringBuilder();

                // The argument order changes with the backend. For Intouch, street1 is passed
                // first and house_number second, so GenerateAddressForCustomer writes "Main St 12"
                // on one line. Otherwise house_number comes first on its own line, giving "12"
                // then "Main St".
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
                {
                    GenerateAddressForCustomer(address_line1, objDelivery.customerInfo.street1, objDelivery.customerInfo.house_number, objDelivery.customerInfo.street2, objDelivery.customerInfo.street3, objDelivery.customerInfo.street4);
                }
                else
                {
                    GenerateAddressForCustomer(address_line1, objDelivery.customerInfo.house_number, objDelivery.customerInfo.street1, objDelivery.customerInfo.street2, objDelivery.customerInfo.street3, objDelivery.customerInfo.street4);
                }
                // GenerateAddressForCustomer usually ends the text with a line break already, so
                // this AppendLine can leave an empty line. With no address parts at all, it adds
                // just a newline.
                customerDetailsBuilder.AppendLine(address_line1.ToString());

                StringBuilder addLine = new StringBuilder();

                // The postal code is appended without a check, and every later part gets a leading
                // space. Postal "1234", city "Town" and country "XX" give "1234 Town XX". An empty
                // postal code makes the line start with a space.
                addLine.Append(objDelivery.customerInfo.postal_code);
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.city))
                {
                    addLine.AppendFormat(" {0}", objDelivery.customerInfo.city);
                }

                if (!string.IsNullOrEmpty(objDelivery.customerInfo.district))
                {
                    addLine.AppendFormat(" {0}", objDelivery.customerInfo.district);
                }

                if (!string.IsNullOrEmpty(objDelivery.customerInfo.country))
                {
                    addLine.AppendFormat(" {0}", objDelivery.customerInfo.country);
                }

                if (!string.IsNullOrEmpty(objDelivery.customerInfo.region))
                {
                    addLine.AppendFormat(" {0}", objDelivery.customerInfo.region);
                }
                customerDetailsBuilder.AppendLine(addLine.ToString());

                // Only today's windows are shown. The case is picked from DayOfWeek.ToString(),
                // which yields the English enum name whatever the culture, so the string labels
                // always match.
                switch (DateTime.Now.DayOfWeek.ToString())
                {
                    case "Monday":
                        // A window is printed only when both its from and till values are present.
                        // Each is parsed by Convert.ToDateTime and printed as TimeOfDay, so
                        // "08:00" and "12:00" give "Monday <Window1> 08:00:00-12:00:00". An
                        // unparseable value throws FormatException.
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.monday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.monday_morning_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.monday_morning_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.monday_morning_till).TimeOfDay));
                        }

                        // The noon window follows the same rule and format, with the Window2
                        // label.
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.monday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.monday_noon_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.monday_noon_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.monday_noon_till).TimeOfDay));
                        }

                        break;

                    // Tuesday through Sunday repeat the Monday pattern with that day's morning and
                    // noon fields.
                    case "Tuesday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.tuesday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.tuesday_morning_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.tuesday_morning_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.tuesday_morning_till).TimeOfDay));
                        }

                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.tuesday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.tuesday_noon_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.tuesday_noon_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.tuesday_noon_till).TimeOfDay));
                        }

                        break;

                    case "Wednesday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.wednesday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.wednesday_morning_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.wednesday_morning_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.wednesday_morning_till).TimeOfDay));
                        }

                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.wednesday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.wednesday_noon_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.wednesday_noon_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.wednesday_noon_till).TimeOfDay));
                        }

                        break;

                    case "Thursday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.thursday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.thursday_morning_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.thursday_morning_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.thursday_morning_till).TimeOfDay));
                        }

                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.thursday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.thursday_noon_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.thursday_noon_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.thursday_noon_till).TimeOfDay));
                        }

                        break;

                    case "Friday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.friday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.friday_morning_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.friday_morning_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.friday_morning_till).TimeOfDay));
                        }

                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.friday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.friday_noon_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.friday_noon_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.friday_noon_till).TimeOfDay));
                        }

                        break;

                    case "Saturday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.saturday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.saturday_morning_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.saturday_morning_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.saturday_morning_till).TimeOfDay));
                        }

                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.saturday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.saturday_noon_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.saturday_noon_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.saturday_noon_till).TimeOfDay));
                        }

                        break;

                    case "Sunday":
                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.sunday_morning_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.sunday_morning_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window1")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.sunday_morning_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.sunday_morning_till).TimeOfDay));
                        }

                        if (!string.IsNullOrEmpty(objDelivery.customerInfo.sunday_noon_from) && !string.IsNullOrEmpty(objDelivery.customerInfo.sunday_noon_till))
                        {
                            customerDetailsBuilder.Append(string.Format("{0} {1}", DateTime.Now.DayOfWeek, LNGResourceManager.Instance.GetString("Window2")));
                            customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", Convert.ToDateTime(objDelivery.customerInfo.sunday_noon_from).TimeOfDay, Convert.ToDateTime(objDelivery.customerInfo.sunday_noon_till).TimeOfDay));
                        }

                        break;
                }

                // Phone is shown only when a number exists. With an extension the line gets a
                // leading space and a hyphen, so "0123" and "45" give " 0123-45". Without one, the
                // bare number is written.
                if (!string.IsNullOrEmpty(objDelivery.customerInfo.phone_number))
                {
                    if (!string.IsNullOrEmpty(objDelivery.customerInfo.phone_number_extension))
                    {
                        customerDetailsBuilder.AppendLine(string.Format(" {0}-{1}", objDelivery.customerInfo.phone_number, objDelivery.customerInfo.phone_number_extension));
                    }
                    else
                    {
                        customerDetailsBuilder.AppendLine(objDelivery.customerInfo.phone_number);
                    }
                }

                // The "PO No." label is a literal, not a resource string, so it is not localized.
                if (!string.IsNullOrEmpty(objDelivery.purchase_order_number))
                {
                    customerDetailsBuilder.AppendLine(string.Format("PO No. {0}", objDelivery.purchase_order_number));
                }

                // "0000-00-00" and empty both count as no date. Otherwise the value is parsed by
                // Convert.ToDateTime and printed as dd-MMM-yy after the localized label, with the
                // month abbreviation taken from the current culture.
                if (!string.Equals(objDelivery.customerInfo.delivery_date, "0000-00-00") && !string.IsNullOrEmpty(objDelivery.customerInfo.delivery_date))
                {
                    string strnextDueDeliveryDate = string.Empty;
                    strnextDueDeliveryDate = LNGResourceManager.Instance.GetString("NextDueDeliveryDate") + Convert.ToDateTime(objDelivery.customerInfo.delivery_date).ToString("dd-MMM-yy");

                    customerDetailsBuilder.AppendLine(string.Format("{0}", strnextDueDeliveryDate));
                }

                controllerResultDictionary["CustomerDetails"] = customerDetailsBuilder.ToString();
            }

            // The code is always Ok; missing data only leaves the matching entry empty.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, controllerResultDictionary);
        }

        /// <summary>
        /// Generates the address for customer.
        /// </summary>
        /// <param name="sbAddressLine1">Address Line 1</param>
        /// <param name="address1">Address1</param>
        /// <param name="address2">Address2</param>
        /// <param name="address3">Address3</param>
        /// <param name="address4">Address4</param>
        /// <param name="address5">Address5</param>
        /// <returns>StringBuilder object </returns>
        public System.Text.StringBuilder GenerateAddressForCustomer(StringBuilder sbAddressLine1, string address1, string address2, string address3, string address4, string address5)
        {
            // Appends the non-empty parts to the caller's builder and returns that same builder,
            // which is why GetCustomerInstruction can ignore the return value. Null or empty parts
            // are skipped. Under Intouch the first part is followed by a space so the second part
            // joins its line; otherwise the first part gets its own line.
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
            {
                if (!string.IsNullOrEmpty(address1))
                {
                    sbAddressLine1.AppendFormat("{0} ", address1);
                }
            }
            else if (!string.IsNullOrEmpty(address1))
            {
                sbAddressLine1.AppendLine(address1);
            }

            // Parts two to four each end with a line break.
            if (!string.IsNullOrEmpty(address2))
            {
                sbAddressLine1.AppendLine(address2);
            }

            if (!string.IsNullOrEmpty(address3))
            {
                sbAddressLine1.AppendLine(address3);
            }

            if (!string.IsNullOrEmpty(address4))
            {
                sbAddressLine1.AppendLine(address4);
            }

            if (!string.IsNullOrEmpty(address5))
            {
                // The fifth part ends with a space, not a line break, so the caller's next append
                // continues on the same line; GetCustomerInstruction closes it with AppendLine.
                sbAddressLine1.AppendFormat("{0} ", address5);
            }

            return sbAddressLine1;
        }

        /// <summary>
        /// Generates the single address for customer.
        /// </summary>
        /// <param name="sbAddressLine1">Address Line 1</param>
        /// <param name="address1">Address1</param>
        /// <param name="address2">Address2</param>
        /// <param name="address3">Address3</param>
        /// <param name="address4">Address4</param>
        /// <param name="address5">Address5</param>
        /// <returns>StringBuilder object </returns>
        public System.Text.StringBuilder GenerateSingleAddressForCustomer(StringBuilder sbAddressLine1, string address1, string address2, string address3, string address4, string address5)
        {
            // Puts every non-empty part on one line, each with a leading space, and the last with
            // a trailing space too. "A", "B", null, null, "C" give " A B C ". The caller's builder
            // is changed in place and returned.
            if (!string.IsNullOrEmpty(address1))
            {
                sbAddressLine1.AppendFormat(" {0}", address1);
            }

            if (!string.IsNullOrEmpty(address2))
            {
                sbAddressLine1.AppendFormat(" {0}", address2);
            }

            if (!string.IsNullOrEmpty(address3))
            {
                sbAddressLine1.AppendFormat(" {0}", address3);
            }

            if (!string.IsNullOrEmpty(address4))
            {
                sbAddressLine1.AppendFormat(" {0}", address4);
            }

            if (!string.IsNullOrEmpty(address5))
            {
                sbAddressLine1.AppendFormat(" {0} ", address5);
            }

            return sbAddressLine1;
        }

        /// <summary>
        /// Gets the Special Instruction
        /// </summary>
        /// <param name="item">DeliveryText List object</param>
        /// <returns>Special Instruction</returns>
        private string GetSpecialInstruction(List<DeliveryText> item)
        {
            // GroupBy keeps the order in which each icc_text_id first appears. Each line gets a
            // leading space and each group ends with a blank line, so ids 1,1,2 with lines a,b,c
            // give " a\n b\n\n c\n\n". An empty list yields an empty string.
            StringBuilder specialInstructionInfo = new StringBuilder();

            foreach (var group in item.GroupBy(x => x.icc_text_id))
            {
                foreach (var deliveryText in group)
                {
                    specialInstructionInfo.AppendLine(string.Format(" {0}", deliveryText.text_line));
                }
                specialInstructionInfo.AppendLine();
            }

            return specialInstructionInfo.ToString();
        }

        /// <summary>
        /// Gets the special instruction count and position.
        /// </summary>
        /// <param name="lstTripDeliveryDetails">The LST trip delivery details.</param>
        /// <returns>Tuple of special delivery instruction count and delivery position</returns>
        private Tuple<int, List<int>> GetSpecialInstructionCountAndPosition(List<Delivery> lstTripDeliveryDetails)
        {
            // Positions are zero-based indexes into the given list, and the count always equals
            // the number of positions. For deliveryText values null, set, set the result is (2,
            // [1, 2]). Any delivery whose deliveryText is not null counts, even an empty list.
            List<int> specialInstructionPosition = new List<int>();
            int specialInstructionCount = 0;
            int position = 0;
            foreach (var delivery in lstTripDeliveryDetails)
            {
                if (delivery.deliveryText != null)
                {
                    specialInstructionPosition.Add(position);
                    specialInstructionCount++;
                }

                position++;
            }

            return new Tuple<int, List<int>>(specialInstructionCount, specialInstructionPosition);
        }

        /// <summary>
        /// Processes the trip selection.
        /// </summary>
        /// <param name="what">what action</param>
        /// <param name="data">data object</param>
        /// <returns>Controller Result<see cref="LNGControllerResult"/> with success code.</returns>
        private async Task<LNGControllerResult> ProcessTripSelection(int what, object data)
        {
            // Dispatches on the integer action code. Any code with no case returns null, so
            // callers must handle a null result.
            switch (what)
            {
                case 4:
                    return this.GetTripDatafromDB();

                case 100:
                    return CheckADR();

                case 87:
                    // The context is set to screen_21 with "ADRReportNG" before finishing, so the
                    // screen code returned below and the stored context point to the same report
                    // screen.
                    this.SetContext((int)ProcessFlowConstants.actionResultCode.screen_21, "ADRReportNG");
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.screen_21);

                case 101:
                    // Expects a Dictionary<string, string> holding "TripNumber". Any other payload
                    // makes parameters null, and the indexer then throws.
                    var parameters = data as Dictionary<string, string>;
                    string tripNumber = parameters["TripNumber"];
                    return await PrintADRReport(tripNumber, string.Empty);

                case 3:
                    return await this.Sync();

                case 5:
                    return this.OnTripItemClick(data);

                case 6:
                    return DeleteTrip(data);

                // Back navigation returns to the screen the flow came from. IsFromTripDate is
                // checked first, so it wins if both flags are set; with neither set, screen_30 is
                // used.
                case 20:
                    if (TripDeliveryInfo.Instance.IsFromTripDate)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.screen_13);
                    }
                    else if (TripDeliveryInfo.Instance.IsFromTripSelection)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.screen_12);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.screen_30);
                    }

            }

            return null;
        }

        /// <summary>
        /// Deletes the Trips
        /// </summary>
        /// <param name="data">Data including trips to be Deleted</param>
        /// <returns>Controller Result<see cref="LNGControllerResult"/> with success code.</returns>
        private LNGControllerResult DeleteTrip(object data)
        {

            // The backend answer is a string classified by case-insensitive substring checks.
            // "true" is checked first, so an answer containing both words counts as success. A
            // "false" answer finishes on screen_15 with the localized failure message. Any other
            // text is shown as the error itself. A payload that is not a List<string> is passed on
            // as null.
            string Result = dataAccessManager.deleteTrip(data as List<string>);
            if (Result.ToLower().Contains("true"))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "DeleteTrip", ProcessFlowConstants.actionResultCode.screen_15);
            }
            else if (Result.ToLower().Contains("false"))
            {
                Dictionary<string, object> dictErrorMsg = new Dictionary<string, object>()
                {
                    { "message", LNGResourceManager.Instance.GetString("DeleteTripfailureMessage") },
                    { "screenCode", ProcessFlowConstants.actionResultCode.screen_15 }
                };

                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "DeleteTrip", dictErrorMsg);
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "DeleteTrip", Result);
            }
        }


        /// <summary>
        /// Selects the Trip.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>controller result</returns>
        private LNGControllerResult OnTripItemClick(object data)
        {
            // The trip list is read again here, so Position must be a valid index into the list
            // GetTripdata returns now.
            List<Trip> trips = this.tripDeliveryProcess.GetTripdata();
            Trip trip;

            Dictionary<string, object> TripDettails = data as Dictionary<string, object>;

            // data must be a Dictionary<string, object> with "IsFromADR". When true, the trip is
            // found by shipment number, and First throws if none matches; otherwise "Position"
            // indexes the list directly.
            if (Convert.ToBoolean(TripDettails["IsFromADR"]))//Send report for completed trip
            {
                string tripNumberFromCompletedTrips = TripDettails["TripNumber"] as string;
                trip = trips.First(x => x.shipment_number == tripNumberFromCompletedTrips);
            }
            else
            {
                trip = trips[Convert.ToInt32(TripDettails["Position"])];
            }
            int actionResult = -1;

            // Only is_rsp_trip == 1 sets the flag; any other value clears it.
            CommonBase.isRspTrip = (trip.is_rsp_trip == 1) ? true : false;
            TripDeliveryInfo tripInfo = TripDeliveryInfo.Instance;
            // Id and shipment number are written to the shared TripDeliveryInfo singleton, and the
            // memo lookup below reads TripId back from it.
            tripInfo.TripId = trip.id;
            tripInfo.shipmentNumber = trip.shipment_number;
            // The vehicle code is looked up only for a positive vehicle_id; otherwise
            // LastSelectedVehicleCode keeps whatever value it already had.
            if (trip.vehicle_id > 0)
            {
                tripInfo.LastSelectedVehicleCode = dataAccessManager.GetVehicleCodeById(trip.vehicle_id);
            }

            tripInfo.IsFromTripPreview = false;
            //IF Impress then then populate the objectList for CheckPallets.
            if (IsImpress)
            {
                // Only non-empty serial numbers are kept, with leading zeros stripped, so "000123"
                // becomes "123" and "000" becomes an empty string.
                tripInfo.palletBarcodeList = dataAccessManager.GetHandlingUnitsMapping(trip.shipment_number).Where(x => !string.IsNullOrEmpty(x.serial_number)).Select(x => x.serial_number.TrimStart('0')).ToList();
            }

            var hasTripMemos = false;
            List<Memo> tripMemos = dataAccessManager.GetTripMemo(tripInfo.TripId);
            if (tripMemos.Count != 0)
            {
                hasTripMemos = true;
            }

            tripInfo.tripMemoInfo = tripMemos;
            // Status "P" marks a running trip, and only the first one found is compared with the
            // selection.
            var runningTrip = trips.Where(x => x.status == "P");
            if (runningTrip.Count() != 0)
            {
                // Selecting the running trip goes to screen_18 when AskForOdometer is "Yes" and no
                // start reading is stored. Otherwise it goes to screen_20 and sets
                // IsFromTripSelection, which case 20 in ProcessTripSelection later uses for back
                // navigation.
                if (runningTrip.FirstOrDefault().id == tripInfo.TripId)
                {
                    if (configurationController.checkByKeyInSection("LiMATrip", "AskForOdometer", "Yes") && !runningTrip.FirstOrDefault().odometer_start.HasValue)
                    {
                        actionResult = (int)ProcessFlowConstants.actionResultCode.screen_18;
                    }
                    else
                    {
                        tripInfo.IsFromTripSelection = true;
                        actionResult = (int)ProcessFlowConstants.actionResultCode.screen_20;
                    }
                }
                else
                {
                    // Any trip that is not the running one, with or without a running trip, goes
                    // to screen_22 when it has memos and to screen_24 when it has none.
                    if (hasTripMemos)
                    {
                        actionResult = (int)ProcessFlowConstants.actionResultCode.screen_22;//Tripmemowitharrow scree
                    }
                    else
                    {
                        actionResult = (int)ProcessFlowConstants.actionResultCode.screen_24;//waiting screen
                    }
                }
            }
            else
            {
                if (hasTripMemos)
                {
                    actionResult = (int)ProcessFlowConstants.actionResultCode.screen_22;//Tripmemowitharrow scree
                }
                else
                {
                    actionResult = (int)ProcessFlowConstants.actionResultCode.screen_24;//waiting screen
                }
            }

            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "OnTripItemClick", actionResult);
        }

        /// <summary>
        /// Sync with backend.
        /// </summary>
        /// <returns>Controller Result<see cref="LNGControllerResult"/> with success code.</returns>
        private async Task<LNGControllerResult> Sync()
        {
            // Sync runs only when connectivity is reported; otherwise the localized
            // network-failure text is shown. Exceptions thrown by the sync itself are not caught
            // here.
            if (this.integrationManager.CheckForConnectivity())
            {
                await ServerManagerFactory.Instance.Manager.Sync(false);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "sync", LNGResourceManager.Instance.GetString("SyncSucess"));
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, "sync", LNGResourceManager.Instance.GetString("NetworkFailureMessage"));
            }
        }

        /// <summary>
        /// Get the trip data from DB.
        /// </summary>
        /// <returns>Controller Result<see cref="LNGControllerResult"/> with success code.</returns>
        private LNGControllerResult GetTripDatafromDB()
        {
            // A non-empty list returns Ok after logging the first trip's status. A null or empty
            // list returns DoNothing with that same value as payload.
            List<Trip> tripList = this.tripDeliveryProcess.GetTripdata();
            if (tripList != null && tripList.Count > 0)
            {
                NGLog.Logger().Information("Trip Status changed to  " + tripList.ElementAt(0).status + ".");
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "tripAdapter", tripList);
            }

            return GetControllerResult(LNGControllerResult.ResultCode.DoNothing, "tripAdapter", tripList);
        }

        /// <summary>
        /// Check for ADR
        /// </summary>
        /// <returns>Controller result with a flag telling whether the ADR report can be printed.</returns>
        private LNGControllerResult CheckADR()
        {
            // CheckforADRInfo runs first, with an empty string, and the configuration flag is read
            // only if it passes. The result code is always Ok; whether the ADR report can be
            // printed is carried in the boolean payload.
            if (this.tripDeliveryProcess.CheckforADRInfo(string.Empty) && ConfigurationManager.Instance.HasPrintADRIsEnbled)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, true);
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, false);
            }
        }

        #endregion Private Methods

    }
}
