/*
 * Runs the landscape NIPP audit screen, where users scan or type in materials and see them in an
 * expandable list with one ICC group and, when configured, a non-ICC group. Each action goes
 * through GetController().ProcessUserEvent under the ProcessingNIPP view id with a Mode-tagged
 * dictionary. The controller's reply is handled by ProcessResult, ProcessDelete or the scan
 * handlers. The in-memory lists lstData, lstICC and lstNICC are kept in step with the controller,
 * and SetAdapter rebuilds the list view from them after every change. The expandedGroup field
 * decides whether a new item joins the ICC rows or is merged into a non-ICC row, and which
 * manual-entry dialog opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using static Draravo.LiMA_NG.Common.CommonBase;

using Serilog_NG = Draravo.LiMA_NG.Common;

using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "ProcessingNippAudit", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Landscape)]
    public class ProcessingNippAudit : LNGActivity
    {
        /// <summary>
        /// The NIPP audit screen of CustomerBlindAuditController.
        /// </summary>
        private enum NGEventType
        {
            /// <summary>
            /// Its value equals the controller's ProcessingNIPP view id, so casting it to int
            /// selects that view in every ProcessUserEvent call here.
            /// </summary>
            ProcessNippAudit = (int)CustomerBlindAuditController.CustomerBlindAuditViews.ProcessingNIPP
        }

        /// <summary>
        /// The events this screen sends, as the controller's NIPP audit handles them.
        /// </summary>
        private enum Owner
        {
            Init = (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.Load,
            InitData = (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ProcessItem,
            /// <summary>
            /// The local names differ from the controller's: MaterialRequest maps to CreateItems
            /// and is used both by SetInventoryItem and by the unknown-material request in
            /// ProcessScannedData.
            /// </summary>
            MaterialRequest = (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.CreateItems,
            AddSerial = (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.UpdateItems,
            DeleteSerials = (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.DeleteItems,
            ApproveProcess = (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.Submit,
            ConfirmationApprove = (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.AnswerYes
        }

        /// <summary>
        /// Shown only while the adapter is in editable mode; the adapter's plantActionSettings
        /// event and the back handlers toggle it.
        /// </summary>
        public ImageButton btnDelete;

        /// <summary>
        /// Static, so the scanned ICC barcodes are shared by every instance of this screen and
        /// survive the activity until ProcessResult clears them on a FinishWithResult reply.
        /// </summary>
        public static List<string> lstICC = new List<string>();
        /// <summary>
        /// Holds non-ICC material ids as strings; DisplayData and DisplayScannedData add one entry
        /// the first time a material gets a non-ICC row.
        /// </summary>
        List<string> lstNICC = new List<string>();
        /// <summary>
        /// One group title per list group: the NIPP title always, and the non-ICC title only when
        /// the AskForNonSerials setting is Yes, so group index 1 exists only then.
        /// </summary>
        List<string> listDataHeader = new List<string>();
        /// <summary>
        /// Every row shown in the list, ICC and non-ICC together; its quantities are summed for the
        /// back and approve requests.
        /// </summary>
        List<InventoryItem> lstData = new List<InventoryItem>();
        List<InventoryItem> lstInventoryItems = new List<InventoryItem>();

        protected PlantInventoryListAdapter listAdapter;
        /// <summary>
        /// Index of the open group; 0 sends new scans to the ICC rows and 1 to the merged non-ICC
        /// rows.
        /// </summary>
        int expandedGroup = 0;
        int previousGroup = 0;
        ExpandableListView expListView;

        /// <summary>
        /// Purpose:    Event handler which handles android global back navigation (hard and soft back button) of phone. 
        /// Parameters: null
        /// </summary>
        public override async void OnBackPressed()
        {
            try
            {
                // In edit mode, back only leaves edit mode: selections are dropped and the adapter
                // is rebuilt so no checkboxes stay ticked; the screen stays open.
                if (listAdapter.bEditableMode)
                {
                    btnDelete.Visibility = ViewStates.Gone;
                    listAdapter.bEditableMode = false;

                    // Clear all selection
                    listAdapter.SelectedICC.Clear();
                    listAdapter.SelectedNICC.Clear();

                    SetAdapter();
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
                }
                else
                {
                    // Scanning stops before the controller is told to leave, so no barcode arrives
                    // while the reply is being handled.
                    DeregisterForBarcodes();
                    var data = new Dictionary<string, object>();
                    // The total of all row quantities goes with the request; for example rows of
                    // 1, 1 and 3.5 send 5.5.
                    data.Add("Quantity", lstData.Sum(item => item.quantity));

                    ProcessResult(await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, 2, data));
                }
            }
            catch (Exception ex) { Serilog_NG.NGLog.Logger().Error(ex, "Exception"); }
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // Places the group expand indicator in a band starting 100 pixels left of the
                // list's right edge; this runs on focus change, when the view has its measured
                // size.
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            }
            catch (Exception ex) { Serilog_NG.NGLog.Logger().Error(ex, "Exception"); }
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Hide the window title
                RequestWindowFeature(WindowFeatures.NoTitle);

                // Provide set of required resources for this screen
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.ProcessingNippLayout);

                InitializeBurgerMenu(Resource.Id.togglebutton_Transparent, Resource.Id.navigation, Resource.Id.navigation_frame
                    , new Dictionary<int, int>() { { Resource.Id.logout_menu, Resource.String.logout } });

                LNGControllerResult result =
                    await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.Init);

                if (result.Result == LNGControllerResult.ResultCode.Success)
                {
                    // The Init reply carries, in order, the inventory rows, the ICC barcodes, the
                    // non-ICC material ids and the user id text shown in the header.
                    var data = result.Data as Tuple<List<InventoryItem>, List<string>, List<string>, string> ;
                    lstData = data.Item1;
                    lstICC = data.Item2;
                    lstNICC = data.Item3;

                    FindViewById<TextView>(Resource.Id.header_label).SetText(Resource.String.processingNIPP);
                    FindViewById<TextView>(Resource.Id.userId).Text = data.Item4;
                    FindViewById<TextView>(Resource.Id.counter).Visibility = ViewStates.Invisible;
                }

                listDataHeader.Add(this.Resources.GetString(Resource.String.nipp));
                if (ConfigurationManager.Instance.checkByKeyInSection("Inventory", "AskForNonSerials", "Yes"))
                {
                    listDataHeader.Add(this.Resources.GetString(Resource.String.nicc_iss));
                }

                expListView = FindViewById<ExpandableListView>(Resource.Id.lvExp);
                // Keeps at most one group open: expanding a new group collapses the previous one.
                // It also records the group that scans and manual entry now target, and picks the
                // indicator icon by group index.
                expListView.GroupExpand += delegate (object s, ExpandableListView.GroupExpandEventArgs e)
                {
                    if (e.GroupPosition != previousGroup)
                        expListView.CollapseGroup(previousGroup);
                    previousGroup = e.GroupPosition;
                    expandedGroup = e.GroupPosition;
                    expListView.SetGroupIndicator(this.Resources.GetDrawable(e.GroupPosition == 1 ? Resource.Drawable.ic_plussign : Resource.Drawable.ic_minus));
                };

                // A second Init request whose reply goes through ProcessResult; on Success with an
                // Init owner that stores the returned list in lstInventoryItems.
                LNGControllerResult response = await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.Init, null);

                ProcessResult(response);

                // The adapter must exist before btnDelete's visibility below reads
                // listAdapter.bEditableMode.
                SetAdapter();

                RegisterForBarcodes();

                // 20181005 US 306220, search by material number
                FindViewById<FloatingActionButton>(Resource.Id.fab).Click += OnManualAddClick;
                FindViewById<ImageButton>(Resource.Id.ib_Approve).Click += OnApproveClick;

                btnDelete = FindViewById<ImageButton>(Resource.Id.deleteButton);
                // The adapter's edit-mode event reads btnDelete when it fires, so assigning the
                // field after SetAdapter still lets that handler reach the button.
                btnDelete.Visibility = listAdapter.bEditableMode ? ViewStates.Visible : ViewStates.Gone;
                btnDelete.Click += OnDeleteClick;

                var btnScan = (Android.Widget.ImageButton)FindViewById(Resource.Id.imageButton_Transparent);
                btnScan.Enabled = true;
                btnScan.Click += delegate
                {
                    this.Scan();
                };

                // The on-screen scan button is shown only when the scanner has a UI of its own;
                // hardware scans arrive through ProcessBarcode either way.
                btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
            }
            catch (Exception ex) { Serilog_NG.NGLog.Logger().Error(ex, "Exception"); }
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Scan handling is moved to the UI thread because it updates views and shows
                // toasts and dialogs.
                this.RunOnUiThread(async () =>
                {
                    await ProcessScannedData(barcode);
                });
            }
            catch (Exception ex) { Serilog_NG.NGLog.Logger().Error(ex, "Exception"); }
            finally
            {
                // Scanning resumes in the finally block even if posting fails. It does not wait
                // for ProcessScannedData to complete, so the next barcode can arrive while the
                // previous one is still being processed.
                this.ContinueWithBarcodeScanning();
            }
        }

        protected override void ToolBar_NavigationOnClick(object sender, EventArgs args)
        {
            // In edit mode, leaves edit mode but keeps the current selections and adapter, unlike
            // OnBackPressed; otherwise the base toolbar behaviour runs.
            if (listAdapter.bEditableMode)
            {
                btnDelete.Visibility = ViewStates.Gone;
                listAdapter.bEditableMode = false;
                listAdapter.NotifyDataSetChanged();
            }
            else
            {
                base.ToolBar_NavigationOnClick(sender, args);
            }
        }

        /// <summary>
        /// Adds a material given by its number, looked up with a Material-mode request. A lookup
        /// that fails or returns no product leaves materialId at 0.
        /// </summary>
        internal async void DisplayData(string matBarcode, string matNumber, string matDesc, int isICC, int matQty, int isScanned)
        {
            int materialId = 0;

            try
            {
                // 20181009 US, to find row with same material number
                var data = new Dictionary<string, object>();
                data.Add("Mode", CustomerBlindAuditController.Owner.Material);
                data.Add("MaterialNumber", matNumber);

                LNGControllerResult result =
                    await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, 9, data);

                if (result.Result == LNGControllerResult.ResultCode.Success)
                {
                    Product material = (Product)result.Data;

                    if (material != null)
                    {
                        materialId = material.Id;
                    }
                }

                // When material id not exists in local database
                if (materialId == 0)
                {
                    // An ICC barcode is listed when the material is known, or when it is unknown
                    // and the number is the literal "UNKNOWN"; other unknown numbers add no
                    // barcode.
                    if (isICC == 1 && matNumber == "UNKNOWN")
                    {
                        lstICC.Add(matBarcode);
                    }
                }
                else
                {
                    if (isICC == 1)
                    {
                        lstICC.Add(matBarcode);
                    }
                }

                // Just ICC have Barcode scanned
                var item = await SetInventoryItem(0, materialId, isICC, matBarcode, matQty, isScanned, 0, matNumber);

                // The target group decides the row handling: the ICC group always appends a new
                // row, while the non-ICC group merges into a row with the same material id and
                // is_icc flag.
                if (this.expandedGroup == 0)
                {
                    lstData.Add(item);
                }
                else if (this.expandedGroup == 1)
                {
                    // Non ICCs
                    if (lstData.Any(mat => mat.material_id == materialId && mat.is_icc == isICC))
                    {
                        // Merging example: an existing non-ICC row for material 42 with quantity 3
                        // and matQty 2 becomes 5, and SetInventoryItem is sent that row's id with
                        // quantity 5 so the controller updates it instead of adding a row.
                        lstData.FirstOrDefault(mat => mat.material_id == materialId && mat.is_icc == isICC).quantity += matQty;
                        float qty = lstData.FirstOrDefault(mat => mat.material_id == materialId && mat.is_icc == isICC).quantity;
                        var data1 = lstData.FirstOrDefault(mat => mat.material_id == materialId && mat.is_icc == isICC);
                        item =  await SetInventoryItem(data1.id, materialId, isICC, matBarcode, qty, isScanned, 0, matNumber);
                    }
                    else
                    {
                        lstData.Add(item);
                        lstNICC.Add(Convert.ToString(materialId));
                    }
                }

                // Increase bean data
                var data3 = new Dictionary<string, object>();
                data3.Add("Mode", CustomerBlindAuditController.Owner.Inventory);
                data3.Add("Item", item);

                // Reports the created or updated item to the controller in Inventory mode before
                // the list is rebuilt.
                await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.AddSerial, data3);

                SetAdapter();
            }
            catch (Exception ex) { Serilog_NG.NGLog.Logger().Error(ex, "Exception"); }
        }

        /// <summary>
        /// 20181005 Process scanned barcode from ProcessBarcode 
        /// </summary>
        private async Task ProcessScannedData(LNGBarcode barcode)
        {
            try
            {
                // Empty scans are ignored, and the finally block still runs.
                if (!string.IsNullOrEmpty(barcode.Content))
                {
                    var data = new Dictionary<string, object>();
                    data.Add("Mode", CustomerBlindAuditController.Owner.Init);
                    data.Add("Barcode", barcode.Content);
                    // The already-scanned ICC barcodes go with the request, so the controller can
                    // check the new barcode against them.
                    data.Add("SelectedItems", lstICC);
                    data.Add("GTIN", barcode.IsGTIN);
                    
                    LNGControllerResult result = await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.InitData, data);

                    if (result.Result == LNGControllerResult.ResultCode.Error)
                    {
                        // A reply with an Owner carries its own message text in Data; without one
                        // a generic invalid-barcode toast is shown.
                        if (result.Owner != null)
                        {
                            Toast.MakeText(this, result.Data as string, ToastLength.Long).Show();
                        }
                        else
                        {
                            Toast.MakeText(this, this.Resources.GetString(Resource.String.invalid_barcode), ToastLength.Long).Show();
                        }
                    }
                    else if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
                    {
                        string owner = result.Owner;

                        switch (owner)
                        {
                            case "OK":
                                this.ShowPopupOk(result.Data as string);
                                break;
                            case "YesNo":
                                ShowPopupYesNo(result.Data as string, async (sender, eventArgs) =>
                                {
                                    try
                                    {
                                        // On Yes, the scanned text is sent as a material number.
                                        // On success it becomes a non-ICC row with description
                                        // "UNKNOWN", quantity 1, no barcode and the material id
                                        // returned in Data.
                                        data = new Dictionary<string, object>();
                                        data.Add("Mode", CustomerBlindAuditController.Owner.Material);
                                        data.Add("MaterialNumber", barcode.Content);

                                        LNGControllerResult response = await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.MaterialRequest, data);

                                        if (response.Result == LNGControllerResult.ResultCode.Success)
                                        {
                                            DisplayScannedData(null, barcode.Content.ToUpper(), "UNKNOWN", 1, 1, 0, Convert.ToInt32(response.Data), MaterialType.NonICC);
                                        }
                                    }
                                    catch (Exception ex) { Serilog_NG.NGLog.Logger().Error(ex, "Exception"); }
                                });
                                break;
                            default:
                                break;
                        }
                    }
                    else if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        var dictionary = result.Data as Dictionary<string, string>;

                        // Every value in the reply dictionary is text; the material type is parsed
                        // by enum name and the numbers with Convert.ToInt32, so a missing key or a
                        // bad value goes to the catch block.
                        MaterialType materialType = (MaterialType)Enum.Parse(typeof(MaterialType), dictionary["MaterialType"]);

                        // Argument order matches DisplayScannedData: Quantity becomes matQty, the
                        // literal 1 is isScanned, and IsICC is passed through.
                        DisplayScannedData(dictionary["Barcode"], dictionary["MaterialNumber"], dictionary["MaterialDescription"], Convert.ToInt32(dictionary["Quantity"]),
                            1, Convert.ToInt32(dictionary["IsICC"]), Convert.ToInt32(dictionary["MaterialId"]), materialType);
                    }
                }
            }
            catch (Exception e)
            {
                Serilog_NG.NGLog.Logger().Error(e, "Exception");
                // Any failure is logged, shown to the user as its message and signalled with a
                // beep.
                ShowPopupOk(e.Message);
                playRumble(Sound.Beep);
            }
            finally
            {
                // Requests an optimized, non-blocking generation 2 collection after each scan.
                GC.Collect(2, GCCollectionMode.Optimized, false);
            }
        }

        private async void DisplayScannedData(string matBarcode, string matNumber, string matDesc, int matQty, int isScanned, int isICC, int materialId, MaterialType materialType)
        {
            try
            {
                var item = new InventoryItem();

                // The material type overrides the isICC argument and also switches the target
                // group. ICC scans always add a new row and list the barcode, while both non-ICC
                // types use group 1 merging.
                if (materialType == MaterialType.ICC)
                {
                    isICC = 1;
                    expandedGroup = 0;

                    lstICC.Add(matBarcode);

                    item = await SetInventoryItem(0, materialId, isICC, matBarcode, matQty, isScanned, 0, matNumber);
                    item.material_text = matDesc;

                    lstData.Add(item);
                }
                else if (materialType == MaterialType.NonICC || materialType == MaterialType.NonICCSerial)
                {
                    isICC = 0;
                    expandedGroup = 1;

                    // Non ICCs
                    if (lstData.Any(mat => mat.material_id == materialId && mat.is_icc == isICC))
                    {
                        // Worked example: a row for material 42 at quantity 3 and matQty 1 becomes
                        // 4. That row's id and the new quantity go to SetInventoryItem as an
                        // update.
                        lstData.FirstOrDefault(mat => mat.material_id == materialId && mat.is_icc == isICC).quantity += matQty;
                        var data = lstData.FirstOrDefault(mat => mat.material_id == materialId && mat.is_icc == isICC);
                        item = await SetInventoryItem(data.id, materialId, isICC, matBarcode, data.quantity, isScanned, 0, matNumber);
                    }
                    else
                    {
                        // The first scan of a non-ICC material creates a new row and records its
                        // id in lstNICC.
                        item = await SetInventoryItem(0, materialId, isICC, matBarcode, matQty, isScanned, 0, matNumber);

                        lstData.Add(item);
                        lstNICC.Add(Convert.ToString(materialId));
                    }
                }

                // Increase bean data
            
                var data3 = new Dictionary<string, object>();
                data3.Add("Mode", CustomerBlindAuditController.Owner.Inventory);
                data3.Add("Item", item);

                await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.AddSerial, data3);

                SetAdapter();
            }
            catch (Exception ex) { Serilog_NG.NGLog.Logger().Error(ex, "Exception"); }
        }

        private void SetAdapter()
        {
            // The non-ICC total is the sum of quantities of rows with is_icc 0; for example 3 and
            // 2.5 give 5.5. The ICC count is the number of scanned barcodes.
            float nicController = lstData.Where(item => item.is_icc == 0).Sum(item => item.quantity);
            // A new adapter is built on every call, so edit mode and selections reset. The
            // edit-mode handler is attached again, and the open group is expanded once more.
            listAdapter = new PlantInventoryListAdapter(this, listDataHeader, lstData, lstICC.Count, nicController, true);
            listAdapter.plantActionSettings += (s, e) => btnDelete.Visibility = e.bEditableMode ? ViewStates.Visible : ViewStates.Gone;
            expListView.SetAdapter(listAdapter);
            expListView.ExpandGroup(expandedGroup);
        }

        private async void DeleteSelectedItems()
        {
            try
            {
                // ICC selections take priority: if rows from both groups are selected, only the
                // ICC ones are sent for deletion on this call.
                if (listAdapter.SelectedICC.Count != 0)
                {
                    var data = new Dictionary<string, object>();
                    // Each mode sends its own key list, the user's selection and the full row
                    // list; ProcessDelete then replaces the local lists with the controller's
                    // reply.
                    data.Add("Mode", CustomerBlindAuditController.Owner.Barcode);
                    data.Add("Items", lstICC);
                    data.Add("SelectedItems", listAdapter.SelectedICC);
                    data.Add("InventoryItems", lstData);


                    LNGControllerResult result = await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.DeleteSerials, data);

                    ProcessDelete(result);
                }
                else if (listAdapter.SelectedNICC.Count != 0)
                {
                    var data = new Dictionary<string, object>();
                    data.Add("Mode", CustomerBlindAuditController.Owner.Material);
                    data.Add("Items", lstNICC);
                    data.Add("SelectedItems", listAdapter.SelectedNICC);
                    data.Add("InventoryItems", lstData);

                    LNGControllerResult result = await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.DeleteSerials, data);

                    ProcessDelete(result);                                    
                }

                // Whether or not anything was deleted, edit mode ends and the list is rebuilt.
                listAdapter.bEditableMode = false;
                listAdapter.SelectedNICC.Clear();
                SetAdapter();
            }
            catch (Exception ex) { Serilog_NG.NGLog.Logger().Error(ex, "Exception"); }
        }

        private void OnManualAddClick(object sender, EventArgs eventArgs)
        {
            // The back-stack name and fragment tag depend on the open group: "dialog" for ICC and
            // "NiccDialog" otherwise.
            var transaction = "dialog";

            // Show according to the group
            if (expandedGroup != 0)
            {
                transaction = "NiccDialog";
            }

            FragmentTransaction ft = this.FragmentManager.BeginTransaction();

            // Any fragment tagged "dialog" is removed in the same transaction before the new
            // dialog is shown.
            Fragment prev = this.FragmentManager.FindFragmentByTag("dialog");
            if (prev != null)
            {
                ft.Remove(prev);
            }
            ft.AddToBackStack(transaction);

            if (expandedGroup == 0)
            {
                // Barcode input is turned off while the modal is open and turned back on when it
                // reports OnFinished. Cancelable is false, so back and outside taps cannot dismiss
                // it.
                DeregisterForBarcodes();
                PIIccManualModelFragment f = PIIccManualModelFragment.NewInstance(null, true);
                f.Cancelable = false;
                f.Show(ft, transaction);
                f.OnFinished += delegate { RegisterForBarcodes(); };
            }
            else if (expandedGroup == 1)
            {
                DeregisterForBarcodes();
                PINiccMaterialManualModal f = PINiccMaterialManualModal.NewInstance(null, true);
                f.Cancelable = false;
                f.Show(ft, transaction);
                f.OnFinished += delegate { RegisterForBarcodes(); };
            }
        }

        // 20181005 US 306253, delete records in ICC tab and Non ICC tab
        private void OnDeleteClick(object sender, EventArgs eventArgs)
        {
            // With nothing selected the click does nothing; otherwise deletion waits for a Yes on
            // the confirmation dialog.
            if (listAdapter.SelectedICC.Count != 0 || listAdapter.SelectedNICC.Count != 0)
            {
                AlertDialog dialog = null;
                // The dialog variable is captured by the callback, which can only run after the
                // assignment has finished, so it dismisses this dialog.
                dialog = ShowPopupYesNo(Resource.String.confirmation_delete, (ev, args) =>
                {
                    DismissDialog(dialog);
                    DeleteSelectedItems();
                });
            }
        }

        private async void OnApproveClick(object sender, EventArgs e)
        {
            // Approval needs at least one row; an empty list only shows the validation message.
            if (lstData.Count > 0)
            {
                var data = new Dictionary<string, object>();
                // Sends the summed quantity of all rows, the same figure OnBackPressed sends.
                data.Add("Quantity", lstData.Sum(item => item.quantity));

                ProcessResult(await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.ApproveProcess, data));
            }
            else
            {
                ShowPopupOk(Resource.String.ValidationMsg);
            }
        }

        /// <summary>
        /// Builds an inventory item with zeroed plant, shipment and movement ids and the current
        /// local time as text. The controller then creates it when primaryKey is 0, or updates the
        /// row with that key.
        /// </summary>
        private async Task<InventoryItem> SetInventoryItem(int primaryKey, int materialId, int icc, string barcode, float quantity, int isScanned, int isTempTag, string materialNumber)
        {
            InventoryItem item = new InventoryItem
            {
                plant_inventory_id = 0,
                shipment_inventory_id = 0,
                material_movement_id = 0,
                material_id = materialId,
                material_number = materialNumber,
                barcode = barcode,
                quantity = quantity,
                is_icc = icc,
                is_scanned = isScanned,
                is_temp_tag = isTempTag,

                time_stamp = DateTime.Now.ToString(),
            };

            var data = new Dictionary<string, object>();
            data.Add("Mode", CustomerBlindAuditController.Owner.Inventory);
            data.Add("Item", item);
            data.Add("Key", primaryKey);

            LNGControllerResult result = await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.MaterialRequest, data);

            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                // Returns the item as stored by the controller; any non-Success reply yields null,
                // which callers pass on as it is.
                return (InventoryItem)result.Data;
            }

            return null;
        }

        private void ProcessResult(LNGControllerResult result)
        {
            // The owner text must be a name of the controller's Owner enum, since Enum.Parse
            // throws otherwise; only Init is acted on and stores the returned rows.
            if (result.Result == LNGControllerResult.ResultCode.Success && !string.IsNullOrWhiteSpace(result.Owner))
            {
                CustomerBlindAuditController.Owner owner = (CustomerBlindAuditController.Owner)Enum.Parse(typeof(CustomerBlindAuditController.Owner), result.Owner);

                switch (owner)
                {
                    case CustomerBlindAuditController.Owner.Init:
                        lstInventoryItems = result.Data as List<InventoryItem>;
                        break;
                    
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                string owner = result.Owner;
                switch (owner)
                {
                    case "Validation":
                        var dictionary = result.Data as Dictionary<string, object>;
                        AlertDialog dialog = null;
                        // Validation asks for confirmation with the controller's message. On Yes
                        // it sends back the quantity the controller supplied. The reply is handled
                        // by ProcessResult again, so confirmations can chain.
                        dialog = ShowPopupYesNo(dictionary["Message"] as string, async (sender, eventArgs) =>
                        {
                            // Dismiss pop up on confirmation
                            DismissDialog(dialog);

                            //Approve The request
                            var data = new Dictionary<string, object>();
                            data.Add("Mode", "Validation");
                            data.Add("Quantity", dictionary["Quantity"]);

                            var response = await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.ConfirmationApprove, data);

                            ProcessResult(response);
                        });
                        break;
                    case "Approval":
                        dialog = null;
                        // Approval asks to complete the document and sends an Approval
                        // confirmation; its reply also goes through ProcessResult.
                        dialog = ShowPopupYesNo(Resource.String.approveCompleteDoc, async (sender, eventArgs) =>
                        {
                            // Dismiss pop up on confirmation
                            DismissDialog(dialog);

                            //Approve The request
                            var data = new Dictionary<string, object>();
                            data.Add("Mode", "Approval");

                            var response = await GetController().ProcessUserEvent((int)NGEventType.ProcessNippAudit, (int)Owner.ConfirmationApprove, data);

                            ProcessResult(response);
                        });
                        break;
                    default:
                        break;
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // clear all data on finish
                lstData.Clear();
                lstICC.Clear();
                lstNICC.Clear();

                DeregisterForBarcodes();

                var data = result.Data as Dictionary<string, object>;

                // The result code sits under the Data key. RESULT_OK finishes plainly, and any
                // other code finishes with that code.
                if ((ProcessFlowConstants.actionResultCode)data["Data"] == ProcessFlowConstants.actionResultCode.RESULT_OK)
                {
                    this.Finish(ProcessFlowConstants.actionResultCode.RESULT_OK);
                }
                else
                {
                    // If the result is anything other than RESULT_OK, the caller also gets an
                    // AskQuantity flag as text.
                    LNGActivityResultBundle bundle = LNGActivityResultBundle.Create( null );
                    // The AskQuantity value is converted to a boolean and stored as its text form,
                    // so "True" or "False".
                    bundle["AskQuantity"] = Convert.ToBoolean(data["AskQuantity"]).ToString();
                    this.Finish((ProcessFlowConstants.actionResultCode)data["Data"], bundle);
                }
            }
        }

        void ProcessDelete(LNGControllerResult deleteResponse)
        {
            if (deleteResponse.Result == LNGControllerResult.ResultCode.Success)
            {
                // Deletes are matched by owner. Barcode replaces the ICC list and Material
                // replaces the non-ICC list, and both replace the inventory rows with what the
                // controller returned.
                CustomerBlindAuditController.Owner owner = (CustomerBlindAuditController.Owner)Enum.Parse(typeof(CustomerBlindAuditController.Owner), deleteResponse.Owner);

                switch (owner)
                {
                    case CustomerBlindAuditController.Owner.Barcode:
                        var data = deleteResponse.Data as Dictionary<string, object>;
                        // The lists are replaced, not edited in place, with the controller's
                        // lists; an entry of the wrong type becomes null after the as cast.
                        lstICC = data["Items"] as List<string>;
                        lstData = data["InventoryItems"] as List<InventoryItem>;
                        break;
                    
                    case CustomerBlindAuditController.Owner.Material:
                        var data2 = deleteResponse.Data as Dictionary<string, object>;
                        lstNICC = data2["Items"] as List<string>;
                        lstData = data2["InventoryItems"] as List<InventoryItem>;
                        break;
                }
            }
        }
    }
}
