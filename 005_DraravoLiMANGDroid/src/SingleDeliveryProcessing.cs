/*
 * Runs the single-delivery processing screen. It loads a delivery's rows and its supply and return
 * counters from the single delivery controller and shows them in an expandable list, with Supply,
 * Return and Finalise tabs. Nearly every action packs a Dictionary of named values and sends it to
 * GetController().ProcessUserEvent or ValidateUserInput with a context from LNGAppAreaContext. It
 * then copies the returned rows, delivery items and counters back into lstDeliveryProcessingData,
 * deliveryModel and the float fields, and redraws through BindExpandableListView and
 * UpdateCountTracker. Scans enter through ProcessBarcode and ProcessScannedBarcode, which branch
 * on the result's Owner into chains of popups whose callbacks continue the work. Static fields and
 * the SingleDeliveryInfo and CommonBase flags carry state between launches, for example to reopen
 * on the finalise tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.CommonBase;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using static Draravo.LiMA_NG.ConfigurationController;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Portrait-only activity for one delivery. ShowBatchManagementScreen hands this activity to
    /// BatchManagementFragment as its IBatchManagementService, and the public batch methods at the
    /// end of the class are written for that role. Scanning is switched on and off around every
    /// dialog that takes its own input.
    /// </summary>
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SingleDeliveryProcessing : LNGActivity, IBatchManagementService
    {
        /// <summary>
        /// The single delivery controller's views this screen and its dialogs talk to.
        /// </summary>
        private enum LNGAppAreaContext
        {
            /// <summary>
            /// Each value reuses a number from SingleDeliveryController.Interaction or
            /// ControllerInteraction, so the int cast is exactly the context the controller
            /// receives. The names here differ from the controller names they map to, so look up
            /// the right-hand side when tracing a call.
            /// </summary>
            AppAreaContextSingleDelivery = (int)SingleDeliveryController.Interaction.SingleDeliveryProcessing,
            SingleDelivery_AddMaterialActivity = (int)SingleDeliveryController.Interaction.ProcessSelectMaterial,
            SingleDelivery_AddMaterialFragment = (int)SingleDeliveryController.ControllerInteraction.ValidateAddNewMaterial,
            SingleDelivery_BarcodeResolution = (int)SingleDeliveryController.ControllerInteraction.ValidateIccAddItems,
            SingleDelivery_AddBarcodeManually = (int)SingleDeliveryController.ControllerInteraction.UpdateMaterialDetails,
            SingleDelivery_EnterNonIccManually = (int)SingleDeliveryController.ControllerInteraction.NICCMaterialControl,
            SingleDelivery_BatchManagement = (int)SingleDeliveryController.ControllerInteraction.BatchManagement
        }

        /// <summary>
        /// Context slots of the single delivery controller this screen sets for a manual add.
        /// </summary>
        private enum LNGContextType
        {
            /// <summary>
            /// Cast to int and passed to SetContext. OnManualAddClick (on NIPP) and
            /// DisplayAddMaterialIcon (on Intouch) write the open group. The Intouch add dialog
            /// sets IsSingleDelivery true while it is open and sets it back to false only when it
            /// returns data.
            /// </summary>
            ExpandedGroup = SingleDeliveryController.ApplicationContextKeys.ExpandedMaterialGroup,
            IsSingleDelivery = SingleDeliveryController.ApplicationContextKeys.IsManuallyAddedMaterial
        }

        /// <summary>
        /// The section an item belongs to, as is_return: 0 supply, 1 return.
        /// </summary>
        private enum Action
        {
            /// <summary>
            /// Supply is 0 and Return is 1, the same numbers that is_return holds and that requests
            /// send as IsReturn. UpdateProceesingData also reuses these two values as a 0/1 scan
            /// flag.
            /// </summary>
            Supply,
            Return
        }

        /// <summary>
        /// The groups of the item list: serialized cylinders, then the other materials.
        /// </summary>
        private enum TabValues
        {
            /// <summary>
            /// IccMaterial is group position 0 and NonIccMaterials is position 1 of expListView.
            /// These values are therefore passed straight to ExpandGroup and IsGroupExpanded and
            /// stored in expandedGroup.
            /// </summary>
            IccMaterial,
            NonIccMaterials
        }

        /// <summary>
        /// How a barcode came in, as the controller's IsScanned flag.
        /// </summary>
        internal enum BarcodeScanTypes
        {
            /// <summary>
            /// Manual is 0 and Scanned is 1. scanValue starts at 1, so an entry counts as scanned
            /// until some path stores another value.
            /// </summary>
            Manual,
            Scanned
        }

        #region Class Variables
        public ImageButton btnPrintPreview;
        /// <summary>
        /// Scan type of the pending entry, as a BarcodeScanTypes number. It is set together with
        /// addMaterialBarcode before an add-material or select-material popup, so that
        /// AddBarcodeFromSelectScreen and AddMaterialToDelivery can reuse it.
        /// AddBarcodeFromSelectScreen resets it to Scanned after use.
        /// </summary>
        int scanValue = 1;
        /// <summary>
        /// Static, so it outlives this activity and is shared by every instance.
        /// GetDeliveryByNumber replaces it only when the loaded delivery's id is not -1. Several
        /// controller answers, such as those in HasPalletBarcodes, PerformActionOnOk and
        /// CreateOrUpdateActualItem, later replace it with a new Delivery object.
        /// </summary>
        public static Delivery deliveryModel;
        /// <summary>
        /// Barcode waiting for a material choice between a popup and the add or select screen. It
        /// is cleared when the popup is declined, after AddBarcodeFromSelectScreen and at the end
        /// of AddMaterialToDelivery. InsertPlannedMaterial sends it as the Barcode value.
        /// </summary>
        string addMaterialBarcode = string.Empty;
        public static string SelectedICCMatNum;
        /// <summary>
        /// Material number of the most recent add or barcode assignment. Being static, it can be
        /// read without an instance of this activity.
        /// </summary>
        public static string lastAddedBarcodeMaterialNumber;
        /// <summary>
        /// TabValues position of the open list group. OnManualAddClick chooses the add dialog from
        /// it, and several requests send it as ExpandedGroup. The GroupExpand handler,
        /// ExpandSection, InsertPlannedMaterial and UpdatePlannedMaterial all overwrite it.
        /// </summary>
        public int expandedGroup = 0;
        /// <summary>
        /// Group that was open before the latest expand. The GroupExpand handler collapses it, so
        /// only one group stays open at a time.
        /// </summary>
        int previousGroup;
        /// <summary>
        /// True while the Return section is the active one. Most requests send it, or the Action
        /// number derived from it, as IsReturn or Section, and BindExpandableListView picks the
        /// group to open from it.
        /// </summary>
        bool returnClicked;
        /// <summary>
        /// Set from the controller's MoveToFinaliseTab value in GetDeliveryByNumber. OnCreate opens
        /// the finalise tab when it is true.
        /// </summary>
        bool moveToFinaliseTab;
        /// <summary>
        /// True while the finalise tab is shown. AddBurgerMenu adds the printer entry, and on
        /// Impress the ADR entry, only when it is set.
        /// </summary>
        bool finalTabClicked;
        public ExpandableListView expListView;
        /// <summary>
        /// Last non-zero right edge of the list, saved on window focus change. OnSupplyClick and
        /// OnReturnClick write it back to expListView.Right before placing the group indicator.
        /// </summary>
        int expListViewRightPosition;
        /// <summary>
        /// Quantity counters: a total for each section, plus that section's ICC and non-ICC parts,
        /// for both actual and planned. UpdateCountTracker shows actual over planned for each tab.
        /// GetDeliveryByNumber and UpdateQuantityField set all twelve, while the add, delete and
        /// handling-unit paths update only some of them.
        /// </summary>
        float actualSupply;
        float actualSupplyICC;
        float actualSupplyNICC;
        float actualReturn;
        float actualReturnICC;
        float actualReturnNICC;
        float plannedSupply;
        float plannedSupplyICC;
        float plannedSupplyNICC;
        float plannedReturn;
        float plannedReturnICC;
        float plannedReturnNICC;
        #endregion

        #region Control Variables
        /// <summary>
        /// Delivery shown on this screen. InitialiseLayout starts it as an empty Delivery and
        /// GetDeliveryByNumber replaces it. After a load with an id other than -1 it is the same
        /// object as deliveryModel, until either field is reassigned.
        /// </summary>
        private Delivery singleDeliveryItems;
        /// <summary>
        /// Created by the first BindExpandableListView and updated in place after that. It also
        /// holds the selected ICC material and the selected barcodes used by delete, batch and
        /// Bind, so most handlers need it to exist.
        /// </summary>
        SingleDeliveryListAdapter listAdapter;
        /// <summary>
        /// New DeliveryFinalise created each time ShowFinaliseTab runs. Tab and preview clicks call
        /// OnHiddenChanged(true) on the latest one.
        /// </summary>
        DeliveryFinalise finalizeFragment;
        /// <summary>
        /// Manual ICC barcode dialog opened by OnManualAddClick. The container check, warning, info
        /// and offline paths close it once the barcode has been handled.
        /// </summary>
        SingleDeliveryAddBarcodeManually addBarcodeFragment;
        /// <summary>
        /// Rows of the list, one per material and section. Almost every request sends them, and
        /// most SUCCESS answers replace them with the list the controller returns.
        /// </summary>
        List<SingleDeliveryModel> lstDeliveryProcessingData;
        /// <summary>
        /// Filled in OnCreate with the supply and return captions, in that order, and handed to the
        /// adapter.
        /// </summary>
        List<string> listDataHeader;
        ImageButton btnSupply;
        ImageButton btnReturn;
        ImageButton btnFinalize;
        ImageButton btnScan;
        ImageButton btnDelete;
        ImageButton btnInfo;
        ImageButton btnBatchIcon;
        ImageButton btnComplaint;
        TextView tvSupplyCounter;
        TextView tvReturnCounter;
        TextView tvFinalizeCounter;
        LinearLayout lnrLayoutBtn;
        LinearLayout lnrLayoutTextView;
        LinearLayout finalizeFragLayout;
        FloatingActionButton btnManualAdd;
        /// <summary>
        /// Last popup stored through this field. Popup callbacks dismiss it through the field, so a
        /// newer popup stored here replaces the reference the older callback will dismiss.
        /// SetDeliveryIccBarcode and ProcessSerialMaterial use a local variable instead.
        /// </summary>
        AlertDialog dialog;
        private DrawerLayout drawerLayout;
        /// <summary>
        /// Shared progress dialog. It is passed by ref to ShowProgressBar and closed with
        /// HideProgressBar.
        /// </summary>
        ProgressDialog progressDialog;
        private NavigationView navigationView;
        /// <summary>
        /// Number of scans after which the automatic serial material lookup runs. OnCreate reads it
        /// from the LiMATrip\GetSerialMaterialAuto key. The default value 0 turns the automatic
        /// lookup off, because every check first requires a count above 0.
        /// </summary>
        int configSerialMaterialBarcodesCount = 0;
        #endregion

        /// <summary>
        /// The list's right edge is known only after layout, so it is captured here for the tab
        /// handlers. A zero value keeps the earlier one. The group indicator is then placed 100
        /// pixels from the right edge; for example, Right 1080 gives indicator bounds from 980 to
        /// the list width.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                if (expListView.Right != 0)
                {
                    expListViewRightPosition = expListView.Right;
                }

                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }            
        }

        /// <summary>
        /// Back navigation goes through the controller. The DIFOT and processing flags and the
        /// selected material are cleared, scanning stops, DeliveryCancelled is sent, and
        /// ProcessResult acts on the answer, for example finishing on TRANSITION.
        /// base.OnBackPressed is not called, so the screen closes only if the result makes it.
        /// </summary>
        public override async void OnBackPressed()
        {
            try
            {
                SingleDeliveryInfo.Instance.IsFromProcessingScreen = false;
                SingleDeliveryInfo.Instance.DifotDoneShowSignature = false;
                listAdapter.selectedICCmaterial = string.Empty;
                this.DeregisterForBarcodes();
                var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.DeliveryCancelled, null);
                ProcessResult(result);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Scanner callbacks are posted to the UI thread because ProcessScannedBarcode opens
        /// dialogs and changes views. Every hardware scan enters as Scanned. Errors inside the
        /// lambda are logged and the progress dialog is closed there, because the outer catch only
        /// sees errors raised while posting.
        /// </summary>
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                RunOnUiThread(async () =>
                {
                    try
                    {
                        await ProcessScannedBarcode(barcode.Content, (int)BarcodeScanTypes.Scanned);
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Exception");
                        HideProgressBar(progressDialog);
                    }
                });
            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Handles the entries that AddBurgerMenu can add and passes any other id, such as about,
        /// to the base class. Handled items return true, except that the printer and ADR entries
        /// return true only when the controller answered TRANSITION.
        /// </summary>
        protected override async Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            switch (itemID)
            {
                case Resource.Id.menu_add_icon:
                    DisplayAddMaterialIcon(string.Empty, true);
                    return true;
                case Resource.Id.menu_navigate_to_customer_details:
                    await ProcessNavigateToCustomerDetails();
                    return true;
                case Resource.Id.menu_select_layout:
                    SelectDeliveryLayout();
                    return true;
                case Resource.Id.menu_printer_config:
                case Resource.Id.menu_printer_config_GroupB:
                    return await ProcessPrinterConfiguration();
                case Resource.Id.menu_adr_config:
                    return await ProcessADRConfiguration();
                case Resource.Id.menu_getserial_material:
                    return await GetSerialMaterialCall();
                case Resource.Id.menu_chngpurchaseordernum:
                    {
                        // The purchase order dialog opens only when the controller answers
                        // SUCCESS, and its Data string is handed to the dialog. Scanning stays off
                        // until the dialog raises OnFinished; any other answer leaves the screen
                        // unchanged.
                        var response = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                        (int)SingleDeliveryController.SingleDeliveryUserEvent.ChangePurchaseOrderNbr, new Dictionary<string, object>() { { "Mode", ChangePurchaseOrderNumber.Mode.PurchaseOrder.ToString() } });
                        if (response.Result == LNGControllerResult.ResultCode.SUCCESS)
                        {
                            DeregisterForBarcodes();
                            FragmentTransaction ft = CreateFragmentTransaction("dialog");
                            ChangePurchaseOrderNumber ipurchaseOrderFragment = ChangePurchaseOrderNumber.NewInstance(null, true, deliveryModel,
                                response.Data as string);

                            ipurchaseOrderFragment.Cancelable = false;
                            ipurchaseOrderFragment.Show(ft, "dialog"); ipurchaseOrderFragment.OnFinished += (s, e) =>
                            {
                                RegisterForBarcodes();
                            };
                        }
                    }
                    return true;
                default:
                    return await base.HandleBurgerMenuItemSelection(itemID);
            }
        }

        protected override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            // While the list is in selection mode, the toolbar arrow leaves that mode instead of
            // navigating away.
            if (listAdapter.IsEditableMode())
            {
                ResetLayoutAfterDelete();
            }
            else
            {
                base.ToolBar_NavigationOnClick(sender, e);
            }
        }

        protected override bool BarcodeScannerEnabled()
        {
            return true; // We always allow barcode scanning in Single Delivery, even if no active dialog is present
        }

        /// <summary>
        /// The order of steps matters. The title feature must be requested before SetContentView.
        /// The views must be found before GetDeliveryByNumber touches btnPrintPreview. The delivery
        /// must be loaded before LoadActivityUIView creates the adapter that every click handler
        /// and scan relies on. For that reason the click handlers and barcode registration are
        /// wired only after the adapter exists.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.SingleDeliveryProcessing);
                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.progress_loading));

                InitialiseLayout();
                InitializeBurgerMenu(Resource.Id.toolbar, Resource.Id.drawer_layout, Resource.Id.nav_view, null);
                LoadNavigationView(AddBurgerMenu());

                // Two headers, supply first and return second, matching the group order the
                // adapter shows.
                listDataHeader = new List<string>();
                listDataHeader.Add(Resources.GetString(Resource.String.supply));
                listDataHeader.Add(Resources.GetString(Resource.String.returnTab));
                lstDeliveryProcessingData = new List<SingleDeliveryModel>();

                // Fills the rows, the twelve counters, singleDeliveryItems and moveToFinaliseTab,
                // all of which the steps below read.
                await GetDeliveryByNumber();

                HideProgressBar(progressDialog);
                LoadActivityUIView();
                OnGroupExpandClick();

                btnScan.Click += (s, e) => { Scan(); };
                btnDelete.Click += (s, ev) => { OnDeleteClick(); };
                btnBatchIcon.Click += (s, e) => { OnBatchIconClick(); };
                btnSupply.Click += (s, ev) => { OnSupplyClick(); };
                btnReturn.Click += (s, ev) => { OnReturnClick(); };
                btnFinalize.Click += (s, ev) => { OnFinalizeClick(); };
                btnManualAdd.Click += (s, ev) => { OnManualAddClick(); };
                btnPrintPreview.Click += (s, ev) => { OnPreviewClick(); };
                RegisterForBarcodes();
                // string.Join builds the key LiMATrip\GetSerialMaterialAuto. When the key is
                // missing the value is 0, which keeps the automatic serial lookup off.
                configSerialMaterialBarcodesCount = ConfigurationManager.Instance.GetKeyAsIntOrDefault(string.Join(@"\", "LiMATrip", "GetSerialMaterialAuto"), 0);

                // The screen opens on the finalise tab when it returns from print preview, layout
                // selection, ADR language or printer configuration, or when the controller asked
                // for it. ProcessPrinterConfiguration, ProcessADRConfiguration and
                // SelectDeliveryLayout set those flags before finishing. The flags are cleared
                // here so that the next plain launch starts on Supply.
                if (CommonBase.IsReturnFromPrintPreview || moveToFinaliseTab || CommonBase.IsReturnFromLayoutSelection
                            || CommonBase.IsReturnFromADRLanguage || CommonBase.IsReturnFromPrinterConfiguration)
                {
                    OnFinalizeClick();
                    CommonBase.IsReturnFromPrintPreview = false;
                    CommonBase.IsReturnFromPrinterConfiguration = false;
                    CommonBase.IsReturnFromADRLanguage = false;
                    CommonBase.IsReturnFromLayoutSelection = false;
                }
                else
                {
                    // Supply is marked selected when the screen does not open on finalise;
                    // InitialiseLayout already did the same before the data loaded.
                    btnSupply.SetImageResource(Resource.Drawable.supply_selected);
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Builds the map from menu item id to string id, using the backend type and
        /// finalTabClicked. It is rebuilt on every tab change so the drawer matches the tab.
        /// Example: on NIPP without Impress and with the finalise tab open, the map holds add,
        /// customer details, select layout, printer configuration and about, in that order.
        /// </summary>
        private Dictionary<int, int> AddBurgerMenu()
        {
            Dictionary<int, int> lstBurgerMenuItems = new Dictionary<int, int>();

            lstBurgerMenuItems.Add(Resource.Id.menu_add_icon, Resource.String.menu_addIcon);
            lstBurgerMenuItems.Add(Resource.Id.menu_navigate_to_customer_details, Resource.String.menu_CustomerDetails);

            // This is the same dictionary, not a copy, so every Add and Remove through either name
            // changes the map that is returned.
            Dictionary<int, int> lstBurgerMenuItemsCopy = lstBurgerMenuItems;
            if (ConfigurationController.ConfiguredBackendType.IsNIPP)
            {
                lstBurgerMenuItemsCopy.Add(Resource.Id.menu_select_layout, Resource.String.menuSelectLayout);
            }
            else
            {
                lstBurgerMenuItemsCopy.Add(Resource.Id.menu_chngpurchaseordernum, Resource.String.menu_chngpurchaseordernum);
            }

            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                lstBurgerMenuItemsCopy.Add(Resource.Id.menu_getserial_material, Resource.String.menu_getserial_material);
            }
            if (finalTabClicked)
            {
                lstBurgerMenuItemsCopy.Add(Resource.Id.menu_printer_config, Resource.String.menuPrinterConfiguration);

                if (ConfigurationController.ConfiguredBackendType.IsImpress)
                {
                    // On Impress the finalise tab removes the add-material entry and offers ADR
                    // configuration in its place.
                    lstBurgerMenuItemsCopy.Remove(Resource.Id.menu_add_icon);
                    lstBurgerMenuItemsCopy.Add(Resource.Id.menu_adr_config, Resource.String.menuADRConfiguration);
                }
            }

            // About is added last on every path.
            lstBurgerMenuItems.Add(Resource.Id.menu_about, Resource.String.menu_about);
            return lstBurgerMenuItems;
        }

        /// <summary>
        /// Removes any fragment already shown under the tag, so a new dialog does not stack on top
        /// of an old one. The transaction is added to the back stack under the same tag. The caller
        /// commits it by showing a dialog with it.
        /// </summary>
        private FragmentTransaction CreateFragmentTransaction(string fragmentTagName)
        {
            FragmentTransaction ft = FragmentManager.BeginTransaction();

            Fragment prev = FragmentManager.FindFragmentByTag(fragmentTagName);
            if (prev != null)
            {
                ft.Remove(prev);
            }
            ft.AddToBackStack(fragmentTagName);

            return ft;
        }

        /// <summary>
        /// Maps the entered quantities to a section name. Traces: both empty gives Return or Supply
        /// depending on returnClicked. Supply empty or "0" gives Return, for example ("0","2") or
        /// ("0","0"). Return empty or "0" gives Supply, for example ("3",""). Two other values give
        /// Both, for example ("3","2"). Only the exact text "0" counts as zero, so ("0.0","2")
        /// gives Both.
        /// </summary>
        internal string GetSectionToAddMaterial(string supplyQuantity, string returnQuantity)
        {
            string section = string.Empty;
            if (string.IsNullOrEmpty(supplyQuantity) && string.IsNullOrEmpty(returnQuantity))
            {
                section = returnClicked ? "Return" : "Supply";
            }
            else if (string.IsNullOrEmpty(supplyQuantity) || supplyQuantity.Equals("0"))
            {
                section = "Return";
            }
            else if (string.IsNullOrEmpty(returnQuantity) || returnQuantity.Equals("0"))
            {
                section = "Supply";
            }
            else
            {
                section = "Both";
            }

            return section;
        }

        /// <summary>
        /// On TRANSITION the return flag is set before Finish, so OnCreate reopens the finalise tab
        /// on the way back; Data holds the result code to finish with. Any other answer leaves the
        /// screen as it is and returns false.
        /// </summary>
        private async Task<bool> ProcessPrinterConfiguration()
        {
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.PrinterConfiguration, null);
            if (result.Result == LNGControllerResult.ResultCode.TRANSITION)
            {
                CommonBase.IsReturnFromPrinterConfiguration = true;
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as ProcessPrinterConfiguration, but with the POProductGroupConfiguration
        /// event and the ADR language flag.
        /// </summary>
        private async Task<bool> ProcessADRConfiguration()
        {
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.POProductGroupConfiguration, null);
            if (result.Result == LNGControllerResult.ResultCode.TRANSITION)
            {
                CommonBase.IsReturnFromADRLanguage = true;
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A SUCCESS result here means the lookup changed nothing, so only a toast is shown. Every
        /// other result goes through ProcessCylinderLookUpResult, as the lookup's other callers do.
        /// </summary>
        private async Task<bool> GetSerialMaterialCall()
        {
            // The method returns true whatever the lookup answered, so the menu item always counts
            // as handled.
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
             (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessGetSerialMaterial, null);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                Toast.MakeText(this, Resource.String.getserial_material_no_change, ToastLength.Long).Show();
            }
            else
            {
                await ProcessCylinderLookUpResult(result);
            }

            return true;
        }

        /// <summary>
        /// Opens the material chooser for the current delivery and section; the dialog cannot be
        /// cancelled from outside. AddBarcodeFromSelectScreen pairs a chosen material with the
        /// barcode kept in addMaterialBarcode.
        /// </summary>
        private void DisplaySelectMaterialScreen()
        {
            FragmentTransaction ft = CreateFragmentTransaction("selectMaterial");
            Bundle bundle = new Bundle();
            bundle.PutBoolean("isSingleDelivery", true);
            bundle.PutString("deliveryNumber", SingleDeliveryInfo.Instance.DeliveryNumber);
            bundle.PutBoolean("IsReturn", returnClicked);
            SelectMaterialActivity isFragment = SelectMaterialActivity.NewInstance(bundle, null);
            isFragment.Cancelable = false;
            isFragment.Show(ft, "selectMaterial");
            this.OnAttachFragment(isFragment);
        }

        /// <summary>
        /// Adds the material first, then attaches the barcode to it. items is read through the
        /// SingleDeliveryController.UpdateBarcode indexes, as built in SetDeliveryIccBarcode. Empty
        /// quantities send the add down the both-empty path of GetSectionToAddMaterial, so the
        /// section follows returnClicked.
        /// </summary>
        private void ProcessNewMaterial(string[] items, int isScanned)
        {
            AddMaterialToDelivery(items[(int)SingleDeliveryController.UpdateBarcode.MaterialNumber], string.Empty, string.Empty,
                items[(int)SingleDeliveryController.UpdateBarcode.BatchNumber]);
            UpdateBarcodeToPlannedMaterial(items, isScanned);
        }

        private void UpdateBarcodeToPlannedMaterial(string[] items, int isScanned)
        {
            // Selecting the material in the adapter makes the list show it as the current ICC
            // material while the barcode is added.
            listAdapter.selectedICCmaterial = items[(int)SingleDeliveryController.UpdateBarcode.MaterialNumber];
            AddICCBarcodeToDelivery(
                items[(int)SingleDeliveryController.UpdateBarcode.MaterialNumber],
                items[(int)SingleDeliveryController.UpdateBarcode.Barcode],
                isScanned,
                items[(int)SingleDeliveryController.UpdateBarcode.BatchNumber]);
        }

        private void ShowSelectMaterialScreen(string popupMessage, string materialNumber)
        {
            // Every "0" character in the message is replaced with the material number. Yes opens
            // the chooser and keeps the stored barcode; No drops it.
            dialog = this.ShowPopupYesNo(popupMessage.Replace("0", materialNumber),
            (s, e) =>
            {
                DisplaySelectMaterialScreen();
                DismissDialog(dialog);
            },
            (s, e) =>
            {
                addMaterialBarcode = string.Empty;
                DismissDialog(dialog);
            });
        }

        private void ShowManualAddMaterialAlertPopup(string popupMessage, string materialNumber)
        {
            // Yes opens the add-material dialog for this material with its quantity fields hidden.
            // No drops the stored barcode.
            dialog = this.ShowPopupYesNo(popupMessage.Replace("0", materialNumber), (s, e) =>
            {
                DismissDialog(dialog);
                DisplayAddMaterialIcon(materialNumber, true);
            }, (s, e) =>
            {
                DismissDialog(dialog);
                addMaterialBarcode = string.Empty;
            });
        }

        private void ShowBatchManagementScreen(string materialNumber, string barcode, string deliveryNumber, int isScanned)
        {
            // The Batchdialog tag matters beyond this method: ProcessScannedBarcode ignores scans
            // while a fragment with this tag exists. The dialog gets this activity as its batch
            // service and the current section through returnClicked.
            FragmentTransaction ft = CreateFragmentTransaction("Batchdialog");
            Bundle bundle = new Bundle();
            bundle.PutString("MaterialNumber", materialNumber);
            bundle.PutString("barcodeEntry", barcode);
            bundle.PutString("parentDelivery", "SingleDelivery");
            bundle.PutInt("isBarcodeScaned", isScanned);
            bundle.PutString("deliveryNumberForBatch", deliveryNumber);
            var fragment = BatchManagementFragment.NewInstance(bundle, returnClicked, this);
            fragment.Cancelable = false;
            fragment.Show(ft, "Batchdialog");
        }

        /// <summary>
        /// Same pattern as ProcessPrinterConfiguration, but sets the layout selection flag. Being
        /// async void, it returns to the menu handler before the transition happens.
        /// </summary>
        private async void SelectDeliveryLayout()
        {
            var result = await (GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.SelectLayout, null));
            if (result.Result == LNGControllerResult.ResultCode.TRANSITION)
            {
                CommonBase.IsReturnFromLayoutSelection = true;
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
        }

        /// <summary>
        /// Finds every view this class uses and sets the starting state. Supply is highlighted, and
        /// the complaint, delete, print preview and batch buttons are gone. The scan button keeps
        /// its space but is Invisible when the scanner has no UI of its own.
        /// </summary>
        private void InitialiseLayout()
        {
            singleDeliveryItems = new Delivery();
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
            btnSupply.SetImageResource(Resource.Drawable.supply_selected);
            btnComplaint.Visibility = btnDelete.Visibility = btnPrintPreview.Visibility = btnBatchIcon.Visibility = ViewStates.Gone;
            btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
        }

        /// <summary>
        /// Sets the tab state from the loaded delivery, binds the list, fills the counters and
        /// writes the header texts in a bold asset font. An STO delivery is locked to one section:
        /// delivery_type "ts" keeps Supply and disables Return, and any other type disables Supply
        /// and opens Return. All other deliveries open on Supply.
        /// </summary>
        private void LoadActivityUIView()
        {
            if (singleDeliveryItems.IsSTO)
            {
                if (singleDeliveryItems.delivery_type == "ts")
                {
                    returnClicked = false;
                    btnReturn.Clickable = btnReturn.Enabled = false;
                    // Enabled was set false on the line above, so this picks the disabled image;
                    // the Supply branch below does the same for its button.
                    btnReturn.SetImageResource(btnReturn.Enabled
                        ? Resource.Drawable.returntab_selector : Resource.Drawable.disabled_returntab_selector);
                    btnFinalize.SetImageResource(Resource.Drawable.finishtab_selector);
                    this.BindExpandableListView((int)Action.Supply);
                }
                else
                {
                    returnClicked = true;
                    btnSupply.Clickable = btnSupply.Enabled = false;
                    btnSupply.SetImageResource(btnSupply.Enabled
                        ? Resource.Drawable.supply_tab_selector : Resource.Drawable.disabled_supply_tab_selector);
                    btnReturn.SetImageResource(Resource.Drawable.return_selected);
                    btnFinalize.SetImageResource(Resource.Drawable.finishtab_selector);
                    this.BindExpandableListView((int)Action.Return);
                }
            }
            else
            {
                this.BindExpandableListView((int)Action.Supply);
            }

            // Counters come from GetDeliveryByNumber, which ran before this method.
            UpdateCountTracker();

            Typeface tf = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
            TextView textView = this.FindViewById<TextView>(Resource.Id.tvDelivery);
            textView.Text = Resources.GetString(Resource.String.tvDelivery);
            textView.Typeface = tf;

            TextView tvName1 = this.FindViewById<TextView>(Resource.Id.customer_name);
            tvName1.Typeface = tf;
            tvName1.Text = singleDeliveryItems.customerInfo.name1;

            TextView tvDeliveryNumber = this.FindViewById<TextView>(Resource.Id.delivery_number);
            tvDeliveryNumber.Typeface = tf;
            tvDeliveryNumber.Text = singleDeliveryItems.delivery_number;

            // The bar colour follows the section that is still enabled, so a return-only delivery
            // gets the return colour.
            if (!btnSupply.Enabled)
            {
                lnrLayoutBtn.SetBackgroundColor(CommonBase.ColorCodes.ReturnTabBackground);
                lnrLayoutTextView.SetBackgroundColor(CommonBase.ColorCodes.ReturnTabBackground);
            }

            if (!btnReturn.Enabled)
            {
                lnrLayoutBtn.SetBackgroundColor(CommonBase.ColorCodes.SupplyTabBackground);
                lnrLayoutTextView.SetBackgroundColor(CommonBase.ColorCodes.SupplyTabBackground);
            }
        }

        /// <summary>
        /// Pushes the rows and one section's ICC and non-ICC counters into the adapter, creating
        /// the adapter on the first call. The group that opens comes from ExpandSection and
        /// returnClicked, not from isReturn, so callers keep both in step. When the non-ICC group
        /// opens, the list scrolls to the adapter's last material.
        /// </summary>
        private void BindExpandableListView(int isReturn)
        {
            // ProcessUserEvent returns a Task here, and result.Result waits for it on the calling
            // thread before the batch count is read.
            var result = GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.GetBatchCountReceived, null);
            var batchCountReceived = Convert.ToInt32(result.Result.Data);
            if (listAdapter == null)
            {
                if (isReturn == (int)Action.Supply)
                    listAdapter = new SingleDeliveryListAdapter(this, listDataHeader, lstDeliveryProcessingData, actualSupplyICC, plannedSupplyICC, actualSupplyNICC, plannedSupplyNICC, isReturn, deliveryModel, batchCountReceived);
                else
                    listAdapter = new SingleDeliveryListAdapter(this, listDataHeader, lstDeliveryProcessingData, actualReturnICC, plannedReturnICC, actualReturnNICC, plannedReturnNICC, isReturn, deliveryModel, batchCountReceived);
            }
            else
            {
                if (isReturn == (int)Action.Supply)
                {
                    listAdapter.UpdateSingleDeliveryListAdapter(this, listDataHeader, lstDeliveryProcessingData, actualSupplyICC, plannedSupplyICC, actualSupplyNICC, plannedSupplyNICC, isReturn, deliveryModel, batchCountReceived);
                }
                else
                {
                    listAdapter.UpdateSingleDeliveryListAdapter(this, listDataHeader, lstDeliveryProcessingData, actualReturnICC, plannedReturnICC, actualReturnNICC, plannedReturnNICC, isReturn, deliveryModel, batchCountReceived);
                }

                // Only the update path needs NotifyDataSetChanged; a new adapter is read in full
                // by SetAdapter below.
                listAdapter.NotifyDataSetChanged();
            }

            expListView.SetAdapter(listAdapter);
            this.ExpandSection(returnClicked);
            expListView.ExpandGroup(expandedGroup);
            expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            if (expandedGroup == (int)TabValues.NonIccMaterials)
            {
                int index = listAdapter.GetLastMaterialIndex();
                expListView.SmoothScrollToPosition(index);
            }
        }

        /// <summary>
        /// Restyles the tabs for one section, shows the controls, rebinds the list and refreshes
        /// the counters. Only the supply case writes returnClicked, so for the return tab it relies
        /// on the value the caller has already set. Callers use it after a controller answer to
        /// show the section that answer belongs to.
        /// </summary>
        private void ShowSupplyOrReturnTab(bool isSupplyTab)
        {
            btnPrintPreview.Visibility = ViewStates.Gone;
            btnSupply.SetImageResource(isSupplyTab
                ? Resource.Drawable.supply_selected
                : btnSupply.Enabled ? Resource.Drawable.supply_tab_selector : Resource.Drawable.disabled_supply_tab_selector);
            btnReturn.SetImageResource(isSupplyTab
                ? btnReturn.Enabled ? Resource.Drawable.returntab_selector : Resource.Drawable.disabled_returntab_selector
                : Resource.Drawable.return_selected);
            btnFinalize.SetImageResource(Resource.Drawable.finishtab_selector);
            listAdapter.selectedICCmaterial = string.Empty;
            lnrLayoutBtn.SetBackgroundColor(isSupplyTab
                ? CommonBase.ColorCodes.SupplyTabBackground : CommonBase.ColorCodes.ReturnTabBackground);
            lnrLayoutTextView.SetBackgroundColor(isSupplyTab
                ? CommonBase.ColorCodes.SupplyTabBackground : CommonBase.ColorCodes.ReturnTabBackground);
            this.HideControls(false);

            if (isSupplyTab)
            {
                returnClicked = false;
                btnComplaint.Visibility = btnDelete.Visibility = btnBatchIcon.Visibility = ViewStates.Gone;
            }

            BindExpandableListView(isSupplyTab ? (int)Action.Supply : (int)Action.Return);
            UpdateCountTracker();
        }

        /// <summary>
        /// Greys both section tabs, shows the finalise container and puts a new DeliveryFinalise
        /// into it, on the back stack. Scanning stops here and restarts in OnSupplyClick or
        /// OnReturnClick.
        /// </summary>
        private void ShowFinaliseTab()
        {
            btnSupply.SetImageResource(btnSupply.Enabled ? Resource.Drawable.supply_tab_selector : Resource.Drawable.disabled_supply_tab_selector);
            btnReturn.SetImageResource(btnReturn.Enabled ? Resource.Drawable.returntab_selector : Resource.Drawable.disabled_returntab_selector);

            lnrLayoutBtn.SetBackgroundColor(CommonBase.ColorCodes.SolidWhiteText);
            lnrLayoutTextView.SetBackgroundColor(CommonBase.ColorCodes.SolidWhiteText);
            tvSupplyCounter.SetTextColor(CommonBase.ColorCodes.SolidBlackText);
            tvReturnCounter.SetTextColor(CommonBase.ColorCodes.SolidBlackText);
            tvFinalizeCounter.SetTextColor(CommonBase.ColorCodes.SolidBlackText);
            btnFinalize.SetImageResource(Resource.Drawable.finishtab_selected);
            finalizeFragLayout.Visibility = ViewStates.Visible;
            var ft = FragmentManager.BeginTransaction();
            finalizeFragment = DeliveryFinalise.NewInstance(null);
            ft.Replace(Resource.Id.deliveryFinalizeLayout, this.finalizeFragment);
            ft.AddToBackStack(null);
            ft.Commit();

            DeregisterForBarcodes();
        }

        /// <summary>
        /// Shows the errors one popup at a time: OK removes the first error and shows the next.
        /// Trace: [A, B] shows A, then B, then stops. A null or empty list shows the default
        /// message once. The barcode is not added on this path.
        /// </summary>
        private void OnlineContainerErrorMessage(List<string> errorMsgList)
        {
            var message = errorMsgList != null && errorMsgList.Count() > 0
                ? errorMsgList[0] : Resources.GetString(Resource.String.scan_otherdelerror);
            dialog = ShowPopupOk(string.Format("{0} : {1}",
                Resources.GetString(Resource.String.ErrorMessage), message), (s, e) =>
                {
                    DismissDialog(dialog);
                    if (errorMsgList == null || errorMsgList.Count == 0)
                        return;
                    errorMsgList.RemoveAt(0);
                    if (errorMsgList.Count > 0)
                        OnlineContainerErrorMessage(errorMsgList);
                });
        }

        /// <summary>
        /// Each warning needs Yes to continue, and Yes on the last one adds the barcode through
        /// ProcessBarcodeAfterWarning. No at any point drops the barcode. With a null or empty list
        /// one default warning is shown, and Yes adds the barcode at once. Trace: [W1, W2] shows
        /// W1, Yes shows W2, Yes adds.
        /// </summary>
        private void OnlineContainerWarningMessage(string materialNumber, string barcode, int isScanned, List<string> warningMsgList)
        {
            var warning = warningMsgList != null && warningMsgList.Count() > 0
                ? warningMsgList[0] : Resources.GetString(Resource.String.warningMessage);
            dialog = base.ShowPopupYesNo(string.Format("{0} : {1}", Resources.GetString(Resource.String.saveConfirmationMsg), warning),
            (s, e) =>
            {
                if (warningMsgList == null || warningMsgList.Count == 0)
                {
                    ProcessBarcodeAfterWarning(materialNumber, barcode, isScanned);
                }
                else
                {
                    DismissDialog(dialog);
                    warningMsgList.RemoveAt(0);
                    if (warningMsgList.Count > 0)
                    {
                        OnlineContainerWarningMessage(materialNumber, barcode, isScanned, warningMsgList);
                    }
                    else
                    {
                        ProcessBarcodeAfterWarning(materialNumber, barcode, isScanned);
                    }
                }
            },
            (s, e) =>
            {
                DismissDialog(dialog);
            });
        }

        /// <summary>
        /// Scanned barcodes go back through the accuracy check in ProcessEnteredBarcode. Manual
        /// ones, which already carry a material, go straight to AddICCBarcodeToDelivery. The manual
        /// entry dialog is closed if one was created.
        /// </summary>
        private void ProcessBarcodeAfterWarning(string materialNumber, string barcode, int isScanned)
        {
            if (isScanned == (int)BarcodeScanTypes.Scanned)
            {
                ProcessEnteredBarcode(barcode, isScanned);
            }
            else
            {
                AddICCBarcodeToDelivery(materialNumber, barcode, isScanned);
            }

            DismissDialog(dialog);
            if (addBarcodeFragment != null)
            {
                addBarcodeFragment.Dismiss();
            }
        }

        /// <summary>
        /// Works like the warning chain but with OK only, so the barcode is always added after the
        /// last message. The list must not be null, because Count is read without a check.
        /// </summary>
        private void OnlineContainerInfoMessage(string materialNumber, string barcode, int isScanned, List<string> infoMsgList)
        {
            var info = string.Empty;
            if (infoMsgList.Count > 0)
                info = string.Format("{0} : {1}", Resources.GetString(Resource.String.infoMessage), infoMsgList[0]);
            else
                info = string.Format("{0} : {1}", Resources.GetString(Resource.String.infoMessage), Resources.GetString(Resource.String.scan_infodelerror));
            dialog = base.ShowPopupOk(info, (s, e) =>
            {
                if (infoMsgList.Count == 0)
                {
                    ProcessBarcodeAfterDisplayingInfo(materialNumber, barcode, isScanned);
                    return;
                }
                else
                {
                    DismissDialog(dialog);
                    infoMsgList.RemoveAt(0);
                    if (infoMsgList.Count > 0)
                        OnlineContainerInfoMessage(materialNumber, barcode, isScanned, infoMsgList);
                    else
                        ProcessBarcodeAfterDisplayingInfo(materialNumber, barcode, isScanned);
                }
            });
        }

        /// <summary>
        /// Same routing as ProcessBarcodeAfterWarning, reached once the info messages have been
        /// acknowledged.
        /// </summary>
        private void ProcessBarcodeAfterDisplayingInfo(string materialNumber, string barcode, int isScanned)
        {
            if (isScanned == (int)BarcodeScanTypes.Scanned)
            {
                ProcessEnteredBarcode(barcode, isScanned);
            }
            else
            {
                AddICCBarcodeToDelivery(materialNumber, barcode, isScanned);
            }

            DismissDialog(dialog);
            if (addBarcodeFragment != null)
            {
                addBarcodeFragment.Dismiss();
            }
        }

        /// <summary>
        /// Records the barcode as an actual item in the current section, rebinds the list and
        /// clears the selected material. The automatic serial lookup starts when the configured
        /// count is reached and some actual item still has material_id 0. Example: a count of 5,
        /// ScannedBarcodeCount 5 and one unresolved item starts it; a count of 0 never does.
        /// </summary>
        private async void ActualQtyExceedsPlannedQty(string materialNumber, string barcode, int isScanned, string batchNumber = "")
        {
            try
            {
                await CreateDeliveryItemActual(materialNumber, barcode, isScanned, returnClicked ? (int)Action.Return : (int)Action.Supply, batchNumber);
                BindExpandableListView(returnClicked ? (int)Action.Return : (int)Action.Supply);
                lastAddedBarcodeMaterialNumber = materialNumber;
                listAdapter.selectedICCmaterial = string.Empty;
                listAdapter.NotifyDataSetChanged();

                if (configSerialMaterialBarcodesCount > 0 && SingleDeliveryInfo.Instance.ScannedBarcodeCount >= configSerialMaterialBarcodesCount)
                {
                    if (deliveryModel.DeliveryItemActual.FirstOrDefault(s => s.material_id == 0) != null)
                    {
                        // The lookup starts here on the UI thread, where it shows its progress, and
                        // finishes on its own; the caller does not wait for it.
                        _ = CheckForGetSerialMaterial();
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Asks the controller to recount all twelve counters from the current rows and stores them
        /// on SUCCESS; other answers keep the old values. It does not redraw the counters itself.
        /// Being async void, it returns to its caller at the await, so the caller's following
        /// statements run before the new values arrive.
        /// </summary>
        private async void UpdateQuantityField()
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.Quantity.ToString());
            data.Add("CurrentItems", lstDeliveryProcessingData);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                                                                (int)SingleDeliveryController.SingleDeliveryUserEvent
                                                                .UpdateQuantityFields, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                var resultData = result.Data as Dictionary<string, object>;
                actualSupplyICC = Convert.ToSingle(resultData["ActualSupplyICC"]);
                actualReturnICC = Convert.ToSingle(resultData["ActualReturnICC"]);
                plannedSupplyICC = Convert.ToSingle(resultData["PlannedSupplyICC"]);
                plannedReturnICC = Convert.ToSingle(resultData["PlannedReturnICC"]);
                actualSupplyNICC = Convert.ToSingle(resultData["ActualSupplyNICC"]);
                actualReturnNICC = Convert.ToSingle(resultData["ActualReturnNICC"]);
                plannedSupplyNICC = Convert.ToSingle(resultData["PlannedSupplyNICC"]);
                plannedReturnNICC = Convert.ToSingle(resultData["PlannedReturnNICC"]);
                actualSupply = Convert.ToSingle(resultData["ActualSupply"]);
                actualReturn = Convert.ToSingle(resultData["ActualReturn"]);
                plannedSupply = Convert.ToSingle(resultData["PlannedSupply"]);
                plannedReturn = Convert.ToSingle(resultData["PlannedReturn"]);
            }
        }

        /// <summary>
        /// Leaves selection mode: clears the selected barcodes, restores the back arrow and rebinds
        /// the current section. Does nothing when the adapter is not in edit mode.
        /// </summary>
        private void ResetLayoutAfterDelete()
        {
            if (listAdapter.IsEditableMode())
            {
                listAdapter.SetEditableMode(false);
                listAdapter.ClearSelectionListICCBarcodes();
                this.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back_arrow_free);
                BindExpandableListView(returnClicked ? (int)Action.Return : (int)Action.Supply);
                UpdateCountTracker();
            }
        }

        /// <summary>
        /// Chooses the group to open for a section from the planned items. A planned "i" item in
        /// the section opens ICC; otherwise an "n" or "h" item opens non-ICC; otherwise ICC opens.
        /// Example: a supply section with only "n" items opens group 1. previousGroup is set too,
        /// so the expand handler does not collapse the chosen group.
        /// </summary>
        private void ExpandSection(bool isReturnClicked)
        {
            var isReturn = isReturnClicked ? (int)Action.Return : (int)Action.Supply;

            if (deliveryModel.DeliveryItemPlanned.Where(s => s.material_type == "i"
            && s.is_return == isReturn).Count() > 0)
            {
                expandedGroup = previousGroup = (int)TabValues.IccMaterial;
            }
            else if (deliveryModel.DeliveryItemPlanned.Where(s => (s.material_type == "n" || s.material_type == "h")
              && s.is_return == isReturn).Count() > 0)
            {
                expandedGroup = previousGroup = (int)TabValues.NonIccMaterials;
            }
            else
            {
                expandedGroup = previousGroup = (int)TabValues.IccMaterial;
            }
        }

        /// <summary>
        /// Shows actual/planned for each tab, and the finalise tab shows the sums. Example: supply
        /// 3 of 5 and return 2 of 4 show 3/5, 2/4 and 5/9.
        /// </summary>
        private void UpdateCountTracker()
        {
            tvSupplyCounter.Text = string.Format("{0}/{1}", actualSupply, plannedSupply);
            tvReturnCounter.Text = string.Format("{0}/{1}", actualReturn, plannedReturn);
            tvFinalizeCounter.Text = string.Format("{0}/{1}", (actualSupply + actualReturn), (plannedSupply + plannedReturn));
        }

        /// <summary>
        /// Keeps only one group open, because expanding a group collapses the previous one. The
        /// expanded position also becomes expandedGroup, which decides which add dialog
        /// OnManualAddClick opens.
        /// </summary>
        private void OnGroupExpandClick()
        {
            expListView.GroupExpand += new EventHandler<ExpandableListView.GroupExpandEventArgs>((s, e) =>
            {
                if (e.GroupPosition != previousGroup)
                {
                    expListView.CollapseGroup(previousGroup);
                }
                previousGroup = e.GroupPosition;
                expandedGroup = e.GroupPosition;
                if (e.GroupPosition == (int)TabValues.NonIccMaterials)
                {
                    expListView.SetGroupIndicator(Resources.GetDrawable(Resource.Drawable.indicator_collapsed));
                }
                else
                {
                    expListView.SetGroupIndicator(Resources.GetDrawable(Resource.Drawable.indicator_expanded));
                }
            });
        }

        /// <summary>
        /// The open group picks the dialog: ICC opens the manual barcode dialog and non-ICC opens
        /// the manual material entry dialog. Scanning is off while either is open and comes back
        /// when the dialog raises OnFinished.
        /// </summary>
        private void OnManualAddClick()
        {
            if (expandedGroup == (int)TabValues.IccMaterial)
            {
                bool canDisplayAddMaterialPopup = false;
                var bundle = new Bundle();
                if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    // Inside this branch expandedGroup is already IccMaterial, so the flag ends
                    // true on every backend. NIPP also stores the group in the controller context.
                    canDisplayAddMaterialPopup = expandedGroup == (int)TabValues.IccMaterial;
                    GetController().SetContext((int)LNGContextType.ExpandedGroup, expandedGroup);
                }
                else
                {
                    if (expandedGroup == (int)TabValues.IccMaterial)
                    {
                        canDisplayAddMaterialPopup = true;
                        lastAddedBarcodeMaterialNumber = string.Empty;
                    }
                }
                if (canDisplayAddMaterialPopup == true)
                {
                    this.DeregisterForBarcodes();
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        ft.Remove(prev);
                    }
                    ft.AddToBackStack("dailog");
                    addBarcodeFragment = SingleDeliveryAddBarcodeManually.NewInstance(bundle, returnClicked, listAdapter.selectedICCmaterial);

                    addBarcodeFragment.Cancelable = false;
                    addBarcodeFragment.Show(ft, "dialog");

                    addBarcodeFragment.OnFinished += (s, e) =>
                    {
                        RegisterForBarcodes();
                    };

                    this.OnAttachFragment(addBarcodeFragment);
                }
            }
            else if (expandedGroup == (int)TabValues.NonIccMaterials)
            {
                DeregisterForBarcodes();
                // An entry dialog already found under the tag is shown again instead of creating a
                // new one.
                var dialg = FragmentManager.FindFragmentByTag("EnterNonIccManuallyFragment")
                    as EnterNonIccManuallyFragment;

                if (dialg == null)
                {
                    dialg = EnterNonIccManuallyFragment.NewInstance(this, returnClicked, true);
                    dialg.Cancelable = false;
                }
                dialg.Show(FragmentManager, "EnterNonIccManuallyFragment");
                dialg.OnFinished += (s, e) =>
                {
                    RegisterForBarcodes();
                };
            }
        }

        /// <summary>
        /// Deleting needs at least one selected barcode; otherwise a notice is shown. The delete
        /// runs only after Yes.
        /// </summary>
        private void OnDeleteClick()
        {
            if (listAdapter.SelectionListICCBarcodesCount() != 0)
            {
                dialog = ShowPopupYesNo(Resource.String.deleteMessage, (s, ev) =>
                {
                    DismissDialog(dialog);
                    ProcessDelete();
                }, null);
            }
            else
            {
                ShowPopupOk(Resource.String.alertMsgNoRowsSelected, null);
            }
        }

        /// <summary>
        /// Opens batch entry for the selected barcodes, passed as a string list; with no selection
        /// nothing happens. AddMaterialInfo.Instance is shared state, set here for single delivery
        /// with the loaded delivery.
        /// </summary>
        private void OnBatchIconClick()
        {
            if (listAdapter.SelectionListICCBarcodesCount() != 0)
            {
                var addMaterialInfo = AddMaterialInfo.Instance;
                addMaterialInfo.IsSingleDelivery = true;
                addMaterialInfo.MaterialNumber = addMaterialInfo.MaterialNumber;
                addMaterialInfo.Delivery = singleDeliveryItems;

                var bundle = new Bundle();
                bundle.PutStringArrayList("list", listAdapter.GetSelectionListICCBarcodes());
                AddMaterialFragmentBatch.NewInstance(bundle).Show(GetFragmentTransaction("dialog"), "dialog");

            }
        }

        private FragmentTransaction GetFragmentTransaction(string tag)
        {
            FragmentTransaction ft = FragmentManager.BeginTransaction();
            Fragment prev = FragmentManager.FindFragmentByTag(tag);
            if (prev != null)
            {
                ft.Remove(prev);
            }
            ft.AddToBackStack(tag);

            return ft;
        }

        /// <summary>
        /// Returns to the supply section from any tab. It clears the finalise state and menu
        /// entries, hides the finalise container, resets the DIFOT flags, restarts scanning and
        /// rebinds the list. The saved right edge is written back before the indicator is placed,
        /// because the finalise layout may have changed it.
        /// </summary>
        private void OnSupplyClick()
        {
            returnClicked = false;
            finalTabClicked = false;
            LoadNavigationView(AddBurgerMenu());
            // The finalise fragment is told it is hidden before its container goes away.
            finalizeFragment?.OnHiddenChanged(true);
            if (finalizeFragLayout != null)
            {
                this.finalizeFragLayout.Visibility = ViewStates.Gone;
            }

            listAdapter.selectedICCmaterial = string.Empty;
            lnrLayoutBtn.SetBackgroundColor(CommonBase.ColorCodes.SupplyTabBackground);
            lnrLayoutTextView.SetBackgroundColor(CommonBase.ColorCodes.SupplyTabBackground);
            btnSupply.SetImageResource(Resource.Drawable.supply_selected);
            btnReturn.SetImageResource(btnReturn.Enabled ? Resource.Drawable.returntab_selector : Resource.Drawable.disabled_returntab_selector);
            btnFinalize.SetImageResource(Resource.Drawable.finishtab_selector);
            btnDelete.Visibility = btnBatchIcon.Visibility = btnPrintPreview.Visibility = btnComplaint.Visibility = ViewStates.Gone;
            btnFinalize.Enabled = true;

            HideControls(false);
            RefreshDIFOT();
            RegisterForBarcodes();
            this.expListView.Right = this.expListViewRightPosition;
            expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            this.ExpandSection(returnClicked);
            this.BindExpandableListView((int)Action.Supply);
            UpdateCountTracker();
        }

        /// <summary>
        /// Mirror of OnSupplyClick for the return section. Unlike the supply case, it leaves the
        /// delete, batch and complaint buttons as they are.
        /// </summary>
        private void OnReturnClick()
        {
            returnClicked = true;
            finalTabClicked = false;
            LoadNavigationView(AddBurgerMenu());
            finalizeFragment?.OnHiddenChanged(true);
            if (finalizeFragLayout != null)
            {
                this.finalizeFragLayout.Visibility = ViewStates.Gone;
            }

            listAdapter.selectedICCmaterial = string.Empty;
            lnrLayoutBtn.SetBackgroundColor(CommonBase.ColorCodes.ReturnTabBackground);
            lnrLayoutTextView.SetBackgroundColor(CommonBase.ColorCodes.ReturnTabBackground);
            btnSupply.SetImageResource(btnSupply.Enabled ? Resource.Drawable.supply_tab_selector : Resource.Drawable.disabled_supply_tab_selector);
            btnReturn.SetImageResource(Resource.Drawable.return_selected);
            btnFinalize.SetImageResource(Resource.Drawable.finishtab_selector);
            btnPrintPreview.Visibility = ViewStates.Gone;
            btnFinalize.Enabled = true;

            HideControls(false);
            RefreshDIFOT();
            RegisterForBarcodes();
            this.expListView.Right = this.expListViewRightPosition;
            expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            this.ExpandSection(returnClicked);
            BindExpandableListView((int)Action.Return);
            UpdateCountTracker();
        }

        /// <summary>
        /// Called on each section tab click, so a later finalise starts from a fresh DIFOT state.
        /// </summary>
        private void RefreshDIFOT()
        {
            SingleDeliveryInfo.Instance.IsDifotItemSelected = false;
            SingleDeliveryInfo.Instance.DifotDoneShowSignature = false;
            SingleDeliveryInfo.Instance.ShowDifot = true;
        }

        /// <summary>
        /// The finalise button is disabled first, so it cannot be pressed again while the request
        /// runs. The NoMaterialForDelivery and NICCNotConfirmed branches of ProcessResult, and a
        /// declined override, enable it again. The controller gets the actual totals and the rows,
        /// and the FinalizeDelivery owner opens the tab.
        /// </summary>
        private async void OnFinalizeClick()
        {
            btnFinalize.Enabled = false;
            finalTabClicked = true;
            SingleDeliveryInfo.Instance.IsFromFinalizeTab = true;
            LoadNavigationView(AddBurgerMenu());
            finalizeFragment?.OnHiddenChanged(true);
            listAdapter.selectedICCmaterial = string.Empty;
            var data = new Dictionary<string, object>();

            data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.Finalize.ToString());
            data.Add("ActualSupply", actualSupply);
            data.Add("ActualReturn", actualReturn);
            data.Add("Data", lstDeliveryProcessingData);
            data.Add("DeliveryId", singleDeliveryItems.id);

            ProcessResult(await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.Finalize, data));
        }

        /// <summary>
        /// TRANSITION leaves for the preview screen with the result code held in Data, and MESSAGE
        /// shows the text. The progress dialog is closed after every answer.
        /// </summary>
        private async void OnPreviewClick()
        {
            finalizeFragment?.OnHiddenChanged(true);
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.progress_generating));
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.LayoutSelectedPrintPreview, null);
            if (result.Result == LNGControllerResult.ResultCode.TRANSITION)
            {
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            else if (result.Result == LNGControllerResult.ResultCode.MESSAGE)
            {
                ShowPopupOk(result.Data as string);
            }

            HideProgressBar(progressDialog);
        }

        /// <summary>
        /// Deletes the selected barcodes, or the single selectedBarcode when nothing is selected,
        /// which is how the duplicate pallet popup uses it. The controller splits the barcodes:
        /// pallet ones go through the HasPalletBarcodes prompt chain, and the rest are deleted with
        /// DeleteItems and handled by ProcessResult. Errors show the delete-failed message with the
        /// exception text.
        /// </summary>
        internal async void ProcessDelete(string selectedBarcode = null)
        {
            try
            {
                if (listAdapter.SelectionListICCBarcodesCount() != 0 || selectedBarcode != null)
                {
                    var data = new Dictionary<string, object>();
                    data.Add("Items", lstDeliveryProcessingData);
                    // When something is selected, the passed barcode is ignored.
                    data.Add("barcodeList", listAdapter.GetSelectionListICCBarcodes().Count > 0 ? listAdapter.GetSelectionListICCBarcodes() : new List<string> { selectedBarcode });
                    var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                    (int)SingleDeliveryController.SingleDeliveryUserEvent.DeleteBarcodes, data);

                    // The answer must hold both PalletList and NonPalletList; either part may be
                    // empty.
                    var dataFromController = result.Data as Dictionary<string, object>;
                    List<SingleDeliveryModel> listPalletBarcodes = dataFromController["PalletList"] as List<SingleDeliveryModel>;
                    if (listPalletBarcodes.Count > 0)
                    {
                        await HasPalletBarcodes(listPalletBarcodes, lstDeliveryProcessingData, deliveryModel);
                    }

                    var listNonPalletBarcodes = dataFromController["NonPalletList"] as List<string>;
                    if (listNonPalletBarcodes.Count > 0)
                    {
                        var dataNonPallet = new Dictionary<string, object>();
                        dataNonPallet.Add("Mode", SingleDeliveryController.DeliveryUserEvent.Barcode.ToString());
                        dataNonPallet.Add("IsReturn", returnClicked);
                        dataNonPallet.Add("CurrentItems", listNonPalletBarcodes);
                        dataNonPallet.Add("DeliveryProcessingItems", lstDeliveryProcessingData);
                        dataNonPallet.Add("ActualSupply", actualSupply);
                        dataNonPallet.Add("ActualSupplyICC", actualSupplyICC);
                        dataNonPallet.Add("ActualReturn", actualReturn);
                        dataNonPallet.Add("ActualReturnICC", actualReturnICC);

                        var resultdataNonPallet = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                            (int)SingleDeliveryController.SingleDeliveryUserEvent.DeleteItems, dataNonPallet);

                        ProcessResult(resultdataNonPallet);
                    }
                }
            }
            catch(Exception ex)
            {
                ShowPopupOk(string.Format(Resources.GetString(Resource.String.messageDeleteFailed), ex.Message));
            }
        }

        /// <summary>
        /// One step of a loop over handling-unit barcodes. On SUCCESS, CheckHUBarcodes returns the
        /// remaining list and flags. A broken unit is deleted without asking; otherwise the first
        /// barcode is asked about with three handlers: the first deletes with DeleteAll true, the
        /// second without it, and the third skips the barcode. Each handler leads back here with
        /// updated lists. TRANSITION ends the loop by adopting the returned rows and model; any
        /// other answer ends it with no change.
        /// </summary>
        private async Task HasPalletBarcodes(List<SingleDeliveryModel> selectionListHUBarcodes, List<SingleDeliveryModel> hulstDeliveryProcessingData, Delivery deliveryModel)
        {
            var dataHU = new Dictionary<string, object>();
            dataHU.Add("barcodeList", selectionListHUBarcodes);
            dataHU.Add("Items", hulstDeliveryProcessingData);
            dataHU.Add("DeliveryModel", deliveryModel);

            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.CheckHUBarcodes, dataHU);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                var resultHUdata = result.Data as Dictionary<string, object>;

                var itemBarcodeList = resultHUdata["barcodeList"] as List<SingleDeliveryModel>;
                var hasHU = Convert.ToBoolean(resultHUdata["PalletID"]);
                var broken = Convert.ToBoolean(resultHUdata["IsBroken"]);

                if (broken)
                {
                    await DeleteHuBarcodes(itemBarcodeList, itemBarcodeList.First(), hulstDeliveryProcessingData, deliveryModel);
                }
                else if (hasHU)
                {
                    // The pallet and no-pallet prompts differ only in their message text; the
                    // three handlers are the same.
                    ShowPopupRemoveAll(
                        string.Format(Resources.GetString(Resource.String.deleteAllMessage), itemBarcodeList.First().barcode),
                        async (s, e) =>
                        {
                            await DeleteHuBarcodes(itemBarcodeList, itemBarcodeList.First(), hulstDeliveryProcessingData, deliveryModel, true);
                        },
                        async (s, e) =>
                        {
                            await DeleteHuBarcodes(itemBarcodeList, itemBarcodeList.First(), hulstDeliveryProcessingData, deliveryModel);
                        },
                        async (s, e) =>
                        {
                            await ClearSelectionOnCancel(itemBarcodeList, hulstDeliveryProcessingData, deliveryModel);
                        });
                }
                else
                {
                    ShowPopupRemoveAll(
                        string.Format(Resources.GetString(Resource.String.noPallet), itemBarcodeList.First().barcode),
                        async (s, e) =>
                        {
                            await DeleteHuBarcodes(itemBarcodeList, itemBarcodeList.First(), hulstDeliveryProcessingData, deliveryModel, true);
                        },
                        async (s, e) =>
                        {
                            await DeleteHuBarcodes(itemBarcodeList, itemBarcodeList.First(), hulstDeliveryProcessingData, deliveryModel);
                        },
                        async (s, e) =>
                        {
                            await ClearSelectionOnCancel(itemBarcodeList, hulstDeliveryProcessingData, deliveryModel);
                        });
                }
            }

            // TRANSITION closes the delete loop. Its rows and delivery replace this screen's,
            // selection mode ends, the counters are recounted and the current section is redrawn.
            if (result.Result == LNGControllerResult.ResultCode.TRANSITION)
            {
                var resultHUdata = result.Data as Dictionary<string, object>;
                lstDeliveryProcessingData = resultHUdata["Items"] as List<SingleDeliveryModel>;
                SingleDeliveryProcessing.deliveryModel = resultHUdata["DeliveryModel"] as Delivery;
                ResetLayoutAfterDelete();
                UpdateQuantityField();

                ShowSupplyOrReturnTab(!returnClicked);
            }
        }

        /// <summary>
        /// Drops the first barcode, the one just asked about, and continues the loop with the rest.
        /// </summary>
        private async System.Threading.Tasks.Task ClearSelectionOnCancel(List<SingleDeliveryModel> selectionListHUBarcodes, List<SingleDeliveryModel> hulstDeliveryProcessingData, Delivery deliveryModel)
        {
            selectionListHUBarcodes.RemoveAt(0);
            await HasPalletBarcodes(selectionListHUBarcodes, hulstDeliveryProcessingData, deliveryModel);
        }

        /// <summary>
        /// Deletes one handling unit, or all of them when deleteAll is set, then continues
        /// HasPalletBarcodes with the lists the controller returns. A failure shows its message and
        /// ends the loop.
        /// </summary>
        public async System.Threading.Tasks.Task DeleteHuBarcodes(List<SingleDeliveryModel> barcodeList, SingleDeliveryModel huData, List<SingleDeliveryModel> proceessingdataList, Delivery deliveryModel, bool deleteAll = false)
        {
            var data = new Dictionary<string, object>();
            data.Add("barcodeList", barcodeList);
            data.Add("DeliveryData", huData);
            data.Add("DeleteAll", deleteAll);
            data.Add("Items", proceessingdataList);
            data.Add("IsReturn", returnClicked);
            data.Add("DeliveryModel", deliveryModel);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.DeleteHandlingUnitBarcodes, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                var resultHUdata = result.Data as Dictionary<string, object>;
                var barcodeList_hu = resultHUdata["barcodeList"] as List<SingleDeliveryModel>;
                var lstDeliveryProcessingData_hu = resultHUdata["Items"] as List<SingleDeliveryModel>;
                var deliveryModel_hu = resultHUdata["DeliveryModel"] as Delivery;

                await HasPalletBarcodes(barcodeList_hu, lstDeliveryProcessingData_hu, deliveryModel_hu);
            }
            else
            {
                ShowPopupOk(string.Format(Resources.GetString(Resource.String.messageDeleteFailed), result.Data as string));
            }
        }

        /// <summary>
        /// Loads the delivery in processing mode and copies the rows, the twelve counters, the
        /// delivery and the finalise flag. A null answer leaves every field as it was. Called from
        /// OnCreate and again at the end of a serial lookup.
        /// </summary>
        private async Task GetDeliveryByNumber()
        {
            btnPrintPreview.Visibility = ViewStates.Gone;
            var data = await GetController().GetInteractionData(
                new Dictionary<string, object> { { "Mode", SingleDeliveryController.InteractionDataMode.Processing.ToString() } },
                (int)SingleDeliveryController.ControllerInteraction.SelectSingleDeliveryProcessing,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.DeliveryValid);

            if (data != null)
            {
                lstDeliveryProcessingData = data["Items"] as List<SingleDeliveryModel>;
                actualSupply = Convert.ToSingle(data["ActualSupply"]);
                actualSupplyICC = Convert.ToSingle(data["ActualSupplyICC"]);
                actualSupplyNICC = Convert.ToSingle(data["ActualSupplyNICC"]);
                actualReturn = Convert.ToSingle(data["ActualReturn"]);
                actualReturnICC = Convert.ToSingle(data["ActualReturnICC"]);
                actualReturnNICC = Convert.ToSingle(data["ActualReturnNICC"]);
                plannedSupply = Convert.ToSingle(data["PlannedSupply"]);
                plannedSupplyICC = Convert.ToSingle(data["PlannedSupplyICC"]);
                plannedSupplyNICC = Convert.ToSingle(data["PlannedSupplyNICC"]);
                plannedReturn = Convert.ToSingle(data["PlannedReturn"]);
                plannedReturnICC = Convert.ToSingle(data["PlannedReturnICC"]);
                plannedReturnNICC = Convert.ToSingle(data["PlannedReturnNICC"]);
                singleDeliveryItems = data["Delivery"] as Delivery;
                moveToFinaliseTab = Convert.ToBoolean(data["MoveToFinaliseTab"]);

                // An id of -1 still becomes singleDeliveryItems but leaves the static
                // deliveryModel on its earlier value.
                if (singleDeliveryItems.id != -1)
                {
                    deliveryModel = singleDeliveryItems;
                }
            }
        }

        /// <summary>
        /// On TRANSITION the target screen gets RequestType, which is the IsProcessing flag as the
        /// text "True" or "False", and the activity finishes with the controller's result code.
        /// </summary>
        private async Task ProcessNavigateToCustomerDetails()
        {
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.CustomerInformation, null);

            if (result.Result == LNGControllerResult.ResultCode.TRANSITION)
            {
                var data = result.Data as Dictionary<string, object>;
                LNGActivityResultBundle transferObject = LNGActivityResultBundle.Create();
                transferObject["RequestType"] = Convert.ToBoolean(data["IsProcessing"]).ToString();
                this.Finish((ProcessFlowConstants.actionResultCode)data["ResultCode"], transferObject);
            }
        }

        /// <summary>
        /// Callers such as ActualQtyExceedsPlannedQty await this update before they rebind the
        /// list.
        /// </summary>
        private async Task CreateDeliveryItemActual(string materialNumber, string barcode, int isScanned, int isReturn, string batchNumber = "")
        {
            // Sends the barcode in ActualItems mode through ProcessInput, together with the
            // current rows, the actual and planned items and the four total and ICC counters.
            var data = new Dictionary<string, object>();

            data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.ActualItems.ToString());
            data.Add("DeliveryId", deliveryModel.id);
            data.Add("IsReturn", isReturn);
            data.Add("IsScanned", isScanned);
            data.Add("MaterialNumber", materialNumber);
            data.Add("Barcode", barcode);
            data.Add("CurrentItems", lstDeliveryProcessingData);
            data.Add("ActualItems", deliveryModel.DeliveryItemActual);
            data.Add("PlannedItems", deliveryModel.DeliveryItemPlanned);
            data.Add("ActualSupplyICC", actualSupplyICC);
            data.Add("ActualReturnICC", actualReturnICC);
            data.Add("ActualSupply", actualSupply);
            data.Add("ActualReturn", actualReturn);
            data.Add("batchNumber", batchNumber);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessInput,
                data);

            // On SUCCESS only the total and ICC counters come back. The non-ICC ones keep their
            // values until the next UpdateQuantityField.
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                var resultData = result.Data as Dictionary<string, object>;
                lstDeliveryProcessingData = resultData["CurrentItems"] as List<SingleDeliveryModel>;
                deliveryModel.DeliveryItemActual = resultData["ActualItems"] as List<DeliveryItemActual>;
                deliveryModel.DeliveryItemPlanned = resultData["PlannedItems"] as List<DeliveryItemPlanned>;
                actualSupplyICC = Convert.ToSingle(resultData["ActualSupplyICC"]);
                actualReturnICC = Convert.ToSingle(resultData["ActualReturnICC"]);
                actualSupply = Convert.ToSingle(resultData["ActualSupply"]);
                actualReturn = Convert.ToSingle(resultData["ActualReturn"]);
                UpdateCountTracker();
            }
        }

        /// <summary>
        /// Adds a material that has no row yet, sending the pending barcode, quantities, section
        /// and open group. On SUCCESS it adopts the returned rows, items and counters, then opens
        /// the group of the last row: material_type "i" gives ICC and anything else gives non-ICC.
        /// Other answers change nothing.
        /// </summary>
        private async System.Threading.Tasks.Task InsertPlannedMaterial(string materialNumber, string supplyQuantity, string returnQuantity, int isScanned, string addMaterialSection, string batchnumber)
        {
            var data = new Dictionary<string, object>();

            data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.Material.ToString());
            data.Add("DeliveryId", deliveryModel.id);
            data.Add("Barcode", addMaterialBarcode);
            data.Add("MaterialNumber", materialNumber);
            data.Add("SupplyQuantity", supplyQuantity);
            data.Add("ReturnQuantity", returnQuantity);
            data.Add("IsScanned", isScanned);
            data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);
            data.Add("Section", addMaterialSection);
            data.Add("CurrentItems", lstDeliveryProcessingData);
            data.Add("ActualItems", deliveryModel.DeliveryItemActual);
            data.Add("PlannedItems", deliveryModel.DeliveryItemPlanned);
            data.Add("ActualSupplyICC", actualSupplyICC);
            data.Add("ActualReturnICC", actualReturnICC);
            data.Add("ActualSupply", actualSupply);
            data.Add("ActualReturn", actualReturn);
            // A null or empty batch is sent as an empty string.
            data.Add("BatchNbr", string.IsNullOrEmpty(batchnumber) ? string.Empty : batchnumber);
            data.Add("ExpandedGroup", expandedGroup);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessInput,
                data);

            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                var resultData = result.Data as Dictionary<string, object>;
                lstDeliveryProcessingData = resultData["CurrentItems"] as List<SingleDeliveryModel>;
                deliveryModel.DeliveryItemActual = resultData["ActualItems"] as List<DeliveryItemActual>;
                deliveryModel.DeliveryItemPlanned = resultData["PlannedItems"] as List<DeliveryItemPlanned>;
                actualSupplyICC = Convert.ToSingle(resultData["ActualSupplyICC"]);
                actualReturnICC = Convert.ToSingle(resultData["ActualReturnICC"]);
                actualSupply = Convert.ToSingle(resultData["ActualSupply"]);
                actualReturn = Convert.ToSingle(resultData["ActualReturn"]);
                expandedGroup = lstDeliveryProcessingData.Last().material_type == "i"
                                                        ? (int)TabValues.IccMaterial
                                                        : (int)TabValues.NonIccMaterials;

                UpdateCountTracker();
            }
        }

        /// <summary>
        /// Updates the quantities of a material that already has a row. The request runs on a
        /// thread-pool task, and t.Result waits for it, so this method returns only after the
        /// controller has answered. On SUCCESS the rows, items and open group come back.
        /// </summary>
        private void UpdatePlannedMaterial(string materialNumber, string supplyQuantity, string returnQuantity, int isScanned, List<SingleDeliveryModel> plannedMaterialData, string addMaterialSection)
        {
            var t = Task.Run(async () =>
            {
                var data = new Dictionary<string, object>();

                data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.Material.ToString());
                data.Add("DeliveryId", deliveryModel.id);
                data.Add("MaterialNumber", materialNumber);
                data.Add("SupplyQuantity", supplyQuantity);
                data.Add("ReturnQuantity", returnQuantity);
                data.Add("IsScanned", isScanned);
                data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);
                data.Add("Section", addMaterialSection);
                data.Add("CurrentItems", lstDeliveryProcessingData);
                data.Add("ActualItems", deliveryModel.DeliveryItemActual);
                data.Add("PlannedItems", deliveryModel.DeliveryItemPlanned);

                return await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                       (int)SingleDeliveryController.SingleDeliveryUserEvent.UpdateQuantityFields, data);
            });
            var result = t.Result;
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                var resultData = result.Data as Dictionary<string, object>;
                lstDeliveryProcessingData = resultData["CurrentItems"] as List<SingleDeliveryModel>;
                deliveryModel.DeliveryItemActual = resultData["ActualItems"] as List<DeliveryItemActual>;
                deliveryModel.DeliveryItemPlanned = resultData["PlannedItems"] as List<DeliveryItemPlanned>;
                expandedGroup = Convert.ToInt32(resultData["ExpandedGroup"]);
                UpdateCountTracker();
            }
        }

        /// <summary>
        /// Runs the accuracy check for a barcode and, on SUCCESS, adds it with the material the
        /// controller found. On MESSAGE the Owner decides: Barcode adds to the selected ICC
        /// material, or shows the text when none is selected. AddMaterial and MaterialNumber store
        /// the barcode and scan type, then ask before opening the add or select screen. Scanning
        /// resumes in finally on every path.
        /// </summary>
        private async void ProcessEnteredBarcode(string barcode, int isScanned)
        {
            try
            {
                var data = new Dictionary<string, object>();
                data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.AccuracyCheck.ToString());
                data.Add("Barcode", barcode);
                data.Add("IsScanned", isScanned);
                data.Add("IsReturn", returnClicked);
                data.Add("DeliveryProcessingItems", lstDeliveryProcessingData);
                var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.ValidateBarcode, data);
                if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
                {
                    var resultData = result.Data as Dictionary<string, object>;
                    AddICCBarcodeToDelivery(resultData["MaterialNumber"] as string, barcode, isScanned);
                }
                else if (result.Result == LNGControllerResult.ResultCode.MESSAGE)
                {
                    if (result.Owner == "Barcode")
                    {
                        if (string.IsNullOrEmpty(listAdapter.selectedICCmaterial))
                        {
                            ShowPopupOk(result.Data as string, null);
                        }
                        else
                        {
                            AddICCBarcodeToDelivery(listAdapter.selectedICCmaterial, barcode, isScanned);
                        }
                    }
                    else if (result.Owner == "AddMaterial")
                    {
                        var options = result.Data as Dictionary<string, object>;
                        addMaterialBarcode = barcode;
                        scanValue = isScanned;
                        ShowManualAddMaterialAlertPopup(options["AddMaterialManuallyPopup"] as string, options["MaterialNumber"] as string);
                    }
                    else if (result.Owner == "MaterialNumber")
                    {
                        var options = result.Data as Dictionary<string, object>;
                        addMaterialBarcode = barcode;
                        scanValue = isScanned;
                        ShowSelectMaterialScreen(options["MaterialDeterminationFailedMsg"] as string, options["MaterialNumber"] as string);
                    }
                }

                // The selection is cleared after every answer, so it applies to one barcode only.
                listAdapter.selectedICCmaterial = string.Empty;
            }
            catch (Exception ex)
            {
                string sErrorMessage = string.Empty;
                CommonBase.playRumble(Sound.Error);
                // A backend connection failure is recognised by its exact message and shown with a
                // longer resource text; any other error shows the exception message.
                if (ex.Message.Equals(Resources.GetString(Resource.String.backend_connection_impossible_to_get_data)))
                {
                    sErrorMessage = Resources.GetString(Resource.String.backend_connection_impossible_to_get_data_message);
                    NGLog.Logger().Error(sErrorMessage);
                }
                else
                {
                    sErrorMessage = ex.Message;
                    NGLog.Logger().Error(ex,"Exception");
                }
                ShowPopupOk(sErrorMessage);
            }
            finally
            {
                ContinueWithBarcodeScanning();
            }
        }

        /// <summary>
        /// Pairs a material chosen on the select screen with the barcode stored before the popup,
        /// then clears the barcode and resets the scan type to Scanned.
        /// </summary>
        internal void AddBarcodeFromSelectScreen(string materialNumber)
        {
            AddICCBarcodeToDelivery(materialNumber, addMaterialBarcode, scanValue);
            addMaterialBarcode = string.Empty;
            scanValue = (int)BarcodeScanTypes.Scanned;
        }

        /// <summary>
        /// Adds or updates a material with quantities, then shows the section it went to. The
        /// section comes from GetSectionToAddMaterial before empty quantities become "0". If the
        /// order were reversed, empty input would become ("0","0") and always pick Return. Supply
        /// and Both show the supply tab.
        /// </summary>
        internal async Task AddMaterialToDelivery(string materialNumber, string supplyQuantity, string returnQuantity, string batchNumber = null, bool AddMaterialScreen = false)
        {
            // Trace: AddMaterialScreen true gives Manual (0). Otherwise scanValue 1 gives 0 and
            // scanValue 0 gives 1. This value goes only to InsertPlannedMaterial;
            // UpdatePlannedMaterial gets scanValue itself.
            var isScan = AddMaterialScreen ? (int)BarcodeScanTypes.Manual : (scanValue == (int)BarcodeScanTypes.Scanned) ? (int)BarcodeScanTypes.Manual : (int)BarcodeScanTypes.Scanned;
            var addMaterialSection = GetSectionToAddMaterial(supplyQuantity, returnQuantity);
            if (addMaterialSection == "Supply")
            {
                NGLog.Logger().Information(string.Format("Unplanned material {0} added with quantity {1} in Supply section", materialNumber, supplyQuantity));
            }
            else if (addMaterialSection == "Return")
            {
                NGLog.Logger().Information(string.Format("Unplanned material {0} added with quantity {1} in Return section", materialNumber, returnQuantity));
            }
            else if (addMaterialSection == "Both")
            {
                NGLog.Logger().Information(string.Format("Unplanned material {0} added with quantity {1} and {2} in Supply and Return sections respectievely", materialNumber, supplyQuantity, returnQuantity));
            }

            if (string.IsNullOrEmpty(supplyQuantity) && string.IsNullOrEmpty(returnQuantity))
            {
                returnQuantity = supplyQuantity = "0";
            }

            List<SingleDeliveryModel> plannedMaterialData = new List<SingleDeliveryModel>();
            // On Impress a row matches only with the same material, the type of the open group and
            // the current section. On other backends any row with the material number matches,
            // whatever its section.
            if (Business.ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                string materialType = expandedGroup == (int)TabValues.IccMaterial ? "i" : "n";
                plannedMaterialData = lstDeliveryProcessingData
                .Where(x => x.material_number.Equals(materialNumber) && x.material_type == materialType && x.is_return == (returnClicked ? 1 : 0)).ToList();
            }
            else
            {
                plannedMaterialData = lstDeliveryProcessingData
               .Where(x => x.material_number.Equals(materialNumber)).ToList();
            }

            // A matching row means an update; no match means an insert.
            if (plannedMaterialData.Count > 0 && plannedMaterialData.Any())
            {
                UpdatePlannedMaterial(materialNumber, supplyQuantity, returnQuantity, scanValue, plannedMaterialData, addMaterialSection);
            }
            else
            {
                await InsertPlannedMaterial(materialNumber, supplyQuantity, returnQuantity, isScan, addMaterialSection, batchNumber);
            }

            addMaterialBarcode = string.Empty;
            lastAddedBarcodeMaterialNumber = materialNumber;
            // Rebinds the section the material went to, with Both shown as Supply; the section tab
            // is then redrawn the same way.
            BindExpandableListView((int)(addMaterialSection.Equals("Both") || addMaterialSection.Equals("Supply")
                ? Action.Supply : Action.Return));
            UpdateQuantityField();

            ShowSupplyOrReturnTab(addMaterialSection.Equals("Both") || addMaterialSection.Equals("Supply"));
        }

        /// <summary>
        /// Opens the add-material dialog with scanning off. Intouch uses the NIPP dialog, sets the
        /// controller context for the open group and single delivery, and when the dialog returns
        /// data adds the entered material and quantities. Other backends use AddMaterialFragment,
        /// which gets the current section only when the quantity fields are hidden. Scanning
        /// resumes on OnFinished in both cases.
        /// </summary>
        internal void DisplayAddMaterialIcon(string materialNumber, bool hideQuantityField = false)
        {
            try
            {
                DeregisterForBarcodes();
                if (ConfigurationController.ConfiguredBackendType.IsIntouch)
                {
                    scanValue = (int)BarcodeScanTypes.Manual;
                    GetController().SetContext((int)LNGContextType.ExpandedGroup, expandedGroup);
                    GetController().SetContext((int)LNGContextType.IsSingleDelivery, true);
                    AddMaterialInfo addMaterialInfo = AddMaterialInfo.Instance;
                    FragmentTransaction ft = CreateFragmentTransaction("dialog");
                    addMaterialInfo.IsSingleDelivery = true;
                    addMaterialInfo.MaterialNumber = materialNumber;
                    addMaterialInfo.Delivery = singleDeliveryItems;
                    var singleDeliveryMaterialFragment = AddSingleDeliveryMaterialFragment_NIPP.NewInstance(null);
                    singleDeliveryMaterialFragment.OnFinished += async (s, e) =>
                    {
                        if (e != null && e.Data != null)
                        {
                            var result = (AddSingleDeliveryMaterialFragment_NIPP.AddMaterialResultPack)e.Data;
                            AddMaterialToDelivery(result.Material, result.supplyQuantity, result.returnQuantity);
                            GetController().SetContext((int)LNGContextType.IsSingleDelivery, false);
                        }
                        RegisterForBarcodes();
                    };
                    singleDeliveryMaterialFragment.Cancelable = false;
                    singleDeliveryMaterialFragment.Show(ft, "dialog");
                }
                else
                {
                    AddMaterialInfo addMaterialInfo = AddMaterialInfo.Instance;
                    FragmentTransaction ft = CreateFragmentTransaction("dialog");
                    addMaterialInfo.IsSingleDelivery = true;
                    addMaterialInfo.MaterialNumber = materialNumber;
                    addMaterialInfo.Delivery = singleDeliveryItems;
                    if (hideQuantityField)
                    {
                        addMaterialInfo.IsReturn = returnClicked;
                    }
                    addMaterialInfo.HideQuantityField = hideQuantityField;
                    AddMaterialFragment addMaterialFragment = AddMaterialFragment.NewInstance(null);
                    addMaterialFragment.Cancelable = false;
                    addMaterialFragment.Show(ft, "dialog");

                    addMaterialFragment.OnFinished += async (s, e) =>
                    {
                        RegisterForBarcodes();
                    };
                }
            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Each view becomes Gone only if it is Visible and hide is true; in every other case it
        /// becomes Visible. So HideControls(false) shows all three views, and HideControls(true) on
        /// a view that is already Gone shows it again.
        /// </summary>
        internal void HideControls(bool hide)
        {
            var lnrLayout = FindViewById<RelativeLayout>(Resource.Id.scanOptionsLayout);
            if (lnrLayout != null)
                lnrLayout.Visibility = (lnrLayout.Visibility == ViewStates.Visible && hide) ? ViewStates.Gone : ViewStates.Visible;

            var frmLayout = FindViewById<RelativeLayout>(Resource.Id.bottomButtonsLayout);
            if (frmLayout != null)
                frmLayout.Visibility = (frmLayout.Visibility == ViewStates.Visible && hide) ? ViewStates.Gone : ViewStates.Visible;

            if (this.btnManualAdd != null)
                this.btnManualAdd.Visibility = (this.btnManualAdd.Visibility == ViewStates.Visible && hide) ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Checks with CheckQuantity whether one more barcode fits the material's planned quantity
        /// in the current section. SUCCESS adds it; MESSAGE asks first and adds only on Yes; any
        /// other answer adds nothing. Scanning resumes in finally, even while the Yes popup is
        /// still open.
        /// </summary>
        internal void ProcessAddICCBarcodeToDelivery(string materialNumber, string barcode, int isScanned, string batchNumber = "")
        {
            try
            {
                var data = new Dictionary<string, object>();
                data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.CheckQuantity.ToString());
                data.Add("IsReturn", returnClicked);
                data.Add("MaterialNumber", materialNumber);
                data.Add("CurrentItems", lstDeliveryProcessingData);

                // ValidateUserInput answers synchronously, unlike ProcessUserEvent, so no await is
                // needed here.
                var result = GetController().ValidateUserInput((int)SingleDeliveryController.ControllerInteraction.SingleDeliveryProcessing, data);

                if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
                {
                    ActualQtyExceedsPlannedQty(materialNumber, barcode, isScanned, batchNumber);
                }
                else if (result.Result == LNGControllerResult.ResultCode.MESSAGE)
                {
                    dialog = ShowPopupYesNo(result.Data as string, (s, e) =>
                    {
                        DismissDialog(dialog);
                        ActualQtyExceedsPlannedQty(materialNumber, barcode, isScanned, batchNumber);
                    }, null);
                }
            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            finally
            {
                ContinueWithBarcodeScanning();
            }
        }

        /// <summary>
        /// Runs when the non-ICC batch dialog closes. Scanning restarts, and the first row of the
        /// material in the section is marked confirmed if batch data was saved, or unconfirmed if
        /// not. Saving also removes the adapter's batch-managed non-ICC entries for the material.
        /// The section is then rebound.
        /// </summary>
        internal void ReloadAdapter(string materialNumber, int isReturn, bool isBatchInfoSaved)
        {
            try
            {
                this.RegisterForBarcodes();
                var modifiedItem = lstDeliveryProcessingData.FirstOrDefault(s => s.material_number == materialNumber && s.is_return == isReturn);
                if (modifiedItem != null)
                {
                    if (isBatchInfoSaved)
                    {
                        modifiedItem.isConfirmed = true;
                        if (listAdapter.GetBatchManagedNICCCount() > 0)
                        {
                            listAdapter.RemoveBatchManagedNICCItemsIfExist(materialNumber);
                        }
                    }
                    else
                    {
                        modifiedItem.isConfirmed = false;
                    }
                }

                BindExpandableListView(isReturn);
            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Sends a barcode to its material. The array is built by position, with slot 0 left empty,
        /// and read back through the UpdateBarcode indexes. If the current section has no ICC row
        /// for the material, the material is unplanned: supply asks before adding it, and return
        /// adds it straight away. Otherwise the barcode goes to the existing row.
        /// </summary>
        internal void SetDeliveryIccBarcode(string materialNumber, string barcode, int isScanned, string batchNumber = "")
        {
            var items = new string[] { string.Empty, materialNumber, barcode, batchNumber };
            if (lstDeliveryProcessingData != null && lstDeliveryProcessingData.Where(s => s.material_number == items[(int)SingleDeliveryController.UpdateBarcode.MaterialNumber]
              && s.is_return == (returnClicked ? 1 : 0) && s.material_type == "i").Count() <= 0)
            {
                if (!returnClicked)
                {
                    // A local variable rather than the field, so this popup's callbacks always
                    // dismiss this popup even if another one is stored in the field meanwhile.
                    Android.App.AlertDialog dialog = null;
                    dialog = ShowPopupYesNo(GetString(Resource.String.unplannedMaterialMsg).Replace("0",
                        items[(int)SingleDeliveryController.UpdateBarcode.MaterialNumber]), (s, e) =>
                        {
                            scanValue = isScanned;
                            ProcessNewMaterial(items, isScanned);
                            DismissDialog(dialog);
                        }, (s, e) =>
                        {
                            DismissDialog(dialog);
                        });
                }
                else
                {
                    scanValue = isScanned;
                    ProcessNewMaterial(items, isScanned);
                }
            }
            else
            {
                scanValue = isScanned;
                UpdateBarcodeToPlannedMaterial(items, isScanned);
            }
        }

        /// <summary>
        /// After the user acknowledges, scanned barcodes go through the accuracy check and manual
        /// ones go straight to AddICCBarcodeToDelivery. The manual dialog is then closed if it
        /// exists.
        /// </summary>
        internal void SwitchToOfflineAlert(string materialNumber, string barcode, int isScanned)
        {
            dialog = ShowPopupOk(Resource.String.switchToOfflineMsg, (s, e) =>
            {
                DismissDialog(dialog);
                if (isScanned == (int)BarcodeScanTypes.Scanned)
                {
                    ProcessEnteredBarcode(barcode, isScanned);
                }
                else
                {
                    AddICCBarcodeToDelivery(materialNumber, barcode, isScanned);
                }
                if (addBarcodeFragment != null)
                {
                    addBarcodeFragment.Dismiss();
                }
            });
        }

        /// <summary>
        /// After the user acknowledges, the online container check runs for the barcode.
        /// </summary>
        internal void SwitchToOnlineAlert(string materialNumber, string barcode, int isScanned)
        {
            dialog = ShowPopupOk(Resource.String.switchToOnlineMsg, async (s, e) =>
            {
                DismissDialog(dialog);
                await OnlineContainerCheck(materialNumber, barcode, isScanned);
            });
        }

        /// <summary>
        /// Entry point for attaching a barcode to a material. NIPP skips the batch check. On other
        /// backends the controller's batch check decides: Owner BatchRequired opens the batch
        /// dialog, and any other SUCCESS goes on to the quantity check. A non-SUCCESS answer adds
        /// nothing. Scanning resumes in finally.
        /// </summary>
        internal async void AddICCBarcodeToDelivery(string materialNumber, string barcode, int isScanned, string batchNumber = "")
        {
            try
            {
                if (ConfigurationController.ConfiguredBackendType.IsNIPP)
                {
                    ProcessAddICCBarcodeToDelivery(materialNumber, barcode, isScanned, batchNumber);
                }
                else
                {
                    var data = new Dictionary<string, object>();
                    data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.Batch.ToString());
                    data.Add("MaterialNumber", materialNumber);
                    data.Add("IsReturn", returnClicked);
                    var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.CheckBatchManagement, data);
                    if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
                    {
                        if (result.Owner == "BatchRequired")
                        {
                            ShowBatchManagementScreen(materialNumber, barcode, singleDeliveryItems.delivery_number, isScanned);
                        }
                        else
                        {
                            ProcessAddICCBarcodeToDelivery(materialNumber, barcode, isScanned);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            finally
            {
                ContinueWithBarcodeScanning();
            }
        }

        internal async Task OnlineContainerCheck(string materialNumber, string barcode, int isScanned)
        {
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.progress_containercheck));

            var result = await GetController().ProcessUserEvent(
                (int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.OnlineContainerCheck,
                new Dictionary<string, object>() {
                    { "Barcode", barcode }
                    , { "MaterialNumber", materialNumber }
                    , { "IsReturn", returnClicked } });
            if (result.Result == LNGControllerResult.ResultCode.MESSAGE)
            {
                var data = result.Data as Tuple<string, List<string>>;
                switch (data?.Item1)
                {
                    case "E":
                        OnlineContainerErrorMessage(data.Item2);
                        break;
                    case "W":
                        OnlineContainerWarningMessage(materialNumber, barcode, isScanned, data.Item2);
                        break;
                    case "I":
                        OnlineContainerInfoMessage(materialNumber, barcode, isScanned, data.Item2);
                        break;
                    case "P":
                    case "M":
                        ProcessEnteredBarcode(barcode, isScanned);
                        if (addBarcodeFragment != null)
                        {
                            addBarcodeFragment.Dismiss();
                        }
                        break;
                    default:
                        SingleDeliveryInfo.Instance.SwitchedToOnline = false;
                        this.SwitchToOfflineAlert(materialNumber, barcode, isScanned);
                        break;
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.FAILED)
            {
                ShowPopupOk(result.Data as string);
            }

            HideProgressBar(progressDialog);
        }

        /// <summary>
        /// Wraps the automatic lookup: progress is shown and scanning is off while it runs, and
        /// scanning comes back in finally even after an error. ProcessCylinderLookUpResult closes
        /// the progress dialog for the answers it handles.
        /// </summary>
        private async Task CheckForGetSerialMaterial()
        {
            try
            {
                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.progress_submittingDelivery));
                DeregisterForBarcodes();
                await TriggerGetSerialCall();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Failed to Trigger GetSerialCall");
            }
            finally
            {
                RegisterForBarcodes();
            }
        }

        /// <summary>
        /// Trip-level lookup; its answer goes through the same handling as the menu lookup.
        /// </summary>
        private async Task TriggerGetSerialCall()
        {
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                                (int)SingleDeliveryController.SingleDeliveryUserEvent
                                    .ProcessGetSerialMaterialTrip, null);
            await ProcessCylinderLookUpResult(result);
        }

        /// <summary>
        /// Main handler for scanned and typed barcodes. Scans are ignored while the Batchdialog
        /// fragment is open. The controller classifies the barcode using the current rows, section
        /// and selected material. The result code and Owner then choose the next step: adding a
        /// material, attaching to a planned one, a handling-unit check, an unknown barcode, a
        /// popup, an online check or a cylinder date confirmation.
        /// </summary>
        internal async Task ProcessScannedBarcode(string barcode, int isScanned)
        {
            if (FragmentManager.FindFragmentByTag("Batchdialog") == null)
            {
                var data = new Dictionary<string, object>();
                data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.Barcode.ToString());
                data.Add("Barcode", barcode);
                data.Add("Material", listAdapter.selectedICCmaterial);
                data.Add("Items", lstDeliveryProcessingData);
                data.Add("Section", returnClicked);
                data.Add("IsScanned", isScanned);

                var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessScannedBarcodeInput, data);
                if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
                {
                    // A new material of type "n" is added without a barcode; other types are added
                    // and then get the barcode.
                    if (result.Owner == "ProcessNewMaterial")
                    {
                        var resultData = result.Data as Dictionary<string, object>;
                        string[] items = resultData["MaterialArray"] as string[];
                        if (resultData.ContainsKey("MaterialType") && Convert.ToString(resultData["MaterialType"]) == "n")
                        {
                            AddMaterialToDelivery(items[(int)SingleDeliveryController.UpdateBarcode.MaterialNumber], string.Empty, string.Empty);
                        }
                        else
                        {
                            ProcessNewMaterial(items, isScanned);
                        }
                    }
                    else if (result.Owner == "UpdateBarcodeToPlannedMaterial")
                    {
                        var resultData = result.Data as Dictionary<string, object>;
                        UpdateBarcodeToPlannedMaterial(resultData["MaterialArray"] as string[], isScanned);
                    }
                    else if (result.Owner == "DataAccuracyCheckForHU")
                    {
                        // The controller may return a replacement barcode in Data, which is used
                        // instead of the scanned one from here on.
                        if (result.Data != null)
                        {
                            barcode = result.Data as string;
                        }

                        // Duplicate check before the handling-unit check. A duplicate in the same
                        // delivery and section offers removal through ProcessDelete. A duplicate
                        // in the same delivery but the other section shows a notice. One in
                        // another delivery shows its own message. Each of these ends the handling
                        // here.
                        var errorType = validateDuplicatePalletBarcode(barcode);
                        if (!string.IsNullOrEmpty(errorType))
                        {
                            if (errorType.Contains("CURRENTDELIVERY"))
                            {
                                // errorType looks like "CURRENTDELIVERY,1234,1": part 1 is the
                                // material and part 2 "1" means return.
                                var materialNumber = errorType.Split(',')[1];
                                var isReturn = errorType.Split(',')[2] == "1" ? true : false;
                                if (isReturn == returnClicked)
                                {
                                    ShowPopupYesNo(string.Format(Resources.GetString(Resource.String.handlingunitalreadyscanned), barcode), (s, e) =>
                                    {
                                        ProcessDelete(barcode);
                                    }, null);
                                }
                                else
                                {
                                    ShowPopupOk(Resource.String.noPalletMsg);
                                }
                            }
                            else if (errorType.Contains("DIFFERENTDELIVERY"))
                            {
                                ShowPopupOk(string.Format(Resources.GetString(Resource.String.differentDeliveryMsg), barcode));
                            }

                            return;
                        }
                        // Handling-unit barcodes are checked in upper case.
                        await PerformAccuracyCheckForHUData(barcode.ToUpper(), isScanned);
                    }
                    else if (result.Owner == "UNKNOWN")
                    {
                        var data1 = result.Data as Dictionary<string, object>;
                        bool isReturn = Convert.ToBoolean(data1["IsReturn"]);
                        lstDeliveryProcessingData = data1["CurrentItems"] as List<SingleDeliveryModel>;
                        DeliveryItemActual actualItems = data1["ActualItems"] as DeliveryItemActual;
                        if (actualItems != null)
                        {
                            deliveryModel.DeliveryItemActual.Add(actualItems);
                        }

                        UpdateQuantityField();

                        ShowSupplyOrReturnTab(!isReturn);

                        if (configSerialMaterialBarcodesCount > 0 && SingleDeliveryInfo.Instance.ScannedBarcodeCount >= configSerialMaterialBarcodesCount)
                        {
                            if (deliveryModel.DeliveryItemActual.FirstOrDefault(s => s.material_id == 0) != null)
                            {
                                await CheckForGetSerialMaterial();
                            }
                        }
                    }
                    else
                    {
                        var data2 = result.Data as Dictionary<string, object>;
                        AddICCBarcodeToDelivery(data2["MaterialNumber"] as string, barcode, isScanned);
                    }
                }
                else if (result.Result == LNGControllerResult.ResultCode.FAILED)
                {
                    string sErrorMessage = result.Data as string;
                    NGLog.Logger().Error(sErrorMessage, "Exception");
                    CommonBase.playRumble(Sound.Error);
                    ShowPopupOk(sErrorMessage);
                }
                else if (result.Result == LNGControllerResult.ResultCode.MESSAGE && result.Owner == "Barcode already exists")
                {
                    ShowPopupOk(result.Data as string);
                }
                else if (result.Result == LNGControllerResult.ResultCode.MESSAGE)
                {
                    switch (result.Owner)
                    {
                        case "MissingMaterial":
                            ShowPopupOk(result.Data as string);
                            break;
                        case "AddTempTagConfirmation":
                            // Yes attaches the barcode to the selected ICC material as scanned
                            // (1); No clears the stored barcode.
                            Android.App.AlertDialog dlg = null;
                            dlg = ShowPopupYesNo(result.Data as string,
                            (s, e) =>
                            {
                                DismissDialog(dlg);
                                AddICCBarcodeToDelivery(listAdapter.selectedICCmaterial, barcode, 1);
                            },
                            (s, e) =>
                            {
                                DismissDialog(dlg);
                                addMaterialBarcode = string.Empty;
                            });
                            break;
                        case "SwitchtoOffline":
                            SwitchToOfflineAlert(string.Empty, barcode, isScanned);
                            break;
                        case "SwitchtoOnline":
                            SwitchToOnlineAlert(listAdapter.selectedICCmaterial, barcode, isScanned);
                            break;
                        case "OnlineContainerCheck":
                            await this.OnlineContainerCheck(listAdapter.selectedICCmaterial, barcode, isScanned);
                            break;
                        case "Barcode":
                            if (string.IsNullOrEmpty(listAdapter.selectedICCmaterial))
                            {
                                ShowPopupOk(result.Data as string);
                            }
                            else
                            {
                                AddICCBarcodeToDelivery(listAdapter.selectedICCmaterial, barcode, isScanned);
                            }
                            break;
                        case "AddMaterial":
                            var options = result.Data as Dictionary<string, object>;
                            addMaterialBarcode = barcode;
                            scanValue = isScanned;
                            ShowManualAddMaterialAlertPopup(options["AddMaterialManuallyPopup"] as string, options["MaterialNumber"] as string);
                            break;
                        case "MaterialNumber":
                            var popupResult = result.Data as Dictionary<string, object>;
                            addMaterialBarcode = barcode;
                            scanValue = isScanned;
                            ShowSelectMaterialScreen(popupResult["MaterialDeterminationFailedMsg"] as string, popupResult["MaterialNumber"] as string);
                            break;
                        // Same as the ProcessNewMaterial owner above, but only after the user
                        // answers Yes.
                        case "AddMaterialManuallyPopup":
                            var dataResult = result.Data as Dictionary<string, object>;
                            Android.App.AlertDialog iDlg = null;
                            iDlg = ShowPopupYesNo(dataResult["Message"] as string,
                             async (s, e) =>
                            {
                                DismissDialog(iDlg);
                                var materialArray = dataResult["MaterialArray"] as string[];
                                if (dataResult.ContainsKey("MaterialType") && Convert.ToString(dataResult["MaterialType"]) == "n")
                                {
                                    AddMaterialToDelivery(materialArray[(int)SingleDeliveryController.UpdateBarcode.MaterialNumber], string.Empty, string.Empty);
                                }
                                else
                                {
                                    ProcessNewMaterial(materialArray, isScanned);
                                }
                            },
                            (s, e) =>
                            {
                                DismissDialog(iDlg);
                            });
                            break;
                        default:
                            break;
                    }
                }
                else if (result.Result == LNGControllerResult.ResultCode.TRANSITION)
                {
                    AddICCBarcodeToDelivery(string.IsNullOrEmpty(listAdapter.selectedICCmaterial)
                        ? result.Data as string : listAdapter.selectedICCmaterial, barcode, isScanned);
                }
                else if (result.Result == LNGControllerResult.ResultCode.CYLDATE_WARNING)
                {
                    var resultDatafromProcess = result.Data as Dictionary<string, object>;
                    var inputData = new Dictionary<string, object>();
                    inputData.Add("DeliveryProcessingItems", lstDeliveryProcessingData);
                    inputData.Add("Section", resultDatafromProcess["Section"]);
                    inputData.Add("IsScanned", resultDatafromProcess["IsScanned"]);
                    inputData.Add("Barcode", resultDatafromProcess["Barcode"] as string);
                    inputData.Add("SkipCylinderDateExpiry", true);

                    ShowPopupOkCancel(Resource.String.cylinderdateExpiry, async (s, e) =>
                    {
                        var unknownResult = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessUnknownBarcode, inputData);
                        ProcessResult(unknownResult);
                    });
                }

                // Scanning resumes after the answer has been handled.
                ContinueWithBarcodeScanning();
            }
        }

        /// <summary>
        /// Returns the controller's answer for this delivery's unknown barcode unchanged.
        /// </summary>
        internal async Task<LNGControllerResult> GetUnknownBarcode()
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", "UnknownBarcode");
            data.Add("DeliveryId", deliveryModel.id);
            return await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.GetUnknownBarcode, data);
        }

        /// <summary>
        /// A visible but empty batch field fails with Owner BatchRequired before any controller
        /// call. On SUCCESS the material becomes the selected ICC material, which
        /// ProcessScannedBarcode sends with the next scans.
        /// </summary>
        internal async Task<LNGControllerResult> SaveBarcode(string barcode, string confirmBarcode, string materialNumber, bool isReturn, EditText batchNumber)
        {
            if (batchNumber.Visibility == ViewStates.Visible && string.IsNullOrEmpty(batchNumber.Text))
            {
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.FAILED, Owner = "BatchRequired" };
            }
            else
            {
                var data = new Dictionary<string, object>();
                data.Add("Mode", SingleDeliveryController.AddMaterialModes.Barcode.ToString());
                data.Add("Barcode", barcode);
                data.Add("ConfirmBarcode", confirmBarcode);
                data.Add("MaterialNumber", materialNumber);
                data.Add("IsReturn", isReturn);
                data.Add("CurrentItems", lstDeliveryProcessingData);
                data.Add("BatchNbr", batchNumber.Text);
                var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.SaveBarcode, data);

                if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
                {
                    listAdapter.selectedICCmaterial = materialNumber;
                }

                return result;
            }
        }

        /// <summary>
        /// Checks a handling-unit barcode and asks how to assign it. Recall and expiry come first:
        /// in supply, the first non-empty list among recall and expiry, recall, expiry and cylinder
        /// maintenance expiry offers a break; in return nothing is shown. Next, single-item
        /// outcomes show notices. Finally the PalletBarcode, BundleBarcode and CylinderBarcode
        /// owners lead into UpdateProceesingData with the isChild and toBreak flags the user chose.
        /// </summary>
        public async Task PerformAccuracyCheckForHUData(string barcode, int isScanned, bool skipCylinderDateExpiry = false)
        {
            try
            {
                var data = new Dictionary<string, object>();
                data.Add("SelectedHU", barcode);
                data.Add("IsScanned", isScanned);
                data.Add("Section", returnClicked);
                data.Add("Items", lstDeliveryProcessingData);
                data.Add("CheckForUnplannedItems", false);
                data.Add("SupplyQuantity", plannedSupply);
                data.Add("SkipCylinderDateExpiry", skipCylinderDateExpiry);

                var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessHUBarcode, data);
                var resultData = result.Data as Dictionary<string, object>;
                var body = string.Empty;
                // body lists the items with a trailing separator; for example, [A1, B2] gives "A1,
                // B2, ".
                if (result.Owner == "RecallandBlock")
                {
                    var countRecall = resultData["Recall"] as List<string>;
                    var Recallandtest = resultData["RecallandExpiry"] as List<string>;
                    var countexpiry = resultData["Expiry"] as List<string>;
                    var cylinderExpiry = resultData["ExpiredCylinderMaintainenceDate"] as List<string>;

                    if (Recallandtest.Count > 0 && !returnClicked)
                    {
                        var hu_data = resultData["SelectedHU"] as HandlingUnitMapping;
                        foreach (var v in Recallandtest)
                        {
                            body += v + ", ";
                        }

                        var palletID = resultData["PalletID"] as string;

                        data = new Dictionary<string, object>();
                        data.Add("PalletID", palletID);
                        data.Add("SelectedHU", hu_data);
                        data.Add("ToBreak", true);
                        data.Add("DeliveryId", SingleDeliveryInfo.Instance.DeliveryNumber);
                        data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);
                        // Break calls UpdateProceesingData with toBreak true; the only other
                        // choice is to cancel.
                        ShowPopupBreakCancel(string.Format(Resources.GetString(Resource.String.containsRecallandExpiryMsg), body, barcode), async (s, e) =>
                        {
                            await UpdateProceesingData(palletID, hu_data, false, true);
                        }, null);
                    }
                    else if (countRecall.Count > 0 && !returnClicked)
                    {
                        var hu_data = resultData["SelectedHU"] as HandlingUnitMapping;
                        var palletID = resultData["PalletID"] as string;

                        foreach (var v in countRecall)
                        {
                            body += v + ", ";
                        }

                        data = new Dictionary<string, object>();
                        data.Add("PalletID", palletID);
                        data.Add("SelectedHU", hu_data);
                        data.Add("ToBreak", true);
                        data.Add("DeliveryId", SingleDeliveryInfo.Instance.DeliveryNumber);
                        data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);
                        ShowPopupBreakCancel(string.Format(Resources.GetString(Resource.String.containsRecallMsg), body, barcode), async (s, e) =>
                        {
                            await UpdateProceesingData(palletID, hu_data, false, true);
                        }, null);
                    }
                    else if (countexpiry.Count > 0 && !returnClicked)
                    {
                        var hu_data = resultData["SelectedHU"] as HandlingUnitMapping;
                        var palletID = resultData["PalletID"] as string;

                        foreach (var v in countexpiry)
                        {
                            body += v + ", ";
                        }

                        data = new Dictionary<string, object>();
                        data.Add("PalletID", palletID);
                        data.Add("SelectedHU", hu_data);
                        data.Add("ToBreak", true);
                        data.Add("DeliveryId", SingleDeliveryInfo.Instance.DeliveryNumber);
                        data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);
                        ShowPopupBreakCancel(string.Format(Resources.GetString(Resource.String.containsExpiryMsg), body, barcode), async (s, e) =>
                        {
                            await UpdateProceesingData(palletID, hu_data, false, true);
                        }, null);
                    }
                    else if (cylinderExpiry.Count > 0 && !returnClicked)
                    {
                        var hu_data = resultData["SelectedHU"] as HandlingUnitMapping;
                        foreach (var v in cylinderExpiry)
                        {
                            body += v + ", ";
                        }

                        var palletID = resultData["PalletID"] as string;

                        data = new Dictionary<string, object>();
                        data.Add("PalletID", palletID);
                        data.Add("SelectedHU", hu_data);
                        data.Add("ToBreak", true);
                        data.Add("DeliveryId", SingleDeliveryInfo.Instance.DeliveryNumber);
                        data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);
                        ShowPopupBreakCancel(string.Format(Resources.GetString(Resource.String.expiredCylinder), body, barcode), async (s, e) =>
                        {
                            await UpdateProceesingData(palletID, hu_data, false, true);
                        }, null);
                    }

                    // The recall branch returns here in every case, including in the return
                    // section and when no list had items.
                    return;
                }

                if (result.Owner == "RecallItem")
                {
                    ShowPopupOk(Resource.String.recallCanceledMessage);
                }
                else if (result.Owner == "ExpiryItem")
                {
                    ShowPopupOk(Resource.String.errorExpiryDateMsg);
                }
                else if(result.Owner == "CylinderDateExpiryItem")
                {
                    // OK repeats the check for the same barcode and scan type with
                    // SkipCylinderDateExpiry true. ObjData is still the original request
                    // dictionary at this point.
                    var ObjData = data;
                    ShowPopupOkCancel(Resource.String.cylinderdateExpiry,async (s,e)=>
                    {
                        await PerformAccuracyCheckForHUData(ObjData["SelectedHU"] as string, Convert.ToInt32(ObjData["IsScanned"]), true);
                    });
                }
                else
                {
                    var hu_data = resultData["SelectedHU"] as HandlingUnitMapping;
                    var palletID = resultData["PalletID"] as string;

                    // Pallet checks run in this order. A full or empty mismatch asks for OK and
                    // then assigns. Special instruction 1 and broken pallets only show a notice. A
                    // pallet from another delivery asks OK or Cancel. Then exceeded quantity or
                    // unplanned material offer assign-all or break, and a clean pallet is assigned
                    // at once.
                    if (result.Owner == "PalletBarcode")
                    {
                        var broken = Convert.ToBoolean(resultData["IsBroken"]);
                        var assignToDifferentDelivery = Convert.ToBoolean(resultData["AssignedToDiffDelivery"]);
                        var fullOrEmpty = Convert.ToBoolean(resultData["FullEmptyKey"]);
                        var specialInstruction = Convert.ToInt32(resultData["SpecialInstruction"]);
                        if (fullOrEmpty)
                        {
                            ShowPopupOk(Resource.String.emptyOrFullPalletAssignmentMsg, async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data);
                            });
                        }
                        else if (specialInstruction == 1)
                        {
                            ShowPopupOk(string.Format(Resources.GetString(Resource.String.specialInstructMsg), barcode));
                        }
                        else if (broken)
                        {
                            ShowPopupOk(Resource.String.can_not_break_pallet);
                        }
                        else if (assignToDifferentDelivery)
                        {
                            ShowPopupOkCancel(Resource.String.assignToDifferentDelivery, async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data);
                            });
                        }
                        else
                        {
                            var hasUnplannedMaterial = Convert.ToBoolean(resultData["HasUnplannedItems"]);
                            var canAssignAll = Convert.ToBoolean(resultData["CheckQuantity"]);
                            if (canAssignAll)
                            {
                                // Leading zeros are trimmed for display; for example, serial
                                // 000123 shows as 123.
                                ShowPopupAssignAll(string.Format(Resources.GetString(Resource.String.containsExceedableMaterial), hu_data.serial_number.TrimStart('0')),
                                async (s, e) =>
                                {
                                    await UpdateProceesingData(palletID, hu_data);
                                },
                                async (s, e) =>
                                {
                                    await UpdateProceesingData(palletID, hu_data, false, true);
                                });
                            }
                            else if (hasUnplannedMaterial)
                            {
                                ShowPopupAssignAll(string.Format(Resources.GetString(Resource.String.containsUnplannedMaterial), hu_data.serial_number.TrimStart('0')),
                                async (s, e) =>
                                {
                                    await UpdateProceesingData(palletID, hu_data);
                                },
                                async (s, e) =>
                                {
                                    await UpdateProceesingData(palletID, hu_data, false, true);
                                });
                            }
                            else
                            {
                                await UpdateProceesingData(palletID, hu_data);
                            }
                        }
                    }
                    else if (result.Owner == "BundleBarcode")
                    {
                        // Bundles are assigned without asking.
                        await UpdateProceesingData(palletID, hu_data);
                    }
                    else if (result.Owner == "CylinderBarcode")
                    {
                        // Cylinders are always added as a child. A broken cylinder or special
                        // instruction 1 breaks without asking, and recalled or expired ones in
                        // supply ask first. The remaining cases differ only in their message and
                        // all offer assign or break.
                        var specialInstruction = Convert.ToInt32(resultData["SpecialInstruction"]);
                        if (Convert.ToBoolean(resultData["IsBroken"]) || specialInstruction == 1)
                        {
                            await UpdateProceesingData(palletID, hu_data, true, true);
                        }
                        else if (Convert.ToBoolean(resultData["RecallandExpiry"]) && !returnClicked)
                        {
                            ShowPopupBreakCancel(string.Format(Resources.GetString(Resource.String.recalledCylinderMessage),hu_data.serial_number.TrimStart('0')), 
                            async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data, true, true);
                            }, null);
                        }
                        else if (Convert.ToBoolean(resultData["CheckQuantity"]) & Convert.ToBoolean(resultData["AssignedToDiffDelivery"]))
                        {
                            ShowPopupAssignAll(string.Format(Resources.GetString(Resource.String.containsExceedableMaterialDiffDelivery), hu_data.serial_number.TrimStart('0')), async (s, e) =>
                           {
                               await UpdateProceesingData(palletID, hu_data, true);
                           }, async (s, e) =>
                           {
                               await UpdateProceesingData(palletID, hu_data, true, true);
                           });
                        }
                        else if (Convert.ToBoolean(resultData["AssignedToDiffDelivery"]))
                        {
                            ShowPopupAssignAll(Resource.String.cylinderAssignToDifferentDelivery, async (s, e) =>
                           {
                               await UpdateProceesingData(palletID, hu_data, true);
                           }, async (s, e) =>
                           {
                               await UpdateProceesingData(palletID, hu_data, true, true);
                           });
                        }
                        else if (Convert.ToBoolean(resultData["CheckQuantity"]))
                        {
                            ShowPopupAssignAll(string.Format(Resources.GetString(Resource.String.containsExceedableMaterial), hu_data.serial_number.TrimStart('0')), async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data, true);
                            }, async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data, true, true);
                            });
                        }
                        else if (Convert.ToBoolean(resultData["HasUnplannedItems"]))
                        {
                            ShowPopupAssignAll(string.Format(Resources.GetString(Resource.String.containsUnplannedMaterial), hu_data.serial_number.TrimStart('0')), async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data, true);
                            }, async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data, true, true);
                            });
                        }
                        else
                        {
                            ShowPopupAssignAll(string.Format(Resources.GetString(Resource.String.assignCylinderToPalletMsg), hu_data.serial_number.TrimStart('0')), async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data, true);
                            }, async (s, e) =>
                            {
                                await UpdateProceesingData(palletID, hu_data, true, true);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error in the check falls back to treating the barcode as unknown, with the
                // same section, scan type and skip flag, and hands that answer to ProcessResult.
                NGLog.Logger().Error(ex, "Exception");
                var data = new Dictionary<string, object>();
                data.Add("DeliveryProcessingItems", lstDeliveryProcessingData);
                data.Add("Section", returnClicked);
                data.Add("IsScanned", isScanned);
                data.Add("Barcode", barcode);
                data.Add("SkipCylinderDateExpiry", skipCylinderDateExpiry);

                var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessUnknownBarcode, data);
                this.ProcessResult(result);
            }
        }

        /// <summary>
        /// Assigns a handling unit to the delivery through AddChild and refreshes the screen from
        /// the answer. Rows are replaced, returned actual items are appended to
        /// singleDeliveryItems, counters are recounted and the answer's section is shown. toBreak
        /// sends ToBreak true. isChild first re-checks the unit and adds it through its pallet when
        /// the check says it is one. Either path may then start the automatic serial lookup. Any
        /// error shows the cannot-assign message.
        /// </summary>
        public async Task UpdateProceesingData(string palletID, HandlingUnitMapping hu_data, bool isChild = false, bool toBreak = false, bool skipCylinderDateExpiry = false)
        {
            try
            {
                if (toBreak)
                {
                    var data = new Dictionary<string, object>();
                    data.Add("PalletID", palletID);
                    data.Add("SelectedHU", hu_data);
                    data.Add("ToBreak", true);
                    data.Add("DeliveryId", SingleDeliveryInfo.Instance.DeliveryNumber);
                    data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);

                    var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.AddChild, data);

                    var resultData = result.Data as Dictionary<string, object>;
                    int isReturn = Convert.ToInt32(resultData["IsReturn"]);
                    lstDeliveryProcessingData = resultData["CurrentItems"] as List<SingleDeliveryModel>;
                    this.singleDeliveryItems.DeliveryItemActual.AddRange(resultData["ActualItems"] as List<DeliveryItemActual>);

                    // Each confirmed row marks the first planned item of its material as
                    // quantity-confirmed. First throws when no such item exists, which ends in the
                    // catch below.
                    foreach (var item in lstDeliveryProcessingData)
                    {
                        if (item.isConfirmed)
                        {
                            singleDeliveryItems.DeliveryItemPlanned.First(x => x.material_number == item.material_number).is_quantity_confirmed = 1;
                        }
                    }

                    if (result.Owner == "UNKNOWN")
                    {
                        ShowPopupOk(Resource.String.UNKNOWN);
                    }

                    BindExpandableListView(isReturn);

                    UpdateQuantityField();

                    ShowSupplyOrReturnTab(isReturn == (int)Action.Supply);

                    if (configSerialMaterialBarcodesCount > 0 && SingleDeliveryInfo.Instance.ScannedBarcodeCount >= configSerialMaterialBarcodesCount)
                    {
                        if (deliveryModel.DeliveryItemActual.FirstOrDefault(s => s.material_id == 0) != null)
                        {
                            await CheckForGetSerialMaterial();
                        }
                    }
                }
                else
                {
                    LNGControllerResult resultdata;
                    if (isChild)
                    {
                        var data = new Dictionary<string, object>();
                        // The check is run again for the unit's own serial, with leading zeros
                        // trimmed, and unplanned items are checked this time.
                        data.Add("SelectedHU", hu_data.serial_number.TrimStart('0'));
                        // The Action values double as the scan flag here: true becomes 1, like
                        // BarcodeScanTypes.Scanned, and false becomes 0.
                        data.Add("IsScanned", hu_data.isScanned ? (int)Action.Return : (int)Action.Supply);
                        data.Add("Section", returnClicked);
                        data.Add("Items", lstDeliveryProcessingData);
                        data.Add("CheckForUnplannedItems", true);
                        data.Add("SupplyQuantity", plannedSupply);
                        data.Add("SkipCylinderDateExpiry", skipCylinderDateExpiry);

                        var result1 = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                                                                    (int)SingleDeliveryController.SingleDeliveryUserEvent.
                                                                    ProcessHUBarcode,
                                                                    data);
                        var result1Data = result1.Data as Dictionary<string, object>;
                        palletID = result1Data["PalletID"] as string;

                        var selectedHU = result1Data["SelectedHU"] as string;
                        // Only a pallet answer needs the AddChild step; any other answer from the
                        // check is used as the final result.
                        if (result1.Owner == "PalletBarcode")
                        {
                            data = new Dictionary<string, object>();
                            data.Add("PalletID", palletID);
                            data.Add("SelectedHU", hu_data);
                            data.Add("ToBreak", false);
                            data.Add("DeliveryId", SingleDeliveryInfo.Instance.DeliveryNumber);
                            data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);

                            result1 = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.AddChild, data);
                        }

                        resultdata = result1;
                    }
                    else
                    {
                        var data = new Dictionary<string, object>();
                        data.Add("PalletID", palletID);
                        data.Add("SelectedHU", hu_data);
                        data.Add("ToBreak", false);
                        data.Add("DeliveryId", SingleDeliveryInfo.Instance.DeliveryNumber);
                        data.Add("IsReturn", returnClicked ? (int)Action.Return : (int)Action.Supply);

                        resultdata = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                            (int)SingleDeliveryController.SingleDeliveryUserEvent.AddChild, data);
                    }

                    var resultData = resultdata.Data as Dictionary<string, object>;
                    if (resultdata.Owner == "UNKNOWN")
                    {
                        ShowPopupOk(Resource.String.UNKNOWN);
                    }

                    int isReturn = Convert.ToInt32(resultData["IsReturn"]);
                    lstDeliveryProcessingData = resultData["CurrentItems"] as List<SingleDeliveryModel>;
                    this.singleDeliveryItems.DeliveryItemActual.AddRange(resultData["ActualItems"] as List<DeliveryItemActual>);
                    // Planned items are appended only when the controller returns a non-null list.
                    if (resultData["PlannedItems"] != null)
                    {
                        this.singleDeliveryItems.DeliveryItemPlanned.AddRange(resultData["PlannedItems"] as List<DeliveryItemPlanned>);
                    }

                    this.BindExpandableListView(isReturn);

                    UpdateQuantityField();

                    ShowSupplyOrReturnTab(isReturn == (int)Action.Supply);
                    if (configSerialMaterialBarcodesCount > 0 && SingleDeliveryInfo.Instance.ScannedBarcodeCount >= configSerialMaterialBarcodesCount)
                    {
                        if (deliveryModel.DeliveryItemActual.FirstOrDefault(s => s.material_id == 0) != null)
                        {
                            await CheckForGetSerialMaterial();
                        }
                    }
                }
            }
            catch (Exception)
            {
                ShowPopupOk(string.Format(Resources.GetString(Resource.String.hu_cannot_assigned), string.Empty));
            }
        }

        /// <summary>
        /// Thin request wrapper; the caller reads the answer.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateBarcode(string barcode, bool isReturn, bool isScanned)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.Barcode.ToString());
            data.Add("Barcode", barcode);
            data.Add("IsReturn", isReturn);
            data.Add("IsScanned", isScanned);
            return await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ValidateBarcode, data);
        }

        /// <summary>
        /// Both overloads run the synchronous ValidateUserInput on a thread-pool task so that the
        /// caller can await it. This one validates a quantity on submit; the other sends the open
        /// group instead of a quantity.
        /// </summary>
        internal async Task<LNGControllerResult> ValidateNICCMaterialInput(string materialNumber, string Quantity)
        {
            var data = new Dictionary<string, object>();
            LNGControllerResult result = null;

            data.Add("MaterialNumber", materialNumber);
            data.Add("Quantity", Quantity);
            data.Add("IsReturn", returnClicked);
            data.Add("SubmitValidation", SingleDeliveryController.DeliveryUserEvent.ValidateSubmit.ToString());

            await Task.Run(() =>
            {
                result = GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_EnterNonIccManually, data);
            });

            return result;
        }

        internal async Task<LNGControllerResult> ValidateNICCMaterialInput(string materialNumber)
        {
            var data = new Dictionary<string, object>();
            LNGControllerResult result = null;

            data.Add("MaterialNumber", materialNumber);
            data.Add("IsReturn", returnClicked);
            data.Add("ExpandedGroup", expandedGroup);
            await Task.Run(() =>
            {
                result = GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_EnterNonIccManually, data);
            });

            return result;
        }

        /// <summary>
        /// Common handler for controller answers. SUCCESS owners refresh after deletes, open the
        /// finalise tab or adopt an unknown barcode. FAILED logs and shows the text with an error
        /// sound. CYLDATE_WARNING offers the same skip-and-retry as ProcessScannedBarcode. MESSAGE
        /// owners show finalise blocks and confirmations. GetSerial reports or offers the serial
        /// lookup. TRANSITION finishes with the code in Data. Owners not listed are ignored.
        /// </summary>
        private void ProcessResult(LNGControllerResult response)
        {
            if (response.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                if (response.Owner == "DeleteBarcodes")
                {
                    var responseData = response.Data as Dictionary<string, object>;
                    this.listAdapter.ClearSelectionListICCBarcodes();
                    lstDeliveryProcessingData = responseData["DeliveryProcessingItems"] as List<SingleDeliveryModel>;
                    deliveryModel.DeliveryItemActual = responseData["ActualItems"] as List<DeliveryItemActual>;

                    // Only the current section's counters come back from the delete.
                    if (returnClicked)
                    {
                        actualReturn = Convert.ToSingle(responseData["ActualReturn"]);
                        actualReturnICC = Convert.ToSingle(responseData["ActualReturnICC"]);

                        BindExpandableListView((int)Action.Return);
                        expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
                    }
                    else
                    {
                        actualSupply = Convert.ToSingle(responseData["ActualSupply"]);
                        actualSupplyICC = Convert.ToSingle(responseData["ActualSupplyICC"]);
                        this.BindExpandableListView((int)Action.Supply);
                    }

                    UpdateCountTracker();
                    // ResetLayoutAfterDelete rebinds the list again when selection mode was on.
                    ResetLayoutAfterDelete();
                }
                else if (response.Owner == "FinalizeDelivery")
                {
                    this.ShowFinaliseTab();
                }
                else if (response.Owner == "UNKNOWN")
                {
                    var data = response.Data as Dictionary<string, object>;
                    bool isReturn = Convert.ToBoolean(data["IsReturn"]);
                    lstDeliveryProcessingData = data["CurrentItems"] as List<SingleDeliveryModel>;
                    var actualItems = data["ActualItems"] as DeliveryItemActual;
                    if (actualItems != null)
                    {
                        deliveryModel.DeliveryItemActual.Add(actualItems);
                    }

                    UpdateQuantityField();

                    ShowSupplyOrReturnTab(!isReturn);
                }
            }
            else if (response.Result == LNGControllerResult.ResultCode.FAILED)
            {
                string sErrorMessage = response.Data as string;
                NGLog.Logger().Error(sErrorMessage, "Exception");
                CommonBase.playRumble(Sound.Error);
                ShowPopupOk(sErrorMessage);
            }
            else if (response.Result == LNGControllerResult.ResultCode.CYLDATE_WARNING)
            {
                var resultDatafromProcess = response.Data as Dictionary<string, object>;
                var inputData = new Dictionary<string, object>();
                inputData.Add("DeliveryProcessingItems", lstDeliveryProcessingData);
                inputData.Add("Section", resultDatafromProcess["Section"]);
                inputData.Add("IsScanned", resultDatafromProcess["IsScanned"]);
                inputData.Add("Barcode", resultDatafromProcess["Barcode"] as string);
                inputData.Add("SkipCylinderDateExpiry", true);

                ShowPopupOkCancel(Resource.String.cylinderdateExpiry,async (s,e)=>
                {
                   var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessUnknownBarcode, inputData);
                   ProcessResult(result);
                });

            }
            else if (response.Result == LNGControllerResult.ResultCode.MESSAGE)
            {
                Android.App.AlertDialog alertDialog = null;
                if (response.Owner == "NoMaterialForDelivery")
                {
                    // A blocked finalise returns to the section menu. Scanning is off until the
                    // user acknowledges, and then the finalise button is enabled again.
                    finalTabClicked = false;
                    LoadNavigationView(AddBurgerMenu());
                    DeregisterForBarcodes();
                    ShowPopupOk(response.Data as string, (s, ev) =>
                    {
                        RegisterForBarcodes();
                        btnFinalize.Enabled = true;
                    });
                }
                else if (response.Owner == "ManualResolve")
                {
                    ShowPopupOk(response.Data as string);
                }
                else if (response.Owner == "NICCNotConfirmed")
                {
                    finalTabClicked = false;
                    LoadNavigationView(AddBurgerMenu());
                    DeregisterForBarcodes();
                    ShowPopupOk(response.Data as string, (s, ev) =>
                    {
                        RegisterForBarcodes();
                        btnFinalize.Enabled = true;
                    });
                }
                else if (response.Owner.Equals("ShowDifot"))
                {
                    // Data here is a tuple of a text and a result code; OK finishes the activity
                    // with that code.
                    var tupResult = response.Data as Tuple<string, actionResultCode>;
                    AlertDialog dlg = null;

                    dlg = this.ShowPopupOk(tupResult.Item1, (s, e) =>
                    {
                        this.DismissDialog(dlg);
                        Finish(tupResult.Item2);
                    });
                }
                else if (response.Owner == "ConfirmOveridePendingOrder")
                {
                    // Yes overrides the pending order and opens the finalise tab. No enables
                    // finalise and scanning again.
                    DeregisterForBarcodes();
                    alertDialog = ShowPopupYesNo(response.Data as string, (s, eA) =>
                    {
                        DismissDialog(alertDialog);
                        ShowFinaliseTab();
                    }, (s, ev) =>
                    {
                        RegisterForBarcodes();
                        btnFinalize.Enabled = true;
                        DismissDialog(alertDialog);
                    });
                }
            }
            else if (response.Result == LNGControllerResult.ResultCode.GetSerial)
            {
                // FailureInSerialMaterial only reports, with scanning off until it is
                // acknowledged. Any other GetSerial answer asks whether to run the lookup.
                dialog = null;
                if (response.Owner != null && response.Owner.Equals("FailureInSerialMaterial"))
                {
                    DeregisterForBarcodes();
                    dialog = ShowPopupOk(response.Data as string, (s, e) =>
                    {
                        DismissDialog(dialog);
                        RegisterForBarcodes();
                    });
                }
                else
                {
                    ProcessSerialMaterial(response);
                }
            }
            else if (response.Result == LNGControllerResult.ResultCode.TRANSITION)
            {
                Finish((actionResultCode)response.Data);
            }
        }

        /// <summary>
        /// Returns the batch text from the controller, or an empty string when the answer is not
        /// SUCCESS.
        /// </summary>
        internal async Task<string> ShowBatchInformation(string materialNumber, string barcode, bool bIsICC)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.BatchManagement.ToString());
            data.Add("IsICC", bIsICC);
            data.Add("Material", materialNumber);
            data.Add("Barcode", barcode);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessBatchManagement, data);

            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                return result.Data as string;
            }

            return string.Empty;
        }

        /// <summary>
        /// False unless the controller answers SUCCESS with data, which is then converted to bool.
        /// </summary>
        internal bool CheckForBatchEntry(string materialNumber)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.CheckForBatchEntry.ToString());
            data.Add("Material", materialNumber);
            var result = GetController().ValidateUserInput((int)SingleDeliveryController.ControllerInteraction.SingleDeliveryProcessing, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS && result.Data != null)
            {
                return Convert.ToBoolean(result.Data);
            }

            return false;
        }

        /// <summary>
        /// Same pattern as CheckForBatchEntry, with its own mode.
        /// </summary>
        internal bool CheckIfMaterialIsBatchManaged(string materialNumber)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.CheckIfMaterialIsBatchManaged.ToString());
            data.Add("Material", materialNumber);
            var result = GetController().ValidateUserInput((int)SingleDeliveryController.ControllerInteraction.SingleDeliveryProcessing, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS && result.Data != null)
            {
                return Convert.ToBoolean(result.Data);
            }

            return false;
        }

        /// <summary>
        /// Asks whether to run the serial material lookup. Yes shows progress, sends the lookup
        /// with the asking answer's Owner as its argument, and handles the result. No on Impress
        /// only closes the popup; on other backends the lookup is cancelled in the controller and
        /// finalise is started again.
        /// </summary>
        private void ProcessSerialMaterial(LNGControllerResult data)
        {
            var resultData = data;
            AlertDialog dialog = null;
            dialog = ShowPopupYesNo(resultData.Data as string, async (s, e) =>
            {
                progressDialog = null;
                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.progress_submittingDelivery));

                var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessGetSerialMaterialCall, resultData.Owner);

                await ProcessCylinderLookUpResult(result);
                DismissDialog(dialog);
            }, async (s, e) =>
            {
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                {
                    DismissDialog(dialog);
                }
                else
                {
                    await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                        (int)SingleDeliveryController.SingleDeliveryUserEvent.CancelGetSerialMaterialCall, resultData.Owner);
                    DismissDialog(dialog);
                    OnFinalizeClick();
                }

            });
        }

        /// <summary>
        /// Shows the outcome of a serial material lookup and then reloads the delivery. Cylinders
        /// with an expired maintenance date are asked about one at a time. Each answer goes to
        /// PerformActionOnOk or PerformActionOnCancel, which remove that cylinder and call back
        /// here with a rebuilt result until the list is empty. When enabled, expired barcodes,
        /// unplanned items and exceeded quantities are then shown. GetSerial failures and FAILED
        /// show their text; other codes do nothing.
        /// </summary>
        private async Task ProcessCylinderLookUpResult(LNGControllerResult response)
        {

            if (response.Result == LNGControllerResult.ResultCode.SUCCESSGETSERIALMATERIAL)
            {
                HideProgressBar(progressDialog);
                if (response.Data != null)
                {
                    var data = response.Data as Dictionary<string, object>;
                    List<DeliveryItemActual> cyldatedata = new List<DeliveryItemActual>();
                    if (data.ContainsKey("ExpiredCylinderMaintainenceDate"))
                    {
                        cyldatedata = data["ExpiredCylinderMaintainenceDate"] as List<DeliveryItemActual>;
                        if (cyldatedata.Count > 0)
                        {
                            ShowPopupOkCancel(string.Format(Resources.GetString(Resource.String.cylinder_maintenance_barcode), cyldatedata[0].barcode), async (s, e) =>
                            {
                                await PerformActionOnOk(cyldatedata[0], response);
                            }, async (s, e) =>
                            {
                                await PerformActionOnCancel(cyldatedata[0], response);
                            });
                        }
                        else
                        {
                            if (response.Owner == "GetSerialMaterialTrip")
                            {
                                // Only the trip lookup resets the scan count, so the automatic
                                // threshold counts again from 0.
                                SingleDeliveryInfo.Instance.ScannedBarcodeCount = 0;
                            }
                            if (data.ContainsKey("EnableUnplannedMaterialPopup") && Convert.ToBoolean(data["EnableUnplannedMaterialPopup"]))
                            {
                                if (data.ContainsKey("ExpiredCylinderBarcodes"))
                                {
                                    string ExpiredCylinderBarcodes = data["ExpiredCylinderBarcodes"] as string;
                                    if (!string.IsNullOrEmpty(ExpiredCylinderBarcodes))
                                    {
                                        ShowPopupOk(string.Format(Resources.GetString(Resource.String.barcodesExpired), ExpiredCylinderBarcodes));
                                    }
                                }
                                if (data.ContainsKey("UnplannedItems"))
                                {
                                    string UnplannedItems = data["UnplannedItems"] as string;
                                    if (!string.IsNullOrEmpty(UnplannedItems))
                                    {
                                        ShowPopupOk(string.Format(Resources.GetString(Resource.String.unplannedItems), UnplannedItems));
                                    }
                                }
                                if (data.ContainsKey("QuantityExceededItems"))
                                {
                                    // Each entry maps a material id to "planned/actual" and
                                    // becomes one line under the two headers.
                                    var quantityExceededItems = data["QuantityExceededItems"] as Dictionary<int, string>;
                                    if (quantityExceededItems.Count > 0)
                                    {
                                        var stringBuilder = new StringBuilder();
                                        stringBuilder.AppendLine(Resources.GetString(Resource.String.exceededQuantities));
                                        stringBuilder.AppendLine(Resources.GetString(Resource.String.exceededItemsHeader));
                                        foreach (var item in quantityExceededItems)
                                        {
                                            stringBuilder.AppendLine(string.Format(Resources.GetString(Resource.String.exceededItem), item.Key, item.Value));
                                        }
                                        ShowPopupOk(stringBuilder.ToString());
                                    }
                                }
                            }
                        }
                    }
                    // The reload waits until no cylinder is left to ask about, so it runs once at
                    // the end of the chain. Null Data skips it.
                    if (!data.ContainsKey("ExpiredCylinderMaintainenceDate") ||
                           (data["ExpiredCylinderMaintainenceDate"] as List<DeliveryItemActual>).Count == 0)
                    {
                        await GetDeliveryByNumber();
                        btnFinalize.Enabled = true;
                        ShowSupplyOrReturnTab(!returnClicked);
                    }
                }

            }
            else if (response.Result == LNGControllerResult.ResultCode.GetSerial)
            {
                HideProgressBar(progressDialog);
                dialog = null;
                if (response.Owner != null && response.Owner.Equals("FailureInSerialMaterial"))

                {
                    DeregisterForBarcodes();
                    dialog = ShowPopupOk(response.Data as string, (s, e) =>
                    {
                        DismissDialog(dialog);
                        RegisterForBarcodes();
                    });
                }
            }
            else if (response.Result == LNGControllerResult.ResultCode.FAILED)
            {
                HideProgressBar(progressDialog);
                ShowPopupOk(response.Data as string);
            }
        }

        /// <summary>
        /// Cancel leaves the cylinder as it is: it is removed from the list and the other data is
        /// passed on unchanged. The rebuilt result has no Owner. All five keys must be in the
        /// original data, because the indexer throws otherwise.
        /// </summary>
        private async System.Threading.Tasks.Task PerformActionOnCancel(DeliveryItemActual data, LNGControllerResult resultData)
        {
            var optionsData = resultData.Data as Dictionary<string, object>;
            var cylData = optionsData["ExpiredCylinderMaintainenceDate"] as List<DeliveryItemActual>;
            cylData.Remove(data);

            var dataOptions = new Dictionary<string, object>()
            {
                { "ExpiredCylinderBarcodes",optionsData["ExpiredCylinderBarcodes"]},
                                                            { "UnplannedItems",optionsData["UnplannedItems"]},
                                                            { "QuantityExceededItems",optionsData["QuantityExceededItems"]},
                                                            { "EnableUnplannedMaterialPopup",optionsData["EnableUnplannedMaterialPopup"]},
                                                            { "ExpiredCylinderMaintainenceDate",cylData},
            };
            LNGControllerResult resultCyl = new LNGControllerResult()
            {
                Result = LNGControllerResult.ResultCode.SUCCESSGETSERIALMATERIAL,
                Owner = null,
                Data = dataOptions
            };

            await ProcessCylinderLookUpResult(resultCyl);
        }

        /// <summary>
        /// OK updates the cylinder in the controller, adopts the returned delivery and recomputes
        /// what the popups will report for its material in the supply section. Without a planned
        /// supply item the material joins the unplanned list. Otherwise actual and planned
        /// quantities are summed, and an excess is stored as "planned/actual". Example: planned 4
        /// and actual 6 store "4/6" under the material id, replacing any earlier entry.
        /// </summary>
        private async System.Threading.Tasks.Task PerformActionOnOk(DeliveryItemActual data, LNGControllerResult resultdata)
        {
            var activeItemUpdateOptions = new Dictionary<string, object>()
            {
                { "ActualItems",data },{ "DeliveryData" , deliveryModel}
            };

            var resultActive = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.UpdateCylinderExpiryList, activeItemUpdateOptions);
            deliveryModel = resultActive.Data as Delivery;
            var optionsData = resultdata.Data as Dictionary<string, object>;


            Dictionary<int, string> quantityExceeded = optionsData["QuantityExceededItems"] as Dictionary<int, string>;
            var cylData = optionsData["ExpiredCylinderMaintainenceDate"] as List<DeliveryItemActual>;
            cylData.Remove(data);
            string unplannedbarocdas = optionsData["UnplannedItems"] as string;
            if (deliveryModel.DeliveryItemPlanned.FirstOrDefault(x => x.material_id == data.material_id && x.is_return == (int)Action.Supply) == null)
            {
                // The unplanned list is comma separated, and a material already in the text is not
                // added again; for example, "M1" plus M2 gives "M1, M2".
                if (string.IsNullOrEmpty(unplannedbarocdas))
                    unplannedbarocdas = data.material_number;
                else if (!unplannedbarocdas.Contains(data.material_number))
                    unplannedbarocdas = unplannedbarocdas + ", " + data.material_number;
            }
            else
            {
                var sumActive = deliveryModel.DeliveryItemActual.Where(x => x.material_id == data.material_id && x.is_return == (int)Action.Supply).Sum(s => Convert.ToSingle(s.quantity_actual));
                var planned = deliveryModel.DeliveryItemPlanned.Where(x => x.material_id == data.material_id && x.is_return == (int)Action.Supply).Sum(s => Convert.ToSingle(s.quantity));
                if (sumActive > planned)
                {
                    if (!quantityExceeded.ContainsKey(data.material_id))
                    {
                        quantityExceeded.Add(data.material_id, string.Format("{0}/{1}", planned, sumActive));
                    }
                    else
                    {
                        quantityExceeded[data.material_id] = string.Format("{0}/{1}", planned, sumActive);
                    }
                }
            }


            var dataOptions = new Dictionary<string, object>()
            {
                { "ExpiredCylinderBarcodes",optionsData["ExpiredCylinderBarcodes"]},
                                                            { "UnplannedItems",unplannedbarocdas},
                                                            { "QuantityExceededItems",quantityExceeded},
                                                            { "EnableUnplannedMaterialPopup",optionsData["EnableUnplannedMaterialPopup"]},
                                                            { "ExpiredCylinderMaintainenceDate",cylData},
            };
            LNGControllerResult resultCyl = new LNGControllerResult()
            {
                Result = LNGControllerResult.ResultCode.SUCCESSGETSERIALMATERIAL,
                Owner = null,
                Data = dataOptions
            };
            await ProcessCylinderLookUpResult(resultCyl);
        }

        /// <summary>
        /// Same request shape as ShowBatchInformation, in ClearBatchInformation mode; returns an
        /// empty string for any other answer.
        /// </summary>
        internal async Task<string> ClearBatchInformation(string materialNumber)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.ClearBatchInformation.ToString());
            data.Add("Material", materialNumber);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessBatchManagement, data);

            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                return result.Data as string;
            }

            return string.Empty;
        }

        /// <summary>
        /// The controller's answer is not read.
        /// </summary>
        internal async Task FinalizeDelivery(int deliveryId)
        {
            await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.FinalizeData,
            new Dictionary<string, object>() { { "Mode", "Delivery" }, { "DeliveryId", deliveryId } });
        }

        internal async Task<LNGControllerResult> ProcessADRItems(int deliveryId)
        {
            var data = new Dictionary<string, object>();
            data.Add("DeliveryId", deliveryId);
            return await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessADRItems, data);
        }

        /// <summary>
        /// The request is started but not awaited, so this method returns before the delete
        /// completes.
        /// </summary>
        internal void DeleteADRItems(int deliveryId)
        {
            var data = new Dictionary<string, object>();
            data.Add("DeliveryId", deliveryId);
            GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.DeleteADRItems, data);
        }

        /// <summary>
        /// The progress dialog spans the print request, and the caller gets the answer as it is.
        /// </summary>
        internal async Task<LNGControllerResult> PrintReport(int deliveryId, int printType)
        {
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.progress_singledelivery_generateReport));
            var data = new Dictionary<string, object>();
            data.Add("DeliveryId", deliveryId);
            data.Add("PrintType", printType);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessPrint, data);
            HideProgressBar(progressDialog);
            return result;
        }

        /// <summary>
        /// Loads the finalise data for the current rows and returns the controller's dictionary.
        /// </summary>
        internal async Task<Dictionary<string, object>> OnFinalizeLoad()
        {
            var data = await GetController().GetInteractionData(new Dictionary<string, object>() { { "Mode", SingleDeliveryController.InteractionDataMode.Finalize.ToString() }
            , {"Items", lstDeliveryProcessingData} },
                                                 (int)SingleDeliveryController.ControllerInteraction.SelectSingleDeliveryProcessing,
                                                 (int)SingleDeliveryController.SingleDeliveryUserEvent.LoadFinalizeData);
            return data;
        }

        /// <summary>
        /// Submits in Done mode and finishes only on TRANSITION; other answers leave the screen
        /// open.
        /// </summary>
        internal async Task OnFinalizeSubmit(int deliveryId)
        {
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                (int)SingleDeliveryController.SingleDeliveryUserEvent.SubmitData,
                new Dictionary<string, object>() { { "Mode", SingleDeliveryController.FinalizeMode.Done.ToString() }, { "DeliveryId", deliveryId } });
            if (result.Result == LNGControllerResult.ResultCode.TRANSITION)
            {
                Finish((actionResultCode)result.Data);
            }
        }

        /// <summary>
        /// Adds Items and Mode to the caller's dictionary before sending it, so that dictionary
        /// must not already hold either key; Dictionary.Add throws on a duplicate key.
        /// </summary>
        internal async Task<LNGControllerResult> OnSubmitDeliveryProcessing(Dictionary<string, object> input)
        {
            input.Add("Items", lstDeliveryProcessingData);
            input.Add("Mode", SingleDeliveryController.InteractionDataMode.OnSubmit.ToString());
            return await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.SubmitData, input);
        }

        /// <summary>
        /// Returns 0 when the controller gives no SUCCESS data, otherwise the data as an int.
        /// </summary>
        internal async Task<int> GetMaterialType(string materialNumber)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.GetMaterialType.ToString());
            data.Add("Material", materialNumber);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessBatchManagement, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS && result.Data != null)
            {
                return Convert.ToInt32(result.Data);
            }

            return 0;
        }

        /// <summary>
        /// Deletes one material's actual items in a section and returns the controller's text, or
        /// an empty string when the answer is not SUCCESS.
        /// </summary>
        internal async Task<string> DeleteDeliveryItemActual(int deliveryId, int matId, string materialType, int isReturn)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.DeleteDeliveryItemActual.ToString());
            data.Add("DeliveryId", deliveryId);
            data.Add("MaterialId", matId);
            data.Add("MaterialType", materialType);
            data.Add("IsReturn", isReturn);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.DeleteItems, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                return result.Data as string;
            }

            return string.Empty;
        }

        /// <summary>
        /// On SUCCESS the Delivery in the returned dictionary replaces deliveryModel. Being async
        /// void, it lets the caller continue before that happens.
        /// </summary>
        internal async void CreateOrUpdateActualItem(string materialNumber, string materialDescription, string quantity,
            string materialType, int isReturn, bool bConfirmFlag,List<DeliveryItemActual> addedNICCActualItems = null)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.CreateOrUpdateActualItem.ToString());
            data.Add("Material", materialNumber);
            data.Add("MaterialDescription", materialDescription);
            data.Add("Quantity", quantity);
            data.Add("IsReturn", isReturn);
            data.Add("IsConfirmFlag", bConfirmFlag);
            data.Add("MaterialType", materialType);
            data.Add("DeliveryModel", deliveryModel);
            data.Add("ActualItems", addedNICCActualItems);

            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessBatchManagement, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS && result.Data != null)
            {
                deliveryModel = (Delivery)(result.Data as Dictionary<string, object>)["DeliveryModel"];
            }
        }

        /// <summary>
        /// True only for SUCCESS with data; the data itself is not read.
        /// </summary>
        internal async Task<bool> ConfirmItems(bool bConfirmFlag, string materialNumber, string materialType, int isReturn)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.ConfirmItems.ToString());
            data.Add("MaterialNumber", materialNumber);
            data.Add("IsConfirmFlag", bConfirmFlag);
            data.Add("MaterialType", materialType);
            data.Add("DeliveryModel", deliveryModel);
            data.Add("IsReturn", isReturn);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessBatchManagement, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS && result.Data != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// SUCCESS returns the created or updated row. MULTIPLE_BATCH_MAT_INDI replaces the whole
        /// row list with the returned Data entry and returns null, as every other answer also does.
        /// </summary>
        internal async Task<SingleDeliveryModel> CreateOrUpdateDeliveryProcessingData(string materialNumber, string materialDescription, string quantity,
                                                                                int isReturn, string materialType, List<SingleDeliveryModel> deliveryProcessingData)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.CreateOrUpdateDeliveryProcessingData.ToString());
            data.Add("MaterialNumber", materialNumber);
            data.Add("MaterialType", materialType);
            data.Add("DeliveryModel", deliveryModel);
            data.Add("Quantity", quantity);
            data.Add("IsReturn", isReturn);
            data.Add("Data", deliveryProcessingData);
            data.Add("MaterialDescription", materialDescription);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessBatchManagement, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS && result.Data != null)
            {
                return result.Data as SingleDeliveryModel;
            }
            else if (result.Result == LNGControllerResult.ResultCode.MULTIPLE_BATCH_MAT_INDI && result.Data != null)
            {
                var resultData = result.Data as Dictionary<string, List<SingleDeliveryModel>>;
                lstDeliveryProcessingData = resultData["Data"];
                return null;
            }

            return null;
        }

        /// <summary>
        /// On SUCCESS the returned Delivery replaces singleDeliveryItems, while deliveryModel keeps
        /// its own object.
        /// </summary>
        internal async void updateActalItemsForImpress(string materialNumber, int isReturn)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.CreateOrUpdateActualItemForImpress.ToString());
            data.Add("MaterialNumber", materialNumber);
            data.Add("DeliveryModel", deliveryModel);
            data.Add("IsReturn", isReturn);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery, (int)SingleDeliveryController.SingleDeliveryUserEvent.ProcessBatchManagement, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS && result.Data != null)
            {
                singleDeliveryItems = result.Data as Delivery;
            }
        }

        /// <summary>
        /// The delete button follows the given state. On Impress the batch button follows it too,
        /// and the info button swaps with it. Trace: Visible shows the batch button and removes
        /// info; Gone removes the batch button and leaves info Invisible, so its space is kept.
        /// </summary>
        internal void SetDeleteBtnVisibility(ViewStates visibilityState)
        {
            btnDelete.Visibility = visibilityState;

            if (Business.ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                btnBatchIcon.Visibility = visibilityState;
                if (btnBatchIcon.Visibility == ViewStates.Gone)
                {
                    btnInfo.Visibility = ViewStates.Invisible;
                }
                else
                {
                    btnInfo.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Subtracts a removed non-ICC quantity from the section total and from its non-ICC part.
        /// Example: supply 10 with non-ICC 4, minus 3, gives 7 and 1, and the supply tab shows 7
        /// over its planned total.
        /// </summary>
        internal void UpdateCountTracker(float actualQty, bool isSupply)
        {
            if (isSupply)
            {
                actualSupply -= actualQty;
                actualSupplyNICC -= actualQty;
            }
            else
            {
                actualReturn -= actualQty;
                actualReturnNICC -= actualQty;
            }

            UpdateCountTracker();
        }

        /// <summary>
        /// Recounts the totals and non-ICC parts from the actual items and redraws the counters on
        /// SUCCESS; the ICC counters keep their values.
        /// </summary>
        internal async void SetQuantityInfo(bool isSupply)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.DeliveryUserEvent.ActualQuantity.ToString());
            data.Add("CurrentItems", deliveryModel.DeliveryItemActual);

            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
                                                                (int)SingleDeliveryController.SingleDeliveryUserEvent
                                                                .UpdateQuantityFields, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS)
            {
                var resultData = result.Data as Dictionary<string, object>;
                actualSupplyNICC = Convert.ToSingle(resultData["ActualSupplyNICC"]);
                actualReturnNICC = Convert.ToSingle(resultData["ActualReturnNICC"]);
                actualSupply = Convert.ToSingle(resultData["ActualSupply"]);
                actualReturn = Convert.ToSingle(resultData["ActualReturn"]);
                UpdateCountTracker();
            }
        }

        /// <summary>
        /// With both groups collapsed, this fails with Owner SectionExpandMessage without calling
        /// the controller. Otherwise the entry is validated together with expandedGroup and the
        /// batch.
        /// </summary>
        internal LNGControllerResult ValidateAddMaterialInput(string materialNumber, string supplyQty, string returnQty, string batchNumber = null)
        {
            if (!expListView.IsGroupExpanded((int)TabValues.IccMaterial) && !expListView.IsGroupExpanded((int)TabValues.NonIccMaterials))
            {
                var resultData = new Dictionary<string, object>();
                resultData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("SectionExpandMessage"));
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.FAILED, Owner = "SectionExpandMessage", Data = resultData };
            }
            else
            {
                var data = new Dictionary<string, object>
                {
                    {"Mode",SingleDeliveryController.DeliveryUserEvent.Submit.ToString()},
                    {"MaterialNumber",materialNumber},
                    { "SupplyQty",supplyQty},
                    { "ReturnQty",returnQty },
                    {"ExpandedGroup",expandedGroup},
                    { "BatchNbr",batchNumber}
                };

                return GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_AddMaterialFragment, data);
            }
        }

        /// <summary>
        /// Uses the UpdateQuantityFields event in PurchaseOrder mode.
        /// </summary>
        internal async Task<LNGControllerResult> UpdatePurchaseOrder(string purchaseOrderNum)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.PurchaseOrder.ToString());
            data.Add("PurchaseOrder", purchaseOrderNum);
            return await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.UpdateQuantityFields, data);
        }

        /// <summary>
        /// Returns null when the controller gives no SUCCESS data.
        /// </summary>
        internal async Task<List<DeliveryItemPlanned>> GetDeliveryItemPlanned(bool isReturn, string deliveryNumber, bool isSingleDelivery)
        {
            var data = new Dictionary<string, object>();
            data.Add("Mode", SingleDeliveryController.AddMaterialModes.GetDeliveryItemPlanned.ToString());
            data.Add("IsReturn", isReturn);
            data.Add("DeliveryNumber", deliveryNumber);
            data.Add("IsSingleDelivery", isSingleDelivery);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.GetDeliveryItemPlanned, data);
            if (result.Result == LNGControllerResult.ResultCode.SUCCESS && result.Data != null)
            {
                return (result.Data as List<DeliveryItemPlanned>);
            }

            return null;
        }

        /// <summary>
        /// Synchronous check of a material chosen on the select screen.
        /// </summary>
        internal LNGControllerResult ValidateSelectMaterial(string materialNumber)
        {
            var data = new Dictionary<string, object>
            {
                {"Mode",SingleDeliveryController.AddMaterialModes.ValidateSelectMaterial.ToString()},
                {"MaterialNumber",materialNumber},
            };
            return GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_AddMaterialActivity, data);
        }

        /// <summary>
        /// Returns an empty string on failure. On SUCCESS, Data must be a dictionary that holds
        /// MaterialNumber.
        /// </summary>
        internal async Task<string> GetMaterialNumberById(int materialId)
        {
            var data = new Dictionary<string, object>();
            data.Add("MaterialId", materialId);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.SingleDelivery_AddMaterialActivity,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.GetMaterialNumberById, data);
            return result.Result == LNGControllerResult.ResultCode.SUCCESS ? (result.Data as Dictionary<string, object>)["MaterialNumber"] as string : string.Empty;
        }

        /// <summary>
        /// Same pattern as GetMaterialNumberById, reading MaterialDescription instead.
        /// </summary>
        internal async Task<string> GetMaterialDescriptionById(int materialId)
        {
            var data = new Dictionary<string, object>();
            data.Add("MaterialId", materialId);
            var result = await GetController().ProcessUserEvent((int)LNGAppAreaContext.SingleDelivery_AddMaterialActivity,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.GetMaterialDescriptionById, data);
            return result.Result == LNGControllerResult.ResultCode.SUCCESS ? (result.Data as Dictionary<string, object>)["MaterialDescription"] as string : string.Empty;
        }

        internal LNGControllerResult BarcodeResolution(string materialNumber, string batchNumber, List<string> barcodes)
        {
            return null;
        }

        /// <summary>
        /// Same collapsed-group guard as ValidateAddMaterialInput, followed by a focus-change check
        /// of the material number with the open group.
        /// </summary>
        internal LNGControllerResult CheckForValidMaterialNumber(string materialNumber)
        {
            if (!expListView.IsGroupExpanded((int)TabValues.IccMaterial) && !expListView.IsGroupExpanded((int)TabValues.NonIccMaterials))

            {
                var resultData = new Dictionary<string, object>();
                resultData.Add("ErrorMsg", LNGResourceManager.Instance.GetString("SectionExpandMessage"));
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.FAILED, Owner = "SectionExpandMessage", Data = resultData };
            }
            else
            {
                var data = new Dictionary<string, object>
                    {
                        {"Mode",SingleDeliveryController.DeliveryUserEvent.OnFocuschangeMaterial.ToString()},
                        {"MaterialNumber",materialNumber},
                        { "ExpandedGroup",expandedGroup },
                    };

                return GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_AddMaterialFragment, data);
            }
        }

        /// <summary>
        /// Resolves barcodes to a material in the current section, which is sent as Action 0 or 1.
        /// </summary>
        public LNGControllerResult BarcodeResolutionForsingleDelivery(string materialNumber, List<string> barcodes, string batchNumber = null)
        {
            var returnFlag = returnClicked ? (int)Action.Return : (int)Action.Supply;
            var data = new Dictionary<string, object>
                {
                    {"MaterialNumber",materialNumber },
                    { "BatchNbr",batchNumber },
                    {"barcodeList",barcodes },
                    {
                        "IsReturn",returnFlag
                    },
                };
            return GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_BarcodeResolution, data);
        }

        /// <summary>
        /// Writes the resolved material into the row of each barcode, and the batch too unless
        /// batchNumber is "notBatchmanaged". Only the text before the first comma is matched; for
        /// example, "B100,2" updates the row with barcode B100. Each barcode must have a row,
        /// because First throws otherwise. The selection is then cleared and the section rebound.
        /// </summary>
        public void Bind(string materialNumber, List<string> barcode, string batchNumber)
        {
            foreach (var item in barcode)
            {
                lstDeliveryProcessingData.First(x => x.barcode == item.Split(',')[0]).material_number = materialNumber;
                if (batchNumber != "notBatchmanaged")
                {
                    lstDeliveryProcessingData.First(x => x.barcode == item.Split(',')[0]).batch_Number = batchNumber;
                }
            }

            listAdapter.ClearSelectionListICCBarcodes();
            UpdateCountTracker();
            ResetLayoutAfterDelete();
            if (returnClicked)
            {
                BindExpandableListView((int)Action.Return);
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            }
            else
            {
                BindExpandableListView((int)Action.Supply);
            }
        }

        /// <summary>
        /// Checks a material typed into the manual barcode dialog against the current section.
        /// </summary>
        internal LNGControllerResult CheckForValidMaterialNumberForICC(string materialNumber)
        {
            var data = new Dictionary<string, object> {
                { "MaterialNumber", materialNumber },
                { "IsReturn", returnClicked }
            };

            return GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_AddBarcodeManually, data);
        }

        /// <summary>
        /// Focus-change check of a quantity; IsSupply tells the controller which field the value
        /// came from.
        /// </summary>
        internal LNGControllerResult ValidateDecimalQuantity(string quantity,bool IsSupplyquantity = false)
        {
            var data = new Dictionary<string, object>
                {
                    {"Mode",SingleDeliveryController.DeliveryUserEvent.OnFocuschangeQuantity.ToString()},
                    {"Quantity",quantity},
                    {"IsSupply",IsSupplyquantity}
                };
            return GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_AddMaterialFragment, data);
        }

        /// <summary>
        /// Converts the controller's Data to bool; null Data gives false.
        /// </summary>
        public bool ValidateVendorBatchManagement(string materialNumber)
        {
            var data = new Dictionary<string, object>
            {
                {"Mode",SingleDeliveryController.AddMaterialModes.ValidateVendorBatchManagement.ToString()},
                {"MaterialNumber",materialNumber}
            };
            return Convert.ToBoolean(GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_BatchManagement, data).Data);
        }

        /// <summary>
        /// Checks an entered batch number and quantity through the batch management context.
        /// </summary>
        public LNGControllerResult ValidateBatchInputData(string batchNumber, string batchQuantity)
        {
            var data = new Dictionary<string, object>
                {
                    {"Mode",SingleDeliveryController.AddMaterialModes.ValidateEnteredBatchData.ToString()},
                    {"batchNumber",batchNumber},
                    { "Quantity",batchQuantity}
                };
            return GetController().ValidateUserInput((int)LNGAppAreaContext.SingleDelivery_BatchManagement, data);
        }

        public void CloseICCBatchFragment()
        {
            // Called when the ICC batch dialog closes; it restarts scanning.
            RegisterForBarcodes();
        }

        public void ProcessICCBatchDataToDelivery(string materialNumber, string barcode, int isScanned, string batchNumber)
        {
            // Batch data from the ICC batch dialog goes through the same quantity check as any
            // other barcode.
            ProcessAddICCBarcodeToDelivery(materialNumber, barcode, isScanned, batchNumber);
        }

        public void CloseNICCBatchFragment(string materialNumber, int isReturn, bool isBatchInfoSaved)
        {
            // Forwards to ReloadAdapter, which restarts scanning and updates the row's confirmed
            // state.
            ReloadAdapter(materialNumber, isReturn, isBatchInfoSaved);
        }

        /// <summary>
        /// Copies six keys from the input; each one must be present, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public async Task<LNGControllerResult> SaveNICCBatchData(Dictionary<string, object> inputData)
        {
            var data = new Dictionary<string, object>() {
                    {"Mode", SingleDeliveryController.AddMaterialModes.SaveNICCBatchData.ToString()},
                    {"Items", inputData["Items"]},
                    {"Quantity", inputData["Quantity"]},
                    {"MaterialNumber", inputData["MaterialNumber"]},
                    {"DeliveryNumber", inputData["DeliveryNumber"]},
                    {"barcodeEntry", inputData["barcodeEntry"]},
                    {"IsScanned", inputData["IsScanned"]}
            };

            return await GetController().ProcessUserEvent((int)LNGAppAreaContext.AppAreaContextSingleDelivery,
            (int)SingleDeliveryController.SingleDeliveryUserEvent.SaveNICCBatchData, data);
        }

        /// <summary>
        /// Returns an empty string for a new barcode, "DIFFERENTDELIVERY" for one assigned to
        /// another delivery, or "CURRENTDELIVERY,material,isReturn" for one already in this
        /// delivery. For example, "CURRENTDELIVERY,1234,0" means supply. ProcessScannedBarcode
        /// splits that text on commas.
        /// </summary>
        internal string validateDuplicatePalletBarcode(string barcode)
        {
            string errorType = string.Empty;

            var dataNew = SingleDeliveryController.IsDupilicatePalletBarcode(barcode, SingleDeliveryInfo.Instance.DeliveryNumber);
            bool assignedToDifferentDelivery = Convert.ToBoolean(dataNew["AssignedToDiffDelivery"]);
            if (Convert.ToBoolean(dataNew["IsDuplicateBarcode"]))
            {
                if (!assignedToDifferentDelivery)
                {
                    int MatNum = Convert.ToInt32(dataNew["Material"]);
                    int IsReturn = Convert.ToInt32(dataNew["IsReturn"]);
                    errorType = string.Format("{0},{1},{2}", "CURRENTDELIVERY", MatNum, IsReturn);
                }
                else
                {
                    errorType = "DIFFERENTDELIVERY";
                }
            }

            return errorType;
        }
    }
}
