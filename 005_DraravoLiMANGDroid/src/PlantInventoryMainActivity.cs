/*
 * Runs a plant inventory screen that lists counted materials in an expandable list with an ICC
 * group and, when configured, a non-ICC group. Every user action (load, scan, manual entry,
 * delete, reset, approve) becomes a call to the plant inventory controller's ProcessUserEvent or
 * GetInteractionData. Each returned LNGControllerResult goes to ProcessResult, which picks a
 * branch by result code and Owner string. That branch either replaces the screen's lists and
 * rebuilds the adapter, or opens a dialog whose answer sends a further event back through
 * ProcessResult. The lists lstData, lstICC and lstNICC, plus expandedGroup and IsTempTag, are
 * shared by all these paths and are sent back to the controller with most events. Barcode scanning
 * is paused while manual-entry or add-material dialogs are open and resumed when they finish.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using System;
using System.Collections.Generic;
using Android.Widget;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid;
using Draravo.LiMA_NG.Business;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Droid.Common;
using System.Linq;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.LNGControllerFactory;
using Java.Lang;
using Android.Graphics;
using Java.IO;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Activity
    /// </summary>
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PlantInventoryMainActivity : LNGActivity
    {
        /// <summary>
        /// This screen as the plant inventory controller's view.
        /// </summary>
        private enum Apps
        {
            /// <summary>
            /// Casting the controller's view value lets (int)Apps.PLANTINVENTORY serve as the view
            /// argument in every controller call made here.
            /// </summary>
            PLANTINVENTORY = (int)PlantInventoryController.Views.MainActivity
        }

        /// <summary>
        /// The events this screen sends, as the controller's user events.
        /// </summary>
        private enum BIStateEvents
        {
            /// <summary>
            /// Each member takes its value from a controller user event, so casting it to int gives
            /// the event number ProcessUserEvent expects; the local names differ from the
            /// controller's, e.g. DisplayPITResult sends AskForQuantity and InventoryResult sends
            /// ProcessPlantInventory.
            /// </summary>
            SetInvetoryData = (int)PlantInventoryController.UserEvents.Load,
            SaveInventoryData = (int)PlantInventoryController.UserEvents.PlantInventoryAprove,
            DisplayPITResult = (int)PlantInventoryController.UserEvents.AskForQuantity,
            InventoryResult = (int)PlantInventoryController.UserEvents.ProcessPlantInventory,
            ScannedData = (int)PlantInventoryController.UserEvents.Scan,
            ManualData = (int)PlantInventoryController.UserEvents.ProcessManualData,
            MaterialData = (int)PlantInventoryController.UserEvents.ProcessScannedData,
            Reset = (int)PlantInventoryController.UserEvents.Reset,
            DeleteInventory = (int)PlantInventoryController.UserEvents.DeleteInventoryItems,
            /// <summary>
            /// Sent from OnlineContainerCheck when the container check returns an unlisted code,
            /// carrying the PlantInventoryInfo with SwitchedToOnline set to false.
            /// </summary>
            OnlineContainerTimeout = (int)PlantInventoryController.UserEvents.PlantInventoryInfo
        }

        /// <summary>
        /// What this screen asks GetInteractionData for.
        /// </summary>
        private enum BIAppStates
        {
            /// <summary>
            /// PIMSetLocation has the same value as SetInvetoryData because both map to Load; here
            /// it is the state argument to GetInteractionData, which answers with a dictionary
            /// rather than a controller result.
            /// </summary>
            PIMSetLocation = (int)PlantInventoryController.UserEvents.Load,
            PIMGetMaterialByID = (int)PlantInventoryController.UserEvents.MaterialId,
            PIMOnlineContainerCheck = (int)PlantInventoryController.UserEvents.OnlineContainerCheck
        }

        /// <summary>
        /// Replaced with a new instance on every SetAdapter call; its SelectedICC, SelectedNICC and
        /// bEditableMode drive delete and edit-mode handling.
        /// </summary>
        PlantInventoryListAdapter listAdapter;
        /// <summary>
        /// Group titles built once by SetGroupHeader: one entry for ICC, plus a second for non-ICC
        /// only when configured.
        /// </summary>
        List<string> listDataHeader;
        ExpandableListView expListView;
        /// <summary>
        /// Every counted item, ICC and non-ICC; swapped for the controller's list on Load,
        /// ProcessScannedData and ProcessManualData results, and cleared on Reset and on finishing.
        /// </summary>
        private List<InventoryItem> lstData = new List<InventoryItem>();
        /// <summary>
        /// ICC entries, matched by substring during deletion; sent with each scan as IccList and
        /// with manual, scanned and reset events.
        /// </summary>
        public List<string> lstICC = new List<string>();
        List<string> lstNICC = new List<string>();
        /// <summary>
        /// Identifiers queued for the next DeleteInventoryItems event; cleared after a successful
        /// delete or a reset.
        /// </summary>
        private List<string> lstICCDelete = new List<string>();
        private List<string> lstNICCDelete = new List<string>();
        /// <summary>
        /// Index of the open group, 0 for ICC and 1 for non-ICC; picks which manual-entry dialog
        /// opens and is sent as Section or ExpandedGroup.
        /// </summary>
        int expandedGroup;
        /// <summary>
        /// Last expanded group, used so that expanding one group collapses the other; starts at 0.
        /// </summary>
        int previousGroup;
        /// <summary>
        /// Set to 1 when a TempTag prompt is shown and reset to 0 on each new scan and on a "P"
        /// container result; DisplayScannedData sends its current value as isTempTag.
        /// </summary>
        int IsTempTag;
        ImageButton btnDeleteImage;
        ImageButton btnAproveImage;
        ILNGController controller;

        /// <summary>
        /// Handles a call to the <see cref="Activity.OnCreate"/> method.
        /// </summary>
        /// <param name="savedInstanceState">The saved instance statet.</param>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            // The whole setup sits in one try, so a failure at any step, including a missing
            // dictionary key, is logged and the remaining steps, such as wiring the click
            // handlers, are skipped.
            try
            {
                // Android only accepts window features before content is set, so this must stay
                // ahead of SetContentView.
                base.RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);

                // Set our view from the "puinventorylist" layout resource
                SetContentView(Resource.Layout.puinventorylist);

                // The controller must be set here, before the first GetInteractionData and
                // ProcessUserEvent calls below.
                controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory);

                InitializeBurgerMenu(Resource.Id.drawer_layout, Resource.Id.toolBar, Resource.Id.NavigationView);

                // Get our button from the layout resource,
                // and attach an event to it
                expListView = FindViewById<ExpandableListView>(Resource.Id.lvExp);

                TextView tvLocationName = FindViewById<TextView>(Resource.Id.tvLocation);
                TextView tvNumber = FindViewById<TextView>(Resource.Id.tvNumber);

                FloatingActionButton fabManualAdd = FindViewById<FloatingActionButton>(Resource.Id.fabManualAdd);
                ImageButton btnScan = FindViewById<ImageButton>(Resource.Id.btnScan);
                btnAproveImage = FindViewById<ImageButton>(Resource.Id.btnApprove);
                btnDeleteImage = FindViewById<ImageButton>(Resource.Id.btnDelete);

                // Asks the controller for header data; the dictionary must hold "Location" and
                // "VendorNumber", since the indexer throws on a missing key.
                var dict = await controller.GetInteractionData(null, (int)Apps.PLANTINVENTORY,
                                              (int)BIAppStates.PIMSetLocation);

                tvLocationName.Text = Convert.ToString(dict["Location"]);
                tvNumber.Text = Convert.ToString(dict["VendorNumber"]);
                // Order matters: SetInventoryData fills the lists through the Load result, and
                // SetGroupHeader must build listDataHeader before SetAdapter hands it to the
                // adapter.
                await SetInventoryData();
                SetGroupHeader();
                SetAdapter();

                // Event for btnFab
                fabManualAdd.Click += FabManualAdd_Click;
                btnScan.Enabled = true;
                // Invisible, not Gone, keeps the button's layout space when the scanner has no UI
                // of its own.
                btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                btnScan.Click += (s, e) =>
            {
                this.Scan();
            };

                // Hooks group expansion so that only one group stays open and expandedGroup
                // follows the user's choice.
                FnClickEvents();
                btnDeleteImage.Click += BtnDeleteImage_Click;
                // The approve handler is wrapped by SafeOnClick together with the SaveMessage text
                // instead of being attached directly.
                btnAproveImage.Click += (s, e) => SafeOnClick(BtnAproveImage_Click, s, e, Resources.GetString(Resource.String.SaveMessage));
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Sends the Load event with no parameters; ProcessResult's "Load" branch then replaces
        /// lstData, lstICC and lstNICC but does not rebuild the adapter, which OnCreate does next.
        /// </summary>
        private async Task SetInventoryData()
        {
            LNGControllerResult res = await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                        (int)BIStateEvents.SetInvetoryData, null);
            await ProcessResult(res);
        }

        private async Task BtnAproveImage_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                // Counts every item and sums every quantity, ICC and non-ICC alike; for three
                // items with quantities 2, 1 and 5 this sends MaterialCount 3 and ActualQuantity
                // 8.
                Dictionary<string, object> paramPIT = new Dictionary<string, object>
                {
                    ["MaterialCount"] = lstData.Count(),
                    ["ActualQuantity"] = lstData.Sum(item => item.quantity)
                };

                // The reply may be a further prompt such as AskForQuantity or
                // AllowChgAfterReceipt, which ProcessResult turns into a dialog that sends the
                // next event.
                LNGControllerResult res = await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                         (int)BIStateEvents.SaveInventoryData, paramPIT);
                await ProcessResult(res);
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Process the result from Controller
        /// </summary>
        /// <param name="result"></param>
        private async Task ProcessResult(LNGControllerResult result)
        {
            // Dispatches on result code first, then on Owner; an Owner not listed under its code
            // is ignored, and any Finished result other than ProcessPlantInventory does nothing.
            if (result.Result == LNGControllerResult.ResultCode.Error)
            {
                /// Error
                CommonBase.playRumble(CommonBase.Sound.ERROR);
                // Error results carry their message in Data, which is shown after the error
                // rumble.
                ShowPopupOk(Convert.ToString(result.Data));
            }
            else if (result.Result == LNGControllerResult.ResultCode.DoMoreWork)
            {
                ///1. Popup for YES/NO
                if (result.Owner == "AskForQuantity")
                {
                    // The dialog variable is declared before assignment so the Yes callback can
                    // capture it and dismiss its own dialog.
                    AlertDialog dialog = null;
                    // On Yes, the total of all item quantities goes to the controller as the
                    // AskForQuantity event, and the reply is processed again, so one approval can
                    // run through several prompts in a row.
                    dialog = ShowPopupYesNo(Convert.ToString(result.Data), async (s, e) =>
                    {
                        DismissDialog(dialog);
                        LNGControllerResult res = await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                                                (int)BIStateEvents.DisplayPITResult,
                                                   lstData.Sum(item => item.quantity));

                        await ProcessResult(res);
                    });
                }

                ///2. Popup for ALLOWCHGAFTERRECEIPT
                else if (result.Owner == "AllowChgAfterReceipt")
                {
                    AlertDialog dialog = null;
                    // On Yes, the summed quantity is sent as the ProcessPlantInventory event; its
                    // Finished result closes the screen in the last branch below.
                    dialog = ShowPopupYesNo(Convert.ToString(result.Data), async (s, e) =>
                    {
                        DismissDialog(dialog);
                        LNGControllerResult res = await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                                                (int)BIStateEvents.InventoryResult,
                                                   lstData.Sum(item => item.quantity));

                        await ProcessResult(res);
                    });
                }

                ///3. Popup for Temp tag message
                else if (result.Owner == "TempTag")
                {
                    // Data must be a pair: Item1 is the prompt text and Item2 the barcode that the
                    // add-material popup later sends on.
                    var tupResult = (Tuple<string, string>)result.Data;
                    // Set before the prompt so the add-material path sends isTempTag 1; it stays 1
                    // if the user declines, until the next scan resets it.
                    IsTempTag = 1;
                    AlertDialog dialog = null;
                    dialog = ShowPopupYesNo(tupResult.Item1, (s, e) =>
                    {
                        DismissDialog(dialog);
                        DisplayAddMaterialPopup(tupResult.Item2);
                    });
                }
                else if (result.Owner == "SwitchToOfflineAlert")
                {
                    // Data must be a seven-item tuple in the order barcode, material number,
                    // description, quantity, isScanned, isICC, material type, matching the alert
                    // methods' parameters.
                    var tupResult = (Tuple<string, string, string, int, int, int, string>)result.Data;
                    SwitchToOfflineAlert(tupResult.Item1,
                                         tupResult.Item2,
                                         tupResult.Item3,
                                         tupResult.Item4,
                                         tupResult.Item5,
                                         tupResult.Item6,
                                         tupResult.Item7);
                }
                else if (result.Owner == "SwitchToOnlineineAlert")
                {
                    var tupResult = (Tuple<string, string, string, int, int, int, string>)result.Data;
                    SwitchToOnlineineAlert(tupResult.Item1,
                                           tupResult.Item2,
                                           tupResult.Item3,
                                           tupResult.Item4,
                                           tupResult.Item5,
                                           tupResult.Item6,
                                           tupResult.Item7);
                }
                else if (result.Owner == "OnlineContainerCheck")
                {
                    var tupResult = (Tuple<string, string, string, int, int, int, string>)result.Data;
                    // Awaited, so when this result came from a scan, ProcessScanResult resumes
                    // scanning only after the container check and its first dialog step have run.
                    await OnlineContainerCheck(tupResult.Item1,
                                               tupResult.Item2,
                                               tupResult.Item3,
                                               tupResult.Item4,
                                               tupResult.Item5,
                                               tupResult.Item6,
                                               tupResult.Item7);
                }
                else if (result.Owner == "DisplayScannedData")
                {
                    var tupResult = (Tuple<string, string, string, int, int, int, string>)result.Data;
                    DisplayScannedData(tupResult.Item1,
                                          tupResult.Item2,
                                          tupResult.Item3,
                                          tupResult.Item4,
                                          tupResult.Item5,
                                          tupResult.Item6,
                                          tupResult.Item7);
                }
                else if (result.Owner == "UnknownMaterialPopUp")
                {
                    var tupResult = (Tuple<string, string, string, int, int, int, string>)result.Data;
                    AlertDialog dialog = null;
                    // On Yes the unknown material is still sent on with the same seven values; on
                    // No nothing is sent.
                    dialog = ShowPopupYesNo(Resource.String.MaterialUnknownResult, (s, e) =>
                    {
                        DismissDialog(dialog);
                        DisplayScannedData(tupResult.Item1,
                                           tupResult.Item2,
                                           tupResult.Item3,
                                           tupResult.Item4,
                                           tupResult.Item5,
                                           tupResult.Item6,
                                           tupResult.Item7);
                    });
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                if (result.Owner == "Load")
                {
                    // Data must be this three-list tuple; "as" yields null for any other type and
                    // the next line then throws.
                    Tuple<List<InventoryItem>, List<string>, List<string>> tup =
                          result.Data as Tuple<List<InventoryItem>, List<string>, List<string>>;
                    lstData = tup.Item1;
                    lstICC = tup.Item2;
                    lstNICC = tup.Item3;

                }
                // Success message.
                else if (result.Owner == "DeleteInventoryItems")
                {
                    ///1. Here we clear the SelectedICC and SelectedNICC after a success full deletion.
                    ///which will basically make CheckBox Unchecked
                    if (listAdapter.SelectedICC.Count != 0)
                    {
                        // Clearing the adapter's selections unchecks the boxes, and the pending
                        // delete lists are emptied alongside them.
                        listAdapter.SelectedICC.Clear();

                        lstICCDelete.Clear();
                    }

                    if (listAdapter.SelectedNICC.Count != 0)
                    {
                        listAdapter.SelectedNICC.Clear();
                        lstNICCDelete.Clear();
                    }

                    ///2. Once the delete operation is done, we Should disable the 
                    ///IsEditableMode property.
                    listAdapter.bEditableMode = false;
                    // Rebuilding creates a fresh adapter from the already trimmed lists, so
                    // deleted rows disappear from the view.
                    SetAdapter();
                }
                else if (result.Owner == "Reset")
                {
                    lstICC.Clear();
                    lstNICC.Clear();
                    lstICCDelete.Clear();
                    lstNICCDelete.Clear();
                    lstData.Clear();
                    // Returns the view to the ICC group, which exists in every header layout.
                    expandedGroup = 0;
                    SetAdapter();
                }
                else if (result.Owner == "ProcessScannedData")
                {
                    Tuple<string, List<string>, List<string>, List<InventoryItem>> res =
                         result.Data as Tuple<string, List<string>, List<string>, List<InventoryItem>>;

                    // Opens the group of the item just processed: "ICC" gives 0, and any other
                    // value gives 1.
                    expandedGroup = res.Item1 == "ICC" ? 0 : 1;
                    lstICC = res.Item2;
                    lstNICC = res.Item3;
                    lstData = res.Item4;
                    SetAdapter();
                }
                else if (result.Owner == "ProcessManualData")
                {
                    Tuple<List<string>, List<string>, List<InventoryItem>> res =
                            result.Data as Tuple<List<string>, List<string>, List<InventoryItem>>;

                    // Unlike the scan branch, this keeps expandedGroup as it is, so the group the
                    // user entered data in stays open.
                    lstICC = res.Item1;
                    lstNICC = res.Item2;
                    lstData = res.Item3;
                    SetAdapter();
                }
            }

            else if (result.Result == LNGControllerResult.ResultCode.Finished
                && result.Owner == "ProcessPlantInventory")
            {
                // Local lists are emptied before Finish, which is called with the controller's
                // result code carried in Data.
                lstData.Clear();
                lstICC.Clear();
                lstNICC.Clear();
                lstICCDelete.Clear();
                lstNICCDelete.Clear();
                Finish((actionResultCode)result.Data);
            }
        }

        /// <summary>
        /// This event will be raised when the user clicks on Delete button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ea"></param>
        private void BtnDeleteImage_Click(object sender, System.EventArgs ea)
        {
            try
            {
                // Does nothing when no row is selected; otherwise the deletion runs only after the
                // user confirms.
                if (listAdapter.SelectedICC.Count != 0 || listAdapter.SelectedNICC.Count != 0)
                {
                    AlertDialog dialog = null;
                    dialog = ShowPopupYesNo(Resource.String.DelMessage, (s, e) =>
                    {
                        DismissDialog(dialog);
                        PrcoessDelete();
                    });
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            try
            {
                // In edit mode the navigation icon acts as cancel: it drops edit mode and
                // selections, rebuilds the list and restores the menu icon; otherwise the base
                // drawer handling runs.
                if (listAdapter.bEditableMode == true)
                {
                    listAdapter.bEditableMode = false;
                    listAdapter.SelectedICC.Clear();
                    listAdapter.SelectedNICC.Clear();
                    SetAdapter();
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.burgermenu2);
                }
                else
                {
                    base.ToolBar_NavigationOnClick(sender, e);
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }


        /// <summary>
        /// This event will be raised when the user click on "+" image
        /// This will launch the Manual popup to enter materials manually
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FabManualAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                View view = new View(this);

                string matBarcode = string.Empty;

                // Group 0 opens the ICC manual dialog and group 1 the non-ICC one; scanning is
                // turned off while either is shown and turned back on in its OnFinished handler.
                if (expandedGroup == 0)
                {
                    DeregisterForBarcodes();
                    FragmentTransaction ftIccModel = FragmentManager.BeginTransaction();

                    // Removing any earlier fragment with the same tag keeps two copies of the
                    // dialog from showing at once.
                    Fragment prevIccFrag = FragmentManager.FindFragmentByTag("dialog");
                    if (prevIccFrag != null)
                    {
                        ftIccModel.Remove(prevIccFrag);
                    }
                    ftIccModel.AddToBackStack("dailog");

                    var dialogFrgICC = PIIccManualModelFragment.NewInstance(null);
                    // Non-cancelable, so the dialog closes only through its own buttons, which
                    // raise OnFinished and re-enable scanning.
                    dialogFrgICC.SetCancelable(false);
                    dialogFrgICC.Show(ftIccModel, "dialog");
                    dialogFrgICC.OnFinished += (s, args) =>
                    {
                        RegisterForBarcodes();
                    };
                }

                if (expandedGroup == 1)
                {
                    DeregisterForBarcodes();
                    FragmentTransaction ftNonIcc = FragmentManager.BeginTransaction();

                    Fragment prevNonIccFrag = FragmentManager.FindFragmentByTag("NiccDialog");
                    if (prevNonIccFrag != null)
                    {
                        ftNonIcc.Remove(prevNonIccFrag);
                    }
                    ftNonIcc.AddToBackStack("NiccDialog");

                    var dialogFrgNonICC = PINiccMaterialManualModal.NewInstance(null);
                    dialogFrgNonICC.SetCancelable(false);
                    dialogFrgNonICC.Show(ftNonIcc, "NiccDialog");
                    dialogFrgNonICC.OnFinished += (s, args) =>
                    {
                        RegisterForBarcodes();
                    };

                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// This method is use to pass the scanned data to Controller
        /// </summary>
        /// <param name="barcode"></param>
        private async Task processScannedData(LNGBarcode barcode)
        {
            // Each scan starts out as a non-temp-tag entry; a TempTag reply sets the flag again
            // before the add-material popup runs.
            IsTempTag = 0;
            // The scan is sent with the barcode content, the current ICC list, whether it is a
            // GTIN and which group is open, so the controller can judge it in context.
            Dictionary<string, object> paramSD = new Dictionary<string, object>
            {
                ["Barcode"] = barcode.Content,
                ["IccList"] = lstICC,
                ["IsGTIN"] = barcode.IsGTIN,
                ["Section"] = expandedGroup
            };

            LNGControllerResult result = await this.controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                      (int)BIStateEvents.ScannedData, paramSD);
            await ProcessScanResult(result);
        }

        /// <summary>
        /// Wraps ProcessResult so that any failure during dispatch is logged, shown and rumbled,
        /// and the finally block resumes scanning whether or not processing succeeded.
        /// </summary>
        async Task ProcessScanResult(LNGControllerResult result)
        {
            try
            {
                await ProcessResult(result);
            }
            catch (System.Exception jex)
            {
                // The "no data available" message is logged as text only, while any other
                // exception is logged with its details.
                if (jex.Message.Equals(Resources.GetString(Resource.String.ExceptionMessageNoDataAvailable)))
                {
                    NGLog.Logger().Error(jex.Message);
                }
                else
                {
                    NGLog.Logger().Error(jex, "Exception");
                }

                ShowErrorMessage(jex.Message);

                CommonBase.playRumble(CommonBase.Sound.ERROR);
            }
            finally
            {
                ContinueWithBarcodeScanning();
            }
        }

        protected void FnClickEvents()
        {
            try
            {
                // Keeps at most one group open: expanding a different group collapses the previous
                // one, and both trackers then take the new position.
                expListView.GroupExpand += delegate (object sender, ExpandableListView.GroupExpandEventArgs e)
                {
                    if (e.GroupPosition != this.previousGroup)
                    {
                        expListView.CollapseGroup(this.previousGroup);
                    }

                    previousGroup = e.GroupPosition;
                    this.expandedGroup = e.GroupPosition;

                    // The indicator drawable depends on which group was expanded: group 1 gets one
                    // image and every other group the other.
                    if (e.GroupPosition == 1)
                    {
                        expListView.SetGroupIndicator(this.Resources.GetDrawable(Resource.Drawable.ic_burgerexpand));
                    }
                    else
                    {
                        expListView.SetGroupIndicator(this.Resources.GetDrawable(Resource.Drawable.ic_burgercollapse));
                    }

                };
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Extension of "Back" button (finish LNAActivity)
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                // Edit mode is cancelled by Back only on a NIPP backend; on any other backend Back
                // deregisters scanning and finishes even while rows are selected.
                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP && listAdapter.bEditableMode)
                {
                    listAdapter.bEditableMode = false;
                    listAdapter.SelectedICC.Clear();
                    listAdapter.SelectedNICC.Clear();
                    SetAdapter();
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.burgermenu2);
                }
                else
                {
                    DeregisterForBarcodes();
                    Finish(actionResultCode.actionUserDefaultBackNavigation);
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Display the data in the list view after manual entry
        /// </summary>
        /// <param name="MatBarcode"></param>
        /// <param name="MatNumber"></param>
        /// <param name="MatDesc"></param>
        /// <param name="isIcc"></param>
        /// <param name="MatQty"></param>
        /// <param name="isScanned"></param>
        public async void DisplayData(string matBarcode, string matNumber, string matDesc,
                                      int isICC, int matQty, int isScanned)
        {
            try
            {
                // The controller gets the whole current state, meaning the open group and all
                // three lists, together with the entered values, and answers with a
                // ProcessManualData result that replaces those lists.
                var dict = new Dictionary<string, object>
                {
                    ["ExpandedGroup"] = expandedGroup,
                    ["MatBarcode"] = matBarcode,
                    ["MatNumber"] = matNumber,
                    ["IsICC"] = isICC,
                    ["materialQuantity"] = matQty,
                    ["IsScanned"] = isScanned,
                    ["lstICC"] = lstICC,
                    ["lstNICC"] = lstNICC,
                    ["lstData"] = lstData
                };

                // async void, so callers cannot await the send; exceptions are caught and logged
                // here instead.
                LNGControllerResult res = await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                           (int)BIStateEvents.ManualData, dict);
                await ProcessResult(res);
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private void SetGroupHeader()
        {
            // The "AskForNonSerials" setting in the "Inventory" section decides whether a non-ICC
            // group is shown.
            string nonIccValue = ConfigurationManager.Instance.checkByKeyInSection("Inventory",
                                                                                   "AskForNonSerials");

            listDataHeader = new List<string>
            {
                Resources.GetString(Resource.String.ICC)
            };

            // Case is ignored, so "YES" or "yes" also adds the second header; any other value,
            // null included, leaves one group.
            if (string.Equals(nonIccValue, "Yes", StringComparison.OrdinalIgnoreCase))
            {
                listDataHeader.Add(Resources.GetString(Resource.String.NonICC));
            }
        }

        private void SetAdapter()
        {
            // The quantity handed to the adapter counts only non-ICC items (is_icc 0); with an ICC
            // item of 1 and non-ICC items of 4 and 6 it is 10, while the ICC count comes from
            // lstICC.Count.
            float actualQty = lstData.Where(item => item.is_icc == 0).Sum(item => item.quantity);

            listAdapter = new PlantInventoryListAdapter(this, listDataHeader, lstData, lstICC.Count, actualQty);
            // Each new adapter needs its own subscription, since the handler drives the delete and
            // approve buttons when edit mode changes.
            listAdapter.plantActionSettings += ListAdapter_plantActionSettings;
            expListView.SetAdapter(listAdapter);
            // Reopens the tracked group after every rebuild, because a newly set adapter starts
            // with its groups collapsed.
            expListView.ExpandGroup(expandedGroup);
        }

        private void ListAdapter_plantActionSettings(object sender, EventArgsHandlerForFragment e)
        {
            // Edit mode swaps approve for delete and shows a back arrow; leaving it hides delete
            // with Gone and restores the menu icon.
            if (e.bEditableMode)
            {
                btnDeleteImage.Visibility = ViewStates.Visible;
                btnAproveImage.Visibility = ViewStates.Invisible;
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.backbutton_black);
            }
            else
            {
                btnDeleteImage.Visibility = ViewStates.Gone;
                btnAproveImage.Visibility = ViewStates.Visible;
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.burgermenu2);
            }
        }
        /// <summary>
        /// popup to display add non-icc material    
        /// </summary>
        /// <param name="tempTagBarcode"></param>
        private void DisplayAddMaterialPopup(string tempTagBarcode)
        {
            // Scanning is paused while the popup is open, and its OnFinished handler resumes it
            // whether or not data was entered.
            DeregisterForBarcodes();
            FragmentTransaction ft = FragmentManager.BeginTransaction();

            Fragment prev = FragmentManager.FindFragmentByTag("dialog");
            if (prev != null)
            {
                ft.Remove(prev);
            }
            ft.AddToBackStack("dailog");

            var dialogFrg = PlantInventoryAddMaterial.NewInstance();
            dialogFrg.OnFinished += (s, e) =>
             {
                 // A cancelled popup gives no data, in which case nothing is sent.
                 if (e != null && e.Data != null)
                 {
                     PlantInventoryAddMaterial.PlantInventoryAddMaterialResultPack nonIccMaterialData =
                                                       (PlantInventoryAddMaterial.PlantInventoryAddMaterialResultPack)e.Data;

                     // The temp tag barcode is sent as an ICC entry with quantity 1, isScanned 0
                     // and isICC 1, using the material and description picked in the popup.
                     DisplayScannedData(tempTagBarcode, nonIccMaterialData.Material,
                                        nonIccMaterialData.MaterialDescription,
                                        1, 0, 1, "ICC");
                 }
                 RegisterForBarcodes();
             };
            dialogFrg.SetCancelable(false);
            dialogFrg.Show(ft, "dialog");
        }

        /// <summary>
        /// Display the data in the list view after scanned barcode
        /// </summary>
        /// <param name="MatBarcode"></param>
        /// <param name="MatNumber"></param>
        /// <param name="MatDesc"></param>
        /// <param name="MatQty"></param>
        /// <param name="isScanned"></param>
        /// <param name="isIcc"></param>
        public async void DisplayScannedData(string matBarcode, string matNumber, string matDesc,
                                      int matQty, int isScanned, int isICC, string materialType)
        {
            try
            {
                // Carries the current IsTempTag and all three lists, so the controller's
                // ProcessScannedData reply can replace them and choose the group to open.
                Dictionary<string, object> paramDscD = new Dictionary<string, object>
                {
                    ["MaterialType"] = materialType,
                    ["MatBarcode"] = matBarcode,
                    ["MatNumber"] = matNumber,
                    ["IsICC"] = isICC,
                    ["materialQuantity"] = matQty,
                    ["IsScanned"] = isScanned,
                    ["isTempTag"] = IsTempTag,
                    ["lstICC"] = lstICC,
                    ["lstNICC"] = lstNICC,
                    ["lstData"] = lstData,
                    ["MaterialDescription"] = matDesc
                };

                LNGControllerResult res = await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                           (int)BIStateEvents.MaterialData, paramDscD);
                await ProcessResult(res);
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            // The reset menu item is handled here; every other item goes to the base activity.
            if (itemID == Resource.Id.menu_Draravo_pim_reset)
            {
                ResetPlantInventoryData();
                return new Task<bool>(() =>
                {
                    return true;
                });
            }
            else return base.HandleBurgerMenuItemSelection(itemID);
        }

        /// <summary>
        /// When window has focus will set the indicator on right for ExpandableListView
        /// </summary>
        /// <param name="hasFocus"></param>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // Puts the group indicator at the right edge: with Right 1080 and Width 1080 the
                // bounds are 980 to 1080; the view's size is known once the window has focus.
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }


        /// <summary>
        /// Prcoess the deletion by filtering the data and send the selected barcodes to Controller.
        /// </summary>
        async void PrcoessDelete()
        {
            // Runs after the user confirms a delete; it trims the local lists, queues identifiers
            // in the delete lists and then sends them to the controller.
            if (listAdapter.SelectedICC.Count != 0)
            {
                // Iterating a copy lets entries be removed from lstICC without changing the list
                // being enumerated, which would throw.
                List<string> lstICC_Clone = new List<string>(lstICC);

                foreach (var selectedMaterial in listAdapter.SelectedICC)
                {
                    foreach (string item in lstICC_Clone)
                    {
                        // An ICC entry matches when it contains the selected barcode as a
                        // substring, and the matching lstData item is found by exact barcode.
                        if (item.Contains(selectedMaterial))
                        {
                            lstICC.Remove(item);
                            lstICCDelete.Add(selectedMaterial);
                            lstData.Remove(lstData.Where(s => s.barcode == selectedMaterial).FirstOrDefault());
                        }
                    }
                }
                lstICC_Clone.Clear();
            }

            if (listAdapter.SelectedNICC.Count != 0)
            {
                List<string> lstNICC_Clone = new List<string>(lstNICC);

                if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                {
                    /// Here we need to convert the material number to material ID because while deleting a non-ICC
                    /// we don't get the material ID as well as barcode even.
                    int materialId = 0;
                    foreach (var item in listAdapter.SelectedNICC)
                    {
                        // On the NIPP backend the selected entries are material numbers. Each one
                        // is turned into a material ID through the controller before it is matched,
                        // whole, against the non-serialized list, so 1 does not match 10.
                        Dictionary<string, object> dict = await controller.GetInteractionData(item,
                                       (int)Apps.PLANTINVENTORY, (int)BIAppStates.PIMGetMaterialByID);
                        // The dictionary must hold "MaterialId", which is converted to an int and
                        // compared with the entries as text.
                        materialId = Convert.ToInt32(dict["MaterialId"]);
                        foreach (var scannedValue in lstNICC_Clone)
                        {
                            if (scannedValue == materialId.ToString())
                            {
                                lstNICC.Remove(scannedValue);
                                lstNICCDelete.Add(materialId.ToString());
                                lstData.Remove(lstData.Where(s => s.material_id == materialId
                                                                   && s.is_icc == 0).FirstOrDefault());
                            }
                        }
                    }
                }
                else
                {
                    // Matching is whole and ignores case. The material ID is read from lstData
                    // before the item is removed, because reading it afterwards would give the
                    // default ID of 0.
                    foreach (var selectedMaterial in listAdapter.SelectedNICC)
                    {
                        foreach (var item in lstNICC_Clone)
                        {
                            if (string.Equals(item, selectedMaterial, StringComparison.OrdinalIgnoreCase))
                            {
                                lstNICC.Remove(item);
                                
                                lstNICCDelete.Add(lstData.Where(s => string.Equals(s.material_number, selectedMaterial, StringComparison.OrdinalIgnoreCase)
                                                                                  && s.is_icc == 0).Select(s=>s.material_id).FirstOrDefault().ToString()); 
                                lstData.Remove(lstData.Where(s => string.Equals(s.material_number,
                                                      selectedMaterial, StringComparison.OrdinalIgnoreCase)
                                                      && s.is_icc == 0).FirstOrDefault());
                            }
                        }
                    }
                }

                // The local lists are trimmed before the controller is called; the adapter is
                // rebuilt only when the controller reports DeleteInventoryItems success.
                lstNICC_Clone.Clear();
            }

            // The queued lists go to the controller as "Icc" and "Nicc"; they are emptied again
            // only by a successful delete reply or a reset.
            Dictionary<string, object> param = new Dictionary<string, object>
            {
                ["Icc"] = lstICCDelete,
                ["Nicc"] = lstNICCDelete
            };

            LNGControllerResult result = await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                       (int)BIStateEvents.DeleteInventory, param);
            await ProcessResult(result);
        }

        private async Task OnlineContainerCheck(string matBarcode, string matNumber, string matDesc,
                                        int matQty, int isScanned, int isICC, string materialType)
        {
            // The progress dialog stays up for the container lookup and is dismissed both on
            // success and in the catch block.
            ProgressDialog progressDialog = ProgressDialog.Show(this, string.Empty,
                Resources.GetString(Resource.String.OnlineContainerProcessTxt), false);
            try
            {
                progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                progressDialog.Show();
                // Awaiting the short delay hands control back to the UI loop once before the
                // lookup begins.
                await Task.Delay(10);

                var dict = await controller.GetInteractionData(matBarcode,
                    (int)Apps.PLANTINVENTORY, (int)BIAppStates.PIMOnlineContainerCheck);

                // The lookup must return the check result as a code with a message list, plus the
                // PlantInventoryInfo that the fallback branch uses.
                var onlineContainerResult = dict["OnlineContainerCheck"] as Tuple<string, List<string>>;
                var piInfo = dict["PlantInventoryInfo"] as PlantInventoryInfo;
                progressDialog.Dismiss();

                // "E" shows errors and sends nothing; "W" and "I" show messages before sending;
                // "P" sends the item at once; any other code switches to offline and sends the
                // item after the user acknowledges.
                switch (onlineContainerResult.Item1)
                {
                    case "E":      // ErrorMsg
                        OnlineContainerErrorMessage(onlineContainerResult.Item2);
                        break;

                    case "W":      // WarningMsg
                        OnlineContainerWarningMessage(matBarcode, matNumber, matDesc, matQty,
                                                isScanned, isICC, materialType, onlineContainerResult.Item2);
                        break;

                    case "I":      // InfoMsg
                        OnlineContainerInfoMessage(matBarcode, matNumber, matDesc, matQty,
                                                isScanned, isICC, materialType, onlineContainerResult.Item2);
                        break;
                    case "P":
                        IsTempTag = 0;
                        DisplayScannedData(matBarcode, matNumber, matDesc, matQty,
                                           isScanned, isICC, materialType);
                        break;
                    default:
                        // The info object is marked as no longer online and reported through the
                        // OnlineContainerTimeout event; that call's result is not processed.
                        piInfo.SwitchedToOnline = false;
                        await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                          (int)BIStateEvents.OnlineContainerTimeout, piInfo);

                        SwitchToOfflineAlert(matBarcode, matNumber, matDesc, matQty,
                                                 isScanned, isICC, materialType);
                        break;
                }
            }
            catch (System.Exception)
            {
                progressDialog?.Dismiss();
                // On any exception the item is not sent, and only a short toast reports the
                // failure.
                Toast.MakeText(this, Resources.GetString(Resource.String.OnlineContainerErrorTxt),
                               ToastLength.Short).Show();
            }
        }

        private void OnlineContainerInfoMessage(string matBarcode, string matNumber, string matDesc,
                                                        int matQty, int isScanned, int isICC, string materialType,
                                                                                    List<string> infoMsgList)
        {
            AlertDialog dialog = null;
            string message = string.Empty;
            // The list must not be null; it shows the first message under the info title, or a
            // default text when the list is empty.
            if (infoMsgList.Count > 0)
            {
                message = string.Format("{0} : {1}",
                  Resources.GetString(Resource.String.InfoMessageTitle),
                  infoMsgList[0]);
            }
            else
            {
                message = string.Format("{0} : {1}",
                                  Resources.GetString(Resource.String.InfoMessageTitle),
                  Resources.GetString(Resource.String.OnlineContainerInfoMsg));
            }

            // Each OK removes the shown message and re-enters with the shortened list until it is
            // empty, then sends the item; two messages take two OKs before DisplayScannedData
            // runs.
            dialog = ShowPopupOk(message, (s, e) =>
            {
                if (infoMsgList.Count == 0)
                {
                    DismissDialog(dialog);
                    DisplayScannedData(matBarcode, matNumber, matDesc, matQty,
                                              isScanned, isICC, materialType);
                }
                else
                {
                    DismissDialog(dialog);
                    infoMsgList.RemoveAt(0);
                    if (infoMsgList.Count > 0)
                    {
                        OnlineContainerInfoMessage(matBarcode, matNumber, matDesc,
                                              matQty, isScanned, isICC, materialType,
                                              infoMsgList);
                    }
                    else
                    {
                        DismissDialog(dialog);
                        DisplayScannedData(matBarcode, matNumber, matDesc, matQty,
                                                  isScanned, isICC, materialType);
                    }
                }
            });
        }

        private void OnlineContainerWarningMessage(string matBarcode, string matNumber, string matDesc,
                                                      int matQty, int isScanned, int isICC, string materialType,
                                                                                    List<string> warningMsgList)
        {
            AlertDialog dialog = null;

            // A null or empty list shows the default warning text instead.
            string message = warningMsgList != null && warningMsgList.Count() > 0 ?
                     warningMsgList[0] : Resources.GetString(Resource.String.OnlineContainerWarningMsg);

            // Yes steps through the remaining warnings one per dialog and sends the item after the
            // last; No only closes the dialog, so the item is not sent and later warnings are
            // skipped.
            dialog = ShowPopupYesNo(string.Format("{0} : {1}", base.Resources.GetString(Resource.String.WarningMessageTitle),
                     message), (s, e) =>
                     {
                         if (warningMsgList == null || warningMsgList.Count == 0)
                         {
                             DismissDialog(dialog);
                             DisplayScannedData(matBarcode, matNumber, matDesc, matQty,
                                                       isScanned, isICC, materialType);
                         }
                         else
                         {
                             DismissDialog(dialog);
                             warningMsgList.RemoveAt(0);
                             if (warningMsgList.Count > 0)
                             {
                                 OnlineContainerWarningMessage(matBarcode, matNumber, matDesc,
                                                              matQty, isScanned, isICC, materialType,
                                                              warningMsgList);
                             }
                             else
                             {
                                 DismissDialog(dialog);
                                 DisplayScannedData(matBarcode, matNumber, matDesc, matQty,
                                                           isScanned, isICC, materialType);
                             }
                         }
                     }, (s, e) =>
                     {
                         DismissDialog(dialog);
                     });
        }

        private void OnlineContainerErrorMessage(List<string> errorMsgList)
        {
            AlertDialog dialog = null;

            // Error messages are shown one after another with OK only, and no path here sends the
            // item.
            string message = errorMsgList != null && errorMsgList.Count() > 0 ?
                                 errorMsgList[0] : Resources.GetString(Resource.String.OnlineContainerError);

            dialog = ShowPopupOk(string.Format("{0} : {1}", base.Resources.GetString(Resource.String.ErrorMessageTitle),
                                                            message), (s, e) =>
                                                            {
                                                                DismissDialog(dialog);
                                                                if (errorMsgList != null && errorMsgList.Count > 0)
                                                                {
                                                                    errorMsgList.RemoveAt(0);
                                                                    if (errorMsgList.Count > 0)
                                                                    {
                                                                        OnlineContainerErrorMessage(errorMsgList);
                                                                    }
                                                                }
                                                            });
        }

        private void ShowErrorMessage(string message)
        {
            ShowPopupOk(message);
        }

        private void SwitchToOfflineAlert(string matBarcode, string matNumber, string matDesc,
                                          int matQty, int isScanned, int isICC, string materialType)
        {
            AlertDialog dialog = null;
            // Once the offline switch is acknowledged, the item is sent directly without a
            // container check.
            dialog = ShowPopupOk(Resources.GetString(Resource.String.switchToOfflineAlert), (s, e) =>
            {
                DismissDialog(dialog);
                DisplayScannedData(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);
            });
        }

        private void SwitchToOnlineineAlert(string matBarcode, string matNumber, string matDesc,
                                          int matQty, int isScanned, int isICC, string materialType)
        {
            AlertDialog dialog = null;
            // Once the online switch is acknowledged, the item goes through the container check,
            // which may show messages or fall back to offline.
            dialog = ShowPopupOk(Resources.GetString(Resource.String.switchToOnlineAlert), async (s, e) =>
            {
                DismissDialog(dialog);
                await OnlineContainerCheck(matBarcode, matNumber, matDesc, matQty, isScanned, isICC, materialType);
            });
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Barcode processing and the dialogs it opens are run through RunOnUiThread; the
                // surrounding try covers only the scheduling, not the awaited work inside.
                RunOnUiThread(async () =>
                {
                    await processScannedData(barcode);
                });
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Processes the reset.
        /// </summary>
        void ResetPlantInventoryData()
        {
            // A reset is offered only when at least one ICC or non-ICC entry exists; otherwise a
            // notice and the error rumble are given.
            if (lstICC.Count != 0 || lstNICC.Count != 0)
            {
                AlertDialog dialog = null;
                dialog = ShowPopupYesNo(Resources.GetString(Resource.String.ResetMessage), async (s, e) =>
                {
                    // The current lists go to the controller, and its "Reset" reply empties all
                    // local lists and reopens the ICC group.
                    Dictionary<string, object> paramICCNICC = new Dictionary<string, object>
                    {
                        ["Icc"] = lstICC,
                        ["Nicc"] = lstNICC
                    };

                    DismissDialog(dialog);
                    LNGControllerResult result = await controller.ProcessUserEvent((int)Apps.PLANTINVENTORY,
                                                                    (int)BIStateEvents.Reset, paramICCNICC);
                    await ProcessResult(result);

                });
            }
            else
            {
                ShowPopupOk(Resource.String.NoMaterialsAdded);
                CommonBase.playRumble(CommonBase.Sound.ERROR);
            }
        }

        protected override bool BarcodeScannerEnabled()
        {
            // Returns true unconditionally; scanning is paused and resumed around dialogs with
            // DeregisterForBarcodes and RegisterForBarcodes instead.
            return true;
        }
    }
}
