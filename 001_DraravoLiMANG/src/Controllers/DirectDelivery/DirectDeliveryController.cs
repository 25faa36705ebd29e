/*
 * Runs the direct delivery screens. The user enters a delivery or reference number and then
 * planned supply and return quantities. They scan or key cylinders and materials on the supply and
 * return tabs, then finalize with a signature and printing, and can also list and edit stored
 * deliveries. ProcessUserEvent, ValidateUserInput and GetContext route each call by view id to
 * per-view handlers, which answer with an LNGControllerResult telling the view to show an error or
 * question, switch, reload or finish the flow step. A question carries an owner id that the view
 * sends back as the data of AnswerYes or AnswerNo, so the matching follow-up runs.
 * BeginTransaction must run first: it reads the configuration flags and builds the shared contexts
 * the handlers read and change, and CommitTransaction or RollbackTransaction drop them again.
 */
using Android.Graphics;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Business.Delivery;
using Draravo.LiMA_NG.Business.ParagonEventHandler;
using Draravo.LiMA_NG.Business.Transaction;
using Draravo.LiMA_NG.Business.Utilities;
using Draravo.LiMA_NG.ControllerHelper;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Delivery = Draravo.LiMA_NG.Business.Delivery.Delivery;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Controllers.DirectDelivery
{
    /// <summary>
    /// Controller for Direct Delivery process.
    /// </summary>
    public class DirectDeliveryController : LNGControllerBase
    {
        #region Private fields holding the user input data

        /// <summary>
        /// Holds the working state of the main view: the loaded Delivery, the active tab, the empty
        /// indicator, the last entered product and quantity, the last SmartBarcode and the item
        /// selections. Nearly every handler reads or writes it, so it is built in BeginTransaction
        /// and set to null on commit or rollback.
        /// </summary>
        private DirectDeliveryMainContext mainViewContext;
        /// <summary>
        /// Planned supply and return quantities plus the two ask flags. CheckSupplyReturnQuantity
        /// compares scans against these values. They come from the loaded delivery, from the
        /// planned items (paperless) or from the quantity screen, and all three paths also write
        /// the same numbers into the delivery.
        /// </summary>
        private EnterQuantityContext enterQuantityContext;
        /// <summary>
        /// Numbers typed on the first screen. Besides feeding that view, they are reused to reload
        /// the delivery after selected items are deleted and as the key of the paperless Paragon
        /// event in GenerateTransaction.
        /// </summary>
        private EnterRefNumContext enterRefNumContext;
        /// <summary>
        /// Holds only the deliveries selected in the list view between the delete or status
        /// question and its answer. The list itself is queried fresh in GetContext.
        /// </summary>
        private ViewDeliveriesContext viewDeliveriesContext;

        private bool cfgAskForReference;
        private bool cfgAskForDeliveyNbr;
        /// <summary>
        /// Kept as the raw configuration string, empty when the key is missing. The handlers
        /// compare it with the Question and No constants only, so any other value lets finished or
        /// cancelled deliveries be reopened without a blocking error.
        /// </summary>
        private string cfgAllowChgAfterReceipt;
        /// <summary>
        /// Both ask-quantity flags are copied into enterQuantityContext. There they decide whether
        /// scans and manual entries on the supply or return tab are checked against the planned
        /// quantity.
        /// </summary>
        private bool cfgAskForQuantitySupply;
        private bool cfgAskForQuantityReturn;
        /// <summary>
        /// When true, an ICC_1_1 barcode scanned on the return tab goes straight to the temp tag
        /// question. Otherwise it depends on the delivery number lying in the configured range.
        /// </summary>
        private bool cfgIsTemptagAllowed;
        /// <summary>
        /// Copied into the main context, where GeneratePrintReceipt stores the signature and
        /// receipt images only when it is set.
        /// </summary>
        private bool cfgIsSignatureCaptureEnabled;
        private bool cfgDirectDeliveryBatchKey;
        private bool cfgAskForBatchNbr;
        /// <summary>
        /// cfgVarVolAllowed and cfgVarVolInDDAllowed must both be true, together with the supply
        /// tab and a batch-managed product, before a new ICC item is handed back as EnterVarVol
        /// instead of being added.
        /// </summary>
        private bool cfgVarVolAllowed;
        private bool cfgVarVolInDDAllowed;
        /// <summary>
        /// Set to true when the Impress validator accepts scanned content in
        /// MainView_ProcessBarcodeScan. It is passed to SmartBarcode.Create for the tuple form of
        /// the barcode.
        /// </summary>
        public bool isFromScan;
        /// <summary>
        /// Decides the answer to OnSupplyReturnQuantityChange: OkResult when set, DoNothingResult
        /// otherwise.
        /// </summary>
        private bool cfgFullEmptyKey;
        /// <summary>
        /// When set, a scan goes to the quantity check whatever its barcode type, skipping the
        /// entry point type matching in MainView_ProcessBarcodeScan.
        /// </summary>
        private bool isSmartDetectionEnabled;
        /// <summary>
        /// When false, an ICC_1_0 barcode whose product is unknown and that came from the non-ICC
        /// entry point is added as a plain material with quantity 1 instead of as an ICC item.
        /// </summary>
        private bool isSeialNoValidated;
        /// <summary>
        /// When set, the same barcode may appear once on the supply tab and once on the return tab
        /// after a confirmation. When clear, any earlier occurrence in this delivery blocks it.
        /// </summary>
        private bool isMultipleScanAllowed;
        /// <summary>
        /// When false, AddICC and the ICC input validation refuse a barcode that already belongs to
        /// a different delivery number.
        /// </summary>
        private bool isMultipleDeliverAllowed;
        #endregion

        #region Private dialog owner ids

        /// <summary>
        /// Owner ids are sent as the Owner of a ShowQuestion result and come back as the data of
        /// AnswerYes or AnswerNo, where the handlers compare them as strings. The same id can mean
        /// different things per view: CancelDelivery reopens a delivery on the first screen but
        /// cancels it on the main view.
        /// </summary>
        private const string ownerIDCancelDelivery = "CancelDelivery";
        private const string ownerIDGetSerials = "GetSerials";
        private const string ownerIDDeliveryExists = "DeliveryExists";
        private const string ownerIDSave = "Save";
        private const string ownerIDConfirmDeleteSelectedItems = "ConfirmDeleteSelectedItems";
        /// <summary>
        /// One shared data access instance, used by most database calls here. Some methods create
        /// their own DataAccessManager instead.
        /// </summary>
        private Draravo.LiMA_NG.DataAccess.DataAccessManager dataAcessManager = new DataAccessManager();
        private const string ownerIDTempTag = "TempTag";
        private const string ownerIDEnterNonICCAcceptUnknown = "EnterNonICCAcceptUnknown";
        private const string ownerIDWannaPrint = "WannaPrint";
        private const string ownerIDPrintPreview = "PrintPreview";
        private const string ownerIDDeleteDeliveries = "DeleteDeliveries";
        private const string ownerIDChangeDeliveryStatus = "ChangeDeliveryStatus";
        private const string ownerIDAcceptUnknownMaterial = "AcceptUnknownMaterial";
        /// <summary>
        /// A Yes answer for this owner adds the ICC anyway through
        /// AddICCContinueAfterBarcodeDuplicationCheck, skipping the duplicate checks of AddICC.
        /// </summary>
        private const string ownerAllowDuplicateBarcode = "AllowDuplicateBarcode";
        /// <summary>
        /// A Yes answer resumes a scan after CheckSupplyReturnQuantity. The ManualNICC owner
        /// instead adds the last entered product and quantity as a manual entry.
        /// </summary>
        private const string ownerQuantityExceeds = "QuantityExceeds";
        private const string ownerQuantityExceedsManualNICC = "ownerQuantityExceedsManualNICC";
        private const string ownerIDSaveSearchDeliveries = "SaveSearchDeliveries";

        #endregion

        #region LNGControllerBase implementation


        /// <summary>
        /// Enumeration of the states of the main view.
        /// </summary>
        /// <summary>
        /// The views of this controller, by the names the enter reference number screen uses.
        /// </summary>
        public static class ControllerViews
        {
            public const int EnterRefNumView = (int)Constants.DirectDeliveryViews.EnterRefNumView;
        }

        /// <summary>
        /// The commands of the enter reference number screen, as this controller's direct delivery
        /// events; visiting the transactions has no event of its own here.
        /// </summary>
        public static class CommandId
        {
            public const int CONTINUE = (int)Constants.DirectDeliveryEvents.Ok;
            public const int CANCEL = (int)Constants.DirectDeliveryEvents.BackButtonPressed;
            public const int BACK = (int)Constants.DirectDeliveryEvents.BackSearchDeliveriesPressed;
            public const int SCAN = (int)Constants.DirectDeliveryEvents.BarcodeScanned;
            public const int VISITTRANSACTION = (int)Constants.DirectDeliveryEvents.ListItemClick;
        }

        /// <summary>
        /// The tabs of the main view. The active tab sets is_return and the planned quantity checks
        /// of every new item, and scans on the finalize tab are refused. It starts as
        /// STATE_UNDEFINED after BeginTransaction and for each delivery opened on the first screen,
        /// until a tab event changes it.
        /// </summary>
        public enum ScreenTabs
        {
            STATE_UNDEFINED,
            STATE_SUPPLY,
            STATE_RETURN,
            STATE_FINALIZE
        }
        /// <summary>
        /// Returns the delivery currently processed by the main view.
        /// </summary>
        /// <param name="key">
        /// Index of the model object, this parameter is used to get the corresponding model object directly.
        /// </param>
        /// <returns>
        /// Returns the current delivery.
        /// </returns>
        public override Task<Object> GetModel(Object key)
        {
            // The key is ignored; the task only returns whatever delivery the main context holds.
            return Task.Run<Object>(() => this.mainViewContext.Delivery);
        }
        /// <summary>
        /// Process user event to perform the requested action on Controller.
        /// </summary>
        /// <param name="who"></param>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override async Task<LNGControllerResult> ProcessUserEvent(int who, int what, Object data)
        {
            // The view and event ids are cast to their enums so the log shows names instead of
            // numbers.
            NGLog.Logger().Information($"Processing user event: who=[{(Constants.DirectDeliveryViews)who}], what=[{(Constants.DirectDeliveryEvents)what}], data=[{data}]");

            // Dispatch is by the view id in who. Each view handler then branches on the event id
            // in what and throws on events it doesn't expect.
            if (who == (int)Constants.DirectDeliveryViews.EnterRefNumView)
            {
                return await ProcessEnterRefNumViewEvent(what, data);
            }
            if (who == (int)Constants.DirectDeliveryViews.EnterQuantityView)
            {
                return await ProcessEnterQuantityViewEvent(what, data);
            }
            if (who == (int)Constants.DirectDeliveryViews.MainView)
            {
                return await ProcessMainViewEvent(what, data);
            }
            if (who == (int)Constants.DirectDeliveryViews.ViewDeliveriesView)
            {
                return await ProcessViewDeliveriesEvent(what, data);
            }

            // Views without a handler here fall back to the base controller's default processing.
            return ProcessUserEventDefault(who, what, data);
        }

        /// <summary>
        /// Gets if the user input is valid and could it be processed.
        /// </summary>
        /// <param name="who"></param>
        /// <param name="what"></param>
        /// <returns>
        /// ControllerResult object.
        /// </returns>
        public override LNGControllerResult ValidateUserInput(int who, object what)
        {
            NGLog.Logger().Information($"Validating user input: who=[{(Constants.DirectDeliveryViews)who}], what=[{what}]");

            if (who == (int)Constants.DirectDeliveryViews.EnterRefNumView)
            {
                return ValidateEnterRefNumUserInput(what);
            }
            if (who == (int)Constants.DirectDeliveryViews.EnterQuantityView)
            {
                return ValidateEnterQuantityUserInput(what);
            }
            if (who == (int)Constants.DirectDeliveryViews.EnterICCView)
            {
                // The ICC and non-ICC validators are asynchronous while this override returns
                // synchronously, so they are run on a pool thread and waited for with Result.
                return Task.Run(async () => await ValidateEnterICCUserInput(what)).Result;
            }
            if (who == (int)Constants.DirectDeliveryViews.FinalizeView)
            {
                return ValidateFinalizeUserInput(what);
            }
            if (who == (int)Constants.DirectDeliveryViews.EnterNonICCView)
            {
                return Task.Run(async () => await ValidateEnterNonICCUserInput(what)).Result;
            }
            // Views not listed here, and the main view among them, always validate as OK.
            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Getter method is called by a view to fill out the view.
        /// </summary>
        /// <param name="who"></param>
        /// <returns>
        /// Returns Context object.
        /// </returns>
        public override object GetContext(int who)
        {
            if (who == (int)Constants.DirectDeliveryViews.EnterRefNumView)
            {
                return this.enterRefNumContext;
            }
            if (who == (int)Constants.DirectDeliveryViews.EnterQuantityView)
            {
                return this.enterQuantityContext;
            }
            if (who == (int)Constants.DirectDeliveryViews.MainView)
            {
                return this.mainViewContext;
            }
            if (who == (int)Constants.DirectDeliveryViews.ViewDeliveriesView)
            {
                // The delivery list is queried from the database on each call, so deletions and
                // status changes show up after ReloadUI or RefreshUI. viewDeliveriesContext is not
                // returned here; it only keeps the selection.
                var dataAccessManager = new DataAccessManager();
                return dataAccessManager.GetDirectDeliveryDetails();
            }

            // Any other view id, including the entry point id read while scanning, is answered by
            // the base controller.
            return base.GetContext(who);
        }

        /// <summary>
        /// Retrieves the Controller name.
        /// </summary>
        /// <returns></returns>
        protected override string GetName()
        {
            return "DirectDeliveryController";
        }

        /// <summary>
        /// Begins the transaction.
        /// </summary>
        public override void BeginTransaction()
        {
            // The base transaction starts first; then every configuration flag is read once and
            // cached for the rest of the transaction.
            base.BeginTransaction();

            // For these Yes-default flags a missing key counts as Yes, and the comparison ignores
            // case, so "yes" and "YES" both enable the flag.
            this.cfgAskForDeliveyNbr = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                string.Join(Constants.HierarchySeparator, Constants.CfgDeliverCylinderSection,
                "AskForDeliveyNbr"), Constants.CfgValueYes)
                .Equals(Constants.CfgValueYes, StringComparison.OrdinalIgnoreCase);

            this.cfgAskForReference = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                string.Join(Constants.HierarchySeparator, Constants.CfgDeliverCylinderSection,
                "AskForReference"), Constants.CfgValueYes)
                .Equals(Constants.CfgValueYes, StringComparison.OrdinalIgnoreCase);

            // Defaults to an empty string rather than Yes, which falls into the "any other value"
            // branch of the Question and No checks.
            this.cfgAllowChgAfterReceipt = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                string.Join(Constants.HierarchySeparator, Constants.CfgDeliverCylinderSection,
                Constants.CfgAllowChgAfterReceiptKey), string.Empty);

            this.cfgAskForQuantitySupply = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                string.Join(Constants.HierarchySeparator, Constants.CfgDeliverCylinderSection,
                "AskForQuantityDelivery"), Constants.CfgValueYes)
                .Equals(Constants.CfgValueYes, StringComparison.OrdinalIgnoreCase);

            this.cfgAskForQuantityReturn = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                string.Join(Constants.HierarchySeparator, Constants.CfgDeliverCylinderSection,
                "AskForQuantityReturn"), Constants.CfgValueYes)
                .Equals(Constants.CfgValueYes, StringComparison.OrdinalIgnoreCase);

            this.cfgIsTemptagAllowed = ConfigurationManager.Instance.GetKeyAsStringOrDefault(
                string.Join(Constants.HierarchySeparator, Constants.CfgDeliverCylinderSection,
                Constants.CfgUseTempTagDirectDelivery), Constants.CfgValueYes)
                .Equals(Constants.CfgValueYes, StringComparison.OrdinalIgnoreCase);

            // The three-argument checkByKeyInSection returns a bool from comparing the stored
            // value with the given one. Here it yields true only when the key holds Yes.
            this.cfgIsSignatureCaptureEnabled =
                ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, "DirectDelSignatureEnabled", Constants.CfgValueYes);

            this.cfgDirectDeliveryBatchKey =
                ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, "DirectDeliveryBatchKey", Constants.CfgValueYes);
            
            this.cfgAskForBatchNbr =
                ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.CfgAskForBatchNbrKey, Constants.CfgValueYes);

            this.cfgFullEmptyKey =
                ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, Constants.CfgFullEmptyKey, Constants.CfgValueYes);
            
            // Read as a bool under EnterCylinder, with false when the key is absent.
            this.isSmartDetectionEnabled = ConfigurationManager.Instance.GetKeyAsBoolOrDefault($"{Constants.CfgEnterCylinderSection}\\SmartBarcodeDetection", false);


            this.isSeialNoValidated=
                ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, Constants.SerialNbrValidationKey, Constants.CfgValueYes);


            isMultipleScanAllowed = ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.AllowMultipleScansKey, Constants.CfgValueYes);

            // The two-argument overload returns the raw string, so an empty result below means the
            // key is not configured.
            var isVarVolallowed = ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, "AllowVarVol");
            var varVolKey = ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, "DirectDeliveryVarVolKey");

            isMultipleDeliverAllowed =
                ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, "AllowMultipleDeliver", Constants.CfgValueYes);

            // The fields start as false and only an exact, case-sensitive Yes turns each one on.
            // Empty or any other value leaves it off.
            if (string.IsNullOrEmpty(isVarVolallowed))
            {
                this.cfgVarVolAllowed = false;
            }
            else
            {
                if (isVarVolallowed.Equals(Constants.CfgValueYes))
                {
                    this.cfgVarVolAllowed = true;
                }
            }

            if (string.IsNullOrEmpty(varVolKey))
            {
                this.cfgVarVolInDDAllowed = false;
            }
            else
            {
                if (varVolKey.Equals(Constants.CfgValueYes))
                {
                    this.cfgVarVolInDDAllowed = true;
                }
            }
            
            // The quantity context starts at zero planned. ProcessEnterRefNumViewEvent replaces
            // the values when a delivery is loaded or created.
            this.enterQuantityContext = new EnterQuantityContext
            {
                AskReturnQuantity = this.cfgAskForQuantityReturn,
                AskSupplyQuantity = this.cfgAskForQuantitySupply,
                ReturnQuantity = 0,
                SupplyQuantity = 0
            };

            // IsRefNumberNumeric is true when DeliveryNbrType, defaulting to the default type,
            // equals that default, which is the same test ValidateRefNumber uses.
            // DeliveryNumVisible works out to true when the delivery number is asked for, or else
            // when the reference is not asked for. With both flags false, the delivery number
            // field still shows, so the screen always has at least one field.
            this.enterRefNumContext = new EnterRefNumContext
            {
                IsRefNumberNumeric = ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", new string[] { Constants.CfgDeliverCylinderSection, Constants.CfgDeliveryNbrTypeKey }), Constants.CfgDefaultDeliveryNbrType)
                .Equals(Constants.CfgDefaultDeliveryNbrType, StringComparison.OrdinalIgnoreCase),
                BackendType = ConfigurationManager.Instance.ConfiguredBackendType,
                RefNumVisible = this.cfgAskForReference,
                DeliveryNumVisible = (this.cfgAskForDeliveyNbr) ? this.cfgAskForDeliveyNbr : this.cfgAskForDeliveyNbr == this.cfgAskForReference || this.cfgAskForDeliveyNbr,
                DeliveryNumber = string.Empty,
                ReferenceNumber = string.Empty
            };

            // The main context starts without a tab and carries the signature flag for
            // GeneratePrintReceipt.
            this.mainViewContext = new DirectDeliveryMainContext
            {
                ActiveScreenTab = ScreenTabs.STATE_UNDEFINED,
                IsSignatureCapturingEnabled = this.cfgIsSignatureCaptureEnabled
            };

            #region Loading Reason Codes

            // Intouch backends load reason codes with a null filter and others with "001", both in
            // the current user's language.
            if (ConfigurationController.ConfiguredBackendType.IsIntouch)
            {
                mainViewContext.ReasonCodes = DataAccessManager.LoadReasonCodes(null, ConfigurationManager.Instance.CurrentUser.language.language_code);
            }
            else
            {
                mainViewContext.ReasonCodes = DataAccessManager.LoadReasonCodes("001", ConfigurationManager.Instance.CurrentUser.language.language_code);
            }
            // A "CLR" entry with the localized no-reason text is put first in the list.
            // OnComplaintReasonCodeItemClick turns that choice into reason_code_id -1 on the
            // selected items.
            this.mainViewContext.ReasonCodes.Insert(0, new ReasonCodeModel() { reasonCode = "CLR", description = LNGResourceManager.Instance.GetString("NoReasonCode") });

            #endregion

            // Fresh selection holder for the delivery list view.
            viewDeliveriesContext = new ViewDeliveriesContext();
        }


        /// <summary>
        /// Commits the transaction.
        /// </summary>
        public override void CommitTransaction()
        {
            // The contexts are dropped after the base commit, so GetContext returns null for these
            // views until the next BeginTransaction.
            base.CommitTransaction();
            this.enterQuantityContext = null;
            this.enterRefNumContext = null;
            this.mainViewContext = null;
            this.viewDeliveriesContext = null;
            // The status change event is not raised while an RSP trip is running.
            if (!CommonBase.isRspTrip)
            {
                this.FireControllerStatusChange(false);
            }
        }

        /// <summary>
        /// Rolls back the transaction.
        /// </summary>
        public override void RollbackTransaction()
        {
            // Rollback clears the same state as commit and raises the same status change outside
            // RSP trips.
            base.RollbackTransaction();
            this.enterQuantityContext = null;
            this.enterRefNumContext = null;
            this.mainViewContext = null;
            this.viewDeliveriesContext = null;
            if (!CommonBase.isRspTrip)
            {
                this.FireControllerStatusChange(false);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Handles the first screen. Ok loads or creates the delivery and decides whether to ask,
        /// refuse or go on. The two back events may delete an empty delivery on the way out. A scan
        /// is validated as a number, and AnswerYes or AnswerNo finish the questions this screen
        /// raised.
        /// </summary>
        private async Task<LNGControllerResult> ProcessEnterRefNumViewEvent(int what, Object data)
        {
            if (what == (int)Constants.DirectDeliveryEvents.Ok)
            {
                float plannedSupplyQuantity = 0, plannedReturnQuantity = 0;
                // The Ok data is a dictionary with "Data", "IsPaperLessDelivery" and "IsScanned"
                // entries; a missing key throws KeyNotFoundException.
                var dictionaryDataEntry = data as Dictionary<string, object>;
                var data_ = dictionaryDataEntry["Data"] as EnterRefNumResultContainer;
                enterRefNumContext.DeliveryNumber = data_.DeliveryNumber;
                enterRefNumContext.ReferenceNumber = data_.ReferenceNumber;
                var isPaperLesDelivery = Convert.ToBoolean(dictionaryDataEntry["IsPaperLessDelivery"]);
                var isScanned = Convert.ToBoolean(dictionaryDataEntry["IsScanned"]);
                // A scanned number is stored as not manual and a typed one as manual. The value is
                // only used when a new delivery is created below.
                var isManual = isScanned ? (int)Constants.IsManualValue.No : (int)Constants.IsManualValue.Yes;

                // Each Ok starts the main view without a tab, so an earlier delivery's tab does
                // not carry over.
                mainViewContext.ActiveScreenTab = ScreenTabs.STATE_UNDEFINED;
                // The receipt rendered for an earlier delivery of the same flow is not this one's.
                mainViewContext.DeliveryReceipt = null;

                try
                {
                    // A lookup is tried only when at least one number was entered. With both empty
                    // the delivery is null and a new one is created with empty numbers.
                    if (!string.IsNullOrEmpty(data_.DeliveryNumber) || !string.IsNullOrEmpty(data_.ReferenceNumber))
                    {
                        mainViewContext.Delivery =
                            await TryLoadDelivery(data_.DeliveryNumber, data_.ReferenceNumber);
                    }
                    else
                    {
                        mainViewContext.Delivery = null;
                    }
                }
                catch (Exception ex)
                {
                    // Any load error other than not-found ends here. The Delivery keeps its
                    // earlier value because the assignment never ran.
                    NGLog.Logger().Error(ex, "Failed to load delivery number " + data_.DeliveryNumber + " ref " + data_.ReferenceNumber);
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("FailedToLoadDeliveryDB")
                    };
                }
                if (this.mainViewContext.Delivery != null)
                {
                    // The stored planned quantities are copied before branching, so the quantity
                    // screen shows them whichever path follows.
                    this.enterQuantityContext.ReturnQuantity = this.mainViewContext.Delivery.ReturnQuantityPlanned;
                    this.enterQuantityContext.SupplyQuantity = this.mainViewContext.Delivery.SupplyQuantityPlanned;
                    // Paperless deliveries skip this check. For the rest,
                    // IsDeliveryOverlappedWithTripDelivery returning true blocks the delivery with
                    // the other-flow error.
                    if (!isPaperLesDelivery && IsDeliveryOverlappedWithTripDelivery())
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("DeliveryBelongsToOtherFlow")
                        };
                    }
                    else
                    {
                        // Finished and cancelled deliveries follow cfgAllowChgAfterReceipt.
                        // Question asks, No refuses with the delivery number in the message, and
                        // any other value lets paperless go straight on and asks otherwise.
                        if (this.mainViewContext.Delivery.IsFinished)
                        {
                            if (this.cfgAllowChgAfterReceipt.Equals(Constants.CfgValueQuestion))
                            {
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowQuestion,
                                    Data = LNGResourceManager.Instance.GetString("DeliveryNumAlreadyExists"),
                                    Owner = DirectDeliveryController.ownerIDDeliveryExists
                                };
                            }
                            else if (this.cfgAllowChgAfterReceipt.Equals(Constants.CfgValueNo))
                            {
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowError,
                                    Data = string.Format(LNGResourceManager.Instance.GetString("DeliveryNumberDeliveredMessage"), data_.DeliveryNumber)
                                };
                            }
                            else
                            {
                                // A paperless delivery recomputes its planned quantities from the
                                // planned items before moving on. The out values are recomputed
                                // totals that SetPlannedItemCounters has already stored.
                                if (isPaperLesDelivery)
                                {
                                    this.SetPlannedItemCounters(out plannedSupplyQuantity, out plannedReturnQuantity);

                                    return new LNGControllerResult
                                    {
                                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                                        Data = ProcessFlowConstants.actionResultCode.NextState
                                    };
                                }

                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowQuestion,
                                    Data = LNGResourceManager.Instance.GetString("DeliveryNumAlreadyExists"),
                                    Owner = DirectDeliveryController.ownerIDDeliveryExists
                                };
                            }
                        }
                        else if (this.mainViewContext.Delivery.IsCancelled)
                        {
                            // The question for a cancelled delivery uses the CancelDelivery owner.
                            // On this screen its Yes answer reopens the delivery as Undelivered.
                            if (this.cfgAllowChgAfterReceipt.Equals(Constants.CfgValueQuestion))
                            {
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowQuestion,
                                    Data = LNGResourceManager.Instance.GetString("DeliveryCanceledYesNo"),
                                    Owner = DirectDeliveryController.ownerIDCancelDelivery
                                };
                            }
                            else if (this.cfgAllowChgAfterReceipt.Equals(Constants.CfgValueNo))
                            {
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowError,
                                    Data = string.Format(LNGResourceManager.Instance.GetString("DeliveryNumberDeliveredMessage"), data_.DeliveryNumber)
                                };
                            }
                            else
                            {
                                if (isPaperLesDelivery)
                                {
                                    this.SetPlannedItemCounters(out plannedSupplyQuantity, out plannedReturnQuantity);

                                    return new LNGControllerResult
                                    {
                                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                                        Data = ProcessFlowConstants.actionResultCode.NextState
                                    };
                                }

                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowQuestion,
                                    Data = LNGResourceManager.Instance.GetString("DeliveryCanceledYesNo"),
                                    Owner = DirectDeliveryController.ownerIDCancelDelivery
                                };
                            }
                        }
                        else
                        {
                            // An open delivery, neither finished nor cancelled. Paperless moves on
                            // at once, and a manual one asks whether to continue with the existing
                            // delivery.
                            if (isPaperLesDelivery)
                            {
                                this.SetPlannedItemCounters(out plannedSupplyQuantity, out plannedReturnQuantity);

                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                                    Data = ProcessFlowConstants.actionResultCode.NextState
                                };
                            }

                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowQuestion,
                                Data = LNGResourceManager.Instance.GetString("DeliveryNumAlreadyExists"),
                                Owner = DirectDeliveryController.ownerIDDeliveryExists
                            };
                        }
                    }
                }
                else
                {
                    // No existing delivery: a manual delivery starts at 0, and paperless takes its
                    // quantities from the planned items once the delivery is created below.
                    if (!isPaperLesDelivery)
                    {
                        this.enterQuantityContext.ReturnQuantity = 0;
                        this.enterQuantityContext.SupplyQuantity = 0;
                    }

                    try
                    {
                        // New deliveries are created as the Discrete deliver type with the typed
                        // numbers and the manual flag. A creation error shows its own localized
                        // message.
                        this.mainViewContext.Delivery = await Delivery.CreateNew(data_.DeliveryNumber, data_.ReferenceNumber, (int)TransactionBase.DeliverTypes.Discrete, isManual);
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Exception while creating the new direct delivery database record!");
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("FailedToCreateNewDeliveryDB")
                        };
                    }

                    // For a paperless delivery the counters are taken from the planned items of
                    // the delivery just created.
                    if (isPaperLesDelivery)
                    {
                        this.SetPlannedItemCounters(out plannedSupplyQuantity, out plannedReturnQuantity);
                    }

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = ProcessFlowConstants.actionResultCode.NextState
                    };                    
                }
            }

            // The back data is a bool asking to drop the delivery without further questions.
            if (what == (int)Constants.DirectDeliveryEvents.BackButtonPressed)
            {
                var isDeleteDelivery = Convert.ToBoolean(data);
                if (mainViewContext.Delivery != null)
                {
                    // With the delete flag or a true type check, the flow is cancelled straight
                    // away and nothing is deleted here.
                    if (isDeleteDelivery || IsDeliveryOverlappedWithTripDelivery())
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.FinishWithResult,
                            Data = ProcessFlowConstants.actionResultCode.Cancel
                        };
                    }
                    else if (this.mainViewContext.Delivery.IsFinished)
                    {
                        // A finished delivery leaves quietly when changes after receipt are set to
                        // No; any other setting asks first with the Save owner.
                        if(this.cfgAllowChgAfterReceipt.Equals(Constants.CfgValueNo))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.FinishWithResult,
                                Data = ProcessFlowConstants.actionResultCode.Cancel
                            };
                        }
                        else
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowQuestion,
                                Data = LNGResourceManager.Instance.GetString("ShipmentExitWarning"),
                                Owner = DirectDeliveryController.ownerIDSave,
                            };
                        }
                    }
                    else if (this.mainViewContext.Delivery.InProgress)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = LNGResourceManager.Instance.GetString("ShipmentExitWarning"),
                            Owner = DirectDeliveryController.ownerIDSave
                        };
                    }
                    else
                    {
                        // A delivery neither finished nor in progress is deleted before leaving,
                        // together with its transaction record. The id is read first because
                        // CleanUpAfterDeletingDelivery needs it after Delete.
                        try
                        {
                            int deliveryId = mainViewContext.Delivery.RawDeliveryData.id;
                            await this.mainViewContext.Delivery.Delete();
                            await CleanUpAfterDeletingDelivery(deliveryId);
                        }
                        catch (Exception ex)
                        {
                            NGLog.Logger().Error(ex, "Exception while deleting delivery " + this.mainViewContext.Delivery.ToString());
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("DatabaseOperationFailed")
                            };
                        }
                    }
                }

                // Every path that does not stop on a question or an error ends with Cancel,
                // including the case where no delivery was loaded.
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                    Data = ProcessFlowConstants.actionResultCode.Cancel
                };
            }

            // Works like the back button but ends with DDSearch, and never deletes here; a
            // delivery neither finished nor in progress is left as it is.
            if (what == (int)Constants.DirectDeliveryEvents.BackSearchDeliveriesPressed)
            {
                if (mainViewContext.Delivery != null)
                {
                    if (this.mainViewContext.Delivery.IsFinished)
                    {
                        if (this.cfgAllowChgAfterReceipt.Equals(Constants.CfgValueNo))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.FinishWithResult,
                                Data = ProcessFlowConstants.actionResultCode.DDSearch
                            };
                        }
                        else
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowQuestion,
                                Data = LNGResourceManager.Instance.GetString("ShipmentExitWarning"),
                                Owner = DirectDeliveryController.ownerIDSaveSearchDeliveries
                            };
                        }
                    }
                    else if (this.mainViewContext.Delivery.InProgress)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = LNGResourceManager.Instance.GetString("ShipmentExitWarning"),
                            Owner = DirectDeliveryController.ownerIDSaveSearchDeliveries
                        };
                    }                    
                }

                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                    Data = ProcessFlowConstants.actionResultCode.DDSearch
                };
            }

            // A scanned number is checked as a delivery number when one is asked for, else as a
            // reference number. On success the barcode goes back as data, with TakeOverCommand
            // when the delivery number is asked and SwitchViews otherwise.
            if (what == (int)Constants.DirectDeliveryEvents.BarcodeScanned)
            {
                var validationResult = this.ValidateBarcode((int)Constants.DirectDeliveryViews.EnterRefNumView, data);
                if (validationResult.Result == LNGControllerResult.ResultCode.Ok)
                {
                    return new LNGControllerResult
                    {
                        Result = (this.cfgAskForDeliveyNbr) ? LNGControllerResult.ResultCode.TakeOverCommand :
                                                              LNGControllerResult.ResultCode.SwitchViews,
                        Data = data
                    };
                }
                return validationResult;
            }

            if (what == (int)Constants.DirectDeliveryEvents.AnswerYes)
            {
                var owner = data as string;

                // DeliveryExists Yes continues with the existing delivery, Save Yes leaves keeping
                // it, and SaveSearchDeliveries Yes goes to the search keeping it.
                if (owner == DirectDeliveryController.ownerIDDeliveryExists)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = ProcessFlowConstants.actionResultCode.NextState
                    };
                }
                else if (owner == DirectDeliveryController.ownerIDSave)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = ProcessFlowConstants.actionResultCode.Cancel
                    };
                }
                else if (owner == DirectDeliveryController.ownerIDSaveSearchDeliveries)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = ProcessFlowConstants.actionResultCode.DDSearch
                    };
                }
                else if (owner == DirectDeliveryController.ownerIDCancelDelivery)
                {
                    // On this screen the CancelDelivery owner reopens the cancelled delivery: it
                    // is marked Undelivered and the flow continues to the next state.
                    await this.mainViewContext.Delivery.MarkAs(Constants.DeliveryStatusStr_Undelivered, true);
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = ProcessFlowConstants.actionResultCode.NextState
                    };
                }
                else
                {
                    // An answer from an owner without a branch throws, so a dialog added without
                    // handling shows up at once.
                    throw new InvalidOperationException("Unknown owner '" + owner + "' in AnswerYes event");
                }
            }

            if (what == (int)Constants.DirectDeliveryEvents.AnswerNo)
            {
                var owner = data as string;

                if (owner == DirectDeliveryController.ownerIDDeliveryExists)
                {
                    // No to either reopen question keeps the user on the first screen with nothing
                    // changed.
                    return LNGControllerResult.DoNothingResult;
                }
                else if (owner == DirectDeliveryController.ownerIDCancelDelivery)
                {
                    return LNGControllerResult.DoNothingResult;
                }
                else if (owner == DirectDeliveryController.ownerIDSave)
                {
                    // No to the exit warning removes the delivery's resource rows first. The
                    // delivery itself and its transaction are deleted only when the type check is
                    // false.
                    try
                    {
                        var deliveryId = mainViewContext.Delivery.RawDeliveryData.id;
                        dataAcessManager.DeleteResource(deliveryId);
                        if (!IsDeliveryOverlappedWithTripDelivery())
                        {
                            await this.mainViewContext.Delivery.Delete();
                            await CleanUpAfterDeletingDelivery(deliveryId);
                        }
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Exception while deleting delivery " + this.mainViewContext.Delivery.ToString());
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("DatabaseOperationFailed")
                        };
                    }

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = ProcessFlowConstants.actionResultCode.Cancel
                    };
                }
                else if (owner == DirectDeliveryController.ownerIDSaveSearchDeliveries)
                {
                    // No on the search exit deletes the delivery and its transaction unless the
                    // type check is true, then opens the search.
                    try
                    {
                        if (!IsDeliveryOverlappedWithTripDelivery())
                        {
                            var deliveryId = mainViewContext.Delivery.RawDeliveryData.id;
                            await this.mainViewContext.Delivery.Delete();
                            await CleanUpAfterDeletingDelivery(deliveryId);
                        }
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Exception while deleting delivery " + this.mainViewContext.Delivery.ToString());
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("DatabaseOperationFailed")
                        };
                    }

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.FinishWithResult,
                        Data = ProcessFlowConstants.actionResultCode.DDSearch
                    };
                }
                throw new InvalidOperationException("Unknown owner '" + owner + "' in AnswerNo event");
            }

            if (what == (int)Constants.DirectDeliveryEvents.BarcodeScannedHandled)
            {
                // Reports that the scan was fully handled, so the flow can react to it with
                // ScanHandled.
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                    Data = ProcessFlowConstants.actionResultCode.ScanHandled
                };
            }

            // Any other event id on this screen throws.
            throw new InvalidOperationException($"EnterRefNum: Unexpected user event '{what}'");
        }
        /// <summary>
        /// Deletes the transaction whose id string equals the delivery id and whose type string is
        /// "2122". A missing transaction is tolerated. Delivery is cleared so later events see no
        /// delivery.
        /// </summary>
        private async Task CleanUpAfterDeletingDelivery(int deliveryId)
        {
            var ddTrasaction = (await TransactionManager.Instance.GetAllTransactions()).FirstOrDefault(x =>
                            x.GetTransactionId() == deliveryId.ToString() &&
                            x.GetTransactionType() == "2122");
            ddTrasaction?.Delete();
            this.mainViewContext.Delivery = null;
        }


        /// <summary>
        /// Determines whether the direct delivery is overlapped with trip delivery.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the direct delivery is overlapped with trip delivery; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDeliveryOverlappedWithTripDelivery()
        {
            // Both comparisons are lifted to nullable ints, so a missing delivery or raw data
            // compares as unequal to both types and the method returns true. A delivery of the
            // Delivery or Pickup transaction type gives false; any other type gives true.
            var rawDelivery = mainViewContext?.Delivery?.RawDeliveryData;
            return (rawDelivery?.delivery_type_id != (int)TransactionBase.TransactionTypes.Delivery)
                && (rawDelivery?.delivery_type_id != (int)TransactionBase.TransactionTypes.Pickup);
        }

        /// <summary>
        /// Sets the item counters with the planned quantities.
        /// </summary>
        /// <param name="plannedSupplyQuantity">The planned supply quantity.</param>
        /// <param name="plannedReturnQuantity">The planned return quantity.</param>
        private void SetPlannedItemCounters(out float plannedSupplyQuantity, out float plannedReturnQuantity)
        {
            // Sums the planned items by their is_return flag, converting each quantity with
            // Convert.ToInt32. For example, planned supply items of 3 and 2 and a return item of 4
            // give supply 5 and return 4.
            plannedSupplyQuantity = this.mainViewContext.Delivery.RawDeliveryData.DeliveryItemPlanned
                                        .Where(x => x.is_return == (int)(TransactionBase.QuantityTypes.Supply))
                                        .Sum(s => Convert.ToInt32(s.quantity));

            plannedReturnQuantity = this.mainViewContext.Delivery.RawDeliveryData.DeliveryItemPlanned
                                        .Where(x => x.is_return == (int)(TransactionBase.QuantityTypes.Return))
                                        .Sum(s => Convert.ToInt32(s.quantity));

            // The totals go into the quantity context, the delivery object and the database,
            // keeping the three copies equal for the later checks. The database call takes supply
            // before return.
            this.enterQuantityContext.ReturnQuantity = plannedReturnQuantity;
            this.enterQuantityContext.SupplyQuantity = plannedSupplyQuantity;
            this.mainViewContext.Delivery.ReturnQuantityPlanned = plannedReturnQuantity;
            this.mainViewContext.Delivery.SupplyQuantityPlanned = plannedSupplyQuantity;
            this.dataAcessManager.UpdateDeliveryQuantites(this.mainViewContext.Delivery.RawDeliveryData.id, plannedSupplyQuantity.ToString(), plannedReturnQuantity.ToString());
        }

        /// <summary>
        /// process enter Quantity view
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ProcessEnterQuantityViewEvent(int what, Object data)
        {
            if (what == (int)Constants.DirectDeliveryEvents.Ok)
            {
                // The quantities have passed ValidateEnterQuantityUserInput before this event
                // arrives.
                var data_ = data as EnterQuantityResultContainer;

                // As in SetPlannedItemCounters, the typed values are written to the context, the
                // delivery and the database so the scan checks all see the same planned numbers.
                enterQuantityContext.ReturnQuantity = data_.ReturnQuantity;
                enterQuantityContext.SupplyQuantity = data_.SupplyQuantity;
                this.mainViewContext.Delivery.ReturnQuantityPlanned = data_.ReturnQuantity;
                this.mainViewContext.Delivery.SupplyQuantityPlanned = data_.SupplyQuantity;
                this.dataAcessManager.UpdateDeliveryQuantites(this.mainViewContext.Delivery.RawDeliveryData.id, data_.SupplyQuantity.ToString(), data_.ReturnQuantity.ToString());

                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                    Data = ProcessFlowConstants.actionResultCode.NextState
                };
            }

            if (what == (int)Constants.DirectDeliveryEvents.BackButtonPressed)
            {
                // Back on the quantity screen is a plain cancel with no database change.
                return LNGControllerResult.CancelResult;
            }

            throw new InvalidOperationException($"EnterQuantity: Unexpected user event '{what}'");
        }

        /// <summary>
        /// processes view event for view deliveries view
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ProcessViewDeliveriesEvent(int what, Object data)
        {
            if (what == (int)Constants.DirectDeliveryEvents.BackButtonPressed)
            {
                // Leaving the delivery list cancels this flow step.
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                    Data = ProcessFlowConstants.actionResultCode.Cancel
                };
            }
            if (what == (int)Constants.DirectDeliveryEvents.ListItemClick)
            {
                // The clicked delivery's number is copied into the first screen's context so that
                // screen shows it; the data must be a Model.Delivery.
                enterRefNumContext.DeliveryNumber = (data as Draravo.LiMA_NG.Model.Delivery).delivery_number;
                return LNGControllerResult.OkResult;
            }
            if (what == (int)Constants.DirectDeliveryEvents.DeleteSelected)
            {
                // A non-empty selection is remembered until the delete question is answered; an
                // empty one shows the zero-selection error.
                IEnumerable<Model.Delivery> deliveryList = data as IEnumerable<Model.Delivery>;
                if(deliveryList.Count() > 0)
                {
                    viewDeliveriesContext.SelectedDeliveries = deliveryList;
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = LNGResourceManager.Instance.GetString("DeleteMessage"),
                        Owner = DirectDeliveryController.ownerIDDeleteDeliveries
                    };
                }
                else
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("ZeroSelectionMessage")
                    };
                }                
            }

            if (what == (int)Constants.DirectDeliveryEvents.ChangeStatusSelected)
            {                
                IEnumerable<Model.Delivery> deliveryList = data as IEnumerable<Model.Delivery>;

                // A status change works on exactly one delivery. Two or more get a selection
                // error, and none gets the zero-selection error.
                if(deliveryList.Count() == 1)
                {
                    viewDeliveriesContext.SelectedDeliveries = deliveryList;
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = LNGResourceManager.Instance.GetString("ChangeStatusConfirmationMessage"),
                        Owner = DirectDeliveryController.ownerIDChangeDeliveryStatus
                    };
                }
                else if(deliveryList.Count() > 1)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("StatusChangeSelectionMessage")
                    };
                }
                else
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("ZeroSelectionMessage")
                    };
                }
            }

            if (what == (int)Constants.DirectDeliveryEvents.AnswerYes)
            {
                var owner = data as string;
                if (owner == DirectDeliveryController.ownerIDDeleteDeliveries)
                {
                    // Each selected delivery is deleted on its own, and a failure is logged and
                    // its number appended so the rest still run. For example, two failures read
                    // "A1, A2" after the localized prefix.
                    var failedNumbers = string.Empty;
                    foreach (Model.Delivery item in viewDeliveriesContext.SelectedDeliveries)
                    {
                        try
                        {
                            await dataAcessManager.DeleteDelivery(item.id);
                            // After the database delete, the transaction with the same id string
                            // and the "2122" type string is removed too; a delivery without one is
                            // simply skipped.
                            var ddTransaction = (await TransactionManager.Instance.GetAllTransactions()).FirstOrDefault(x =>
                                x.GetTransactionId() == item.id.ToString() &&
                                x.GetTransactionType() == "2122");
                            if (ddTransaction == null)
                            {
                                continue;
                            }

                            ddTransaction.Delete();
                        }
                        catch (Exception ex)
                        {
                            NGLog.Logger().Error(ex, "Database operation failed while deleting delivery " + item.delivery_number);
                            if (!String.IsNullOrEmpty(failedNumbers))
                            {
                                failedNumbers += ", ";
                            }
                            failedNumbers += item.delivery_number;
                        }                        
                    }

                    // Any failure gives one error listing the failed numbers; otherwise the list
                    // is reloaded.
                    if(!String.IsNullOrEmpty(failedNumbers))
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("FailedToDeleteDeliveries") + failedNumbers
                        };
                    }                    
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ReloadUI
                    };
                }

                if (owner == DirectDeliveryController.ownerIDChangeDeliveryStatus)
                {
                    // Toggles the first selected delivery between "D" and "U"; any status other
                    // than "D" becomes "D". The change is saved before the list refreshes.
                    var ddDelivery = viewDeliveriesContext.SelectedDeliveries.ElementAt(0);

                    if(ddDelivery.delivery_status == "D")
                    {
                        ddDelivery.delivery_status = "U";                        
                    }
                    else
                    {
                        ddDelivery.delivery_status = "D";                        
                    }

                    await DataAccessManager.Update(ddDelivery);

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.RefreshUI
                    };
                }

                // Unlikely, there is no other dialog launched from the view deliveries view,
                // but if we forgot to add condition for some future dialog we should
                // get alerted with exception.
                throw new InvalidOperationException("AnswerYes event from unknown owner " + owner);
            }

            if (what == (int)Constants.DirectDeliveryEvents.AnswerNo)
            {
                var owner = data as string;
                if (owner == DirectDeliveryController.ownerIDDeleteDeliveries)
                {
                    // No to either list question leaves everything as it was.
                    return LNGControllerResult.DoNothingResult;
                }
                if (owner == DirectDeliveryController.ownerIDChangeDeliveryStatus)
                {
                    return LNGControllerResult.DoNothingResult;
                }
                throw new InvalidOperationException("AnswerYes event from unknown owner " + owner);
            }

            if(what == (int)Constants.DirectDeliveryEvents.ListItemLongClick)
            {
                var delivery = data as Model.Delivery;
                // A long click on a delivery with status "D" only reacts when changes after
                // receipt are set to No, showing that it cannot be deleted. Every other case does
                // nothing.
                if(delivery.delivery_status == "D")
                {
                    if(!TransactionAllowedToDelete())
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowMessage,
                            Data = LNGResourceManager.Instance.GetString("CannotDeleteTransaction")
                        };
                    }
                    else
                    {
                        return LNGControllerResult.DoNothingResult;
                    }
                }
                else
                {
                    return LNGControllerResult.DoNothingResult;
                }
            }

            throw new InvalidOperationException($"ViewDeliveries: Unexpected user event '{what}'");
        }

        /// <summary>
        /// Processes view event for main view.
        /// </summary>
        /// <param name="what"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ProcessMainViewEvent(int what, Object data)
        {
            // The main view is handled by one check per event id. Most branches return at once,
            // and the larger flows move into the MainView_ helpers.
            if (what == (int)Constants.DirectDeliveryEvents.Ok)
            {
                return await this.MainView_ProcessOKEvent(data);
            }
            if (what == (int)Constants.DirectDeliveryEvents.BackButtonPressed)
            {
                return LNGControllerResult.CancelResult;
            }
            if (what == (int)Constants.DirectDeliveryEvents.BarcodeScanned)
            {
                return await this.MainView_ProcessBarcodeScan(data);
            }
            if (what == (int)Constants.DirectDeliveryEvents.TabSupply)
            {
                // If we are on Supply tab already, do nothing, otherwise...

                if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_SUPPLY)
                {
                    // Repeating the current tab changes nothing, so the empty indicator keeps the
                    // user's toggle.
                    return LNGControllerResult.OkResult;
                }

                // ... reset the empty indicator ...
                this.mainViewContext.EmptyIndicator = false;

                // ... and switch to the supply tab
                this.mainViewContext.ActiveScreenTab = ScreenTabs.STATE_SUPPLY;

                return LNGControllerResult.OkResult;
            }
            if (what == (int)Constants.DirectDeliveryEvents.TabReturn)
            {
                // If we are on Return tab already, do nothing, otherwise...

                if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN)
                {
                    return LNGControllerResult.OkResult;
                }

                // Switching to the return tab turns the empty indicator on, so new return items
                // are recorded as empty by default; the supply tab turns it off.
                this.mainViewContext.EmptyIndicator = true;

                this.mainViewContext.ActiveScreenTab = ScreenTabs.STATE_RETURN;

                return LNGControllerResult.OkResult;
            }
            if (what == (int)Constants.DirectDeliveryEvents.TabFinalize)
            {
                if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_FINALIZE)
                {
                    // Asking for finalize while already there does nothing.
                    return LNGControllerResult.DoNothingResult;
                }

                // If there are no cylinders in the list, we need to show an error
                if (!this.mainViewContext.Delivery.InProgress)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("NoMaterialForDelivery")
                    };
                }

                // When coming back from the print preview screen, the serial resolution is not triggered again
                if (!CommonBase.IsReturnFromPrintPreview)
                {
                    // Serial resolution is offered when the GetSerial key is Yes, the delivery has
                    // unresolved ICC barcodes and its sync flag is NotSynced. Yes calls
                    // CallGetSerialMaterials. No marks the delivery synced and opens finalize, so
                    // the prompt is not repeated.
                    var getSerialKeyLogical =
                    ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection,
                                                                      Constants.CfgGetSerialMaterialKey,
                                                                      Constants.CfgValueYes);

                    if (getSerialKeyLogical && this.mainViewContext.Delivery.HasUnresolvedICC && mainViewContext.Delivery.RawDeliveryData.should_be_synchronized == (int)SerialMaterialSync.NotSynced)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.GetSerial,
                            Data = LNGResourceManager.Instance.GetString("SAPBarcodeResolution"),
                            Owner = DirectDeliveryController.ownerIDGetSerials
                        };
                   }
                }
                var isImpress = ConfigurationController.ConfiguredBackendType.IsImpress;
                // On LiMA5 and Impress backends the data must be a dictionary. When it carries the
                // IsAllBarcodeResolved entry, Impress refuses finalize while unresolved ICC
                // barcodes remain.
                if (ConfigurationController.ConfiguredBackendType.IsLiMA5 || isImpress)
                {
                    var isAllBarcodeResolved = data as Dictionary<string, object>;
                    if (isAllBarcodeResolved.ContainsKey(Constants.IsAllBarcodeResolved))
                    {
                     var allBarcodeResolved = Convert.ToBoolean(isAllBarcodeResolved[Constants.IsAllBarcodeResolved]);

                       if (isImpress && this.mainViewContext.Delivery.HasUnresolvedICC)
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowMessage,
                                Data = LNGResourceManager.Instance.GetString("UnKnownCylExists"),
                                Owner = "UnknownBarcodeExists"
                            };
                        }
                    }
                }

                // ... switch to the finalize screen
                this.mainViewContext.ActiveScreenTab = ScreenTabs.STATE_FINALIZE;

                return LNGControllerResult.OkResult;
            }
            if (what == (int)Constants.DirectDeliveryEvents.PrintCommand)
            {
                #region check to see if template exists
                // Builds the receipt preview. The layout is looked up by language for NIPP and by
                // the selected printing layout type otherwise.
                Draravo.LiMA_NG.Model.PrinterLayout selectedDirectDeliveryLayout = null;

                // Lookup errors are caught and leave the layout null, which ends in the
                // not-configured error below.
                try
                {
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                    {
                        selectedDirectDeliveryLayout = new DataAccessManager().
                            GetPrinterLayout(Constants.ResDirectDeliveryReceiptLayout, ConfigurationManager.Instance.CurrentUser.language.language_code, ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP);
                    }
                    else
                    {
                        selectedDirectDeliveryLayout = DataAccessManager.
                                   GetSelectedPrinterLayoutByType(Constants.ResDirectDeliveryReceiptLayout, (int)PrintController.TransactionType.Printing);
                    }
                }
                catch (Exception)
                {
                }
                if (selectedDirectDeliveryLayout == null)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured")
                    };
                }
                #endregion

                // The layout parser gets the delivery under "dataobject", as the NIPP print model
                // or as the raw delivery, and the first signature bitmap under "signature".
                Dictionary<string, object> dataForLayoutParser = new Dictionary<string, object>(2);
               
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                {
                    var printReportModel = await new DirectDeliveryProcessNIPP().GetDeliveryPrintModel(this.mainViewContext.Delivery.DeliveryNumber, this.mainViewContext.Delivery.RawDeliveryData.id);
                    dataForLayoutParser["dataobject"] = printReportModel;

                }
                else
                {
                    dataForLayoutParser["dataobject"] = this.mainViewContext.Delivery.RawDeliveryData;
                }
                dataForLayoutParser["signature"] = Draravo.LiMA_NG.Model.signModel.Bitmap[0];

                // A null rendering means no layout was found. Otherwise the rendered text goes
                // back under the PrintPreview owner.
                var result = PrintController.PrintDataCooking(Constants.ResDirectDeliveryReceiptLayout, dataForLayoutParser, null);

                if (result == null)
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("NoLayoutFound"));
                }

                return GetControllerResult(LNGControllerResult.ResultCode.Ok, ownerIDPrintPreview, new Dictionary<string, object>()
                {
                    { Constants.RenderedText, result.RenderedText },
                });
            }
            if (what == (int)Constants.DirectDeliveryEvents.PrinterConfiguration)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.OpenConfiguration);
            }
            if (what == (int)Constants.DirectDeliveryEvents.SelectPrintLayout)
            {
                return GetControllerResult(LNGControllerResult.ResultCode.PaperLessDelivery, null, ProcessFlowConstants.actionResultCode.PrepareADR);
            }
            if(what == (int)Constants.DirectDeliveryEvents.BackButonInPreview)
            {
                // Remembers whether the return tab was active, so the view can reopen it after the
                // preview.
                CommonBase.enableDDReturnTab = (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN) ? true : false;
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                    Data = ProcessFlowConstants.actionResultCode.RetView
                };
            }
            if (what == (int)Constants.DirectDeliveryEvents.NextCommand)
            {
                // Set view for next step - finalize view
                this.SetContext(Constants.SwitchViews, "DirectDeliveyFinalize");
                this.SetContext(Constants.FragmentVisibility, Constants.ResDirectDeliveryReceiptLayout);
                // The active tab is stored in the context before the flow moves on to Finalize,
                // next to the view switch and the layout fragment name.
                this.SetContext(Constants.PreviousActiveScreenTab, this.mainViewContext.ActiveScreenTab);
                return GetControllerResult(
                              LNGControllerResult.ResultCode.FinishWithResult, null, ProcessFlowConstants.actionResultCode.Finalize);
            }
            if(what == (int)Constants.DirectDeliveryEvents.CancelCommand)
            {
                // Cancel is refused for an already cancelled delivery and for one still holding
                // items. Otherwise it asks, and Yes marks the delivery Canceled in
                // MainView_ProcessAnswerYes.
                if(this.mainViewContext.Delivery.IsCancelled)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowMessage,
                        Data = LNGResourceManager.Instance.GetString("CancelledDeliveryMessage")
                    };
                }
                else if (this.mainViewContext.Delivery.InProgress)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowMessage,
                        Data = LNGResourceManager.Instance.GetString("RemoveDeliveryItemMessage")
                    };
                }
                else
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = LNGResourceManager.Instance.GetString("CancelWarningMessage"),
                        Owner = DirectDeliveryController.ownerIDCancelDelivery
                    };
                }
                
            }
            if (what == (int)Constants.DirectDeliveryEvents.AnswerYes)
            {
                return await this.MainView_ProcessAnswerYes(data);
            }
            if (what == (int)Constants.DirectDeliveryEvents.AnswerNo)
            {
                return await this.MainView_ProcessAnswerNo(data);
            }
            if (what == (int)Constants.DirectDeliveryEvents.EnterReasonCode)
            {
                // The data is a boxed int: values below 1 are ignored, so 0 does nothing while 2
                // opens reason code entry.
                if ((data as int?).Value < 1)
                {
                    return LNGControllerResult.DoNothingResult;
                }
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.EnterReasonCode,
                };
            }
            if (what == (int)Constants.DirectDeliveryEvents.EmptyIndicator)
            {
                // Flips the indicator that decides is_empty for the next added items.
                mainViewContext.EmptyIndicator = !mainViewContext.EmptyIndicator;
                return LNGControllerResult.DoNothingResult;
            }
            if(what == (int)Constants.DirectDeliveryEvents.DeleteSelected)
            {
                // The selected items are kept until the answer. Yes deletes them, No clears the
                // selection, and an empty selection does nothing.
                this.mainViewContext.selectedItems = data as IEnumerable<DeliveryItemActual>;
                if(this.mainViewContext.selectedItems.Count() > 0)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = LNGResourceManager.Instance.GetString("DeleteMessage"),
                        Owner = DirectDeliveryController.ownerIDConfirmDeleteSelectedItems
                    };
                }
                else
                {
                    return LNGControllerResult.DoNothingResult;
                }
            }
            if(what == (int)Constants.DirectDeliveryEvents.SetReasonCode)
            {
                // The reason code dialog's result dictionary is passed to
                // DeleteDirectDeliveryItems, which only acts on the Barcode mode.
                return DeleteDirectDeliveryItems(data as Dictionary<string, object>);
            }

            if(what == (int)Constants.DirectDeliveryEvents.ICCBarcodeShowMessagesChanged || what == (int)Constants.DirectDeliveryEvents.NonICCBarcodeShowMessagesChanged)
            {
                // Message events from the ICC and non-ICC input screens are echoed back so the
                // view shows their data as a message.
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ShowMessage,
                    Data = data
                };
            }
            if(what == (int)Constants.DirectDeliveryEvents.UpdateSelectedItems)
            {
                var dataDic = data as Dictionary<string, object>;
                DeliveryItemActual selectedItem = dataDic["SelectedItems"] as DeliveryItemActual;
                // The new quantity comes in as a dictionary entry converted to double; the UI
                // refreshes after the update.
                await mainViewContext.Delivery.UpdateQuantity(selectedItem, Convert.ToDouble(dataDic["Quantity"]));

                return GetControllerResult(LNGControllerResult.ResultCode.RefreshUI, null, null);
            }
            if (what == (int)Constants.DirectDeliveryEvents.SetSerial)
            {
                // Starts the serial resolution directly, without the question from the finalize
                // check.
                return await CallGetSerialMaterials();
            }
            if(what == (int)Constants.DirectDeliveryEvents.RadioButtonNonICCSelected)
            {
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = "Not implemented yet!!!"
                };
            }
            if (what == (int)Constants.DirectDeliveryEvents.HandleICC)
            {
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = "Not implemented yet!!!"
                };
            }
            if (what == (int)Constants.DirectDeliveryEvents.EnterQuantityScreenExited)
            {
				// Clearing smartBarcode marks the entry as manual.
				// EnterNonICCContinueAfterMaterialCheck then checks the planned quantity and
				// records the item as Manual.
				mainViewContext.smartBarcode = null;
                var scanData = data as Tuple<string, string>;
                mainViewContext.enteredProduct = scanData.Item1;
                double parsedQuantity;
                // The quantity text falls back to 1 when it doesn't parse: "2.5" gives 2.5 and
                // "abc" gives 1.
                if (double.TryParse(scanData.Item2, out parsedQuantity))
                {
                    mainViewContext.enteredQuantity = Convert.ToDouble(parsedQuantity);
                }
                else
                {
                    mainViewContext.enteredQuantity = 1;
                }

                Product product = null;
                product = await Product.GetProductByNumber(scanData.Item1, false, false, null, false);
                // A missing product, or an unknown material not yet in the delivery for this tab,
                // goes through the unknown-material settings. The tab flag passed is 1 on the
                // return tab and 0 otherwise.
                if (product == null || (product.IsUnknownMaterial && this.mainViewContext.Delivery.FindItem(product.Code, Constants.MaterialTypeNonIcc, mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN ? 1 : 0) == null))
                {
                    // Unknown products must be allowed at all. If scanned unknowns are also
                    // auto-accepted, an Ok with the accept owner is returned; otherwise the user
                    // is asked with the same owner, whose Yes continues below.
                    if (!ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.AllowUnknownProdCodesKey, Constants.CfgValueYes))
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("UnknownMaterialsAreNotAllowed")
                        };
                    }

                    if (ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.AcceptScannedUnknownProdKey, Constants.CfgValueYes))
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Data = null,
                            Owner = ownerIDEnterNonICCAcceptUnknown
                        };
                    }

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = LNGResourceManager.Instance.GetString(DirectDeliveryController.ownerIDAcceptUnknownMaterial),
                        Owner = ownerIDEnterNonICCAcceptUnknown
                    };
                }

                // A known product goes straight to the quantity check and then to AddMaterial.
                return await this.EnterNonICCContinueAfterMaterialCheck();
            }
            if (what == (int)Constants.DirectDeliveryEvents.ICCBarcodeScanned)
            {
                // ICC barcode scans from the input screen take the same path as scans on the main
                // view.
                return await this.MainView_ProcessBarcodeScan(data);
            }

            if (what == (int)Constants.DirectDeliveryEvents.BackButtonOnEnterNonIcc || what == (int)Constants.DirectDeliveryEvents.BackButtonOnEnteringICC ||
                what == (int)Constants.DirectDeliveryEvents.EnterManualSerialCancelClick)
            {
                // Backing out of the entry screens or the manual serial dialog needs no controller
                // action.
                return LNGControllerResult.OkResult;
            }

            if (what == (int)Constants.DirectDeliveryEvents.ComplaintReasonCodeItemClick)
            {
                return await OnComplaintReasonCodeItemClick(data);
            }
            if (what == (int)Constants.DirectDeliveryEvents.OnShowToast)
            {
                // Compares the planned totals with the summed actual quantities per tab before
                // finalizing. For example, planned supply 10 and scanned 7 produce the supply
                // shortfall line with 7 and 10, then the accept-anyway question.
                double expectedsupplyquantity = mainViewContext.Delivery.SupplyQuantityPlanned;
                double expectedreturnquantity = mainViewContext.Delivery.ReturnQuantityPlanned;

                double actualsupplyquantity =
                    mainViewContext.Delivery.RawDeliveryData.DeliveryItemActual
                        .Where(x => x.is_return == (int)TransactionBase.QuantityTypes.Supply)
                        .Sum(y => Convert.ToDouble(y.quantity_actual));

                double actualreturnquantity =
                    mainViewContext.Delivery.RawDeliveryData.DeliveryItemActual
                        .Where(x => x.is_return == (int)TransactionBase.QuantityTypes.Return)
                        .Sum(y => Convert.ToDouble(y.quantity_actual));

                // A planned quantity of 0 never counts as short, so deliveries without a plan go
                // straight through.
                bool isSupplyUnderquantity = ((expectedsupplyquantity > 0) && (expectedsupplyquantity > actualsupplyquantity));
                bool isReturnUnderquantity = ((expectedreturnquantity > 0) && (expectedreturnquantity > actualreturnquantity));

                if (isSupplyUnderquantity || isReturnUnderquantity)
                {
                    StringBuilder builder = new StringBuilder();

                    if (isSupplyUnderquantity)
                    {
                        string line1 =
                        String.Format(
                            LNGResourceManager.Instance.GetString(
                                "supplyQuantityUnderScanned"),
                            actualsupplyquantity, expectedsupplyquantity);

                        builder.Append(line1);
                        builder.AppendLine();
                    }
                    if (isReturnUnderquantity)
                    {
                        string line2 =
                            String.Format(
                                LNGResourceManager.Instance.GetString(
                                    "returnQuantityUnderScanned"), actualreturnquantity,
                                expectedreturnquantity);

                        builder.Append(line2);
                        builder.AppendLine();
                    }

                    string line3 = LNGResourceManager.Instance.GetString("QAcceptAnyway");

                    builder.Append(line3);

                    string result = builder.ToString();

                    // Both outcomes carry the SwitchToFinaliseTab owner: a question when something
                    // is short, otherwise an Ok with no data.
                    return new LNGControllerResult
                    {
                        Owner = "SwitchToFinaliseTab",
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = result
                    };
                }
                else
                {
                    return new LNGControllerResult
                    {
                        Owner = "SwitchToFinaliseTab",
                        Result = LNGControllerResult.ResultCode.Ok,
                        Data = null
                    };
                }
            }

            if(what == (int)Constants.DirectDeliveryEvents.SetTempTagMaterial)
            {
                // Temp tag material entry and the final temp tag add are both handled by
                // ProcessTempTagMaterial.
                return await ProcessTempTagMaterial(what, data);
            }

            if(what == (int)Constants.DirectDeliveryEvents.OnSupplyReturnQuantityChange)
            {
                // With the full/empty key configured the view gets OkResult, otherwise nothing
                // happens.
                if (cfgFullEmptyKey)
                {
                    return LNGControllerResult.OkResult;
                }

                return LNGControllerResult.DoNothingResult;
            }

            if (what == (int)Constants.DirectDeliveryEvents.CheckQuantityWhenEditingQuantity)
            {
                // The data is the edited total as a double; anything above 99999.999 is rejected
                // outright.
                var suppliedcountSum = (double)data;

                if(suppliedcountSum > 99999.999)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("InvalidQuantity")
                    };
                }

                // The edited total is compared with the planned quantity of the active tab, and
                // only when that tab asks for quantities. For example, a planned supply of 5 and
                // an edited total of 6 raise the exceed question with 5 in the text. Other tabs or
                // disabled asks pass.
                if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_SUPPLY
                    && this.enterQuantityContext.AskSupplyQuantity)
                {
                    if (this.mainViewContext.Delivery.SupplyQuantityPlanned < suppliedcountSum)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = string.Format(LNGResourceManager.Instance.GetString("QuantityExceedsMessage"), this.mainViewContext.Delivery.SupplyQuantityPlanned),
                            Owner = ownerQuantityExceedsManualNICC
                        };
                    }
                    
                    return LNGControllerResult.OkResult;
                }
                else if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN
                        && this.enterQuantityContext.AskReturnQuantity)
                {
                    if (this.mainViewContext.Delivery.ReturnQuantityPlanned < suppliedcountSum)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = string.Format(LNGResourceManager.Instance.GetString("QuantityExceedsMessage"), this.mainViewContext.Delivery.ReturnQuantityPlanned),
                            Owner = ownerQuantityExceedsManualNICC
                        };
                    }
                    return LNGControllerResult.OkResult;
                }
                else
                {
                    return LNGControllerResult.OkResult;
                }
            }

            throw new InvalidOperationException($"Main: Unexpected user event '{what}'");
        }

        // This is factored out because of calling back from "AnswerYes", in case in the future we have additional processing to do
        private async Task<LNGControllerResult> EnterNonICCContinueAfterMaterialCheck()
        {
            // The planned quantity check only runs for manual entries, which have smartBarcode
            // cleared. For example, planned 10, already 8 and entered 3 gives 10 < 11, so the user
            // is asked first.
            if (mainViewContext.smartBarcode == null)
            {
                if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_SUPPLY
                    && this.enterQuantityContext.AskSupplyQuantity)
                {
                    if (this.mainViewContext.Delivery.SupplyQuantityPlanned < this.mainViewContext.Delivery.SupplyQuantityActual + mainViewContext.enteredQuantity)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = string.Format(LNGResourceManager.Instance.GetString("QuantityExceedsMessage"), this.mainViewContext.Delivery.SupplyQuantityPlanned),
                            Owner = ownerQuantityExceedsManualNICC
                        };
                    }

                }
                else if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN
                        && this.enterQuantityContext.AskReturnQuantity)
                {
                    if (this.mainViewContext.Delivery.ReturnQuantityPlanned < this.mainViewContext.Delivery.ReturnQuantityActual + mainViewContext.enteredQuantity)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = string.Format(LNGResourceManager.Instance.GetString("QuantityExceedsMessage"), this.mainViewContext.Delivery.ReturnQuantityPlanned),
                            Owner = ownerQuantityExceedsManualNICC
                        };
                    }
                }
            }
            // The entry is recorded as Manual when there is no smartBarcode and as Scanned
            // otherwise.
            return await this.AddMaterial(mainViewContext.enteredProduct, mainViewContext.enteredQuantity,(mainViewContext.smartBarcode == null) ? (int)Constants.IsScannedValue.Manual : (int)Constants.IsScannedValue.Scanned);

        }

        private async Task<LNGControllerResult> MainView_ProcessBarcodeScan(Object data)
        {
            // A scan event without data is treated as a programming error.
            if (data == null)
            {
                throw new System.IO.InvalidDataException("Null pointer supplied nstead of barcode data for ICC barcode processing!");
            }

            // Scans are only taken on the supply, return or undefined tab; on the finalize tab
            // they fall through to the invalid-barcode error.
            if (this.mainViewContext.ActiveScreenTab != ScreenTabs.STATE_FINALIZE)
            {
                // On Impress, a raw barcode is validated first with the return flag taken from the
                // tab: false on supply, true on return and undefined.
                if (!(data is Tuple<string, string>) && ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    var scannedData = data as LNGBarcode;
                    var isReturn = (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_SUPPLY
                                       ? (int)Constants.MaterialTypeIsReturnValue.No
                                       : (int)Constants.MaterialTypeIsReturnValue.Yes) == (int)Constants.MaterialTypeIsReturnValue.Yes;
                    try
                    {
                        var ret = new ValidateController().ValidateBarcode(scannedData.Content, isReturn, true, false, true);
                        // A result starting with "Valid" has those 5 characters cut off and
                        // becomes the serial of an "UNKNOWN" material, so "ValidXYZ" yields "XYZ".
                        // Any other result leaves the raw barcode in place for the steps below.
                        if (ret.StartsWith("Valid"))
                        {
                            data = new Tuple<string, string>("UNKNOWN", ret.Substring(5));
                            this.isFromScan = true;
                        }
                    }
                    catch (BarcodeValidationException ex)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = ex.Message,
                            Owner = Constants.ValidateItem
                        };
                    }
                    catch (Exception exception)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = exception.Message,
                            Owner = Constants.ValidateItem
                        };
                    }
                }
                SmartBarcode b = null;


                if (data is LNGBarcode)
                {
                    var barcode = data as LNGBarcode;
                    // A raw barcode is classified by SmartBarcode.Create. For the ICC types the
                    // configured serial character check must pass, or the scan is refused.
                    b = await SmartBarcode.Create(data as LNGBarcode);

                    if (b.Type == SmartBarcode.BarcodeTypes.ICC_1_0 || b.Type == SmartBarcode.BarcodeTypes.ICC_1_1)
                    {
                        var validSerialNo =
                         ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, Constants.CfgValidSerialCharKey, barcode.Content);
                        if (!validSerialNo)
                        {
                            NGLog.Logger().Information($"Invalid serial character! Please check Valid serial chararacters in server");
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("InvalidBarcodeScanned")
                            };
                        }
                    }

                }
                else if (data is Tuple<string, string>)
                {
                    // The tuple holds the material number first and the serial second. The serial
                    // character check runs only when a serial was given.
                    var matnr_sernr = data as Tuple<string, string>;
                    if (!string.IsNullOrEmpty(matnr_sernr.Item2))
                    {
                        var validSerialNo =
                         ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, Constants.CfgValidSerialCharKey, matnr_sernr.Item2);
                        if (!validSerialNo)
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("InvalidBarcodeScanned")
                            };
                        }
                    }

                    // The entered product is the resolved product code when SmartBarcode found
                    // one, else the material number as typed.
                    b = await SmartBarcode.Create(matnr_sernr.Item2, matnr_sernr.Item1, this.isFromScan);
                    if (b.Product == null)
                    {
                        mainViewContext.enteredProduct = matnr_sernr.Item1;
                    }
                    else
                    {
                        mainViewContext.enteredProduct = b.Product.Code;
                    }
                }
                else
                {
                    throw new System.IO.InvalidDataException("Unexpected data type for barcode processing! " + data.GetType().ToString());
                }

                // The barcode is kept for the follow-up answers: temp tag, accept unknown
                // material, duplicate barcode and quantity exceeded all resume from it.
                this.mainViewContext.smartBarcode = b;

                // if scanned from batch, block checking
                if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_SUPPLY
                        && b.BatchInfo != null
                        && b.BatchInfo.containerstatus.Equals("X"))
                {
                    // A container status of "X" in the batch data blocks the cylinder on the
                    // supply tab; return tab scans skip this check.
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("BatchCylinderBlocked")
                    };
                }

                if (this.isSmartDetectionEnabled)
                {
                    // With smart detection every barcode type goes to the quantity check; the
                    // entry point matching below is skipped.
                    var ret = CheckSupplyReturnQuantity();
                    if (ret.Result == LNGControllerResult.ResultCode.Ok)
                    {
                        return await MainView_ProcessBarcodeScanContinueAfterQuantityCheck(b);
                    }
                    else
                    {
                        return ret;
                    }
                }

                // The entry point comes from the context, and the barcode type must match it: ICC
                // barcodes for the ICC entry, product or GTIN types for the non-ICC entry.
                var entryPoint = GetContext((int)Constants.DirectDeliveryViews.ViewEntryPoint) as int?;
                if (entryPoint.HasValue)
                {
                    if (entryPoint == (int)Constants.EntryPoint.Icc)
                    {
                        if (b.Type == SmartBarcode.BarcodeTypes.ICC_1_0||
                            b.Type == SmartBarcode.BarcodeTypes.ICC_1_1)
                        {
                            var ret = CheckSupplyReturnQuantity();
                            if (ret.Result == LNGControllerResult.ResultCode.Ok)
                            {
                                return await MainView_ProcessBarcodeScanContinueAfterQuantityCheck(b);
                            }
                            else
                            {
                                return ret;
                            }
                        }

                    }

                    if (entryPoint == (int)Constants.EntryPoint.NonIcc)
                    {
                        if (b.Type == SmartBarcode.BarcodeTypes.Product ||
                            b.Type == SmartBarcode.BarcodeTypes.GTIN ||
                            b.Type == SmartBarcode.BarcodeTypes.GTIN_EXTENDED ||
                            b.Type == SmartBarcode.BarcodeTypes.PRODUCT_INTERNAL ||
                            b.Type == SmartBarcode.BarcodeTypes.Type_1)
                        {
                            var ret = CheckSupplyReturnQuantity();
                            if (ret.Result == LNGControllerResult.ResultCode.Ok)
                            {
                                return await MainView_ProcessBarcodeScanContinueAfterQuantityCheck(b);
                            }
                            else
                            {
                                return ret;
                            }
                        }
                    }

                    if (entryPoint == (int)Constants.EntryPoint.Icc)
                    {
                        // A type mismatch is reported as an invalid barcode for the ICC entry and
                        // as an invalid material number for any other entry point.
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("invalidBarCode")
                        };
                    }

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("invalidMatNo")
                    };
                }

                // Without an entry point the user is told to open a section first.
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = LNGResourceManager.Instance.GetString("SectionExpandMessage"),
                    Owner = null
                };
            }

            return new LNGControllerResult
            {
                Result = LNGControllerResult.ResultCode.ShowError,
                Data = LNGResourceManager.Instance.GetString("invalidBarCode")
            };
        }

        /// <summary>
        /// Checks whether one more item would pass the planned quantity of the active tab. For
        /// example, planned supply 5 with 5 actual gives 5 &lt; 6 and asks; 4 actual gives 5 &lt;
        /// 5, which is false, so the check passes. Other tabs, or tabs that don't ask for
        /// quantities, always pass.
        /// </summary>
        private LNGControllerResult CheckSupplyReturnQuantity()
        {
            LNGControllerResult ret = new LNGControllerResult { Result = LNGControllerResult.ResultCode.Ok, Data = null, Owner = null };

            if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_SUPPLY
                    && this.enterQuantityContext.AskSupplyQuantity)
            {
                if (this.enterQuantityContext.SupplyQuantity < this.mainViewContext.Delivery.SupplyQuantityActual + 1)
                {
                    ret = new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = string.Format(LNGResourceManager.Instance.GetString("QuantityExceedsMessage"), this.mainViewContext.Delivery.SupplyQuantityPlanned),
                        Owner = DirectDeliveryController.ownerQuantityExceeds
                    };
                }
            }
            else if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN
                    && this.enterQuantityContext.AskReturnQuantity)
            {
                if (this.enterQuantityContext.ReturnQuantity < this.mainViewContext.Delivery.ReturnQuantityActual + 1)
                {
                    ret = new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = string.Format(LNGResourceManager.Instance.GetString("QuantityExceedsMessage"), this.mainViewContext.Delivery.ReturnQuantityPlanned),
                        Owner = DirectDeliveryController.ownerQuantityExceeds
                    };
                }
            }

            return ret;
        }



        private async Task<LNGControllerResult> MainView_ProcessBarcodeScanContinueAfterQuantityCheck(SmartBarcode b)
        {
            // Only barcodes that were not scanned get the unknown-material handling; scanned ones
            // go straight to the material check.
            if (!b.IsScanned)
            {
                if (b.Product == null || b.Product.IsUnknownMaterial)
                {
                    // An unknown product already in the actual items, with the same id and the
                    // same code ignoring case, is accepted without asking again.
                    if ((b.Product != null)
                        && this.mainViewContext.Delivery.RawDeliveryData.DeliveryItemActual.FirstOrDefault(
                             i => i.material_id == b.Product.Id
                                  && i.material_number.ToUpper() == b.Product.Code.ToUpper()
                            ) != null)
                    {
                        return await this.MainView_ProcessBarcodeScanContinueAfterMaterialCheck(b);
                    }
                    else if (ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.AllowUnknownProdCodesKey, Constants.CfgValueYes))
                    {
                        // When unknown products are allowed, auto-accept returns Ok with the
                        // accept owner; otherwise the user is asked, and Yes resumes in
                        // MainView_ProcessAnswerYes.
                        if (ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.AcceptScannedUnknownProdKey, Constants.CfgValueYes))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = null,
                                Owner = DirectDeliveryController.ownerIDAcceptUnknownMaterial
                            };
                        }

                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = LNGResourceManager.Instance.GetString(DirectDeliveryController.ownerIDAcceptUnknownMaterial),
                            Owner = DirectDeliveryController.ownerIDAcceptUnknownMaterial
                        };
                    }
                    else
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("UnknownMaterialsAreNotAllowed")
                        };
                    }
                }
            }
            return await this.MainView_ProcessBarcodeScanContinueAfterMaterialCheck(b);
        }

        private async Task<LNGControllerResult> MainView_ProcessBarcodeScanContinueAfterMaterialCheck(SmartBarcode b)
        {
            // Decides by barcode type how the item is added. A GTIN must resolve to a product.
            if (b.Type == SmartBarcode.BarcodeTypes.GTIN)
            {
                if (b.Product == null)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("GtinBarcodeIsNotRecognized")
                    };
                }
            }

            if (b.Type == SmartBarcode.BarcodeTypes.ICC_1_0)
            {
                if (b.Product == null)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("invalidMatNo")
                    };
                }
                // An unknown-material ICC_1_0 from the non-ICC entry is added as a plain material
                // with quantity 1, but only when serial validation is off; otherwise it is added
                // as an ICC item.
                if (b.Product.IsUnknownMaterial)
                {
                    if (!this.isSeialNoValidated)
                    {
                        var entryPoint = GetContext((int)Constants.DirectDeliveryViews.ViewEntryPoint) as int?;
                        if (entryPoint.HasValue)
                        {
                            if (entryPoint == (int)Constants.EntryPoint.NonIcc)
                            {
                                return await this.AddMaterial(b.Product.Code, 1, (b.IsScanned) ? (int)Constants.IsScannedValue.Scanned : (int)Constants.IsScannedValue.Manual);
                            }
                        }
                    }
                }

                return this.AddICC(b);
            }
            if (b.Type == SmartBarcode.BarcodeTypes.ICC_1_1)
            {
                // ICC_1_1 barcodes, recorded with isTempBarcode set, go straight to the temp tag
                // question on the return tab when temp tags are allowed. Anywhere else they depend
                // on the delivery number range.
                if (!cfgIsTemptagAllowed || mainViewContext.ActiveScreenTab != ScreenTabs.STATE_RETURN)
                {

                    long deliveryNumber = 0;
                    // A delivery number that doesn't parse as a long refuses the barcode.
                    if (long.TryParse(this.mainViewContext.DeliveryNumber, out deliveryNumber))
                    {
                        if (!ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                        {
                            var deliveryTempTagRange =
                           ConfigurationManager.Instance.checkByKeyInSection(
                           Constants.CfgDeliverCylinderSection, Constants.CfgTempTagDirectDeliveryRanges).Split('-').ToList();

                            deliveryNumber = Convert.ToInt64(this.mainViewContext.DeliveryNumber);

                            // The range is configured as "min-max" and split on '-'. For example,
                            // "1000-1999" with delivery 1500 asks the temp tag question, while
                            // 2000 is refused; fewer than two parts refuses too.
                            if (deliveryTempTagRange != null && deliveryTempTagRange.Count >= 2)
                            {
                                // The bounds go through Convert.ToInt64, as the delivery number
                                // does. NIPP backends always refuse here.
                                if (IsDeliveryNumberBetween(deliveryNumber, Convert.ToInt64(deliveryTempTagRange[0]), Convert.ToInt64(deliveryTempTagRange[1])))
                                {
                                    string msg = LNGResourceManager.Instance.GetString("TempTagMessage").Replace("0", b.BarcodeSequence.ToUpper());

                                    return new LNGControllerResult
                                    {
                                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                                        Data = msg,
                                        Owner = DirectDeliveryController.ownerIDTempTag
                                    };
                                }

                                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError,
                                                                 Data = LNGResourceManager.Instance.GetString("TempBarcodesAreNotAllowed") };
                            }
                        }
                        return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError,
                                                         Data = LNGResourceManager.Instance.GetString("TempBarcodesAreNotAllowed") };
                    }
                    return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError,
                                                     Data = LNGResourceManager.Instance.GetString("TempBarcodesAreNotAllowed") };
                }
                else
                {
                    // A Yes to this question returns the upper-cased barcode and its scanned flag
                    // under the ProcessTempTag owner.
                    string msg = LNGResourceManager.Instance.GetString("TempTagMessage").Replace("0", b.BarcodeSequence.ToUpper());

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = msg,
                        Owner = DirectDeliveryController.ownerIDTempTag
                    };
                }
            }
            if (b.Type == SmartBarcode.BarcodeTypes.GTIN_EXTENDED ||
                b.Type == SmartBarcode.BarcodeTypes.GTIN)
            {
                // GTIN types with a resolved product are added as a plain material with quantity
                // 1. A GTIN without a product was already refused above.
                return await this.AddMaterial(b.Product.Code, 1, (b.IsScanned) ? (int)Constants.IsScannedValue.Scanned : (int)Constants.IsScannedValue.Manual);
            }

            if (b.Type == SmartBarcode.BarcodeTypes.Product)
            {
                // A Product barcode is refused with the configured product code size in the
                // message.
                string prodCodeSize =
                    String.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize"));

                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = prodCodeSize,
                    Owner = DirectDeliveryController.ownerIDTempTag
                };
            }

            if (b.Type == SmartBarcode.BarcodeTypes.PRODUCT_INTERNAL)
            {
                string prodCodeSize =
                    String.Format(LNGResourceManager.Instance.GetString("InvalidNiccMaterialNumber"));

                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = prodCodeSize,
                    Owner = DirectDeliveryController.ownerIDTempTag
                };
            }

            // Type_1 barcodes are unknown materials. When allowed and no product was resolved, the
            // barcode itself becomes the entered product with quantity 1, to be added after
            // acceptance.
            if (b.Type == SmartBarcode.BarcodeTypes.Type_1)
            {
                if (ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.AllowUnknownProdCodesKey, Constants.CfgValueYes))
                {
                    if (b.Product == null)
                    {
                        mainViewContext.enteredProduct = b.BarcodeSequence;
                        mainViewContext.enteredQuantity = 1;
                    }
                    if (ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.AcceptScannedUnknownProdKey, Constants.CfgValueYes))
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Data = null,
                            Owner = ownerIDEnterNonICCAcceptUnknown
                        };
                    }

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowQuestion,
                        Data = LNGResourceManager.Instance.GetString(DirectDeliveryController.ownerIDAcceptUnknownMaterial),
                        Owner = ownerIDEnterNonICCAcceptUnknown
                    };
                }
                else
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("UnknownMaterialsAreNotAllowed")
                    };
                }
            }
            // Any other barcode type is refused.
            return new LNGControllerResult
            {
                Result = LNGControllerResult.ResultCode.ShowError,
                Data = LNGResourceManager.Instance.GetString("invalidBarCode")
            };
        }

        /// <summary>
        /// processing dialog answer for main view
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> MainView_ProcessAnswerNo(Object data)
        {
            var owner = data as string;

            // No to these questions just closes the dialog, leaving the delivery unchanged.
            if (owner == DirectDeliveryController.ownerIDCancelDelivery ||
                owner == DirectDeliveryController.ownerIDTempTag ||
                owner == ownerIDEnterNonICCAcceptUnknown ||
                owner == ownerIDAcceptUnknownMaterial ||
                owner == ownerAllowDuplicateBarcode ||
                owner == ownerQuantityExceeds ||
                owner == ownerQuantityExceedsManualNICC
            )
            {
                return LNGControllerResult.DoNothingResult;
            }

            if (owner == DirectDeliveryController.ownerIDConfirmDeleteSelectedItems)
            {
                // No to the delete confirmation forgets the selected items.
                this.mainViewContext.selectedItems = null;
                return LNGControllerResult.DoNothingResult;
            }

            if (owner == DirectDeliveryController.ownerIDWannaPrint)
            {
                // reinitialize signature attributes
                signModel.ReceiverName[0] = String.Empty;
                // No to printing completes the save: the receiver name is cleared and the
                // transaction is generated with the Delivered status update.
                await this.GenerateTransaction(true);

                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.Ok,
                    Owner = (this.mainViewContext.isPaperLessDelivery) ? "IsPaperLessDelivery" : "PrintAnswerNo"
                };
            }

            if (owner == ownerIDGetSerials)
            {
                // Declining serial resolution marks the delivery synced in the database and in
                // memory, so the finalize check does not ask again, and opens the finalize tab.
                this.mainViewContext.ActiveScreenTab = ScreenTabs.STATE_FINALIZE;
                this.dataAcessManager.UpdateSerialMaterialSync(this.mainViewContext.Delivery.RawDeliveryData.id, (int)SerialMaterialSync.Synced);
                this.mainViewContext.Delivery.RawDeliveryData.should_be_synchronized = (int)SerialMaterialSync.Synced;
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.Ok,
                    Data = "",
                    Owner = "GetSerialAnswerNo"
                };
            }

            // An unknown owner throws so a new dialog without a branch is noticed.
            throw new InvalidOperationException("Unexpected 'AnswerNo' event from owner ID " + owner);
        }

        /// <summary>
        /// processing dialog answer for main view
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> MainView_ProcessAnswerYes(Object data)
        {
            var owner = data as string;

            if (owner == DirectDeliveryController.ownerIDCancelDelivery)
            {
                // Cancelling marks the delivery Canceled and generates the transaction without the
                // status update, so it is not overwritten with Delivered.
                await this.mainViewContext.Delivery.MarkAs(Constants.DeliveryStatusStr_Canceled, true);
                await  this.GenerateTransaction(false);
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.FinishWithResult,
                    Data = ProcessFlowConstants.actionResultCode.NextState
                };
            }

            if (owner == DirectDeliveryController.ownerIDGetSerials)
            {
                return await this.CallGetSerialMaterials();
            }

            if (owner == DirectDeliveryController.ownerIDConfirmDeleteSelectedItems)
            {
                //Delete selected items
                try
                {
                    // Deletes each selected item from the database. For a paperless delivery, a
                    // true CheckDeliveryItems on the first item's delivery sets it back to
                    // Undelivered.
                    foreach (DeliveryItemActual item in this.mainViewContext.selectedItems)
                    {
                        await DataAccessManager.Delete(item);
                    }
                    if (this.mainViewContext.selectedItems.Count() > 0 && this.mainViewContext.isPaperLessDelivery)
                    {
                        var dataManager = new DataAccessManager();
                        if (dataManager.CheckDeliveryItems(this.mainViewContext.selectedItems.First().delivery_id))
                        {
                            dataManager.UpdateStatus(Convert.ToInt32(this.mainViewContext.selectedItems.First().delivery_id), Constants.DeliveryStatusStr_Undelivered);
                            NGLog.Logger().Information($"Updated Delivery with DeliveryNumber {this.mainViewContext.DeliveryNumber} Status to {Constants.DeliveryStatusStr_Undelivered}");
                        }
                    }
                    // After the selection is cleared the delivery is reloaded by the first
                    // screen's numbers, so the in-memory items match the database again.
                    this.mainViewContext.selectedItems = null;
                    //Assign new Delivery Object to main Context
                    this.mainViewContext.Delivery = await this.TryLoadDelivery(enterRefNumContext.DeliveryNumber, enterRefNumContext.ReferenceNumber);

                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ReloadUI
                    };
                }
                catch (Exception ex)
                {
                    // Any delete or reload error shows one localized error; the selection is not
                    // cleared in that case.
                    NGLog.Logger().Error(ex, "Exception while deleting delivery actual items");
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("DeleteDeliveryItemsException")
                    };
                }

            }

            if(owner == DirectDeliveryController.ownerIDTempTag)
            {
                // Yes to the temp tag question hands the upper-cased barcode and its scanned flag
                // to the view, which later comes back with SetTempTagMaterial.
                var resultData = new Dictionary<String, Object>();
                resultData.Add(Constants.Barcode, this.mainViewContext.smartBarcode.BarcodeSequence.ToUpper());
                resultData.Add(Constants.IsScanned, this.mainViewContext.smartBarcode.IsScanned);

                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.Ok,
                    Owner = "ProcessTempTag",
                    Data = resultData
                };
            }
            
            if (owner == ownerIDEnterNonICCAcceptUnknown)
            {
                // Accepting an unknown non-ICC material continues with the quantity check and
                // AddMaterial.
                return await this.EnterNonICCContinueAfterMaterialCheck();
            }
            
            if (owner == ownerIDWannaPrint)
            {
                // Yes to printing, or to printing again, prints the cached or newly rendered
                // receipt.
                return await this.PrintDeliveryReceipt();
            }
            
            if (owner == ownerIDAcceptUnknownMaterial)
            {
                // The entered product is looked up again with the second flag set. The
                // SmartBarcode is then rebuilt with that product and marked not scanned before the
                // material check resumes.
                await Product.GetProductByNumber(mainViewContext.enteredProduct, true, false, null, true);

               this.mainViewContext.smartBarcode = await SmartBarcode.Create(
                    this.mainViewContext.smartBarcode.BarcodeSequence, mainViewContext.enteredProduct, false);
                
                return await this.MainView_ProcessBarcodeScanContinueAfterMaterialCheck(mainViewContext.smartBarcode);
            }
            
            if (owner == DirectDeliveryController.ownerAllowDuplicateBarcode)
            {
                // Yes to a duplicate barcode adds the ICC without repeating the duplicate checks.
                return this.AddICCContinueAfterBarcodeDuplicationCheck(mainViewContext.smartBarcode);
            }
            
            if (owner == DirectDeliveryController.ownerQuantityExceeds)
            {
                // Yes to an exceeded quantity resumes at the unknown-material stage, past the
                // quantity check.
                return await this.MainView_ProcessBarcodeScanContinueAfterQuantityCheck(mainViewContext.smartBarcode);
            }
            
            if (owner == DirectDeliveryController.ownerQuantityExceedsManualNICC)
            {
                // Yes to an exceeded manual quantity adds the remembered product and quantity as a
                // manual entry.
                return await this.AddMaterial(mainViewContext.enteredProduct, mainViewContext.enteredQuantity,(int)Constants.IsScannedValue.Manual);
            }
            throw new InvalidOperationException("Unexpected 'AnswerYes' event from owner ID " + owner);

        }
        private async Task<LNGControllerResult> CallGetSerialMaterialsForImpress()
        {
            try
            {
                FireProgressUpdate(LNGResourceManager.Instance.GetString("msgSAPSerialMaterialSync"));

                var unresolvedBarcodes = this.mainViewContext.Delivery.GetUnresolvedICC();
                if (unresolvedBarcodes.Count > 0)
                {
                    if (!new IntegrationManager().CheckForConnectivity())
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("InternetConnectionErrMsg")
                        };
                    }

                    var response = await ServerManagerFactory.Instance.Manager.GetSerialMaterials(new SerialMaterialRequest()
                    {
                        Barcodes = unresolvedBarcodes
                    }) as CylinderLookupResponse;

                    if (response.IsSAPSynchronized)
                    {
                        var containerList = response.Response.Containers;
                        if (containerList == null || containerList.Length == 0)
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("msgSAPSerialNumberFailed")
                            };
                        }

                        var result = await mainViewContext.Delivery.ResolveBarcodeForCylinderLookUp(containerList);
                        this.dataAcessManager.UpdateSerialMaterialSync(this.mainViewContext.Delivery.RawDeliveryData.id, (int)SerialMaterialSync.Synced);
                        this.mainViewContext.Delivery.RawDeliveryData.should_be_synchronized = (int)SerialMaterialSync.Synced;
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ReloadUI,
                            Data = result
                        };
                    }
                    else
                    {
                        this.mainViewContext.ActiveScreenTab = ScreenTabs.STATE_FINALIZE;
                        NGLog.Logger().Error($"GetSerialMaterials interface call failed!");
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.GetSerial,
                            Owner = Constants.FailureInSerialMaterial,
                            Data = string.Format(LNGResourceManager.Instance.GetString("FailedDownloadingReason"), "GetSerialMaterials interface call failed!")
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex,"Failed to call GetSerialMaterials interface");
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = string.Format(LNGResourceManager.Instance.GetString("FailedDownloadingReason"), "GetSerialMaterials interface call failed!")
                };
            }
            finally
            {
                // Finish with progress update (whatever happened)
                this.FireProgressUpdate(null);
            }

            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// Sends the unresolved ICC barcodes to the server's GetSerialMaterials call and leaves the
        /// answer to the backend-specific resolver. With no unresolved barcodes it returns
        /// DoNothingResult.
        /// </summary>
        private async Task<LNGControllerResult> CallGetSerialMaterials()
        {
            try
            {
                var unresolvedBarcodes = this.mainViewContext.Delivery.GetUnresolvedICC();
                if (unresolvedBarcodes.Count > 0)
                {
                    FireProgressUpdate(LNGResourceManager.Instance.GetString("msgSAPSerialMaterialSync"));
                    object response = await ServerManagerFactory.Instance.Manager.GetSerialMaterials(new SerialMaterialRequest() 
                    { 
                        Barcodes = unresolvedBarcodes
                    }); 

                    var ctl = await new ResolveSerialMaterialManager(ConfigurationManager.Instance.ConfiguredBackendType).SerialMaterialResolver.ResolveGetSerialMaterialCallAsync(response,this.mainViewContext.Delivery);

                    // When the resolver reports a serial material failure, the main view moves on
                    // to the finalize tab.
                    if (ctl.Owner != null && ctl.Owner.Equals(Constants.FailureInSerialMaterial))
                    {
                            this.mainViewContext.ActiveScreenTab = ScreenTabs.STATE_FINALIZE;
                    }
                    return ctl;
                }
            }
            catch (Exception ex)
            {
                // Any error in the call or the resolver gives a download failure message; the
                // finally block clears the progress display on every path.
                NGLog.Logger().Error(ex, "Failed to call GetSerialMaterials interface");
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = string.Format(LNGResourceManager.Instance.GetString("FailedDownloadingReason"), "GetSerialMaterials interface call failed!")
                };
            }
            finally
            {
                // Finish with progress update (whatever happened)
                this.FireProgressUpdate(null);
            }

            return LNGControllerResult.DoNothingResult;
        }
        private async Task<LNGControllerResult> PrintDeliveryReceipt()
        {
            try
            {
                // The rendered receipt is cached in the context, so reprints skip rendering. It is
                // cleared when a new delivery is opened on the first screen.
                if (this.mainViewContext.DeliveryReceipt == null)
                {
                    this.FireProgressUpdate(LNGResourceManager.Instance.GetString("GeneratingPrintingOutput"));
                    var dataForLayoutParser = new Dictionary<string, object>(2)
                    {
                        { "signature", Draravo.LiMA_NG.Model.signModel.Bitmap[0] },
                    };

                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                    {
                        var printReportModel =
                            await new DirectDeliveryProcessNIPP().
                                GetDeliveryPrintModel(this.mainViewContext.Delivery.DeliveryNumber, this.mainViewContext.Delivery.RawDeliveryData.id);
                        dataForLayoutParser["dataobject"] = printReportModel;
                    }
                    else
                    {
                        dataForLayoutParser["dataobject"] = this.mainViewContext.Delivery.RawDeliveryData;
                    }

                    // Rendering uses the current user's language code.
                    this.mainViewContext.DeliveryReceipt = PrintManager.PrintDataCooking(
                        Constants.ResDirectDeliveryReceiptLayout,
                        dataForLayoutParser, ConfigurationManager.Instance.CurrentUser.language.language_code);
                }

                NGLog.Logger().Information($"Started printing {Constants.ResDirectDeliveryReceiptLayout} for delivery {this.mainViewContext.Delivery}.");
                this.FireProgressUpdate(LNGResourceManager.Instance.GetString("ConnectingPrinter"));

                await PrintController.Print(this.mainViewContext.DeliveryReceipt);
            }
            catch (PrintController.PrintControllerException pcEx)
            {
                // printing error occured
                NGLog.Logger().Error(pcEx, "Print failed!");

                // Print errors show the printer's message; any other error shows a general printer
                // failure.
                return new LNGControllerResult
                           {
                               Result = LNGControllerResult.ResultCode.ShowError,
                               Data = pcEx.Message
                           };
            }
            catch (Exception)
            {
                return new LNGControllerResult
                           {
                               Result = LNGControllerResult.ResultCode.ShowError,
                               Data = LNGResourceManager.Instance.GetString("PrinterGeneralFailure")
                           };
            }
            finally
            {
                this.FireProgressUpdate(null);
            }

            NGLog.Logger().Information($"Printing completed successfully.");
            // The delivery is flagged as printed only after a successful print. The follow-up
            // question uses the WannaPrint owner: Yes prints again and No finishes the save.
            await this.mainViewContext.Delivery.SetReceiptPrintedOut(true);

            // Print/re-print following?
            return new LNGControllerResult
            {
                Result = LNGControllerResult.ResultCode.ShowQuestion,
                Data = LNGResourceManager.Instance.GetString("AnotherPrint"),
                Owner = DirectDeliveryController.ownerIDWannaPrint
            };
        }

        /// <summary>
        /// process ok event for main view
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> MainView_ProcessOKEvent(Object data)
        {
            // Saves and finalizes the delivery. It checks the signature settings, may render and
            // store the signed receipt, then either starts printing, which defers the transaction
            // to the print answers, or generates the transaction at once.
            try
            {
                this.FireProgressUpdate(LNGResourceManager.Instance.GetString("SavingDelivery"));

                if (CommonBase.isRspTrip)
                {
                    // On an RSP trip the truck load is updated from the delivered and returned
                    // items first.
                    this.Updateload();
                }

                this.FireProgressUpdate(LNGResourceManager.Instance.GetString("FinalizingDelivery"));
                // The print setting is read as a raw string and compared with No, Never and
                // Question below.
                var printApproach =
                    ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.CfgPrintAfterKey);
                
                var eSignatureEnabled = ConfigurationManager.Instance.checkByKeyInSection(
                    Constants.CfgEnterCylinderSection, "DirectDelSignatureEnabled");

                var directDelSignatureBlock = ConfigurationManager.Instance.checkByKeyInSection(
                    Constants.CfgEnterCylinderSection, "DirectDelSignatureBlock");

                // The signature is switched off when the configured block number is at least the
                // delivery number length. For example, a block of 8 disables it for "12345"
                // (length 5) but not for "1234567890" (length 10).
                if (!string.IsNullOrEmpty(directDelSignatureBlock) &&
                    Convert.ToInt32(directDelSignatureBlock) >= this.mainViewContext.DeliveryNumber.Length)
                {
                    eSignatureEnabled = Constants.CfgValueNo;
                }

                if (eSignatureEnabled.Equals(Constants.CfgValueYes, StringComparison.OrdinalIgnoreCase))
                {
                    // With signatures on, a receipt layout must exist, and on NIPP a layout must
                    // be selected for the type; otherwise the save stops with the not-configured
                    // error.
                    if (await DataAccessManager.ExistLayoutsOfType(Constants.ResDirectDeliveryReceiptLayout))
                    {
                        if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP && String.IsNullOrWhiteSpace(dataAcessManager.GetSelectedLayoutNameByType(Constants.ResDirectDeliveryReceiptLayout)))
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured")
                            };
                        }
                    }
                    else
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("DeliveryLanguageNotConfigured")
                        };
                    }
                }

                if ( Constants.CfgValueYes.Equals(Convert.ToString(eSignatureEnabled), StringComparison.OrdinalIgnoreCase))
                {
                    // The signed receipt is rendered and stored before printing; a failure stops
                    // the save before any transaction is generated.
                    var returnValue = await this.GeneratePrintReceipt();
                    if (returnValue.Result != LNGControllerResult.ResultCode.Ok)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = "Generate print receipt failed"
                        };
                    }
                }

                // Any print setting other than No or Never prints after saving: Question asks
                // first, and any other value checks for a layout in the user's language and prints
                // at once.
                if (printApproach != Constants.CfgValueNo && printApproach != Constants.CfgValueNever)
                {
                    // Print just after saving
                    if (printApproach == Constants.CfgValueQuestion)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = LNGResourceManager.Instance.GetString("QPrint"),
                            Owner = DirectDeliveryController.ownerIDWannaPrint
                        };
                    }
                    else
                    {
                        var printDeliveryData = new DataAccessManager().GetPrinterLayout(Constants.ResDirectDeliveryReceiptLayout, ConfigurationManager.Instance.CurrentUser.language.language_code.ToString(), ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP);
                        if (printDeliveryData == null)
                        {
                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("NoLayoutForReceiptGeneration")
                            };
                        }
                        return await this.PrintDeliveryReceipt();
                    }
                }

                this.FireProgressUpdate(LNGResourceManager.Instance.GetString("GeneratingTransaction"));
                // Without printing, the transaction is generated here, with the Delivered status
                // update.
                await this.GenerateTransaction();
            }
            finally
            {
                // Finish with progress update (whatever happened)
                this.FireProgressUpdate(null);
            }

            // reinitialize signature attributes
            signModel.ReceiverName[0] = String.Empty;
            // The signature state is reset only on this path; the print paths return earlier.
            signModel.HasDriverSigned = false;
            return new LNGControllerResult
            {
                Result = LNGControllerResult.ResultCode.Ok,
                Owner = (this.mainViewContext.isPaperLessDelivery) ? "IsPaperLessDelivery" : null
            };
        }
        /// <summary>
        /// Updates the truck load from the actual items, skipping those with material_id 0. A
        /// return item either reduces an existing unloaded load item by its negated quantity or
        /// inserts a new one. A supply item is booked when the load holds at least that much and
        /// resets the load item otherwise. For example, load 5 with supply 3 books 3, while load 2
        /// with supply 3 resets.
        /// </summary>
        private void Updateload()
        {
            foreach (Draravo.LiMA_NG.Model.DeliveryItemActual deliveryItemActual in this.mainViewContext.Delivery.RawDeliveryData.DeliveryItemActual)
            {
                if (deliveryItemActual.material_id != 0)
                {
                    float quantityActual = Convert.ToSingle(deliveryItemActual.quantity_actual);

                    if (deliveryItemActual.is_return == (int)Draravo.LiMA_NG.Business.Transaction.TransactionBase.QuantityTypes.Return)
                    {
                        if (this.dataAcessManager.CheckMaterialExistsInLoadItem(deliveryItemActual.material_number, (int)Draravo.LiMA_NG.Model.LoadItem.UnloadTypes.Unloaded) > 0)
                        {
                            quantityActual = -(quantityActual);
                            this.dataAcessManager.UpdateLoadItem(deliveryItemActual.material_number, quantityActual, (int)Draravo.LiMA_NG.Model.LoadItem.UnloadTypes.Unloaded);
                        }
                        else
                        {
                            this.dataAcessManager.InsertLoadItemOnReturn(deliveryItemActual.material_number, quantityActual, (int)Draravo.LiMA_NG.Model.LoadItem.UnloadTypes.Unloaded);
                        }
                    }
                    else
                    {
                        float qtyInLoadItem = this.dataAcessManager.CheckForLoadQuantity(deliveryItemActual.material_id);

                        if (qtyInLoadItem >= quantityActual)
                        {
                            this.dataAcessManager.UpdateLoadItem(deliveryItemActual.material_number, quantityActual, (int)Draravo.LiMA_NG.Model.LoadItem.UnloadTypes.Unloaded);
                        }
                        else
                        {
                            this.dataAcessManager.resetLoadItem(deliveryItemActual.material_id);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Fills out the transaction table and saves it.
        /// </summary>
        /// <returns></returns>
        private async Task GenerateTransaction(bool deliveryStatusUpdate = true)
        {
            // The Delivered status is written unless the caller passes false, as the cancel path
            // does.
            if (deliveryStatusUpdate)
            {
                this.UpdateDeliveryStatus();
            }
            if (mainViewContext.isPaperLessDelivery)
            {
                // A paperless delivery also raises the Paragon event, keyed by the delivery number
                // from the first screen.
                ParagonEventManager.Instance.GenerateEvent(EventType.EventFromMobile, this.enterRefNumContext.DeliveryNumber);
            }
                // Fetch last updated delivery data object...
                var deliveryData = new DataAccessManager().GetDirectDeliveryDetailsForUpload(this.mainViewContext.Delivery.DeliveryNumber,
                                                                                             deliveryStatusUpdate, this.mainViewContext.Delivery.RawDeliveryData.id);

                // The upload data is read back from the database after the status update, and the
                // transaction type depends on whether the delivery is paperless.
                var transactionType = this.mainViewContext.isPaperLessDelivery ? TransactionManager.TransactionType.PaperlessDelivery : TransactionManager.TransactionType.DirectDelivery;
                await TransactionManager.Instance.GenerateTransaction(transactionType, deliveryData);
        }
        private async Task<LNGControllerResult> AddMaterial(string productNumber, double quantity,int isScanned)
        {
            // Loads the product with the second flag set and refuses ICC products, which must be
            // scanned or keyed as ICC instead.
            Product product = await Product.GetProductByNumber(productNumber, true, false, null, false);

            if (product.IsICC)
            {
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = LNGResourceManager.Instance.GetString("ScanOrManuallyEnterICCForDD")
                };
            }

            // The lookup gets the product code, the non-ICC type, the return flag of the active
            // tab and the selected complaint reason code id.
            var existingItem = this.mainViewContext.Delivery.FindItem(
                product.Code, Constants.MaterialTypeNonIcc, (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN
                                                       ? (int)Constants.MaterialTypeIsReturnValue.Yes
                                                       : (int)Constants.MaterialTypeIsReturnValue.No),
                                                       this.mainViewContext.selectedComplaintReasonCodeId
            );

            if (existingItem != null)
            {
                // An existing item only has its quantity adjusted by the added amount.
                this.mainViewContext.Delivery.AdjustQuantity(existingItem, quantity, this.mainViewContext.isPaperLessDelivery);
            }
            else
            {
                // A new item's id is the table's current key value plus one; for example, 41 gives
                // 42.
                int primaryKey = this.dataAcessManager.GetPrimaryKeyValue(Constants.TblNameDeliveryItemActual);
                existingItem = new DeliveryItemActual
                {
                    id = primaryKey + 1,
                    barcode = string.Empty,
                    is_empty = (this.mainViewContext.EmptyIndicator ? (int)Constants.IsEmptyValue.Yes : (int)Constants.IsEmptyValue.No),
                    is_return = (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN) ? ((int)Constants.MaterialTypeIsReturnValue.Yes) : ((int)(Constants.MaterialTypeIsReturnValue.No)),
                    is_scanned = isScanned,
                    isTempBarcode = false,
                    material_description = product.Description,
                    material_id = product.Id,
                    material_number = product.Code,
                    material_type = Constants.MaterialTypeNonIcc,
                    material_uom = product.UOM,
                    quantity_actual = quantity.ToString(),
                    time_stamp = DateTime.Now.ToString(),
                    reason_code_id = this.mainViewContext.selectedComplaintReasonCodeId
                };
                try
                {
                    // Adding may fail in the data layer, which shows the database error instead of
                    // throwing.
                    this.mainViewContext.Delivery.AddItem(existingItem, mainViewContext.isPaperLessDelivery);
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error(ex, "Failed to add the new actual item to the delivery!");
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("DatabaseOperationFailed")
                    };
                }
            }

            // The added or adjusted item goes back as data for the view.
            return new LNGControllerResult
            {
                Result = LNGControllerResult.ResultCode.Ok,
                Data = existingItem
            };
        }

        /// <summary>
        /// handles adding ICC
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private LNGControllerResult AddICC(SmartBarcode b)
        {
            // Unless delivering to several deliveries is allowed, a barcode already used under
            // another delivery number is refused.
            if (!this.isMultipleDeliverAllowed && dataAcessManager.IsBarcodeExistsInDiffrentDelivery(b.BarcodeSequence, this.mainViewContext.Delivery.DeliveryNumber))
            {
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = LNGResourceManager.Instance.GetString("BarcodeMessage"),
                    Owner = DirectDeliveryController.ownerAllowDuplicateBarcode
                };
            }

            // Earlier items with this barcode are split into supply and return occurrences to
            // decide between a message and a question.
            var existingItems = this.mainViewContext.Delivery.ScannedBarcode(b.BarcodeSequence);

            var containsBarcodeInSupply = existingItems.Find(x => x.barcode == b.BarcodeSequence &&
                                                            x.is_return == (int)TransactionBase.QuantityTypes.Supply) != null;
            var containsBarcodeInReturn = existingItems.Find(x => x.barcode == b.BarcodeSequence &&
                                                            x.is_return == (int)TransactionBase.QuantityTypes.Return) != null;

            // With multiple scans allowed, a repeat on the same tab is only reported, while one
            // from the other tab asks, and Yes adds it. Without it, any repeat in this delivery is
            // reported.
            if (this.isMultipleScanAllowed)
            {
                if (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN)
                {
                    if (containsBarcodeInReturn)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowMessage,
                            Data = string.Format(LNGResourceManager.Instance.GetString("BarcodeMessageInSameTransaction"), b.BarcodeSequence),
                            Owner = DirectDeliveryController.ownerAllowDuplicateBarcode
                        };
                    }
                    if (containsBarcodeInSupply)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = string.Format(LNGResourceManager.Instance.GetString("SupplyBarcodeInReturn"), b.BarcodeSequence),
                            Owner = DirectDeliveryController.ownerAllowDuplicateBarcode
                        };
                    }
                }
                else
                {
                    if (containsBarcodeInSupply)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowMessage,
                            Data = string.Format(LNGResourceManager.Instance.GetString("BarcodeMessageInSameTransaction"), b.BarcodeSequence),
                            Owner = DirectDeliveryController.ownerAllowDuplicateBarcode
                        };
                    }
                    if (containsBarcodeInReturn)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowQuestion,
                            Data = string.Format(LNGResourceManager.Instance.GetString("ReturnBarcodeInSupply"), b.BarcodeSequence),
                            Owner = DirectDeliveryController.ownerAllowDuplicateBarcode
                        };
                    }
                }
            }
            else
            {
                if (containsBarcodeInSupply || containsBarcodeInReturn)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowMessage,
                        Data = string.Format(LNGResourceManager.Instance.GetString("BarcodeMessageInSameTransaction"), b.BarcodeSequence)
                    };
                }
            }

            return this.AddICCContinueAfterBarcodeDuplicationCheck(b);
        }

        /// <summary>
        /// continues after barcode duplication check
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private LNGControllerResult AddICCContinueAfterBarcodeDuplicationCheck(SmartBarcode b)
        {
            // Builds the ICC item with quantity 1, the tab's return flag, the empty indicator,
            // batch data when present and the selected reason code. A product code of "000000" is
            // stored as the unknown material code.
            int primaryKey = this.dataAcessManager.GetPrimaryKeyValue(Constants.TblNameDeliveryItemActual);
            var m = new DeliveryItemActual
            {
                id = primaryKey + 1,
                barcode = b.BarcodeSequence,
                is_empty = (this.mainViewContext.EmptyIndicator ? (int)Constants.IsEmptyValue.Yes : (int)Constants.IsEmptyValue.No),
                is_return = (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN)
                ? ((int)Constants.MaterialTypeIsReturnValue.Yes)
                : ((int)(Constants.MaterialTypeIsReturnValue.No)),
                is_scanned = (b.IsScanned) ? (int)Constants.IsScannedValue.Scanned : (int)Constants.IsScannedValue.Manual,
                isTempBarcode = b.Type == SmartBarcode.BarcodeTypes.ICC_1_1,
                material_description = b.Product.Description,
                material_id = b.Product.Id,
                material_number = b.Product.Code == "000000" ? Constants.ProdCodeForUnknownMaterial : b.Product.Code,
                material_uom = b.Product.UOM,
                quantity_actual = "1",
                material_type = Constants.MaterialTypeIcc,
                time_stamp = DateTime.Now.ToString(),
                batch_number = b.BatchInfo?.batchnbr,
                expiry_date = b.BatchInfo?.expirationdate,
                reason_code_id = this.mainViewContext.selectedComplaintReasonCodeId
            };

            // Variable volume items are not added here; the item goes back with EnterVarVol for
            // the view to complete.
            if (this.cfgVarVolAllowed
                && this.cfgVarVolInDDAllowed
                && this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_SUPPLY
                && b.Product.IsBatchManaged)
            {
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.EnterVarVol,
                    Data = m
                };
            }

            try
            {
                // After adding, the delivery is marked NotSynced in memory and in the database, so
                // the finalize check offers serial resolution again.
                this.mainViewContext.Delivery.AddItem(m, this.mainViewContext.isPaperLessDelivery);
                Task.Run(() => {
                    this.dataAcessManager.UpdateSerialMaterialSync(this.mainViewContext.Delivery.RawDeliveryData.id, (int)SerialMaterialSync.NotSynced);
                });
                this.mainViewContext.Delivery.RawDeliveryData.should_be_synchronized = (int)SerialMaterialSync.NotSynced;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Failed to add the new actual item to the delivery!");
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = LNGResourceManager.Instance.GetString("DatabaseOperationFailed")
                };
            }

            return new LNGControllerResult
            {
                Result = LNGControllerResult.ResultCode.Ok,
                Data = m
            };
        }

        /// <summary>
        /// Looks the delivery up by number first and falls back to the reference number when that
        /// number is not found. It returns null when neither is found, so the caller creates a new
        /// delivery. Other exceptions reach the caller.
        /// </summary>
        private async Task<Delivery> TryLoadDelivery(string deliveryNumber, string referenceNumber)
        {
            Delivery d = null;
            if (!string.IsNullOrEmpty(deliveryNumber))
            {
                try
                {
                   d = await Delivery.LoadByNumber(deliveryNumber);
                   return d;
                }
                catch (KeyNotFoundException)
                {
                    // Not found => try the reference number
                }
            }
            if (!string.IsNullOrEmpty(referenceNumber))
            {
                try
                {
                    d = await Delivery.LoadByReference(referenceNumber);
                }
                catch (KeyNotFoundException)
                {
                    // Not found => create new Delivery => d set to null
                }
            }
            return d;
        }

        /// <summary>
        /// Validates the barcode.
        /// </summary>
        /// <param name="who"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateBarcode(int who, object data)
        {
            // Only the first screen sends barcodes here; any other view id throws.
            if (who == (int)Constants.DirectDeliveryViews.EnterRefNumView)
            {
                LNGBarcode barcode = data as LNGBarcode;
                if (this.cfgAskForDeliveyNbr)
                {
                    string message = string.Empty;
                    //If asked for delivery number, check if it is valid
                    if (!this.ValidateDeliveryNum(barcode.Content, out message))
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = message
                        };
                    }
                }
                else
                {
                    //Otherwise check if reference number is valid
                    if (!this.ValidateRefNumber(barcode.Content))
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("InvalidRefNum")
                        };
                    }
                }

                //if delivery number is valid, return sucess
                return LNGControllerResult.OkResult;
            }

            throw new InvalidOperationException("Unexpected barcode for validation!");
        }

        /// <summary>
        /// checks if user input is valid for enter ref num view.
        /// </summary>
        /// <param name="what"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateEnterRefNumUserInput(object what)
        {
            // The reference number is checked only when it is asked for and the delivery number
            // only when it is asked for. Errors come back as ShowError, and unexpected exceptions
            // are wrapped as a validation failure.
            try
            {
                var data = what as EnterRefNumResultContainer;
                if (this.cfgAskForReference && !this.ValidateRefNumber(data.ReferenceNumber))
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("EnterValidReferenceNum")
                    };
                }

                if (this.cfgAskForDeliveyNbr)
                {
                    string message = string.Empty;
                    if (!this.ValidateDeliveryNum(data.DeliveryNumber, out message))
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = message
                        };
                    }
                }

                return LNGControllerResult.OkResult;
            }
            catch (Exception e)
            {
                throw new LNGControllerException(LNGControllerException.ExceptionReason.UserInputValidationFailure,
                                                 "Failed to validate user input!", e);
            }
        }
        /// <summary>
        /// Validates user input before processing it, for the scenario of an
        /// entered Material Number which is really an ICC barcode entered
        /// manually.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ValidateEnterICCUserInput(Object data)
        {
            // The Mode entry picks between checking a single scanned barcode and checking the
            // whole form on submit.
            var input = data as Dictionary<String, object>;
            switch (input[Constants.Mode] as String)
            {
                case Constants.Barcode:
                    var barcode = input[Constants.Barcode] as String;
                    try
                    {
                        // The barcode is validated as a return and a result containing Valid is
                        // accepted, unless the barcode already belongs to another delivery and
                        // that is not allowed.
                        var ret = new ValidateController().ValidateBarcode(barcode, true, false, false, true);

                        if (ret.Contains(Constants.Valid))
                        {
                            if (!this.isMultipleDeliverAllowed && dataAcessManager.IsBarcodeExistsInDiffrentDelivery(barcode, this.mainViewContext.Delivery.DeliveryNumber))
                            {
                                CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);
                                return new LNGControllerResult
                                {
                                     Result = LNGControllerResult.ResultCode.ShowError,
                                     Data = LNGResourceManager.Instance.GetString("BarcodeMessage"),
                                     Owner = Constants.ValidateItem
                                };
                            }

                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.Ok,
                                Data = ret,
                                Owner = Constants.ValidateItem
                            };
                        }

                        CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);

                        // A rejected barcode plays the skipping sound and shows the validator's
                        // text under the ValidateItem owner.
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = ret,
                            Owner = Constants.ValidateItem
                        };
                    }
                    catch (BarcodeValidationException ex)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = ex.Message,
                            Owner = Constants.ValidateItem
                        };
                    }
                    catch (Exception exception)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = exception.Message,
                            Owner = Constants.ValidateItem
                        };
                    }
                case Constants.ValidateUIInputOnSubmit:
                    {
                        var icc_barcode = input[Constants.Barcode] as String;
                        var confirmbarcode = input[Constants.ConfirmBarcode] as String;
                        var material_number = input[Constants.MaterialNumber] as String;
                        var isICC = Convert.ToBoolean(input[Constants.IsICC]);

                            // If batch module is installed then need to check barcode is available in batch data
                            if (Draravo.LiMA_NG.Database.DatabaseManager.HasCylinderBatch())
                            {
                                // With batch data installed, a barcode whose batch container
                                // status is "X" is refused as blocked.
                                var product = await DataAccessManager.GetProductFromBatchData(icc_barcode);
                                if (product != null && product.containerstatus.Equals("X"))
                                {
                                    return new LNGControllerResult
                                    {
                                        Result = LNGControllerResult.ResultCode.ShowError,
                                        Owner = Constants.Barcode,
                                        Data = LNGResourceManager.Instance.GetString("BatchCylinderBlocked")
                                    };
                                }
                            }


                        // When keyed serials must be confirmed, the confirmation must be present
                        // and match the barcode exactly, case included.
                        var confirmSetting = ConfigurationManager.Instance.GetKeyAsString("DeliverCylinder\\ConfirmKeyedSerial") == Constants.CfgValueYes ? "confirm required" : String.Empty;

                        // Confirm required check

                        if (String.IsNullOrWhiteSpace(icc_barcode))
                        {
                            CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);

                            return new LNGControllerResult
                            {
                                Result = LNGControllerResult.ResultCode.ShowError,
                                Data = LNGResourceManager.Instance.GetString("errMandTitle"),
                                Owner = Constants.Barcode
                            };
                        }

                        if (!String.IsNullOrEmpty(confirmSetting))
                        {
                            if (String.IsNullOrWhiteSpace(confirmbarcode))
                            {
                                CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);

                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowError,
                                    Data = LNGResourceManager.Instance.GetString("errMandTitle"),
                                    Owner = Constants.ConfirmBarcode
                                };
                            }

                            if (!String.Equals(icc_barcode, confirmbarcode))
                            {
                                CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowError,
                                    Data = LNGResourceManager.Instance.GetString("BarcodeDoesntMatch"),
                                    Owner = Constants.BarcodeDoesNotMatch
                                };
                            }
                        }

                        // Validate MaterialNumber is provided if Material Numbers are USED
                        if (ConfigurationManager.Instance.GetKeyAsStringOrDefault("DeliverCylinder\\AskForProductCode", "") == Constants.CfgValueYes)
                        {
                            // When product codes are asked for, the material number is mandatory
                            // and must not exceed the fixed size. For example, a size of 6 refuses
                            // "ABC1234", which has 7 characters.
                            if (String.IsNullOrWhiteSpace(material_number))
                            {
                                CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowError,
                                    Data = LNGResourceManager.Instance.GetString("errMandTitle"),
                                    Owner = Constants.Material
                                };
                            }

                            var prodCodeFixed = ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, Constants.CfgProdCodeFixedKey,
                                Constants.CfgValueYes);

                            var prodCodeSize = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");

                            if (prodCodeFixed && material_number.Length > Convert.ToInt32(prodCodeSize))
                            {
                                CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);
                                return new LNGControllerResult
                                {
                                    Result = LNGControllerResult.ResultCode.ShowError,
                                    Data = String.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), prodCodeSize),
                                    Owner = Constants.Material
                                };
                            }
                            // The product lookup is waited for synchronously inside this async
                            // method.
                            var product = Task.Run(async () => await Product.GetProductByNumber(material_number, false, false, null, false)).Result;
                            if (product != null)
                            {
                                // A known product is accepted if the delivery already holds it as
                                // ICC on this tab, or if it is ICC or unknown. Any other product
                                // asks for a valid ICC material number.
                                if ((this.mainViewContext.Delivery.FindItem(product.Code,
                                            Constants.MaterialTypeIcc, this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN ? ((int)Constants.MaterialTypeIsReturnValue.Yes) : ((int)(Constants.MaterialTypeIsReturnValue.No)))) != null
                                            || product.IsICC || product.IsUnknownMaterial)
                                {
                                    return new LNGControllerResult
                                    {
                                        Result = LNGControllerResult.ResultCode.Ok,
                                        Data = input
                                    };
                                }
                                else
                                {
                                    CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);
                                    return new LNGControllerResult
                                    {
                                        Result = LNGControllerResult.ResultCode.ShowError,
                                        Data = LNGResourceManager.Instance.GetString("PleaseEnterValidIccMatNum"),
                                        Owner = Constants.Material
                                    };
                                }
                            }
                        }

                        // An unknown material number, or no product check at all, accepts the
                        // input as entered.
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.Ok,
                            Data = input
                        };
                    }
            }
            // Any other mode is ignored.
            return new LNGControllerResult
            {
                Result = LNGControllerResult.ResultCode.DoNothing,
                Data = null,
                Owner = null
            };
        }

        /// <summary>
        /// checks if user input is valid for enter non icc view.
        /// </summary>
        /// <param name="what"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> ValidateEnterNonICCUserInput(object what)
        {
            // Accepts either a bare material number or a material and quantity pair; in the pair
            // the quantity must be a whole number of at least 1, so "0" and "1.5" are refused.
            try
            {
                string data = string.Empty;
                int quantity = -1;

                if (what is string)
                {
                    data = what as string;
                }
                else if (what is Tuple<string, string>)
                {
                    var items = what as Tuple<string, string>;
                    data = items.Item1;
                    if (!int.TryParse(items.Item2, out quantity) || quantity < 1)
                    {
                        return new LNGControllerResult
                        {
                            Result = LNGControllerResult.ResultCode.ShowError,
                            Data = LNGResourceManager.Instance.GetString("InvalidQuantity"),
                        };
                    }
                }

                // An empty material number is refused before any lookup.
                if (string.IsNullOrEmpty(data))
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("invalidMatNo")
                    };
                }

                var prodCodeFixed = ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgEnterCylinderSection, Constants.CfgProdCodeFixedKey,
                               Constants.CfgValueYes);

                var prodCodeSize = ConfigurationManager.Instance.GetKeyAsString("EnterCylinder\\ProdCodeSize");

                // With fixed-size product codes, a longer code is refused, naming the configured
                // size.
                if (prodCodeFixed && data.Length > Convert.ToInt32(prodCodeSize))
                {
                    CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = String.Format(LNGResourceManager.Instance.GetString("InvalidProductCodeSize"), prodCodeSize),
                        Owner = Constants.ValidateMaterial
                    };
                }

                var product = await Product.GetProductByNumber(data, false, false, null, false);

                // ICC products are refused here because they belong on the ICC screen.
                if (product != null && product.IsICC)
                {
                    CommonBase.playRumble(CommonBase.Sound.SkippingScanToast);
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("PleaseEnterValidNiccMatNum"),
                        Owner = Constants.ValidateMaterial
                    };
                }

                // An unknown product still passes, with a null description.
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.Ok,
                    Data = product?.Description,
                };
            }
            catch (Exception e)
            {
                throw new LNGControllerException(LNGControllerException.ExceptionReason.UserInputValidationFailure,
                                                 "Failed to validate user input!", e);
            }
        }

        /// <summary>
        /// checks if user input is valid for enter quantity view.
        /// </summary>
        /// <param name="what"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateEnterQuantityUserInput(object what)
        {
            try
            {
                var data = what as EnterQuantityResultContainer;
                // At least one quantity must be positive. For example, supply 0 with return 3
                // passes, while both 0 fails.
                if (data.SupplyQuantity <= 0 && data.ReturnQuantity <= 0)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("errsupplyReturnQty")
                    };
                }
                // Each quantity is capped at 99999, and the return check runs before the supply
                // check.
                if (data.ReturnQuantity > 99999)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("errreturnQty")
                    };
                }

                if (data.SupplyQuantity > 99999)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("errsupplyQty")
                    };
                }
                return LNGControllerResult.OkResult;
            }
            catch (Exception e)
            {
                throw new LNGControllerException(LNGControllerException.ExceptionReason.UserInputValidationFailure,
                                                 "Failed to validate user input!", e);
            }
        }
        /// <summary>
        /// validates delivery number.
        /// </summary>
        /// <param name="deliveryNumber"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool ValidateDeliveryNum(string deliveryNumber, out String message)
        {
            // The message starts as the generic invalid text, which is what an empty number
            // returns with false.
            message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumber");
            if (!string.IsNullOrEmpty(deliveryNumber))
            {
                // The numeric type requires a value parsing as a long; any other type requires the
                // alphanumeric pattern. Here the type key defaults to empty, so a missing key
                // means alphanumeric.
                if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", new string[] { Constants.CfgDeliverCylinderSection, Constants.CfgDeliveryNbrTypeKey }), "").Equals(Constants.CfgDefaultDeliveryNbrType, StringComparison.OrdinalIgnoreCase))
                {
                    long num;
                    if (!long.TryParse(deliveryNumber, out num))
                    {
                        message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumberNumeric");
                        return false;
                    }
                }
                else
                {
                    if (!Regex.IsMatch(deliveryNumber, Constants.AlphaNumericRegEx))
                    {
                        message = LNGResourceManager.Instance.GetString("InvalidDeliveryNumber");
                        return false;
                    }
                }
                // When fixed length is on, which is the default, the length must be one of the
                // ';'-separated sizes. For example, sizes "8;10" refuse a 9-character number and
                // list "8,10" in the message.
                if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join(Constants.HierarchySeparator, Constants.CfgDeliverCylinderSection, Constants.CfgDeliveryNbrFixedKey), Constants.CfgValueYes)
                         .Equals(Constants.CfgValueYes, StringComparison.OrdinalIgnoreCase))
                {
                    List<string> list_val = new List<string>(ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.CfgDeliveryNbrSizeKey).Split(';'));

                    int length = deliveryNumber.Length;
                    if (list_val != null)
                    {
                        if (!list_val.Contains(length.ToString()))
                        {
                            message = string.Format(LNGResourceManager.Instance.GetString("InvalidDeliveryNumberLength"), string.Join(",", list_val));
                            return false;
                        }
                    }
                    return true;
                }
                else
                    return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// validates ref num.
        /// </summary>
        /// <param name="refNum"></param>
        /// <returns></returns>
        private bool ValidateRefNumber(string refNum)
        {
            // An empty reference is valid because it is optional.
            if (string.IsNullOrEmpty(refNum))
            {
                return true;
            }

            // With the numeric type, which is the default here, the reference must parse as a
            // 32-bit int; otherwise it must match the alphanumeric pattern.
            if (ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\",
                new string[] { Constants.CfgDeliverCylinderSection, Constants.CfgDeliveryNbrTypeKey }), Constants.CfgDefaultDeliveryNbrType).Equals(Constants.CfgDefaultDeliveryNbrType, StringComparison.OrdinalIgnoreCase))
            {
                int num;
                return int.TryParse(refNum, out num);
            }
            return Regex.IsMatch(refNum, Constants.AlphaNumericRegEx);
        }

        /// <summary>
        /// validate user input for finalize view
        /// </summary>
        /// <param name="what"></param>
        /// <returns></returns>
        private LNGControllerResult ValidateFinalizeUserInput(object what)
        {
            var data = what as DirectDeliveryMainResultContainer;

            // Uses the same signature block rule as MainView_ProcessOKEvent: a block value at
            // least as large as the delivery number length switches the signature off.
            var eSignatureEnabled = ConfigurationManager.Instance.checkByKeyInSection(
                Constants.CfgEnterCylinderSection, "DirectDelSignatureEnabled");

            var directDelSignatureBlock = ConfigurationManager.Instance.checkByKeyInSection(
                Constants.CfgEnterCylinderSection, "DirectDelSignatureBlock");

            if (!string.IsNullOrEmpty(directDelSignatureBlock) &&
                Convert.ToInt32(directDelSignatureBlock) >= this.mainViewContext.DeliveryNumber.Length)
            {
                eSignatureEnabled = Constants.CfgValueNo;
            }

            // With signatures on, the signer's name is required first and then the signature.
            if (!string.IsNullOrEmpty(eSignatureEnabled) && eSignatureEnabled.Equals(Constants.CfgValueYes, StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(data.SignorName))
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("recNameErr")
                    };
                }
                else if (data.Signature == null)
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("SignatureNotEntered")
                    };
                }
            }

            return LNGControllerResult.OkResult;
        }

        /// <summary>
        /// Stores the signature and the rendered receipt as image resources of the delivery. It
        /// only does this when signature capture is enabled; otherwise it returns OK at once.
        /// </summary>
        private async Task<LNGControllerResult> GeneratePrintReceipt()
        {
            try
            {
                var db = new DataAccessManager();
                var bitmap = signModel.Bitmap[0];
                var rcvrNameText = signModel.ReceiverName[0];
                var HasDriverSigned = signModel.HasDriverSigned;
                if (this.mainViewContext.IsSignatureCapturingEnabled)
                {
                    var resModel = new Model.Resource();
                   

                    // The signature is scaled to 305 by 246 before it is stored; PNG compression
                    // ignores the quality argument.
                    bitmap =
                Bitmap.CreateScaledBitmap(bitmap, 305, 246, true);

                    byte[] signatureData;
                    using (var stream = new MemoryStream())
                    {
                        bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
                        signatureData = stream.ToArray();
                    }
                    // An existing image resource of this delivery keeps its id; a new one gets the
                    // table's key value plus one.
                    resModel.id = db.GetResourceKey(Constants.TblNameResource,
                       this.mainViewContext.Delivery.RawDeliveryData.id.ToString(), Constants.XmlKeyResourceTypeImage);

                    // If this is new, then get max id and increment by +1
                    if (resModel.id == 0)
                    {
                        resModel.id = db.GetPrimaryKeyValue(Constants.TblNameResource) + 1;
                    }

                    resModel.delivery_id = Convert.ToInt32(this.mainViewContext.Delivery.RawDeliveryData.id);
                    resModel.signer_name = rcvrNameText;
                    resModel.has_driver_signed = (HasDriverSigned) ?
                                                            Convert.ToInt32(Constants.SignatureCapturedStatusIndicatorValue.Yes) :
                                                            Convert.ToInt32(Constants.SignatureCapturedStatusIndicatorValue.No);
                    resModel.type = Constants.XmlKeyResourceTypeImage;
                    resModel.resource_object = signatureData;
                    db.UpsertResources(resModel);

                    PrintController pcontroller = new PrintController();

                    // The actual items are sorted by material number, ignoring case, and the
                    // sorted list replaces the delivery's list, so later receipts use this order
                    // too.
                    var sortedDeliveryItems = this.mainViewContext.Delivery.RawDeliveryData.DeliveryItemActual.OrderBy(x=>Convert.ToString(x.material_number).ToUpper()).ToList();

                    this.mainViewContext.Delivery.RawDeliveryData.DeliveryItemActual = sortedDeliveryItems;

                    signModel.Bitmap[0] = Bitmap.CreateScaledBitmap(signModel.Bitmap[0], 305, 246, true);
                    // The signature is read back from the stored resource, so the receipt shows
                    // exactly the saved image.
                    var signature = db.GetResourceByID(this.mainViewContext.Delivery.RawDeliveryData.id, Constants.XmlKeyResourceTypeImage);
                    signModel.Bitmap[0] = Android.Graphics.BitmapFactory.DecodeByteArray(signature.resource_object, 0, (signature.resource_object).Length);

                    var dataForLayoutParser = new Dictionary<string, object>(2);
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                    {
                        dataForLayoutParser["dataobject"] = await new DirectDeliveryProcessNIPP().GetDeliveryPrintModel(this.mainViewContext.Delivery.DeliveryNumber, this.mainViewContext.Delivery.RawDeliveryData.id);
                    }
                    else
                    {
                        dataForLayoutParser["dataobject"] = this.mainViewContext.Delivery.RawDeliveryData;
                    }
                    dataForLayoutParser["signature"] = Draravo.LiMA_NG.Model.signModel.Bitmap[0];
                    NGLog.Logger().Information($"DataCooking for the template {Constants.ResDirectDeliveryReceiptLayout} in finaliseFragment for {this.mainViewContext.DeliveryNumber}.");
                    ParsedLayout renderedcontent = PrintController.PrintDataCooking(
                        Constants.ResDirectDeliveryReceiptLayout, dataForLayoutParser , null);

                    // The receipt title is set on PrintController before the PNG image of the
                    // receipt is produced.
                    PrintController.DeliveryType = LNGResourceManager.Instance.GetString("ddTitle");

                    byte[] content = await PrintController.PrintToPNGImage(renderedcontent, true);

                    // The receipt image gets its own resource row, reusing an existing id or
                    // taking the next key.
                    resModel.id = db.GetResourceKey(Constants.TblNameResource, this.mainViewContext.Delivery.RawDeliveryData.id.ToString(), Constants.XmlKeyResourceTypeReceiptImage);

                    // If this is new, then get max id and increment by +1
                    if (resModel.id <= 0)
                    {
                        resModel.id = 1 + db.GetPrimaryKeyValue(Constants.TblNameResource);
                    }

                    resModel.delivery_id = Convert.ToInt32(this.mainViewContext.Delivery.RawDeliveryData.id);
                    resModel.signer_name = rcvrNameText;
                    resModel.has_driver_signed = (HasDriverSigned) ?
                                                            Convert.ToInt32(Constants.SignatureCapturedStatusIndicatorValue.Yes) :
                                                            Convert.ToInt32(Constants.SignatureCapturedStatusIndicatorValue.No);

                    resModel.type = Constants.XmlKeyResourceTypeReceiptImage;
                    resModel.resource_object = content;
                    db.UpsertResources(resModel);

                    return GetControllerResult(LNGControllerResult.ResultCode.Ok, null, string.Empty);
                }
                else
                {
                    return LNGControllerResult.OkResult;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as a failed receipt, which stops the save in
                // MainView_ProcessOKEvent.
                NGLog.Logger().Error(ex.Message, ex.StackTrace);
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = "Generate print receipt failed"
                };
            }
        }

        #endregion
        /// <summary>
        /// update delivery status to Delivered
        /// </summary>
        private void UpdateDeliveryStatus()
        {
            // The delivery's own id: one opened by reference number alone has no number to look up.
            int deliveryId = this.mainViewContext.Delivery.RawDeliveryData.id;

            // Only a positive id is updated, so an unsaved delivery keeps its status.
            if (deliveryId > 0)
            {
                (new DataAccessManager()).UpdateDeliverStatus(deliveryId, Constants.DeliveryStatusStr_Delivered);
            }
        }

        /// <summary>
        /// Removes the ICC barcodes and the non-ICC material numbers chosen in the dialog from the
        /// active tab's side of the delivery. The items are taken out of the in-memory list first
        /// and then deleted in the database. Modes other than Barcode do nothing.
        /// </summary>
        private LNGControllerResult DeleteDirectDeliveryItems(Dictionary<string, object> data)
        {
            if (data[Constants.Mode] as string == Constants.Barcode)
            {
                bool isReturnDelete = Convert.ToBoolean(data[Constants.IsReturn]);
                List<string> iCCItemsToDelete = data[Constants.ICCItemsToDelete] as List<string>;
                List<string> nICCItemsToDelete = data[Constants.NICCItemsToDelete] as List<string>;
                List<Draravo.LiMA_NG.Model.DeliveryItemActual> deliveryItemActual =
                    this.mainViewContext.Delivery.RawDeliveryData.DeliveryItemActual;
                int transaction_id = this.dataAcessManager.GetDeliveryId(this.mainViewContext.Delivery.DeliveryNumber);
                List<string> itemToDelete = new List<string>();
                List<string> nonICCitemToDelete = new List<string>();

                // The loops walk a copy, so removing from the live list does not break the
                // enumeration.
                List<Draravo.LiMA_NG.Model.DeliveryItemActual> selectedListToDelete =
                    new List<Draravo.LiMA_NG.Model.DeliveryItemActual>(deliveryItemActual);

                foreach (string item in iCCItemsToDelete)
                {
                    foreach (Draravo.LiMA_NG.Model.DeliveryItemActual d in selectedListToDelete)
                    {
                        if (d.barcode.Equals(item, StringComparison.OrdinalIgnoreCase))
                        {
                            // Only items on the side being deleted match: return items when
                            // deleting returns, supply items otherwise.
                            if (d.is_return == (isReturnDelete ? 1 : 0))
                            {
                                deliveryItemActual.Remove(d);
                                itemToDelete.Add(item);
                            }
                        }
                    }
                }
                foreach (string item in itemToDelete)
                {
                    // The database delete uses the delivery id looked up by number, the same
                    // return flag and each matched barcode.
                    dataAcessManager.deleteBarcode(transaction_id, isReturnDelete ? 1 : 0, item);
                }

                foreach (string item in nICCItemsToDelete)
                {
                    foreach (Draravo.LiMA_NG.Model.DeliveryItemActual d in selectedListToDelete)
                    {
                        if (d.material_number.Equals(item, StringComparison.OrdinalIgnoreCase))
                        {
                            if (d.is_return == (isReturnDelete ? 1 : 0))
                            {
                                deliveryItemActual.Remove(d);
                                nonICCitemToDelete.Add(item);
                            }
                        }
                    }
                }
                foreach (string item in nonICCitemToDelete)
                {
                    // Non-ICC items are deleted by material id, looked up from the material
                    // number, with the "n" type and the return flag.
                    this.dataAcessManager.DeleteDeliveryItemActual(transaction_id, Convert.ToInt32(this.dataAcessManager.GetMaterialID(item)), "n", isReturnDelete ? 1 : 0);
                }


                selectedListToDelete.Clear();
                itemToDelete.Clear();
                nonICCitemToDelete.Clear();

                // The view is told to refresh with the DeleteBarcodes owner.
                return GetControllerResult(LNGControllerResult.ResultCode.Ok, Constants.DeleteBarcodes, null);
            }
            return LNGControllerResult.DoNothingResult;
        }

        /// <summary>
        /// set complaint reason code
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private async Task<LNGControllerResult> OnComplaintReasonCodeItemClick(object data)
        {
            try
            {
                // The data pairs the chosen reason code with the selected items. "CLR" clears the
                // code by storing -1; any other choice stores its ID, and all items are saved
                // together.
                var input = data as Tuple<ReasonCodeModel, IEnumerable<DeliveryItemActual>>;
                foreach (DeliveryItemActual deliveryItemActual in input.Item2)
                {
                    if (input.Item1.reasonCode == "CLR")
                    {
                        deliveryItemActual.reason_code_id = -1;
                    }
                    else
                    {
                        deliveryItemActual.reason_code_id = input.Item1.ID;
                    }
                }
                await DataAccessManager.AddOrUpdateAll(input.Item2);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while setting the reason code!");
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = LNGResourceManager.Instance.GetString("SetReasonCodeException")
                };
            }
            return LNGControllerResult.OkResult;
        }

        private async Task<LNGControllerResult> ProcessTempTagMaterial(int what, Object data)
        {
            Dictionary<String, Object> input = data as Dictionary<String, Object>;
            // In Material mode the typed material must be non-blank and only letters or digits,
            // and must pass the ICC material check. The description found there is returned under
            // the AddMaterial owner.
            if (input["Mode"].ToString().Equals(Constants.Material))
            {
                var _Material = input[Constants.MaterialNumber] as String;
                if (String.IsNullOrEmpty(_Material) || String.IsNullOrWhiteSpace(_Material))
                {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null,
                        LNGResourceManager.Instance.GetString("errMandTitle"));
                }
                    ValidateController validate = new ValidateController();
                    if (!validate.IsLetterOrDigit(_Material))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null,
                        LNGResourceManager.Instance.GetString(Constants.InvalidCharacter));
                    }
                    string NiccErrorMessage = string.Empty;
                    String[] result = validate.ValidateICCMaterial(_Material, out NiccErrorMessage);
                    if (!string.IsNullOrWhiteSpace(NiccErrorMessage))
                    {
                        return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, NiccErrorMessage);
                    }
                    // Both result parts empty means the material was not recognized.
                    if (String.IsNullOrEmpty(result[0]) && String.IsNullOrEmpty(result[1]))
                    {
                    return GetControllerResult(LNGControllerResult.ResultCode.ShowError, null, LNGResourceManager.Instance.GetString("InvalidIccMaterialNumber"));
                    }
                    if (result != null)
                    {
                        var resultCode = LNGControllerResult.ResultCode.Ok;
                        string owner = "AddMaterial";
                        Dictionary<string, string> d = new Dictionary<string, string>();
                        d.Add(Constants.MaterialDescription, result[0]);
                        return GetControllerResult(resultCode, owner, d);
                    }
            }
            else if (input["Mode"].ToString().Equals(Constants.AddTempTagMaterial))
            {
                // In AddTempTagMaterial mode the dialog's material and description are used, and
                // the material id is looked up from the material number.
                var _Material = input[Constants.MaterialNumber] as String;
                var _Barcode = input[Constants.Barcode] as String;
                var _Description = input[Constants.MaterialDescription] as String;
                var _MaterialQuantity = input["materialQuantity"];
                var _IsScanned = Convert.ToBoolean(input[Constants.IsScanned]);

                int materialId = Convert.ToInt32(dataAcessManager.GetMaterialID(_Material));

                // A barcode the delivery already holds is refused; otherwise the temp tag ICC is
                // built from the SmartBarcode kept since the scan.
                if (mainViewContext.Delivery.OwnsICC(_Barcode))
                {
                    return new LNGControllerResult
                    {
                        Result = LNGControllerResult.ResultCode.ShowError,
                        Data = LNGResourceManager.Instance.GetString("BarcodeAlreadyExists")
                    };
                }

                return await ProcessAddTempTagICC(mainViewContext.smartBarcode, materialId, _Material, _Description);
            }
            // Any other mode returns null.
            return null;
        }

        private async Task<LNGControllerResult> ProcessAddTempTagICC(SmartBarcode b, int materialId, string materialNumber, string description)
        {
            // Builds the temp tag item like AddICCContinueAfterBarcodeDuplicationCheck, but with
            // the barcode and material number upper-cased and no unit, batch or reason code.
            int primaryKey = this.dataAcessManager.GetPrimaryKeyValue(Constants.TblNameDeliveryItemActual);
            var m = new DeliveryItemActual
            {
                id = primaryKey + 1,
                barcode = b.BarcodeSequence.ToUpper(),
                is_empty = (this.mainViewContext.EmptyIndicator ? (int)Constants.IsEmptyValue.Yes : (int)Constants.IsEmptyValue.No),
                is_return = (this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_RETURN)
                ? ((int)Constants.MaterialTypeIsReturnValue.Yes)
                : ((int)(Constants.MaterialTypeIsReturnValue.No)),
                is_scanned = (b.IsScanned) ? (int)Constants.IsScannedValue.Scanned : (int)Constants.IsScannedValue.Manual,
                isTempBarcode = b.Type == SmartBarcode.BarcodeTypes.ICC_1_1,
                material_description = description,
                material_id = materialId,
                material_number = materialNumber.ToUpper(),
                material_uom = null,
                quantity_actual = "1",
                material_type = Constants.MaterialTypeIcc,
                time_stamp = DateTime.Now.ToString(),
                batch_number = null,
                expiry_date = null
            };

            // The same variable volume rule applies, using the scanned product's batch flag.
            if (this.cfgVarVolAllowed
                && this.cfgVarVolInDDAllowed
                && this.mainViewContext.ActiveScreenTab == ScreenTabs.STATE_SUPPLY
                && b.Product.IsBatchManaged)
            {
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.EnterVarVol,
                    Data = m
                };
            }

            try
            {
                // Unlike the regular ICC add, the serial sync flag is not changed here.
                this.mainViewContext.Delivery.AddItem(m, this.mainViewContext.isPaperLessDelivery);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Failed to add the new actual item to the delivery!");
                return new LNGControllerResult
                {
                    Result = LNGControllerResult.ResultCode.ShowError,
                    Data = LNGResourceManager.Instance.GetString("DatabaseOperationFailed")
                };
            }

            return new LNGControllerResult
            {
                Result = LNGControllerResult.ResultCode.Ok,
                Data = m
            };
        }

       
        /// <summary>
        /// Checks whether a delivered transaction may be deleted, i.e. changes after receipt are not disallowed.
        /// </summary>
        /// <returns></returns>
        private bool TransactionAllowedToDelete()
        {
            // Deleting is allowed unless changes after receipt are set to No.
            return !ConfigurationManager.Instance.checkByKeyInSection(Constants.CfgDeliverCylinderSection, Constants.CfgAllowChgAfterReceiptKey, Constants.CfgValueNo);
        }

        private bool IsDeliveryNumberBetween(long val, long min, long max)
        {
            // Both bounds are inclusive: with 1000 to 1999, both 1000 and 1999 are inside.
            return val >= min && val <= max;
        }
    }
}
