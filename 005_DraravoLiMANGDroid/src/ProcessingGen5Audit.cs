/*
 * Drives the processing screen of a customer blind audit on Android: it loads the audit's barcode,
 * serial and material rows from the controller and shows them as three groups of an expandable
 * list. Scans, manual entries, quantity edits, deletions and reset all become controller user
 * events on the Processing view. Rows live in three string lists of comma-separated fields, and
 * for serial and material rows field 2 is a quantity. After most changes the code reloads the
 * inventory items from the controller, recounts the groups and rebuilds the list adapter. The
 * expanded group in expandedGroup decides which group a new entry joins and which manual-entry
 * dialog opens. Replies come back as LNGControllerResult and are routed by their Owner name
 * through ProcessResult, ProcessUpdate or ProcessDelete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.CustomerBlindAudit;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using System;
using System.Linq;
using Android.Content;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;


namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Portrait-only activity for the Processing view; it keeps all audit rows in memory and goes
    /// through GetController for every read and write.
    /// </summary>
    [Activity(Label = "ProcessingGen5Audit"
        , MainLauncher = false
        , Icon = "@drawable/icon"
        , ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProcessingGen5Audit : LNGActivity
    {
        /// <summary>
        /// Shown only while the three counts from CountChildItems don't add up to zero; a click
        /// sends Submit.
        /// </summary>
        public ImageButton btnContinue;
        /// <summary>
        /// Opens the delete confirmation for rows selected in the adapter.
        /// </summary>
        public ImageButton btnDelete;

        /// <summary>
        /// Barcode group rows, added here as barcode,material number,quantity,inventory item id;
        /// the group's count is the number of rows, not a sum of quantities.
        /// </summary>
        List<string> barcodesList = new List<string>();
        /// <summary>
        /// Serial group rows; field 2 is the quantity summed by CountChildItems and field 1 is the
        /// material number that UpdateQuantityInView matches on.
        /// </summary>
        List<string> serialsList = new List<string>();
        /// <summary>
        /// Material group rows formatted material number,description,quantity,inventory id; field 2
        /// is summed and field 0 is matched when a quantity changes.
        /// </summary>
        List<string> materialsList = new List<string>();

        /// <summary>
        /// Three header strings in group order: barcodes at 0, serials at 1, materials at 2.
        /// UpdateChildList indexes this list with a group number, so that number must stay within 0
        /// to 2.
        /// </summary>
        List<string> listDataHeader = new List<string>();
        /// <summary>
        /// Maps each header to its current row list; UpdateChildList swaps in a new list when a
        /// reply hands back a fresh one.
        /// </summary>
        Dictionary<string, List<string>> listDataChild = new Dictionary<string, List<string>>();

        /// <summary>
        /// Last expanded group, collapsed when another group opens so that only one stays expanded.
        /// </summary>
        private int previousGroup;
        /// <summary>
        /// Group that new entries go to and that each rebind re-expands; it starts at 0, the
        /// barcode group. Several methods set it from CustomerBlindAuditController.Owner values,
        /// using them as group positions.
        /// </summary>
        private int expandedGroup;

        /// <summary>
        /// Row count of the barcode group, passed to the adapter.
        /// </summary>
        private int iccBarcodesCount;
        /// <summary>
        /// Sum of serial-row quantities, kept as float so fractions survive; rows with quantities 2
        /// and 3.5 give 5.5.
        /// </summary>
        private float iccNonBarcodesCount;
        /// <summary>
        /// Sum of material-row quantities, computed like iccNonBarcodesCount.
        /// </summary>
        private float niccCount;

        /// <summary>
        /// Inventory items handed to each new adapter; replaced by any Success reply with Owner
        /// Null and by serial or material update replies.
        /// </summary>
        List<CustomerInventoryItem> customerInventoryItems = new List<CustomerInventoryItem>();
        /// <summary>
        /// Audit header data read for CustomerName, CustomerNumber and CustomerInventoryId; a null
        /// CustomerInventoryId is treated as 0.
        /// </summary>
        Dictionary<string, object> instance;
        ExpandableListView expListView;
        /// <summary>
        /// Recreated by each BindExpandableListView call, so selection and edit mode held in it
        /// don't survive a rebind.
        /// </summary>
        ProcessingGen5AuditAdapter listAdapter;
        /// <summary>
        /// Last material stored by ProcessResult for an Owner Material reply; it keeps its old
        /// value when a later lookup returns something else.
        /// </summary>
        Product materialInfo;

        /// <summary>
        /// In edit mode a back press only clears the selection, restores the close icon and
        /// rebinds. Otherwise scanning stops and a Cancel event goes to the controller, whose reply
        /// ProcessResult handles, for example by finishing the activity on NoInventory. The catch
        /// turns scanning back on because the cancel path switched it off before the call that
        /// failed.
        /// </summary>
        public override async void OnBackPressed()
        {
            try
            {
                if (listAdapter.bEditableMode)
                {
                    listAdapter.ClearSelection();
                    this.listAdapter.bEditableMode = false;
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_close_white_24dp);
                    this.BindExpandableListView(expandedGroup);
                }
                else
                {
                    this.DeregisterForBarcodes();
                    ProcessResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.Cancel));
                }
            }
            catch (Exception ex)
            {
                RegisterForBarcodes();
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // By the time focus changes the list has been laid out, so Right and Width hold
                // real sizes; for a list 1080 pixels wide starting at 0 the indicator spans 980 to
                // 1080, the last 100 pixels.
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width); // places the group indicator on the right side
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Loads everything in one awaited controller call, then wires the buttons and the list.
        /// Order matters: btnContinue must exist before CountChildItems sets its visibility,
        /// instance must be loaded before BindExpandableListView reads the audit id, and headers go
        /// in barcode, serial, material order because group positions index them. A failure is
        /// logged and the screen stays partly built.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.A2_Processing_Gen5Audit);
                InitializeBurgerMenu(Resource.Id.nav_gen5View,
                    Resource.Id.drawerLayout,
                    Resource.Id.tlBarGen5Processing,
                    null);
                // Expects the keys Inventory, Barcode, Serial, Material and InventoryItems; a
                // missing key throws into the catch below, and a value of the wrong type becomes
                // null through the as casts.
                var data = await (Task<Dictionary<string, object>>)GetController().GetInteractionData(null, (int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)LNGControllerResult.ResultCode.Success);
                instance = data["Inventory"] as Dictionary<string, object>;
                barcodesList = data["Barcode"] as List<string>;
                serialsList = data["Serial"] as List<string>;
                materialsList = data["Material"] as List<string>;
                customerInventoryItems = data["InventoryItems"] as List<CustomerInventoryItem>;

                var customerNumberLabel = FindViewById<TextView>(Resource.Id.lblCustomerNumber);
                var customerNameLabel = FindViewById<TextView>(Resource.Id.customerName);
                customerNameLabel.Text = instance["CustomerName"] as string;
                customerNumberLabel.Text = instance["CustomerNumber"] as string;

                btnContinue = FindViewById<ImageButton>(Resource.Id.imgBtnContinue);
                // ProcessResult acts on the Submit reply only when it is Success with an Owner
                // name or NoInventory.
                btnContinue.Click += async (object s, EventArgs ev) =>
                {

                    ProcessResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.Submit));
                };

                btnDelete = FindViewById<ImageButton>(Resource.Id.imgBtnDelete);
                btnDelete.Click += OnDeleteClick;

                var btnScanner = FindViewById<ImageButton>(Resource.Id.imgBtnScan);
                // The on-screen scan button appears only when the scanner reports a UI of its own;
                // Invisible keeps its space in the layout.
                btnScanner.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                btnScanner.Click += (sender, eventArgs) => { Scan(); };

                FindViewById<FloatingActionButton>(Resource.Id.fabAdd).Click += OnManualAddClick;
                expListView = FindViewById<ExpandableListView>(Resource.Id.exp_detailed_info_list);
                expListView.GroupExpand += OnGroupExpandClick;
                // Collapsing the open group disables manual add, since OnManualAddClick picks its
                // dialog from the expanded group; expanding any group enables it again.
                expListView.GroupCollapse += (s, e) => { FindViewById<FloatingActionButton>(Resource.Id.fabAdd).Enabled = false; };

                listDataHeader.Add(Resources.GetString(Resource.String.ICOBarcodesTable));
                listDataHeader.Add(Resources.GetString(Resource.String.ICCNonBarcodesTable));
                listDataHeader.Add(Resources.GetString(Resource.String.NICCMaterials));
                // The lists are stored by reference, so rows added to barcodesList later show
                // under its header without another update.
                listDataChild.Add(listDataHeader[0], barcodesList);
                listDataChild.Add(listDataHeader[1], serialsList);
                listDataChild.Add(listDataHeader[2], materialsList);

                // Scanning is enabled before the first bind; expandedGroup is still 0, so the
                // barcode group opens first.
                this.RegisterForBarcodes();
                CountChildItems();
                this.BindExpandableListView(expandedGroup);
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
                // Scanner callbacks are posted to the UI thread because ProcessScannedData touches
                // views, toasts and dialogs; this try covers only the posting, and
                // ProcessScannedData handles its own errors.
                RunOnUiThread(async () =>
                {
                    await ProcessScannedData(barcode);
                });
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        protected override Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            // Only the reset item is handled here; it reports true at once, before the user
            // answers the confirmation popup.
            if (itemID == Resource.Id.nav_gen5_reset)
            {
                ResetCustomerBlindAudit();
                return Task.FromResult(true);
            }

            return base.HandleBurgerMenuItemSelection(itemID);
        }

        protected override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            // Unlike OnBackPressed, this keeps the current adapter and only asks it to redraw; the
            // selection is not cleared.
            if (listAdapter.bEditableMode)
            {
                listAdapter.bEditableMode = false;
                listAdapter.NotifyDataSetChanged();
            }
            else
                base.ToolBar_NavigationOnClick(sender, e);
        }

        /// <summary>
        /// Adds one entry to the group chosen by expandedGroup, then always reloads inventory
        /// items, recounts and rebinds, even when no branch matched. Barcode entries are stored
        /// locally after CreateInventoryItem returns an id, while serial and material entries go to
        /// the controller as UpdateItems and ProcessUpdate takes the returned list. isScanned is 1
        /// from the scanner and 0 from SaveUnknownMaterial. Being async void, callers continue
        /// before it ends.
        /// </summary>
        public async void DisplayData(string matBarcode, string matNumber, string matDesc, string matQty, int isScanned)
        {
            try
            {
                // If the user was on the barcode group
                if (expandedGroup == (int)CustomerBlindAuditController.Owner.ICC && matBarcode != null)
                {
                    // The item is created with quantity 1 and ICC flag 1; for barcode B1, material
                    // M1, quantity 1 and new id 42 the row reads B1,M1,1,42, and a failed create
                    // puts 0 in the last field.
                    barcodesList.Add(string.Format("{0},{1},{2},{3}", matBarcode, matNumber, matQty, await CreateInventoryItem(matBarcode, null, matNumber, Convert.ToSingle(1), isScanned, 1)));
                    // Re-stores the same list under its header; the group passed is the one
                    // already expanded.
                    UpdateChildList(barcodesList, expandedGroup);

                }
                // If the user was on the non-barcode group
                else if (expandedGroup == (int)CustomerBlindAuditController.Owner.ICC + 1 && matNumber != null)
                {
                    // The current serial rows go out as SelectedItems; on success ProcessUpdate
                    // adopts the reply's SelectedItems and InventoryItems as the new local state.
                    var arguments = new Dictionary<string, object>() {
                        { "Mode", "Serial" },
                        { "Barcode", matBarcode },
                        { "MaterialNumber", matNumber },
                        { "Quantity", matQty },
                        { "IsScanned", isScanned },
                        { "SelectedItems", serialsList }
                    };

                    LNGControllerResult serial = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.UpdateItems, arguments);
                    ProcessUpdate(serial);
                }
                // If the user was on the materialgroup
                else if (expandedGroup == (int)CustomerBlindAuditController.Owner.ICC + 2 && matQty != null)
                {
                    // Material entries need a quantity rather than a barcode; the reply is taken
                    // the same way under Owner NICC.
                    var arguments = new Dictionary<string, object>() {
                        { "Mode", "Material" },
                        { "MaterialNumber", matNumber },
                        { "MaterialDescription", matDesc },
                        { "Quantity", matQty },
                        { "IsScanned", isScanned },
                        { "SelectedItems", materialsList }
                    };
                    LNGControllerResult material = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.UpdateItems, arguments);
                    ProcessUpdate(material);
                }
                // Items are reloaded before counting so the new adapter gets both the new rows'
                // counts and the controller's current items.
                await GetUpdatedInventoryItems();
                CountChildItems();
                this.BindExpandableListView(expandedGroup);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// Keeps one group open by collapsing the previous one, records the new group for later
        /// entries and enables scan and add. Position 2, the material group, gets the cube
        /// indicator; the other two get the keg.
        /// </summary>
        private void OnGroupExpandClick(object sender, ExpandableListView.GroupExpandEventArgs e)
        {
            if (e.GroupPosition != this.previousGroup)
                expListView.CollapseGroup(this.previousGroup);

            this.previousGroup = e.GroupPosition;
            this.expandedGroup = e.GroupPosition;
            // Selections are cleared so they don't carry over into the newly opened group.
            listAdapter?.ClearSelection();

            FindViewById<ImageButton>(Resource.Id.imgBtnScan).Enabled = true;
            FindViewById<FloatingActionButton>(Resource.Id.fabAdd).Enabled = true;
            expListView.SetGroupIndicator(Resources.GetDrawable(e.GroupPosition == 2 ? Resource.Drawable.cube : Resource.Drawable.keg));
        }

        /// <summary>
        /// Builds a fresh adapter from the headers, the three counts, the audit id and the
        /// inventory items, then re-expands the given group. ExpandGroup raises GroupExpand, so
        /// OnGroupExpandClick runs again and sets previousGroup and the scan and add buttons.
        /// </summary>
        private void BindExpandableListView(int expandedGroup)
        {
            int AuditId = instance["CustomerInventoryId"] != null ? Convert.ToInt32(instance["CustomerInventoryId"]) : 0;
            this.listAdapter = new ProcessingGen5AuditAdapter(this, listDataHeader, iccBarcodesCount, iccNonBarcodesCount, niccCount, AuditId, customerInventoryItems);
            expListView.SetAdapter(this.listAdapter);
            expListView.ExpandGroup(expandedGroup);
        }

        /// <summary>
        /// Barcode rows are counted; serial and material rows are summed on field 2 with
        /// Convert.ToSingle, which follows the current culture and throws on a row with fewer than
        /// three fields or a non-numeric quantity. Example: material rows M1,Desc,2,5 and
        /// M2,Desc,0.5,6 give niccCount 2.5 in a culture using a dot for decimals.
        /// </summary>
        private void CountChildItems()
        {
            iccBarcodesCount = barcodesList.Count;
            iccNonBarcodesCount = serialsList.Sum(x => Convert.ToSingle(x.Split(',')[2]));
            niccCount = materialsList.Sum(x => Convert.ToSingle(x.Split(',')[2]));

            // Continue is removed from layout (Gone) when the three values add to exactly 0, as
            // after a reset.
            btnContinue.Visibility = iccBarcodesCount + iccNonBarcodesCount + niccCount != 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Sends a scanned code with the current barcode and serial rows to the controller as
        /// ProcessItem and acts on the reply. ValidationError shows the message with an error buzz,
        /// Conflict asks whether to add the material as an unknown non-ICC item, and Success routes
        /// the entry to the ICC or NICC group by the reply's IsICC flag. Material rows are not part
        /// of the list sent here.
        /// </summary>
        private async Task ProcessScannedData(LNGBarcode barcodeResult)
        {
            try
            {
                var items = new List<string>();
                items.AddRange(barcodesList);
                items.AddRange(serialsList);
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.Null },
                    { "Barcode", barcodeResult.Content },
                    { "GTIN", barcodeResult.IsGTIN},
                    { "Items", items }
                };

                LNGControllerResult BarcodeResult = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ProcessItem, arguments);
                if (BarcodeResult.Result == LNGControllerResult.ResultCode.ValidationError)
                {
                    CommonBase.playRumble(CommonBase.Sound.ERROR);
                    Toast.MakeText(this, BarcodeResult.Data as string, ToastLength.Long).Show();
                }
                else if (BarcodeResult.Result == LNGControllerResult.ResultCode.Conflict)
                {
                    Dictionary<string, string> matDetails = BarcodeResult.Data as Dictionary<string, string>;
                    AlertDialog dialog = null;
                    // The yes handler runs later from the dialog; dialog is declared first so the
                    // lambda can dismiss it.
                    dialog = ShowPopupYesNo(matDetails["Message"], async (sender, eventArgs) =>
                    {
                        DismissDialog(dialog);
                        var args = new Dictionary<string, object>()
                        {
                            { "Mode", CustomerBlindAuditController.Owner.Material },
                            { "IsICC", 0 },
                            { "MaterialNumber", matDetails["MaterialNumber"] }
                        };

                        // The material is created first with IsICC 0; if the reply's Owner is
                        // Material, ProcessResult keeps its Product, then DisplayData adds the
                        // entry with description UNKNOWN and quantity 1 as scanned.
                        var response = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.CreateItems, args);
                        ProcessResult(response);

                        expandedGroup = (int)CustomerBlindAuditController.Owner.NICC;
                        DisplayData(null, matDetails["MaterialNumber"], "UNKNOWN", "1", 1);
                    });
                }
                else if (BarcodeResult.Result == LNGControllerResult.ResultCode.Success)
                {
                    Dictionary<string, string> matDetails = BarcodeResult.Data as Dictionary<string, string>;
                    // Convert.ToBoolean accepts True or False in any letter case and treats null
                    // as false; other text throws into the catch below.
                    expandedGroup = Convert.ToBoolean(matDetails["IsICC"]) ? (int)CustomerBlindAuditController.Owner.ICC : (int)CustomerBlindAuditController.Owner.NICC;
                    // DisplayData is async void, so this line returns before the row is added and
                    // the finally block can resume scanning first.
                    DisplayData(matDetails["Barcode"], matDetails["MaterialNumber"], matDetails["MaterialDescription"], matDetails["Quantity"], 1);
                }
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                Toast.MakeText(this, e.Message, ToastLength.Long).Show();
                CommonBase.playRumble(CommonBase.Sound.ERROR);
            }
            finally
            {
                // Runs after every outcome, exceptions included, so the scanner is ready for the
                // next code.
                ContinueWithBarcodeScanning();
            }
        }

        /// <summary>
        /// Builds an InventoryItem for the current audit and asks the controller to create it. It
        /// returns the id in Data only on Success with Owner Null, and 0 otherwise. A material
        /// number of exactly UNKNOWN, compared case-sensitively, sets the unknown-material flag.
        /// </summary>
        private async Task<int> CreateInventoryItem(string barcode, string serial, string materialNumber, float quantity, int isScanned, int isICC)
        {
            var item = new InventoryItem()
            {
                customer_inventory_id = instance["CustomerInventoryId"] != null ? Convert.ToInt32(instance["CustomerInventoryId"]) : 0,
                is_icc = isICC,
                is_temp_tag = 0, // a normal tag, not a temporary one
                is_scanned = isScanned,
                is_unknown_material = materialNumber == "UNKNOWN" ? 1 : 0,
                barcode = barcode,
                vendor_serial = serial,
                quantity = Convert.ToSingle(quantity),
                time_stamp = DateTime.Now.ToString()
            };

            var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.Null },
                    { "Item", item },
                    { "MaterialNumber", materialNumber }
                };

            LNGControllerResult result = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.CreateItems, arguments);
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                // Owner is compared by enum name, so the reply must name Null exactly.
                if (result.Owner == CustomerBlindAuditController.Owner.Null.ToString())
                    return Convert.ToInt32(result.Data);
            }
            return 0;
        }

        /// <summary>
        /// After confirmation, asks the controller to delete everything with Mode Reset and empty
        /// lists, then clears all local rows and items without reloading, reopens the barcode group
        /// and hides Continue through CountChildItems. The local clearing runs whatever the
        /// controller answers.
        /// </summary>
        private void ResetCustomerBlindAudit()
        {
            ShowPopupYesNo(Resource.String.ResetCustomerBlindAudit_Confirm, async (sender, eventArgs) =>
            {
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.Reset },
                    { "Items", new List<string>() },
                    { "SelectedItems", new List<string>() }
                };

                ProcessResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.DeleteItems, arguments));

                expandedGroup = (int)CustomerBlindAuditController.Owner.ICCBarcode;
                barcodesList.Clear();
                serialsList.Clear();
                materialsList.Clear();
                customerInventoryItems.Clear();
                this.CountChildItems();
                this.BindExpandableListView(expandedGroup);
            });
        }

        /// <summary>
        /// Opens the manual-entry dialog matching the expanded group: barcode, serial or material.
        /// The tag falls back to Material for other groups, yet a dialog appears only when
        /// expandedGroup equals one of the three values. An existing fragment with the same tag is
        /// removed first so two copies can't stack. Scanning is off while the dialog is open,
        /// Cancelable false blocks back and outside taps, and OnFinished turns scanning back on.
        /// </summary>
        private void OnManualAddClick(object sender, EventArgs e)
        {
            CustomerBlindAuditController.Owner fragmentTag = expandedGroup == (int)CustomerBlindAuditController.Owner.ICCBarcode ? CustomerBlindAuditController.Owner.ICCBarcode :
                expandedGroup == (int)CustomerBlindAuditController.Owner.ICCSerial ? CustomerBlindAuditController.Owner.ICCSerial : CustomerBlindAuditController.Owner.Material;

            FragmentTransaction ft = FragmentManager.BeginTransaction();
            Fragment prev = FragmentManager.FindFragmentByTag(fragmentTag.ToString());
            if (prev != null)
                ft.Remove(prev);
            ft.AddToBackStack(fragmentTag.ToString());

            if (expandedGroup == (int)CustomerBlindAuditController.Owner.ICCBarcode)
            {
                DeregisterForBarcodes();
                var frag = ManualBarodeFragment.NewInstance(null);
                frag.Cancelable = false;
                frag.Show(ft, fragmentTag.ToString());
                frag.OnFinished += (s, d) => { RegisterForBarcodes(); };

            }
            else if (expandedGroup == (int)CustomerBlindAuditController.Owner.ICCSerial)
            {
                DeregisterForBarcodes();
                var frag = ManualSerialFragment.NewInstance(null);
                frag.Cancelable = false;
                frag.Show(ft, fragmentTag.ToString());
                frag.OnFinished += (s, m) => { RegisterForBarcodes(); };
            }
            else if (expandedGroup == (int)CustomerBlindAuditController.Owner.Material)
            {
                DeregisterForBarcodes();
                var frag = ManualMaterialFragment.NewInstance(null);
                frag.Cancelable = false;
                frag.Show(ft, fragmentTag.ToString());
                frag.OnFinished += (s, n) => { RegisterForBarcodes(); };
            }
        }

        /// <summary>
        /// Does nothing when none of the checked selection lists has entries; otherwise confirms
        /// and hands the selection taken at this moment to DeleteSelectedItems.
        /// </summary>
        private void OnDeleteClick(object sender, EventArgs eventArgs)
        {
            Dictionary<string, List<string>> selectionInfo = listAdapter.GetSelectedItemsInfo();
            if (selectionInfo["Barcodes"].Count != 0 || selectionInfo["Serials"].Count != 0 || selectionInfo["Materials"].Count != 0 || selectionInfo["NICCMaterials"].Count != 0)
            {
                AlertDialog dialog = null;
                dialog = ShowPopupYesNo(Resource.String.ConfirmDeleteOrReverseAction, (s, ev) =>
                {
                    DismissDialog(dialog);
                    this.DeleteSelectedItems(selectionInfo);
                });
            }
        }

        /// <summary>
        /// Sends one DeleteItems request per non-empty selection kind, awaiting each before the
        /// next, in the order barcodes, ICC serials, ICC materials, NICC materials. Each reply goes
        /// through ProcessDelete, which re-stores the returned rows under the matching header. Then
        /// it reloads items, leaves edit mode and rebuilds the list. The selection must hold the
        /// keys Barcodes, ICCSerials, Materials and NICCMaterials.
        /// </summary>
        private async void DeleteSelectedItems(Dictionary<string, List<string>> selectionInfo)
        {
            List<string> listOfSelectedItems = selectionInfo["Barcodes"];

            if (listOfSelectedItems.Count != 0)
            {
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.ICCBarcode },
                    { "Items", barcodesList },
                    { "SelectedItems", listOfSelectedItems }
                };

                LNGControllerResult request = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.DeleteItems, arguments);
                ProcessDelete(request);
            }

            var listOfICCMaterials = selectionInfo["ICCSerials"];
            
            if (listOfICCMaterials.Count != 0)
            {
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.ICCSerial },
                    { "Items", serialsList },
                    { "SelectedItems", listOfICCMaterials }
                };

                LNGControllerResult request = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.DeleteItems, arguments);
                ProcessDelete(request);
            }

            var matList = selectionInfo["Materials"];
            if (matList.Count != 0)
            {
                // ICC materials are deleted under Owner NICC with Type IsICC and the serial rows
                // as Items; ProcessDelete then takes the group from the reply's IsICC value.
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.NICC },
                    { "Items", serialsList },
                    { "SelectedItems", matList },
                    { "Type", "IsICC"}
                };

                LNGControllerResult request = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.DeleteItems, arguments);
                ProcessDelete(request);
            }

            var niccMatList = selectionInfo["NICCMaterials"];
            if (niccMatList.Count != 0)
            {
                // NICC materials use the same Owner but Type NICC and the material rows.
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.NICC },
                    { "Items", materialsList },
                    { "SelectedItems", niccMatList },
                    { "Type", "NICC"}
                };

                LNGControllerResult request = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.DeleteItems, arguments);
                ProcessDelete(request);
            }

            await GetUpdatedInventoryItems();

            // Edit mode is cleared on the old adapter just before BindExpandableListView replaces
            // it.
            listAdapter.bEditableMode = false;
            listAdapter.ClearSelection();
            CountChildItems();
            BindExpandableListView(expandedGroup);
        }

        /// <summary>
        /// Points the header at the given list and makes that group the expanded one. Remove then
        /// Add replaces the entry because Add throws on an existing key; expandGroup must be 0, 1
        /// or 2 or listDataHeader throws ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateChildList(List<string> list, int expandGroup)
        {
            expandedGroup = expandGroup;
            listDataChild.Remove(listDataHeader[expandGroup]);
            listDataChild.Add(listDataHeader[expandGroup], list);
        }

        /// <summary>
        /// Reloads the audit's inventory items; a Success reply with Owner Null replaces
        /// customerInventoryItems in ProcessResult.
        /// </summary>
        private async Task GetUpdatedInventoryItems()
        {
            var arguments = new Dictionary<string, object>() {
                { "Mode", CustomerBlindAuditController.Owner.Inventory }
            };

            LNGControllerResult received = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ReadItems, arguments);
            ProcessResult(received);
        }

        /// <summary>
        /// On Success with an Owner name it stores inventory items for Owner Null or the material
        /// Product for Owner Material and ignores other owners. On NoInventory it stops scanning
        /// and finishes the activity with the reply's result code and an IsFromTrip extra. Other
        /// result codes change nothing, and an Owner that isn't an enum name makes Enum.Parse
        /// throw.
        /// </summary>
        private void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.Success && !string.IsNullOrWhiteSpace(result.Owner))
            {
                switch ((CustomerBlindAuditController.Owner)Enum.Parse(typeof(CustomerBlindAuditController.Owner), result.Owner))
                {
                    case CustomerBlindAuditController.Owner.Null:
                        customerInventoryItems = result.Data as List<CustomerInventoryItem>;
                        break;
                    case CustomerBlindAuditController.Owner.Material:
                        materialInfo = result.Data as Product;
                        break;
                    default:
                        break;
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.NoInventory)
            {
                DeregisterForBarcodes();
                var response = result.Data as Dictionary<string, object>;
                LNGActivityResultBundle extras = LNGActivityResultBundle.Create(null);
                // IsFromTrip is normalised to the text True or False; a null value counts as
                // false.
                extras["IsFromTrip"] = Convert.ToBoolean(response["IsFromTrip"]).ToString();
                Finish((ProcessFlowConstants.actionResultCode)response["Data"], extras);
            }
        }

        /// <summary>
        /// On Success, replaces the serial or material rows and the inventory items with those in
        /// the reply, and re-stores the rows under the ICCSerial or NICC group, which also makes it
        /// the expanded one. A Success reply must carry an Owner name, since it is parsed without a
        /// null check.
        /// </summary>
        private void ProcessUpdate(LNGControllerResult updateResponse)
        {
            if (updateResponse.Result == LNGControllerResult.ResultCode.Success)
            {
                CustomerBlindAuditController.Owner type = (CustomerBlindAuditController.Owner)Enum.Parse(typeof(CustomerBlindAuditController.Owner), updateResponse.Owner);

                switch (type)
                {
                    case CustomerBlindAuditController.Owner.ICCSerial:
                        var serialDetails = updateResponse.Data as Dictionary<string, object>;
                        serialsList = serialDetails["SelectedItems"] as List<string>;
                        customerInventoryItems = serialDetails["InventoryItems"] as List<CustomerInventoryItem>;
                        this.UpdateChildList(serialsList, (int)CustomerBlindAuditController.Owner.ICCSerial);
                        break;
                    case CustomerBlindAuditController.Owner.NICC:
                        var materialDetails = updateResponse.Data as Dictionary<string, object>;
                        materialsList = materialDetails["SelectedItems"] as List<string>;
                        customerInventoryItems = materialDetails["InventoryItems"] as List<CustomerInventoryItem>;
                        this.UpdateChildList(materialsList, (int)CustomerBlindAuditController.Owner.NICC);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// On Success, re-stores the returned rows under the matching header: a plain list for
        /// ICCBarcode and ICCSerial, and for NICC a dictionary whose Items are the rows and whose
        /// IsICC value, converted to an int, is the group index. The three local row lists are not
        /// reassigned here.
        /// </summary>
        private void ProcessDelete(LNGControllerResult deleteResponse)
        {
            if (deleteResponse.Result == LNGControllerResult.ResultCode.Success)
            {
                switch ((CustomerBlindAuditController.Owner)Enum.Parse(typeof(CustomerBlindAuditController.Owner), deleteResponse.Owner))
                {
                    case CustomerBlindAuditController.Owner.ICCBarcode:
                        var data = deleteResponse.Data as List<string>;
                        UpdateChildList(data, (int)CustomerBlindAuditController.Owner.ICCBarcode);
                        break;
                    case CustomerBlindAuditController.Owner.ICCSerial:
                        var data2 = deleteResponse.Data as List<string>;
                        UpdateChildList(data2, (int)CustomerBlindAuditController.Owner.ICCSerial);
                        break;
                    case CustomerBlindAuditController.Owner.NICC:
                        var dictData = deleteResponse.Data as Dictionary<string, object>;
                        var dictData2 = dictData["Items"] as List<string>;
                        UpdateChildList(dictData2, Convert.ToInt32(dictData["IsICC"]));
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Checks a typed barcode against the rows of all three groups with ValidateItem; any
        /// exception becomes a ValidationError carrying the message, so a result always comes back.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateBarcode(string barcode)
        {
            try
            {
                var items = new List<string>();
                items.AddRange(barcodesList);
                items.AddRange(serialsList);
                items.AddRange(materialsList);
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.Null },
                    { "Barcode", barcode },
                    { "BarcodesList", items }
                };

                return await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ValidateItem, arguments);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ValidationError,
                    Data = e.Message
                };
            }
        }

        /// <summary>
        /// Validates a material number and quantity for a non-ICC entry without saving it; errors
        /// come back as ValidationError.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateMaterial(string materialNumber, string quantity)
        {
            try
            {
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.Material },
                    { "MaterialNumber", materialNumber },
                    { "Quantity", quantity },
                    { "IsICC", false },
                };

                return await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ValidateItem, arguments);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                // The Contains test is case-sensitive and yields the plain names Material or
                // Quantity, whereas the Save methods compare in lower case and yield UIViewHolder
                // names.
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ValidationError,
                    Data = e.Message,
                    Owner = e.Message.Contains("Material") ? "Material" : "Quantity" // If the error is for MaterialNumber, show the error in MaterialNumber feild else in quantity
                };
            }
        }

        /// <summary>
        /// Validates and saves a barcode with its confirmation entry in one ValidateAndSaveItem
        /// call, sending the rows of all three groups; any exception points the error at the
        /// confirm field.
        /// </summary>
        internal async Task<LNGControllerResult> SaveBarcode(string barcode, string confirmBarcode)
        {
            try
            {
                var items = new List<string>();
                items.AddRange(barcodesList);
                items.AddRange(serialsList);
                items.AddRange(materialsList);
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.Null },
                    { "Barcode", barcode },
                    { "ConfirmBarcode", confirmBarcode },
                    { "BarcodesList", items }
                };

                return await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ValidateAndSaveItem, arguments);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ValidationError,
                    Data = e.Message,
                    Owner = CustomerBlindAuditController.UIViewHolder.CONFBARCODE.ToString() // Show the error in the confirm barcode field
                };
            }
        }

        /// <summary>
        /// Validates and saves a non-ICC material with its quantity, sending the material rows as
        /// Items. An error goes to the material field when its message mentions material in any
        /// case, else to quantity; a message such as Quantity must be positive goes to QUANTITY.
        /// </summary>
        internal async Task<LNGControllerResult> SaveMaterial(string materialNumber, string quantity)
        {
            try
            {
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.Material },
                    { "MaterialNumber", materialNumber },
                    { "Quantity", quantity },
                    { "IsICC", false },
                    { "Items", materialsList }
                };

                return await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ValidateAndSaveItem, arguments);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ValidationError,
                    Data = e.Message,
                    Owner = e.Message.ToLower().Contains("material") ? CustomerBlindAuditController.UIViewHolder.MATERIALNUMBER.ToString() : CustomerBlindAuditController.UIViewHolder.QUANTITY.ToString() // If the error is for MaterialNumber, show the error in MaterialNumber feild else in quantity
                };
            }
        }

        /// <summary>
        /// Works like SaveMaterial for an ICC serial: IsICC is true and the serial rows go as
        /// Items; errors not mentioning material go to the serial number field.
        /// </summary>
        internal async Task<LNGControllerResult> SaveSerial(string serialNumber, string materialNumber, string quantity)
        {
            try
            {
                var arguments = new Dictionary<string, object>() {
                    { "Mode", CustomerBlindAuditController.Owner.ICCSerial },
                    { "SerialNumber", serialNumber },
                    { "MaterialNumber", materialNumber },
                    { "Quantity", quantity },
                    { "IsICC", true },
                    { "Items", serialsList }
                };

                return await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ValidateAndSaveItem, arguments);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.ValidationError,
                    Data = e.Message,
                    Owner = e.Message.ToLower().Contains("material") ? CustomerBlindAuditController.UIViewHolder.MATERIALNUMBER.ToString() : CustomerBlindAuditController.UIViewHolder.SERIALNUMBER.ToString() // If the error is for MaterialNumber, show the error in MaterialNumber feild else in serial number
                };
            }
        }

        /// <summary>
        /// Creates the material record first, then adds the entry through DisplayData with the
        /// number upper-cased and isScanned 0. DisplayData runs whatever the create reply says, and
        /// a null materialNumber throws at ToUpper after the create request has gone out.
        /// </summary>
        internal async void SaveUnknownMaterial(string barcode, string materialNumber, string materialDesc, string quantity, int isICC)
        {
            var Args = new Dictionary<string, object>() {
                { "Mode", CustomerBlindAuditController.Owner.Material },
                { "IsICC", isICC },
                { "MaterialNumber", materialNumber }
            };

            ProcessResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.CreateItems, Args));
            DisplayData(barcode, materialNumber.ToUpper(), materialDesc, quantity, 0);
        }

        /// <summary>
        /// Reads the material into materialInfo and classifies it: types 01, 03 or 05 with
        /// IndoFollowUp 0 give Generic, type 02 with IndoFollowUp 0 gives TNP, anything else, a
        /// null material included, gives ICC. Type 03 with IndoFollowUp 1 fails both tests and
        /// returns ICC. If the read isn't Success with Owner Material, the materialInfo from an
        /// earlier lookup is classified.
        /// </summary>
        internal async Task<int> GetMaterialTypeByNumber(string materialNumber)
        {
            var arguments = new Dictionary<string, object>() {
                { "Mode", CustomerBlindAuditController.Owner.Material },
                { "MaterialNumber", materialNumber }
            };

            ProcessResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ReadItems, arguments));

            if (materialInfo != null)
            {
                // Check if the material is a Generic or Metallic
                if (materialInfo.MaterialType == "01" || materialInfo.MaterialType == "03" || materialInfo.MaterialType == "05")
                {
                    // If the material does not have indofollowup, return as a Generic material
                    if (materialInfo.IndoFollowUp == 0) // Normal Tag
                        return (int)CustomerBlindAuditController.Owner.Generic;
                }
            }
            // Check if the material is a TnP and if the tag is not special. Return as a TnP material
            if (materialInfo != null && ((materialInfo.MaterialType == "02" && materialInfo.IndoFollowUp == 0)))
                return (int)CustomerBlindAuditController.Owner.TNP;

            // Return to show the neccesary error message.
            return (int)CustomerBlindAuditController.Owner.ICC;
        }

        /// <summary>
        /// Same lookup as GetMaterialTypeByNumber but returns the material id; when materialInfo is
        /// null the returned task faults with NullReferenceException.
        /// </summary>
        internal async Task<int> GetMaterialIDByNumber(string materialNumber)
        {
            var arguments = new Dictionary<string, object>() {
                { "Mode", CustomerBlindAuditController.Owner.Material },
                { "MaterialNumber", materialNumber }
            };

            ProcessResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.ReadItems, arguments));
            return materialInfo.Id;
        }

        /// <summary>
        /// Sends a new quantity for one inventory item with Mode Quantity; the reply goes through
        /// ProcessResult, so rows and counts on screen change only through UpdateQuantityInView.
        /// </summary>
        internal async void UpdateInventoryItemQuantity(int inventoryItemId, float quantity)
        {
            var arguments = new Dictionary<string, object>() {
                { "Mode", "Quantity" },
                { "InventoryItemId", inventoryItemId },
                { "Quantity", Convert.ToSingle(quantity) }
            };

            LNGControllerResult result = await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.Processing, (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.UpdateItems, arguments);
            ProcessResult(result);
        }

        /// <summary>
        /// Replaces one row's quantity in the serial group when selector is the ICC owner name, or
        /// in the material group when it is the Material owner name; any other selector does
        /// nothing. The matched row is removed and a rebuilt one appended, so it moves to the end,
        /// and only that group's count is recomputed, leaving Continue's visibility unchanged.
        /// </summary>
        internal async void UpdateQuantityInView(string selector, string newQty, string matNumber, string matDesc, int inventoryId)
        {
            if (selector == CustomerBlindAuditController.Owner.ICC.ToString())
            {
                // To update the value in the view, get the item and delete and create the array and push the item
                int findIndex = -1;
                // The loop runs to the end, so the last row sharing the material number wins, and
                // IndexOf finds the first row with that exact text. Rows A,M1,2,7 and B,m1,3,8
                // with matNumber M1, newQty 5 and id 9 lose the second row and gain ,M1,5,9, for a
                // count of 7.
                foreach (var serial in serialsList)
                {
                    // Split the array for barcode size
                    string[] serialElement = serial.Split(',');
                    if (serialElement[1].Equals(matNumber, StringComparison.OrdinalIgnoreCase))
                        findIndex = serialsList.IndexOf(serial);
                }
                if (findIndex != -1)
                {
                    serialsList.RemoveAt(findIndex);
                    // format the barcode: Serial Number, Material Number, Quantity, Material Id.
                    serialsList.Add(string.Format("{0},{1},{2},{3}", string.Empty, matNumber, newQty, inventoryId));

                    // Re-stores the list and makes the serial group the expanded one, which the
                    // rebind below opens.
                    UpdateChildList(serialsList, (int)CustomerBlindAuditController.Owner.ICCSerial);
                    iccNonBarcodesCount = serialsList.Sum(x => Convert.ToSingle(x.Split(',')[2]));

                    // Items are reloaded so the new adapter gets the controller's current items
                    // along with the new count.
                    await GetUpdatedInventoryItems();

                    this.BindExpandableListView(this.expandedGroup);
                }
            }
            else if (selector == CustomerBlindAuditController.Owner.Material.ToString())
            {
                // To update the value in the view, get the item and delete and create the array and push the item
                int findIndex = -1;
                // Material rows match on field 0, the material number, ignoring case; as above the
                // last match wins and the rebuilt row goes to the end.
                foreach (var serial in materialsList)
                {
                    // Split the array for barcode size
                    string[] serialElement = serial.Split(',');
                    if (serialElement[0].Equals(matNumber, StringComparison.OrdinalIgnoreCase))
                        findIndex = materialsList.IndexOf(serial);
                }
                if (findIndex != -1)
                {
                    materialsList.RemoveAt(findIndex);
                    // format the barcode: Materil Number, material desciption, Quantity, Material Inventory Id.
                    materialsList.Add(string.Format("{0},{1},{2},{3}", matNumber, matDesc, newQty, inventoryId));

                    // Makes the material group the expanded one before the rebind.
                    UpdateChildList(materialsList, (int)CustomerBlindAuditController.Owner.NICC);
                    niccCount = materialsList.Sum(x => Convert.ToSingle(x.Split(',')[2]));

                    await GetUpdatedInventoryItems();

                    this.BindExpandableListView(this.expandedGroup);
                }
            }
        }
    }
}
