/*
 * Drives the trip-start part of the trip delivery flow: it answers trip-preview, vehicle-selection
 * and delivery-detail screen events by returning an LNGControllerResult that names the next flow
 * and a result code. Most state lives in the TripDeliveryInfo singleton (trip id, cached delivery
 * list, last selected vehicle code, preview flags), which these methods read and update between
 * calls. Starting a trip confirms there is no other trip in status "P", loads the trip's data and
 * sets its status to "P". It then routes by configuration to vehicle entry, odometer capture,
 * shift date/time capture or straight to the trip start event. Other methods build the auxiliary
 * menu, the TDG print preview and the upload details for delivered items.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Android.Graphics;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Business;
using Serilog;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Business.Others;
using Draravo.LiMA_NG.Business.ParagonEventHandler;
using ConfigurationManager = Draravo.LiMA_NG.Business.ConfigurationManager;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Generates the transactions for cancelled deliveries and 
        /// prepares the upload details of the delivered items
        /// </summary>
        /// <returns></returns>
        private async Task<LNGControllerResult> UploadDeliveredData(int count, string deliveryNumber, string tripNumber, List<ItemModel> deliveredItems)
        {
            // Returns a controller result in every case instead of throwing: either the upload
            // details or a localized error message chosen by the failing step.
            NGLog.Logger().Information("Start Uploading the delivery number - " + deliveryNumber + ".");
            try
            {
                // Connectivity is checked first, so offline nothing is generated and only the
                // network failure message is returned.
                if (integrationManager.CheckForConnectivity())
                {
                    // Cancelled-delivery transactions are generated before the delivered list is
                    // checked, so they are still produced when the delivered list is null or
                    // empty.
                    await GenerateTransactionForCancelledDelivery();
                    if (deliveredItems != null && deliveredItems.Count > 0)
                    {
                        // Only a non-empty delivered list leads to the TripCompleteFlowCtrl flow,
                        // which receives the prepared upload details as its data.
                        TripDeliveryUploadDetails tripDeliveryUploadDetails = await CreateUploadDetails();
                        return GetControllerResult(LNGControllerResult.ResultCode.Ok, "TripCompleteFlowCtrl", tripDeliveryUploadDetails);
                    }
                    else
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NoTripDelivery"));
                    }
                }
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NetworkFailureMessage"));
            }
            catch (Exception ex)
            {
                // Any exception from generation or upload preparation is logged and turned into
                // the generic upload-failed message, so the caller never sees the exception.
                NGLog.Logger().Error(ex,"Exception");
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("TripDeliveryUploadfailed"));
            }
        }

        /// <summary>
        /// picks preview report from datacooking logic
        /// </summary>
        private LNGControllerResult PrintPreviewReport(string deliveryNumber)
        {
            // Builds the named inputs for the TdgReportNG data-cooking template: the trip id under
            // "dataobject", the first signModel bitmap under "signature", and a driver signature
            // entry that is always present, even when null.
            Dictionary<string, object> dataObject = new Dictionary<string, object>();
            dataObject["dataobject"] = TripDeliveryInfo.Instance.TripId;
            dataObject["signature"] = signModel.Bitmap[0];

            // The driver signature is only looked up when the configured value is exactly
            // "ENABLE". This is an ordinal, case-sensitive string comparison, so "Enable" counts
            // as disabled.
            if (ConfigurationManager.Instance.GetKeyAsString("LiMATrip\\DriverSignature") == "ENABLE")
            {
                // Looks up the stored driver signature image by the fixed id -1 and name
                // "DriverSignImage"; its raw bytes are decoded into an Android bitmap.
                var resources = dataAccessManager.GetResourceByID(-1, "DriverSignImage");
                if (resources != null)
                {
                    // The decoded bitmap is also kept in the second signModel slot, so it stays
                    // available on signModel after the preview is built.
                    signModel.Bitmap[1] = BitmapFactory.DecodeByteArray(resources.resource_object, 0, resources.resource_object.Length);
                    dataObject["DriverSignature"] = signModel.Bitmap[1];
                }
                else
                {
                    dataObject["DriverSignature"] = null;
                }
            }
            else
            {
                dataObject["DriverSignature"] = null;
            }

            var tripDeliveryInfo = TripDeliveryInfo.Instance;
            NGLog.Logger().Information("DataCooking for the template TdgReportNG in schduleTripActivity for delivery " + deliveryNumber + ".");
            // The cooked layout is stored on TripDeliveryInfo rather than a local, so later print
            // steps can reuse ParsedLayout without cooking again.
            tripDeliveryInfo.ParsedLayout = PrintController.PrintDataCooking("TdgReportNG", dataObject);
            if (tripDeliveryInfo.ParsedLayout != null)
            {
                // These flags mark the preview as a TDG report and not a configured form; later
                // print handling reads them to decide what is being printed.
                PrintController.DeliveryType = LNGResourceManager.Instance.GetString("TdgReport");
                tripDeliveryInfo.IsFromTDG = true;
                tripDeliveryInfo.isFromConfigForms = false;
                // The rendered text is put into the context and also returned with the
                // PrintPreview code, so the TdgPreviewFlowCtrl flow gets the text either way.
                SetContext((int)ProcessFlowConstants.actionResultCode.PrintPreview, tripDeliveryInfo.ParsedLayout.RenderedText);
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "TdgPreviewFlowCtrl", new Tuple<string, ProcessFlowConstants.actionResultCode>(tripDeliveryInfo.ParsedLayout.RenderedText, ProcessFlowConstants.actionResultCode.PrintPreview));
            }
            else
            {
                // A null layout means the template could not be cooked, and the NoLayoutFound
                // message is shown instead of a preview.
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("NoLayoutFound"));
            }
        }

        /// <summary>
        /// Get Aux Menu
        /// </summary>
        /// <returns>AuxillaryMenuAuxillaryMenu Tuple</returns>
        private async Task<LNGControllerResult> GetMenuItems()
        {
            // Builds two lists kept in the same order: the menu items, and their labels for
            // display. Every add below puts one entry into each, so index i of the labels always
            // matches index i of the items.
            List<AuxillaryMenuAuxillaryMenuItem> auxillaryMenuAuxillary = new List<AuxillaryMenuAuxillaryMenuItem>();
            List<string> auxillaryString = new List<string>();
            // Only the Impress backend gets the built-in entries, in this order: language, then
            // the two ADR print entries when enabled, then Exit. Other backends start with empty
            // lists.
            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                auxillaryMenuAuxillary = new List<AuxillaryMenuAuxillaryMenuItem>
                 {
                    new AuxillaryMenuAuxillaryMenuItem{Flow="AdrLanguageFlowCtrl", Image=Convert.ToByte(1), Label=LNGResourceManager.Instance.GetString("AdrLanguageTitle")}
                 };

                auxillaryString.Add(LNGResourceManager.Instance.GetString("AdrLanguageTitle"));

                if (ConfigurationManager.Instance.HasPrintADRIsEnbled)
                {
                    auxillaryMenuAuxillary.Add(new AuxillaryMenuAuxillaryMenuItem { Flow = "PrintADRFlowCtrl", Image = Convert.ToByte(1), Label = LNGResourceManager.Instance.GetString("PrintADRReportMenuTitle") });
                    auxillaryString.Add(LNGResourceManager.Instance.GetString("PrintADRReportMenuTitle"));

                    auxillaryMenuAuxillary.Add(new AuxillaryMenuAuxillaryMenuItem { Flow = "PrintTripADR", Image = Convert.ToByte(1), Label = LNGResourceManager.Instance.GetString("PrintTripADRReportMenuTitle") });
                    auxillaryString.Add(LNGResourceManager.Instance.GetString("PrintTripADRReportMenuTitle"));
                }

                auxillaryMenuAuxillary.Add(new AuxillaryMenuAuxillaryMenuItem { Flow = "ExitApplicationFlowCtrl", Image = Convert.ToByte(1), Label = LNGResourceManager.Instance.GetString("Exit") });
                auxillaryString.Add(LNGResourceManager.Instance.GetString("Exit"));
            }

            // The user's configured auxiliary menu is picked by matching AuxMenuID against the
            // menu ids. The ID string is parsed with int.Parse, so a non-numeric value throws
            // here.
            AuxillaryMenu auxillaryMenu = GetAuxillaryMenuData();
            int auxillaryMenuId = int.Parse(ConfigurationController.CurrentUser.AuxMenuID);
            AuxillaryMenuAuxillaryMenu auxillaryMenuAuxillaryMenu = new AuxillaryMenuAuxillaryMenu();
            // FirstOrDefault gives null when no menu has the user's id, and then no configured
            // items are added.
            auxillaryMenuAuxillaryMenu = auxillaryMenu.AuxillaryMenu1.Where(item => item.Id == auxillaryMenuId).FirstOrDefault();
            if (auxillaryMenuAuxillaryMenu != null && auxillaryMenuAuxillaryMenu.Item.Count() > 0)
            {
                // Configured items come after any built-in ones, so on Impress they appear below
                // Exit.
                foreach (var item in auxillaryMenuAuxillaryMenu.Item)
                {
                    auxillaryMenuAuxillary.Add(item);
                    auxillaryString.Add(item.Label);
                }
            }


            // The caller gets an array of menu items plus the matching label list under the "Menu"
            // key.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, "Menu", new Tuple<AuxillaryMenuAuxillaryMenuItem[], List<string>>(auxillaryMenuAuxillary.ToArray(), auxillaryString));
        }

        /// <summary>
        /// To process Tripdelivery details
        /// </summary>
        /// <returns>single Delivery Taset</returns>
        private LNGControllerResult ProcessTripDeliveryDetails(int what, object data)
        {
            // The default code depends on how the delivery was opened: SuccessWithSignatureOnly
            // when it came from the trip preview, plain Success otherwise.
            var tripPreview = TripDeliveryInfo.Instance.IsFromTripPreview ? ProcessFlowConstants.actionResultCode.SuccessWithSignatureOnly : ProcessFlowConstants.actionResultCode.Success;
            // A true flag in data overrides both defaults with SuccessWithOutSignature. A null
            // flag leaves the default in place.
            if (data != null && Convert.ToBoolean(data))
            {
                tripPreview = ProcessFlowConstants.actionResultCode.SuccessWithOutSignature;// Success WithOutSignature
            }

            // Only the AlreadyCompleted event produces a result. Every other event code returns
            // null.
            if (what== (int)ProcessFlowConstants.actionResultCode.AlreadyCompleted)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, tripPreview);
            }

            return null;
        }
        
        /// <summary>
        /// To process trip select vehicle
        /// </summary>
        /// <returns>Trip vehicle records</returns>
        private LNGControllerResult ProcessTripSelectVehicle(int what,object data)
        {
            // The event code is cast to ProcessStatus but compared as a raw int against
            // actionResultCode values, so these checks match on the numeric value only.
            var intWhat = (ProcessFlowConstants.ProcessStatus)what;
            if ((int)intWhat == (int)ProcessFlowConstants.actionResultCode.FinishWithResult)
            {
                // FinishWithResult here asks for the vehicle list to show, with the row to
                // preselect.
                return GetTripVechicle();
            }
            if ((int)intWhat == (int)ProcessFlowConstants.actionResultCode.ListItemSelected)
            {
                // A list selection only records the chosen code on TripDeliveryInfo; the vehicle
                // table is updated later, when the selection is submitted.
                TripDeliveryInfo.Instance.LastSelectedVehicleCode = data as string;
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "UpdateLastSelectedVehicleCode", null);
            }
            if (what == (int)ProcessFlowConstants.ProcessStatus.Successful)
            {
                // data must be a boxed int holding the selected row. Any other type gives null,
                // which SubmitVechicle does not treat as the placeholder row.
                int? vehicleSelectedPosition = data as int?;
                return SubmitVechicle(vehicleSelectedPosition);
            }
            if ((int)intWhat == (int)ProcessFlowConstants.actionResultCode.Back)
            {
                // The Back event carries a manually typed vehicle code, sent in the dictionary
                // format that SubmitEnterVehicleNumber expects.
                return SubmitEnterVehicleNumber(data);
            }

            return null;
        }

        private LNGControllerResult ProcessRSPTripEnterVehicle(int what,object data)
        {
            // RSP trips only handle Successful, sending the entered code through the RSP branch.
            // Every other event returns null.
            if (what == (int)ProcessFlowConstants.ProcessStatus.Successful)
            {
                return SubmitEnterVehicleNumber(data,true);
            }
            return null;
        }

        /// <summary>
        /// Submits the entered vehicle number on vehicle selection screen
        /// </summary>
        /// <param name="data">entered vehicle number</param>
        /// <returns>next screen flow</returns>
        private LNGControllerResult SubmitEnterVehicleNumber(object data, bool isRSPTrip = false)
        {
            // data must be a dictionary holding "vehicleCode". The non-RSP branch also reads
            // "lstVehicleCode" and the RSP branch reads "IsManualEntry". Both branches read their
            // keys with the indexer, so a missing key throws.
            Dictionary<string, object> eventDetails = data as Dictionary<string, object>;

            if (isRSPTrip)
            {
                var vehicleCode = eventDetails["vehicleCode"] as string;
                // A missing or non-bool IsManualEntry value counts as false, so the vehicle is
                // saved as not manually entered.
                var isManualEntry = eventDetails["IsManualEntry"] as bool? ?? false;
                if (string.IsNullOrEmpty(vehicleCode))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, nameof(SubmitEnterVehicleNumber), LNGResourceManager.Instance.GetString("EnterVehicleCode"));
                }
                // For RSP trips the code is accepted without checking it against any list, saved,
                // and then the shared exit path runs with the RSP flag set so the trip transaction
                // is sent.
                TripDeliveryInfo.Instance.LastSelectedVehicleCode = vehicleCode;
                // Adding vehicle code in Vehicle table marked as manually entered
                dataAccessManager.SaveManuallyEnteredVehicleCode(new Vehicle { is_manually_entered = isManualEntry ? 1 : 0, vehicle_code = vehicleCode });
                return UpdateVehicleCodeAndExit(isRSPTrip);
            }
            string vehicleCode1 = eventDetails["vehicleCode"] as string;
            List<string> lstVehicleCode = eventDetails["lstVehicleCode"] as List<string>;
            if (string.IsNullOrEmpty(vehicleCode1))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, nameof(SubmitEnterVehicleNumber), LNGResourceManager.Instance.GetString("EnterVehicleCode"));
            }
            // On the regular screen a typed code is only accepted when it is not already in the
            // offered list. Example: list [placeholder, "V1", "V2"] with "V2" typed gives the
            // VehicleCodeExists error, while "V3" is saved as a manual vehicle.
            if (lstVehicleCode.FindIndex(item => item == vehicleCode1) == -1)
            {

                TripDeliveryInfo.Instance.LastSelectedVehicleCode = vehicleCode1;
                // Adding vehicle code in Vehicle table marked as manually entered
                dataAccessManager.SaveManuallyEnteredVehicleCode(new Vehicle { is_manually_entered = 1, vehicle_code = vehicleCode1 });

                return UpdateVehicleCodeAndExit();
            }
            else
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, nameof(SubmitEnterVehicleNumber), LNGResourceManager.Instance.GetString("VehicleCodeExists"));
            }
        }


        /// <summary>
        /// Submit the selected vehicle from vehicle selection screen and update in 
        /// database a vehicle
        /// </summary>
        /// <param name="position">Selected list of vehicle</param>
        /// <returns>next screen flow</returns>
        private LNGControllerResult SubmitVechicle(int? position)
        {
            // Position 0 is always the "SelectVehicleCode" placeholder row, because
            // GetTripVechicle sorts it first, so choosing it asks the user to pick a real code.
            if (position == 0)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.ShowError, nameof(SubmitVechicle), LNGResourceManager.Instance.GetString("PleaseEnterVehicleCode"));
            }
            // Any other position, including null, goes ahead with the code already stored in
            // LastSelectedVehicleCode when the row was selected.
            return UpdateVehicleCodeAndExit();
        }

        /// <summary>
        /// update Vehicle and Exits
        /// </summary>
        /// <returns>next screen flow</returns>
        private LNGControllerResult UpdateVehicleCodeAndExit(bool isRSPTrip = false)
        {
            // The vehicle table is updated first, so the chosen code is saved before any of the
            // early returns below.
            dataAccessManager.UpdateVehicleCode();
            // Odometer capture takes priority. When it is enabled, this returns before the RSP
            // transaction and before the trip start event, so those steps must happen after the
            // odometer step.
            if (ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "AskForOdometer", "Yes"))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, nameof(SubmitVechicle), ProcessFlowConstants.actionResultCode.successWithAskOdometer);
            }
            if (isRSPTrip)
            {
                // The MOBEEL_TRIP transaction is generated and uploaded on a background task that
                // is not awaited, so the controller result is returned while the upload may still
                // be running. Upload happens only if the device is online when the task checks.
                Task.Run(async () =>
                {
                    ITransaction startTransaction = await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.MOBEEL_TRIP, dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId));
                    if (integrationManager.CheckForConnectivity())
                    {
                        TransactionsUploadResult startTransactionResult = await ServerManagerFactory.Instance.Manager.UploadTransaction(startTransaction);
                        await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(startTransactionResult);
                    }
                });
            }
            // When shift date/time capture is on, the flow finishes without raising the trip start
            // event here.
            if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault("LiMATrip" + @"\" + "CaptureShiftDateTime", false))
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(),
                    ProcessFlowConstants.actionResultCode.successWithCaptureShiftDateTime);
            }
            // The trip start event is raised only on this last path, once no odometer or shift
            // date/time step is pending.
            CaptureTripStartEvent();
            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), ProcessFlowConstants.actionResultCode.Success);
        }

        /// <summary>
        /// To get triip vehicle
        /// </summary>
        /// <returns>Trip vehicle records</returns>
        private LNGControllerResult GetTripVechicle()
        {
            string defaultVehicleCode = string.Empty;
            int index = 0;
            // Builds the vehicle picker data: the localized placeholder plus the trip's vehicle
            // codes, and the index of the row to preselect.
            string lastVehicleCode = TripDeliveryInfo.Instance.LastSelectedVehicleCode;


            List<string> vehicleCodes = new List<string>();

            string strSelectVehicleCode = LNGResourceManager.Instance.GetString("SelectVehicleCode");

            vehicleCodes.Add(strSelectVehicleCode);
            vehicleCodes.AddRange(dataAccessManager.GetVehicleCode(TripDeliveryInfo.Instance.TripId));
            // Sorting on x != placeholder puts the placeholder first, because false sorts before
            // true, and then the rest alphabetically. Example: codes ["B", "A"] become
            // [placeholder, "A", "B"].
            vehicleCodes = vehicleCodes.OrderBy(x => x != strSelectVehicleCode).ThenBy(x => x).ToList();

            // With no earlier selection, the default vehicle from the vehicle table is used. It is
            // also stored as the last selected code, so submitting without touching the list still
            // has a code.
            if (string.IsNullOrEmpty(lastVehicleCode))
            {
                defaultVehicleCode = dataAccessManager.GetDefaultVehicleCode();
                if (string.IsNullOrEmpty(defaultVehicleCode))
                {
                    // With neither a last nor a default code, the placeholder row at index 0 is
                    // preselected.
                    index = 0;
                }
                else
                {
                    TripDeliveryInfo.Instance.LastSelectedVehicleCode = defaultVehicleCode;

                    // Select and highlight the default vehicle code from Vehicle table if lastSelectedVehicleCode is null
                    index = vehicleCodes.FindIndex(item => item == defaultVehicleCode);
                }
            }
            else
            {
                // A remembered code that is no longer in the list also gives -1.
                index = vehicleCodes.FindIndex(item => item == lastVehicleCode);
            }

            // The index is passed as a string. defaultVehicleCode stays empty whenever a last
            // selected code already existed.
            var results = new Dictionary<string, object>
            {
                { "lstVehicleCode", vehicleCodes },
                { "selectedIndex", Convert.ToString(index) },
                { "defaultVehicleCode", defaultVehicleCode }
            };

            return GetControllerResult(LNGControllerResult.ResultCode.Ok, nameof(GetTripVechicle), results);
        }

        /// <summary>
        /// To process Trip Preview
        /// </summary>
        /// <returns>chip Preview details</returns>
        private LNGControllerResult ProcessTripPreview(int what, object data)
        {
            // Handles trip preview screen events by their actionResultCode. Codes with no case
            // here return null.
            var intWhat = (ProcessFlowConstants.actionResultCode)what;

            switch (intWhat)
            {
                case ProcessFlowConstants.actionResultCode.TripPreview:
                    {
                        // A cached, non-empty delivery list is reused. A null or empty one is
                        // reloaded from the trip id and cached for the next call.
                        if (TripDeliveryInfo.Instance.tripDeliveryDetails != null
                            && TripDeliveryInfo.Instance.tripDeliveryDetails.Count > 0)
                        {
                            // The special-instruction count and position are worked out on the
                            // list sorted by sort_sequence, the same order the screen receives, so
                            // the position matches the displayed rows.
                            var specialInstructionCount = GetSpecialInstructionCountAndPosition(TripDeliveryInfo.Instance.tripDeliveryDetails.OrderBy(x => x.sort_sequence).ToList());
                           
                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, new Dictionary<string, object>
                            {
                                {"TripDelivery",TripDeliveryInfo.Instance.tripDeliveryDetails.OrderBy(x=>x.sort_sequence).ToList()},
                                {"SpecialInstructionCount",specialInstructionCount.Item1},
                                 {"Position",specialInstructionCount.Item2}
                            });
                        }
                        else
                        {
                            TripDeliveryInfo.Instance.tripDeliveryDetails = GetTripDelivery(TripDeliveryInfo.Instance.TripId);

                            var specialInstructionCount = GetSpecialInstructionCountAndPosition(TripDeliveryInfo.Instance.tripDeliveryDetails.OrderBy(x => x.sort_sequence).ToList());

                            return GetControllerResult(LNGControllerResult.ResultCode.Ok, string.Empty, new Dictionary<string, object>
                            {
                                {"TripDelivery",TripDeliveryInfo.Instance.tripDeliveryDetails.OrderBy(x=>x.sort_sequence).ToList()},
                                {"SpecialInstructionCount",specialInstructionCount.Item1},
                                {"Position",specialInstructionCount.Item2}
                            });
                        }
                    }
                case ProcessFlowConstants.actionResultCode.StartTrip:
                    {
                        // A trip already in status "P" blocks starting another one; StartTrip sets
                        // this status, so only one trip can be in progress at a time.
                        var tripDetails = dataAccessManager.GetTriplist().Where(x => x.status == "P");
                        var startTrip = "Starting trip-" + TripDeliveryInfo.Instance.shipmentNumber;
                        NGLog.Logger().Information(startTrip);

                        if (tripDetails.Count() != 0)
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("AnotherTripStarted"));
                        }

                        // When the trip plans a cryo batch material, the user must first enter a
                        // batch number or confirm the stored one before the usual start
                        // confirmation.
                        if (HasCryoBatchMateials())
                        {
                            BatchManagementDA batchManagemment = new BatchManagementDA();
                            string batchNumber=batchManagemment.GetBatchNumber("CryoBatch");
                            if (string.IsNullOrEmpty(batchNumber))
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, TripOwner.CryoBatchNumberRequired.ToString(), LNGResourceManager.Instance.GetString("CroBatchDetailsReq"));
                            }
                            else
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, TripOwner.CryoBatchConfirmation.ToString(), string.Format(LNGResourceManager.Instance.GetString("CroBatchDetails"), batchNumber));
                            }
                        }
                        // With no blocking trip and no cryo material, the user is only asked to
                        // confirm the start.
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, string.Empty, LNGResourceManager.Instance.GetString("StartTripConfirmationMessage"));
                    }
                case ProcessFlowConstants.actionResultCode.DeliveryDetails:
                    {
                        bool isRSpTrip = false;
                        // data is read as the RSP-trip flag; a null value converts to false.
                        isRSpTrip = Convert.ToBoolean(data);
                        // Load data is populated before the status change, and both happen before
                        // any configuration branch, so every path below starts from an in-progress
                        // trip.
                        PouplateLoadData();
                        StartTrip();


                        // When preloaded vehicles are not used, the next screen is manual vehicle
                        // entry: the RSP variant or the regular one. The trip start event is then
                        // raised later by the vehicle submit path.
                        if (ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "DoesUsePreloadedVehicle", "No"))
                        {
                            if (isRSpTrip)
                            {
                                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), ProcessFlowConstants.actionResultCode.successWithRSPTrip);
                            }
                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), ProcessFlowConstants.actionResultCode.successWithEnterVehicle);
                        }

                        // Mirrors UpdateVehicleCodeAndExit without the vehicle update: odometer
                        // first, then the unawaited RSP transaction upload, then the shift
                        // date/time check, and only then the trip start event.
                        if (ConfigurationManager.Instance.checkByKeyInSection("LiMATrip", "AskForOdometer", "Yes"))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, nameof(SubmitVechicle), ProcessFlowConstants.actionResultCode.successWithAskOdometer);
                        }

                        if (isRSpTrip)
                        {
                            Task.Run(async () =>
                            {
                                ITransaction startTransaction = await TransactionManager.Instance.GenerateTransaction(TransactionManager.TransactionType.MOBEEL_TRIP, dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId));
                                if (integrationManager.CheckForConnectivity())
                                {
                                    TransactionsUploadResult startTransactionResult = await ServerManagerFactory.Instance.Manager.UploadTransaction(startTransaction);
                                    await ServerManagerFactory.Instance.Manager.ProcessTransactionUploadResult(startTransactionResult);
                                }
                            });
                        }
                        if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault("LiMATrip" + @"\" + "CaptureShiftDateTime", false))
                        {
                            return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(),
                                ProcessFlowConstants.actionResultCode.successWithCaptureShiftDateTime);
                        }

                        CaptureTripStartEvent();
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), ProcessFlowConstants.actionResultCode.Success);
                    }
                case ProcessFlowConstants.actionResultCode.CustomerInstruction:
                    {
                        // data must be a Model.Delivery here; the cast throws for any other type.
                        return GetCustomerInstruction((Model.Delivery)data);
                    }
                case ProcessFlowConstants.actionResultCode.ShouldCommingOverDateChange:
                    {
                        // Records which delivery was chosen and marks it as opened from the trip
                        // preview; ProcessTripDeliveryDetails later reads that flag to choose its
                        // signature result.
                        TripDeliveryInfo.Instance.DeliveryId = Convert.ToInt32(data);
                        TripDeliveryInfo.Instance.IsFromTripPreview = true;
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(), ProcessFlowConstants.actionResultCode.SuccessWithShortageOverAge);
                    }
                case ProcessFlowConstants.actionResultCode.AlreadyCompleted:
                    {
                        bool isAnyNotDelivered = false;
                        isAnyNotDelivered = Convert.ToBoolean(data);
                        // Clears the cached delivery list so the next TripPreview event reloads
                        // fresh delivery data.
                        TripDeliveryInfo.Instance.tripDeliveryDetails = null;
                        
                        // Undelivered items take priority and give SuccessWithSignatureOnly.
                        // Otherwise an empty tripMemoInfo gives success, and any memo entries give
                        // SuccessWithAlreadyCustomerSignature.
                        return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripOwner.Finish.ToString(),
                            isAnyNotDelivered ? ProcessFlowConstants.actionResultCode.SuccessWithSignatureOnly :
                            TripDeliveryInfo.Instance.tripMemoInfo.Count == 0 ? ProcessFlowConstants.actionResultCode.success : ProcessFlowConstants.actionResultCode.SuccessWithAlreadyCustomerSignature);                                   
                    }
                case ProcessFlowConstants.actionResultCode.Tank:
                    {
                        // The Tank event shows the plain start confirmation, without the
                        // in-progress trip or cryo batch checks that StartTrip runs.
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowMessage, string.Empty, LNGResourceManager.Instance.GetString("StartTripConfirmationMessage"));
                    }
                default:
                    return null;
            }

        }

        private bool HasCryoBatchMateials()
        {
            // A missing CyroBatchMaterial setting gives an empty string, which is passed on to the
            // product lookup.
            var cryoBatchMaterials = ConfigurationManager.Instance.GetKeyAsStringOrDefault("LiMATrip" + @"\" + "CyroBatchMaterial","");
            var plannedItems = new DataAccessManager();
            List<int> productIntouch = DataAccessManager.GetProductIntouch(cryoBatchMaterials);
            // The planned-item query only runs when the configured materials map to at least one
            // product id. Otherwise the result is false at once.
            return productIntouch.Count>0 && plannedItems.GetPlannedItemByMaterialID(productIntouch);
        }

        /// <summary>
        /// Capture Trip Start Event
        /// </summary>
        private void CaptureTripStartEvent()
        {
            // Raises the DriverTripStart event with the shipment number as text; callers raise it
            // only once the vehicle, odometer and shift steps no longer require input.
            ParagonEventManager.Instance.GenerateEvent(Model.EventType.DriverTripStart, Convert.ToString(TripDeliveryInfo.Instance.shipmentNumber));
        }

        /// <summary>
        /// To update Trip Status
        /// </summary>
        private void StartTrip()
        {
            // Status "P" is the value the StartTrip preview event checks to refuse a second trip
            // start.
            dataAccessManager.UpdateTripStatus(TripDeliveryInfo.Instance.TripId, "P");
            NGLog.Logger().Information("Trip status changed to - P -.");
        }

        /// <summary>
        /// Populates the load data.
        /// </summary>
        private void PouplateLoadData()
        {
            // Passes the current trip id on to the trip delivery process to populate its load
            // data.
            tripDeliveryProcess.PopulateLoadData(TripDeliveryInfo.Instance.TripId);
        }
    }
}
