/*
 * Runs one shipment-control screen on Android. The screen shows the shipment's items in an
 * expandable list with an ICC group and a NICC group, and keeps a running count for each stock
 * type in the text of three radio buttons. Every scan, manual add, delete, status change, reset
 * and finalize goes through one controller as a numbered user event. Startup waits for the
 * controller's interaction data to fill the item lists, totals and shipment data before the list
 * adapter is built. Most controller results come back to ProcessResult, which switches on the
 * result code and the Owner string. The fields lstICC, lstNICC, shipmentData, totalCount and
 * expandedGroup are the state these paths share, and they are refreshed or rebuilt after each
 * change.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using Android.Support.Design.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using static Draravo.LiMA_NG.Common.CommonBase;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Keeps the screen in portrait orientation. MainLauncher is false, so this screen is reached
    /// only from another screen, never from the launcher.
    /// </summary>
    [Activity(Label = "ShipmentControlProcessingActivity", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ShipmentControlProcessingActivity : LNGActivity
    {
        /// <summary>
        /// These buttons are public, so code holding this activity can reach them. btn_Delete
        /// starts hidden, and CanelEditMode hides it again.
        /// </summary>
        public ImageButton btn_Delete, btn_Finalze;
        /// <summary>
        /// flowType is the shipment type read at startup. It picks the default stock type and is
        /// sent with scans, online checks and manual NICC saves. supQty goes out as SupplyQuantity,
        /// and shipmentNumber is appended to the screen title.
        /// </summary>
        string flowType = string.Empty, supQty = string.Empty, shipmentNumber = string.Empty;
        private RadioGroup rg_StockType;
        /// <summary>
        /// The bold font is loaded from the app assets when the activity object is constructed,
        /// before OnCreate runs.
        /// </summary>
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        private ShipmentControlListAdapter listAdapter;
        ExpandableListView expListView;
        ImageButton btn_Scan;
        /// <summary>
        /// Every user event and context read on this screen goes through this single controller
        /// instance, which is obtained from the factory at construction.
        /// </summary>
        ILNGController shipmentControlContoller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.ShipmentControl);
        /// <summary>
        /// This holds the current stock type. It keeps its default value until InitializeSCDetails
        /// sets Full or Empty, and after that it follows the checked radio button.
        /// </summary>
        StockType stockType;
        /// <summary>
        /// This is the controller's shipment object. LoadShipmentData reassigns it from the
        /// controller context after events that may change items.
        /// </summary>
        ShipmentInventory shipmentData;
        /// <summary>
        /// Item rows are held as strings. In lstNICC each row is comma-separated, and its third
        /// field parses as a float quantity that SetAdapter sums. Both lists are replaced whole by
        /// the lists the controller returns.
        /// </summary>
        List<string> lstICC, lstNICC;
        /// <summary>
        /// totalCount is the running total: 1 for each ICC item, plus the quantity of each NICC
        /// item, minus deleted quantities. initialTotalQuantity is the value at startup, and
        /// OnBackPressed asks to save only when the two differ. Both are nullable because they
        /// arrive from the controller as float?.
        /// </summary>
        float? totalCount = 0, initialTotalQuantity = 0;
        /// <summary>
        /// Default enum numbering makes Icc 0 and Nicc 1. Convert.ToInt16(expandedGroup) therefore
        /// gives the list group index, and a GroupPosition casts straight back to this enum.
        /// </summary>
        enum Expanded { Icc, Nicc }

        /// <summary>
        /// This screen as ShipmentControlController's view.
        /// </summary>
        enum ShipmentControlProcessingScreenState
        {
            /// <summary>
            /// This controller view id is the first argument of every ProcessUserEvent and
            /// GetContext call made from this screen.
            /// </summary>
            Context = (int)ShipmentControlController.Views.ShipmentControlProcessing
        }

        /// <summary>
        /// The events this screen sends, as the controller's user events.
        /// </summary>
        enum ShipmentControlProcessingUserEvents
        {
            /// <summary>
            /// Each member is only a local name for a controller event number, and casting it gives
            /// the int passed to ProcessUserEvent. The local names often differ from the
            /// controller's names, so the right-hand side identifies the handler.
            /// </summary>
            ParametersForUpdateControls = (int)ShipmentControlController.UserEvents.GetDataforAddICCManual,
            ScannedData = (int)ShipmentControlController.UserEvents.Submit,
            SaveScannedShipmentData = (int)ShipmentControlController.UserEvents.DisplayScannedData,
            FinalizeShipment = (int)ShipmentControlController.UserEvents.SaveTransactionBeforeExit,
            CreateShipmentItem = (int)ShipmentControlController.UserEvents.CreateItems,
            UpdateUOM = (int)ShipmentControlController.UserEvents.UpdateUOM,
            OnUpdateShipmentItem = (int)ShipmentControlController.UserEvents.UpdateItems,
            DeleteICCItems = (int)ShipmentControlController.UserEvents.DeleteIccItems,
            DeleteNICCItems = (int)ShipmentControlController.UserEvents.DeleteNiccItems,
            /// <summary>
            /// DeleteManualEntry and DeleteNICCItems carry the same controller event number. Only
            /// the dictionary keys sent with each one differ.
            /// </summary>
            DeleteManualEntry = (int)ShipmentControlController.UserEvents.DeleteNiccItems,
            ResetShipmentControl = (int)ShipmentControlController.UserEvents.ResetData,
            DeleteShipment = (int)ShipmentControlController.UserEvents.DeleteShipmentControl,
            SaveShipmentData = (int)ShipmentControlController.UserEvents.DisplayData,
            GetInputType = (int)ShipmentControlController.UserEvents.GetMaterialType,
            /// <summary>
            /// UpdateQuantityAfterKeyboard and UpdateSCQuantityNICC share one event number too.
            /// SetData sends newQty and oldQty with it, while UpdateQuantity sends Quantity and
            /// status.
            /// </summary>
            UpdateQuantityAfterKeyboard = (int)ShipmentControlController.UserEvents.UpdateQuantity,
            UpdateSCQuantityNICC = (int)ShipmentControlController.UserEvents.UpdateQuantity,
            UpdateItemStatus = (int)ShipmentControlController.UserEvents.UpdateItemStatus,
            ValidateOnlineBarcode = (int)ShipmentControlController.UserEvents.ValidateOnlineContainerCheck,
            ProcessOnlineContainerCheck = (int)ShipmentControlController.UserEvents.ProcessOnlineContainerCheck,
            SaveICC = (int)ShipmentControlController.UserEvents.SaveICC,
            ValidateICCMaterial = (int)ShipmentControlController.UserEvents.AddMaterial,
            ValidateBarcode = (int)ShipmentControlController.UserEvents.ValidateBarcodeforAddICCManual,
            ValidateNiccHGMaterial = (int)ShipmentControlController.UserEvents.ValidateNiccHGMaterial,
            SaveNICCManualData = (int)ShipmentControlController.UserEvents.SaveNICC,
            InsertUnknownMaterial = (int)ShipmentControlController.UserEvents.SaveUnknown
        }
        /// <summary>
        /// This is the group currently open. Selection clearing, the target of the manual-add
        /// button and the ExpandedGroup value sent to the controller all follow it.
        /// </summary>
        Expanded expandedGroup;

        FloatingActionButton fabManualAdd;
        /// <summary>
        /// This holds the yes/no dialog last opened through the field. CancelDialog dismisses it
        /// and sets it to null, so CancelDialog needs this field to be set.
        /// </summary>
        AlertDialog dialog;
        /// <summary>
        /// This is the progress dialog shown while a scanned barcode is validated.
        /// processScannedBarcode shows it and hides it in its finally block.
        /// </summary>
        ProgressDialog progressDialog;
        /// <summary>
        /// OnCreate is async void, so Android continues the activity lifecycle once the await on
        /// InitializeSCDetails yields. The list view and adapter are set only after the controller
        /// data arrives. Any exception in the sequence is logged and swallowed, and the screen
        /// stays as far as it got.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // A window feature has to be requested before any content is set, so this call
                // comes before SetContentView.
                RequestWindowFeature(WindowFeatures.NoTitle);

                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.ShipmentControlDetails);
                InitializeBurgerMenu(Resource.Id.ShipmentControlDetailsDrawerLayout, Resource.Id.tb_ShipmentControlDetailsToolbar, Resource.Id.axdShipmentControlDetailsDrawerMenu);

                TextView tvScreenTitle = FindViewById<TextView>(Resource.Id.tv_ScreenTitle);
                tvScreenTitle.Typeface = customFontTypeMed;

                btn_Finalze = FindViewById<ImageButton>(Resource.Id.btn_Finalize);
                btn_Finalze.Click += Finalize_Click;

                btn_Scan = FindViewById<ImageButton>(Resource.Id.btn_ShipmentControlDetails_ScanContainer);
                // The on-screen scan button is shown only when the scanner reports a UI. Invisible
                // still keeps its space in the layout, unlike Gone.
                btn_Scan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                btn_Scan.Click += ((s, e) => Scan());

                fabManualAdd = FindViewById<FloatingActionButton>(Resource.Id.fab_ManualAdd);
                fabManualAdd.Click += FloatingButton_Click;

                rg_StockType = FindViewById<RadioGroup>(Resource.Id.rgStockType);
                // The handler is attached before InitializeSCDetails checks a default radio
                // button, so that programmatic check also runs StockType_CheckChange.
                rg_StockType.CheckedChange += StockType_CheckChange;

                btn_Delete = FindViewById<ImageButton>(Resource.Id.btn_ShipmentControlDetails_Delete);
                btn_Delete.Visibility = ViewStates.Gone;

                btn_Delete.Click += Delete_Click;
                // This await fills supQty, both item lists, the totals, shipmentData,
                // shipmentNumber and flowType. The title and SetAdapter below read these values,
                // so they must come after it.
                await InitializeSCDetails();

                tvScreenTitle.Text = Resources.GetString(Resource.String.titleShipmentControl) + " - " + shipmentNumber;
                // The ICC group is the one opened first.
                expandedGroup = Expanded.Icc;
                expListView = FindViewById<ExpandableListView>(Resource.Id.elv_ShipmentControlProcessed);
                SetAdapter();
                // This places the group arrow 100 pixels in from the right edge. Before the first
                // layout the view's Right and Width can still be zero, so OnWindowFocusChanged
                // repeats the call.
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);

                // The expand and collapse handlers are attached after SetAdapter has already
                // expanded the first group, so that initial expansion does not run the expand
                // handler.
                ManageGroupExpandCollapse();
            }
            catch (Exception ex)
            {
                // Failures anywhere in startup only reach the log; the user sees no message.
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// A confirmation is asked for only when at least one ICC or NICC row is selected. With
        /// nothing selected, the tap does nothing.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            if (listAdapter.selectionListICC.Count != 0 || listAdapter.selectionListNICC.Count != 0)
            {
                dialog = ShowPopupYesNo(Resource.String.alertDialogDelete, new EventHandler(ProcessDelete), new EventHandler(CancelDialog));
            }
        }

        /// <summary>
        /// ICC and NICC selections are sent as two separate controller events, ICC first. When both
        /// groups have selections, both results are processed in turn before the progress bar and
        /// dialog are closed. The NICC selection is taken first, as the ICC result rebuilds the adapter.
        /// </summary>
        async void ProcessDelete(object sender, EventArgs e)
        {
            List<string> selectionListNICC = listAdapter.selectionListNICC;
            if (listAdapter.selectionListICC.Count != 0)
            {
                // The ICC delete sends the selection together with the full ICC list, the total
                // and the shipment. When the controller reports DeleteIccItems, ProcessResult
                // subtracts the items it returns under inventoryItems from the labels and from
                // totalCount.
                Dictionary<string, object> values = new Dictionary<string, object>
                {
                    { "selectionListICC", listAdapter.selectionListICC },
                    { "lstICC", lstICC },
                    { "totalCount", totalCount },
                    { "shipmentInventoryData", shipmentData }
                };

                LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                          (int)ShipmentControlProcessingUserEvents.DeleteICCItems, values);

                await ProcessResult(result);

            }

            if (selectionListNICC.Count > 0)
            {
                Dictionary<string, object> values = new Dictionary<string, object>
                {
                    { "selectionListNICC", selectionListNICC },
                    { "lstNICC", lstNICC },
                     { "totalCount", totalCount },
                    { "shipmentInventoryData", shipmentData }
                };

                LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                           (int)ShipmentControlProcessingUserEvents.DeleteNICCItems, values);

                await ProcessResult(result);
            }
            // Both delete results have been handled at this point. The yes/no dialog held in the
            // dialog field is closed last.
            HideProgressBar(progressDialog);
            CancelDialog(null, null);
        }

        /// <summary>
        /// While rows are being selected, the toolbar's navigation button leaves edit mode instead
        /// of opening the menu. Otherwise it opens the drawer, but only if the drawer is not
        /// already open.
        /// </summary>
        protected override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            if (listAdapter.editableMode)
                CanelEditMode();
            else
            {
                if (!burgerMenu.IsDrawerOpen(navigationView))
                {
                    burgerMenu.OpenDrawer(navigationView);
                }
            }
        }

        /// <summary>
        /// A fresh adapter is built on every call, so it comes with its own selection lists, and
        /// then expandedGroup is reopened. For example, three ICC rows give an ICC count of 3, and
        /// NICC rows ending in 2 and 3.5 give a NICC total of 5.5.
        /// </summary>
        private void SetAdapter()
        {
            // The sum uses the third comma field of each NICC row. A row with fewer than three
            // fields, or a non-numeric third field, throws here.
            float niccTotalQuantity = lstNICC.Sum(x => Convert.ToSingle(x.Split(',')[2]));

            listAdapter = new ShipmentControlListAdapter(this, lstICC.Count(), niccTotalQuantity, shipmentData);
            expListView.SetAdapter(listAdapter);
            expListView.ExpandGroup(Convert.ToInt16(expandedGroup));

        }

        /// <summary>
        /// The checked button's Tag holds the numeric stock type. Any value other than Full or
        /// Empty is taken as Complaint.
        /// </summary>
        private void StockType_CheckChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            RadioButton rb = FindViewById<RadioButton>(e.CheckedId);
            string bValue = rb.Tag.ToString();
            if (Convert.ToInt32(bValue) == (int)StockType.Full)
                stockType = StockType.Full;
            else if (Convert.ToInt32(bValue) == (int)StockType.Empty)
                stockType = StockType.Empty;
            else
                stockType = StockType.Complaint;
        }

        /// <summary>
        /// This keeps a single group open at a time and ties the scan and manual-add buttons to
        /// having a group open.
        /// </summary>
        private void ManageGroupExpandCollapse()
        {
            expListView.GroupExpand += (object sender, ExpandableListView.GroupExpandEventArgs e) =>
            {
                // Opening the other group first collapses the one that was open. That collapse
                // runs the collapse handler before the buttons are re-enabled below.
                if (e.GroupPosition != Convert.ToInt16(expandedGroup))
                {
                    expListView.CollapseGroup(Convert.ToInt16(expandedGroup));
                }

                // The casts rely on group positions 0 and 1 matching Icc and Nicc.
                expandedGroup = (Expanded)e.GroupPosition;

                fabManualAdd.Enabled = true;

                btn_Scan.Enabled = true;

                // Switching groups clears both selection lists, so a delete acts only on rows
                // picked in the group that is now open.
                listAdapter.selectionListICC.Clear();
                listAdapter.selectionListNICC.Clear();
                // The arrow image shows which group is open: UpArrow for NICC and DownArrow for
                // ICC.
                if (e.GroupPosition == (int)Expanded.Nicc)
                    expListView.SetGroupIndicator(Resources.GetDrawable(Resource.Drawable.UpArrow));
                else
                    expListView.SetGroupIndicator(Resources.GetDrawable(Resource.Drawable.DownArrow));
            };

            // With no group open, manual add and scan stay disabled until some group is expanded
            // again.
            expListView.GroupCollapse += (object sender, ExpandableListView.GroupCollapseEventArgs e) =>
            {
                fabManualAdd.Enabled = false;

                btn_Scan.Enabled = false;
            };
        }
        /// <summary>
        /// This saves a manually entered item. It sends the DisplayData controller event, and then
        /// the result's Owner decides how the labels, totalCount, the lists and the open group
        /// change: ICC adds one item, the NICC/HG owners replace lstNICC and move counts, and
        /// UpdateUIManageStatusCount adds to the current label. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        public async void DisplayData(StockType manualStockType, string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, string batchNumber)
        {
            try
            {
                // StockType.None means the current stock type is kept. Otherwise the passed type
                // is taken and its radio button is checked, which also fires
                // StockType_CheckChange. The button is the child at index (stock type value - 1).
                stockType = (manualStockType == StockType.None) ? stockType : manualStockType;
                ((RadioButton)rg_StockType.GetChildAt((int)(stockType) - 1)).Checked = true;
                Dictionary<string, object> dictionayValues = new Dictionary<string, object>();
                dictionayValues.Add("SupplyQuantity", supQty);
                dictionayValues.Add("Barcode", matBarcode);
                dictionayValues.Add("MaterialNumber", matNumber);
                dictionayValues.Add("MaterialDescription", matDesc);
                dictionayValues.Add("Quantity", matQty);
                dictionayValues.Add("IsScanned", Convert.ToString(isScanned));
                dictionayValues.Add("batchNumber", batchNumber);
                dictionayValues.Add("lstICC", lstICC);
                dictionayValues.Add("lstNICC", lstNICC);
                // ExpandedGroup tells the controller which group the user is in, and the Owner of
                // the result reports which path the controller took.
                dictionayValues.Add("ExpandedGroup", expandedGroup == Expanded.Icc ? "ICC" : "NICC");
                dictionayValues.Add("shipmentInventoryData", shipmentData);
                // GetHashCode on an enum gives its underlying integer value, which is sent here as
                // a string. The same pattern appears wherever a stock type is sent.
                dictionayValues.Add("stockType", Convert.ToString(stockType.GetHashCode()));

                LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                              (int)ShipmentControlProcessingUserEvents.SaveShipmentData, dictionayValues);

                // shipmentData is reloaded before the result code is checked, so even a failed
                // save refreshes it from the controller context.
                LoadShipmentData();

                if (result.Result == LNGControllerResult.ResultCode.Success)
                {
                    Dictionary<string, object> valuesToValidate = result.Data as Dictionary<string, object>;

                    // An ICC save adds one item, so the quantity passed is "1" and totalCount
                    // grows by 1. An entry that was not scanned (isScanned 0) is passed as
                    // manually entered (1).
                    if (result.Owner == "ICC")
                    {
                        lstICC = valuesToValidate["lstICC"] as List<string>;

                        UpdateUIforCreateItem(matBarcode, matNumber, matDesc, "1", isScanned == 1 ? 0 : 1, 0, isScanned, batchNumber);
                        expandedGroup = Expanded.Icc;
                        SetAdapter();
                        totalCount = totalCount + 1;
                    }
                    else if (result.Owner == "UpdateUIManageStatusCountNICC" || result.Owner == "UpdateUIManageStatusCountHG")
                    {
                        // For the NICC and HG owners, lstNICC is replaced from the result first.
                        // The UOM is refreshed before totalCount grows by matQty and the NICC
                        // group is reopened.
                        lstNICC = valuesToValidate["lstNICC"] as List<string>;
                        UpdateUIManageStatusCount(result.Data, matQty, isScanned);
                        UpdateUIforCreateItem(matBarcode, matNumber, matDesc, matQty, isScanned == 1 ? 0 : 1, 0, isScanned, batchNumber);
                        await UpdateUOM(matNumber, matDesc);
                        // matQty must parse as a float under the current culture. For example,
                        // "2.5" adds 2.5 to totalCount.
                        totalCount = totalCount + Convert.ToSingle(matQty);
                        expandedGroup = Expanded.Nicc;
                        SetAdapter();
                    }
                    else if (result.Owner == "UpdateUIManageStatusCount")
                    {
                        // This branch makes the same count changes as the NICC/HG branch, but
                        // lstNICC is not replaced, so SetAdapter rebuilds from the rows held
                        // before the save.
                        UpdateUIforCreateItem(matBarcode, matNumber, matDesc, matQty, isScanned == 1 ? 0 : 1, 0, isScanned, batchNumber);
                        await UpdateUOM(matNumber, matDesc);
                        totalCount = totalCount + Convert.ToSingle(matQty);
                        expandedGroup = Expanded.Nicc;
                        SetAdapter();
                    }

                    // Any successful result may also carry a message under ShowPopupOk. It is
                    // shown after the list has been updated.
                    if (valuesToValidate.ContainsKey("ShowPopupOk"))
                    {
                        AlertDialog popupOk = null;
                        // popupOk is assigned before a button can be pressed, so the lambda
                        // dismisses the dialog that this call returns.
                        popupOk = ShowPopupOk(valuesToValidate["ShowPopupOk"] as string, new EventHandler((s, e) => DismissDialog(popupOk)));
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// This sends the material number and description to the UOM event and then rereads
        /// shipmentData, whatever the result code is.
        /// </summary>
        private async Task UpdateUOM(string matNumber, string matDesc)
        {
            Dictionary<string, object> dictionayValues = new Dictionary<string, object>();
            dictionayValues.Add("MaterialNumber", matNumber);
            dictionayValues.Add("MaterialDescription", matDesc);

            LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                          (int)ShipmentControlProcessingUserEvents.UpdateUOM, dictionayValues);
            LoadShipmentData();
        }

        /// <summary>
        /// This is the save path for scanned or picked items. ProcessResult, the online-check
        /// dialogs and the temporary-material popup all call it. Owner ICC updates the ICC list;
        /// UpdateUIManageStatusCount replaces lstNICC and moves counts; CreateShipmentItem sends a
        /// second event to create the NICC row. Each branch then updates totalCount and the open
        /// group. Exceptions are logged and not rethrown.
        /// </summary>
        public async Task DisplayScannedData(string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, bool isICC, MaterialType materialType)
        {
            try
            {
                Dictionary<string, object> dictionayValues = new Dictionary<string, object>();
                dictionayValues.Add("SupplyQuantity", supQty);
                dictionayValues.Add("Barcode", matBarcode);
                dictionayValues.Add("MaterialNumber", matNumber);
                dictionayValues.Add("MaterialDescription", matDesc);
                dictionayValues.Add("Quantity", matQty);
                dictionayValues.Add("IsScanned", Convert.ToString(isScanned));
                // Unlike DisplayData, this path sends the caller's own ICC flag as T or F, and the
                // open group separately.
                dictionayValues.Add("IsICC", isICC ? "T" : "F");
                dictionayValues.Add("lstICC", lstICC);
                dictionayValues.Add("lstNICC", lstNICC);
                dictionayValues.Add("ExpandedGroup", expandedGroup == Expanded.Icc ? "ICC" : "NICC");
                dictionayValues.Add("shipmentInventoryData", shipmentData);
                dictionayValues.Add("stockType", Convert.ToString(stockType.GetHashCode()));
                // The batch is fixed to "0" on this path.
                dictionayValues.Add("batchNumber", "0");


                LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                          (int)ShipmentControlProcessingUserEvents.SaveScannedShipmentData, dictionayValues);
                if (result.Result == LNGControllerResult.ResultCode.Success)
                {
                    Dictionary<string, object> valuesToValidate = result.Data as Dictionary<string, object>;

                    if (result.Owner == "ICC")
                    {
                        lstICC = valuesToValidate["lstICC"] as List<string>;

                        // On the ICC path, totalCount always grows by 1. The label adds 1 for a
                        // scanned item and otherwise the shipmentItemQuantity from the controller
                        // context (see UpdateUIShipmentItem).
                        UpdateUIShipmentItem(matBarcode, matNumber, matDesc, "1", isScanned == 1 ? 0 : 1, 0, isScanned, MaterialType.ICC, "0");
                        totalCount = totalCount + 1;
                        expandedGroup = Expanded.Icc;

                        SetAdapter();
                    }
                    else if (result.Owner == "UpdateUIManageStatusCount")
                    {
                        lstNICC = valuesToValidate["lstNICC"] as List<string>;
                        UpdateUIManageStatusCount(result.Data, matQty, isScanned);
                        await UpdateUOM(matNumber, matDesc);
                        totalCount = totalCount + Convert.ToSingle(matQty);
                        expandedGroup = Expanded.Nicc;
                        SetAdapter();
                    }
                    else if (result.Owner == "CreateShipmentItem")
                    {
                        lstNICC = valuesToValidate["lstNICC"] as List<string>;
                        // The new NICC item is created with an empty barcode, and its label count
                        // grows by matQty, or by 1 when it was scanned. The UOM refresh and the
                        // totalCount update follow.
                        await CreateShipmentItem("", matNumber, matDesc, matQty, isScanned == 1 ? 0 : 1, 0, isScanned, materialType, "0");

                        await UpdateUOM(matNumber, matDesc);
                        totalCount = totalCount + Convert.ToSingle(matQty);
                        expandedGroup = Expanded.Nicc;
                        SetAdapter();
                    }

                    if (valuesToValidate.ContainsKey("ShowPopupOk"))
                    {
                        ShowPopupOk(valuesToValidate["ShowPopupOk"] as string, new EventHandler(CancelDialog));
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// This opens the manual-add dialog for the group that is open: AddICCFragment for ICC and
        /// AddNICCFragment for NICC. The current stock type is passed in as the preselected type.
        /// </summary>
        private void FloatingButton_Click(object sender, EventArgs e)
        {
            if (expandedGroup == Expanded.Icc)
            {
                // Barcode scanning is paused while the modal dialog is open, and OnFinished turns
                // it back on.
                this.DeregisterForBarcodes();

                AddICCFragment addICCFragment = AddICCFragment.NewInstance(null, stockType);
                // With Cancelable false, back presses and outside touches do not close the dialog.
                // Its own finish is the path that reaches OnFinished and restores scanning.
                addICCFragment.Cancelable = false;
                addICCFragment.Show(GetFragmentTransaction("dialog"), "dialog");
                addICCFragment.OnFinished += (s, result) =>
                {
                    RegisterForBarcodes();
                };
            }

            else if (expandedGroup == Expanded.Nicc)
            {
                this.DeregisterForBarcodes();

                AddNICCFragment addNICCFragment = AddNICCFragment.NewInstance(null, stockType);
                addNICCFragment.Cancelable = false;
                addNICCFragment.Show(GetFragmentTransaction("NiccDialog"), "NiccDialog");
                addNICCFragment.OnFinished += (s, result) =>
                {
                    RegisterForBarcodes();
                };
            }
        }

        /// <summary>
        /// This builds a transaction that first removes any fragment already shown under the tag,
        /// so only one dialog per tag exists. It then adds the transaction to the back stack under
        /// the same tag.
        /// </summary>
        private FragmentTransaction GetFragmentTransaction(string tag)
        {
            FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
            Fragment prev = FragmentManager.FindFragmentByTag(tag);

            if (prev != null)
            {
                fragmentTransaction.Remove(prev);
            }

            fragmentTransaction.AddToBackStack(tag);
            return fragmentTransaction;
        }

        /// <summary>
        /// This blocks finalizing an empty shipment: with totalCount at 0 only the CML013 popup is
        /// shown. A null total is not equal to 0, so it goes on to the confirmation.
        /// </summary>
        private void Finalize_Click(object sender, EventArgs e)
        {
            if (totalCount == 0)
            {
                ShowPopupOk(Resource.String.CML013, null);
                return;
            }

            dialog = ShowPopupYesNo(Resource.String.MsgFinalizeShipment, new EventHandler(OnFinaliseBtnClick), new EventHandler(CancelDialog));
        }

        /// <summary>
        /// This is the confirmed finalize. OnBackClick "F" marks the finalize-button path, while
        /// SaveTransactionBeforeExit sends "T". ProcessResult handles the outcome, including a
        /// Finish result.
        /// </summary>
        private async void OnFinaliseBtnClick(object sender, EventArgs e)
        {
            LNGControllerResult result = await
                           shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                           (int)ShipmentControlProcessingUserEvents.FinalizeShipment, new Dictionary<string, string>() { { "OnBackClick", "F" } });
            await ProcessResult(result);
        }

        /// <summary>
        /// This reloads shipmentData from the controller context and raises the label of the
        /// current stock type. It adds 1 for a scanned item and otherwise the context's
        /// shipmentItemQuantity. For example, "Full - 4" with quantity "3" unscanned becomes "Full
        /// - 7", and a scanned item makes it "Full - 5".
        /// </summary>
        private void UpdateUIShipmentItem(string barcode, string materialNumber, string materialDescription, string quantity, int manuallyEnetered, int isReturn, int isScanned, MaterialType materialType, string batchNumber)
        {
            Dictionary<string, object> values = shipmentControlContoller.GetContext((int)ShipmentControlProcessingScreenState.Context) as Dictionary<string, object>;
            shipmentData = values["shipmentInventoryData"] as ShipmentInventory;
            var singleValue = Convert.ToSingle(values["shipmentItemQuantity"] as string);

            // The label format is "Name - count". Index 1 of the split is the count, so a label
            // without a dash throws here.
            var quantityValue = ((RadioButton)rg_StockType.GetChildAt((int)stockType - 1)).Text.Split('-');

            var newCount = Convert.ToSingle(quantityValue[1].Trim()) + (isScanned == 1 ? 1 : singleValue);
            string value = quantityValue[0].Trim() + " - " + Convert.ToString(newCount);

            ((RadioButton)rg_StockType.GetChildAt((int)stockType - 1)).SetText(value, TextView.BufferType.Normal);
        }

        /// <summary>
        /// This updates the label for DisplayData. It adds 1 when the item was scanned and
        /// otherwise the parsed quantity. For example, "Empty - 2" with quantity "3" unscanned
        /// becomes "Empty - 5".
        /// </summary>
        private void UpdateUIforCreateItem(string barcode, string materialNumber, string materialDescription, string quantity, int manuallyEnetered, int isReturn, int isScanned, string batchNumber)
        {
            LoadShipmentData();
            var quantityValue = ((RadioButton)rg_StockType.GetChildAt((int)stockType - 1)).Text.Split('-');

            var newCount = Convert.ToSingle(quantityValue[1].Trim()) + (isScanned == 1 ? 1 : Convert.ToSingle(quantity));
            string value = quantityValue[0].Trim() + " - " + Convert.ToString(newCount);

            ((RadioButton)rg_StockType.GetChildAt((int)stockType - 1)).SetText(value, TextView.BufferType.Normal);
        }

        /// <summary>
        /// This sends CreateItems without checking the result, reloads shipmentData and raises the
        /// current stock label. Unlike the other label updates, the prefix is rebuilt from the enum
        /// name. For example, StockType.Complaint showing "Complaint - 1" with quantity "2" becomes
        /// "Complaint - 3", whatever text came before the dash.
        /// </summary>
        private async Task CreateShipmentItem(string barcode, string materialNumber, string materialDescription, string quantity, int manuallyEnetered, int isReturn, int isScanned, MaterialType materialType, string batchNumber)
        {
            Dictionary<string, object> dictionayValues = new Dictionary<string, object>();
            dictionayValues.Add("Barcode", barcode);
            dictionayValues.Add("MaterialNumber", materialNumber);
            dictionayValues.Add("MaterialDescription", materialDescription);
            dictionayValues.Add("Quantity", quantity);
            dictionayValues.Add("manuallyEnetered", Convert.ToString(manuallyEnetered));
            dictionayValues.Add("IsScanned", Convert.ToString(isScanned));
            dictionayValues.Add("MaterialType", materialType);
            dictionayValues.Add("batchNumber", batchNumber);
            dictionayValues.Add("shipmentInventoryData", shipmentData);
            dictionayValues.Add("stockType", Convert.ToString(stockType.GetHashCode()));

            await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                              (int)ShipmentControlProcessingUserEvents.CreateShipmentItem, dictionayValues);
            LoadShipmentData();

            var quantityValue = ((RadioButton)rg_StockType.GetChildAt((int)stockType - 1)).Text.Split('-');

            var newCount = Convert.ToSingle(quantityValue[1].Trim()) + (isScanned == 1 ? 1 : Convert.ToSingle(quantity));
            string value = (Enum.GetName(typeof(StockType), stockType) + " - " + Convert.ToString(newCount));

            ((RadioButton)rg_StockType.GetChildAt((int)stockType - 1)).SetText(value, TextView.BufferType.Normal);
        }

        /// <summary>
        /// This moves counts for an item that already existed. The controller data gives the item's
        /// previous stock type and previous quantity. If that type differs from the current one,
        /// the old quantity comes off the old label. The current label then grows by 1 when a scan
        /// hits the same type, and otherwise by quantity. For example, an item that was Empty with
        /// 4, re-entered as Full with 4, makes Empty 4 lower and Full 4 higher.
        /// </summary>
        public void UpdateUIManageStatusCount(object data, string quantity, int isScanned) //*** For HG and updatesave complaint ***//
        {
            try
            {
                int stock = stockType.GetHashCode();
                Dictionary<string, object> values = data as Dictionary<string, object>;
                // itemStock_type is expected as a numeric string. A missing key or bad format
                // throws and is logged, and the labels are left as they were.
                int itemStock = Convert.ToInt32(values["itemStock_type"] as string);

                if (itemStock != stock)
                    ManageStatusCount((StockType)itemStock, Convert.ToSingle(values["oldQuantity"] as string), false);

                if (isScanned == 1 && itemStock == stock)
                    ManageStatusCount((StockType)itemStock, 1, true);
                else
                    ManageStatusCount(stockType, Convert.ToSingle(quantity), true);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// This sends the item update to the controller and then applies the same label rule as
        /// UpdateUIManageStatusCount to the returned itemStock_type and oldQuantity. result.Data
        /// has to be a dictionary holding both keys. Otherwise the exception is logged and the
        /// labels stay unchanged.
        /// </summary>
        public async Task UpdateShipmentItem(string materialNumber, string quantity, MaterialType materialType, string batchNumber, int isScanned)
        //*** For ICC and Manual NICC ***//
        {
            try
            {
                int stock = stockType.GetHashCode();
                Dictionary<string, object> dictionayValues = new Dictionary<string, object>();
                dictionayValues.Add("MaterialNumber", materialNumber);
                dictionayValues.Add("Quantity", quantity);
                dictionayValues.Add("batchNumber", batchNumber);
                dictionayValues.Add("shipmentInventoryData", shipmentData);
                dictionayValues.Add("stockType", Convert.ToString(stock));

                LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                              (int)ShipmentControlProcessingUserEvents.OnUpdateShipmentItem, dictionayValues);
                Dictionary<string, object> values = result.Data as Dictionary<string, object>;

                int itemStock = Convert.ToInt32(values["itemStock_type"] as string);

                if (itemStock != stock)
                    ManageStatusCount((StockType)itemStock, Convert.ToSingle(values["oldQuantity"] as string), false);

                if (isScanned == 1 && itemStock == stock)
                    ManageStatusCount((StockType)itemStock, 1, true);
                else
                    ManageStatusCount(stockType, Convert.ToSingle(quantity), true);

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// The parameter stockType hides the field, so this changes the label of the type passed
        /// in. For example, "Empty - 5" with quantity 2 and isAddtion false becomes "Empty - 3".
        /// Negative results are written as they come. A parse failure is logged and leaves the
        /// label unchanged.
        /// </summary>
        public void ManageStatusCount(StockType stockType, float quantity, bool isAddtion)
        {
            try
            {
                var quantityValue = ((RadioButton)rg_StockType.GetChildAt((int)stockType - 1)).Text.Split('-');

                var newCount = isAddtion ? Convert.ToSingle(quantityValue[1].Trim()) + quantity : Convert.ToSingle(quantityValue[1].Trim()) - quantity;
                string value = quantityValue[0].Trim() + " - " + Convert.ToString(newCount);

                ((RadioButton)rg_StockType.GetChildAt((int)stockType - 1)).SetText(value, TextView.BufferType.Normal);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// A back press first leaves edit mode. After that it asks whether to save only when there
        /// are items and the total has moved since startup. Otherwise it closes the screen with
        /// ClearContext.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (listAdapter.editableMode)
                {
                    CanelEditMode();
                    return;
                }
                else
                {
                    if (shipmentData.shipmentItems.Count > 0 && initialTotalQuantity != totalCount)
                    {
                        // Yes finalizes with OnBackClick "T", and No sends the delete-shipment
                        // event. Both results go through ProcessResult.
                        ShowPopupYesNo(Resource.String.MsgSaveScreen, new EventHandler(SaveTransactionBeforeExit), new EventHandler(DeleteTransactionBeforeExit));
                        return;
                    }

                    Finish(ProcessFlowConstants.actionResultCode.ClearContext);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        /// <summary>
        /// This leaves multi-select: it clears both selections, hides the delete button, puts the
        /// drawer icon back on the home button and asks the list to redraw its rows.
        /// </summary>
        private void CanelEditMode()
        {
            listAdapter.editableMode = false;
            listAdapter.selectionListICC.Clear();
            listAdapter.selectionListNICC.Clear();
            btn_Delete.Visibility = ViewStates.Invisible;
            ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_drawer);
            listAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// The group arrow is repositioned whenever focus changes, because the view's width is
        /// known after layout. expListView is assigned only after startup data arrives, so an
        /// earlier focus change lands in the catch.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// This reads the startup data from the controller with "who" set to "1" and copies it into
        /// the fields. It then checks the default stock type and writes the three label counts.
        /// </summary>
        async Task InitializeSCDetails() ////*** UpdateControls ***////
        {
            try
            {
                Dictionary<string, string> dictionaryValues = new Dictionary<string, string> { { "who", Convert.ToString(1) } };
                // GetInteractionData is cast to a task of a dictionary. Any other runtime type
                // throws InvalidCastException, and that is caught below.
                Dictionary<string, object> result = await (Task<Dictionary<string, object>>)shipmentControlContoller.GetInteractionData(dictionaryValues, 0, 0);

                supQty = result["SupplyQuantity"] as string;
                lstICC = result["lstICC"] as List<string>;
                lstNICC = result["lstNICC"] as List<string>;
                // Using `as float?` yields null unless the stored value is a boxed float or null.
                // Another numeric type such as double also gives null.
                totalCount = result["sTotalCount"] as float?;
                initialTotalQuantity = result["initialTotalQuantity"] as float?;

                shipmentData = result["shipmentData"] as ShipmentInventory;
                float? fullCount = result["fullCount"] as float?;
                float? emptyCount = result["emptyCount"] as float?;
                float? complaintCount = result["complaintCount"] as float?;
                shipmentNumber = result["shipmentNumber"] as string;

                flowType = result["shipmentType"] as string;

                // The LoadCylinderAdd and LoadCylinderRemove flows start on Full, and every other
                // flow starts on Empty. Checking the button also fires StockType_CheckChange.
                stockType = (flowType == "LoadCylinderAdd" || flowType == "LoadCylinderRemove") ? StockType.Full : StockType.Empty;
                ((RadioButton)rg_StockType.GetChildAt(stockType.GetHashCode() - 1)).Checked = true;
                if (shipmentData != null || shipmentData.shipmentItems != null)
                {
                    ResetStatus(fullCount, emptyCount, complaintCount);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// This dismisses and forgets the dialog field. It serves as the No handler of the yes/no
        /// dialogs and runs after deletes and resets. It needs dialog to be non-null.
        /// </summary>
        private void CancelDialog(object sender, EventArgs e)
        {
            dialog.Dismiss();
            dialog = null;
        }

        /// <summary>
        /// This handles one scanned barcode. It first validates the content with the controller and
        /// then sends the scan as the Submit event with the open group, flow type, ICC list,
        /// shipment and stock type. ProcessResult then handles the answer. ProcessBarcode has
        /// paused scanning before this runs, and the finally block resumes it.
        /// </summary>
        public async System.Threading.Tasks.Task processScannedBarcode(LNGBarcode barcode)
        {
            try
            {
                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.ValidateMaterial));

                Dictionary<string, object> data = new Dictionary<string, object>()
                {
                    { "ScannedContent", barcode },
                    { "IsICC", expandedGroup == Expanded.Icc ? "Y" : "N" },
                    { "shipmentType", flowType },
                    { "lstICC", lstICC },
                    { "shipmentInventoryData", shipmentData },
                    { "stockType", Convert.ToString(stockType.GetHashCode()) }
                };

                // This reads back the flag just put in the dictionary, so it is true when the ICC
                // group is open.
                bool IsICC = data["IsICC"] as string == "Y";
                LNGControllerResult result = await ValidateBarcode(barcode.Content, true, IsICC);

                // A failed validation stops only ICC scans. For NICC, the scan goes on to the
                // Submit event even after a failure.
                if (result.Result == LNGControllerResult.ResultCode.Failed && IsICC)
                {
                    ShowPopupOk(result.Data as string, null);
                    return;
                }

                LNGControllerResult LNGControllerData = await shipmentControlContoller.ProcessUserEvent(
                    (int)ShipmentControlProcessingScreenState.Context, (int)ShipmentControlProcessingUserEvents.ScannedData, data);

                // The return above still runs the finally block, so the progress bar is hidden and
                // scanning resumes on every path.
                await ProcessResult(LNGControllerData);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, ex.Message);
                // Besides being logged, the exception message is shown to the user as a long
                // toast.
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
            finally
            {
                HideProgressBar(progressDialog);
                RegisterForBarcodes();
            }
        }

        /// <summary>
        /// This is the central handler for controller results. Failed plays a failure sound and
        /// shows Data as text. ShowMessage opens prompts. Success dispatches on Owner to the
        /// display, online-check, delete, reload and reset paths. Finish closes the screen,
        /// ShowQuestion asks about unknown materials, and any other code goes to the base class.
        /// Exceptions are not caught here, so they reach the caller's handler.
        /// </summary>
        private async Task ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.Failed)
            {
                CommonBase.playRumble(CommonBase.Sound.Failure);
                ShowPopupOk(result.Data as string, null);
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                switch (result.Owner)
                {
                    // For an unknown ICC barcode, Yes opens the temporary-material popup for the
                    // scanned content, passing 1 so that the saved item counts as scanned. The No
                    // button gets no handler.
                    case "ShowPopupYesNoForValidateBarcode":
                        Dictionary<string, object> valuesToValidate = result.Data as Dictionary<string, object>;
                        AlertDialog dialog1 = null;
                        dialog1 = ShowPopupYesNo(valuesToValidate["Messsage"] as string, new EventHandler((s, e) =>
                        {
                            DismissDialog(dialog1);
                            DisplayAddMaterialPopup(valuesToValidate["ScannedContent"] as string, 1);

                        }), null);

                        break;
                    case "ShowPopupOkReset":
                        ShowPopupOk(result.Data as string, null);

                        break;
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                string owner = result.Owner;
                object data = result.Data;

                switch (owner)
                {
                    // Each Success owner below carries a dictionary. IsScanned "1" becomes 1,
                    // IsICC "T" becomes true, and MaterialType goes through getMaterialType, which
                    // throws on an unknown value.
                    case "DisplayScannedData":
                        Dictionary<string, object> dict1 = data as Dictionary<string, object>;
                        await DisplayScannedData(dict1["ScannedContent"] as string,
                                                 dict1["MaterialNumber"] as string,
                                                 dict1["MaterialDescription"] as string,
                                                 dict1["materialQuantity"] as string,
                                                 dict1["IsScanned"] as string == "1" ? 1 : 0,
                                                 (dict1["IsICC"] as string) == "T" ? true : false,
                                                 getMaterialType(dict1["MaterialType"] as string));
                        break;
                    case "OnlineContainerCheck":
                        Dictionary<string, object> dict2 = data as Dictionary<string, object>;
                        // stockType is read with Convert.ToInt32, so a boxed int and a numeric
                        // string both work.
                        await OnlineContainerCheck(dict2["ScannedContent"] as string,
                                      dict2["MaterialNumber"] as string,
                                      dict2["MaterialDescription"] as string,
                                      dict2["materialQuantity"] as string,
                                      dict2["IsScanned"] as string == "1" ? 1 : 0,
                                      (dict2["IsICC"] as string) == "T" ? true : false,
                                      getMaterialType(dict2["MaterialType"] as string),
                                      dict2["shipmentType"] as string,
                                      Convert.ToInt32(dict2["stockType"]));
                        break;
                    case "SwitchToOnlineineAlert":
                        Dictionary<string, object> dict3 = data as Dictionary<string, object>;
                        SwitchToOnlineineAlert(dict3["ScannedContent"] as string,
                                      dict3["MaterialNumber"] as string,
                                      dict3["MaterialDescription"] as string,
                                      dict3["materialQuantity"] as string,
                                      dict3["IsScanned"] as string == "1" ? 1 : 0,
                                      (dict3["IsICC"] as string) == "T" ? true : false,
                                      getMaterialType(dict3["MaterialType"] as string),
                                      dict3["shipmentType"] as string);
                        break;
                    case "SwitchToOfflineAlert":
                        Dictionary<string, object> dict4 = data as Dictionary<string, object>;
                        SwitchToOfflineAlert(dict4["ScannedContent"] as string,
                                                  dict4["MaterialNumber"] as string,
                                                  dict4["MaterialDescription"] as string,
                                                  dict4["materialQuantity"] as string,
                                                  dict4["IsScanned"] as string == "1" ? 1 : 0,
                                                  (dict4["IsICC"] as string) == "T" ? true : false,
                                                  getMaterialType(dict4["MaterialType"] as string));
                        break;
                    // The owners DeleteIccItems and DeleteNIccItems are matched with exactly this
                    // spelling. Each leaves edit mode, clears that group's selection, reloads
                    // shipmentData and subtracts the deleted items.
                    case "DeleteIccItems":
                        listAdapter.editableMode = false;
                        listAdapter.selectionListICC.Clear();

                        LoadShipmentData();

                        UpdateUIShipmentItems(result.Data as Dictionary<string, object>);
                        break;
                    case "DeleteNIccItems":
                        listAdapter.editableMode = false;
                        listAdapter.selectionListNICC.Clear();
                        LoadShipmentData();
                        UpdateUIShipmentItems(result.Data as Dictionary<string, object>);
                        break;
                    // This is a full reload: both lists are replaced, totalCount is set to 0, and
                    // the adapter is rebuilt from the ICC and NICC totals the controller sends as
                    // strings. The ICC group is reopened, the arrow repositioned and all three
                    // labels rewritten from the returned counts.
                    case "ReloadShipmentItems":
                        Dictionary<string, object> dict5 = data as Dictionary<string, object>;
                        lstICC = dict5["lstICC"] as List<string>;
                        lstNICC = dict5["lstNICC"] as List<string>;
                        totalCount = 0;
                        LoadShipmentData();
                        listAdapter = new ShipmentControlListAdapter(this, Convert.ToInt32(dict5["iccTotalCount"] as string), Convert.ToSingle(dict5["niccTotalCount"] as string), shipmentData);
                        expandedGroup = Expanded.Icc;
                        expListView.SetAdapter(listAdapter);
                        expListView.ExpandGroup((int)Convert.ToInt16(expandedGroup));
                        expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
                        ResetStatus(dict5["fullCount"] as float?, dict5["emptyCount"] as float?, dict5["complaintCount"] as float?);
                        break;
                    case "ConfirmAndReset":
                        Dictionary<string, object> dict6 = data as Dictionary<string, object>;

                        // IsICC arrives as a numeric string, and shipmentId is converted from
                        // whatever boxed number the controller stored.
                        ConfirmAndReset(Convert.ToInt32(dict6["IsICC"] as string), dict6["message"] as string, Convert.ToInt32(dict6["shipmentId"]));
                        break;
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Finish)
            {
                // Data has to be a boxed actionResultCode, or the cast throws.
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowQuestion)
            {
                AlertDialog dialog = null;
                if (result.Owner.Equals("AcceptUnknownMaterial"))
                {
                    Dictionary<string, object> data = result.Data as Dictionary<string, object>;
                    // The owner key is added to the controller's own dictionary before that
                    // dictionary is reused as the Yes payload. Add throws if the key is already
                    // present.
                    data.Add("owner", "AcceptUnknownMaterial");
                    dialog = ShowPopupYesNo(Convert.ToString(data["ErrorMsg"]), new EventHandler(async (s, e) =>
                    {
                        // Yes sends event 3 with the dictionary through the base class's
                        // controller and view id. This handler does not dismiss the dialog itself.
                        LNGControllerResult NiccResult = await GetController().ProcessUserEvent(UserEventViewID, 3, data);
                        await ProcessResult(NiccResult);

                    }), new EventHandler(async (s, e) =>
                    {
                        DismissDialog(dialog);
                        // No dismisses the dialog first and then sends event 4 with just the owner
                        // string as its data.
                        LNGControllerResult insertResult = await GetController().ProcessUserEvent(UserEventViewID, 4, result.Owner);
                        await ProcessResult(insertResult);

                    }));

                }
            }
            else
            {
                // Any result code not handled above is passed to the base class handler.
                ProcessControllerResult(result);
            }
        }

        /// <summary>
        /// This keeps shipmentData pointing at the controller's current object, and it runs after
        /// each event that may change items. It throws KeyNotFoundException if the context lacks
        /// shipmentInventoryData, and it sets the field to null if the value has another type.
        /// </summary>
        private void LoadShipmentData()
        {
            Dictionary<string, object> values = shipmentControlContoller.GetContext((int)ShipmentControlProcessingScreenState.Context) as Dictionary<string, object>;
            shipmentData = values["shipmentInventoryData"] as ShipmentInventory;
        }

        /// <summary>
        /// This maps the controller's material-type strings HG, ICC and NICC to the enum. Any other
        /// value, including null, throws, and the exception goes up to the caller's catch.
        /// </summary>
        private MaterialType getMaterialType(string v)
        {
            switch (v)
            {
                case "HG":
                    return MaterialType.HG;
                case "ICC":
                    return MaterialType.ICC;
                case "NICC":
                    return MaterialType.NICC;
                default:
                    throw new Exception("Wrong material type");
            }
        }

        /// <summary>
        /// Only the ScannedErrMsg owner leads to a popup, which shows Data as text. Every other
        /// owner does nothing.
        /// </summary>
        private void ShowUIValidation(LNGControllerResult result)
        {
            string owner = result.Owner;
            object data = result.Data;

            if (owner == "ScannedErrMsg")
            {
                ShowPopupOk(result.Data as string, null);
            }
        }

        /// <summary>
        /// For each deleted item, its quantity comes off the label of its own stock type and off
        /// totalCount. For example, deleted items Full 2 and Empty 1 lower Full by 2, Empty by 1
        /// and totalCount by 3. The ICC group is then reopened on a fresh adapter.
        /// </summary>
        private void UpdateUIShipmentItems(Dictionary<string, object> valuesToValidate)
        {
            List<InventoryItem> items = valuesToValidate["inventoryItems"] as List<InventoryItem>;
            foreach (InventoryItem item in items)
            {
                ManageStatusCount((StockType)item.stock_type, item.quantity, false);
                totalCount = totalCount - item.quantity;
            }

            expandedGroup = Expanded.Icc;
            SetAdapter();
        }

        /// <summary>
        /// This opens the temporary-material dialog for an unrecognized barcode, with scanning
        /// paused until the dialog ends. A chosen material is saved through DisplayScannedData as
        /// one ICC item.
        /// </summary>
        public void DisplayAddMaterialPopup(string tempTagBarcode, int isManual)
        {
            try
            {
                DeregisterForBarcodes();
                AddTempShipmentMaterial AddMaterialFragment = AddTempShipmentMaterial.NewInstance();
                AddMaterialFragment.OnFinished += async (s, result) =>
                {

                    // A null result or null data means no material was chosen, so scanning simply
                    // resumes.
                    if (result != null && result.Data != null)
                    {
                        AddTempShipmentMaterial.AddTempShipmentMaterialResultPack materialInfo = (AddTempShipmentMaterial.AddTempShipmentMaterialResultPack)result.Data;
                       // The item is saved as ICC with quantity "1". isManual is passed on as
                       // isScanned, so a value of 1 counts it as scanned.
                       await DisplayScannedData(tempTagBarcode, materialInfo.Material, materialInfo.MaterialDescription, "1", isManual, true, MaterialType.ICC);
                    }
                    RegisterForBarcodes();
                };

                AddMaterialFragment.Cancelable = false;
                AddMaterialFragment.Show(GetFragmentTransaction("dialog"), "dialog");
            }
            catch
            {
                // If creating or showing the dialog throws, the exception is swallowed and
                // scanning is turned back on so that scans still reach the screen.
                RegisterForBarcodes();
            }
        }

        /// <summary>
        /// The Reset menu item starts ResetShipmentControl without waiting for it and returns a
        /// task wrapping true. Every other item goes to the base class.
        /// </summary>
        protected override Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            if (itemID == Resource.Id.axdmiReset)
            {
                ResetShipmentControl();

                return new Task<bool>(() => { return true; });
            }
            else
                return base.HandleBurgerMenuItemSelection(itemID);
        }

        /// <summary>
        /// This sends the reset event with the open group and the shipment. ProcessResult handles
        /// the answer, for example a ConfirmAndReset prompt or a ReloadShipmentItems reload.
        /// </summary>
        async void ResetShipmentControl()
        {
            LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                  (int)ShipmentControlProcessingUserEvents.ResetShipmentControl, new Dictionary<string, object>()
                                                                                  {
                                                                                      { "ExpandedGroup", expandedGroup == Expanded.Icc ? "ICC" : "NICC" },
                                                                                      { "shipmentInventoryData", shipmentData }
                                                                                  });
            await ProcessResult(result);
        }

        /// <summary>
        /// Yes sends DeleteManualEntry with the ICC flag, the open group, both lists, the shipment
        /// and shipmentID. It then processes the result, resumes scanning and clears the dialog
        /// field. No only closes the dialog.
        /// </summary>
        private void ConfirmAndReset(int isICC, string message, int? shipmentID)
        {
            dialog = ShowPopupYesNo(message, new EventHandler(async (s, e) =>
             {
                 LNGControllerResult result = await
             shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
             (int)ShipmentControlProcessingUserEvents.DeleteManualEntry, new Dictionary<string, object>()
             {
                 { "IsICC", Convert.ToString(isICC) },
                 { "ExpandedGroup", expandedGroup == Expanded.Icc ? "ICC" : "NICC"  },
                 { "shipmentInventoryData", shipmentData },
                 { "lstNICC", lstNICC },
                 { "lstICC", lstICC },
                 { "shipmentId", shipmentID },
             });
                 await ProcessResult(result);
                 RegisterForBarcodes();

                 CancelDialog(s, e);
             }), new EventHandler(CancelDialog));
        }

        /// <summary>
        /// Children 0, 1 and 2 receive the full, empty and complaint counts. The text before the
        /// first dash is kept untrimmed, so "Full - 9" with fullCount 4 becomes "Full  - 4". A null
        /// count is written as empty text after the dash.
        /// </summary>
        private void ResetStatus(float? fullCount, float? emptyCount, float? complaintCount)
        {
            string value = ((RadioButton)rg_StockType.GetChildAt(0)).Text.Split('-')[0] + " - " + Convert.ToString(fullCount);
            ((RadioButton)rg_StockType.GetChildAt(0)).SetText(value, TextView.BufferType.Normal);

            value = ((RadioButton)rg_StockType.GetChildAt(1)).Text.Split('-')[0] + " - " + Convert.ToString(emptyCount);
            ((RadioButton)rg_StockType.GetChildAt(1)).SetText(value, TextView.BufferType.Normal);

            value = ((RadioButton)rg_StockType.GetChildAt(2)).Text.Split('-')[0] + " - " + Convert.ToString(complaintCount);
            ((RadioButton)rg_StockType.GetChildAt(2)).SetText(value, TextView.BufferType.Normal);
        }

        /// <summary>
        /// This is the No answer on the back-press save prompt: the controller's delete-shipment
        /// event is sent with no data, and ProcessResult handles the outcome.
        /// </summary>
        private async void DeleteTransactionBeforeExit(object sender, EventArgs e)
        {
            LNGControllerResult result = await
                          shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                          (int)ShipmentControlProcessingUserEvents.DeleteShipment, null);
            await ProcessResult(result);
        }

        /// <summary>
        /// This is the Yes answer on the back-press save prompt. It runs the same finalize event as
        /// the finalize button, but with OnBackClick "T".
        /// </summary>
        private async void SaveTransactionBeforeExit(object sender, EventArgs e)
        {
            LNGControllerResult result = await
                          shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                          (int)ShipmentControlProcessingUserEvents.FinalizeShipment, new Dictionary<string, string>() { { "OnBackClick", "T" } });

            await ProcessResult(result);
        }

        /// <summary>
        /// This checks a container online for the given stock type, which defaults to Full. The
        /// controller's ReturnData chooses the next step: an error list, a chain of warnings, a
        /// chain of information messages, a direct save, or the offline fallback for any other
        /// value.
        /// </summary>
        private async Task OnlineContainerCheck(string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, bool isICC, MaterialType materialType, string flowType, int stocktype = (int)StockType.Full)
        {
            // This local hides the progressDialog field, so the catch block hides this dialog.
            ProgressDialog progressDialog = null;
            try
            {
                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.Title_CheckOnline));

                Dictionary<string, object> dictionayValues = new Dictionary<string, object>();
                dictionayValues.Add("Barcode", matBarcode);
                dictionayValues.Add("shipmentType", flowType);
                dictionayValues.Add("stockType", stocktype);
                LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                              (int)ShipmentControlProcessingUserEvents.ValidateOnlineBarcode, dictionayValues);

                HideProgressBar(progressDialog);

                // Only a Success result owned by ValidateOnlineContainerCheck leads anywhere. Any
                // other result ends silently once the progress bar is hidden.
                if (result.Result == LNGControllerResult.ResultCode.Success && result.Owner == "ValidateOnlineContainerCheck")
                {
                    Dictionary<string, object> dict = result.Data as Dictionary<string, object>;
                    string data = dict["ReturnData"] as string;
                    if (data == "ShowErrorMessage")
                    {
                        ShowErrorMessage(dict["Message"] as List<string>);
                    }
                    else if (data == "ShowWarningMessage")
                    {
                        await ShowWarningMessage(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType, dict["Message"] as List<string>);
                    }
                    else if (data == "ShowInformationMessage")
                    {
                        ShowInformationMessage(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType, dict["Message"] as List<string>);
                    }
                    else if (data == "DisplayScannedData")
                    {
                        await DisplayScannedData(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);
                    }
                    else
                    {
                        // An unrecognized ReturnData value shows the offline notice and then saves
                        // the item through DisplayScannedData.
                        SwitchToOfflineAlert(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, ex.Message, ex.StackTrace);
                HideProgressBar(progressDialog);
                // On an exception the local progress dialog is hidden, the error is logged, and a
                // short toast with the CML1804 text is shown.
                Toast.MakeText(this, Resources.GetString(Resource.String.CML1804), ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// This shows the information messages one dialog at a time, removing the first entry from
        /// the caller's list on each OK and calling itself for the rest. After the last message, or
        /// after the generic CML911 text when the list starts empty, the item is saved. For
        /// example, two messages give two dialogs and then one save.
        /// </summary>
        private void ShowInformationMessage(string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, bool isICC, MaterialType materialType, List<string> infoMsgList)
        {
            AlertDialog dialog = null;
            string message = string.Empty;
            if (infoMsgList.Count > 0)
            {
                message = $"{Resources.GetString(Resource.String.cap_info)} : { infoMsgList[0] }";
            }
            else
            {
                message = $"{Resources.GetString(Resource.String.cap_info)} : {Resources.GetString(Resource.String.CML911)}";
            }
            dialog = ShowPopupOk(message, new EventHandler(async (s, e) =>
            {
                if (infoMsgList.Count == 0)
                {
                    DismissDialog(dialog);
                    await DisplayScannedData(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);
                }
                else
                {
                    DismissDialog(dialog);
                    infoMsgList.RemoveAt(0);

                    if (infoMsgList.Count > 0)
                    {
                        ShowInformationMessage(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType, infoMsgList);
                    }
                    else
                    {
                        await DisplayScannedData(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);
                    }
                }

            }));
        }

        /// <summary>
        /// This asks a yes/no question for each warning in turn. Yes moves to the next warning or,
        /// after the last one, saves the item. No stops without saving. A null or empty list shows
        /// the generic CML912 text, and Yes then saves. The first entry is removed from the
        /// caller's list on each Yes.
        /// </summary>
        private async Task ShowWarningMessage(string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, bool isICC, MaterialType materialType, List<string> warningMsgList)
        {
            try
            {
                // The wait runs on a pool thread so the UI thread stays free to show the dialog
                // and run its handlers. Blocking the UI thread on eventSlim would keep Yes and No
                // from ever running.
                await Task.Run(() =>
                {
                    string warningMsg = warningMsgList != null && warningMsgList.Count() > 0 ? warningMsgList[0] : Resources.GetString(Resource.String.CML912);
                    var eventSlim = new System.Threading.ManualResetEventSlim(false);
                    RunOnUiThread(() =>
                    {
                        ShowPopupYesNo(string.Format("{0} : {1}", Resources.GetString(Resource.String.cap_warning), warningMsg), new EventHandler(async (s, e) =>
                        {
                            if (warningMsgList == null || warningMsgList.Count == 0)
                            {
                                await DisplayScannedData(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);
                                eventSlim.Set();
                            }
                            else
                            {
                                warningMsgList.RemoveAt(0);
                                if (warningMsgList.Count > 0)
                                {
                                    // The next warning's whole chain is awaited inside this
                                    // handler, so this level's event is set only after the later
                                    // dialogs have been answered.
                                    await ShowWarningMessage(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType, warningMsgList);
                                }
                                else
                                {
                                    await DisplayScannedData(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);
                                }
                                eventSlim.Set();
                            }
                        }), new EventHandler((s, e) =>
                        {
                            eventSlim.Set();
                        }));
                    });
                    // This is released by Yes, after the save or the rest of the chain, or by No,
                    // which releases it without saving.
                    eventSlim.Wait();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// One OK dialog is opened per message, all at once, because the loop does not wait for any
        /// of them. An empty list shows nothing.
        /// </summary>
        private void ShowErrorMessage(List<string> messageList)
        {
            foreach (var message in messageList)
            {
                AlertDialog dialog = null;
                dialog = ShowPopupOk(message, new EventHandler((s, e) =>
                {
                    DismissDialog(dialog);
                }));
            }
        }

        /// <summary>
        /// This tells the user the check fell back to offline, then saves the item through
        /// DisplayScannedData once they press OK.
        /// </summary>
        private void SwitchToOfflineAlert(string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, bool isICC, MaterialType materialType)
        {
            AlertDialog dialog = null;
            dialog = ShowPopupOk(Resource.String.CML653, new EventHandler(async (s, e) =>
            {
                dialog.Dismiss();
                await DisplayScannedData(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);

            }));
        }

        /// <summary>
        /// After OK, the online check is retried with no stock type, so it uses the default Full
        /// rather than the type of the original scan.
        /// </summary>
        private void SwitchToOnlineineAlert(string matBarcode, string matNumber, string matDesc, string matQty, int isScanned, bool isICC, MaterialType materialType, string flowType)
        {
            AlertDialog dialog = null;
            dialog = ShowPopupOk(Resource.String.CML654, new EventHandler(async (s, e) =>
            {
                dialog.Dismiss();
                await OnlineContainerCheck(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType, flowType);

            }));
        }

        #region Barcode Scanner Handling

        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        /// <summary>
        /// Scanning is paused at once so another scan cannot start while this one is handled. The
        /// work runs on the UI thread because it shows dialogs and changes views, and
        /// processScannedBarcode re-enables scanning when it is done.
        /// </summary>
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            this.DeregisterForBarcodes();

            RunOnUiThread(async () => await processScannedBarcode(barcode));
        }

        #endregion
        #region LNG controller wrapper

        /// <summary>
        /// This asks the controller to validate a material number. An exception becomes a Failed
        /// result with the exception message as Data, so callers get a result rather than a throw.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateICCMaterial(string materialNumber)
        {
            try
            {
                return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                     (int)ShipmentControlProcessingUserEvents.ValidateICCMaterial,
                                                                                     new Dictionary<string, string>() { { "MaterialNumber", materialNumber } });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.Failed,
                    Data = ex.Message
                };
            }
        }

        /// <summary>
        /// Method to update the inventory totalat header level
        /// </summary>
        internal async Task UpdateQuantity(string materialNumber, string quantity, int status)
        {
            // The controller updates the item. On success, the label for the returned item's stock
            // type is recomputed as the sum of quantities of shipmentData items of that type; for
            // example, Full items of 3 and 2 give "Full - 5". shipmentData is not reloaded first,
            // so the sum uses the object already held.
            try
            {
                LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                     (int)ShipmentControlProcessingUserEvents.UpdateSCQuantityNICC,
                                                                                     new Dictionary<string, object>() { { "MaterialNumber", materialNumber }, { "Quantity", quantity }, { "status", Convert.ToString(status) } });

                if (result.Result == LNGControllerResult.ResultCode.Success)
                {
                    Dictionary<string, object> responseValues = result.Data as Dictionary<string, object>;
                    InventoryItem inventoryItem = responseValues["inventoryItem"] as InventoryItem;
                    var t = shipmentData.shipmentItems.Where(s => s.stock_type == inventoryItem.stock_type)
                                             .Sum(s => s.quantity);
                    string value = Enum.GetName(typeof(StockType), inventoryItem.stock_type) + " - " + t.ToString();
                    ((RadioButton)rg_StockType.GetChildAt(inventoryItem.stock_type.GetHashCode() - 1)).SetText(value, TextView.BufferType.Normal);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Method to update the inventory totalat header level
        /// </summary>
        internal async Task UpdateItemStatus(string item, string desc, int itemId, StockType oldStatus, StockType newStatus, bool isICC)
        {
            // This moves an item's quantity from oldStatus to newStatus. After the controller
            // call, lstNICC and shipmentData are refreshed, and the NICC group is reopened on a
            // fresh adapter when existingId is above 0. With Quantity "2" moving from Empty to
            // Full, "Full - 1" becomes "Full - 3" and "Empty - 4" becomes "Empty - 2".
            try
            {
                Dictionary<string, object> values = new Dictionary<string, object>()
                {
                    { "shipmentInventoryData", shipmentData },
                    { "item", item },
                    { "desc", desc },
                    { "lstNICC", lstNICC },
                    { "itemId", Convert.ToString(itemId) },
                    { "oldStatus", Convert.ToString(oldStatus.GetHashCode()) },
                    { "newStatus", Convert.ToString(newStatus.GetHashCode()) },
                    { "IsICC",  isICC?"T":"F"}
                };

                LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                              (int)ShipmentControlProcessingUserEvents.UpdateItemStatus, values);
                var val = result.Data as Dictionary<string, object>;

                lstNICC = val["lstNICC"] as List<string>;
                LoadShipmentData();
                if (Convert.ToInt32(val["existingId"] as string) > 0)
                {
                    expandedGroup = Expanded.Nicc;
                    SetAdapter();
                }

                ManageStatusCount(newStatus, Convert.ToSingle(val["Quantity"] as string), true);
                ManageStatusCount(oldStatus, Convert.ToSingle(val["Quantity"] as string), false);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Method to update the inventory totalat header level
        /// </summary>
        internal async Task<float> SetData(string newQty, string oldQty, string matNumber, string matDesc, string status)
        {
            // This sends the old and new quantity after a keyboard edit, and the controller
            // answers with a string dictionary. Both branches take totalCount and niccTotalCount
            // from it, and InvalidState also shows its message. The method returns the NICC total.
            // It has no catch, so missing keys or a null Data throw to the caller.
            LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                         (int)ShipmentControlProcessingUserEvents.UpdateQuantityAfterKeyboard,
                                                                                         new Dictionary<string, object>() {
                                                                                             { "newQty", newQty },
                                                                                             { "oldQty", oldQty },
                                                                                             { "MaterialNumber", matNumber },
                                                                                             { "MaterialDescription", matDesc },
                                                                                             { "status", status },
                                                                                             { "SupplyQuantity", supQty },
                                                                                             { "totalCount", totalCount },
                                                                                             { "shipmentData", shipmentData },
                                                                                             { "lstNICC", lstNICC }
                                                                                         });
            float val1;
            Dictionary<string, string> d = result.Data as Dictionary<string, string>;
            if (result.Result == LNGControllerResult.ResultCode.InvalidState)
            {
                totalCount = Convert.ToSingle(d["totalCount"]);
                val1 = Convert.ToSingle(d["niccTotalCount"]);

                ShowPopupOk(d["message"], null);
            }
            else
            {
                totalCount = Convert.ToSingle(d["totalCount"]);
                val1 = Convert.ToSingle(d["niccTotalCount"]);
            }
            return val1;

        }

        /// <summary>
        /// This asks the controller for the material's input type. The result and any exception are
        /// passed to the caller unchanged.
        /// </summary>
        internal async Task<LNGControllerResult> GetInputType(string matNumber)
        {
            return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                           (int)ShipmentControlProcessingUserEvents.GetInputType,
                                                                                           new Dictionary<string, object>() {
                                                                                               { "MaterialNumber", matNumber }
                                                                                           });
        }

        /// <summary>
        /// This reads the unit-of-measure pairs from the controller context. It is null if the
        /// context holds another type under materialUOM, and it throws if the key is missing.
        /// </summary>
        internal List<KeyValuePair<string, string>> GetMaterialUOM()
        {
            Dictionary<string, object> values = shipmentControlContoller.GetContext((int)ShipmentControlProcessingScreenState.Context) as Dictionary<string, object>;
            return values["materialUOM"] as List<KeyValuePair<string, string>>;
        }

        /// <summary>
        /// This asks the controller for the manual-add parameters for the current flow type, and
        /// passes back the result untouched.
        /// </summary>
        internal async Task<LNGControllerResult> ParametersForUpdateControls()
        {
            return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                           (int)ShipmentControlProcessingUserEvents.ParametersForUpdateControls,
                                                                                           new Dictionary<string, object>() {
                                                                                               { "flowType", flowType }
                                                                                           });
        }

        /// <summary>
        /// The flags go out as "T" or "F". processScannedBarcode calls this with isScanned true and
        /// the ICC flag of the open group.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateBarcode(string barcode, bool isScanned, bool isICC)
        {
            return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                       (int)ShipmentControlProcessingUserEvents.ValidateBarcode,
                                                       new Dictionary<string, object>()
                                                       {
                                                           { "Barcode", barcode },
                                                           { "IsScanned", isScanned? "T":"F"  },
                                                           { "IsICC", isICC? "T":"F"  },
                                                       });
        }

        /// <summary>
        /// This is an online check for callers that need only the returned data. The stock type
        /// defaults to None. A non-success result yields an empty dictionary rather than null, so
        /// callers can look up keys without a null check.
        /// </summary>
        internal async Task<Dictionary<string, object>> OnlineContainerCheck(string matBarcode, int stockType = (int)StockType.None)
        {
            Dictionary<string, object> values = new Dictionary<string, object>()
            {
                { "Barcode", matBarcode },
                { "shipmentType", flowType },
                { "stockType", stockType}
            };
            LNGControllerResult result = await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                                                     (int)ShipmentControlProcessingUserEvents.ValidateOnlineBarcode, values);

            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                return (result.Data as Dictionary<string, object>);
            }
            return new Dictionary<string, object>();
        }

        /// <summary>
        /// lstICC is added to the caller's dictionary in place. Add throws ArgumentException if the
        /// key already exists, so the same dictionary cannot be passed twice.
        /// </summary>
        internal async Task<LNGControllerResult> SaveICC(Dictionary<string, object> data)
        {
            data.Add("lstICC", lstICC);
            return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                   (int)ShipmentControlProcessingUserEvents.SaveICC,
                                                                   data);
        }

        /// <summary>
        /// This passes the caller's data to the online container processing event unchanged and
        /// returns the controller's result.
        /// </summary>
        internal async Task<LNGControllerResult> ProcessOnlineContainerCheck(Dictionary<string, object> data)
        {
            return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                   (int)ShipmentControlProcessingUserEvents.ProcessOnlineContainerCheck,
                                                                   data);
        }

        /// <summary>
        /// The flags go out as strings, with descriptionEmpty sent as "T" or "F". The current
        /// flowType travels with the material number and quantity.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateNiccHGMaterial(string materialNumber, string quantity, bool descriptionEmpty)
        {
            return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                   (int)ShipmentControlProcessingUserEvents.ValidateNiccHGMaterial,
                                                                   new Dictionary<string, string>
                                                                          {   { "descriptionEmpty", descriptionEmpty? "T":"F" },
                                                                              { "MaterialNumber", materialNumber },
                                                                              { "flowType", flowType },
                                                                              { "Quantity", quantity }
                                                                          });
        }

        /// <summary>
        /// flowType is added to the caller's dictionary in place. A second call with the same
        /// dictionary throws on the duplicate key.
        /// </summary>
        internal async Task<LNGControllerResult> SaveNiccManualData(Dictionary<string, string> data)
        {
            data.Add("flowType", flowType);
            return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                   (int)ShipmentControlProcessingUserEvents.SaveNICCManualData,
                                                                   data);

        }

        /// <summary>
        /// This adds flowType in the same way as SaveNiccManualData, but sends the SaveUnknown
        /// event to record a material the controller did not know.
        /// </summary>
        internal async Task<LNGControllerResult> InsertUnknownMaterial(Dictionary<string, string> data)
        {
            data.Add("flowType", flowType);
            return await shipmentControlContoller.ProcessUserEvent((int)ShipmentControlProcessingScreenState.Context,
                                                                   (int)ShipmentControlProcessingUserEvents.InsertUnknownMaterial,
                                                                   data);
        }

        #endregion // handling LNGController communication
    }
}
