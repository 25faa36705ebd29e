/*
 * Runs the main direct delivery screen: an Android activity with supply, return and finalize tabs,
 * whose supply and return tabs list the delivery's items in a two-group expandable list (ICC
 * first, non-ICC second). Button taps, menu picks, scanned barcodes and dialog results are turned
 * into integer events for the controller via ProcessUserEvent, and the LNGControllerResult that
 * comes back is acted on in ProcessControllerResult, which can add items, switch tabs, open
 * dialogs or finish the activity. The shared state is directDeliveryMainContext, fetched from the
 * controller in OnCreate, which holds the delivery, the active tab and the complaint reason
 * selection. A tab switch asks the controller first and then redraws from that context. Barcode
 * scanning is deregistered while a dialog is open and registered again when it closes.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using System.Collections.Generic;
using Android.Content.PM;
using Draravo.LiMA_NG.Common;
using System;
using Draravo.LiMA_NG.HardwareAbstraction;
using Android.Views;
using Android.Support.Design.Widget;
using Draravo.LiMA_NG.Model;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Droid.Common;
using System.Linq;
using Java.Interop;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Controllers;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Graphics;
using Android.Content.Res;
using Android.Text.Style;
using Draravo.LiMA_NG.Controllers.DirectDelivery;
using Android.Text;
using Android.Net;
using Android.Provider;
using Draravo.LiMA_NG.Integration;
using System.Diagnostics;

namespace Draravo.LiMA_NG.Droid.DirectDelivery
{
    /// <summary>
    /// Locked to portrait, and AdjustResize makes the layout shrink when the soft keyboard opens
    /// rather than being covered by it. MainLauncher is false, so the screen is only reached by
    /// being started from another activity.
    /// </summary>
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class DirectDeliveryMainActivity : LNGActivity, IFragmentOwner, IExpandableListAdapterOwner
    {
        /// <summary>
        /// Holds only the items of the active tab. Each switch to the supply or return tab and each
        /// ReloadUI calls LoadItems again with the items filtered by is_return. Its EditMode,
        /// SelectedItems and IsAllBarcodeResolved are also read and written by this activity.
        /// </summary>
        private DeliveryExpandableListAdapterGenFive listAdapter;
        private ExpandableListView expListView;

        private TextView tvDeliveryNumber;
        private TextView tvSupplyCounter;
        private TextView tvReturnCounter;
        private TextView tvFinalizeCounter;
        private TextView tvMode;
        private TextView tvSlectedReasonCode;

        private ImageButton btnComplaint;
        private ImageButton btnDelete;
        private ImageButton btnInfo;
        private ImageButton btnScan;
        private ImageButton btnSupply;
        private ImageButton btnReturn;
        private ImageButton btnFinalize;
        private ImageButton btnPrintPreview;
        private FloatingActionButton fabManualAdd;
        private LinearLayout lnrLayoutBtn;
        private LinearLayout lnrLayoutTextView;
        private RelativeLayout btnBottomLayout;

        private List<string> listSummaryHeader;
        /// <summary>
        /// The order fixes the group positions used all over this file: position 0 is the ICC group
        /// and position 1 is the non-ICC group.
        /// </summary>
        private List<string> listDataHeader;
        /// <summary>
        /// Stays null until the finalize tab is first shown, hence the null-conditional calls. Tab
        /// switches, print preview and burger menu picks call OnHiddenChanged(true) on it so that
        /// its signature pad and progress bar are reset.
        /// </summary>
        private FinalizeDeliveryFragment signFragment;
        private LinearLayout finalLayout;
        /// <summary>
        /// Read once from CommonBase.isRspTrip in OnCreate. It decides whether the info button
        /// exits with Rspexit, whether the cancel delivery menu item is added, and it is copied
        /// into the context for the controller.
        /// </summary>
        private bool isPaperlessDelivery;
        /// <summary>
        /// True only when the GetReturnCodeData event returned Success. The setReturnType menu item
        /// is added only in that case, so every FindItem call for that id is guarded by this same
        /// flag.
        /// </summary>
        private bool toggleFullEmptyStatus;
        /// <summary>
        /// True means the next tap on the complaint reason menu item opens the picker. False means
        /// the tap clears the current selection instead. It is set false after a reason other than
        /// CLR is picked, and set back to true by ResetComplaintReasonCode.
        /// </summary>
        private bool toggleIsSetComplaintReason = true;
        /// <summary>
        /// Gates the getSerial menu item: the serial material question is only offered while this
        /// is true. It is set true when an item with material number UNKNOWN is added, and
        /// recomputed as the inverse of IsAllBarcodeResolved after GetSerial and ReloadUI results.
        /// </summary>
        private bool isUnknown;
        
        /// <summary>
        /// The context object the controller returns for this view id. This activity reads
        /// Delivery, DeliveryNumber, ActiveScreenTab, ReasonCodes and EmptyIndicator from it, and
        /// writes isPaperLessDelivery and selectedComplaintReasonCodeId into it.
        /// </summary>
        private DirectDeliveryMainContext directDeliveryMainContext;

        /// <summary>
        /// Loaded from the app's assets when the activity object is constructed. It is applied to
        /// the delivery number, mode and selected reason code labels.
        /// </summary>
        private Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        private BatchManagementController batchController = new BatchManagementController();

        /// <summary>
        /// Passed as the first argument of each ProcessUserEvent call so the controller knows which
        /// view is sending the event.
        /// </summary>
        public override int UserEventViewID { get => (int)DirectDeliveryMainUserEvents.Value; }

        /// <summary>
        /// The setup order matters. Views are found and the controller context is fetched before
        /// counters, menu and adapter are built. The initial tab is chosen only after the adapter
        /// exists, because each tab switch loads items into it.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            // Any exception during setup is logged and swallowed, so the activity stays open with
            // whatever was set up before the failure.
            try
            {
                // Android requires window features to be requested before content is set, so this
                // must come before base.OnCreate and SetContentView.
                base.RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.DirectDeliveryMainView);

                isPaperlessDelivery = CommonBase.isRspTrip;
                // ConfigureAwait(true) resumes on the UI thread, which every following line needs
                // because it touches views. The same pattern is used for each controller await in
                // this activity.
                LNGControllerResult getReturnCodeDataResult = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.GetReturnCodeData, null).ConfigureAwait(true);
                toggleFullEmptyStatus = getReturnCodeDataResult.Result == LNGControllerResult.ResultCode.Success ? true : false;

                InitializeBurgerMenu(Resource.Id.appToolBar, Resource.Id.myDrawer, Resource.Id.navView);

                btnInfo = FindViewById<ImageButton>(Resource.Id.btnInfo);
                btnComplaint = FindViewById<ImageButton>(Resource.Id.btnComplaint);
                btnDelete = FindViewById<ImageButton>(Resource.Id.btnDelete);
                expListView = FindViewById<ExpandableListView>(Resource.Id.ExpandableListView);

                // Stores the expanded group position (0 or 1) in the controller context so the
                // controller can tell whether an entry belongs to the ICC or the non-ICC group.
                // FnClickEvents adds a second handler to this same event.
                expListView.GroupExpand += (s, e) => { GetController().SetContext(Contexts.GROUP_POSITION_IS_EXPANDED, e.GroupPosition); };
                
                listSummaryHeader = new List<string> { Resources.GetString(Resource.String.tab_supply), Resources.GetString(Resource.String.tab_return) };
                listDataHeader = new List<string> { Resources.GetString(Resource.String.tab_heading_icc), Resources.GetString(Resource.String.tab_heading_non_icc) };

                btnPrintPreview = FindViewById<ImageButton>(Resource.Id.btnPrintPreview);
                btnPrintPreview.Click += async (s, e) =>
                {
                    // The signature fragment is reset before the print preview request, so a
                    // half-drawn signature pad is not left behind if the controller finishes the
                    // screen.
                    signFragment?.OnHiddenChanged(true);
                    ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.GetPrintPreview, null).ConfigureAwait(true));
                };

                btnSupply = FindViewById<ImageButton>(Resource.Id.btnSupply);
                btnSupply.Click += async (s, e) =>
                {
                    await SwitchToSupplyTab();
                };

                btnReturn = FindViewById<ImageButton>(Resource.Id.btnReturn);
                btnReturn.Click += async (s, e) =>
                {
                    await SwitchToReturnTab();
                };

                btnFinalize = FindViewById<ImageButton>(Resource.Id.btnFinalize);
                btnFinalize.Click += async (s, e) =>
                {
                    ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.SHOW_FINALIZE_SCREEN, null).ConfigureAwait(true));
                };

                // Delete, print preview, complaint and info start hidden. Delete and complaint
                // appear in edit mode, info appears only for paperless trips, and print preview
                // appears only on the finalize tab with signature capture enabled.
                btnDelete.Visibility = ViewStates.Gone;
                btnPrintPreview.Visibility = ViewStates.Gone;
                btnComplaint.Visibility = ViewStates.Gone;
                btnInfo.Visibility = ViewStates.Gone;

                btnBottomLayout = FindViewById<RelativeLayout>(Resource.Id.lnrBottomButtons);
                lnrLayoutBtn = FindViewById<LinearLayout>(Resource.Id.LnrLayoutBTN_DDCommon);
                lnrLayoutTextView = FindViewById<LinearLayout>(Resource.Id.lnlayoutTextview_DDCommon);
                fabManualAdd = FindViewById<FloatingActionButton>(Resource.Id.fab);
                btnScan = FindViewById<ImageButton>(Resource.Id.btnScan);

                // Invisible rather than Gone keeps the button's space in the layout when there is
                // no UI scanner.
                btnScan.Visibility = IsUIBarcodeScanner ? ViewStates.Visible : ViewStates.Invisible;
                btnScan.Click += (s, e) =>
                {
                    Scan();
                };

                tvSupplyCounter = FindViewById<TextView>(Resource.Id.tvSupplyCounter);
                tvReturnCounter = FindViewById<TextView>(Resource.Id.tvReturnCounter);
                tvFinalizeCounter = FindViewById<TextView>(Resource.Id.tvFinalizeCounter);
                tvSupplyCounter.SetTextColor(Color.Black);
                tvReturnCounter.SetTextColor(Color.Black);
                tvFinalizeCounter.SetTextColor(Color.Black);

                tvMode = FindViewById<TextView>(Resource.Id.tvMode);

                tvDeliveryNumber = FindViewById<TextView>(Resource.Id.tvdeliveryNumber);
                tvSlectedReasonCode = FindViewById<TextView>(Resource.Id.tvSlectedReasonCode);
                // Shown only once a complaint reason code has been picked through the menu.
                tvSlectedReasonCode.Visibility = ViewStates.Invisible;

                tvSlectedReasonCode.Typeface = customFontTypeMed;
                tvDeliveryNumber.Typeface = customFontTypeMed;
                tvMode.Visibility = ViewStates.Visible;
                tvMode.Typeface = customFontTypeMed;
                tvMode.Text = Resources.GetString(Resource.String.delivery_contains_empties);

                // Everything below reads this context, so this line cannot move below any of the
                // DisplayCounters, menu or adapter calls.
                directDeliveryMainContext = GetController().GetContext(UserEventViewID) as DirectDeliveryMainContext;

                // We need to set the paperless flag to backend context if flag is true.
                if (isPaperlessDelivery)
                {
                    directDeliveryMainContext.isPaperLessDelivery = true;
                    // For paperless trips the info button leaves the screen with the Rspexit
                    // result code.
                    btnInfo.Visibility = ViewStates.Visible;
                    btnInfo.Click += (s, e) =>
                    {
                        Finish(ProcessFlowConstants.actionResultCode.Rspexit); // handle rspexit
                    };
                }
                // AfterDescendants lets views inside the rows take focus first; the list itself
                // takes focus only when none of them wants it.
                tvDeliveryNumber.Text = directDeliveryMainContext.DeliveryNumber;

                expListView.DescendantFocusability = DescendantFocusability.AfterDescendants;
                DisplayCounters();
                FnClickEvents();

                fabManualAdd.Click += (s, e) =>
                {
                    // The button acts on the expanded group: group 0 opens the ICC entry dialog
                    // and group 1 opens the non-ICC entry dialog. If neither group is expanded
                    // nothing happens, and FnClickEvents disables the button on collapse anyway.
                    if (expListView.IsGroupExpanded(0))
                    {
                        // Scanning is deregistered so that barcodes read while the dialog is open
                        // do not reach the main list. The OnFinished handler registers it again.
                        DeregisterForBarcodes();
                        // An existing dialog with the same tag is reused instead of a second one
                        // being created.
                        EnterIccFragment dialog = (EnterIccFragment)FragmentManager.FindFragmentByTag("EnterIccFragment");
                        if (dialog == null)
                        {
                            dialog = EnterIccFragment.Create(this);
                            dialog.Cancelable = false;
                        }                        
                        dialog.Show(FragmentManager, "EnterIccFragment");
                        dialog.OnFinished += (c, d) =>
                        {
                            RegisterForBarcodes();
                        };
                    }
                    else if (expListView.IsGroupExpanded(1))
                    {
                        // Calling OnPause directly detaches Default_OnProgressUpdate from the
                        // controller while the non-ICC dialog is open. The Cancel branch for the
                        // manual non-ICC dialog in ProcessFragmentResult calls OnResume to attach
                        // it again.
                        OnPause();
                        DeregisterForBarcodes();
                        EnterNonIccFragment dialog = (EnterNonIccFragment)FragmentManager.FindFragmentByTag("EnterNonIccFragment");
                        if (dialog == null)
                        {
                            dialog = EnterNonIccFragment.Create(this);
                            dialog.Cancelable = false;
                        }                        
                        dialog.Show(FragmentManager, "EnterNonIccFragment");
                        dialog.OnFinished += (f, g) =>
                        {
                            RegisterForBarcodes();
                        };
                    }
                };

                btnComplaint.Click += BtnComplaint_Click;
                btnDelete.Click += async (s, e) =>
                {
                    // The adapter's current selection is sent, and the controller decides which
                    // items are deleted.
                    ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.DELETE_ITEM, listAdapter.SelectedItems));
                };

                // The burger menu is built before the adapter, since it only needs navigationView
                // and toggleFullEmptyStatus.
                AddMenuItem();

                listAdapter = new DeliveryExpandableListAdapterGenFive(this, this, listDataHeader, directDeliveryMainContext.ReasonCodes);
                // A should_be_synchronized value of 1 is taken as "all barcodes resolved". Any
                // other value, including 0, means unresolved. The same mapping is recomputed after
                // GetSerial and ReloadUI results.
                listAdapter.IsAllBarcodeResolved = directDeliveryMainContext.Delivery.RawDeliveryData.should_be_synchronized == 1 ? true : false;

                expListView.SetAdapter(listAdapter);

                // Supply is the default tab. Return opens first only when no supply is planned and
                // some return is. Example: supply planned 0 and return planned 5 opens the return
                // tab; 0 and 0 opens supply.
                if (directDeliveryMainContext.Delivery.SupplyQuantityPlanned > 0 || directDeliveryMainContext.Delivery.ReturnQuantityPlanned == 0)
                {
                    await SwitchToSupplyTab();
                }
                else
                {
                    await SwitchToReturnTab();
                }

                // now we need to check if we are returning from a cancel on the finalize screen and if so jump directly there.
                var finalizePending = GetController().GetContext(Contexts.FINALIZE_SCREEN_PENDING);
                // Convert.ToBoolean accepts the stored flag as a boxed bool. The flag is reset to
                // false before the switch, so the jump happens once per pending request.
                if (finalizePending != null && Convert.ToBoolean(finalizePending))
                {
                    GetController().SetContext(Contexts.FINALIZE_SCREEN_PENDING, false);
                    await SwitchToFinalizeTab();
                }
                // A saved tab is applied after the pending finalize check and wins over it.
                // Example: pending finalize together with SCREEN_TAB set to STATE_SUPPLY ends on
                // supply. The key is cleared so the next OnCreate falls back to the default
                // choice.
                var tabToActivate = GetController().GetContext(Contexts.SCREEN_TAB);
                if (tabToActivate != null)
                {
                    if ((DirectDeliveryController.ScreenTabs)tabToActivate == DirectDeliveryController.ScreenTabs.STATE_SUPPLY)
                    {
                        await SwitchToSupplyTab();
                    }
                    else if ((DirectDeliveryController.ScreenTabs)tabToActivate == DirectDeliveryController.ScreenTabs.STATE_RETURN)
                    {
                        await SwitchToReturnTab();
                    }
                    else if ((DirectDeliveryController.ScreenTabs)tabToActivate == DirectDeliveryController.ScreenTabs.STATE_FINALIZE)
                    {
                        await SwitchToFinalizeTab();
                    }
                    GetController().SetContext(Contexts.SCREEN_TAB, null);
                }
            }
            catch (Exception exp)
            {
                NGLog.Logger().Error(exp, "Exception");
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Subscribing on resume and unsubscribing on pause keeps exactly one progress handler
            // attached while the screen is in front. Each += must be matched by a -=, or the
            // handler would run twice.
            GetController().OnProgressUpdate += Default_OnProgressUpdate;
        }

        protected override void OnPause()
        {
            base.OnPause();
            GetController().OnProgressUpdate -= Default_OnProgressUpdate;
        }
        
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // The group indicator is placed at the right edge: left bound = Right − 100 px,
                // right bound = Width. Example: a list at Right 720 and Width 720 gets bounds 620
                // to 720. This runs on focus change because the list has no size yet in OnCreate.
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            }
            catch (Exception exp)
            {
                NGLog.Logger().Error(exp, "Exception");
            }
        }

        /// <summary>
        /// The controller decides first and sets ActiveScreenTab. Only on Success is the UI
        /// redrawn; any other result is handed to ProcessControllerResult and the current tab
        /// stays. Unlike the supply switch, the complaint reason selection is kept here.
        /// </summary>
        private async Task SwitchToReturnTab()
        {
            LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.SHOW_RETURN_TAB, null).ConfigureAwait(true);
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                CancelEditMode();
                // Initially set buttons visibility to gone
                signFragment?.OnHiddenChanged(true); // need to reset the signature pad and progress bar
                // Restores the list, bottom bar and add button that the finalize tab hides.
                HideControls(false);
                // These three read ActiveScreenTab, which the controller has just set to
                // STATE_RETURN.
                SetBackgroundColor(directDeliveryMainContext.ActiveScreenTab);
                AdjustTabs(directDeliveryMainContext.ActiveScreenTab);
                AdjustControls(directDeliveryMainContext.ActiveScreenTab);
                DisplayCounters();
                // Only items whose is_return equals Yes are loaded; a null is_return is compared
                // as its default value. The second argument is true here because the tab is now
                // return.
                await listAdapter.LoadItems(directDeliveryMainContext.Delivery.RawDeliveryData.DeliveryItemActual.Select(a => a).Where(b => (b.is_return.GetValueOrDefault() == (int)Constants.MaterialTypeIsReturnValue.Yes)), directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN).ConfigureAwait(true);
                listAdapter.NotifyDataSetChanged();
                ExpandSection();
                tvMode.Visibility = ViewStates.Visible;
                tvMode.Text = Resources.GetString(Resource.String.non_delivery_container_empties);
                // The full/empty menu item is shown again on return, having been hidden by the
                // finalize tab. It exists only when toggleFullEmptyStatus is true.
                if (toggleFullEmptyStatus) { navigationView.Menu.FindItem(Resource.Id.setReturnType).SetVisible(true); }
                SetReasonCodeMenuVisibility(true);
                // A value of -1 means no complaint reason is selected, so the label is hidden.
                if (directDeliveryMainContext.selectedComplaintReasonCodeId == -1)
                {
                    tvSlectedReasonCode.Visibility = ViewStates.Invisible;
                }
                else
                {
                    tvSlectedReasonCode.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                ProcessControllerResult(result);
            }
        }

        /// <summary>
        /// On finalize only the fragment area and, with signature capture, print preview are turned
        /// on; the list and buttons are hidden by HideControls(true) in DisplayFinalizetab. On any
        /// other tab everything the finalize tab hid is restored, and print preview is hidden.
        /// </summary>
        private void AdjustControls(DirectDeliveryController.ScreenTabs activeScreenTab)
        {
            if (activeScreenTab == DirectDeliveryController.ScreenTabs.STATE_FINALIZE)
            {
                btnPrintPreview.Visibility = directDeliveryMainContext.IsSignatureCapturingEnabled ? ViewStates.Visible : ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.fragmentlayout).Visibility = ViewStates.Visible;
            }
            else
            {
                FindViewById<LinearLayout>(Resource.Id.fragmentlayout).Visibility = ViewStates.Invisible;
                FindViewById<RelativeLayout>(Resource.Id.ExandListviewBg).Visibility = ViewStates.Visible;
                expListView.Visibility = ViewStates.Visible;
                btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                fabManualAdd.Visibility = ViewStates.Visible;
                btnBottomLayout.Visibility = ViewStates.Visible;
                btnScan.Enabled = true;
                btnPrintPreview.Visibility = ViewStates.Gone;
            }
        }

        private void DisplayCounters()
        {
            double supplyQuantityPlanned = directDeliveryMainContext.Delivery.SupplyQuantityPlanned;
            double returnQuantityPlanned = directDeliveryMainContext.Delivery.ReturnQuantityPlanned;
            double SupplyQuantityActual = directDeliveryMainContext.Delivery.RawDeliveryData.DeliveryItemActual.Where(w => w.is_return.GetValueOrDefault() == (int)Constants.MaterialTypeIsReturnValue.No).Sum(y => Convert.ToDouble(y.quantity_actual));
            double ReturnQuantityActual = directDeliveryMainContext.Delivery.RawDeliveryData.DeliveryItemActual.Where(w => w.is_return.GetValueOrDefault() == (int)Constants.MaterialTypeIsReturnValue.Yes).Sum(y => Convert.ToDouble(y.quantity_actual));
            tvSupplyCounter.Text = $"{SupplyQuantityActual}/{supplyQuantityPlanned}";
            tvReturnCounter.Text = $"{ReturnQuantityActual}/{returnQuantityPlanned}";
            tvFinalizeCounter.Text = $"{SupplyQuantityActual + ReturnQuantityActual}/{supplyQuantityPlanned + returnQuantityPlanned}";
        }

        /// <summary>
        /// White stays the colour for the finalize tab; supply and return each get their own parsed
        /// colour on the button and label strips.
        /// </summary>
        private void SetBackgroundColor(DirectDeliveryController.ScreenTabs activeScreenTab)
        {
            var backgroundColor = Color.White;
            if (activeScreenTab == DirectDeliveryController.ScreenTabs.STATE_SUPPLY)
            {
                backgroundColor = Color.ParseColor("#66c6ed");
            }
            else if (activeScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN)
            {
                backgroundColor = Color.ParseColor("#f16969");
            }
            lnrLayoutBtn.SetBackgroundColor(backgroundColor);
            lnrLayoutTextView.SetBackgroundColor(backgroundColor);
        }

        /// <summary>
        /// Each tab button shows its "clicked" drawable only when its tab is the active one, so
        /// exactly one of the three is highlighted.
        /// </summary>
        private void AdjustTabs(DirectDeliveryController.ScreenTabs activeScreenTab)
        {
            var imageId1 = activeScreenTab == DirectDeliveryController.ScreenTabs.STATE_SUPPLY ? Resource.Drawable.clickedturnsupplytabicon : Resource.Drawable.supplybtn;
            var imageId2 = activeScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN ? Resource.Drawable.clickedreturntabicon : Resource.Drawable.returnbtn;
            var imageId3 = activeScreenTab == DirectDeliveryController.ScreenTabs.STATE_FINALIZE ? Resource.Drawable.clickedturnfinalizetabicon : Resource.Drawable.finalizebtn;
            btnSupply.SetImageResource(imageId1);
            btnReturn.SetImageResource(imageId2);
            btnFinalize.SetImageResource(imageId3);
        }
        
        /// <summary>
        /// Works like SwitchToReturnTab, except that it also clears the complaint reason selection,
        /// hides the complaint button and reason label, and hides the reason code menu item, since
        /// complaints apply only to returns.
        /// </summary>
        private async Task SwitchToSupplyTab()
        {
            LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.SHOW_SUPPLY_TAB, null).ConfigureAwait(true);
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                CancelEditMode();
                ResetComplaintReasonCode();
                // Initially set buttons visibility to gone
                signFragment?.OnHiddenChanged(true); // need to reset the signature pad and progress bar
                HideControls(false);
                SetBackgroundColor(directDeliveryMainContext.ActiveScreenTab);
                AdjustTabs(directDeliveryMainContext.ActiveScreenTab);
                AdjustControls(directDeliveryMainContext.ActiveScreenTab);
                DisplayCounters();
                btnComplaint.Visibility = ViewStates.Gone;
                expListView.Visibility = ViewStates.Visible;
                btnBottomLayout.Visibility = ViewStates.Visible;
                btnScan.Enabled = true;
                btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                fabManualAdd.Visibility = ViewStates.Visible;
                // Loads the non-return items. The second argument is false here, because after a
                // successful switch the active tab is supply.
                await listAdapter.LoadItems(directDeliveryMainContext.Delivery.RawDeliveryData.DeliveryItemActual.Select(a => a).Where(b => (b.is_return.GetValueOrDefault() == (int)Constants.MaterialTypeIsReturnValue.No)), directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN).ConfigureAwait(true);
                listAdapter.NotifyDataSetChanged();
                ExpandSection();
                tvMode.Visibility = ViewStates.Visible;
                tvMode.Text = Resources.GetString(Resource.String.delivery_contains_empties);
                tvSlectedReasonCode.Visibility = ViewStates.Invisible;
                if (toggleFullEmptyStatus) { navigationView.Menu.FindItem(Resource.Id.setReturnType).SetVisible(true); }
                SetReasonCodeMenuVisibility(false);
            }
            else
            {
                ProcessControllerResult(result);
            }
        }
        
        /// <summary>
        /// Called by the list adapter. Edit mode and apply-to-selection are handled here; every
        /// other event goes to the controller. The list is refreshed after any of these paths.
        /// </summary>
        public async Task ProcessUserEvent(int e, Object data)
        {
            if (e == (int)DirectDeliveryMainUserEvents.DISPLAY_BTN_DELETE)
            {
                // For DISPLAY_BTN_DELETE the data must be a bool: true on entering edit mode and
                // false on leaving it.
                bool? state = data as bool?;
                ToggleBtnDeleteVisibility(state.Value);
                ToggleBtnComplaintReasonCodeVisibility(state.Value);
            }
            else if (e == (int)DirectDeliveryMainUserEvents.APPLY_TO_SELECTION)
            {
                EnterReasonCode(ReasonCodeActionType.ApplyToSelection, data as IEnumerable<DeliveryItemActual>);
            }
            else
            {
                ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, e, data).ConfigureAwait(true));
            }
            listAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Dispatches on who (which dialog) and then on what (how it closed). Each handled pair
        /// returns early; any other pair reaches the InvalidOperationException at the end. Example:
        /// the ICC entry dialog reporting a what other than Ok or Cancel throws.
        /// </summary>
        public async Task ProcessFragmentResult(int who, int what, object data)
        {
            if (who == (int)FragmentOwners.EnterIccFragment)
            {
                var eicof = data as LNGFragmentResultPack;
                if (what == (int)CommonFragmentResults.Ok)
                {
                    // On success the dialog is dismissed and scanning resumes. On failure the
                    // dialog stays open and the result, such as an error popup, is shown over it.
                    LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.EIF_MATERIAL_SCANNED, eicof.Data).ConfigureAwait(true);
                    if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        eicof.Sender.Dismiss();
                        RegisterForBarcodes();
                    }
                    else
                    {
                        ProcessControllerResult(result);
                    }
                    return;
                }
                else if (what == (int)CommonFragmentResults.Cancel)
                {
                    LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.EIF_DIALOG_CANCELED, eicof.Data).ConfigureAwait(true);
                    if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        eicof.Sender.Dismiss();
                        RegisterForBarcodes();
                    }
                    else
                    {
                        ProcessControllerResult(result);
                    }
                    return;
                }
            }
            else if (who == (int)LNGController.ControllerIDConstants.PacPushController)
            {
                // A number completes the waiting cylinder with its variable volume and adds it;
                // anything else keeps the dialog open. Closing drops the cylinder.
                float volume = 0;
                // Parsed with the invariant culture and NumberStyles.Float, so "1.5" is accepted
                // on any device locale while "1,5" fails. A failed parse shows an error and
                // returns without dismissing, so the user can correct the value.
                if (what == (int)PacPushController.ActionResultCode.VarVolSubmitted
                    && !float.TryParse(Convert.ToString(data), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out volume))
                {
                    ShowPopupOk(Resources.GetString(Resource.String.VarVolErrorMsg));
                    return;
                }
                // Only a successfully parsed submit with an item waiting adds it. Any other what,
                // such as a close, skips straight to the cleanup below.
                if (what == (int)PacPushController.ActionResultCode.VarVolSubmitted && varVolItem != null)
                {
                    varVolItem.variable_volume = volume;
                    varVolItem.isVariableVolume = true;
                    // The item is added to the delivery model directly here, with the paperless
                    // flag passed along.
                    directDeliveryMainContext.Delivery.AddItem(varVolItem, directDeliveryMainContext.isPaperLessDelivery);
                    // Shown and counted as an added cylinder is.
                    ProcessControllerResult(new LNGControllerResult { Result = LNGControllerResult.ResultCode.Success, Data = varVolItem });
                }
                // Cleared for every outcome except a failed parse, so a stale item cannot be added
                // by a later submit.
                varVolItem = null;
                (FragmentManager.FindFragmentByTag("varVolDialog") as DialogFragment)?.Dismiss();
                RegisterForBarcodes();
                return;
            }
            else if (who == (int)FragmentOwners.EnterNonIccFragment)
            {
                var nicf = data as LNGFragmentResultPack;
                if (what == (int)CommonFragmentResults.Ok)
                {
                    LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.NIF_MATERIAL_SCANNED, nicf.Data).ConfigureAwait(true);
                    if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        nicf.Sender.Dismiss();
                        RegisterForBarcodes();
                    }
                    else
                    {
                        ProcessControllerResult(result);
                    }
                    return;
                }
                else if (what == (int)CommonFragmentResults.Cancel)
                {
                    LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.NIF_DIALOG_CANCELED, nicf.Data).ConfigureAwait(true);
                    if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        nicf.Sender.Dismiss();
                        RegisterForBarcodes();
                    }
                    else
                    {
                        ProcessControllerResult(result);
                    }
                    return;
                }
            }
            else if (who == (int)FragmentOwners.EnterNonIccManuallyFragment)
            {
                var niccm = data as LNGFragmentResultPack;
                if (what == (int)CommonFragmentResults.Ok)
                {
                    try
                    {
                        // The manual entry dialogs are dismissed before the controller call,
                        // unlike the entry dialogs above. Any exception becomes an error result
                        // showing the invalid barcode message.
                        niccm.Sender.Dismiss();
                        LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.NIC_MAT_BARCODE_CONFIRMED, niccm.Data).ConfigureAwait(true);
                        ProcessControllerResult(result);
                        RegisterForBarcodes();
                    }
                    catch (Exception exp)
                    {
                        NGLog.Logger().Error(exp, "Exception while processing non ICC manual entry!");
                        string message = Resources.GetString(Resource.String.general_barcode_invalid);
                        ProcessControllerResult(new LNGControllerResult { Result = LNGControllerResult.ResultCode.Error, Data = message });
                    }
                    return;
                }
                else if (what == (int)CommonFragmentResults.Cancel)
                {
                    // Calling OnResume directly reattaches Default_OnProgressUpdate.
                    OnResume();
                    niccm.Sender.Dismiss();
                    RegisterForBarcodes();
                    return;
                }
            }
            else if (who == (int)FragmentOwners.EnterIccManuallyFragment)
            {
                var icc = data as LNGFragmentResultPack;
                if (what == (int)CommonFragmentResults.Ok)
                {
                    try
                    {
                        icc.Sender.Dismiss();
                        LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.IIF_MAT_BARCODE_CONFIRMED, icc.Data).ConfigureAwait(true);
                        ProcessControllerResult(result);
                        RegisterForBarcodes();
                    }
                    catch (Exception exp)
                    {
                        NGLog.Logger().Error(exp, "Exception while processing ICC manual entry!");
                        string message = Resources.GetString(Resource.String.general_barcode_invalid);
                        ProcessControllerResult(new LNGControllerResult { Result = LNGControllerResult.ResultCode.Error, Data = message });
                    }
                    return;
                }
                else if (what == (int)CommonFragmentResults.Cancel)
                {
                    icc.Sender.Dismiss();
                    RegisterForBarcodes();
                    return;
                }
            }
            else if (who == (int)FragmentOwners.FinalizeDeliveryFragment && what == (int)CommonFragmentResults.Ok)
            {
                FinalizeDeliveryFragmentResult ffr = data as FinalizeDeliveryFragmentResult;
                // let process flow over split up on multiple events the flow logic is getting unreadable
                DirectDeliveryMainResultContainer dr = new DirectDeliveryMainResultContainer(ffr.SignorName, ffr.Signature);
                // Validation of signer name and signature runs first and synchronously. The
                // progress bar is shown whatever the outcome and hidden before the result is
                // processed.
                LNGControllerResult result = GetController().ValidateUserInput((int)Constants.DirectDeliveryViews.FinalizeView, dr);
                ShowProgressBar(ref defaultProgressDialog, Resources.GetString(Resource.String.busyDialogFinalizing));
                if (result.Result == LNGControllerResult.ResultCode.Success)
                {
                    // The finalize event runs on a thread pool task that blocks on .Result, so the
                    // UI thread stays free while the progress bar is up. The await resumes on the
                    // UI thread and result holds the finalize outcome when validation succeeded.
                    Task t = new Task(() => result = GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.PROCESS_FINALIZE, dr).Result);
                    t.Start();
                    await t.ConfigureAwait(true);
                }
                HideProgressBar(defaultProgressDialog);
                ProcessControllerResult(result);
                return;
            }
            throw new InvalidOperationException($"Unexpected fragment result event from fragment {(data as LNGFragmentResultPack).Sender.ToString()} who = {who} what = {what}");
        }

        /// <summary>
        /// No dialog data is served by this screen; any caller gets NotSupportedException.
        /// </summary>
        public Task<object> RequestData(int who, int what, object data)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs controller validation on a thread pool thread and only for the manual non-ICC
        /// dialog. It returns result.Data on success and null otherwise. Failures are shown through
        /// RunOnUiThread because this code is not on the UI thread.
        /// </summary>
        public Task<object> ValidateUserInput(int who, int what, object data)
        {
            return Task.Run(() =>
            {
                if (who == (int)FragmentOwners.EnterNonIccManuallyFragment)
                {
                    LNGControllerResult result = GetController().ValidateUserInput((int)Constants.DirectDeliveryViews.EnterNonICCView, data);
                    if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        return result.Data;
                    }
                    else
                    {
                        RunOnUiThread(() => ProcessControllerResult(result));
                    }
                }
                return null;
            });
        }
        
        private async Task SwitchToFinalizeTab()
        {
            // The controller gets the current resolved state so it can refuse or question the
            // switch. A ShowQuestion or GetSerial answer comes back through
            // ProcessControllerResult.
            var constraints = new Dictionary<string, object>() {{"Mode", "Barcode"}, {"IsAllBarcodeResolved", listAdapter.IsAllBarcodeResolved }};
            LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.SHOW_FINALIZE_TAB, constraints).ConfigureAwait(true);
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                signFragment?.OnHiddenChanged(true); // Initially set buttons visibility to gone
                tvMode.Visibility = ViewStates.Invisible;
                CancelEditMode();
                ResetComplaintReasonCode();
                DisplayFinalizetab();
            }
            else
            {
                ProcessControllerResult(result);
            }
        }

        /// <summary>
        /// Builds a new signature fragment on each call and swaps it into the fragment area, adding
        /// a back stack entry each time. It is also called straight from serial material results
        /// without asking the controller for a tab switch.
        /// </summary>
        private void DisplayFinalizetab()
        {
            AdjustTabs(directDeliveryMainContext.ActiveScreenTab);
            AdjustControls(directDeliveryMainContext.ActiveScreenTab);
            SetBackgroundColor(directDeliveryMainContext.ActiveScreenTab);
            SetReasonCodeMenuVisibility(false);
            // The full/empty item is hidden on finalize. The flag check is needed because the item
            // exists only when toggleFullEmptyStatus is true.
            if (toggleFullEmptyStatus) { navigationView.Menu.FindItem(Resource.Id.setReturnType).SetVisible(false); }
            tvMode.Visibility = ViewStates.Invisible;
            finalLayout = FindViewById<LinearLayout>(Resource.Id.fragmentlayout);
            finalLayout.Visibility = ViewStates.Visible;

            // To create instance of the fragment.
            var transaction = FragmentManager.BeginTransaction();
            signFragment = FinalizeDeliveryFragment.Create(this, directDeliveryMainContext);
            transaction.Replace(Resource.Id.fragmentlayout, signFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
            // Runs last so the list, bottom bar and add button are hidden after AdjustControls has
            // set up the finalize area.
            HideControls(true);
        }

        /// <summary>
        /// Chooses which group to open after a tab loads: the ICC group (0) by default, and the
        /// non-ICC group (1) only when the tab has no ICC quantity and some non-ICC quantity.
        /// Example: supply ICC 0 and non-ICC 3 opens group 1. It throws on the finalize tab, so
        /// callers use it only after a supply or return switch.
        /// </summary>
        private void ExpandSection()
        {
            int section = 0;
            if (directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_SUPPLY)
            {
                if (directDeliveryMainContext.Delivery.SupplyICCQuantityActual == 0 && directDeliveryMainContext.Delivery.SupplyNonICCQuantityActual > 0)
                {
                    section = 1;
                }
            }
            else if (directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN)
            {
                if (directDeliveryMainContext.Delivery.ReturnICCQuantityActual == 0 && directDeliveryMainContext.Delivery.ReturnNonICCQuantityActual > 0)
                {
                    section = 1;
                }
            }
            else
            {
                throw new InvalidOperationException("Cannot expand section in finalize state!");
            }
            // Expanding raises GroupExpand, which collapses the other group and stores this
            // position in the controller context.
            expListView.ExpandGroup(section);
        }

        /// <summary>
        /// The menu is cleared first so rebuilding it does not duplicate items. The third argument
        /// of each Add is the item's order, taken from BurgerMenuList.
        /// </summary>
        private void AddMenuItem()
        {
            navigationView.Menu.Clear();

            int menuItemColor = Resource.Drawable.ic_delivery_img_blank;
            //Serial Number is the menu ID, Index is used by OnbuegerMenuSelected.
            navigationView.Menu.Add(0, Resource.Id.Empty, Convert.ToInt32(BurgerMenuList.Empty), string.Empty);
            // Added hidden; the SetReasonCodeMenuVisibility call at the end of this method decides
            // whether it shows.
            IMenuItem complaintReason = navigationView.Menu.Add(0, Resource.Id.setComplaintReason, Convert.ToInt32(BurgerMenuList.SetResetComplaintReasonTitle), LNGResourceManager.Instance.GetString("SetComplaintReasonTitle")).SetIcon(menuItemColor).SetVisible(false);

            if (toggleFullEmptyStatus)
            {
                IMenuItem fullEmptyType = navigationView.Menu.Add(0, Resource.Id.setReturnType, Convert.ToInt32(BurgerMenuList.FullEmptyMenuTitle), LNGResourceManager.Instance.GetString("FullEmptyMenuTitle")).SetIcon(menuItemColor);
            }
            IMenuItem printerConfiguration = navigationView.Menu.Add(0,Resource.Id.printer,Convert.ToInt32(BurgerMenuList.PrinterConfiguration), LNGResourceManager.Instance.GetString("ConfigurePrinterMenuTitle")).SetIcon(menuItemColor);

            if (ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
            {
                IMenuItem printLayout = navigationView.Menu.Add(0, Resource.Id.selectPrintlayout, Convert.ToInt32(BurgerMenuList.SelectPrintLayout), LNGResourceManager.Instance.GetString("PreferedLayoutTitle")).SetIcon(menuItemColor);
            }
            if (!isPaperlessDelivery)
            {
                IMenuItem cancelDeliveryItem = navigationView.Menu.Add(0, Resource.Id.cancelDelivery, Convert.ToInt32(BurgerMenuList.CancelDelivery), LNGResourceManager.Instance.GetString("CancelDelivery")).SetIcon(menuItemColor);
            }
            if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
            {
                navigationView.Menu.Add(0, Resource.Id.getSerial, Convert.ToInt32(BurgerMenuList.GetSerialMaterialCall), LNGResourceManager.Instance.GetString("GetSerialMaterialCall")).SetIcon(menuItemColor);
            }
            IMenuItem aboutItem = navigationView.Menu.Add(0, Resource.Id.about, Convert.ToInt32(BurgerMenuList.About), LNGResourceManager.Instance.GetString("About")).SetIcon(menuItemColor);

            CreateDividerLineBetweenMenuItem();
            // A null tint list keeps the icons' own colours instead of tinting them.
            navigationView.ItemIconTintList = null;
            ChangeMenuItemFontSize();
            SetReasonCodeMenuVisibility(true);
        }

        /// <summary>
        /// Re-titles each item with the enlarged span text. The blank first item is skipped because
        /// its title is empty.
        /// </summary>
        private void ChangeMenuItemFontSize()
        {
            for (int i = 0; i < navigationView.Menu.Size(); i++)
            {
                var item = navigationView.Menu.GetItem(i);
                string title = Convert.ToString(navigationView.Menu.GetItem(i).TitleFormatted);
                if (!string.IsNullOrEmpty(title))
                {
                    item.SetTitle(FormateTextforBurgerMenu(title));
                }
            }

        }

        /// <summary>
        /// Both spans cover the whole text, and RelativeSizeSpan 1.2 draws it at 120 % of the
        /// normal size.
        /// </summary>
        private SpannableString FormateTextforBurgerMenu(string menuItemText)
        {
            SpannableString s = new SpannableString(menuItemText);
            s.SetSpan(new CustomTypefaceSpan(string.Empty), 0, s.Length(), SpanTypes.InclusiveExclusive);
            s.SetSpan(new RelativeSizeSpan(1.2f), 0, s.Length(), SpanTypes.InclusiveExclusive);
            return s;
        }

        private void ClearSelectedComplaintReasonCodeId()
        {
            // The value -1 is the "no complaint reason" marker that SwitchToReturnTab checks.
            directDeliveryMainContext.selectedComplaintReasonCodeId = -1;
            tvSlectedReasonCode.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Makes the two groups behave as an accordion and disables manual add while no group is
        /// open. The local fabManualAdd looks up the same view id as the field.
        /// </summary>
        private void FnClickEvents()
        {
            FloatingActionButton fabManualAdd = FindViewById<FloatingActionButton>(Resource.Id.fab);

            expListView.GroupExpand += (sender, e) =>
            {
                // Expanding group 0 collapses 1; expanding any other group collapses 0. If the
                // other group was open, its collapse raises GroupCollapse and disables the button,
                // so the Enabled assignments below must stay after this line.
                expListView.CollapseGroup(e.GroupPosition == 0 ? 1 : 0);
                btnScan.Enabled = true;
                fabManualAdd.Enabled = true;
                if (e.GroupPosition == 1)
                {
                    // The indicator drawable follows the open group: one drawable for the non-ICC
                    // group and another for the ICC group.
                    expListView.SetGroupIndicator(Resources.GetDrawable(Resource.Drawable.ddcdownliststate));
                }
                else
                {
                    expListView.SetGroupIndicator(Resources.GetDrawable(Resource.Drawable.ddcupliststate));
                }
            };

            // With both groups closed the add button has no group to add to, so it is disabled.
            expListView.GroupCollapse += (sender, e) => { fabManualAdd.Enabled = false; };
        }

        /// <summary>
        /// Leaves edit mode only if the adapter is in it, and hides the delete and complaint
        /// buttons that edit mode showed.
        /// </summary>
        private void CancelEditMode()
        {
            if (listAdapter.EditMode)
            {
                listAdapter.OnBackPressed();
                ToggleBtnDeleteVisibility(false);
                ToggleBtnComplaintReasonCodeVisibility(false);
            }
        }

        /// <summary>
        /// The first back press leaves edit mode; otherwise the controller decides where to
        /// navigate. base.OnBackPressed is not called, so the activity closes only through the
        /// controller's result.
        /// </summary>
        public override async void OnBackPressed()
        {
            if (listAdapter.EditMode)
            {                
                CancelEditMode();
            }
            else
            {
                NGLog.Logger().Information("NAVIGATION BACK");
                ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.NAVIGATE_BACK, null).ConfigureAwait(true));
            }
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // Barcodes may arrive off the UI thread, so handling is posted to it. The stopwatch
            // measures the controller call plus result handling, and the time is logged.
            RunOnUiThread(async () =>
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.BARCODE, barcode).ConfigureAwait(true);
                ProcessControllerResult(result);
                sw.Stop();
                NGLog.Logger().Information($"Scanning barcode  took {sw.ElapsedMilliseconds} msec");
            });
        }

        /// <summary>
        /// The central handler for controller results. On Success it branches on Data type and
        /// Owner; otherwise it branches on the result code. Anything not handled here goes to the
        /// base class. ContinueWithBarcodeScanning runs after each branch.
        /// </summary>
        protected async override void ProcessControllerResult(LNGControllerResult result)
        {
            NGLog.Logger().Information($"Processing Controller result: Code=[{result.Result}] Owner=[{result.Owner}] Data=[{result.Data}]");
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                if (result.Owner == "AcceptUnknownMaterial" || result.Owner == "EnterNonICCAcceptUnknown")
                {
                    // These two owners ask the controller to mark serial material as not required.
                    // The new result is fed back through this same method.
                    ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.SERIAL_MATERIAL_NOT_REQUIRED, result.Owner).ConfigureAwait(true));
                }
                else if (result.Data is DeliveryItemActual)
                {
                    var actualItem = result.Data as DeliveryItemActual;

                    await listAdapter.AddItem(actualItem).ConfigureAwait(true);
                    if (actualItem.material_number == "UNKNOWN")
                    {
                        isUnknown = true;
                    }
                    // here we need to check whether the new material belongs to an already expanded list
                    listAdapter.IsAllBarcodeResolved = false;
                    int groupListIndex = 0;
                    // An item with no barcode belongs to the non-ICC group. Example: an item with
                    // an empty barcode opens group 1, which collapses group 0.
                    if (string.IsNullOrEmpty(actualItem.barcode))
                    {
                        groupListIndex = 1;
                    }
                    if (!expListView.IsGroupExpanded(groupListIndex))
                    {
                        expListView.ExpandGroup(groupListIndex);
                    }

                    DisplayCounters();

                    int garbage_collection_migh_be_required_after_items = 100;
                    // Forces an optimized, non-blocking full collection each time the item count
                    // is a multiple of 100. Example: the 200th item gives 200 % 100 = 0 and
                    // triggers it; the 201st does not.
                    if ((directDeliveryMainContext.Delivery.RawDeliveryData.DeliveryItemActual.Count % garbage_collection_migh_be_required_after_items) == 0)
                    {
                        GC.Collect(2, GCCollectionMode.Optimized, false);
                        NGLog.Logger().Information("Garbage collection call to clear unused objects");
                    }
                }
                else if (result.Owner == "PrintAnswerNo")
                {
                    // The receiver name held by the base class's signModel is cleared before the
                    // screen closes.
                    signModel.ReceiverName[0] = string.Empty;
                    if (isPaperlessDelivery)
                    {
                        Finish(ProcessFlowConstants.actionResultCode.Success);
                    }
                    else
                    {
                        Finish(ProcessFlowConstants.actionResultCode.Success);
                    }
                }
                else if (result.Owner != null && result.Owner.Equals("IsPaperLessDelivery"))
                {
                    signModel.ReceiverName[0] = string.Empty;
                    // The paperless flow goes back to the trip schedule on FORWARD with the flag.
                    LNGActivityResultBundle paperlessBundle = LNGActivityResultBundle.Create();
                    // bool.ToString yields "True", so the flag is passed as that text.
                    paperlessBundle["IsPaperLessDelivery"] = true.ToString();
                    Finish(ProcessFlowConstants.actionResultCode.FORWARD, paperlessBundle);
                }
                else if (result.Owner != null && result.Owner.Equals("PrintPreview"))
                {
                    // Data must be a dictionary with a RenderedText entry. The text is stored
                    // under WATERMARK_TEXT before the screen finishes with WatermarkResult.
                    var watermarkInfo = result.Data as Dictionary<string, object>;
                    GetController().SetContext(Contexts.WATERMARK_TEXT, Convert.ToString(watermarkInfo["RenderedText"]));
                    Finish(ProcessFlowConstants.actionResultCode.WatermarkResult);
                }
                else if (result.Owner == "GetSerialAnswerNo")
                {
                    DisplayFinalizetab();
                }
                else if (result.Owner != null && result.Owner.Equals("ProcessTempTag"))
                {
                    var taginput = result.Data as Dictionary<string, object>;
                    // Data must hold Barcode and IsScanned; IsScanned is passed on as 1 or 0.
                    DisplayAddMaterialPopup(taginput["Barcode"] as string, Convert.ToBoolean(taginput["IsScanned"]) ? 1 : 0);
                }
                else if (result.Owner != null && result.Owner.Equals("SwitchToFinaliseTab"))
                {
                    await SwitchToFinalizeTab();
                }
                else
                {
                    base.ProcessControllerResult(result);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.EnterBatchnumber)  // First time user scans barcode. 
            {
                EnterBatchNumber(result.Data as DeliveryItemActual);
            }
            else if (result.Result == LNGControllerResult.ResultCode.EnterReasoncode)
            {
                // The controller asks for a reason code for these items; the picker applies it to
                // them.
                EnterReasonCode(ReasonCodeActionType.ApplyToSelection, result.Data as IEnumerable<DeliveryItemActual>);
            }
            else if (result.Result == LNGControllerResult.ResultCode.VariableVol)
            {
                ProcessVariableVolume(result.Data as DeliveryItemActual);
            }
            else
            {
                if (result.Result == LNGControllerResult.ResultCode.GetSerial)
                {
                    // For GetSerial results the owner decides what follows: finalize, supply, a
                    // failure popup, or the yes/no serial question.
                    if (result.Owner != null && result.Owner.Equals("SwitchToFinaliseTab"))
                    {
                        // IsAllBarcodeResolved is recomputed from should_be_synchronized, and
                        // isUnknown is set to its inverse. Example: a value of 0 makes resolved
                        // false and isUnknown true, so the get-serial menu item keeps offering the
                        // call.
                        listAdapter.IsAllBarcodeResolved = directDeliveryMainContext.Delivery.RawDeliveryData.should_be_synchronized == 1 ? true : false;
                        DisplayFinalizetab();
                        // We need to enable the ACTION button in Print preview ACTION: ProcessControllerResult.cs
                        if (listAdapter.IsAllBarcodeResolved)
                        {
                            isUnknown = false;
                        }
                        else
                        {
                            isUnknown = true;
                        }

                    }
                    else if (result.Owner != null && result.Owner.Equals("SwitchToSupplyTab"))
                    {
                        listAdapter.IsAllBarcodeResolved = directDeliveryMainContext.Delivery.RawDeliveryData.should_be_synchronized == 1 ? true : false;
                        await SwitchToSupplyTab();                      
                        // We need to enable the ACTION button in Print preview ACTION: ProcessControllerResult.cs
                        if (listAdapter.IsAllBarcodeResolved)
                        {
                            isUnknown = false;
                        }
                        else
                        {
                            isUnknown = true;
                        }
                    }
                    else if (result.Owner != null && result.Owner.Equals("FailureInSerialMaterial"))
                    {
                        AlertDialog dialog = null;
                        // The lambda reads dialog only when the popup's button is tapped, by which
                        // time the assignment has completed.
                        dialog = ShowPopupOk(result.Data as string, (s, e) => { DismissDialog(dialog); DisplayFinalizetab(); });
                    }
                    else
                    {
                        // Any other GetSerial owner gets the yes/no question, whose answer is sent
                        // back to the controller.
                        ProcessSerialMaterial(result);
                    }
                }
                else if (result.Result == LNGControllerResult.ResultCode.ReloadUI)
                {
                    // Check if the backend has configured to show finalize button.
                    listAdapter.IsAllBarcodeResolved = directDeliveryMainContext.Delivery.RawDeliveryData.should_be_synchronized == 1 ? true : false;

                    // We need to enable the ACTION button in Print preview ACTION: ProcessControllerResult.cs
                    if (listAdapter.IsAllBarcodeResolved)
                    {
                        isUnknown = false;
                    }
                    else
                    {
                        isUnknown = true;
                    }
                    // BackendHandled will have the error message of the error occured while backend actions DD_2, DD_3
                    if (result.Data != null)
                    {
                        // When present, Data is read as a dictionary. A non-empty
                        // ExpiredCylinderBarcodes string is formatted into the expiry error popup
                        // before the list reloads.
                        Dictionary<string, object> msgobject = result.Data as Dictionary<string, object>;
                        if (msgobject.ContainsKey("ExpiredCylinderBarcodes"))
                        {
                            string barList = msgobject["ExpiredCylinderBarcodes"] as string;
                            if (!string.IsNullOrEmpty(barList))
                            {
                                ShowPopupOk(string.Format(Resources.GetString(Resource.String.expiryDateErr), barList));

                            }

                        }
                    }
                    await ReloadUI();
                }
                else if (result.Result == LNGControllerResult.ResultCode.WarningFromController)
                {
                    // This warning shows only the message, without reloading the list or playing
                    // the warning sound.
                    if (result.Owner == "UnknownBarcodeExists")
                    {
                        ShowPopupOk(Convert.ToString(result.Data));
                    }
                    else
                    {
                        await ReloadUI();
                        CommonBase.playRumble(CommonBase.Sound.warning); // play sound warning
                        ShowPopupOk(Convert.ToString(result.Data));
                    }
                }
                else if (result.Result == LNGControllerResult.ResultCode.Error)
                {
                    CommonBase.playRumble(CommonBase.Sound.warning); // play sound warning
                    ShowPopupOk(Convert.ToString(result.Data));
                }
                else if (result.Result == LNGControllerResult.ResultCode.ShowQuestion)
                {
                    if (result.Owner != null && result.Owner.Equals("SwitchToFinaliseTab"))
                    {
                        // Yes switches to the finalize tab; No reloads the current list.
                        ShowPopupYesNo(result.Data as string, async (s, e) => await SwitchToFinalizeTab(), async (s, e) => await ReloadUI());
                    }
                    else
                    {
                        base.ProcessControllerResult(result);
                    }
                }
                else
                {
                    base.ProcessControllerResult(result);
                }
            }
            ContinueWithBarcodeScanning();
        }
        
        /// <summary>
        /// Reloads the active tab's items from the delivery data. On the finalize tab no list is
        /// loaded, but counters and the adapter are still refreshed.
        /// </summary>
        private async Task ReloadUI()
        {
            CancelEditMode();
            if (directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN)
            {
                await listAdapter.LoadItems(directDeliveryMainContext.Delivery.RawDeliveryData.DeliveryItemActual.Select(a => a).Where(b => (b.is_return.GetValueOrDefault() == (int)Constants.MaterialTypeIsReturnValue.Yes)), true).ConfigureAwait(true);
            }
            else if (directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_SUPPLY)
            {
                await listAdapter.LoadItems(directDeliveryMainContext.Delivery.RawDeliveryData.DeliveryItemActual.Select(a => a).Where(b => (b.is_return.GetValueOrDefault() == (int)Constants.MaterialTypeIsReturnValue.No)), false).ConfigureAwait(true);
            }
            // Replacement Material and R.E are getting addes assuely after submuttal, so we should include it in count every time it reloads UI.
            DisplayCounters(); // <-- displaycounter is not updating, hence we are updatinng counters again after loading items
            listAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Asks the yes/no serial question from data.Data. Yes sends GET_SERIAL_YES with the
        /// result's Owner, and the answer comes back through ProcessControllerResult. No only
        /// dismisses on IsImpress backends, and on others also sends GET_SERIAL_NO.
        /// </summary>
        private void ProcessSerialMaterial(LNGControllerResult data)
        {
            LNGControllerResult resultData = data as LNGControllerResult;
            AlertDialog dialog = null;
            dialog = ShowPopupYesNo(resultData.Data as string, async (s, e) => { LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.GET_SERIAL_YES, resultData.Owner).ConfigureAwait(true); ProcessControllerResult(result); },
                async (s, e) =>
                {
                    if (ConfigurationManager.Instance.ConfiguredBackendType.IsImpress)
                    {
                        DismissDialog(dialog);
                    }
                    else
                    {
                        DismissDialog(dialog);
                        LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.GET_SERIAL_NO, resultData.Owner).ConfigureAwait(true);
                        ProcessControllerResult(result);
                    }
                });
            return;
        }

        /// <summary>
        /// Opens the batch entry dialog for an item: the ICC variant when it has a barcode, and the
        /// non-ICC variant with description, quantity and unit when it has none. An existing
        /// Batchdialog is removed first so only one is shown. Scanning is deregistered while it is
        /// open.
        /// </summary>
        private void EnterBatchNumber(DeliveryItemActual item)
        {
            var transaction = FragmentManager.BeginTransaction();
            Fragment dialogBatch = FragmentManager.FindFragmentByTag("Batchdialog");
            if (dialogBatch != null)
            {
                transaction.Remove(dialogBatch);
            }

            transaction.AddToBackStack("Batchdialog");
            LNGFragment batch = null;
            Bundle extras = new Bundle();
            extras.PutString("MaterialNumber", item.material_number);
            extras.PutString("parentDelivery", "DirectDelivery");
            // The is_scanned flag is passed as an int.
            extras.PutInt("isBarcodeScaned", (int)item.is_scanned);
            
            if (!string.IsNullOrEmpty(item.barcode))
            {
                extras.PutString("barcodeEntry", item.barcode);
                extras.PutString("DeliveryNumber", directDeliveryMainContext.DeliveryNumber);
                batch = BatchManagementFragment.NewInstance(extras, directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN, this);
            }
            else
            {
                extras.PutString("barcodeEntry", string.Empty);
                extras.PutString("MaterialDescription", item.material_description);
                extras.PutString("materialQuantity", item.quantity_actual);
                extras.PutString("DeliveryNumber", directDeliveryMainContext.DeliveryNumber);
                extras.PutString("UOM", item.material_uom);
                batch = BatchManagementNICCFragment.NewInstance(extras, directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN, this);
            }
            batch.Cancelable = false;
            batch.Show(transaction, "Batchdialog");
            DeregisterForBarcodes();
        }

        /// <summary>
        /// The batch-managed supply cylinder waiting for its variable volume before it is added.
        /// </summary>
        private DeliveryItemActual varVolItem;

        /// <summary>
        /// The item is stored in varVolItem before the dialog opens. The dialog's answer comes back
        /// through the PacPushController branch of ProcessFragmentResult, which adds the item and
        /// dismisses the varVolDialog tag. If showing the dialog fails, the error is only logged
        /// and varVolItem stays set.
        /// </summary>
        internal void ProcessVariableVolume(DeliveryItemActual item)
        {
            try
            {
                varVolItem = item;
                var transaction = FragmentManager.BeginTransaction();
                Fragment dialogVarVol = FragmentManager.FindFragmentByTag("varVolDialog");
                if (dialogVarVol != null)
                {
                    transaction.Remove(dialogVarVol);
                }

                transaction.AddToBackStack("varVolDialog");
                Bundle extras = new Bundle();
                extras.PutString("material_number", item.material_number);
                extras.PutString("barcodeEntry", item.barcode);
                extras.PutString("parentDelivery", "DirectDelivery");
                extras.PutInt("isBarcodeScaned", (int)item.is_scanned);
                extras.PutString("deliveryNumber", directDeliveryMainContext.DeliveryNumber);
                extras.PutString("UOM", item.material_uom);
                extras.PutBoolean("isTempbarcode", item.isTempBarcode);
                VarVolIccFragment varVolFragment = VarVolIccFragment.Create(this);
                varVolFragment.Cancelable = false;
                varVolFragment.Show(transaction, "varVolDialog");
                DeregisterForBarcodes();
            }
            catch (Exception exp)
            {
                NGLog.Logger().Error(exp, "Exception while trying to display VarVol fragment!");
            }
        }
        
        /// <summary>
        /// Barcode scanning is always enabled for this screen.
        /// </summary>
        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        /// <summary>
        /// Leaves edit mode and resets the signature fragment before handling any menu pick. It
        /// returns true for the ids handled here and false for any other, so the caller can fall
        /// back.
        /// </summary>
        protected override async Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            CancelEditMode();
            signFragment?.OnHiddenChanged(true);

            switch (itemID)
            {
                case Resource.Id.printer: // printer setup
                    ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.PrinterIP, null).ConfigureAwait(true));
                    return true;
                case Resource.Id.about:
                    {
                        var transaction = FragmentManager.BeginTransaction();
                        var prev = FragmentManager.FindFragmentByTag("dialog");
                        if (prev != null)
                        {
                            transaction.Remove(prev);
                        }
                        transaction.AddToBackStack("dailog");

                        var about = AboutDetails.NewInstance(null, true);
                        about.Cancelable = false;
                        about.Show(transaction, "dialog");
                        // The dialog is passed to OnAttachFragment directly after Show.
                        OnAttachFragment(about);
                        return true;
                    }
                case Resource.Id.setReturnType:
                    {
                        ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.ResetFullEmpty, null).ConfigureAwait(true));
                        // After the toggle, the mode label follows the controller's new
                        // EmptyIndicator.
                        tvMode.Text = Resources.GetString(directDeliveryMainContext.EmptyIndicator ? Resource.String.non_delivery_container_empties : Resource.String.delivery_contains_empties);
                        return true;
                    }

                case Resource.Id.cancelDelivery:
                    {
                        ProcessControllerResult(await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.cancelDelivery, null).ConfigureAwait(true));
                        return true;
                    }
                case Resource.Id.setComplaintReason:
                    {
                        // The same menu item alternates between picking a screen-wide complaint
                        // reason and clearing it, following toggleIsSetComplaintReason.
                        if (toggleIsSetComplaintReason)
                        {
                            EnterReasonCode(ReasonCodeActionType.Toggle, null);
                        }
                        else
                        {
                            ResetComplaintReasonCode();
                        }
                        return true;
                    }
                case Resource.Id.selectPrintlayout:
                    {
                        SelectDeliveryLayout();
                        return true;
                    }
                case Resource.Id.getSerial:
                    {
                        LNGControllerResult result = new LNGControllerResult() { Data = "Get material data from SAP now?", Owner = "GetSerials" };
                        // The serial material question is offered only while an unknown material
                        // is on the list; otherwise a toast says there is nothing to fetch.
                        if (isUnknown)
                        {
                            ProcessSerialMaterial(result);
                        }
                        else
                        {
                            // toast displayed in case user clicks get serial material call while there are no unknown materials in the list (not an error)
                            Toast.MakeText(this, Resource.String.error_getserial_empty, ToastLength.Long).Show();
                        }
                        return true;
                    }
                default:
                    return false;
            }
        }        

        private void ResetComplaintReasonCode()
        {
            ClearSelectedComplaintReasonCodeId();
            toggleIsSetComplaintReason = true;
            // GetItem takes a position, and SetResetComplaintReasonTitle (1) matches the complaint
            // item's position only because the blank item with order 0 comes before it. Adding an
            // item with a lower order would shift this index.
            navigationView.Menu.GetItem(Convert.ToInt32(BurgerMenuList.SetResetComplaintReasonTitle)).SetTitle(FormateTextforBurgerMenu(LNGResourceManager.Instance.GetString("SetComplaintReasonTitle")));
        }

        /// <summary>
        /// Called with true by DisplayFinalizetab and with false by the supply and return switches.
        /// Each view is null-checked, so a missing view is skipped.
        /// </summary>
        private void HideControls(bool hide)
        {
            var main = FindViewById<RelativeLayout>(Resource.Id.ExandListviewBg);
            if (main != null)
            {
                // When hide is false, every control ends up visible. When hide is true, every
                // control ends up Gone.
                main.Visibility = hide ? ViewStates.Gone : ViewStates.Visible;
            }
            var bottom = FindViewById<RelativeLayout>(Resource.Id.lnrBottomButtons);
            if (bottom != null)
            {
                bottom.Visibility = hide ? ViewStates.Gone : ViewStates.Visible;
            }
            if (fabManualAdd != null )
            {
                fabManualAdd.Visibility = hide ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        /// <summary>
        /// Used by the ICC entry dialog to check a barcode synchronously. Exceptions are turned
        /// into an Error result with Owner "Error" instead of propagating.
        /// </summary>
        internal LNGControllerResult ValidateBarcode(string barcode)
        {
            try
            {
                var constraints = new Dictionary<string, object>() { { "Mode", "Barcode" }, { "Barcode", barcode } };
                return GetController().ValidateUserInput((int)Constants.DirectDeliveryViews.EnterICCView, constraints);
            }
            catch (Exception exp)
            {
                NGLog.Logger().Error(exp, "Exception");
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Error, Data = exp.Message, Owner = "Error" };
            }
        }

        internal LNGControllerResult ValidateUIInput(Dictionary<string, object> input)
        {
            // The input dictionary must contain Barcode, ConfirmBarcode and MaterialNumber, or the
            // indexer throws KeyNotFoundException, which is not caught here. The entry is always
            // checked as ICC.
            var constraints = new Dictionary<string, object>() { { "Mode", "ValidateUIInputOnSubmit" }, { "Barcode", input["Barcode"] as string }, { "ConfirmBarcode", input["ConfirmBarcode"] as string }, { "MaterialNumber", input["MaterialNumber"] as string }, { "IsICC", true } };
            return GetController().ValidateUserInput((int)Constants.DirectDeliveryViews.EnterICCView, constraints);
        }

        /// <summary>
        /// Only a PaperLessDelivery result acts: its Data is cast to the action result code the
        /// screen finishes with. Other results are ignored here.
        /// </summary>
        private async void SelectDeliveryLayout()
        {
            LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.selectlayout, null).ConfigureAwait(true);
            if (result.Result == LNGControllerResult.ResultCode.PaperLessDelivery)
            {
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
        }

        public void ToggleBtnDeleteVisibility(bool isVisible)
        {
            btnDelete.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Checks a non-ICC material number synchronously and wraps exceptions into an Error
        /// result, like ValidateBarcode.
        /// </summary>
        internal LNGControllerResult ValidateMaterial(string materialNumber)
        {
            try
            {
                return GetController().ValidateUserInput((int)Constants.DirectDeliveryViews.EnterNonICCView, materialNumber);
            }
            catch (Exception exp)
            {
                NGLog.Logger().Error(exp, "Exception");
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Error, Data = exp.Message, Owner = "Error" };
            }
        }

        private void BtnComplaint_Click(object sender, EventArgs e)
        {
            // The chosen reason is applied to the items selected in edit mode.
            EnterReasonCode(ReasonCodeActionType.ApplyToSelection, listAdapter.SelectedItems);
        }

        private void EnterReasonCode(ReasonCodeActionType actionType, IEnumerable<DeliveryItemActual> items)
        {
            // An existing picker is reused by tag. A new OnFinished handler is attached on each
            // call.
            var rcDialog = (SelectReasonCodeFragment)FragmentManager.FindFragmentByTag("CMPNReasonCode");
            if (rcDialog == null)
            {
                rcDialog = SelectReasonCodeFragment.Create(this, directDeliveryMainContext.ReasonCodes);
                rcDialog.Cancelable = false;
            }
            rcDialog.OnFinished += async (s, e) =>
            {
                // Null Data means the picker was closed without a choice; only scanning is
                // re-registered.
                if (e.Data != null)
                {
                    ReasonCodeModel rc = (ReasonCodeModel)e.Data;
                    if (actionType == ReasonCodeActionType.Toggle)
                    {
                        // The reason code CLR clears the selection instead of setting one.
                        if (rc.reasonCode != "CLR")
                        {
                            directDeliveryMainContext.selectedComplaintReasonCodeId = rc.ID;
                            tvSlectedReasonCode.Visibility = ViewStates.Visible;
                            toggleIsSetComplaintReason = false;
                            navigationView.Menu.GetItem(Convert.ToInt32(BurgerMenuList.SetResetComplaintReasonTitle)).SetTitle(FormateTextforBurgerMenu(LNGResourceManager.Instance.GetString("ResetComplaintReasonTitle")));
                            tvSlectedReasonCode.Text = Resources.GetString(Resource.String.selected_reason_code) + rc.reasonCode;
                        }
                        else
                        {
                            ResetComplaintReasonCode();
                        }
                    }
                    else
                    {
                        // In apply mode the reason and the items go to the controller as a tuple;
                        // only a failure is passed on to ProcessControllerResult.
                        LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.APPLY_REASONCODE_TO_SELECTION, new Tuple<ReasonCodeModel, IEnumerable<DeliveryItemActual>>(rc, items)).ConfigureAwait(true);
                        if (result.Result == LNGControllerResult.ResultCode.Success)
                        {
                            listAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            ProcessControllerResult(result);
                        }
                    }
                }
                RegisterForBarcodes();
            };
            rcDialog.Show(FragmentManager, "CMPNReasonCode");
            DeregisterForBarcodes();
        }

        public void ToggleBtnComplaintReasonCodeVisibility(bool isVisible)
        {
            // Never shown for IsImpress backends. Otherwise it is shown only on the return tab and
            // only when isVisible is true.
            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                // Not displaying complaint for impress backend
                btnComplaint.Visibility = ViewStates.Gone;
            }
            else
            {
                if (directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_RETURN && isVisible)
                {
                    btnComplaint.Visibility = ViewStates.Visible;
                }
                else
                {
                    btnComplaint.Visibility = ViewStates.Gone;
                }
            }
        }

        public void SetReasonCodeMenuVisibility(bool isVisible)
        {
            // The complaint reason menu item follows the same IsImpress rule as the complaint
            // button.
            if (ConfigurationController.ConfiguredBackendType.IsImpress)
            {
                navigationView.Menu.FindItem(Resource.Id.setComplaintReason).SetVisible(false);
            }
            else
            {
                navigationView.Menu.FindItem(Resource.Id.setComplaintReason).SetVisible(isVisible);
            }
        }

        /// <summary>
        /// Asks for a material for a temporary tag barcode. On a choice it adds that material with
        /// quantity "1" and the barcode in upper case; scanning resumes whether or not a material
        /// was chosen.
        /// </summary>
        private void DisplayAddMaterialPopup(string tempTagBarcode, int isManual)
        {
            var transaction = FragmentManager.BeginTransaction();
            Fragment dialogMaterial = FragmentManager.FindFragmentByTag("dialog");
            if (dialogMaterial != null)
            {
                transaction.Remove(dialogMaterial);
            }

            transaction.AddToBackStack("dailog");
            AddMaterialDD newFragment = AddMaterialDD.NewInstance();
            newFragment.OnFinished += async (s, e) =>
            {
                if (e != null && e.Data != null)
                {
                    AddMaterialDD.AddMaterialDDResultPack resultPack = (AddMaterialDD.AddMaterialDDResultPack)e.Data;
                    await ProcessAddTempTagMaterial(tempTagBarcode.ToUpper(), resultPack.Material, resultPack.MaterialDescription, "1", isManual, true).ConfigureAwait(true);
                }
                RegisterForBarcodes();
            };
            newFragment.Cancelable = false;
            newFragment.Show(transaction, "dialog");
            DeregisterForBarcodes();
        }

        /// <summary>
        /// On success the item is added and the current tab switch runs again to reload the list
        /// and counters. Any tab other than supply, finalize included, goes through
        /// SwitchToReturnTab. Batch and variable volume results open their dialogs.
        /// </summary>
        private async Task ProcessAddTempTagMaterial(string barcode, string matNumber, string matDesc, string matQty, int isScanned, bool isICC)
        {
            var constraints = new Dictionary<string, object>() { { "Mode", "AddTempTagMaterial" }, { "Barcode", barcode }, { "MaterialNumber", matNumber }, { "MaterialDescription", matDesc }, { "materialQuantity", matQty }, { "IsScanned", isScanned } };
            LNGControllerResult result = await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.AddTempTagMaterial, constraints).ConfigureAwait(true);

            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                var actualItem = result.Data as DeliveryItemActual;
                await listAdapter.AddItem(actualItem).ConfigureAwait(true);

                listAdapter.IsAllBarcodeResolved = false;
                if (directDeliveryMainContext.ActiveScreenTab == DirectDeliveryController.ScreenTabs.STATE_SUPPLY)
                {
                    await SwitchToSupplyTab();
                }
                else
                {
                    await SwitchToReturnTab();
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.EnterBatchnumber)
            {
                EnterBatchNumber(result.Data as DeliveryItemActual);
            }
            else if (result.Result == LNGControllerResult.ResultCode.VariableVol)
            {
                ProcessVariableVolume(result.Data as DeliveryItemActual);
            }
            else
            {
                base.ProcessControllerResult(result);
            }
            ContinueWithBarcodeScanning();
        }

        internal async Task<LNGControllerResult> ValidateICCMaterial(string materialNumber)
        {
            try
            {
                // Reuses the AddTempTagMaterial event with Mode "Material", so the controller only
                // looks up the material number.
                return await GetController().ProcessUserEvent(UserEventViewID, (int)DirectDeliveryMainUserEvents.AddTempTagMaterial, new Dictionary<string, object>() { { "Mode", "Material" }, { "MaterialNumber", materialNumber } }).ConfigureAwait(true);
            }
            catch (Exception exp)
            {
                NGLog.Logger().Error(exp, "Exception");
                return new LNGControllerResult { Result = LNGControllerResult.ResultCode.Error, Data = exp.Message };
            }
        }

        /// <summary>
        /// Only the ICC quantity change event is forwarded. For any other event this returns null
        /// rather than a task.
        /// </summary>
        public Task<LNGControllerResult> ProcessUserAction(int e, Object data)
        {
            if (e == (int)DirectDeliveryMainUserEvents.changePlusIccQty)
            {
                return GetController().ProcessUserEvent(UserEventViewID, e, data);
            }
            return null;
        }

        /// <summary>
        /// Each value serves both as a menu item's order in AddMenuItem and as its position in
        /// Menu.GetItem calls.
        /// </summary>
        private enum BurgerMenuList
        {
            Empty = 0,
            SetResetComplaintReasonTitle = 1,
            FullEmptyMenuTitle = 2,
            PrinterConfiguration = 3,
            CancelDelivery = 4,
            About = 5,
            SelectPrintLayout = 6,
            GetSerialMaterialCall = 7,
        }

        private enum ReasonCodeActionType
        {
            /// <summary>
            /// Toggle sets or clears one screen-wide reason; ApplyToSelection applies a reason to
            /// given items.
            /// </summary>
            Toggle = 0,
            ApplyToSelection = 1,
        }

        /// <summary>
        /// Value is this screen (the direct delivery controller's main view); the others are the
        /// events it sends, as the controller's direct delivery events.
        /// </summary>
        private enum DirectDeliveryMainUserEvents
        {
            Value = (int)Constants.DirectDeliveryViews.MainView,
            GetReturnCodeData = (int)Constants.DirectDeliveryEvents.EnterManualSerialCancelClick,
            GetPrintPreview = (int)Constants.DirectDeliveryEvents.PrintCommand,
            PrinterIP = (int)Constants.DirectDeliveryEvents.PrinterConfiguration,
            selectlayout = (int)Constants.DirectDeliveryEvents.SelectPrintLayout,
            SHOW_SUPPLY_TAB = (int)Constants.DirectDeliveryEvents.TabSupply,
            SHOW_RETURN_TAB = (int)Constants.DirectDeliveryEvents.TabReturn,
            SHOW_FINALIZE_TAB = (int)Constants.DirectDeliveryEvents.TabFinalize,
            SHOW_FINALIZE_SCREEN = (int)Constants.DirectDeliveryEvents.OnShowToast,
            PROCESS_FINALIZE = (int)Constants.DirectDeliveryEvents.Ok,
            NAVIGATE_BACK = (int)Constants.DirectDeliveryEvents.BackButtonPressed,
            BARCODE = (int)Constants.DirectDeliveryEvents.BarcodeScanned,
            DELETE_ITEM = (int)Constants.DirectDeliveryEvents.DeleteSelected,
            DISPLAY_BTN_DELETE = (int)Constants.DirectDeliveryEvents.EditMode,
            EIF_MATERIAL_SCANNED = (int)Constants.DirectDeliveryEvents.ICCEntered,
            EIF_DIALOG_CANCELED = (int)Constants.DirectDeliveryEvents.ICCCancelled,
            NIF_MATERIAL_SCANNED = (int)Constants.DirectDeliveryEvents.EnterQuantityScreenExited,
            NIF_DIALOG_CANCELED = (int)Constants.DirectDeliveryEvents.BackButtonOnEnterNonIcc,
            IIF_MAT_BARCODE_CONFIRMED = (int)Constants.DirectDeliveryEvents.ICCBatchEntered,
            NIC_MAT_BARCODE_CONFIRMED = (int)Constants.DirectDeliveryEvents.NICCBatchEntered,
            cancelDelivery = (int)Constants.DirectDeliveryEvents.CancelDelivery,
            AddTempTagMaterial = (int)Constants.DirectDeliveryEvents.AddTempTagMaterial,
            ResetFullEmpty = (int)Constants.DirectDeliveryEvents.ToggleFullEmpty,
            APPLY_REASONCODE_TO_SELECTION = (int)Constants.DirectDeliveryEvents.ComplaintReasonCodeItemClick,
            APPLY_TO_SELECTION = (int)Constants.DirectDeliveryEvents.UpdateSelectedItems,
            GET_SERIAL_YES = (int)Constants.DirectDeliveryEvents.AnswerYes,
            GET_SERIAL_NO = (int)Constants.DirectDeliveryEvents.AnswerNo,
            SERIAL_MATERIAL_NOT_REQUIRED = (int)Constants.DirectDeliveryEvents.SetSerial,
            changePlusIccQty = (int)Constants.DirectDeliveryEvents.OnSupplyReturnQuantityChange
        }

        /// <summary>
        /// The dialogs that report to this screen, by the sender id each passes to
        /// ProcessFragmentResult.
        /// </summary>
        private enum FragmentOwners
        {
            EnterIccFragment = ProcessFlowConstants.processFlowID.DirectDelivery,
            EnterNonIccFragment = (int)FragmentProcessID.EnterMaterialNumber,
            EnterNonIccManuallyFragment = (int)FragmentProcessID.EnterNonIccManually,
            EnterIccManuallyFragment = (int)FragmentProcessID.EnterIccManually,
            FinalizeDeliveryFragment = (int)directDeliveryFlowRequestCode.finaliseDelivery
        }

        /// <summary>
        /// How a dialog was closed (ProcessFlowConstants.fragmentResultCode).
        /// </summary>
        private enum CommonFragmentResults
        {
            Ok = ProcessFlowConstants.fragmentResultCode.ACCEPTED,
            Cancel = ProcessFlowConstants.fragmentResultCode.REJECTED
        }

        /// <summary>
        /// Keys under which this screen keeps its own state in the controller's context, clear of
        /// the controller's view ids.
        /// </summary>
        private static class Contexts
        {
            /// <summary>The expanded group (0 ICC, 1 non-ICC) is the entry point the controller reads.</summary>
            public const int GROUP_POSITION_IS_EXPANDED = (int)Constants.DirectDeliveryViews.ViewEntryPoint;
            /// <summary>
            /// OnCreate reads this key once and resets it to false before jumping to finalize.
            /// </summary>
            public const int FINALIZE_SCREEN_PENDING = 1001;
            /// <summary>
            /// Holds a ScreenTabs value; OnCreate switches to that tab and then sets the key to
            /// null.
            /// </summary>
            public const int SCREEN_TAB = 1002;
            /// <summary>
            /// Written with the rendered print preview text just before the screen finishes with
            /// WatermarkResult.
            /// </summary>
            public const int WATERMARK_TEXT = (int)ControllerContexts.DirectDeliveryWatermark;
        }
    }
}
