/*
 * Drives one trip delivery's processing screen: an expandable list of cylinder, other-goods and
 * service rows for the supply or the return side, with barcode, manual entry, batch, reason code
 * and finalise steps. Almost every step is built by NewStep, sent to the trip delivery controller
 * through Process or Validate, and its answer handed to ShowStepResult or Apply, which take the
 * returned delivery and rows and rebind the list. The deliveryDto field is the state shared with
 * the list adapter, while returnClicked and expandedGroup choose the side shown and the group
 * manual entries go to. Dialog fragments call back into the internal and public methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Delivery = Draravo.LiMA_NG.Model.Delivery;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Processing of one delivery of a trip: its cylinders (ICC), other goods (non-ICC) and
    /// services, for supply and for return, then finalising it. The trip delivery flow shows it
    /// with request code 7800; every step goes to the trip delivery controller as its screen 20,
    /// and the screen finishes with the action result code the flow switches on.
    /// </summary>
    [Activity(Label = "TripDeliveryProcessing", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class TripDeliveryProcessing : LNGActivity
    {
        /// <summary>The controller's code for this screen ("who").</summary>
        private const int Screen = (int)TripDeliveryController.TripViews.TripDeliveryProcessing;
        /// <summary>The interaction data request for the delivery and its rows.</summary>
        private const int DeliveryDataRequest = 13;
        /// <summary>
        /// Group positions follow the header order Bind sets: 0 cylinders, 1 other goods, 2
        /// services. The cylinder group is the one expanded first.
        /// </summary>
        private const int IccGroup = 0;

        /// <summary>
        /// One dto lives for the whole screen and is given to the list adapter; the tripDelivery
        /// and lstDeliveryProcessingData properties read and write through it, and Bind refills its
        /// totals, side and headers before each redraw.
        /// </summary>
        private readonly TripDeliveryProcessingDto deliveryDto = new TripDeliveryProcessingDto();
        /// <summary>
        /// Created by the first Bind and only updated in place afterwards; null until the delivery
        /// has loaded.
        /// </summary>
        private TripDeliveryProcessingListAdapter listAdapter;
        private ExpandableListView expListView;
        private ImageButton btnSupply, btnReturn, btnFinalize, btnPrintPreview, btnScan;
        private FloatingActionButton btnManualAdd;
        private LinearLayout lnrLayoutBtn, lnrLayoutTextView, finalizeFragLayout;
        /// <summary>
        /// Non-null only while the finalise page is shown; HideFinalise uses this to know whether
        /// there is a fragment to remove.
        /// </summary>
        private TripFinaliseFragment finaliseFragment;
        private ProgressDialog progressDialog;
        /// <summary>
        /// True while the return side is shown; Direction turns it into the 0/1 form that rows'
        /// is_return and the steps' Return use.
        /// </summary>
        private bool returnClicked;
        /// <summary>
        /// Last group the driver expanded, kept by the list's GroupExpand handler; Bind expands it
        /// again after each redraw, and the floating add button picks its entry dialog by it.
        /// </summary>
        private int expandedGroup = IccGroup;
        /// <summary>A scanned barcode waiting for the driver to pick its material.</summary>
        private string pendingBarcode;
        /// <summary>
        /// Whether the pending barcode was scanned (1) or typed (0); it is replayed with the
        /// barcode once a material is picked.
        /// </summary>
        private int pendingIsScanned;

        /// <summary>
        /// Public so the list adapter and the dialogs given this activity can reach them.
        /// UpdateTotals writes the counters and the quantity totals; the Selected material numbers
        /// decide which material scans, complaints and manual entries refer to.
        /// </summary>
        public ImageButton btnComplaint, btnDelete, btnInfo, btnBatchIcon;
        public TextView tvSupplyCounter, tvReturnCounter, tvFinalizeCounter;
        public LinearLayout selectedNiccLyt;
        public string SelectedICCMatNum = string.Empty;
        public string SelectedNICCMatNum = string.Empty;
        public string SelectedServiceMatNum = string.Empty;
        public string selectedServicematerialDesc = string.Empty;
        public string lastAddedBarcodeMaterialNumber = string.Empty;
        public string lastAddedConcentratorBarcodeMaterialNumber = string.Empty;
        /// <summary>
        /// Per-side sums over all rows, kept by UpdateTotals; the two actual sums travel with every
        /// step NewStep builds.
        /// </summary>
        public float plannedSupQty, plannedRetQty, actualSupQty, actualRetQty;
        /// <summary>
        /// Actual other-goods totals of supply and of return, whichever side is shown;
        /// OnConfirmCheckChanged hands them back to its caller.
        /// </summary>
        public float niccActTotalCount, niccRActTotalCount;

        /// <summary>The delivery being processed, with its planned and actual items.</summary>
        public Delivery tripDelivery
        {
            get { return deliveryDto.TripDelivery; }
            set { deliveryDto.TripDelivery = value; }
        }

        /// <summary>The rows of the list: planned items (actualitemId -1) and actual items.</summary>
        public List<TripDeliveryProcessingData> lstDeliveryProcessingData
        {
            get { return deliveryDto.lstDeliveryProcessingData; }
            set { deliveryDto.lstDeliveryProcessingData = value; }
        }

        /// <summary>
        /// 0 for supply and 1 for return, the values compared with each row's is_return.
        /// </summary>
        private int Direction => returnClicked ? 1 : 0;

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        /// <summary>
        /// Handlers are attached only after the delivery has loaded behind the progress dialog;
        /// ShowSection then draws the supply side, and the scanner is registered last.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.TripDeliveryProcessing);
                InitialiseLayout();
                InitializeBurgerMenu(Resource.Id.toolbar, Resource.Id.drawer_layout, Resource.Id.nav_view, null);
                LoadNavigationView(BurgerMenu());

                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.progress_loading));
                await LoadDelivery();
                HideProgressBar(progressDialog);

                // Back on supply or return the quantities may change: DIFOT is asked again on
                // finalising (as the single delivery does).
                btnSupply.Click += async (s, e) => { await Process(processAction.DecisionTripDifot, null); ShowSection(false); };
                btnReturn.Click += async (s, e) => { await Process(processAction.DecisionTripDifot, null); ShowSection(true); };
                btnFinalize.Click += async (s, e) => await OnFinalizeClick();
                btnScan.Click += (s, e) => Scan();
                btnManualAdd.Click += (s, e) => OnManualAddClick();
                btnPrintPreview.Click += async (s, e) => await OnPrintPreviewClick();
                btnDelete.Click += async (s, e) => await OnDeleteClick();
                btnComplaint.Click += (s, e) => OnComplaintClick();
                // The customer info may be null, in which case only the delivery number is shown.
                btnInfo.Click += (s, e) => ShowPopupOk(string.Format("{0} {1}", tripDelivery.delivery_number, tripDelivery.customerInfo?.name1));
                btnBatchIcon.Click += async (s, e) => await OnBatchItemDetailsClick(SelectedICCMatNum);
                // Remembered so each Bind reopens the same group and the add button opens the
                // matching entry.
                expListView.GroupExpand += (s, e) => expandedGroup = e.GroupPosition;

                ShowSection(false);
                RegisterForBarcodes();
            }
            catch (Exception ex)
            {
                // An exception during loading would otherwise leave the progress dialog on screen,
                // since the hide call after the load is skipped.
                HideProgressBar(progressDialog);
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Back first leaves the list's edit mode and hides the edit buttons; only a back press
        /// outside edit mode ends the screen with ViewTrip.
        /// </summary>
        public override void OnBackPressed()
        {
            if (listAdapter != null && listAdapter.bEditMode)
            {
                listAdapter.bEditMode = false;
                HideEditButtons();
                listAdapter.NotifyDataSetChanged();
                return;
            }
            Finish(actionResultCode.ViewTrip);
        }

        #region Layout and data

        /// <summary>
        /// Looks up every view once; the edit buttons and the finalise page start hidden, and
        /// ShowSection and ShowFinalise switch between the list and the finalise page.
        /// </summary>
        private void InitialiseLayout()
        {
            expListView = FindViewById<ExpandableListView>(Resource.Id.expScanList);
            btnSupply = FindViewById<ImageButton>(Resource.Id.btnSupply);
            btnReturn = FindViewById<ImageButton>(Resource.Id.btnReturn);
            btnFinalize = FindViewById<ImageButton>(Resource.Id.btnFinalize);
            btnManualAdd = FindViewById<FloatingActionButton>(Resource.Id.btnManualAdd);
            btnComplaint = FindViewById<ImageButton>(Resource.Id.bTnComplaint);
            btnDelete = FindViewById<ImageButton>(Resource.Id.btnDelete);
            btnInfo = FindViewById<ImageButton>(Resource.Id.btnInfo);
            btnBatchIcon = FindViewById<ImageButton>(Resource.Id.btnBatchIcon);
            btnPrintPreview = FindViewById<ImageButton>(Resource.Id.btnPrintPreview);
            btnScan = FindViewById<ImageButton>(Resource.Id.btnScan);
            lnrLayoutBtn = FindViewById<LinearLayout>(Resource.Id.lnrLayoutBtn);
            lnrLayoutTextView = FindViewById<LinearLayout>(Resource.Id.lnrLayoutTextview);
            finalizeFragLayout = FindViewById<LinearLayout>(Resource.Id.deliveryFinalizeLayout);
            tvSupplyCounter = FindViewById<TextView>(Resource.Id.tvSupplyCounter);
            tvReturnCounter = FindViewById<TextView>(Resource.Id.tvReturnCounter);
            tvFinalizeCounter = FindViewById<TextView>(Resource.Id.tvFinalizeCounter);
            HideEditButtons();
            finalizeFragLayout.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The delivery, its rows and the reason code texts, from the controller.
        /// </summary>
        private async Task LoadDelivery()
        {
            // Request 13 answers with a dictionary holding the delivery and its rows; a null or
            // mistyped row list becomes an empty one so the totals can still be summed.
            var data = await GetController().GetInteractionData(null, Screen, DeliveryDataRequest);
            tripDelivery = data["TripDelivery"] as Delivery;
            lstDeliveryProcessingData = data["DeliveryProcessingData"] as List<TripDeliveryProcessingData> ?? new List<TripDeliveryProcessingData>();
            // Sync flag and delivery number are kept on the shared dto next to the delivery.
            deliveryDto.ShouldBeSyncronised = tripDelivery?.should_be_synchronized;
            deliveryDto.BatchDeliveryNumber = tripDelivery?.delivery_number;

            // The reason code texts come from the same screen's reason code action. GroupBy keeps
            // the first description of a repeated ID, so building the dictionary cannot fail on a
            // duplicate key; no list gives an empty lookup.
            var reasons = await Process(processAction.processActionGetReasonCode, null);
            var reasonCodes = (reasons?.Data as Dictionary<string, object>)?["ReasonCodeList"] as List<ReasonCodeModel>;
            deliveryDto.ReasonCodes = (reasonCodes ?? new List<ReasonCodeModel>())
                .GroupBy(code => code.ID).ToDictionary(code => code.Key, code => code.First().description);

            FindViewById<TextView>(Resource.Id.tvDelivery).Text = Resources.GetString(Resource.String.tvDelivery);
            // A missing customer leaves the name blank instead of failing.
            FindViewById<TextView>(Resource.Id.customer_name).Text = tripDelivery?.customerInfo?.name1;
            FindViewById<TextView>(Resource.Id.delivery_number).Text = tripDelivery?.delivery_number;
        }

        /// <summary>
        /// Shows the supply or the return side of the delivery in the list.
        /// </summary>
        private void ShowSection(bool isReturn)
        {
            // The side is set before anything is drawn because Bind and the totals read it.
            // Switching sides always closes the finalise page, and the list is rebound with the
            // reset flag set.
            returnClicked = isReturn;
            HideFinalise();
            btnSupply.SetImageResource(isReturn ? Resource.Drawable.supply_tab_selector : Resource.Drawable.supply_selected);
            btnReturn.SetImageResource(isReturn ? Resource.Drawable.return_selected : Resource.Drawable.returntab_selector);
            btnFinalize.SetImageResource(Resource.Drawable.finishtab_selector);
            // Both header bars take the side's colour, so the driver can tell supply from return.
            var background = isReturn ? CommonBase.ColorCodes.ReturnTabBackground : CommonBase.ColorCodes.SupplyTabBackground;
            lnrLayoutBtn.SetBackgroundColor(background);
            lnrLayoutTextView.SetBackgroundColor(background);
            Bind(true);
        }

        /// <summary>
        /// Recounts the totals of both sides and shows the rows of the current side.
        /// </summary>
        private void Bind(bool reset = false)
        {
            // Totals are counted first so the adapter receives current counts; the created adapter
            // is then updated in place rather than replaced.
            UpdateTotals();
            deliveryDto.Return = Direction;
            deliveryDto.IsReturn = returnClicked;
            // Header order fixes the group positions: cylinders, other goods, services.
            deliveryDto.lstDataHeader = new List<string>
            {
                Resources.GetString(Resource.String.ICCGroupHeader) + " ",
                Resources.GetString(Resource.String.NonICCGroupHeader) + " ",
                Resources.GetString(Resource.String.ServicesGroupHeader) + " "
            };
            // The last added materials are the ones Apply kept from earlier controller answers.
            deliveryDto.LastAddedBarcodeMaterialNumber = lastAddedBarcodeMaterialNumber;
            deliveryDto.LastAddedConcentratorBarcodeMaterialNumber = lastAddedConcentratorBarcodeMaterialNumber;

            if (listAdapter == null)
            {
                listAdapter = new TripDeliveryProcessingListAdapter(this, deliveryDto, reset);
                expListView.SetAdapter(listAdapter);
            }
            else
            {
                listAdapter.UpdateTripDeliveryProcessingListAdapter(this, deliveryDto, reset);
                listAdapter.NotifyDataSetChanged();
            }
            // Re-expanding after every bind keeps the group the driver opened open when the data
            // changes.
            expListView.ExpandGroup(expandedGroup);
        }

        /// <summary>
        /// Planned and actual totals per group for the side shown, and the counters of both
        /// sides: actual/planned quantity.
        /// </summary>
        private void UpdateTotals()
        {
            // Rows without is_return count as supply. Actual sums parse the quantityActual text
            // through Quantity, planned sums take quantityPlanned with null as 0. Example: supply
            // rows with actual "2" and "1" and planned 4 and null, and no return rows, show 3/4 on
            // supply, 0/0 on return and 3/4 on finalise.
            float Actual(Func<TripDeliveryProcessingData, bool> kind, int isReturn) =>
                lstDeliveryProcessingData.Where(row => kind(row) && (row.is_return ?? 0) == isReturn).Sum(row => Quantity(row.quantityActual));
            float Planned(Func<TripDeliveryProcessingData, bool> kind, int isReturn) =>
                lstDeliveryProcessingData.Where(row => kind(row) && (row.is_return ?? 0) == isReturn).Sum(row => row.quantityPlanned ?? 0f);
            // Cylinders are types i and l, other goods n, h and c, services s; a row of any other
            // type counts only in the Any totals.
            bool Icc(TripDeliveryProcessingData row) => row.material_type == "i" || row.material_type == "l";
            bool Nicc(TripDeliveryProcessingData row) => row.material_type == "n" || row.material_type == "h" || row.material_type == "c";
            bool Service(TripDeliveryProcessingData row) => row.material_type == "s";
            bool Any(TripDeliveryProcessingData row) => true;

            // These six follow the side shown and are what the adapter's group headers get.
            deliveryDto.IccActualTotalCount = Actual(Icc, Direction);
            deliveryDto.IccPlanedTotalCount = Planned(Icc, Direction);
            deliveryDto.NiccActualTotalCount = Actual(Nicc, Direction);
            deliveryDto.NiccPlanedTotalCount = Planned(Nicc, Direction);
            deliveryDto.ServiceActualTotalCount = Actual(Service, Direction);
            deliveryDto.ServicePlannedTotalCount = Planned(Service, Direction);
            // The other-goods totals of both sides are kept apart from the dto's, which only hold
            // the shown side.
            niccActTotalCount = Actual(Nicc, 0);
            niccRActTotalCount = Actual(Nicc, 1);

            // Counters for both sides are always refreshed, whatever side is shown.
            actualSupQty = Actual(Any, 0);
            actualRetQty = Actual(Any, 1);
            plannedSupQty = Planned(Any, 0);
            plannedRetQty = Planned(Any, 1);
            tvSupplyCounter.Text = actualSupQty + "/" + plannedSupQty;
            tvReturnCounter.Text = actualRetQty + "/" + plannedRetQty;
            tvFinalizeCounter.Text = (actualSupQty + actualRetQty) + "/" + (plannedSupQty + plannedRetQty);
        }

        /// <summary>
        /// The invariant culture is tried first so "1.5" reads as 1.5 on every device; the device
        /// culture is tried next, so "1,5" on a device with a decimal comma still parses. Empty,
        /// null or unreadable text counts as 0.
        /// </summary>
        private static float Quantity(string text)
        {
            float quantity;
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out quantity)
                || float.TryParse(text, out quantity) ? quantity : 0f;
        }

        /// <summary>
        /// Takes the delivery and rows the controller returns after a step, and shows them.
        /// </summary>
        private void Apply(TripDeliveryProcessingDto result)
        {
            // A null answer changes nothing. A null delivery or row list inside it keeps the
            // current one, and empty last-added numbers keep the earlier ones, so a partial answer
            // does not clear the screen; the list is then rebound without reset.
            if (result == null)
            {
                return;
            }
            tripDelivery = result.TripDelivery ?? tripDelivery;
            lstDeliveryProcessingData = result.lstDeliveryProcessingData ?? lstDeliveryProcessingData;
            if (!string.IsNullOrEmpty(result.LastAddedBarcodeMaterialNumber))
            {
                lastAddedBarcodeMaterialNumber = result.LastAddedBarcodeMaterialNumber;
            }
            if (!string.IsNullOrEmpty(result.LastAddedConcentratorBarcodeMaterialNumber))
            {
                lastAddedConcentratorBarcodeMaterialNumber = result.LastAddedConcentratorBarcodeMaterialNumber;
            }
            Bind();
        }

        /// <summary>
        /// A new step for the controller, carrying the delivery, its rows and the side shown.
        /// </summary>
        private TripDeliveryProcessingDto NewStep()
        {
            // The step holds the very delivery and row list objects the screen shows, plus the
            // side and the current actual totals, so the controller works on what the driver sees.
            return new TripDeliveryProcessingDto
            {
                TripDelivery = tripDelivery,
                lstDeliveryProcessingData = lstDeliveryProcessingData,
                Return = Direction,
                IsReturn = returnClicked,
                // The adapter selects the first cylinder row as it draws it; a tap selects another.
                SelectedIccMaterial = string.IsNullOrEmpty(listAdapter?.selectedICCmaterial) ? SelectedICCMatNum ?? string.Empty : listAdapter.selectedICCmaterial,
                SelectedServiceMaterial = SelectedServiceMatNum ?? string.Empty,
                ActualSupplyQuantity = actualSupQty,
                ActualReturnQuantity = actualRetQty,
                BatchDeliveryNumber = tripDelivery?.delivery_number,
                lstBatchNiccItems = listAdapter?.batchManagedNICCItems ?? new List<string>()
            };
        }

        /// <summary>
        /// All processActions go out under this screen's code; steps of other screens, such as
        /// manual entry, purchase order and material selection, are sent with their own codes
        /// directly.
        /// </summary>
        private Task<LNGControllerResult> Process(processAction action, object data)
        {
            return GetController().ProcessUserEvent(Screen, (int)action, data);
        }

        private LNGControllerResult Validate(Constants.Name view, Dictionary<string, object> data)
        {
            return GetController().ValidateUserInput((int)view, data);
        }

        /// <summary>
        /// The message is an ErrorMsg entry when Data is a dictionary, otherwise Data itself when
        /// it is a string; null when neither applies.
        /// </summary>
        private static string ErrorText(LNGControllerResult result)
        {
            return (result?.Data as Dictionary<string, object>)?.TryGetValue("ErrorMsg", out object message) == true
                ? message as string : result?.Data as string;
        }

        #endregion

        #region Barcodes

        /// <summary>
        /// Scanner callbacks arrive off the UI thread, so they are moved onto it and handled as
        /// scanned (1).
        /// </summary>
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            RunOnUiThread(async () => await ProcessBarcode(barcode.Content, 1));
        }

        /// <summary>
        /// A scanned (isScanned 1) or typed (0) cylinder barcode. A barcode entered with its
        /// material (from the manual entry) is added to that material; otherwise it is checked,
        /// its material determined and added to the material selected in the list.
        /// </summary>
        internal async Task ProcessBarcode(string barcode, int isScanned, string materialNumber = null, string batchNumber = null, bool isManual = false)
        {
            try
            {
                // With a material given, as from the manual entry, the barcode skips validation:
                // the material, upper-cased, becomes both the step's and the selected material and
                // goes straight to update delivery.
                var step = NewStep();
                step.Barcode = barcode;
                step.IsScanned = isScanned;
                step.isManualAddedItem = isManual;
                // An empty batch number is sent as null.
                step.batchNumber = string.IsNullOrEmpty(batchNumber) ? null : batchNumber;
                if (!string.IsNullOrEmpty(materialNumber))
                {
                    step.MaterialNumber = step.SelectedIccMaterial = materialNumber.ToUpper();
                    step.IsFromAddMaterial = true;
                    await ShowStepResult(await Process(processAction.processActionUpdateDelivery, step));
                    return;
                }

                // Validation answers through its Owner: a temporary tag asks first, an HU data
                // check or a batch-managed material run their own actions, and only the remaining
                // cases go through the accuracy check below.
                var validation = Validate(Constants.Name.DeliveryProcessing, new Dictionary<string, object> { { "Barcode", barcode }, { "IsReturn", returnClicked } });
                // A refused barcode stops here with the error sound and the controller's text.
                if (validation.Result == LNGControllerResult.ResultCode.ShowError)
                {
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    ShowPopupOk(validation.Data as string);
                    return;
                }
                switch (validation.Owner)
                {
                    case "TempBarcode":
                        step.IsTempBarcode = true;
                        // The temporary barcode step only runs once the popup's OK is pressed.
                        ShowPopupOk(validation.Data as string, async (s, e) => await ShowStepResult(await Process(processAction.processActionTempBarcode, step)));
                        return;
                    case "DataAccuracyCheckForHU":
                        step.SelectedHU = validation.Data as string;
                        await ShowStepResult(await Process(processAction.processAction_DataAccuracyCheckForHU, step));
                        return;
                    case "BatchManagement":
                        step.MaterialNumber = step.SelectedIccMaterial;
                        await ShowStepResult(await Process(processAction.processActionBatchManagement, step));
                        return;
                }

                // Validation may rewrite the barcode and name its material type; without these
                // entries the barcode as given and cylinder type i are used.
                var barcodeData = validation.Data as Dictionary<string, string>;
                step.Barcode = barcodeData != null && barcodeData.ContainsKey("Barcode") ? barcodeData["Barcode"] : barcode;
                step.MaterialType = barcodeData != null && barcodeData.ContainsKey("MaterialType") ? barcodeData["MaterialType"] : "i";
                step.MaterialNumber = step.SelectedIccMaterial;
                // The accuracy step may hand over to the full check by answering Ok with owner
                // AccuracyCheck; whichever answer comes last is shown, with this step kept for the
                // follow-up questions.
                var accuracy = await Process(processAction.processActionAccuracycheating, step);
                if (accuracy.Result == LNGControllerResult.ResultCode.Ok && accuracy.Owner == "AccuracyCheck")
                {
                    accuracy = await Process(processAction.processActionCheckAccuracy, step);
                }
                await ShowStepResult(accuracy, step);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                ShowPopupOk(ex.Message);
            }
        }

        /// <summary>
        /// What a barcode step gave: the updated delivery, a question, or a message.
        /// </summary>
        private async Task ShowStepResult(LNGControllerResult result, TripDeliveryProcessingDto step = null)
        {
            // Result codes are handled before owners: FinishWithResult applies the new delivery
            // with the acknowledge sound, ShowError shows its text with the error sound,
            // ShowQuestion asks. Every other code falls through to the owner switch and, last, to
            // a plain string message.
            if (result == null || result.Result == LNGControllerResult.ResultCode.DoNothing)
            {
                return;
            }
            // The step the controller returns is preferred; otherwise the step that was sent is
            // used, and with neither it is null.
            var resultStep = result.Data as TripDeliveryProcessingDto ?? step;
            switch (result.Result)
            {
                case LNGControllerResult.ResultCode.FinishWithResult:
                    CommonBase.playRumble(CommonBase.Sound.Acknowledge);
                    Apply(result.Data as TripDeliveryProcessingDto);
                    return;
                case LNGControllerResult.ResultCode.ShowError:
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    ShowPopupOk(ErrorText(result));
                    return;
                case LNGControllerResult.ResultCode.ShowQuestion:
                    // An overdue cylinder inspection: the driver may deliver it anyway.
                    ShowPopupYesNo(Resources.GetString(Resource.String.GenericError), async (s, e) =>
                    {
                        // Only Yes has a handler: it repeats the accuracy step with the expiry
                        // check switched off and shows that answer the same way.
                        resultStep.skipCylinderDateExpiry = true;
                        await ShowStepResult(await Process(processAction.processActionAccuracycheating, resultStep), resultStep);
                    });
                    return;
            }

            switch (result.Owner)
            {
                case "AddMaterial":
                    // A planned material determined from the barcode: one more of it is supplied.
                    await ShowStepResult(await Process(processAction.processActionAddSupply, resultStep), resultStep);
                    return;
                case "QuantityMismatch":
                    // Yes pushes the barcode into the delivery despite the mismatch; No leaves it
                    // out.
                    ShowPopupYesNo(Resources.GetString(Resource.String.QuantityMismatch) + " " + resultStep.MaterialNumber, async (s, e) =>
                        await ShowStepResult(await Process(processAction.processActionUpdateDelivery, resultStep), resultStep));
                    return;
                case "LoadMismatch":
                    CommonBase.playRumble(CommonBase.Sound.Error);
                    ShowPopupOk(Resources.GetString(Resource.String.LoadMismatch));
                    return;
                case "ShowAddMaterial":
                case "ShowQuantityAddMaterial":
                    // Each "0" in the message is replaced by the material number. Yes keeps the
                    // barcode pending and opens add material, where AddMaterialToDelivery adds the
                    // barcode once the new material is in the delivery.
                    ShowPopupYesNo((resultStep.Message ?? string.Empty).Replace("0", resultStep.MaterialNumber), (s, e) =>
                    {
                        AddMaterialInfo.Instance.MaterialNumber = resultStep.MaterialNumber;
                        pendingBarcode = resultStep.Barcode;
                        pendingIsScanned = resultStep.IsScanned;
                        ShowAddMaterial(resultStep.MaterialNumber);
                    });
                    return;
                case "ShowManualAddMaterial":
                    // After OK the barcode waits while the driver picks its material on the select
                    // screen.
                    ShowPopupOk(resultStep.Message, (s, e) =>
                    {
                        pendingBarcode = resultStep.Barcode;
                        pendingIsScanned = resultStep.IsScanned;
                        ShowSelectMaterial();
                    });
                    return;
                case "DisplayMaterial":
                    // The barcode waits in pendingBarcode until AddBarcodeFromSelectScreen
                    // receives a material.
                    pendingBarcode = resultStep.Barcode;
                    pendingIsScanned = resultStep.IsScanned;
                    ShowSelectMaterial();
                    return;
                case "Batch":
                    ShowBatchManagement(resultStep);
                    return;
            }
            // Only a non-empty string in Data is shown; any other leftover answer passes without a
            // message.
            if (result.Data is string message && !string.IsNullOrEmpty(message))
            {
                ShowPopupOk(message);
            }
        }

        /// <summary>
        /// Adds the barcode waiting for its material to the material picked on the select screen.
        /// </summary>
        internal async void AddBarcodeFromSelectScreen(string materialNumber)
        {
            // Without a pending barcode the pick only selects the cylinder material for later
            // scans. The pending barcode is cleared before it is processed, so it is used once,
            // with its own scanned flag.
            if (string.IsNullOrEmpty(pendingBarcode))
            {
                SelectedICCMatNum = materialNumber;
                return;
            }
            var barcode = pendingBarcode;
            pendingBarcode = null;
            await ProcessBarcode(barcode, pendingIsScanned, materialNumber);
        }

        /// <summary>
        /// A check without submitting (Submit false): the controller is also given whether
        /// temporary tags are configured, EnterCylinder UseTempTag set to Yes, and every barcode
        /// already on the delivery's rows.
        /// </summary>
        internal LNGControllerResult ValidateBarcode(string barcode, bool isReturn, bool isScanned)
        {
            var result = Validate(Constants.Name.AddICCItem, new Dictionary<string, object>
            {
                { TripDeliveryController.TripEvents.Submit.ToString(), false },
                { "Barcode", barcode },
                { "isTempTagAllowed", ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "UseTempTag", "Yes") },
                { "IsScanned", isScanned },
                { "barcodeList", lstDeliveryProcessingData.Where(row => !string.IsNullOrEmpty(row.barcode)).Select(row => row.barcode).ToList() }
            });
            return result;
        }

        /// <summary>
        /// The manual cylinder entry: barcode (confirmed when configured), material and batch.
        /// The field at fault is named as the entry's fields are.
        /// </summary>
        internal LNGControllerResult ValidateUserInput(string barcode, string confirmBarcode, bool isConfirmRequired, string materialNumber, string batchNumber)
        {
            // Submit true sends all fields together. The owner names the controller gives are
            // renamed to the entry's view holder names: barcode to BarCodeEntry, confirmBarcode to
            // BarCodeConEntry, materialNumber to materialEntry; any other owner passes unchanged.
            var result = Validate(Constants.Name.AddICCItem, new Dictionary<string, object>
            {
                { TripDeliveryController.TripEvents.Submit.ToString(), true },
                { "Barcode", barcode },
                { "ConfirmBarcode", confirmBarcode },
                { "MaterialNumber", materialNumber },
                { "isConfirmRequired", isConfirmRequired },
                { "BatchNbr", batchNumber },
                { "IsReturn", Direction }
            });
            if (result.Owner == TripDeliveryController.TripUIViewHolder.barcode.ToString())
            {
                result.Owner = TripDeliveryController.TripUIViewHolder.BarCodeEntry.ToString();
            }
            else if (result.Owner == TripDeliveryController.TripUIViewHolder.confirmBarcode.ToString())
            {
                result.Owner = TripDeliveryController.TripUIViewHolder.BarCodeConEntry.ToString();
            }
            else if (result.Owner == TripDeliveryController.TripUIViewHolder.materialNumber.ToString())
            {
                result.Owner = TripDeliveryController.TripUIViewHolder.materialEntry.ToString();
            }
            return result;
        }

        /// <summary>The manual entries' configuration: numeric keypads, barcode confirmation.</summary>
        internal Task<LNGControllerResult> GetConfiguration()
        {
            // Sent under the manual entry's screen code, with the same request number 13 that
            // LoadDelivery uses for this screen's data.
            return GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AddICCItemManually, DeliveryDataRequest, null);
        }

        /// <summary>
        /// Lets a dialog put the scanner back after it paused it.
        /// </summary>
        internal void OnResumeScanner()
        {
            RegisterForBarcodes();
        }

        internal LNGControllerResult ValidateConcentratorBarcode(string barcode, bool isScanned, bool isConcentratorInstall)
        {
            // The same barcode list as ValidateBarcode, plus whether the device is being installed
            // or removed.
            return Validate(Constants.Name.AddConcentrator, new Dictionary<string, object>
            {
                { "Barcode", barcode },
                { "IsScanned", isScanned },
                { "barcodeList", lstDeliveryProcessingData.Where(row => !string.IsNullOrEmpty(row.barcode)).Select(row => row.barcode).ToList() },
                { "IsConcentratorInstall", isConcentratorInstall }
            });
        }

        internal async Task<string> GetPreviousMeterReading(string barcode)
        {
            var result = await Process(processAction.processActionMeterReading, barcode);
            // Empty text when the controller gives no reading.
            return result?.Data as string ?? string.Empty;
        }

        /// <summary>
        /// A concentrator (service material) with its meter reading, installed or removed.
        /// </summary>
        internal async Task ProcessConcentratorBarcode(string barcode, string materialNumber, string meterReading, int isScanned, bool isConcentratorInstall)
        {
            // A service material selected in the list wins over the one passed in; the step is
            // always typed s so the controller treats it as a service.
            var step = NewStep();
            step.Barcode = barcode;
            step.MaterialNumber = materialNumber;
            step.SelectedServiceMaterial = string.IsNullOrEmpty(SelectedServiceMatNum) ? materialNumber : SelectedServiceMatNum;
            step.meterReading = meterReading;
            step.IsScanned = isScanned;
            step.MaterialType = "s";
            await ShowStepResult(await Process(processAction.processActionConcentrator, step), step);
        }

        #endregion

        #region Materials

        /// <summary>
        /// Empty text is valid, meaning nothing entered; otherwise the invariant number must lie
        /// between 0 and 99999 inclusive. Example: "12.5" is Ok, "-1" and "100000" give ShowError
        /// with InvalidQuantity, and "12,5" fails since only the invariant culture is tried.
        /// </summary>
        internal LNGControllerResult ValidateDecimalQuantity(string quantity, bool isSupplyQuantity = false)
        {
            float value;
            bool valid = string.IsNullOrEmpty(quantity)
                || (float.TryParse(quantity, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0 && value <= 99999);
            return new LNGControllerResult
            {
                Result = valid ? LNGControllerResult.ResultCode.Ok : LNGControllerResult.ResultCode.ShowError,
                Data = valid ? null : new Dictionary<string, object> { { "ErrorMsg", Resources.GetString(Resource.String.InvalidQuantity) } }
            };
        }

        internal LNGControllerResult CheckForValidMaterialNumber(string materialNumber)
        {
            return Validate(Constants.Name.AddMaterial, new Dictionary<string, object> { { "MaterialNumber", materialNumber } });
        }

        internal LNGControllerResult CheckForValidMaterialNumberForICC(string materialNumber)
        {
            return Validate(Constants.Name.AddMaterialForIcc, new Dictionary<string, object> { { "MaterialNumber", materialNumber }, { "IsReturn", returnClicked } });
        }

        /// <summary>
        /// Material first, then quantities: both empty is InvalidQuantity, otherwise supply is
        /// checked before return and the first failure is returned.
        /// </summary>
        internal LNGControllerResult ValidateAddMaterialInput(string materialNumber, string supplyQty, string returnQty, string batchNumber = null)
        {
            var result = CheckForValidMaterialNumber(materialNumber);
            if (result.Result != LNGControllerResult.ResultCode.Ok)
            {
                return result;
            }
            if (string.IsNullOrEmpty(supplyQty) && string.IsNullOrEmpty(returnQty))
            {
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.ShowError, Data = new Dictionary<string, object> { { "ErrorMsg", Resources.GetString(Resource.String.InvalidQuantity) } } };
            }
            var supply = ValidateDecimalQuantity(supplyQty, true);
            return supply.Result != LNGControllerResult.ResultCode.Ok ? supply : ValidateDecimalQuantity(returnQty);
        }

        /// <summary>
        /// A side counts as empty for "" or "0" only. Example: "" and "2" give Return, "3" and "0"
        /// give Supply, "3" and "2" give Both, and two empty sides give the side shown.
        /// </summary>
        internal string GetSectionToAddMaterial(string supplyQuantity, string returnQuantity)
        {
            bool noSupply = string.IsNullOrEmpty(supplyQuantity) || supplyQuantity.Equals("0");
            bool noReturn = string.IsNullOrEmpty(returnQuantity) || returnQuantity.Equals("0");
            if (noSupply && noReturn)
            {
                return returnClicked ? "Return" : "Supply";
            }
            return noSupply ? "Return" : noReturn ? "Supply" : "Both";
        }

        /// <summary>
        /// A material added by hand with its supply and return quantities.
        /// </summary>
        internal async Task AddMaterialToDelivery(string materialNumber, string supplyQuantity, string returnQuantity, string batchNumber = null, bool fromNonIccEntry = false)
        {
            // The material is looked up first; a failed lookup shows the controller's error and
            // adds nothing.
            var material = await Process(processAction.ProcessActionFindMaterial, new Dictionary<string, object> { { "MaterialNumber", materialNumber } });
            var details = material?.Data as Dictionary<string, object>;
            if (material == null || material.Result != LNGControllerResult.ResultCode.Ok)
            {
                ShowPopupOk(ErrorText(material));
                return;
            }
            // One add step per side with a quantity above 0, supply before return. Example: supply
            // "2" and return "0" send only a supply step with Return 0. A side whose answer is not
            // Ok is skipped without a message.
            var quantities = new[] { Tuple.Create(supplyQuantity, 0), Tuple.Create(returnQuantity, 1) };
            foreach (var quantity in quantities.Where(q => Quantity(q.Item1) > 0))
            {
                var step = NewStep();
                step.MaterialNumber = materialNumber;
                step.MaterialId = Convert.ToInt32(details["MaterialId"]);
                step.MaterialDescription = Convert.ToString(details["MaterialDescription"]);
                // The controller's numeric type becomes the letter code the rows use, so the new
                // row lands in the right group.
                step.MaterialType = MaterialTypeCode(Convert.ToInt32(details["MaterialType"]));
                step.ActualQuantity = quantity.Item1;
                step.Return = quantity.Item2;
                step.IsReturn = quantity.Item2 == 1;
                step.batchNumber = batchNumber;
                var result = await Process(processAction.processActionAddMaterial, step);
                if (result?.Result == LNGControllerResult.ResultCode.Ok)
                {
                    Apply(result.Data as TripDeliveryProcessingDto);
                }
            }
            // A barcode waiting for a new cylinder material is added only now that the material is
            // in the delivery.
            if (!string.IsNullOrEmpty(pendingBarcode) && MaterialTypeCode(Convert.ToInt32(details["MaterialType"])) == "i")
            {
                AddBarcodeFromSelectScreen(materialNumber);
            }
        }

        /// <summary>
        /// The material's type as the delivery items store it: 1 (or 3, a liquid dewar) a
        /// cylinder, 2 other goods, else a service.
        /// </summary>
        private static string MaterialTypeCode(int materialType)
        {
            // Example: 1 gives i, 3 gives l, 2 gives n, 4 gives s, and any other number, 0
            // included, gives n.
            return materialType == 1 ? "i" : materialType == 3 ? "l" : materialType == 2 ? "n" : materialType == 4 ? "s" : "n";
        }

        internal async Task<int> GetMaterialType(string materialNumber)
        {
            var data = await GetController().GetInteractionData(materialNumber, Screen, (int)TripDeliveryController.TripDeliveryProccessUI.ListViewData);
            // 0 when the controller's data has no MaterialType entry.
            return data != null && data.ContainsKey("MaterialType") ? Convert.ToInt32(data["MaterialType"]) : 0;
        }

        internal async Task<LNGControllerResult> ValidateNICCMaterialInput(string materialNumber, string quantity)
        {
            // Validation runs on a pool thread through Task.Run, so the caller can await it.
            return await Task.Run(() => Validate(Constants.Name.NICCMaterialDelivery, new Dictionary<string, object> { { "MaterialNumber", materialNumber }, { "Quantity", quantity } }));
        }

        internal async Task<LNGControllerResult> ValidateNICCMaterialInput(string materialNumber)
        {
            var result = await Task.Run(() => Validate(Constants.Name.AddMaterial, new Dictionary<string, object> { { "MaterialNumber", materialNumber } }));
            return result;
        }

        internal LNGControllerResult BarcodeResolution(string materialNumber, List<string> barcodes, string batchNumber)
        {
            // The controller gets the delivery itself along with the barcodes and the side for
            // this check.
            return Validate(Constants.Name.UpdateBarcodedMaterial, new Dictionary<string, object>
            {
                { "MaterialNumber", materialNumber },
                { "BatchNbr", batchNumber },
                { "barcodeList", barcodes },
                { "IsReturn", Direction },
                { "TripDelivery", tripDelivery }
            });
        }

        /// <summary>
        /// Barcodes resolved to a material (and batch) on the add material screen.
        /// </summary>
        internal void Bind(string materialNumber, List<string> barcodes, string batchNumber)
        {
            // Barcode entries may carry more after a comma; only the part before the first comma
            // is matched, so "ABC1,x" updates the row with barcode "ABC1". The value
            // notBatchmanaged leaves each row's batch as it was.
            foreach (var barcode in barcodes)
            {
                foreach (var row in lstDeliveryProcessingData.Where(row => row.barcode == barcode.Split(',')[0]))
                {
                    row.material_number = materialNumber;
                    if (batchNumber != "notBatchmanaged")
                    {
                        row.batch_Number = batchNumber;
                    }
                }
            }
            // The list selection is cleared and the list rebuilt with reset, since the rows'
            // materials changed.
            listAdapter?.SelectionListICCBarcodes.Clear();
            HideEditButtons();
            Bind(true);
        }

        internal void showAmmendLoadPopup()
        {
            // Yes ends the screen with AmendLoad; No keeps the driver here.
            ShowPopupYesNo(Resources.GetString(Resource.String.ResetLoadQuantity), (s, e) => Finish(actionResultCode.AmendLoad));
        }

        internal async Task<List<DeliveryItemPlanned>> GetDeliveryItemPlanned(bool isReturn, string deliveryNumber)
        {
            // Planned items come from the select material screen code with request 13; an answer
            // of any other kind gives an empty list.
            var result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.SelectMaterial, DeliveryDataRequest,
                new Dictionary<string, object> { { "IsReturn", isReturn }, { "DeliveryNumber", deliveryNumber } });
            return result?.Data as List<DeliveryItemPlanned> ?? new List<DeliveryItemPlanned>();
        }

        internal LNGControllerResult ValidateSelectMaterial(string materialNumber)
        {
            return Validate(Constants.Name.SelectMaterial, new Dictionary<string, object> { { "MaterialNumber", materialNumber } });
        }

        /// <summary>
        /// Keeps a new quantity of a non-ICC material as the row being entered (actualitemId 0).
        /// </summary>
        public List<TripDeliveryProcessingData> CreateUpdateDeliveryProcessingData(string materialNumber, string materialDescription, string quantity, int isReturn, string materialType)
        {
            // Waits on the controller's task through Result; a returned row is appended to the
            // live list, and that same list is returned.
            var result = Process(processAction.processActionCreateOrUpdateDelivery, new Dictionary<string, object>
            {
                { "TripDelivery", tripDelivery },
                { "IsReturn", isReturn },
                { "MaterialType", materialType },
                { "MaterialNumber", materialNumber },
                { "MaterialDescription", materialDescription },
                { "Quantity", quantity }
            }).Result;
            if (result?.Data is TripDeliveryProcessingData row)
            {
                lstDeliveryProcessingData.Add(row);
            }
            return lstDeliveryProcessingData;
        }

        /// <summary>
        /// Confirming a non-ICC material stores the quantity entered as its actual item and marks
        /// it confirmed; unconfirming lets the quantity be changed again.
        /// </summary>
        public async Task<ConfirmCheckResult> OnConfirmCheckChanged(TripDeliveryProcessingDto objData)
        {
            // Rows of the material on the given side split into entered ones (actualitemId 0) and
            // stored ones (above 0). Example: stored 2 and entered 3 give PreviousQuantity 5; when
            // confirming, the entered rows are removed, one add step for 3 is sent, and
            // ActualQuantity becomes "5".
            var result = new ConfirmCheckResult { QuantityEnabled = !objData.IsConfirmed, ActualQuantity = objData.ActualQuantity };
            string material = objData.MaterialNumber;
            var entered = lstDeliveryProcessingData.Where(row => row.material_number == material && (row.is_return ?? 0) == objData.Return && row.actualitemId == 0).ToList();
            float previous = lstDeliveryProcessingData.Where(row => row.material_number == material && (row.is_return ?? 0) == objData.Return && row.actualitemId > 0).Sum(row => Quantity(row.quantityActual));
            result.PreviousQuantity = previous + entered.Sum(row => Quantity(row.quantityActual));

            if (objData.IsConfirmed && entered.Count > 0)
            {
                float quantity = entered.Sum(row => Quantity(row.quantityActual));
                // Entered rows leave the list before the add, so their quantity is not counted
                // next to the stored item the controller returns.
                entered.ForEach(row => lstDeliveryProcessingData.Remove(row));
                if (quantity > 0)
                {
                    var step = NewStep();
                    step.MaterialNumber = material;
                    step.MaterialDescription = objData.MaterialDescription;
                    step.MaterialType = objData.MaterialType;
                    // The quantity goes out as invariant text, so "2.5" reads the same on any
                    // device.
                    step.ActualQuantity = quantity.ToString(CultureInfo.InvariantCulture);
                    step.Return = objData.Return;
                    step.IsReturn = objData.Return == 1;
                    step.Uom = objData.Uom;
                    var added = await Process(processAction.processActionAddMaterial, step);
                    if (added?.Data is TripDeliveryProcessingDto addedStep)
                    {
                        // When the controller returns a step, its delivery and rows replace the
                        // screen's.
                        tripDelivery = addedStep.TripDelivery;
                        lstDeliveryProcessingData = addedStep.lstDeliveryProcessingData;
                    }
                }
                result.SetData = true;
                result.ActualQuantity = (previous + quantity).ToString(CultureInfo.InvariantCulture);
            }

            // The confirm flag is sent in both directions, confirmed or not, and its answer is not
            // read.
            var confirm = NewStep();
            confirm.MaterialNumber = material;
            confirm.Return = objData.Return;
            confirm.IsConfirmed = objData.IsConfirmed;
            await Process(processAction.processActionConfirm, confirm);

            result.lstDeliveryProcessingData = lstDeliveryProcessingData;
            result.TripDelivery = tripDelivery;
            result.IsBatchManaged = objData.IsBatchManaged;
            // Totals are recounted for the other-goods totals returned; the list itself is not
            // rebound here.
            UpdateTotals();
            result.NiccActualTotalCount = niccActTotalCount;
            result.NiccReturnActualTotalCount = niccRActTotalCount;
            return result;
        }

        /// <summary>
        /// The confirm-all switch, one material at a time: each is confirmed as on its own row.
        /// </summary>
        public async Task<LNGControllerResult> OnHeaderConfirmCheckChanged(TripDeliveryProcessingDto objData)
        {
            // The first row of the material on that side gives the description, type and unit;
            // with no such row they stay null.
            var row = lstDeliveryProcessingData.FirstOrDefault(item => item.material_number == objData.MaterialNumber && (item.is_return ?? 0) == objData.Return);
            var single = new TripDeliveryProcessingDto
            {
                IsConfirmed = objData.IsConfirmed,
                MaterialNumber = objData.MaterialNumber,
                MaterialDescription = row?.material_description,
                MaterialType = row?.material_type,
                Uom = row?.uom,
                Return = objData.Return
            };
            var confirmed = await OnConfirmCheckChanged(single);
            objData.lstDeliveryProcessingData = confirmed.lstDeliveryProcessingData;
            objData.TripDelivery = confirmed.TripDelivery;
            // ActualQuantity is only set when confirming found entered rows; otherwise it is null
            // and reported as "0", so PreviousQuantity becomes 0.
            objData.ActualQuantity = confirmed.ActualQuantity ?? "0";
            objData.PreviousQuantity = Quantity(objData.ActualQuantity);
            objData.IsHeaderChecked = objData.IsConfirmed;
            return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Success, Owner = "SetData", Data = objData };
        }

        public void DisplayMismatchDialog(string materialNumber)
        {
            CommonBase.playRumble(CommonBase.Sound.Error);
            ShowPopupOk(Resources.GetString(Resource.String.QuantityMismatch) + " " + materialNumber);
        }

        public Dictionary<string, object> GetNiccBatchItems(int isReturn, IEnumerable<TripDeliveryProcessingData> niccItems, List<string> batchManagedNICCItems)
        {
            // Waits on the controller's task through Result, holding the calling thread until the
            // batch data is there.
            return GetController().GetInteractionData(new Dictionary<string, object>
            {
                { "Items", niccItems },
                { "DeliveryNumber", tripDelivery.delivery_number },
                { "IsReturn", isReturn },
                { "BatchManagedNICCItems", batchManagedNICCItems ?? new List<string>() }
            }, Screen, (int)TripDeliveryController.TripDeliveryProccessUI.QuestionConfigView).Result;
        }

        public string GetReasonCode(int reasonCodeId)
        {
            var data = GetController().GetInteractionData(reasonCodeId, Screen, (int)TripDeliveryController.TripDeliveryProccessUI.ReasonCodeView).Result;
            // Empty text when no ReasonCodeId comes back.
            return data != null && data.ContainsKey("ReasonCodeId") ? Convert.ToString(data["ReasonCodeId"]) : string.Empty;
        }

        /// <summary>The reason codes a material or barcode can be given.</summary>
        internal async Task<List<ReasonCodeModel>> GetReasonCodes()
        {
            var result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ComplaintCode, 0, null);
            return result?.Data as List<ReasonCodeModel> ?? new List<ReasonCodeModel>();
        }

        /// <summary>
        /// Gives the actual items of a material (or only the one of a barcode) a reason code.
        /// </summary>
        internal async Task SetReasonCode(string materialNumber, string barcode, ReasonCodeModel reasonCode)
        {
            // Sent to the controller first, then copied onto the rows: every row of the material,
            // or only the barcode's row when one is given. An ID not yet in the lookup gets its
            // text added, so the rebound list can show it.
            await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ComplaintCode, 0, new Dictionary<string, object>
            {
                { "TripDelivery", tripDelivery },
                { "MaterialNumber", materialNumber },
                { "Barcode", barcode ?? string.Empty },
                { "ReasonCodeId", reasonCode.ID }
            });
            foreach (var row in lstDeliveryProcessingData.Where(row => row.material_number == materialNumber && (string.IsNullOrEmpty(barcode) || row.barcode == barcode)))
            {
                row.reasoncode_id = reasonCode.ID;
            }
            if (deliveryDto.ReasonCodes != null && !deliveryDto.ReasonCodes.ContainsKey(reasonCode.ID))
            {
                deliveryDto.ReasonCodes.Add(reasonCode.ID, reasonCode.description);
            }
            Bind();
        }

        public bool IsBatchEnteredbarcode(string materialNumber, string barcode)
        {
            var data = GetController().GetInteractionData(new Dictionary<string, string> { { "MaterialNumber", materialNumber }, { "Barcode", barcode } },
                Screen, (int)TripDeliveryController.TripDeliveryProccessUI.ScanBarCodeInputView).Result;
            // Null data counts as not a batch barcode.
            return data != null && Convert.ToBoolean(data["IsBatchBarcode"]);
        }

        public async Task ShowBatchImage(string materialNumber, string barcode)
        {
            // Shows the barcode with its row's batch, blank when no row matches; the awaited
            // completed task only keeps the method's signature.
            var row = lstDeliveryProcessingData.FirstOrDefault(item => item.material_number == materialNumber && item.barcode == barcode);
            ShowPopupOk(string.Format("{0} {1}", barcode, row?.batch_Number));
            await Task.CompletedTask;
        }

        /// <summary>
        /// The batch of a batch-managed material, entered on the batch screen.
        /// </summary>
        public async Task OnBatchItemDetailsClick(string materialNumber)
        {
            var row = lstDeliveryProcessingData.FirstOrDefault(item => item.material_number == materialNumber && (item.is_return ?? 0) == Direction);
            var step = NewStep();
            step.MaterialNumber = materialNumber;
            step.MaterialDescription = row?.material_description ?? string.Empty;
            // The quantity is the sum of the material's actual rows on the shown side as invariant
            // text; rows of 2 and 1.5 give "3.5".
            step.ActualQuantity = lstDeliveryProcessingData.Where(item => item.material_number == materialNumber && (item.is_return ?? 0) == Direction).Sum(item => Quantity(item.quantityActual)).ToString(CultureInfo.InvariantCulture);
            ShowBatchManagement(step);
            await Task.CompletedTask;
        }

        private void ShowBatchManagement(TripDeliveryProcessingDto step)
        {
            // Any earlier Batchdialog is removed by CreateFragmentTransaction before the new one
            // is shown. The delivery number is left-padded with zeros to 10 characters, so 12345
            // becomes 0000012345. With Cancelable off, back or a tap outside does not close the
            // dialog.
            var transaction = CreateFragmentTransaction("Batchdialog");
            var bundle = new Bundle();
            bundle.PutString("MaterialNumber", (step.MaterialNumber ?? string.Empty).Trim());
            bundle.PutString("barcodeEntry", step.Barcode ?? string.Empty);
            bundle.PutString("parentDelivery", "TripDelivery");
            bundle.PutString("MaterialDescription", (step.MaterialDescription ?? string.Empty).Trim());
            bundle.PutString("materialQuantity", (step.ActualQuantity ?? "0").Trim());
            bundle.PutString("DeliveryNumber", (tripDelivery.delivery_number ?? string.Empty).Trim().PadLeft(10, '0'));
            var batch = BatchManagementNICCFragment.NewInstance(bundle, returnClicked, this);
            batch.Cancelable = false;
            batch.Show(transaction, "Batchdialog");
        }

        public void UpadateDeliveryStatus(string status, string deliveryNumber)
        {
            // The returned task is not awaited, so this returns before the controller has
            // finished.
            Process(processAction.processActionCancelOrRetour, new Dictionary<string, string> { { "Status", status }, { "DeliveryNumber", deliveryNumber } });
        }

        #endregion

        #region Purchase order

        internal Task<LNGControllerResult> GetPurchaseOrderNumber()
        {
            return GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ChangePurchaseOrder, DeliveryDataRequest, null);
        }

        /// <summary>
        /// A purchase order number the controller refuses comes back as a warning with its message.
        /// </summary>
        internal LNGControllerResult ValidateUserInput(string purchaseOrderNumber)
        {
            var result = Validate(Constants.Name.PONumber, new Dictionary<string, object> { { PurchaseOrderNumber, purchaseOrderNumber } });
            // A refused number is downgraded from ShowError to Warning.
            if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {
                result.Result = LNGControllerResult.ResultCode.Warning;
            }
            return result;
        }

        internal Task<LNGControllerResult> SavePurchageOrderNumber(string purchaseOrderNumber)
        {
            return GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ChangePurchaseOrder, 0,
                new Dictionary<string, object> { { PurchaseOrderNumber, purchaseOrderNumber } });
        }

        #endregion

        #region Finalising

        private async Task OnFinalizeClick()
        {
            // No answer or DoNothing opens the finalise page. A message-and-result pair ends the
            // screen after OK; GetSerial asks whether to run the queued action; a bare result code
            // ends the screen; anything else shows Data as a message.
            var result = await Process(processAction.processActionFinalize, tripDelivery);
            if (result == null || result.Result == LNGControllerResult.ResultCode.DoNothing)
            {
                ShowFinalise();
                return;
            }
            if (result.Data is Tuple<string, actionResultCode> step)
            {
                // The result code is taken from the pair, so the flow continues where the
                // controller says.
                ShowPopupOk(step.Item1, (s, e) => Finish(step.Item2));
            }
            else if (result.Result == LNGControllerResult.ResultCode.GetSerial)
            {
                ShowPopupYesNo(result.Data as string, async (s, e) =>
                {
                    // Yes runs the queued action, reloads the delivery and redraws the list with
                    // reset.
                    await Process(processAction.processActionQueryAction, null);
                    await LoadDelivery();
                    Bind(true);
                }, (s, e) =>
                {
                    // No switches the connectivity check off in the context and opens the finalise
                    // page anyway.
                    GetController().SetContext((int)ProcessFlowConstants.requestContextData.CheckConnectivity, false);
                    ShowFinalise();
                });
            }
            else if (result.Data is actionResultCode code)
            {
                Finish(code);
            }
            else
            {
                ShowPopupOk(result.Data as string);
            }
        }

        private void ShowFinalise()
        {
            // The three tab images are set here directly, since ShowSection is not used for the
            // finalise tab.
            btnSupply.SetImageResource(Resource.Drawable.supply_tab_selector);
            btnReturn.SetImageResource(Resource.Drawable.returntab_selector);
            btnFinalize.SetImageResource(Resource.Drawable.finishtab_selected);
            lnrLayoutBtn.SetBackgroundColor(CommonBase.ColorCodes.SolidWhiteText);
            lnrLayoutTextView.SetBackgroundColor(CommonBase.ColorCodes.SolidWhiteText);
            finalizeFragLayout.Visibility = ViewStates.Visible;
            // The finalise fragment replaces whatever was in its layout and goes on the back
            // stack; the scanner stays off while the page is shown.
            var transaction = FragmentManager.BeginTransaction();
            finaliseFragment = TripFinaliseFragment.NewInstance(null, this);
            transaction.Replace(Resource.Id.deliveryFinalizeLayout, finaliseFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
            DeregisterForBarcodes();
        }

        private void HideFinalise()
        {
            // The scanner is only registered again when a finalise fragment was actually shown,
            // since ShowFinalise deregisters it.
            if (finaliseFragment != null)
            {
                var transaction = FragmentManager.BeginTransaction();
                transaction.Remove(finaliseFragment);
                transaction.Commit();
                finaliseFragment = null;
                RegisterForBarcodes();
            }
            finalizeFragLayout.Visibility = ViewStates.Gone;
            // Always restores the list and its buttons, even when no finalise page was shown.
            HandleUIControl(false);
        }

        /// <summary>The list and its buttons give way to the finalise page while it is shown.</summary>
        internal void HandleUIControl(bool finaliseShown)
        {
            // Gone rather than Invisible, so the hidden list and buttons leave their space to the
            // finalise page.
            var visibility = finaliseShown ? ViewStates.Gone : ViewStates.Visible;
            expListView.Visibility = visibility;
            btnManualAdd.Visibility = visibility;
            btnScan.Visibility = visibility;
            if (finaliseShown)
            {
                // Edit buttons are hidden on the finalise page, but nothing is shown again when it
                // closes.
                HideEditButtons();
            }
        }

        internal async Task<Dictionary<string, object>> IntialiseDataForFinaliseFragment(Dictionary<string, object> data)
        {
            // The finalise page's data comes from this screen's GetBatchOutValidData request.
            return await GetController().GetInteractionData(data, Screen, (int)TripDeliveryController.TripDeliveryProccessUI.GetBatchOutValidData);
        }

        internal LNGControllerResult FinaliseBtnClickValidation(Dictionary<string, object> data)
        {
            return Validate(Constants.Name.Finalize, data);
        }

        internal LNGControllerResult DriverSubmitBtnClickValidation(Dictionary<string, object> data)
        {
            // Validated under the driver submit code rather than a view name.
            return GetController().ValidateUserInput(Constants.DriverSubmitSelected, data);
        }

        internal LNGControllerResult DriverSignatureSave(Dictionary<string, object> data)
        {
            // This and the two below wait on the controller's task through Result, so the finalise
            // page gets its answer synchronously.
            return Process(processAction.ProcessActionSavingDriverSignature, data).Result;
        }

        internal LNGControllerResult FinaliseBtnClick(Dictionary<string, object> data)
        {
            return Process(processAction.processActionfinaliseBtn, data).Result;
        }

        internal LNGControllerResult PerformActionBasedOnConfiguration(Dictionary<string, object> data)
        {
            return Process(processAction.processActionFinalizeForPalletrProcessing, data).Result;
        }

        internal Task<LNGControllerResult> ShowAlertDialogueYes(Dictionary<string, object> data)
        {
            // The finalise page's dialog answers map one to one onto controller actions; these
            // return the task for the caller to await.
            return Process(processAction.processActionyes, data);
        }

        internal Task<LNGControllerResult> ShowAlertDialogueNo(Dictionary<string, object> data)
        {
            return Process(processAction.processActionno, data);
        }

        internal Task<LNGControllerResult> ShowAlertDialogueForADRPrinting(Dictionary<string, object> data)
        {
            return Process(processAction.ProcessActionAlertDialogueYesForADRPrinting, data);
        }

        internal Task<LNGControllerResult> PrintData(Dictionary<string, object> data)
        {
            return Process(processAction.processActionPrinter, data);
        }

        internal Task<LNGControllerResult> PrintADRData(Dictionary<string, string> data)
        {
            // ADR printing is sent under a notification type's number rather than a processAction.
            return GetController().ProcessUserEvent(Screen, (int)TripDeliveryController.NotificationType.ProcessActionADRPrinting, data);
        }

        internal void FinishForActivity(actionResultCode resultCode)
        {
            // Lets code outside the activity end the screen with a result code.
            Finish(resultCode);
        }

        #endregion

        #region Buttons and menu

        private async void OnManualAddClick()
        {
            // The scanner is paused for the dialog; only the other-goods entry registers it again
            // here, through OnFinished, and a questionnaire that fails does so in
            // ShowQuestionnaire.
            DeregisterForBarcodes();
            if (expandedGroup == 1)
            {
                var transaction = CreateFragmentTransaction("dialog");
                var fragment = EnterNonIccManuallyFragment.NewInstance(this, returnClicked, false);
                fragment.OnFinished += (s, e) => RegisterForBarcodes();
                fragment.Show(transaction, "dialog");
            }
            else if (expandedGroup == 2)
            {
                // A questionnaire service replaces the service entry altogether; only other
                // services open the device and meter reading dialog.
                if (await ShowQuestionnaire())
                {
                    return;
                }
                var transaction = CreateFragmentTransaction("dialog");
                // The service dialog receives the side twice, as return and as its opposite.
                var fragment = TripEnterServiceMaterialManually.NewInstance(this, SelectedServiceMatNum, selectedServicematerialDesc, returnClicked, !returnClicked);
                fragment.Show(transaction, "dialog");
            }
            else
            {
                var transaction = CreateFragmentTransaction("dialog");
                // The cylinder dialog receives the selected material and whether the configured
                // backend is Impress.
                var fragment = TripDeliveryEnterIccItemManually.NewInstance(this, SelectedICCMatNum, returnClicked, ConfigurationManager.Instance.ConfiguredBackendType.IsImpress);
                fragment.Show(transaction, "dialog");
            }
        }

        /// <summary>
        /// A questionnaire service (the selected service, or the list's first) opens its form for
        /// the delivery; false for the other services, which take a device and meter reading.
        /// </summary>
        private async Task<bool> ShowQuestionnaire()
        {
            // The selected service wins; without one the service the adapter selected is used.
            var materialNumber = string.IsNullOrEmpty(SelectedServiceMatNum) ? listAdapter?.selectedServicematerial : SelectedServiceMatNum;
            var service = await Process(processAction.processActionFindServiceMaterials, materialNumber);
            // Owner Questionnaire marks a questionnaire service; any other answer, null included,
            // means a normal service.
            if (service?.Owner != "Questionnaire")
            {
                return false;
            }
            var form = await Process(processAction.processActionShowQuestionnaire, new Dictionary<string, string> { { "DeliveryNumber", tripDelivery.delivery_number }, { "MatNumber", materialNumber } });
            if (form?.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // FinishWithResult ends the screen with the form's result code; any other answer
                // puts the scanner back and shows the error.
                Finish((actionResultCode)form.Data);
            }
            else
            {
                RegisterForBarcodes();
                ShowPopupOk(ErrorText(form));
            }
            return true;
        }

        private void ShowAddMaterial(string materialNumber)
        {
            DeregisterForBarcodes();
            // The add material settings go into the shared AddMaterialInfo instance, not a bundle:
            // trip mode, material, delivery and side.
            var info = AddMaterialInfo.Instance;
            info.IsSingleDelivery = false;
            info.MaterialNumber = materialNumber;
            info.Delivery = tripDelivery;
            info.IsReturn = returnClicked;
            var transaction = CreateFragmentTransaction("dialog");
            var fragment = AddMaterialFragment.NewInstance(null);
            // Cancelable off means the dialog only closes through its own buttons, and OnFinished
            // puts the scanner back.
            fragment.OnFinished += (s, e) => RegisterForBarcodes();
            fragment.Cancelable = false;
            fragment.Show(transaction, "dialog");
        }

        private void ShowSelectMaterial()
        {
            // Unlike add material, the scanner stays registered while the select screen is open.
            var bundle = new Bundle();
            bundle.PutBoolean("isSingleDelivery", false);
            bundle.PutString("deliveryNumber", tripDelivery.delivery_number);
            bundle.PutBoolean("IsReturn", returnClicked);
            var fragment = SelectMaterialActivity.NewInstance(bundle, null);
            fragment.Cancelable = false;
            fragment.Show(CreateFragmentTransaction("selectMaterial"), "selectMaterial");
        }

        private async Task OnPrintPreviewClick()
        {
            // Ok or FinishWithResult marks the trip delivery info as coming from this screen
            // before leaving with PrintPreview; otherwise the controller's error, or a generic
            // one, is shown.
            var result = await Process(processAction.ProcessActionTripDeliveryDocumentPopulated, tripDelivery);
            if (result != null && (result.Result == LNGControllerResult.ResultCode.Ok || result.Result == LNGControllerResult.ResultCode.FinishWithResult))
            {
                TripDeliveryInfo.Instance.IsFromTripProcessing = true;
                Finish(actionResultCode.PrintPreview);
            }
            else
            {
                ShowPopupOk(ErrorText(result) ?? Resources.GetString(Resource.String.GenericError));
            }
        }

        /// <summary>
        /// Removes the barcodes selected in the list from the delivery.
        /// </summary>
        private async Task OnDeleteClick()
        {
            if (listAdapter == null)
            {
                return;
            }
            var step = NewStep();
            // Copies of the selections are sent so that clearing them below does not touch the
            // step.
            step.lstBarcodes = listAdapter.SelectionListICCBarcodes.ToList();
            step.lstServiceBarcodes = listAdapter.SelectionListServiceBarcodes.ToList();
            var result = await Process(processAction.processActionDelItemFromList, step);
            // Selections are cleared and edit mode left whatever the controller answers; without a
            // returned step the list is only redrawn.
            listAdapter.SelectionListICCBarcodes.Clear();
            listAdapter.SelectionListServiceBarcodes.Clear();
            listAdapter.bEditMode = false;
            HideEditButtons();
            if (result?.Data is TripDeliveryProcessingDto removed)
            {
                Apply(removed);
            }
            else
            {
                Bind();
            }
        }

        private void OnComplaintClick()
        {
            // A selected other-goods material wins over the cylinder one; without either, the
            // complaint does not open.
            string material = !string.IsNullOrEmpty(SelectedNICCMatNum) ? SelectedNICCMatNum : SelectedICCMatNum;
            if (string.IsNullOrEmpty(material) || listAdapter == null)
            {
                return;
            }
            // Only the first selected barcode, up to its comma, goes to the dialog; with none
            // selected it is empty.
            var barcode = listAdapter.SelectionListICCBarcodes.FirstOrDefault()?.Split(',')[0] ?? string.Empty;
            var dialog = new reasonTripDialog();
            dialog.NewInstance(listAdapter, material, barcode, this);
            dialog.Cancelable = false;
            dialog.Show(CreateFragmentTransaction("DifotNDialog"), "DifotNDialog");
        }

        private void HideEditButtons()
        {
            // Invisible keeps the buttons' space in the bar; the batch icon is Gone and frees its
            // space.
            btnDelete.Visibility = ViewStates.Invisible;
            btnComplaint.Visibility = ViewStates.Invisible;
            btnInfo.Visibility = ViewStates.Invisible;
            btnBatchIcon.Visibility = ViewStates.Gone;
        }

        private Dictionary<int, int> BurgerMenu()
        {
            // Menu item id to its title string; all but About are handled below, and About goes to
            // the base handler.
            var menu = new Dictionary<int, int>
            {
                { Resource.Id.menu_add_icon, Resource.String.menu_addIcon },
                { Resource.Id.menu_navigate_to_customer_details, Resource.String.menu_CustomerDetails },
                { Resource.Id.menu_chngpurchaseordernum, Resource.String.menu_chngpurchaseordernum },
                { Resource.Id.menu_customer_holding, Resource.String.menu_customer_holding },
                { Resource.Id.menu_select_layout, Resource.String.menuSelectLayout },
                { Resource.Id.menu_printer_config, Resource.String.menuPrinterConfiguration },
                { Resource.Id.menu_reset_delivery, Resource.String.menu_reset_delivery },
                { Resource.Id.menu_about, Resource.String.menu_about }
            };
            return menu;
        }

        protected override async Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            switch (itemID)
            {
                case Resource.Id.menu_add_icon:
                    // Add material opens with no material preset.
                    ShowAddMaterial(string.Empty);
                    return true;
                case Resource.Id.menu_navigate_to_customer_details:
                    Finish(actionResultCode.SelectCustomer);
                    return true;
                case Resource.Id.menu_customer_holding:
                    Finish(actionResultCode.CustomerHolding);
                    return true;
                case Resource.Id.menu_select_layout:
                    // The layout screen lists the layouts of the type this context names: the delivery note's.
                    GetController().SetContext((int)actionResultCode.AdrLanguagePrint, "TripDeliveryNG");
                    Finish(actionResultCode.Activity_SelectPrintLayout);
                    return true;
                case Resource.Id.menu_printer_config:
                    Finish(actionResultCode.PrinterConfigurator);
                    return true;
                case Resource.Id.menu_chngpurchaseordernum:
                    // The scanner is paused until the dialog finishes; the current number comes
                    // from the purchase order screen's request 13.
                    DeregisterForBarcodes();
                    var order = await GetPurchaseOrderNumber();
                    var orderNumber = (order?.Data as Dictionary<string, object>)?[PurchaseOrderNumber] as string;
                    var fragment = ChangePurchaseOrderNumber.NewInstance(null, returnClicked, tripDelivery, orderNumber);
                    fragment.Cancelable = false;
                    fragment.OnFinished += (s, e) => RegisterForBarcodes();
                    fragment.Show(CreateFragmentTransaction("dialog"), "dialog");
                    return true;
                case Resource.Id.menu_reset_delivery:
                    ShowPopupYesNo(Resources.GetString(Resource.String.ResetMessage), async (s, e) =>
                    {
                        // After a reset the delivery is reloaded and the same side drawn again.
                        await Process(processAction.ProcessActionResetTripDelivery, new Dictionary<string, object> { { "DeliveryNumber", tripDelivery.delivery_number } });
                        await LoadDelivery();
                        ShowSection(returnClicked);
                    });
                    return true;
                default:
                    return await base.HandleBurgerMenuItemSelection(itemID);
            }
        }

        private FragmentTransaction CreateFragmentTransaction(string tag)
        {
            var transaction = FragmentManager.BeginTransaction();
            // A fragment already shown under the tag is removed, so the new dialog replaces an
            // earlier one with the same tag, and the transaction goes on the back stack under that
            // tag.
            var previous = FragmentManager.FindFragmentByTag(tag);
            if (previous != null)
            {
                transaction.Remove(previous);
            }
            transaction.AddToBackStack(tag);
            return transaction;
        }

        #endregion

        /// <summary>
        /// What confirming a non-ICC row did: the new rows and delivery, whether the quantity can
        /// still be changed, and the quantities for the group's total.
        /// </summary>
        public class ConfirmCheckResult
        {
            /// <summary>
            /// The rows and delivery after confirming, to replace what the caller holds.
            /// </summary>
            public List<TripDeliveryProcessingData> lstDeliveryProcessingData { get; set; }
            public Delivery TripDelivery { get; set; }
            /// <summary>
            /// True when unconfirming, so the quantity can be edited again.
            /// </summary>
            public bool QuantityEnabled { get; set; }
            /// <summary>
            /// True only when confirming found entered rows; ActualQuantity is then the stored plus
            /// entered total as invariant text.
            /// </summary>
            public bool SetData { get; set; }
            public string ActualQuantity { get; set; }
            /// <summary>
            /// Stored plus entered quantity of the material on that side, before anything was
            /// confirmed.
            /// </summary>
            public float PreviousQuantity { get; set; }
            public bool IsBatchManaged { get; set; }
            public bool SetToggleSwitch { get; set; }
            public bool IsBatchItem { get; set; }
            public bool DeleteActualItem { get; set; }
            public float NiccActualTotalCount { get; set; }
            public float NiccReturnActualTotalCount { get; set; }
        }
    }
}
