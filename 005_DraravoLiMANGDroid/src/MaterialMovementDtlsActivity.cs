/*
 * Runs one material movement screen. On start it asks the MaterialMovement controller to load the
 * movement type and to create and insert a header, whose id becomes MaterialMovementId. It then
 * collects ICC barcodes from the scanner or from a manual entry dialog. Each user action is packed
 * into a string-keyed dictionary with a "Mode" entry and sent to controller.ProcessUserEvent for
 * the Details view. ProcessResult then branches on the result code and Owner string to rebuild the
 * list, switch the Finalize and Delete buttons, ask yes/no questions or finish. lstICC,
 * lstInventoryType and lstICCDelete are kept in step with the adapter's SelectionListICC and
 * bEditableMode flag, which other classes reach through the internal accessors.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using Android.Support.Design.Widget;
using System.Collections.Generic;
using System.Linq;
using System;
using Android.Content;
using System.Threading.Tasks;
using static Draravo.LiMA_NG.LNGControllerFactory;
using static Draravo.LiMA_NG.Common.CommonBase;
using Android.Graphics;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using static Draravo.LiMA_NG.LNGControllerFactory.Controllers;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Portrait-only activity that is not a launcher entry; it ends through Finish with a result
    /// bundle that carries an IsMainMenu flag.
    /// </summary>
    [Activity(Label = "MaterialMovementDtlsActivity", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MaterialMovementDtlsActivity : LNGActivity
    {
        /// <summary>
        /// Id of the header stored by CreateMaterialMovement. It stays zero until that insert
        /// succeeds, and it is sent with the temp-inventory, finalize, delete, reset, cancel and
        /// AnswerYes requests.
        /// </summary>
        protected int MaterialMovementId;
        /// <summary>
        /// Barcode strings accepted in this session. They are passed as CurrentItems when a new
        /// barcode is validated, and their count feeds _iccTotalCount.
        /// </summary>
        protected List<string> lstICC = new List<string>();
        /// <summary>
        /// Selected barcodes gathered by PrcoessDelete and sent as Items in the DeleteItems
        /// request. The list is cleared after a successful delete, on leaving selection mode from
        /// back, and on reset or go-back.
        /// </summary>
        protected List<string> lstICCDelete = new List<string>();
        /// <summary>
        /// Rows that back the ListView adapter. A row is appended once the controller returns its
        /// InventoryItem and removed by exact barcode on delete.
        /// </summary>
        protected List<InventoryItem> lstInventoryType = new List<InventoryItem>();                //List for inventory data
        /// <summary>
        /// Rebuilt by BindListViewAdapter and holds the selection list and editable flag. It is
        /// null until the first bind, so the members that read it without a null check need the
        /// list to have been bound.
        /// </summary>
        protected MaterialMovementICCAdapter mmICCAdapter;
        protected ImageButton btnScan;
        /// <summary>
        /// Count of lstICC, refreshed from it after adds, deletes and resets. Each new adapter is
        /// built with it, and the header text shows it.
        /// </summary>
        protected int _iccTotalCount;
        /// <summary>
        /// Set from the MaterialMovementType in a LoadItem result.
        /// </summary>
        protected int materialMovementTypeId;
        protected TextView tvICCHeader, tvManullyAddBarcode;
        private ImageButton btnFinalize, btnDelete;
        /// <summary>
        /// Controller taken from the factory in OnCreate. Every business step of this screen goes
        /// through its ProcessUserEvent with the Details view.
        /// </summary>
        protected ILNGController controller;

        #region "CREATE MEMBERS"

        /// <summary>This is an event for Create method
        /// This method will call automatically when activity loads</summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {

            // Setup errors are only logged, so the activity stays open with whatever views were
            // wired before the failure.
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.MaterialMovementDtls);
                InitializeBurgerMenu(Resource.Id.burger_icon, Resource.Id.BurgerImageView, Resource.Id.LNGAppTitleImageView,
                    null);
                // The controller must be set before the click handlers can fire and before
                // DisplayMaterialMovementType and CreateMaterialMovement run, because all of them
                // call it.
                controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.MaterialMovement);

                tvManullyAddBarcode = FindViewById<TextView>(Resource.Id.tvManullyAddBarcode);
                tvManullyAddBarcode.SetText(Resource.String.Text_Enter_Ntu_Barcode_Text, TextView.BufferType.Normal);
                tvManullyAddBarcode.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                FloatingActionButton btnManual = FindViewById<FloatingActionButton>(Resource.Id.fab);
                // The floating button opens the manual ICC entry dialog instead of scanning.
                btnManual.Click += AddMaterialMovementManually_Click;

                btnScan = FindViewById<ImageButton>(Resource.Id.btnMoveMovementScan);
                btnScan.Enabled = true;
                // Hide this button if running on a device without a UI (dont't know if this ever occures for Android)
                btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                btnScan.Click += (s, e) => { Scan(); };

                btnFinalize = FindViewById<ImageButton>(Resource.Id.btnMoveMovementDtlsFinalize);
                btnFinalize.Click += OnFinalizeClick;

                btnDelete = FindViewById<ImageButton>(Resource.Id.btnDelete);
                btnDelete.Click += OnDeleteClick;

                tvICCHeader = FindViewById<TextView>(Resource.Id.tvMaterialmovementDetails);
                // On a new activity the count still holds its field default of zero. This branch
                // therefore sets the empty state: a plain ICC header, the manual-entry hint in
                // light grey, Finalize shown and Delete hidden.
                if (_iccTotalCount == 0)
                {
                    tvICCHeader.SetText("ICC ", TextView.BufferType.Normal);
                    tvManullyAddBarcode.Visibility = ViewStates.Visible;
                    tvManullyAddBarcode.SetTextColor(ColorCodes.LightGery);
                    btnFinalize.Visibility = ViewStates.Visible;
                    btnDelete.Visibility = ViewStates.Gone;
                }

                var parent = FindViewById<LinearLayout>(Resource.Id.llMaterialMovement);
                parent.SetBackgroundColor(ColorCodes.DarkGrey);
                // Both calls are async void and are not awaited, so the type load and the header
                // creation run alongside the rest of startup. MaterialMovementId stays zero until
                // the insert in CreateMaterialMovement completes.
                DisplayMaterialMovementType();
                CreateMaterialMovement();

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        /// <summary>
        /// Sends the header id and the current count with FinalizeItem. ProcessResult ends the
        /// activity only for IsFinished with Owner "Finalize"; any other answer leaves the screen
        /// open unless it matches another branch there.
        /// </summary>
        async void OnFinalizeClick(object sender, EventArgs e)
        {
            Dictionary<string, object> input = new Dictionary<string, object>
            {
                { "Mode", "Barcodes" },
                { "MaterialMovementId", MaterialMovementId },
                { "TotalItems", _iccTotalCount }
            };

            var result = await controller.ProcessUserEvent(
                (int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.FinalizeItem, input);
            ProcessResult(result);
        }

        /// <summary>
        /// Asks the controller to validate deleting the selected items. A Success with Owner
        /// "ValidateItemForDelete" returns as a yes/no prompt whose yes runs PrcoessDelete.
        /// mmICCAdapter must already be bound, because its selection count is read here.
        /// </summary>
        async void OnDeleteClick(object sender, EventArgs e)
        {
            Dictionary<string, object> input = new Dictionary<string, object>
            {
                { "Mode", MaterialMovementController.Owner.CONFIRM },
                { "ItemCount", mmICCAdapter.SelectionListICC.Count }
            };

            var result = await controller.ProcessUserEvent(
                (int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.UIValidation, input);
            ProcessResult(result);
        }

        /// <summary>
        /// Validates a typed barcode against the barcodes already in lstICC but does not add it.
        /// Exceptions are turned into an Error result with the message as Data and Owner "Error",
        /// so the caller gets a result object instead of an exception.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateBarcode(string barcode)
        {
            try
            {
                Dictionary<string, object> input = new Dictionary<string, object>
                {
                    { "Mode", MaterialMovementController.Owner.BARCODE },
                    { "Barcode", barcode },
                    { "CurrentItems", lstICC }
                };

                var result = await controller.ProcessUserEvent(
                    (int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.ValidateItem, input);
                return result;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.Error,
                    Data = ex.Message,
                    Owner = "Error"
                };
            }
        }

        /// <summary>
        /// This method to create a material movement
        /// </summary>
        protected async void CreateMaterialMovement()
        {
            // Create headerdata 
            Dictionary<string, object> input = new Dictionary<string, object>
            {
                    {"Mode",MaterialMovementController.Owner.CREATE},
            };
            // Header creation takes two steps. The first CreateItem call, with Mode CREATE,
            // returns a MaterialMovement object, and the second, with Mode INSERT, stores it. Only
            // when both succeed is its id kept in MaterialMovementId; otherwise the id stays zero
            // and nothing is shown to the user.
            LNGControllerResult result = await controller.ProcessUserEvent((int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.CreateItem, input);
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                MaterialMovement materialMovement = result.Data as MaterialMovement;

                //SaveHeaderData
                Dictionary<string, object> input1 = new Dictionary<string, object>
                {
                    { "Mode", MaterialMovementController.Owner.INSERT },
                    { "Items", materialMovement }
                };

                LNGControllerResult result1 = await controller.ProcessUserEvent((int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.CreateItem, input1);
                if (result1.Result == LNGControllerResult.ResultCode.Success)
                {
                    MaterialMovementId = materialMovement.id;
                }
            }
        }

        /// <summary>
        /// This method to Delete from the list
        /// </summary>
        protected async void PrcoessDelete()
        {
            try
            {

                // With nothing selected, the method sends no request and changes nothing.
                if (mmICCAdapter.SelectionListICC.Count != 0)
                {

                    // The loop runs over a copy because matching entries are removed from lstICC
                    // inside it; removing from the list being enumerated would throw
                    // InvalidOperationException.
                    List<string> lstTempICC = new List<string>(lstICC);
                    foreach (string selectedMaterial in mmICCAdapter.SelectionListICC)
                    {
                        foreach (string stICC in lstTempICC)
                        {
                            // Matching is by substring. Each stored barcode that contains the
                            // selected text is removed, and the selected text is added to
                            // lstICCDelete once per match. Example: selecting "123" with "A123"
                            // and "123" stored removes both and adds "123" twice.
                            if (stICC.Contains(selectedMaterial))
                            {
                                lstICC.Remove(stICC);
                                lstICCDelete.Add(selectedMaterial);
                                // Inventory rows are matched on exact barcode equality, unlike the
                                // substring test above.
                                lstInventoryType.RemoveAll(x => x.barcode == selectedMaterial);
                            }
                        }
                    }

                    // Selection mode is switched off before the request. The list, header and
                    // buttons are rebuilt in ProcessResult when the controller answers Success
                    // with Owner "DeleteBarcodes".
                    mmICCAdapter.bEditableMode = false;
                    lstTempICC.Clear();
                    // Create headerdata 
                    Dictionary<string, object> input = new Dictionary<string, object>
                    {
                            {"Mode", "Barcodes"},
                            {"Items", lstICCDelete},
                            {"MaterialMovementId",MaterialMovementId}
                    };

                    LNGControllerResult result = await controller.ProcessUserEvent((int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.DeleteItems, input);
                    ProcessResult(result);

                    input.Clear();
                }
            }
            catch (Exception ex)
            {
                 NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Replaces the adapter with a new one over lstInventoryType and the current count. Any
        /// selection or editable state held by the old adapter is discarded, which is how the back
        /// and toolbar handlers leave selection mode.
        /// </summary>
        private void BindListViewAdapter()
        {
            ListView mListView = FindViewById<ListView>(Resource.Id.mListViewItems);
            mmICCAdapter = new MaterialMovementICCAdapter(this, lstInventoryType, _iccTotalCount);
            mListView.Adapter = mmICCAdapter;
        }

        #endregion

        /// <summary>
        /// Checks a barcode and its confirmation entry with UIValidation. input must hold both the
        /// "Barcode" and "ConfirmBarcode" keys, or the indexer throws KeyNotFoundException. Values
        /// that are not strings become null through the as cast.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateUserInput(Dictionary<string, object> input)
        {
            Dictionary<string, object> validationInput = new Dictionary<string, object>
            {
                { "Mode", MaterialMovementController.Owner.BARCODE },
                { "Barcode", input["Barcode"] as string },
                { "ConfirmBarcode", input["ConfirmBarcode"] as string }
            };

            LNGControllerResult vResult = await controller.ProcessUserEvent(
                (int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.UIValidation, validationInput);

            return vResult;
        }

        /// <summary>
        /// Handles one scanned code. The controller checks it against lstICC with ProcessItem, and
        /// an Error result shows its message. Only a Success with non-empty string Data adds the
        /// barcode and continues scanning; a Success with null or empty Data does nothing.
        /// </summary>
        protected virtual async void processScannedData(LNGBarcode barcode)
        {
            try
            {
                Dictionary<string, object> input = new Dictionary<string, object>
                {
                    { "Mode", MaterialMovementController.Owner.BARCODE },
                    { "Barcode", barcode.Content },
                    { "GTIN", barcode.IsGTIN },
                    { "CurrentItems", lstICC }
                };
                LNGControllerResult vResult = await controller.ProcessUserEvent(
                    (int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.ProcessItem, input);
                if (vResult.Result == LNGControllerResult.ResultCode.Error)
                {
                    ShowPopupOk(vResult.Data as string);
                    return;
                }

                if ((vResult.Result == LNGControllerResult.ResultCode.Success) && (!string.IsNullOrEmpty((vResult.Data as string))))
                {
                    // A scanned code is added as one ICC item with isScanned set to 1.
                    ProcessDisplayData(barcode.Content, "1", 1);
                    ContinueWithBarcodeScanning();
                }
            }
            catch (Business.BarcodeValidationException ex)
            {
                // Validation messages are shown to the user, while other exceptions are only
                // logged.
                ShowPopupOk(ex.Message);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Adds the barcode to lstICC and raises the count before the inventory item is requested,
        /// so the header count set later in ProcessResult already includes it. A null barcode is
        /// ignored.
        /// </summary>
        public void ProcessDisplayData(string barcode, string matQty, int isScanned)
        {
            try
            {
                if (barcode != null)
                {
                    lstICC.Add(barcode);
                    _iccTotalCount = lstICC.Count();
                    // This call is not awaited, so the method returns before the inventory row
                    // exists. The row is added to lstInventoryType after the controller replies.
                    SetMaterialMovementItem(barcode, 1, 1, isScanned, 0);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }


        /// <summary>
        /// This method to Add Barcodes to List
        /// </summary>
        public async void SetMaterialMovementItem(string barcode, int icc, int quantity, int isScanned, int isTempTag)
        {
            try
            {
                // First creates a temporary inventory item tied to the current header, then sends
                // it with Mode INVENTORY. A Success with Owner "Inventory" rebinds the list. A
                // null item means the creation failed, and then nothing is added or sent.
                InventoryItem inventoryItem = await SetInventoryItem(barcode, icc, quantity, isScanned, 0, MaterialMovementId);
                if (inventoryItem != null)
                {
                    // The row is added locally before the controller is asked to store it, so it
                    // stays in the list whatever that request returns.
                    lstInventoryType.Add(inventoryItem);
                    // Create headerdata 
                    Dictionary<string, object> input = new Dictionary<string, object>
                    {
                            {"Mode",MaterialMovementController.Owner.INVENTORY},
                            {"InventoryData",inventoryItem}
                    };
                    LNGControllerResult result = await controller.ProcessUserEvent((int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.CreateItem, input);
                    ProcessResult(result);
                    input.Clear();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        /// <summary>
        /// Builds the TEMPINVENTORY request with MaterialId 0 and empty material number, text and
        /// batch. It returns the InventoryItem from a Success result, or null for any other code or
        /// for Data of another type.
        /// </summary>
        private async Task<InventoryItem> SetInventoryItem(string barcode, int icc, int quantity, int isScanned, int isTempTag, int mmId)
        {

            InventoryItem invList = null;
            // Create headerdata 
            Dictionary<string, object> input = new Dictionary<string, object>
            {
                    {"Mode",MaterialMovementController.Owner.TEMPINVENTORY},
                    {"MaterialMovementId",mmId},
                    {"MaterialId", 0},
                    {"IsICC", icc},
                    {"Quantity", quantity},
                    {"Barcode",barcode},
                    {"IsScanned",isScanned},
                    {"IsTempTag", isTempTag},
                    { "MaterialNumber", string.Empty },
                    { "MaterialText", string.Empty },
                    { "Batch", string.Empty }
            };

            LNGControllerResult result = await controller.ProcessUserEvent(
                (int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.CreateItem, input);
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                invList = result.Data as InventoryItem;
            }
            return invList;
        }


        /// <summary>
        /// Scanner events are switched off while the manual entry dialog is open, so scans cannot
        /// add items behind it. The dialog's OnFinished event switches them back on.
        /// </summary>
        protected void AddMaterialMovementManually_Click(object sender, EventArgs e)
        {
            try
            {
                DeregisterForBarcodes();
                FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
                // Any earlier fragment under the "dialog" tag is removed in the same transaction,
                // so only one entry dialog is shown.
                Android.App.Fragment previous = FragmentManager.FindFragmentByTag("dialog");
                if (previous != null)
                {
                    fragmentTransaction.Remove(previous);
                }
                fragmentTransaction.AddToBackStack("dailog");
                //create an instance of the dialog
                MaterialMovementEnterICCManually materialMovementEnterICCManually = MaterialMovementEnterICCManually.NewInstance(this, null);
                // The dialog cannot be dismissed by back or by an outside tap, so re-registering
                // the scanner depends on OnFinished being raised.
                materialMovementEnterICCManually.Cancelable = false;
                materialMovementEnterICCManually.Show(fragmentTransaction, "dialog");

                materialMovementEnterICCManually.OnFinished += (s, args) =>
                {
                    RegisterForBarcodes();
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Sends Load with null input. A Success with Owner "LoadItem" carries the
        /// MaterialMovementType that fills the type label.
        /// </summary>
        protected async void DisplayMaterialMovementType()
        {
            var result = await controller.ProcessUserEvent((int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.Load, null);
            ProcessResult(result);
            
        }
        /// <summary>
        /// This method will reset the whole activity
        /// </summary>
        protected async Task ResetMaterialMovement()
        {
            try
            {
                // A new adapter is created here but not attached to the ListView. SelectionListIcc
                // below is therefore read from this new adapter, not from the one that is showing.
                mmICCAdapter = new MaterialMovementICCAdapter(this, lstInventoryType, _iccTotalCount);
                Dictionary<string, object> input = new Dictionary<string, object>
                {
                        {"Mode",MaterialMovementController.Owner.RESET},
                        {"ListIccCount",lstICC.Count},
                        {"SelectionListIcc", mmICCAdapter.SelectionListICC.Count}
                };

                // Sends UIValidation with Mode RESET. A Success with Owner "ValidateItemForReset"
                // returns as a yes/no prompt whose yes runs PrcoessReset.
                LNGControllerResult result = await controller.ProcessUserEvent(
                    (int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.UIValidation, input);
                ProcessResult(result);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }


        /// <summary>
        /// Sends the reset through DeleteItems only when barcodes exist; with an empty lstICC
        /// nothing is sent and no local state changes. A Success with Owner "Reset" clears every
        /// list and rebinds in ProcessResult.
        /// </summary>
        protected async Task PrcoessReset()
        {
            try
            {
                if (lstICC.Count > 0)
                {
                    // Create updatedata 
                    Dictionary<string, object> input = new Dictionary<string, object>
                    {
                            {"Mode", "Reset"},
                            {"MaterialMovementId",MaterialMovementId}
                    };

                    LNGControllerResult result = await controller.ProcessUserEvent((int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.DeleteItems, input);
                    ProcessResult(result);

                    input.Clear();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Back first leaves selection mode if it is on. Selections and pending deletes are
        /// dropped, the count is taken from lstICC and the adapter is rebuilt. Otherwise the cancel
        /// flow in ProcessSwitchToActivity runs.
        /// </summary>
        public override async void OnBackPressed()
        {
            try
            {
                if (mmICCAdapter != null && mmICCAdapter.bEditableMode == true)
                {
                    mmICCAdapter.bEditableMode = false;
                    mmICCAdapter.SelectionListICC.Clear();
                    lstICCDelete.Clear();
                    _iccTotalCount = lstICC.Count;
                    BindListViewAdapter();
                    // Puts the burger icon back on the toolbar's home button.
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_MenuBurger);
                    btnFinalize.Visibility = ViewStates.Visible;
                    btnDelete.Visibility = ViewStates.Gone;
                }
                else
                {
                    await ProcessSwitchToActivity();
                    // Only this path unregisters the scanner; the selection-mode exit above
                    // keeps it, as the screen stays open.
                    DeregisterForBarcodes();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        /// <summary>
        /// Sends the item count and header id with Cancel. ShowMessage shows the text as a yes/no
        /// prompt whose yes runs PrcoessGoBack. IsFinished ends the activity at once. Other result
        /// codes leave the screen open.
        /// </summary>
        protected async Task ProcessSwitchToActivity()
        {
            Dictionary<string, int> input = new Dictionary<string, int>()
                {
                    { "ItemsCount", lstICC.Count },
                    { "MaterialMovementId", MaterialMovementId }
                };

            var result = await controller.ProcessUserEvent((int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.Cancel, input);

            if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                ShowPopupYesNo(result.Data as string,
                    (s, e) =>
                    {
                        PrcoessGoBack();
                    });
            }

            else if (result.Result == LNGControllerResult.ResultCode.IsFinished)
            {
                LNGActivityResultBundle output = LNGActivityResultBundle.Create(null);
                // Data must be a bool here; any other value makes the cast throw, and the
                // exception reaches the catch in OnBackPressed.
                output["IsMainMenu"] = ((bool)result.Data).ToString();
                // return to the main menu
                Finish(actionResultCode.SUCCESS, output);
            }
        }

        /// <summary>
        /// Clears every local list, the selection and the editable flag, then sends AnswerYes with
        /// the header id; the activity ends if the controller answers IsFinished. With an empty
        /// lstICC it does nothing and the activity stays open.
        /// </summary>
        private async void PrcoessGoBack()
        {
            try
            {
                
                if (new List<string>(lstICC).Count > 0)
                {
                    lstICC.Clear();
                    lstICCDelete.Clear();
                    _iccTotalCount = lstICC.Count;
                    lstInventoryType.Clear();
                    mmICCAdapter.SelectionListICC.Clear();
                    mmICCAdapter.bEditableMode = false;
                    // Create headerdata 
                    Dictionary<string, int> input = new Dictionary<string, int>(){
                            {"MaterialMovementId",MaterialMovementId}};

                    var result = await controller.ProcessUserEvent((int)MaterialMovementController.Views.Details, (int)MaterialMovementController.UserEvents.AnswerYes, input);

                    if (result.Result == LNGControllerResult.ResultCode.IsFinished)
                    {
                        LNGActivityResultBundle output = LNGActivityResultBundle.Create(null);
                        output["IsMainMenu"] = ((bool)result.Data).ToString();
                        // return to the main menu
                        Finish(actionResultCode.SUCCESS, output);
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Scanner callbacks are moved to the UI thread because processScannedData changes
                // views and the shared lists. The try here only covers posting that work, since
                // processScannedData is async void and has its own handler.
                RunOnUiThread(() =>
                {
                    processScannedData(barcode);
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Handles every controller result in one place. Success is routed by Owner to list
        /// rebuilds or yes/no prompts. ShowMessage with Owner "ValidateItem" shows a plain message,
        /// and IsFinished with Owner "Finalize" ends the activity. Other owners and result codes
        /// are ignored, so callers can pass any result here.
        /// </summary>
        protected void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                if (result.Owner == "DeleteBarcodes")
                {
                    // After a delete, the count is taken from the trimmed lstICC and the adapter
                    // is rebuilt, then the header shows either the count or the empty state.
                    // Example: with 3 barcodes and 1 deleted, the header shows the Text_Unit_Count
                    // string followed by 2.
                    _iccTotalCount = lstICC.Count();
                    BindListViewAdapter();
                    if(_iccTotalCount > 0)
                    {
                        tvICCHeader.SetText(Resources.GetString(Resource.String.Text_Unit_Count) + _iccTotalCount.ToString(), TextView.BufferType.Normal);
                        tvManullyAddBarcode.Visibility = ViewStates.Gone;
                        btnDelete.Visibility = ViewStates.Gone;
                        btnFinalize.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        tvICCHeader.SetText(Resources.GetString(Resource.String.Text_Unit_Count), TextView.BufferType.Normal);
                        tvManullyAddBarcode.Visibility = ViewStates.Visible;
                        btnDelete.Visibility = ViewStates.Gone;
                        btnFinalize.Visibility = ViewStates.Visible;
                    }
                    
                    // Pending deletes and the selection are cleared after the rebind, so the
                    // selection cleared is the one on the new adapter.
                    lstICCDelete.Clear();
                    mmICCAdapter.SelectionListICC.Clear();
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_MenuBurger);

                }
                else if (result.Owner == "Reset")
                {
                    // The lists are cleared before the rebind, so the new adapter starts empty.
                    // The count is then zero, so the empty-state branch below runs.
                    lstICC.Clear();
                    lstICCDelete.Clear();
                    _iccTotalCount = lstICC.Count;
                    lstInventoryType.Clear();
                    BindListViewAdapter();
                    mmICCAdapter.SelectionListICC.Clear();
                    mmICCAdapter.bEditableMode = false;

                    if (_iccTotalCount == 0)
                    {
                        tvICCHeader.SetText(Resources.GetString(Resource.String.Text_Units), TextView.BufferType.Normal);
                        tvManullyAddBarcode.Visibility = ViewStates.Visible;
                        tvManullyAddBarcode.SetTextColor(ColorCodes.LightGery);
                        btnDelete.Visibility = ViewStates.Gone;
                        btnFinalize.Visibility = ViewStates.Visible;
                    }
                }
                else if (result.Owner == "Inventory")
                {
                    // ProcessDisplayData already raised the count before the item request, so the
                    // header shows the new total. With a count of zero, the header and buttons are
                    // left as they are.
                    BindListViewAdapter();
                    if (_iccTotalCount > 0)
                    {
                        tvICCHeader.SetText(Resources.GetString(Resource.String.Text_Unit_Count) + _iccTotalCount.ToString(), TextView.BufferType.Normal);
                        tvManullyAddBarcode.Visibility = ViewStates.Gone;
                        btnDelete.Visibility = ViewStates.Gone;
                        btnFinalize.Visibility = ViewStates.Visible;

                    }
                }
                else if (result.Owner == "LoadItem")
                {
                    MaterialMovementType mMovementType = result.Data as MaterialMovementType;
                    if (mMovementType != null)
                    {
                        Typeface boldDraravoFont = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/LINDEDAXOMED.TTF");
                        TextView materialType = FindViewById<TextView>(Resource.Id.actMaterialType);

                        // The label_translation_key value is shown as it is, without a resource
                        // lookup.
                        string typeText = mMovementType.label_translation_key;
                        materialMovementTypeId = mMovementType.id;
                        materialType.SetText(typeText, TextView.BufferType.Normal);
                        materialType.Typeface = boldDraravoFont;
                    }
                }
                else if (result.Owner == "ValidateItemForReset")
                {
                    // dlg is declared before the call so the yes handler can close its own dialog;
                    // the reset starts only after that dismissal.
                    Android.App.AlertDialog dlg = null;
                    dlg = ShowPopupYesNo(result.Data as string,
                    async (s, e) =>
                    {
                        DismissDialog(dlg);
                        await PrcoessReset();
                    });
                }
                else if (result.Owner == "ValidateItemForDelete")
                {
                    // Uses the same pattern for delete. PrcoessDelete is async void, so it is
                    // started and not waited for.
                    Android.App.AlertDialog dlg = null;
                    dlg = ShowPopupYesNo(result.Data as string,
                    (s, e) =>
                    {
                        DismissDialog(dlg);
                        PrcoessDelete();

                    });
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                // Only messages with Owner "ValidateItem" are shown; ShowMessage results with any
                // other owner are ignored.
                if (result.Owner == "ValidateItem")
                {
                    ShowPopupOk(result.Data as string);
                }
            }

            else if (result.Result == LNGControllerResult.ResultCode.IsFinished)
            {
                // The scanner is unregistered before finishing, so scans stop reaching this
                // activity once it closes.
                if (result.Owner == "Finalize")
                {
                    DeregisterForBarcodes();
                    LNGActivityResultBundle output = LNGActivityResultBundle.Create(null);
                    output["IsMainMenu"] = ((bool)result.Data).ToString();
                    // return to the main menu
                    Finish(actionResultCode.SUCCESS, output);
                }
            }
        }

        /// <summary>
        /// These accessors let other classes switch the button row and the selection mode. The mode
        /// and selection accessors below need mmICCAdapter to be bound.
        /// </summary>
        internal void SetFinalizeBtnVisibility(ViewStates visibility)
        {
            btnFinalize.Visibility = visibility;
        }

        internal void SetDeleteBtnVisibility(ViewStates visibility)
        {
            btnDelete.Visibility = visibility;
        }

        internal bool IsEditableMode()
        {
            return mmICCAdapter.bEditableMode;
        }

        internal void SetEditableMode(bool editableMode)
        {
            mmICCAdapter.bEditableMode = editableMode;
        }

        internal List<string> GetSelectionListICC()
        {
            return mmICCAdapter.SelectionListICC;
        }

        /// <summary>
        /// Opts this screen into the barcode scanning handled by the base activity.
        /// </summary>
        protected override bool BarcodeScannerEnabled() => true;

        /// <summary>
        /// Handles Items selected from the burger menu
        /// </summary>
        protected override async Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            // Settings opens the about box, and the reset entry starts the reset confirmation;
            // every other id goes to the base handler.
            switch (itemID)
            {
                case Resource.Id.miSettings:
                    ShowAboutBox();
                    return true;
                case Resource.Id.miMaterialMovement_Reset:
                    await ResetMaterialMovement();
                    return true;
                default:
                    return await base.HandleBurgerMenuItemSelection(itemID);
            }
        }

        /// <summary>
        /// The toolbar home button acts like back in selection mode: it clears the selection and
        /// rebinds. Unlike OnBackPressed it keeps lstICCDelete, does not refresh _iccTotalCount,
        /// and resets the buttons only when items exist.
        /// </summary>
        protected override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            try
            {
                if (mmICCAdapter != null && mmICCAdapter.bEditableMode == true)
                {
                    mmICCAdapter.bEditableMode = false;
                    mmICCAdapter.SelectionListICC.Clear();
                    BindListViewAdapter();
                    if (_iccTotalCount > 0)
                    {
                        btnDelete.Visibility = ViewStates.Gone;
                        btnFinalize.Visibility = ViewStates.Visible;
                    }
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_MenuBurger);
                }
                else
                {
                    base.ToolBar_NavigationOnClick(sender, e);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
