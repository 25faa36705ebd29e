/*
 * Routes events from the trip delivery screens to per-screen handlers and returns an
 * LNGControllerResult that tells the UI what to show next. ProcessUserEvent picks a handler by the
 * integer "who" code, and each handler branches on the "what" code and casts "data" to the shape
 * it expects. Handlers share state through the TripDeliveryInfo singleton, which holds the current
 * trip, delivery, customer and DIFOT selections, and they persist changes through
 * DataAccessManager. The serial material path sends a delivery's unresolved barcodes to the
 * server, rewrites the cylinder master on Impress backends, resolves the response and then adjusts
 * load counts. Committing or rolling back a transaction clears TripDeliveryInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.Process;
using Draravo.LiMA_NG.Common;
using System.Diagnostics;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Integration;
using System.Linq;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.ControllerHelper;
using PCL = Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Trip = Draravo.LiMA_NG.Business.Delivery.Trip;

namespace Draravo.LiMA_NG
{
    public partial class TripDeliveryController : LNGControllerBase
    {
        /// <summary>
        /// Owners of a controller result: which part of a trip screen the result is for.
        /// </summary>
        public enum TripOwner
        {
            /// <summary>
            /// Members without an initializer number from 0 in order, so Sync is 0 and Finish is 4.
            /// </summary>
            Sync,
            AuxillaryMenu,
            ProcessDeliveryWithoutScan,
            ScheduleTrip,
            Finish,
            Upload,
            CheckConnectivity,
            CryoBatchNumberRequired,
            CryoBatchConfirmation,
            EndOdometer,
            NumericOdometer,
            TripNumber,
            Trip,
            TripDelivery,
            FinalizeDeliveryComplete,
            SaveDelivery,
            UploadDelivery,
            Menu,
            Restore,
            CancelDelivery,
            CancelShipment,
            TripOwnerVehicle,
            ServiceContinueTrip,
            ServiceRetainTrip,
            SHIFT,
            // The shift screen's name for the owner of a result that ends it with its Data.
            TRIP_DELIVERY = Finish,
            // The odometer screen's name for the owner of a result that ends it with its Data.
            CommonView = Finish
        }

        /// <summary>
        /// Views of the trip screens a result is for, by name.
        /// </summary>
        public enum TripUIViewHolder
        {
            /// <summary>
            /// barcode is 0 and customerPostalCode is 13, numbering in order.
            /// </summary>
            barcode,
            confirmBarcode,
            materialNumber,
            Submit,
            Print,
            Preview,
            plantId,
            plantName,
            plantAddress,
            postalCode,
            customerNumber,
            customerName,
            customerAddress,
            customerPostalCode,
            // The manual delivery screen's names for the customer and plant fields above.
            cus_custNumber = customerNumber,
            cus_custName = customerName,
            cus_custAddress = customerAddress,
            cus_custPostal = customerPostalCode,
            w_CentreIDView = plantId,
            w_CentreNameView = plantName,
            w_CentreAddressView = plantAddress,
            w_CentrePostalView = postalCode,
            /// <summary>
            /// 13 + 9 gives 22, so SupplyQty through SingleDeliverySignScreen run from 23 to 29.
            /// </summary>
            AddMaterial = customerPostalCode + 9,
            SupplyQty,
            ReturnQty,
            BarCodeEntry,
            BarCodeConEntry,
            materialEntry,
            ConfigureSignedFormView,
            SingleDeliverySignScreen
        }

        /// <summary>
        /// Trip views ("who") that ask for interaction data.
        /// </summary>
        public enum TripUI
        {
            // The trip delivery details screen asks for its delivery's data under its own code.
            TripListView = (int)TripViews.TripDeliveryDetails,
            /// <summary>
            /// This value is fixed at 101 and does not depend on TripListView's base.
            /// </summary>
            CheckOutView = 101
        }

        /// <summary>
        /// Further trip views ("who") that ask for interaction data.
        /// </summary>
        public enum UIView
        {
            /// <summary>
            /// Values start at 120, so TripMemoListView is 121, DataCardView 122 and PlantView 123.
            /// </summary>
            DriverSignaturePageView = 120,
            TripMemoListView,
            DataCardView,
            PlantView,
            // The DIFOT summary of a trip: its screen asks under the multi-drop summary's code.
            CustomerHoldingInventoryView = SingleDeliveryController.Interaction.ProcessDIFOTSummary
        }

        /// <summary>
        /// What a trip delivery processing view asks for ("what").
        /// </summary>
        public enum TripDeliveryProccessUI
        {
            /// <summary>
            /// Values run from 140 to 145. The other explicit bases (160, 170, 180, 190, 200) keep
            /// these enums' codes apart.
            /// </summary>
            OptionsMenu = 140,
            ScanBarCodeInputView,
            ReasonCodeView,
            QuestionConfigView,
            ListViewData,
            GetBatchOutValidData
        }

        /// <summary>
        /// What the data card view asks for ("what").
        /// </summary>
        public enum DataCardUI
        {
            LoadPatientData = 160
        }

        /// <summary>
        /// Stock delivery data card views.
        /// </summary>
        public enum StockDataCardUI
        {
            /// <summary>
            /// StockDeliveryOptionsView follows as 171.
            /// </summary>
            StockDataCardView = 170,
            StockDeliveryOptionsView
        }

        /// <summary>
        /// Events of the trip delivery forms, by name as the form data keys.
        /// </summary>
        public enum TripEvents
        {
            Submit,
            Save
        }

        /// <summary>
        /// Context slots that tell the screens which state they are in.
        /// </summary>
        public enum GUIState
        {
            AdrReport = 180
        }

        /// <summary>
        /// Notifications a trip delivery processing view sends ("what").
        /// </summary>
        public enum NotificationType
        {
            ProcessActionADRPrinting = 190
        }

        /// <summary>
        /// What the trip screens ask for ("what") besides their submit.
        /// </summary>
        public enum Request
        {
            /// <summary>
            /// Values run from OK at 200 to PrintADRFromEnterTrip at 206.
            /// </summary>
            OK = 200,
            ValidationForOdometerReading,
            RequestConnectivity,
            PrintADRReport,
            DownloadTrip,
            ProcessMemoTChkADR,
            PrintADRFromEnterTrip
        }

        /// <summary>
        /// Events of a trip view.
        /// </summary>
        public static class ViewEvent
        {
            /// <summary>
            /// What the user did on the view ("what").
            /// </summary>
            public enum ActionEvents
            {
                /// <summary>
                /// Submit is 0, and the following members count up to AddUnknownMaterialToAmendLoad
                /// at 16.
                /// </summary>
                Submit,
                Print,
                PrintPreview,
                ConfigurePrinter,
                shouSPlashScreen,
                ConfigFormDeliveryTypeSelected,
                Start,
                ReturnValues,
                AmendLoadAddCylinder,
                MaterialValidate,
                MaterialNumberChange,
                ToolBarNavigation,
                Refresh,
                NavigateBack,
                ChangeSelectedItem,
                DeleteAmendLoadItem,
                AddUnknownMaterialToAmendLoad
            }
        }

        /// <summary>
        /// Batch views of the batch management controller that the trip delivery asks.
        /// </summary>
        public enum BatchControlUI
        {
            /// <summary>
            /// This takes the batch controller's own TripDelivery view value, so both controllers
            /// use one code for this view.
            /// </summary>
            BatchManagementView = BatchManagementController.BatchManagementViews.TripDelivery
        }

        /// <summary>
        /// Reads the configured backend on every access, so a configuration change shows up without
        /// recreating the controller.
        /// </summary>
        public static bool IsImpress
        {
            get
            {
                return ConfigurationManager.Instance.ConfiguredBackendType.IsImpress;
            }
        }
        /// <summary>
        /// Core business process for the configured backend, either NIPP or GenFive, chosen once in
        /// the constructor.
        /// </summary>
        IBusinessBase business;
        TripDeliveryProcess tripDeliveryProcess;

        private string config = string.Empty;
        IntegrationManager integrationManager;
        DataAccessManager dataAccessManager;
        ConfigurationController configurationController;
        ServerManagerGenFive serverManagerGenFive;
        /// <summary>
        /// Delivery model kept on the controller for handlers in the other parts of this partial
        /// class.
        /// </summary>
        Draravo.LiMA_NG.Model.Delivery deliveryData;
        BatchManagementController batchController;
        ValidateController validateController;
        DifotProcessGenFive difotProcessGenFive;
        /// <summary>
        /// The delivery that ProcessAnswerNo and CallGetSerialMaterials work on. It must be set
        /// before the serial material path runs.
        /// </summary>
        Draravo.LiMA_NG.Business.Delivery.Delivery delivery;

        //Owner IDs
        const string ownerIDGetSerials = "GetSerials";
        const string ownerIDShowDifot = "ShowDifot";
        const string ownerIDShowLifeLine = "ownerIDShowLifeLine";
        /// <summary>
        /// Owner of the end-of-shift message result built in ProcessShiftCapture.
        /// </summary>
        const string ownerIDCaptureShift = "ownerIDCaptureShift";

        /// <summary>
        /// The constructor reads the backend type once. A NIPP backend gets
        /// CoreBusinessProcessNIPP, and every other backend gets the GenFive process.
        /// </summary>
        public TripDeliveryController()
        {
            tripDeliveryProcess = new TripDeliveryProcess();
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                this.business = new CoreBusinessProcessNIPP();
            }
            else
            {
                this.business = new CoreBusinessProcessGenFive();
            }
            dataAccessManager = new DataAccessManager();
            integrationManager = new IntegrationManager();
            configurationController = new ConfigurationController();
            serverManagerGenFive = new ServerManagerGenFive();
            batchController = new BatchManagementController();
            validateController = new ValidateController();
            difotProcessGenFive = new DifotProcessGenFive();
        }

        /// <summary>
        /// Creates an instance and returns it as interface type
        /// </summary>
        /// <returns></returns>
        public static ILNGController CreateInstance()
        {
            TripDeliveryController instance = new TripDeliveryController();
            // Stores the new controller as the base class's shared instance, so each call replaces
            // the one set before.
            LNGControllerBase.instance = instance;

            return instance;
        }

        public List<Draravo.LiMA_NG.Model.Delivery> GetTripDelivery(int trip_id)
        {
            // Uses a fresh TripDeliveryProcess instead of the tripDeliveryProcess field and
            // returns the deliveries stored for the given trip id.
            return new TripDeliveryProcess().GetTripDelivery(trip_id);
        }

        /// <summary>
        /// Downloads Trip Handling Unit Mapping 
        /// </summary>
        /// <param name="shipmentNumber"></param>
        /// <returns></returns>
        public List<HandlingUnitMapping> GetTripHandlingUnits(string shipmentNumber)
        {
            return new TripDeliveryProcess().GetTripHandlingUnits(shipmentNumber);
        }

        public AuxillaryMenu GetAuxillaryMenuData()
        {
            // Builds the menu from a new business-layer Trip object, not from this controller's
            // state.
            return new Trip().GetAuxillaryMenuData();
        }

        /// <summary>
        /// Checks for Duplicate Barcode anywhere in the order
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="delNo"></param>
        /// <returns></returns>
        public static Dictionary<string, object> IsDupilicatePalletBarcode(string barcode, string delNo)
        {
            // Static so callers can check a pallet barcode against a delivery number without a
            // controller instance. The returned dictionary comes straight from the data layer.
            return DataAccessManager.IsDuplicatePalletBarcode(barcode, delNo);
        }

        #region User Manager Methods
        public int GetPrimaryKeyValue(string tableName)
        {
            // Delegates to the data layer; what the key means for a table is set there.
            return dataAccessManager.GetPrimaryKeyValue(tableName);
        }

        /// <summary>
        /// To Get the container ID based on the delivery ID and resource type
        /// </summary>
        /// <param name="delivrId"></param>
        /// <param name="resourceType"></param>
        /// <returns></returns>
        public int GetResourceKey(string tableName, string delivrId, string resourceType)
        {
            // Passes the table, delivery id and resource type through unchanged.
            return dataAccessManager.GetResourceKey(tableName, delivrId, resourceType);
        }

        public string ReasonCodeById(int reasonCodeID)
        {
            return dataAccessManager.ReasonCodeById(reasonCodeID);
        }

        #endregion

        public override void RollbackTransaction()
        {
            // After the base rollback, the shared trip info is cleared if it exists, and listeners
            // hear that the controller is no longer active.
            base.RollbackTransaction();
            TripDeliveryInfo.Instance?.ClearInfo();
            FireControllerStatusChange(false);

        }
        public override void CommitTransaction()
        {
            // Follows the same sequence as rollback, so the next trip starts with empty
            // TripDeliveryInfo either way.
            base.CommitTransaction();
            TripDeliveryInfo.Instance?.ClearInfo();
            FireControllerStatusChange(false);
        }

        /// <summary>
        /// Every call returns null when "who" matches no branch or a handler throws, so callers
        /// must handle a null result.
        /// </summary>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, object data)
        {
            try
            {
                // Dispatches on the screen code. Asynchronous handlers are awaited, so their
                // exceptions also reach the catch below.
                if (who == 0)
                    return await ProcessEnterTripNumber(what, data);
                else if (who == 2)
                    return await ProcessTripSelection(what, data);
                else if (who == 6)
                    return ProcessTripSelectVehicle(what, data);
                else if (who == 41)
                    return ProcessRSPTripEnterVehicle(what, data);
                else if (who == 7)
                    return await ProcessAmendLoad(what, data);
                else if (who == 12)
                    return ProcessMemoCreate(what, data);
                else if (who == 21)
                    return ProcessMemoView(what, data);
                else if (who == 1)
                    return await ProcessBeginOdometer(what, data);
                else if (who == 3)
                    return await ProcessEndOdometer(what, data);
                else if (who == 4)
                    return ProcessTripPreview(what, data);
                else if (who == 5)
                    return ProcessTripDeliveryDetails(what, data);
                else if (who == 39)
                    return ProcessHomeCareDetails(what, data);
                else if (who == 38)
                    return ProcessCustomerHoldings(what, data);
                else if (who == 8)
                    return await ProcessSchduleTrip(what, data);
                else if (who == 9)
                    return ProcessConfigureFormType(what, data);
                else if (who == 10)
                    return await ProcessConfigForm(what, data);
                else if (who == 37)
                    return await ProcessquestionnaireForm(what, data);
                else if (who == 11)
                    return await ProcessConfigFormFinalise(what, data);
                else if (who == 15)
                    return await ProcessAddDelivery(what, data);
                else if (who == 16)
                    return ProcessCreateCustomerDelivery(what, data);
                else if (who == 17)
                    return ProcessCreateStockDelivery(what, data);
                else if (who == 13)
                    return ProcessUkLifeLine(what, data);
                else if (who == 14)
                    return ProcessUsHealthCare(what, data);
                else if (who == 18)
                    return ProcessTripCustomerDetails(what, data);
                else if (who == 19)
                    return ProcessMemoReply(what, data);
                else if (who == 22)
                    return await ProcessSelectDate(what, data);
                else if (who == 20)
                    return await ProcessTripDeliveryProcessing(what, data);
                else if (who == 23)
                    return ProcessChangePurchaseOrder(what, data);
                else if (who == 24)
                    return ProcessAddICCItemManually(what, data);
                else if (who == 25)
                    return ProcessAddMaterial(what, data);
                else if (who == 26)
                    return ProcessSelectMaterial(what, data);
                else if (who == 29 || who == (int)UIView.CustomerHoldingInventoryView)
                    return ProcessDIFOTSummery(what, data);
                else if (who == 27)
                    return ProcessComplaintCode(what, data);
                else if (who == 35)
                    return await ProcessShiftCapture(what, data, true);
                else if (who == 36)
                    return await ProcessShiftCapture(what, data, false);
            }
            catch (Exception ex)
            {
                // Logs the exception and falls through to return null instead of rethrowing.
                ex.NGLog("Exception");
            }

            return null;
        }

        LNGControllerResult ProcessHomeCareDetails(int what, object data)
        {
            // "what" 20 goes back to the trip to-do list.
            if (what == 20)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.ShowTripToDoListScreen);
            }
            else if (what == 75)
            {
                // Before opening the delivery list, clears the from-processing flag and stores the
                // trip's deliveries in the context slot keyed by the same result code the screen
                // is opened with.
                TripDeliveryInfo.Instance.IsFromTripProcessing = false;
                SetContext((int)ProcessFlowConstants.actionResultCode.ShowTripDeliveryListScreen, GetTripDelivery(TripDeliveryInfo.Instance.TripId));
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.ShowTripDeliveryListScreen);
            }
            else if (what == 98)
            {
                // "what" 98 clears the from-schedule flag and opens the trip intermediate page.
                TripDeliveryInfo.Instance.isFromTripSchedule = false;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.ShowTripIntermediatePage);

            }
            else if (what == 24)
            {
                // "what" 24 starts a delivery. It resolves the stored delivery number to its
                // database id and resets the temporary barcode count, then asks the flow to check
                // whether serial materials must be downloaded.
                var delData = dataAccessManager.GetDeliveryDataByNumber(TripDeliveryInfo.Instance.DeliveryNumber, false);
                TripDeliveryInfo.Instance.DeliveryId = delData.id;
                TripDeliveryInfo.Instance.tempBarcodeCount = 0;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "StartDelivery", ProcessFlowConstants.actionResultCode.CheckIfSerialMaterialDownlaodReq);
            }
            // Any other "what" gets the default result.
            return GetControllerResult();
        }
        LNGControllerResult ProcessCustomerHoldings(int what, object data)
        {
            // Starts a delivery the same way as the home care screen's "what" 24.
            if (what == 24)
            {
                var delData = dataAccessManager.GetDeliveryDataByNumber(TripDeliveryInfo.Instance.DeliveryNumber, false);
                TripDeliveryInfo.Instance.DeliveryId = delData.id;
                TripDeliveryInfo.Instance.tempBarcodeCount = 0;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "StartDelivery", ProcessFlowConstants.actionResultCode.CheckIfSerialMaterialDownlaodReq);
            }
            else if (what == 20)
            {
                // "what" 20 switches back to the trip screen.
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.SwitchToTripScreen);
            }
            else if (what == 99)
            {
                // "what" 99 looks up the current delivery so its customer id can be stored for the
                // customer inventory flow started here.
                var delData = dataAccessManager.GetDeliveryDataByNumber(TripDeliveryInfo.Instance.DeliveryNumber, false);
                TripDeliveryInfo.Instance.isFromTripSchedule = false;
                TripDeliveryInfo.Instance.CustomerId = delData.customer_id;
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, "CustomerInventoryFlowCtrl", ProcessFlowConstants.actionResultCode.HandleCustomerInventory);

            }

            return GetControllerResult();
        }
        /// <summary>
        /// Screens 35 and 36 share this handler: isStartShiftScreen is true for start of shift and
        /// false for end of shift.
        /// </summary>
        async Task<LNGControllerResult> ProcessShiftCapture(int what, object data, bool isStartShiftScreen = false)
        {
            if (what == 0)
            {
                // The date comes in as data, goes through a string and is parsed with the current
                // culture, so an unparsable value throws out to ProcessUserEvent.
                var dateEnteredByUser = Convert.ToDateTime(Convert.ToString(data));
                var currDate = DateTime.Now;
                var trip = dataAccessManager.GetTripDetails(TripDeliveryInfo.Instance.TripId);
                var tripStartTime = Convert.ToDateTime(trip.trip_start_time);
                var configKey = "LiMATrip\\CaptureShiftDateTimeValidation";
                // Date checks apply only when this configuration key is true; when it is missing
                // or false, any entered date is accepted.
                var isValidationEnabled = ConfigurationManager.Instance.GetKeyAsBoolOrDefault(configKey,false);

                if (isStartShiftScreen) // Start Shift
                {
                    // The start-of-shift window runs from 14 hours before the trip start to 1 hour
                    // after it. For example, with a trip starting at 08:00, 18:00 the day before
                    // and 09:00 are accepted, but 09:30 is rejected.
                    if (isValidationEnabled && (tripStartTime.Subtract(new TimeSpan(14, 0, 0)) > dateEnteredByUser || dateEnteredByUser > tripStartTime.AddHours(1)))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("ShiftCaptureErrorMessage"));
                    }
                    // The shift time is stored before the trip start event is captured, then the
                    // flow moves on to the to-do list.
                    dataAccessManager.UpdateShiftDateTime(dateEnteredByUser);
                    CaptureTripStartEvent();
                    return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, TripDeliveryController.TripOwner.Finish.ToString(), (int)ProcessFlowConstants.actionResultCode.ShowTripToDoListScreen);
                }
                else // End Ship
                {
                    var shiftDateTimeString = Convert.ToDateTime(trip.shiftDateTime);
                    // The end-of-shift window runs from the trip start to 24 hours after the
                    // current time.
                    if (isValidationEnabled && (dateEnteredByUser < tripStartTime || dateEnteredByUser > currDate.AddHours(24)))
                    {
                        // If the date is out of range, the user gets a message rather than an
                        // error. It carries the current time under CaptureShiftDateTime, the key
                        // that "what" 88 reads back to store as the shift end.
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowMessage,
                            Data = new Dictionary<string, object>
                            {
                                { "message", LNGResourceManager.Instance.GetString("ShiftEndErrorMessage") },
                                { "CaptureShiftDateTime", currDate }
                            },
                            Owner = ownerIDCaptureShift
                        };
                    }
                    else
                        dataAccessManager.UpdateShiftDateTime(dateEnteredByUser);
                        // Only a date that passes the check is stored before the trip is uploaded.
                        return await UploadTripToServer();
                }
            }

            else if (what == 88)
            {

                try
                {
                    this.FireProgressUpdate(LNGResourceManager.Instance.GetString("waitMsg"));
                    var dataShiftEndTime = data as Dictionary<string, object>;
                    var shiftEndTimeInDataBase = Convert.ToDateTime(dataShiftEndTime["CaptureShiftDateTime"]);

                    dataAccessManager.UpdateShiftDateTime(shiftEndTimeInDataBase);
                    return await UploadTripToServer();
                }
                catch (Exception ex)
                {
                    ex.NGLog("Failed to capture shift end or error occured during trip upload.");
                    // Any failure while storing or uploading becomes a trip upload error message.
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, string.Empty, LNGResourceManager.Instance.GetString("ermsgTripUploading"));
                }
                finally
                {
                    // Clears the progress indicator on success and on failure.
                    this.FireProgressUpdate(null);
                }
            }
            return GetControllerResult();
        }

        LNGControllerResult ProcessAnswerNo(object data)
        {
            var owner = data as string;
            // The delivery and its raw data must both be set; otherwise even the serial owner ends
            // up in the exception below.
            if (owner == ownerIDGetSerials && delivery != null && delivery.RawDeliveryData != null)
            {
                // If the user doesn't want to download serial materials we should only mark the Delivery as ready for upload.
                dataAccessManager.UpdateSerialMaterialSync(delivery.RawDeliveryData.id, (int)DataAccessManager.SerialMaterialSyncDefinitions.DONE);
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, "", "GetSerialAnswerNo");
            }

            // Any other owner or state throws, naming the owner that sent the answer.
            throw new InvalidOperationException("Unexpected 'AnswerNo' event from owner ID " + owner);
        }

        async Task<LNGControllerResult> ProcessAnswerYes(object data)
        {
            var owner = data as string;
            if (owner == ownerIDGetSerials)
            {
                // A yes for the serial question starts the download, with its progress indicator
                // shown.
                return await CallGetSerialMaterials();
            }

            throw new InvalidOperationException("Unexpected 'AnswerYes' event from owner ID " + owner);
        }

        async Task<LNGControllerResult> CallGetSerialMaterials(bool showProgressBar = true)
        {
            try
            {
                // Only barcodes the delivery has not yet resolved are sent. With none, the method
                // skips the server and returns DoNothingResult.
                List<string> barcodeList = delivery.GetUnresolvedICC();

                if (barcodeList.Count > 0)
                {
                    if (showProgressBar)
                        this.FireProgressUpdate(LNGResourceManager.Instance.GetString("msgSAPSerialMaterialSync"));

                    LNGControllerResult lNGControllerResult = new LNGControllerResult();


                    // With no connection, the error result goes back before any server call; the
                    // finally block still clears progress.
                    if (!integrationManager.CheckForConnectivity())
                    {
                        return new LNGControllerResult()
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("InternetConnectionErrMsg"),
                        };
                    }
                    object response = await ServerManagerFactory.Instance.Manager.GetSerialMaterials(new SerialMaterialRequest() { Barcodes = barcodeList });
                    // Impress responses must be a CylinderLookupResponse. Their containers are
                    // written to the local cylinder master and get batch ids before resolution.
                    if (IsImpress)
                    {
                        var serialMastersResponse = response as CylinderLookupResponse;
                        serialMastersResponse.Response.Containers = UpdateCylinderMaster(serialMastersResponse.Response.Containers);
                    }

                    // The resolver matching the configured backend turns the response into the
                    // result that goes back to the screen.
                    lNGControllerResult = await new ResolveSerialMaterialManager(ConfigurationManager.Instance.ConfiguredBackendType).
                        SerialMaterialResolver.ResolveGetSerialMaterialCallAsync(response, delivery);

                    if (lNGControllerResult.Result.Equals(LNGControllerResult.ResultCode.ReloadUI))
                    {
                        var modifiedData = lNGControllerResult.Data as Dictionary<string, object>;

                        // When the resolver asks for a UI reload with load table changes, each
                        // changed item moves the load count by 1 for a supply or by -1 for a
                        // return (is_return 1), then negative load items are handled in one call.
                        if (modifiedData.ContainsKey("UpdateLoadTable"))
                        {
                            var loadData = modifiedData["UpdateLoadTable"] as List<DeliveryItemActual>;
                            foreach (var item in loadData)
                                dataAccessManager.UpdateLoadItem(string.Empty, (item.is_return == 1) ? -1 : 1, item.material_id);
                            dataAccessManager.SetNegativeLoadItems();
                        }
                    }

                    return lNGControllerResult;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing delivery or an unexpected response type,
                // becomes a GetSerial result owned by FailureInSerialMaterial with a formatted
                // failure reason.
                ex.NGLog("Failed to call GetSerialMaterials interface");
                var lNGControllerResult = new LNGControllerResult();
                lNGControllerResult.Result = LNGControllerResult.ResultCode.GetSerial;
                lNGControllerResult.Owner = "FailureInSerialMaterial";
                lNGControllerResult.Data = string.Format(
                    LNGResourceManager.Instance.GetString("FailedDownloadingReason"),
                    "GetSerialMaterials interface call failed!");
                return lNGControllerResult;
            }
            finally
            {
                // Runs on every path, including the empty-barcode and offline returns.
                if (showProgressBar)
                    this.FireProgressUpdate(null);
            }

            // Reached only when there were no unresolved barcodes.
            return LNGControllerResult.DoNothingResult;
        }
        private Draravo.LiMA_NG.Model.DT_CylinderResponseContainer[] UpdateCylinderMaster(Draravo.LiMA_NG.Model.DT_CylinderResponseContainer[] barcodeMaterials)
        {
            List<CylinderMaster> cylinderMastersData = new List<CylinderMaster>();
            // The starting key for new master rows. Each new row gets the next value by
            // pre-increment, so if this returns 50, new rows get 51, 52 and so on.
            var primaryKey = dataAccessManager.GetPrimaryKeyValue(nameof(CylinderMaster));
            var allBarcodeMaterials = barcodeMaterials;
            // Existing masters are read once and matched by serial number, so a known serial keeps
            // its id and its row is rewritten.
            var cylinderMasterRetrieved = dataAccessManager.GetCylinderStatusData();
            int cylinderMasterId;
            CylinderMaster cylinderMasterToUpdate = null;
            // allBarcodeMaterials refers to the same array, so the batch ids set in this loop
            // change the caller's containers.
            foreach (var item in barcodeMaterials)
            {
                // Containers without a material number are skipped: they get no master row and no
                // batch id.
                if (string.IsNullOrEmpty(item.MaterialNumber))
                    continue;
                cylinderMasterToUpdate = cylinderMasterRetrieved.FirstOrDefault(x => x.serial_number == item.SerialNumber);
                if (cylinderMasterToUpdate != null)
                {
                    cylinderMasterId = cylinderMasterToUpdate.id;
                }
                else
                {
                    cylinderMasterId = ++primaryKey; // add a record to master, if serial number might not have been downloaded earlier
                }
                CylinderMaster CylinderData = new CylinderMaster
                {
                    id = cylinderMasterId,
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
                    chgtimestamp = DateTime.Now.ToString(),
                };
                // Container type codes 01, 04 and 08 become "BUN"; 02, 05, 06, 07, 32 and 33
                // become "CYL"; every other code, including null, becomes "PAL".
                if (CylinderData.container_type == "01" || CylinderData.container_type == "04" || CylinderData.container_type == "08")
                {
                    CylinderData.container_type = "BUN";
                }
                else if (CylinderData.container_type == "02" || CylinderData.container_type == "05" || CylinderData.container_type == "06" ||
                    CylinderData.container_type == "07" || CylinderData.container_type == "32" || CylinderData.container_type == "33")
                {
                    CylinderData.container_type = "CYL";
                }
                else //Pal 
                {
                    CylinderData.container_type = "PAL";
                }

                cylinderMastersData.Add(CylinderData);
                // Links the container to its master row through batch_id, which the resolver can
                // then use.
                allBarcodeMaterials.Where(x => x.SerialNumber == CylinderData.serial_number).First().batch_id = CylinderData.id;
            }
            // Master rows are written in one call, and only when at least one container had a
            // material number.
            if (cylinderMastersData.Count > 0)
            {
                dataAccessManager.ProcessCylinderStatus(cylinderMastersData);
            }
            return allBarcodeMaterials;
        }
        /// <summary>
        /// Process DIFOT Summery ui events
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        LNGControllerResult ProcessDIFOTSummery(int what, object data)
        {
            // "what" 0 submits the DIFOT selection. It hides the DIFOT screen, marks items as
            // selected so the signature comes next, and keeps the list in TripDeliveryInfo.
            if (what == 0)
            {
                var tripDeliveryInfo = TripDeliveryInfo.Instance;
                tripDeliveryInfo.ShowDifot = false;
                tripDeliveryInfo.DifotDoneShowSignature = true;
                tripDeliveryInfo.IsDifotItemSelected = true;
                tripDeliveryInfo.DifotItems = data as List<DifotItem>;
                // The chosen reason codes go to the planned items, which the delivery's upload reads.
                tripDeliveryInfo.DifotItems.ForEach(item => dataAccessManager.UpdateDifotForPlannedItem(item.ReasonCodeId, item.PlannedItemId));

                // The flow continues as a new instance once the reason codes are stored.
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.NewInstance);
            }
            else if (what == 20)
            {
                // "what" 20 resets the items passed in and asks the flow to reset the instance.
                difotProcessGenFive.ResetDifotItems(data as List<DifotItem>);
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, string.Empty, ProcessFlowConstants.actionResultCode.ResetInstance);
            }
            else if (what == 84)
            {
                // "what" 84 sets reason codes without leaving the screen and returns the updated
                // list.
                return UpdateReasonCodeForAllItems(data as Dictionary<string, object>);
            }
            // Unknown codes return null here, not DoNothingResult, which ProcessUserEvent passes
            // on unchanged.
            return null;
        }

        LNGControllerResult UpdateReasonCodeForAllItems(Dictionary<string, object> data)
        {
            // All five keys must be present, since the indexer throws for a missing key. The
            // selected code must also exist in dataModel for the ID lookup to succeed.
            var selctdCode = data["selctdCode"] as string;
            // A missing or non-bool flag counts as false, so only one row is updated.
            var applyForAll = (data["applyForAll"] as bool?).GetValueOrDefault();
            // A non-int value becomes row 0. For example, a value of 2 updates the third item in
            // the list.
            var lastSelectedRow = (data["lastSelectedRow"] as int?).GetValueOrDefault();
            var difotItems = data["difotItemsList"] as List<DifotItem>;
            var dataModel = data["dataModel"] as List<ReasonCodeModel>;
            if (applyForAll)
            {
                foreach (var item in difotItems)
                {
                    item.ReasonCode = selctdCode;
                    // Each item gets the code text and the ID of the first reason code model with
                    // that text.
                    item.ReasonCodeId = dataModel.FirstOrDefault(x => x.reasonCode == selctdCode).ID;
                }
            }
            else
            {
                difotItems[lastSelectedRow].ReasonCode = selctdCode;
                difotItems[lastSelectedRow].ReasonCodeId =
                    dataModel.FirstOrDefault(x => x.reasonCode == selctdCode).ID;
            }
            // The same list objects, now changed, go back in an Ok result so the screen can redraw
            // them.
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, difotItems);
        }

        LNGControllerResult ProcessSelectMaterial(int what, object data)
        {
            // "what" 66 and 67 look up a material's number and description, and 13 fetches the
            // planned delivery items; each gets the data as a dictionary.
            if (what == 66)
            {
                return GetMaterialNumberById(data as Dictionary<string, object>);
            }
            else if (what == 67)
            {
                return GetMaterialDescription(data as Dictionary<string, object>);
            }
            else if (what == 13)
            {
                return GetDeliveryItemPlanned(data as Dictionary<string, object>);
            }
            return LNGControllerResult.DoNothingResult;
        }

        private LNGControllerResult GetConfiguration()
        {
            // True only when DeliverCylinder/ConfirmKeyedSerial is "Yes", meaning a keyed serial
            // must be entered twice.
            bool isConfirmRequired = ConfigurationManager.Instance.checkByKeyInSection(
               "DeliverCylinder",
               "ConfirmKeyedSerial",
               "Yes");
            // True when EnterCylinder/ProdCodeType is "Num", which opens the material keypad in
            // number mode.
            bool materialKeypadInNumberMode = ConfigurationManager.Instance.checkByKeyInSection(
            "EnterCylinder",
            "ProdCodeType",
            "Num");
            var configToShare = new Dictionary<string, object>
            {
                { "ToggleKeypad" , tripDeliveryProcess.isNumericKeyReq() },
                { "isConfirmRequired" , isConfirmRequired },
                { "ToggleMaterialKeypad" , materialKeypadInNumberMode },
            };
            return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, configToShare);
        }


        LNGControllerResult ProcessChangePurchaseOrder(int what, object data)
        {
            // "what" 13 loads the current purchase order number and 0 saves a new one.
            if (what == 13)
            {
                return GetPurchaseOrderNumber();
            }
            else if (what == 0)
            {
                return ProcessPurchaseOrderNumber(data as Dictionary<string, object>);
            }
            return LNGControllerResult.DoNothingResult;
        }

        LNGControllerResult ProcessPurchaseOrderNumber(Dictionary<string, object> data)
        {
            string poNo = data["PurchaseOrderNumber"] as string;
            // Writes the number to the database, then updates the cached trip delivery details so
            // screens reading TripDeliveryInfo show the new number without reloading.
            dataAccessManager.UpdatePurchaseOrderNumber(poNo, TripDeliveryInfo.Instance.DeliveryId);
            foreach (var del in TripDeliveryInfo.Instance.tripDeliveryDetails.Where(x => x.id == TripDeliveryInfo.Instance.DeliveryId))
            {
                del.purchase_order_number = poNo;
            }

            return LNGControllerResult.OkResult;
        }
        LNGControllerResult GetPurchaseOrderNumber()
        {
            // Reads the number for the current delivery id in TripDeliveryInfo and returns it
            // under PurchaseOrderNumber, the same key that ProcessPurchaseOrderNumber reads.
            string poNumber = dataAccessManager.GetPurchaseOrderNumber(TripDeliveryInfo.Instance.DeliveryId);
            var result = Convert.ToInt32(LNGControllerResult.ResultCode.Ok);
            var configToShare = new Dictionary<string, object>
            {
                {  "PurchaseOrderNumber" , poNumber },
            };
            return GetControllerResult((LNGControllerResult.ResultCode)result, null, configToShare);
        }

        async Task<LNGControllerResult> ProcessSelectDate(int what, object data)
        {

            // Only a submit ("what" 0) is handled, with the data as a dictionary. Every other code
            // does nothing.
            if (what == 0)
            {
                return await ProcessSelectDateOnSubmit(data as Dictionary<string, object>);
            }

            return LNGControllerResult.DoNothingResult;
        }
    }
}
