/*
 * Builds the delivery rows shown for the current trip, changes a delivery's cancel state, and
 * turns menu choices into controller results. LoadData takes the trip deliveries from the shared
 * TripDeliveryInfo singleton, loading and caching them when needed. It then turns each delivery
 * that has customer data into an ItemModel row with name, address, phone and status.
 * CancelRestoredItem updates one delivery in both lists, persists the change and returns both
 * lists re-sorted. HandleBurgerMenu reads and sets the same singleton before handing control to
 * sub-flows, and its sync path uses GetUploadDetails to count uploaded deliveries and mark them
 * "S" locally.
 */
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Memo = Draravo.LiMA_NG.Model.Memo;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController: LNGControllerBase
    {
        /// <summary>
        /// Finds the delivery by number in both lists, sets or clears its cancel state, and returns
        /// the two lists re-sorted. Every matching trip delivery is written through
        /// UpdateCanceledDeliveryStatus, so duplicate numbers each get a write.
        /// </summary>
        Tuple<List<Delivery>, List<ItemModel>> CancelRestoredItem(List<Delivery> lstTripDelivery, List<ItemModel> deliveryData, Boolean isCanceled, string reasonCode, string deliveryNumber)
        {
            foreach (var delivery in lstTripDelivery)
            {
                if (delivery.delivery_number == deliveryNumber)
                {
                    // Canceling stores the reason code itself as the status. Restoring always sets
                    // "U", whatever the status was before the cancel.
                    if (isCanceled)
                    {
                        delivery.is_canceled = 1;
                        delivery.delivery_status = reasonCode;
                    }
                    else
                    {
                        delivery.is_canceled = 0;
                        delivery.delivery_status = "U";
                    }
                    // Runs once per match, using the values just set on the object, so the stored
                    // row matches the in-memory one.
                    dataAccessManager.UpdateCanceledDeliveryStatus(delivery.is_canceled, delivery.delivery_status, delivery.delivery_number);
                }
            }
            // The display rows are optional. When they are null, only the trip list is updated,
            // and the second item of the result is null.
            if (deliveryData != null)
            {
                foreach (var delivery in deliveryData)
                {
                    if (delivery.DeliveryNo == deliveryNumber)
                    {
                        if (isCanceled)
                        {
                            delivery.isCanceld = 1;
                            delivery.Status = reasonCode;
                            NGLog.Logger().Information("Delivery " + deliveryNumber + " status changed to C.");
                        }
                        else
                        {
                            delivery.isCanceld = 0;
                            delivery.Status = "U";
                            NGLog.Logger().Information("Delivery " + deliveryNumber + " status changed to U.");
                        }
                    }
                }
            }

            // OrderByDescending on a bool puts true first, so rows with status "U" or "P" come
            // before all others, each group by ascending sort_sequence. For example, rows (X,1),
            // (U,3), (P,2) come out as (P,2), (U,3), (X,1).
            deliveryData = (deliveryData != null) ? deliveryData.OrderByDescending(s => s.Status == "U" || s.Status == "P").ThenBy(d => d.sort_sequence).ToList() : null;
            // The trip list sorts differently: not canceled (0) before canceled (1), then by
            // descending sort_sequence. For example, (0,1), (1,5), (0,4) become (0,4), (0,1),
            // (1,5).
            lstTripDelivery = lstTripDelivery.OrderBy(x => x.is_canceled).ThenByDescending(t => t.sort_sequence).ToList();
            // Both lists in the tuple are new objects from ToList, so callers must take the sorted
            // order from the tuple and not from the lists they passed in.
            return new Tuple<List<Delivery>, List<ItemModel>>(lstTripDelivery, deliveryData);
        }

        /// <summary>
        /// Returns the trip deliveries and the display rows. deliveryData must not be null: it is
        /// cleared or read for Count before anything else. Rows are appended to the passed list,
        /// but the filtered and sorted list returned is a new one.
        /// </summary>
        Tuple<List<Delivery>, List<ItemModel>> LoadData(List<ItemModel> deliveryData)
        {
            List<Delivery> lstTripDelivery = new List<Delivery>();
            
            // The flag is a one-shot. When coming from trip selection, it is reset, the trip
            // deliveries are loaded again and cached, and the display rows are cleared so they are
            // rebuilt below.
            if (TripDeliveryInfo.Instance.IsFromTripSelection)
            {
                TripDeliveryInfo.Instance.IsFromTripSelection = false;
                lstTripDelivery = new List<Delivery>();
                lstTripDelivery = GetTripDelivery(TripDeliveryInfo.Instance.TripId);
                TripDeliveryInfo.Instance.tripDeliveryDetails = lstTripDelivery;
                deliveryData.Clear();
            }
            else
            {
                // When not coming from selection, the cached list is reused and loaded only when
                // the cache is still empty.
                if (TripDeliveryInfo.Instance.tripDeliveryDetails == null)
                {
                    TripDeliveryInfo.Instance.tripDeliveryDetails = GetTripDelivery(TripDeliveryInfo.Instance.TripId);
                }
                lstTripDelivery = TripDeliveryInfo.Instance.tripDeliveryDetails;
            }

            // These delivery records supply each row's status, sequence number and sort_sequence,
            // matched by delivery number.
            List<Delivery> lstDelivery = dataAccessManager.GetDeliveryItems();
            // Rows are only built when the list is empty. A non-empty list passed in is kept as it
            // is and only filtered and sorted below.
            if (deliveryData.Count < 1)
            {
                foreach (var record in lstTripDelivery)
                {
                    // A delivery without customerInfo gets no row at all.
                    if (record.customerInfo != null)
                    {
                        StringBuilder name = new StringBuilder();
                        StringBuilder address = new StringBuilder();
                        StringBuilder address1 = new StringBuilder();

                        // The order of address parts depends on the backend type. For Intouch,
                        // street1 comes first and the house number follows. Otherwise the house
                        // number leads.
                        if(ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
                        {
                            GenerateSingleAddressForCustomer(address1, record.customerInfo.street1, record.customerInfo.street2, record.customerInfo.street3, record.customerInfo.street4, record.customerInfo.house_number);
                            GenerateAddressForCustomer(address, record.customerInfo.street1, record.customerInfo.house_number, record.customerInfo.street2, record.customerInfo.street3, record.customerInfo.street4);                        
                        }
                        else
                        {
                            GenerateSingleAddressForCustomer(address1, record.customerInfo.house_number, record.customerInfo.street1, record.customerInfo.street2, record.customerInfo.street3, record.customerInfo.street4);
                            GenerateAddressForCustomer(address, record.customerInfo.house_number, record.customerInfo.street1, record.customerInfo.street2, record.customerInfo.street3, record.customerInfo.street4);
                        }
                        
                        string address1Value = address1.ToString();

                        StringBuilder address2 = new StringBuilder();
                        // The postal line uses postal code, city, district and country, with null
                        // for the fifth part.
                        GenerateSingleAddressForCustomer(address2, record.customerInfo.postal_code, record.customerInfo.city, record.customerInfo.district, record.customerInfo.country, null);
                        string address2Value = address2.ToString();

                        // AppendLine writes the postal code and then a line break, so the city,
                        // district and country land on the next line, each with a leading space.
                        // For example, postal "12345" and city "Town" give "12345\n Town".
                        address.AppendLine(record.customerInfo.postal_code);
                        if (!string.IsNullOrEmpty(record.customerInfo.city))
                        {
                            address.AppendFormat(" {0}", record.customerInfo.city);
                        }
                        if (!string.IsNullOrEmpty(record.customerInfo.district))
                        {
                            address.AppendFormat(" {0}", record.customerInfo.district);
                        }
                        if (!string.IsNullOrEmpty(record.customerInfo.country))
                        {
                            address.AppendFormat(" {0}", record.customerInfo.country);
                        }

                        string phnNumber;
                        // The extension comes before the number with no separator. Extension "49"
                        // and number "1234" give "P: 491234", and when both are empty the text is
                        // just "P: ".
                        if (!string.IsNullOrEmpty(record.customerInfo.phone_number) || !string.IsNullOrEmpty(record.customerInfo.phone_number_extension))
                        {
                            phnNumber = "P: " + record.customerInfo.phone_number_extension + record.customerInfo.phone_number;
                        }
                        else
                        {
                            phnNumber = "P: ";
                        }
                        // An empty name1 leaves the name empty, but the row is still added.
                        if (!string.IsNullOrEmpty(record.customerInfo.name1))
                        {
                            // For a priority above 0 the flag text is prefixed only when the
                            // priority appears in the ";"-separated configured list, e.g. "1;3"
                            // flags priorities 1 and 3. If the setting is blank, the name is added
                            // without the flag.
                            if (record.priority > 0)
                            {
                                // The setting is read again for each record inside the loop.
                                string priorityValue = ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "DeliveryPriorityFlag");
                                if (!string.IsNullOrWhiteSpace(priorityValue))
                                {
                                    // Entries are compared as exact strings with the priority's
                                    // text. So "1; 3" matches priority 1 but not 3, because the
                                    // second entry is " 3".
                                    if (priorityValue.Split(';').Any(x => x.Equals(Convert.ToString(record.priority))))
                                    {
                                        // The flag text is put directly before the name, with no
                                        // separator added here.
                                        name.AppendFormat("{0}", LNGResourceManager.Instance.GetString("PriorityFlag") + record.customerInfo.name1);
                                    }
                                    else
                                    {
                                        name.AppendFormat("{0}", record.customerInfo.name1);
                                    }
                                }
                                else
                                {
                                    name.AppendFormat("{0}", record.customerInfo.name1);
                                }
                            }
                            else
                            {
                                name.AppendFormat("{0}", record.customerInfo.name1);
                            }
                        }
                        // Parentheses are removed after trimming, so "(Shop) Ltd" becomes "Shop
                        // Ltd". The three lookups use FirstOrDefault, so a number missing from
                        // lstDelivery gives a null status, sequence number 0 and the default
                        // sort_sequence. isSplcInstrc is true whenever deliveryText is non-null,
                        // even if it is empty.
                        deliveryData.Add(new ItemModel { Name = Regex.Replace(name.ToString().Trim(), @"[()]", string.Empty), Address = address.ToString(), DeliveryNo = record.delivery_number, PhoneNo = phnNumber, Memo = record.MemoFlag, AddressLine1 = address1Value, Pincode = address2Value, Status = lstDelivery.Where(d => d.delivery_number == record.delivery_number).Select(s => s.delivery_status).FirstOrDefault(), isSplcInstrc = record.deliveryText == null ? false : true, deliveryId = record.id, sequenceNumber = lstDelivery.Where(d => d.delivery_number == record.delivery_number).Select(s => Convert.ToInt32(s.sequence_number)).FirstOrDefault(), isCanceld = record.is_canceled,  sort_sequence = lstDelivery.Where(d => d.delivery_number == record.delivery_number).Select(s => s.sort_sequence).FirstOrDefault() });
                    }
                }
            }
            // Another one-shot flag: rows with status "S" are dropped and the flag is reset, so
            // only this call filters them out.
            if (TripDeliveryInfo.Instance.RemoveDeliveriesFromUI)
            {
                deliveryData = deliveryData.Where(x => x.Status != "S").ToList();
                TripDeliveryInfo.Instance.RemoveDeliveriesFromUI = false;
            }

            // Same ordering as in CancelRestoredItem: "U" and "P" rows first, then ascending
            // sort_sequence.
            deliveryData = deliveryData.OrderByDescending(s => s.Status == "U" || s.Status == "P").ThenBy(d => d.sort_sequence).ToList();
            return new Tuple<List<Delivery>, List<ItemModel>>(lstTripDelivery, deliveryData);
        }

        /// <summary>
        /// Maps a menu key to a controller result. Most keys end this screen with FinishWithResult
        /// and an action code naming the sub-flow. Several check count first and show
        /// NoDeliveryItem when it is zero. Only the sync case and the default reach the final
        /// return; every other case returns directly.
        /// </summary>
        async Task<LNGControllerResult> HandleBurgerMenu(string menu, int count, string deliveryNumber, string tripNumber, List<ItemModel> deliveredItems, bool isRSPTrip)
        {
            LNGControllerResult controllerResult;
            switch (menu)
            {
                case "AboutFlowCtrl":
                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, "AboutFlowCtrl", null);

                case "ConfigurePrinterFlowCtrl":
                    {
                        // isFromTripSchedule is set on the shared singleton before leaving, and
                        // nothing here resets it.
                        TripDeliveryInfo.Instance.isFromTripSchedule = true;
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, Common.ProcessFlowConstants.actionResultCode.ConfigurePrintOption);
                    }
                case "TripMemoFlowCtrl":
                    // count is checked only for zero, so the sub-flow starts whenever it is any
                    // non-zero value.
                    if (count != 0)
                    {
                        TripDeliveryInfo.Instance.isFromTripSchedule = true;
                        // The memos for the current TripId are stored on the singleton before the
                        // memo sub-flow code is returned, so they are in place when that flow
                        // runs.
                        List<Memo> tripMemoInfo = dataAccessManager.GetTripMemo(TripDeliveryInfo.Instance.TripId);
                        TripDeliveryInfo.Instance.tripMemoInfo = tripMemoInfo;
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, Common.ProcessFlowConstants.actionResultCode.HandleMemoSubFlow);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NoDeliveryItem"));
                    }
                case "AmendTripLoadFlowCtrl":
                    if (count != 0)
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, Common.ProcessFlowConstants.actionResultCode.AmendLoadSubFlow);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NoDeliveryItem"));
                    }
                case "MemoCreateReplyFlowCtrl":
                    if (count != 0)
                    {
                        TripDeliveryInfo.Instance.isFromTripSchedule = true;
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, Common.ProcessFlowConstants.actionResultCode.CreateMemoSubFlow);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NoDeliveryItem"));
                    }
                case "ConfigFormFlowCtrl":
                    if (count != 0)
                    {
                        // The selected delivery is looked up by number, and its customer id and
                        // delivery id are stored on the singleton for the form sub-flow.
                        Delivery deliveryItem = dataAccessManager.GetDeliveryDataByNumber(deliveryNumber, false);
                        TripDeliveryInfo.Instance.CustomerId = deliveryItem.customer_id;
                        TripDeliveryInfo.Instance.DeliveryId = deliveryItem.id;
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, Common.ProcessFlowConstants.actionResultCode.ConfigFormSubflow);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NoDeliveryItem"));
                    }
                case "SynchronizeFlowCtrl":
                    // Connectivity is checked first. When offline, no sync is attempted and
                    // NetworkFailureMessage is returned at once.
                    if (integrationManager.CheckForConnectivity())
                    {
                        try
                        {
                            // Sync is called with false. Its transaction upload result then goes
                            // through GetUploadDetails, which marks uploaded deliveries and counts
                            // them for the result data.
                            var syncRes = await ServerManagerFactory.Instance.Manager.Sync(false);
                            var flowController = TripDeliveryController.TripOwner.Sync.ToString();
                            TripDeliveryUploadDetails tripUploadDetails = await GetUploadDetails(syncRes.TransactionsUploadResult);
                            controllerResult = GetControllerResult(LNGControllerResult.ResultCode.Ok, flowController, tripUploadDetails);
                        }
                        catch (Exception ex)
                        {
                            // An exception from the sync or the counting is logged and turned into
                            // a SyncFailed error. It then leaves the switch through the break.
                            NGLog.Logger().Error(ex, "Exception");
                            controllerResult = GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("SyncFailed"));
                        }
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NetworkFailureMessage"));
                    }
                    break;
                case "AddNewDeliveryFlowCtrl":
                    TripDeliveryInfo.Instance.isFromTripSchedule = true;
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "AddNewDeliveryFlowCtrl", Common.ProcessFlowConstants.actionResultCode.AddDeliveryFunction);
                case "ExitApplicationFlowCtrl":
                    // All trip info on the singleton is cleared before returning to the main menu.
                    TripDeliveryInfo.Instance.ClearInfo();
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "AddNewDeliveryFlowCtrl", Common.ProcessFlowConstants.actionResultCode.MainMenu);
                case "TdgPreviewFlowCtrl":
                    {
                        return PrintPreviewReport(deliveryNumber);
                    }
                case "TripCompleteFlowCtrl":
                    {
                        // Completing the trip is handed to UploadDeliveredData with the count,
                        // numbers and delivered rows, and its result is returned as it is.
                        return await UploadDeliveredData(count, deliveryNumber, tripNumber, deliveredItems);

                    }
                case "CustomerInventoryFlowCtrl":
                    {
                        // Only the customer id of the selected delivery is stored for the
                        // inventory check, together with the isFromTripSchedule flag.
                        Delivery deliveryItem = dataAccessManager.GetDeliveryDataByNumber(deliveryNumber, false);
                        TripDeliveryInfo.Instance.isFromTripSchedule = true;
                        TripDeliveryInfo.Instance.CustomerId = deliveryItem.customer_id;
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "CustomerInventoryFlowCtrl", Common.ProcessFlowConstants.actionResultCode.InventoryCheck);

                    }
                case "ComplaintReturnFlowCtrl":
                    {
                        if (count != 0)
                        {
                            Delivery deliveryItem = dataAccessManager.GetDeliveryDataByNumber(deliveryNumber, false);
                            TripDeliveryInfo.Instance.CustomerId = deliveryItem.customer_id;
                            TripDeliveryInfo.Instance.isFromTripSchedule = true;
                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "ComplaintReturnFlowCtrl", Common.ProcessFlowConstants.actionResultCode.ComplaintStart);
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NoDeliveryItem"));
                        }
                    }

                case "AdrLanguageFlowCtrl":
                    {
                        // The context for ADR form selection is set before the matching action
                        // code is returned.
                        SetContext((int)ProcessFlowConstants.actionResultCode.ADRFormSelection, "ADRReportNG");
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, Common.ProcessFlowConstants.actionResultCode.ADRFormSelection);
                    }
                case "PrintADRFlowCtrl":
                    {
                        // A delivery must be selected. Without one, a message is shown and no ADR
                        // check or print takes place.
                        if (string.IsNullOrEmpty(deliveryNumber))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, null, LNGResourceManager.Instance.GetString("NoDeliverytoPrintADRMessage"));
                        }
                        else
                        {
                            // Prints only when the selected delivery has ADR info. The result's
                            // Owner is then overwritten with this menu key.
                            if (tripDeliveryProcess.CheckforADRInfo(deliveryNumber) == true)
                            {
                                var r = await PrintADRReport(string.Empty, deliveryNumber);
                                r.Owner = "PrintADRFlowCtrl";
                                return r;
                            }
                            else
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "NODataToPrint", LNGResourceManager.Instance.GetString("NoADRItemsinDelivery"));
                            }
                        }
                    }
                case "PrintTripADR":
                    {
                        // The trip-wide check passes an empty delivery number. Both it and the
                        // configuration switch must be true, and the result carries only the
                        // owner, with null data.
                        if (tripDeliveryProcess.CheckforADRInfo(string.Empty) == true && ConfigurationManager.Instance.HasPrintADRIsEnbled)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "PrintTripADR", null);
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, "NODataToPrint", LNGResourceManager.Instance.GetString("NoADRItemsinDelivery"));
                        }
                    }
                case "DownloadNewDeliveryFlowCtrl":
                    // download another file where this trip is available
                    if (integrationManager.CheckForConnectivity())
                    {
                        try
                        {
                            // Downloads this one trip again, passing the RSP flag and true.
                            Business.Others.TripDownloadResultPack response = await ServerManagerFactory.Instance.Manager.DownloadTrip(TripRequestType.SpecificTrip, tripNumber, isRSPTrip, true);
                            // Any result other than Ok is logged and turned into the message
                            // chosen by PickTripDownloadFailureMessage.
                            if (response.Result != Business.Others.TripDownloadResultPack.TripDownloadResult.Ok)
                            {
                                NGLog.Logger().Error("Trip download failed with result " + response.Result.ToString());

                                return new LNGControllerResult()
                                {
                                    Result = LNGControllerResult.ResultCode.ShowError,
                                    Data = PickTripDownloadFailureMessage(response)
                                };
                            }
                            else
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "DownloadNewDeliveryFlowCtrl", null);
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception during the download is logged and shown as
                            // BackEndNotResponding.
                            NGLog.Logger().Error(e, "Failed to download trip!");
                            return new LNGControllerResult()
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("BackEndNotResponding")
                            };
                        }
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NetworkFailureMessage"));
                    }
                case "FinalizeWithoutScanFlowCtrl":
                    {
                        // The checks run in this order: a selection, then not closed ("C" or "S"),
                        // then not "D", then the delivery type, then no actual quantities. Only
                        // when all pass is the confirmation question shown.
                        if (string.IsNullOrEmpty(deliveryNumber))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ZeroSelectionMessage"));
                        }

                        // delivery_status is read with Equals on the instance, so the lookup has
                        // to return a delivery with a status set.
                        Delivery selectedDelivery = DataAccessManager.GetDeliveryByNumber(deliveryNumber);
                        if (selectedDelivery.delivery_status.Equals("C") || selectedDelivery.delivery_status.Equals("S"))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("DeliveryAlreadyClosed"));
                        }
                        if (selectedDelivery.delivery_status.Equals("D"))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("RemoveDeliveryItemMessageSTO"));
                        }
                        // Implicit finalize is aplicable for updated S.O & S.T Deliveries or else return and show error
                        if (IsStoDelivery(selectedDelivery.delivery_type))
                        {
                            // Implicit finalize is aplicable if delivery status is not updated with actual delivered quantity
                            if (selectedDelivery.DeliveryItemActual.Count > 0)
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("CannotCloseNonStoDelivery"));
                            }
                            // The delivery and the prompt text travel together in the question's
                            // data, under owner "FinalizeDelivery".
                            var okData = new Dictionary<string, object> {
                                { "DeliveryData", selectedDelivery },
                                { "message", LNGResourceManager.Instance.GetString("CompleteDeliveryWithoutScan") }
                            };
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowQuestion, "FinalizeDelivery", okData);
                        }
                        else
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NotAStoDelivery"));
                        }

                    }
                default:
                    // An unknown menu key gives DoNothing, with null owner and null data.
                    controllerResult = GetControllerResult(LNGControllerResult.ResultCode.DoNothing, null, null);
                    break;
            }
            return controllerResult;
        }
       
        /// <summary>
        /// Matches "ts" or "tr" ignoring case. A null type gives false, because the static
        /// string.Equals does not throw on null.
        /// </summary>
        bool IsStoDelivery(string deliveryType)
        {
            return string.Equals(deliveryType, "ts", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(deliveryType, "tr", StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Uploads the pending transactions, then counts the uploaded deliveries and marks them
        /// through GetUploadDetails.
        /// </summary>
        async Task<TripDeliveryUploadDetails> CreateUploadDetails()
        {
            var transactionUploadResult = await Business.ServerManagerFactory.Instance.Manager.UploadTransactions();
            TripDeliveryUploadDetails tripUploadDetails = await GetUploadDetails(transactionUploadResult);
            return tripUploadDetails;
        }
        /// <summary>
        /// Counts delivery uploads in a transaction upload result and marks each uploaded delivery
        /// "S" locally. It then passes the result on for further processing. TripId comes from the
        /// singleton, and the DeliveryNumber list stays empty here.
        /// </summary>
        async Task<TripDeliveryUploadDetails> GetUploadDetails(Business.Others.TransactionsUploadResult tur)
        {
            var tripUploadDetails = new TripDeliveryUploadDetails()
            {
                TripId = TripDeliveryInfo.Instance.TripId,
                DeliveryId = new List<int>(),
                DeliveryNumber = new List<string>(),
                TotalDeliveryCount = 0,
                UploadedDeliveryCount = 0
            };

            foreach (var t in tur.UploadedTransactions)
            {
                // Only types "2123" and "2124" count, plus "2122" when IsImpress is true. All
                // other uploaded transactions are skipped.
                if (t.GetTransactionType() == "2123" || t.GetTransactionType() == "2124" || (IsImpress && t.GetTransactionType() == "2122"))
                {
                    string updateddeliveryHeaderId = t.GetTransactionId();
                    // The transaction id is read as the delivery header id. It goes into the id
                    // list and is used to set that delivery's status to "S".
                    tripUploadDetails.DeliveryId.Add(Convert.ToInt32(updateddeliveryHeaderId));
                    dataAccessManager.UpdateDeliverStatus(Convert.ToInt32(updateddeliveryHeaderId), "S");
                    // Both counters grow only for the delivery types above, and failed ones add to
                    // the total only for those types too. For example, 3 delivery uploads and 1
                    // failed 2123 give uploaded 3 and total 4.
                    tripUploadDetails.UploadedDeliveryCount++;
                    tripUploadDetails.TotalDeliveryCount++;
                }
            }
            foreach (var t1 in tur.FailedTransactions)
            {
                // Failed transactions of the same types raise only the total, so the gap between
                // total and uploaded is the number of failed deliveries.
                if (t1.FailedTransaction.GetTransactionType() == "2123" || t1.FailedTransaction.GetTransactionType() == "2124" || (IsImpress && t1.FailedTransaction.GetTransactionType() == "2122"))
                {
                    tripUploadDetails.TotalDeliveryCount = tripUploadDetails.TotalDeliveryCount + 1;
                }
            }
            // ProcessTransactionUploadResult is called with false only after every local status
            // update and count is done. Its outcome does not change the details returned.
            await Business.ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(tur, false);

            return tripUploadDetails;
        }
    }

}
