/*
 * Drives the trip screen that lists a trip's deliveries and lets the driver start, cancel,
 * restore, print and upload them, and finalize the trip. OnCreate loads the burger menu, then the
 * trip data through the controller's GetInteractionData, builds the ItemAdapter once and wires the
 * buttons. Later actions pack the screen state into dictionaries and send them to the controller
 * with ProcessUserEvent. Each controller reply goes through ProcessResult, which branches on the
 * result code and the Owner string to refresh lists, show popups, reload or finish the screen.
 * Three lists are shared: lstTripDelivery holds Delivery models, deliveryData and
 * adapter.deliveryData hold ItemModel rows, and selecteditemPos and deliveryNumber point at the
 * current row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Util;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Android.Content.PM;
using Android.Text.Method;
using Draravo.LiMA_NG.Business;
using Android.Views;
using Android.Content.Res;
using Android.Graphics.Drawables;
using System.Globalization;
using Android.Text;
using Draravo.LiMA_NG;
using Draravo.LiMA_NG.Droid;
using Draravo.LiMA_NG.Droid.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Class to show Schedule Trip activity
    /// </summary>
    [Activity(Label = "SchduleTripActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SchduleTripActivity : LNGActivity
    {
        #region Member Variables

        /// <summary>
        /// Delivery models for the trip, searched by delivery_number or id when showing customer
        /// details, printing and marking uploads. SetTripData, ReloadView and the Restore and
        /// CancelShipment replies replace this list.
        /// </summary>
        List<Delivery> lstTripDelivery = new List<Model.Delivery>();
        /// <summary>
        /// Rows of the list. ReloadView and UpdateAdapterAfterCancelOrStoUpload hand this list to
        /// the adapter, while some ProcessResult branches assign adapter.deliveryData directly, so
        /// the two can point at different lists.
        /// </summary>
        protected List<ItemModel> deliveryData = new List<ItemModel>();
        /// <summary>
        /// Created once by SetTripData. OnCreate and many handlers dereference it, so it must exist
        /// before SetRecyclerView and the click handlers run.
        /// </summary>
        ItemAdapter adapter;
        RecyclerView itemCycler;
        Button startDelivery;
        Button finalizeTrip;
        /// <summary>
        /// Delivery that the cancel, restore, print and reason-code actions work on. OnCreate fills
        /// it from the first row when it is empty, otherwise from the row at selecteditemPos.
        /// </summary>
        internal string deliveryNumber;
        /// <summary>
        /// Index into adapter.deliveryData of the selected row. SetToolBarItems sets it, and it is
        /// reset to 0 when a finalize ends the screen.
        /// </summary>
        internal int selecteditemPos;
        TextView txtTripNum;
        string tripNumber;
        internal ImageButton btnCancel;
        internal ImageButton btnRestore;
        internal ImageButton btnUpload;
        internal ImageButton btnPrint;
        /// <summary>
        /// Menu entries from the controller's GetMenuItems reply. GetMenu matches a tapped title
        /// against their Label to find the Flow.
        /// </summary>
        protected AuxillaryMenuAuxillaryMenuItem[] menuItems;
        protected TextView totaldelivery;
        Boolean isPaperLessDelivery;
        /// <summary>
        /// Labels shown in the side menu, used whenever the controller gives no refreshed list.
        /// </summary>
        protected List<string> auxilarryMenuLabel;
        /// <summary>
        /// Reason codes loaded by SetTripData and handed to the reason-code dialog.
        /// </summary>
        protected List<ReasonCodeModel> dataModel;
        /// <summary>
        /// Guard against starting a second finalize. UploadTripAfterMsg clears it for the length of
        /// the upload and sets it back, and the error paths and the Finalize finish branch also set
        /// it back.
        /// </summary>
        private bool isFinaliseProcess = true;
        #endregion

        /// <summary>
        /// Method to set toolbar items.
        /// </summary>
        /// <param name="isCancel"></param>
        /// <param name="selecPos"></param>
        /// <param name="delivered"></param>
        /// <param name="inProgress"></param>
        /// <param name="isSync"></param>
        public void SetToolBarItems(Boolean isCancel, int selecPos, Boolean delivered, Boolean inProgress, Boolean isSync = false)
        {
            try
            {
                // Stores the selection, then sets button visibility from the row state. Cancel
                // shows only when none of the four flags is set, restore only for a canceled row,
                // print for delivered or synced rows, and upload in every case. Example: isCancel
                // true hides cancel and shows restore, and print stays hidden unless delivered or
                // isSync is also true.
                selecteditemPos = selecPos;
                btnCancel.Visibility = inProgress || isCancel || delivered || isSync ? ViewStates.Gone : ViewStates.Visible;
                btnRestore.Visibility = isCancel ? ViewStates.Visible : ViewStates.Gone;
                btnPrint.Visibility = (delivered || isSync) ? ViewStates.Visible : ViewStates.Gone;
                btnUpload.Visibility = ViewStates.Visible;
            }
            catch(Exception ex)
            {
                NGLog.Logger("SetToolBarItems").Error(ex, "Exception");
            }
        }


        /// <summary>
        /// Method to perform action on the OnBackPress event.
        /// </summary>
        public override void OnBackPressed()
        {
            // Do nothing. User must not navigate to previous screen by pressing the back button.
        }

        /// <summary>
        /// Loads the side menu before any view lookup, then the trip data, then wires the buttons.
        /// The order matters: the adapter is created in SetTripData, and EnableFinalizerButton
        /// needs both startDelivery and finalizeTrip found first.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.scheduleTripSync);
            await SetAuxillaryMenuView();

            // Read once here, and every later request that sends IsPaperLessDelivery uses this
            // copy.
            isPaperLessDelivery = CommonBase.isRspTrip;

            txtTripNum = FindViewById<TextView>(Resource.Id.txtTripNumber);
            btnCancel = FindViewById<ImageButton>(Resource.Id.imgCancel);
            btnRestore = FindViewById<ImageButton>(Resource.Id.imgRestore);
            btnUpload = FindViewById<ImageButton>(Resource.Id.imgUpload);
            btnPrint = FindViewById<ImageButton>(Resource.Id.imgPrint);
            // Print stays hidden until SetToolBarItems reports a delivered or synced row.
            btnPrint.Click += BtnPrint_Click;
            btnPrint.Visibility = ViewStates.Gone;
            btnUpload.Click += BtnUpload_Click;

            Android.App.ProgressDialog dialog = null;
            ShowProgressBar(ref dialog, Resources.GetString(Resource.String.generic_popup_Loading));
            try
            {
                await SetTripData();

                // Leading zeros are dropped for display: "000123" becomes "123". An all-zero or
                // empty number such as "000" trims to "" and is shown as "0".
                string TripNum = tripNumber.TrimStart(new Char[] { '0' });
                TripNum = TripNum.Length > 0 ? TripNum : "0";
                String tripnumber = LNGResourceManager.Instance.GetString("TripNum") + " " + TripNum;
                txtTripNum.Text = tripnumber;

                // The loading dialog closes once the data is in. The catch block closes it as well
                // when a failure happens before this point.
                HideProgressBar(dialog);

                // SetRecyclerView looks up views and assigns the adapter on the UI thread here.
                // The adapter must already exist, which SetTripData guarantees when it creates it
                // on first load.
                SetRecyclerView();

                if (deliveryData.Count != 0)
                {
                    // When deliveryNumber is null or empty, the first row is used, otherwise the
                    // row at selecteditemPos. An empty list leaves deliveryNumber unchanged.
                    deliveryNumber = string.IsNullOrEmpty(deliveryNumber) ? deliveryData[0].DeliveryNo : deliveryData[selecteditemPos].DeliveryNo;
                }

                startDelivery = FindViewById<Button>(Resource.Id.startDelivery);
                startDelivery.Click += async (s, e) =>
                {
                    // The log reads the row at selecteditemPos from adapter.deliveryData, the same
                    // row that ProcessToProcessingScreen sends.
                    NGLog.Logger("OnCreate").Information("Start Delivery for the " + txtTripNum.Text + " and for the Delivery Number " + adapter.deliveryData[selecteditemPos].DeliveryNo + ".");
                    // The controller is asked whether a newer file exists before the delivery
                    // starts. If that check fails, the flow still goes on to the processing
                    // screen.
                    // A controller that does not answer the check gives null: the flow goes on.
                    var checkModifiedFile = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)ProcessFlowConstants.actionResultCode.NewFileCheck, null);
                    if (checkModifiedFile?.Result == LNGControllerResult.ResultCode.Success)
                    {
                        // Data is read as a boolean. False shows an information popup and moves on
                        // from the popup's callback, while true moves on at once.
                        if (!Convert.ToBoolean(checkModifiedFile.Data))
                        {
                            ShowPopupOk(Resource.String.CompanyCodeValue_Info, async delegate (object sender, EventArgs argument)
                            {
                                await ProcessToProcessingScreen();
                            });
                        }
                        else
                        {
                            await ProcessToProcessingScreen();
                        }
                    }
                    else
                    {
                        await ProcessToProcessingScreen();
                    }
                };

                finalizeTrip = FindViewById<Button>(Resource.Id.btnFinalize);
                finalizeTrip.Text = Resources.GetString(Resource.String.Finalize_Button);
                finalizeTrip.Click += FinalizeTrip_Click;


                // The adapter keeps a reference to the start button.
                adapter.btnDelivery = startDelivery;
                btnRestore.Visibility = ViewStates.Gone;
                // Restore sends reason code "U" with isCanceled false to the same
                // RestoreOrCancelDelivery event that the cancel path uses with "C" and true. The
                // reply goes through ProcessResult.
                btnRestore.Click += async (s, e) =>
                {
                    var handleAndRestoreForRst = await HandleRestoreAndReasonCode("U", false);
                    await ProcessResult(handleAndRestoreForRst);
                };

                btnCancel.Click += (s, e) =>
                {
                    ProcessOnCancellingDelivery();
                };

                // Selects the stored row in the adapter once the list is bound.
                adapter.OnItemClick(selecteditemPos);

                EnableFinalizerButton();
                // These are static flags on LNGLocationService, and position capture is switched
                // on only if tracking was already started.
                if (LNGLocationService.isLocationTrackingStarted)
                {
                    NGLog.Logger("Position capturing started now");
                    LNGLocationService.startCapturingGeoLocation = true;
                }
            }
            catch (Exception ex)
            {
                HideProgressBar(dialog);
                NGLog.Logger("OnCreate").Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Asks for confirmation, then cancels by one of two routes. For paperless trips, or a
        /// backend whose IsIntouch is set, the cancel request goes straight to the controller with
        /// code "C". Otherwise the reason-code dialog lets the user choose a code.
        /// </summary>
        private void ProcessOnCancellingDelivery()
        {
            ShowPopupYesNo(Resource.String.AreYouSure, async delegate (object s, EventArgs e)
            {
                // When creating delivery through forms
                if (isPaperLessDelivery || ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
                {
                   await HandleAndRestoreForRspTrip();
                }
                else
                {
                    OpenReasonCodePopup();
                }
            });

        }

        protected override void OnResume()
        {
            base.OnResume();
            // The progress handler is attached here and detached in OnPause. This way the
            // controller reports progress to this screen only while it is in the foreground, and
            // each resume adds the handler once.
            this.GetController().OnProgressUpdate += this.Default_OnProgressUpdate;
            // signature model and exception object clear
            CommonBase.ClearSignModel();
        }

        protected override void OnPause()
        {
            base.OnPause();


            // Must mirror the subscription in OnResume. Without it, the handler would be added
            // again on every resume.
            this.GetController().OnProgressUpdate -= this.Default_OnProgressUpdate;
        }


        #region "Private Methods"

        /// <summary>
        /// To handle upload delivery event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual async void BtnUpload_Click(object sender, EventArgs e)
        {
            ProgressDialog progressDialog = null;
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.Uploading));
            try
            {
                // Only rows that are delivered or completed, or flagged canceled with isCanceld
                // equal to 1, count as something to upload. When there are none, the user gets an
                // error sound and a popup instead of a request.
                var existingDelivery = adapter?.deliveryData?.Where(d => d.Status == Draravo.LiMA_NG.Common.DeliveryConstants.DELIVERED_OR_COMPLETED_DELIVERY_STATUS || d.isCanceld == 1).ToList();
                if (existingDelivery.Count > 0)
                {
                    // The button stays disabled until the reply is processed, so a second tap
                    // cannot start a parallel upload. The catch block enables it again on failure.
                    btnUpload.Enabled = false;
                    // StartNew with a lambda that returns a Task gives a Task of Task. This await
                    // hands back the inner upload task once UploadDeliveredData has been started
                    // on a thread-pool thread. The next await waits for the upload itself, so
                    // Result below is already complete.
                    var uploadDeliveryTask = await Task.Factory.StartNew(() =>
                    {
                        return UploadDeliveredData();
                    });
                    await uploadDeliveryTask;
                    HideProgressBar(progressDialog);
                    await ProcessResult(uploadDeliveryTask.Result);

                    btnUpload.Enabled = true;
                    // For marking delivery in purple color after upload
                    SetToolBarItems(false, selecteditemPos, false, false, true);
                }
                else
                {
                    HideProgressBar(progressDialog);
                    CommonBase.playRumble(CommonBase.Sound.error);
                    ShowPopupOk(Resource.String.NoPendingDeliveryToUpload, null);
                    NGLog.Logger("BtnUpload_Click").Information(Resources.GetString(Resource.String.NoPendingDeliveryToUpload));
                }
                // Runs in both branches so the list reflects any status change made while the
                // reply was processed.
                adapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {

                HideProgressBar(progressDialog);
                CommonBase.playRumble(CommonBase.Sound.error);
                ShowPopupOk(Resource.String.UploadDeliveryError, null);
                btnUpload.Enabled = true;
                NGLog.Logger("BtnUpload_Click").Error(ex, "Exception");

            }
        }

        /// <summary>
        /// To set Menu fragment. 
        /// </summary>
        protected virtual async Task SetAuxillaryMenuView()
        {
            try
            {
                // Binds the burger menu to this layout's side bar views before the menu items are
                // fetched.
                base.InitializeBurgerMenu(Resource.Id.sideBarListView, Resource.Id.Lima_Slider, Resource.Id.Menu, null);
                // When the reply carries the Menu owner, ProcessResult stores menuItems and
                // auxilarryMenuLabel and fills the side menu.
                var getMenu = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.GetMenuItems, null);
                await ProcessResult(getMenu);
            }
            catch (Exception ex)
            {
                NGLog.Logger("SetAuxillaryMenuView").Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Generic method to handle burger menu item selection.
        /// </summary>
        /// <param name="itemID"> menu item selection </param>
        /// <param name="titleFormatted"> selected item with first letter Caps and rest all small </param>
        /// <returns> true in case of successful selection of an item from burger menu</returns>
        protected override async Task<bool> HandleBurgerMenuItemSelection(int itemID, string titleFormatted)
        {
            // Flow name for the tapped entry. About and Configure Printer are chosen by their
            // fixed ids, and the rest by title.
            string menuFlow = GetMenu(itemID, titleFormatted);
            ProgressDialog progressDialog = null;
            // The progress text depends on the flow, as picked by GetDialogMessage.
            ShowProgressBar(ref progressDialog, GetDialogMessage(menuFlow));
            // DeliveryNumber takes the deliveryNumber field for the TDG preview flow or an empty
            // list, otherwise the selected row's number. DeliveredItems holds the same
            // delivered-or-canceled filter used for uploads, or null when the adapter has no list.
            Dictionary<string, object> dialogData = new Dictionary<string, object>()
            {
                { "MenuFlow", menuFlow },
                { "Count", GetDeliveryCount(menuFlow) },
                { "DeliveryNumber" , menuFlow == RouteConstants.TDGPREVIEW || adapter.deliveryData.Count == 0 ? deliveryNumber : adapter.deliveryData[selecteditemPos].DeliveryNo },
                { "TripNumber", tripNumber },
                { "DeliveredItems", adapter?.deliveryData?.Where(d => d.Status == Draravo.LiMA_NG.Common.DeliveryConstants.DELIVERED_OR_COMPLETED_DELIVERY_STATUS || d.isCanceld == 1).ToList() },
                { "IsPaperLessDelivery", isPaperLessDelivery }
            };
            var processMenu = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.ProcessMenuItemSelection, dialogData);
            // The progress dialog is closed before the result is checked, so it also closes on
            // NoAction.
            HideProgressBar(progressDialog);
            // NoAction returns false and skips ProcessResult. Any other result is processed and
            // the method returns true.
            if (processMenu.Result == LNGControllerResult.ResultCode.NoAction)
            {
                return false;
            }

            await ProcessResult(processMenu);
            return true;
        }


        /// <summary>
        /// To handle navigation event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override async void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            try
            {
                // With deliveries loaded, the controller rebuilds the labels for the selected
                // delivery, and a null Data falls back to the cached labels. With no deliveries,
                // the cached labels are shown unchanged.
                if (deliveryData != null && deliveryData.Count != 0)
                {
                    var menu = new Dictionary<string, object>()
                    {
                        { "DeliveryNumber", adapter.deliveryData[selecteditemPos].DeliveryNo },
                        { "MenuItems", menuItems }
                    };
                    var refreshMenu = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.RefreshMenuItems, menu);
                    LoadNavigationView(refreshMenu.Data != null ? refreshMenu.Data as List<string> : auxilarryMenuLabel);
                }
                else
                {
                    LoadNavigationView(auxilarryMenuLabel);
                }
                // The base handler runs only after the side menu has been rebuilt.
                base.ToolBar_NavigationOnClick(sender, e);
            }
            catch (Exception ex)
            {
                NGLog.Logger("ToolBar_NavigationOnClick").Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Finalize Trip button event handler
        /// </summary>
        protected virtual async void FinalizeTrip_Click(object sender, EventArgs e)
        {
            ProgressDialog progressDialog = null;
            try
            {
                // A tap while isFinaliseProcess is false does nothing, which blocks a second
                // finalize while one is running.
                if (isFinaliseProcess)
                {
                    // When delivery is created using Forms app, will not show the popup again and again
                    if (isPaperLessDelivery || ConfigurationManager.Instance.ConfiguredBackendType.IsNIPP)
                    {
                       progressDialog = await UploadTripAfterMsg(progressDialog);
                    }
                    else
                    {
                        base.ShowPopupYesNo(Resource.String.FinalizeTripMessage, async delegate (object s, EventArgs args)
                        {
                            // This try is needed because the callback runs later, outside the
                            // outer try. Without it, a failure in the upload would not reset the
                            // guard and the button.
                            try
                            {
                                progressDialog = await UploadTripAfterMsg(progressDialog);
                            }
                            catch (Exception exc)
                            {
                                HideProgressBar(progressDialog);
                                NGLog.Logger("FinalizeTrip_Click").Error(exc, "Exception");
                                // Resetting the guard and enabling the button lets the user try
                                // again after a failure.
                                isFinaliseProcess = true;
                                finalizeTrip.Enabled = true;
                            }
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                HideProgressBar(progressDialog);
                NGLog.Logger("FinalizeTrip_Click").Error(ex, "Exception");
                isFinaliseProcess = true;
                finalizeTrip.Enabled = true;
            }
        }

        /// <summary>
        /// To reload view on approving the delivery after upload.
        /// </summary>
        private async Task ReloadView()
        {
            // Fetches the lists again like SetTripData, but keeps tripNumber, the reason codes and
            // the existing adapter, then selects the first row.
            Android.App.ProgressDialog dialog = null;
            ShowProgressBar(ref dialog, Resources.GetString(Resource.String.generic_popup_Loading));
            var tripAndDeliveryList = await this.GetController().GetInteractionData(deliveryData, (int)TripDeliveryController.TripDeliveryEvents.GetTripData, (int)TripDeliveryController.TripDeliveryProccessUI.OptionsMenu);

            deliveryData = tripAndDeliveryList[DataKeys.DeliveryData] as List<ItemModel>;
            lstTripDelivery = tripAndDeliveryList[DataKeys.TripDeliveryDetails] as List<Model.Delivery>;
            // The adapter now shares the fresh deliveryData list.
            adapter.deliveryData = deliveryData;
            adapter.NotifyDataSetChanged();

            if (totaldelivery != null && deliveryData != null)
            {
                // The count label is rebuilt from the new list size.
                totaldelivery.Text = string.Format(Resources.GetString(Resource.String.Deliveries), deliveryData.Count.ToString());
            }
            // The selection goes back to the first row, so the restore button is hidden until
            // SetToolBarItems says otherwise.
            btnRestore.Visibility = ViewStates.Gone;
            HideProgressBar(dialog);

            // The buttons follow the reloaded statuses before the first row is selected.
            EnableFinalizerButton();
            adapter.SelectedPosition = 0;
            adapter.OnItemClick(adapter.SelectedPosition);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// To load view when any delivery is  being canceled or restored.
        /// </summary>
        /// <param name="auxilarryMenuLabel"></param>
        protected void LoadNavigationView(List<string> auxilarryMenuLabel)
        {
            try
            {
                // The menu is rebuilt from scratch on each call, so entries do not pile up across
                // calls.
                navigationView?.Menu?.Clear();
                int icon = Resource.Drawable.Btn_Right_Arrow;
                foreach (string item in auxilarryMenuLabel)
                {
                    // Each label is title-cased with the en-US culture: "trip complete" becomes
                    // "Trip Complete", while a word in all capitals such as "ADR" stays as it is.
                    // GetMenu compares titles upper-cased, so this change of case still matches
                    // menuItems.
                    SpannableString spanString = new SpannableString(new CultureInfo("en-US", false).TextInfo.ToTitleCase(item));
                    // Both spans cover the whole text. RelativeSizeSpan 1.2f draws it at 120
                    // percent of the normal size.
                    spanString.SetSpan(new CustomTypefaceSpan(string.Empty), 0, spanString.Length(), SpanTypes.InclusiveExclusive);

                    spanString.SetSpan(new Android.Text.Style.RelativeSizeSpan(1.2f), 0, spanString.Length(), SpanTypes.InclusiveExclusive);
                    // Dynamic entries get no id and the default order of 0, so a tap on them is
                    // resolved by title in GetMenu.
                    navigationView.Menu.Add(spanString).SetIcon(icon);
                    navigationView.ItemTextColor = ColorStateList.ValueOf(Android.Graphics.Color.White);
                    navigationView.SetPadding(5, 0, 0, 0);
                    navigationView.ItemIconTintList = null;
                }

                SpannableString about = new SpannableString(Resources.GetString(Resource.String.About));
                about.SetSpan(new CustomTypefaceSpan(string.Empty), 0, about.Length(), SpanTypes.InclusiveExclusive);
                about.SetSpan(new Android.Text.Style.RelativeSizeSpan(1.2f), 0, about.Length(), SpanTypes.InclusiveExclusive);
                // About and Configure Printer carry fixed ids that GetMenu checks first. Their
                // order equals the label count, which puts them after the dynamic entries.
                navigationView.Menu.Add(0, Resource.Id.nav_About, auxilarryMenuLabel.Count, about).SetIcon(icon);

                SpannableString configurePrinter = new SpannableString(Resources.GetString(Resource.String.ConfigurePrinter));
                configurePrinter.SetSpan(new CustomTypefaceSpan(string.Empty), 0, configurePrinter.Length(), SpanTypes.InclusiveExclusive);
                configurePrinter.SetSpan(new Android.Text.Style.RelativeSizeSpan(1.2f), 0, configurePrinter.Length(), SpanTypes.InclusiveExclusive);
                navigationView.Menu.Add(0, Resource.Id.nav_Configure_Printer, auxilarryMenuLabel.Count, configurePrinter).SetIcon(icon);

            }
            catch (Exception ex)
            {
                NGLog.Logger("LoadNavigationView").Error(ex, "Exception");
            }
        }


        /// <summary>
        /// To show customer details in a dialog.
        /// </summary>
        /// <param name="delivNum"></param>
        /// <returns></returns>
        internal async Task ShowCustomerDetails(string delivNum)
        {

            try
            {
                // The local copy shadows the field, so the dialog shows the requested delivery
                // without changing the current selection.
                string deliveryNumber = delivNum;
                FragmentTransaction ft = GetFragmentManager("DetailsDialog");
                ft.SetCustomAnimations(Resource.Animation.anim_slide_in, Resource.Animation.anim_slide_out, Resource.Animation.anim_slide_in, Resource.Animation.anim_slide_out);
                // FirstOrDefault gives null when no Delivery has this number, and that null is
                // what the controller receives.
                var SoldtoDetails = lstTripDelivery.Where(s => s.delivery_number == deliveryNumber).FirstOrDefault();
                var msgDeliveryData = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.GetCustomerDetails, SoldtoDetails);
                // The reply must be a dictionary with SpecialInstruction and CustomerDetails keys.
                // A missing key, or a reply of another type, throws and is only logged, so no
                // dialog appears.
                var data = msgDeliveryData.Data as Dictionary<string, string>;
                CustomerDetailsModal customerDetailsModal = CustomerDetailsModal.NewInstance(null, Convert.ToString(data["SpecialInstruction"]), Convert.ToString(data["CustomerDetails"]));
                // The dialog cannot be dismissed with back or an outside tap. GetFragmentManager
                // has already removed any earlier DetailsDialog and put this one on the back
                // stack.
                customerDetailsModal.Cancelable = false;
                customerDetailsModal.Show(ft, "DetailsDialog");
            }
            catch (Exception ex)
            {
                NGLog.Logger("ShowCustomerDetails").Error(ex, "Exception");
            }
        }



        /// <summary>
        /// Process Schedule Trip Activity Request
        /// </summary>
        /// <param name="result"></param>
        internal async Task ProcessResult(LNGControllerResult result)
        {
            // Dispatches a controller reply by Result, then by Owner. Several branches call the
            // controller again and feed the new reply back into this method. Several popups defer
            // their work to callbacks that run after this method has returned.
            if (result.Result == LNGControllerResult.ResultCode.Failed)
            {
                CommonBase.playRumble(CommonBase.Sound.error);
                Log.Debug("Login Screen", "Login Process Failed : " + result.Owner);
                string message = Convert.ToString(result.Data);
                // For FinalizeDeliveryComplete, Data is a tuple of a message and a row list. The
                // rows replace the adapter's list and the message is shown.
                if (result.Owner == TripDeliveryController.TripOwner.FinalizeDeliveryComplete.ToString())
                {
                    Tuple<string, List<ItemModel>> tupleResult = result.Data as Tuple<string, List<ItemModel>>;
                    adapter.deliveryData = tupleResult.Item2;
                    ShowPopupOk(tupleResult.Item1, null);
                }
                else if (result.Owner == TripDeliveryController.TripOwner.SaveDelivery.ToString())
                {
                    var saveDeliveryData = result.Data as string;
                    Log.Debug("Login Screen", saveDeliveryData);
                    // The callback reloads the lists and then ends the screen with the Ok code.
                    ShowPopupOk(Convert.ToString(saveDeliveryData), async delegate (object sender, EventArgs argument)
                    {
                        await ReloadView();
                        Finish(ProcessFlowConstants.actionResultCode.Ok, null);
                    });
                }
                else if (result.Owner == "DownloadNewDeliveryFlowCtrl")
                {
                    TripDeliveryInfo.Instance.IsFromTripSelection = true;
                    await ReloadView();
                }
                else
                {
                    Log.Debug("Login Screen", message);
                    ShowPopupOk(Convert.ToString(result.Data), null);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Abort)
            {
                // Abort owners end a flow without leaving the screen. Printing is only logged, no
                // data gives a toast, a finalize shows a popup and reloads, and the ADR owners ask
                // before printing.
                if (result.Owner == "Print")
                {
                    NGLog.Logger("ProcessResult").Information("Printing completed successfully.");
                }
                else if (result.Owner == "NODataToPrint")
                {
                    Android.Widget.Toast.MakeText(this, result.Data as string, ToastLength.Long).Show();
                }
                else if (result.Owner == "Finalize")
                {
                    ShowPopupOk(Resource.String.TripSuccessfullyFinalize, async delegate (object s, EventArgs e)
                    {
                        await ReloadView();
                    });
                }
                else if (result.Owner == "PrintTripADR")
                {
                    // A confirmed trip ADR print is keyed by the shipment number held in
                    // TripDeliveryInfo, not by tripNumber.
                    ShowPopupYesNo(Resource.String.DangerousGoodsPrintConfirmMessage, async delegate (object s, EventArgs ev)
                    {
                        var adrData = new Dictionary<string, string>()
                        {
                            { "TripNumber", TripDeliveryInfo.Instance.shipmentNumber }
                        };
                        var adrResult = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.PrintTripADR, adrData);
                        await ProcessResult(adrResult);
                    });
                }
                else if (result.Owner == "PrintADRFlowCtrl")
                {
                    // Here the question text comes from Data, and the print is for the selected
                    // row's delivery.
                    ShowPopupYesNo(result.Data as string, async delegate (object s, EventArgs ev)
                    {
                        var adrData = new Dictionary<string, string>()
                        {
                            { "DeliveryNumber", adapter.deliveryData[selecteditemPos].DeliveryNo }
                        };
                        var adrResult = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.PrintDeliveryADR, adrData);
                        await ProcessResult(adrResult);
                    });
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                if (result.Owner == "AboutFlowCtrl")
                {
                    ShowAboutBox();
                }
                else if (result.Owner == TripDeliveryController.TripOwner.UploadDelivery.ToString())
                {
                    // Data must be TripDeliveryUploadDetails, because the direct cast throws for
                    // another type. A null skips the status update but still shows the popup.
                    TripDeliveryUploadDetails details = (TripDeliveryUploadDetails)result.Data;
                    if (details != null)
                    {
                        // Each uploaded id is marked in three places: the Delivery model, the
                        // adapter's row and the row in deliveryData. This keeps both lists in
                        // agreement even when they are different objects.
                        foreach (int item in details.DeliveryId)
                        {
                            var deliverData = lstTripDelivery.Where(x => x.id.Equals(item)).FirstOrDefault();
                            deliverData.delivery_status = Draravo.LiMA_NG.Common.DeliveryConstants.UPLOADED_DELIVERY_STATUS;

                            // to refresh the data with delivery new status
                            var ctrlView = adapter.deliveryData.Where(d => d.deliveryId == item).FirstOrDefault();
                            ctrlView.Status = Draravo.LiMA_NG.Common.DeliveryConstants.UPLOADED_DELIVERY_STATUS;

                            var itemData = deliveryData.Where(x => x.deliveryId.Equals(item)).FirstOrDefault();
                            itemData.Status = Draravo.LiMA_NG.Common.DeliveryConstants.UPLOADED_DELIVERY_STATUS;

                            adapter.NotifyDataSetChanged();
                            // FindIndex gives the row index for the id, or -1 when no adapter row
                            // has it.
                            adapter.NotifyItemRemoved(adapter.deliveryData.FindIndex(i => i.deliveryId == item));
                        }
                    }

                    ShowPopupOk(Resources.GetString(Resource.String.DeliveryUploadMessage), delegate (object s, EventArgs e)
                    {
                       
                        if (details != null)
                        {
                            // The summary popup opens from the first popup's callback when either
                            // count is above zero. With 2 of 3 uploaded, the format gets "2" and
                            // "3".
                            if (details.UploadedDeliveryCount > 0 || details.TotalDeliveryCount > 0)
                            {
                                ShowPopupOk(string.Format(Resources.GetString(Resource.String.DeliveryUpload), details.UploadedDeliveryCount.ToString(), details.TotalDeliveryCount.ToString()), null);
                            }
                        }
                    });

                    // reloading text value after finalize (when UI hides).
                    if (totaldelivery != null && deliveryData != null)
                    {
                        // The count label is set again from deliveryData after the statuses
                        // change.
                        totaldelivery.Text = string.Format(Resources.GetString(Resource.String.Deliveries), deliveryData.Count.ToString());
                    }
                    // For marking delivery in purple color after upload
                    SetToolBarItems(false, selecteditemPos, false, false, true);
                }
                else if (result.Owner == RouteConstants.TRIPCOMPLETE)
                {
                    var tripDetailData = result.Data as TripDeliveryUploadDetails;

                    // Rows are marked only when every list exists. Each id from the reply sets the
                    // status of every adapter row with that deliveryId.
                    if (tripDetailData != null && adapter != null && adapter.deliveryData != null && lstTripDelivery != null)
                    {
                        foreach (var item in tripDetailData.DeliveryId)
                        {
                            foreach (ItemModel itemData in adapter.deliveryData)
                            {
                                if (itemData.deliveryId.Equals(item))
                                {
                                    itemData.Status = Draravo.LiMA_NG.Common.DeliveryConstants.UPLOADED_DELIVERY_STATUS;
                                    NGLog.Logger("ProcessResult").Information("Delivery Uploaded sucessfully for delivery number - " + itemData.DeliveryNo + ".");
                                }
                            }
                        }
                    }
                    // A difference between the total and uploaded counts, such as 3 against 2,
                    // plays the error sound and shows the upload error.
                    if (tripDetailData.TotalDeliveryCount != tripDetailData.UploadedDeliveryCount)
                    {
                        CommonBase.playRumble(CommonBase.Sound.error);
                        ShowPopupOk(Resources.GetString(Resource.String.UploadDeliveryError), null);

                    }
                    adapter.NotifyDataSetChanged();
                    // For marking delivery in purple color after upload
                    SetToolBarItems(false, selecteditemPos, false, false, true);
                }
                else if (result.Owner == "DownloadNewDeliveryFlowCtrl")
                {
                    TripDeliveryInfo.Instance.IsFromTripSelection = true;
                    await ReloadView();
                }
                else if (result.Owner == TripDeliveryController.TripOwner.Menu.ToString())
                {
                    // Data must be a tuple of menu items and labels. Both are cached for
                    // ToolBar_NavigationOnClick and GetMenu before the side menu is filled.
                    var returnedData = result.Data as Tuple<AuxillaryMenuAuxillaryMenuItem[], List<string>>;
                    menuItems = returnedData.Item1;
                    auxilarryMenuLabel = returnedData.Item2;
                    LoadNavigationView(auxilarryMenuLabel);
                }
                else if (result.Owner == TripDeliveryController.TripOwner.Restore.ToString())
                {
                    // Restore replies carry four items: Delivery models, rows, a string and the
                    // canceled flag that picks how the selection is restored.
                    var restoreResult = result.Data as Tuple<List<Delivery>, List<ItemModel>, string, bool>;
                    lstTripDelivery = restoreResult.Item1;
                    deliveryData = restoreResult.Item2;
                    bool isCanceledDelivery = restoreResult.Item4;
                    UpdateAdapterAfterCancelOrStoUpload(isCanceledDelivery);
                }
                else if (result.Owner == TripDeliveryController.TripOwner.CancelDelivery.ToString())
                {
                    // Only the adapter's list is replaced here, and deliveryData and
                    // lstTripDelivery keep their previous contents.
                    adapter.deliveryData = result.Data as List<ItemModel>;
                }
                else if (result.Owner == TripDeliveryController.TripOwner.CancelShipment.ToString())
                {
                    var restoreResult = result.Data as Tuple<List<Delivery>, List<ItemModel>>;
                    deliveryData = restoreResult.Item2;
                    lstTripDelivery = restoreResult.Item1;
                    // A shipment cancel always restores the selection the canceled way.
                    UpdateAdapterAfterCancelOrStoUpload(true);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult) // the trip controller ends this screen with FinishWithResult and the next code
            {
                // Ends the screen with the code in Data, which must be a boxed actionResultCode or
                // its underlying integer for the cast to succeed. Owners that need extra steps are
                // checked first.
                if (result.Owner == "AddNewDeliveryFlowCtrl")
                {
                    EnableFinalizerButton();
                    Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
                }
                else if (result.Owner == RouteConstants.TDGPREVIEW)
                {
                    // For the TDG preview, the code is the second item of a tuple.
                    var tdgPreviewResult = result.Data as Tuple<string, ProcessFlowConstants.actionResultCode>;
                    Finish(tdgPreviewResult.Item2, null);
                }
                else if (result.Owner == "Finalize")
                {
                    // The finalize guard, the button and the selection are put back before the
                    // screen ends.
                    selecteditemPos = 0;
                    finalizeTrip.Enabled = true;
                    isFinaliseProcess = true;
                    Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
                }
                else if (TripDeliveryController.IsImpress && !TripDeliveryInfo.Instance.DeliveryHasPalletInfo && result.Owner == RouteConstants.STARTDELIVERY)
                {
                    ShowPopupOk(Resource.String.NoPalletForDelivery, delegate (object s, EventArgs e)
                    {
                        Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
                    });
                }

                else
                {
                    Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Approval)
            {
                // Data must be a dictionary without DeliveredItems or TripDeliveryDetails keys,
                // because Add throws on a duplicate key. Only a FinalizeDelivery owner asks the
                // user, and the same dictionary, now holding both lists, is then sent back as the
                // FinalizeDelivery event.
                var returnedData = result.Data as Dictionary<string, object>;
                returnedData.Add("DeliveredItems", adapter.deliveryData);
                returnedData.Add("TripDeliveryDetails", lstTripDelivery);

                if (result.Owner.Equals(TripDeliveryController.TripDeliveryEvents.FinalizeDelivery.ToString()))
                {
                    ShowPopupYesNo(Convert.ToString(returnedData[DataKeys.Message]), async delegate (object s, EventArgs e)
                    {
                        var finalizeEvent = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.FinalizeDelivery, returnedData);
                        await ProcessResult(finalizeEvent);
                    });
                }

            }
        }
        #endregion
        /// <summary>
        /// Points the adapter at deliveryData and selects the row for deliveryNumber again.
        /// FindIndex matches on DeliveryNo, so both branches land on the first row with that
        /// number: numbers A, B, B with deliveryNumber B give index 1. The non-canceled branch also
        /// turns the start button back on with its fixed color. EnableFinalizerButton runs even
        /// without an adapter.
        /// </summary>
        private void UpdateAdapterAfterCancelOrStoUpload(bool isCanceledDelivery)
        {
            if (adapter != null)
            {
                adapter.deliveryData = deliveryData;
                if (isCanceledDelivery)
                {
                    adapter.SelectedPosition = deliveryData.FindIndex(d => d.DeliveryNo == deliveryData.Where(i => i.DeliveryNo == deliveryNumber).LastOrDefault().DeliveryNo);
                    adapter.OnItemClick(adapter.SelectedPosition);
                }
                else
                {
                    adapter.SelectedPosition = deliveryData.FindIndex(d => d.DeliveryNo == deliveryData.Where(i => i.DeliveryNo == deliveryNumber).FirstOrDefault().DeliveryNo);
                    adapter.OnItemClick(adapter.SelectedPosition);
                    if (startDelivery != null)
                    {
                        startDelivery.Clickable = true;
                        startDelivery.Enabled = true;
                        startDelivery.SetBackgroundColor(Android.Graphics.Color.ParseColor("#008ac4"));
                    }
                }
                adapter.NotifyDataSetChanged();
            }
            EnableFinalizerButton();
        }
        private string GetMenu(int itemID, string titleFormatted)
        {
            // Titles arrive title-cased from LoadNavigationView, so labels are compared
            // upper-cased: "Trip Complete" matches a Label of "TRIP COMPLETE". No match gives null
            // unless the id belongs to one of the two fixed entries.
            string menuFlow = menuItems.Where(item => item.Label.ToUpper() == titleFormatted.ToUpper()).Select(item => item.Flow).FirstOrDefault();
            if (itemID == Resource.Id.nav_About)
            {
                menuFlow = ConstantString.ABOUT;

            }
            else if (itemID == Resource.Id.nav_Configure_Printer)
            {
                menuFlow = ConstantString.CONFIGURAEPRINTER;
            }
            return menuFlow;
        }

        /// <summary>
        /// For TRIPCOMPLETE the count is 0 when the adapter list is empty, otherwise the size of
        /// deliveryData. For example, an empty adapter list with 5 rows in deliveryData gives 0,
        /// while other flows give 5.
        /// </summary>
        private int GetDeliveryCount(string menuFlow)
        {
            int count = deliveryData.Count;
            if (menuFlow == RouteConstants.TRIPCOMPLETE)
            {
                count = adapter.deliveryData.Count != 0 ? deliveryData.Count : 0;
            }
            return count;
        }

        private string GetDialogMessage(string menuFlow)
        {
            // Loading is the default text. The synchronize, TDG preview and trip complete flows
            // get their own progress text.
            string value = Resources.GetString(Resource.String.Loading);
            if (menuFlow == RouteConstants.SYNCHRENIZEFLOW)
            {
                value = Resources.GetString(Resource.String.ReloadScreen);
            }
            else if (menuFlow == RouteConstants.TDGPREVIEW)
            {
                value = Resources.GetString(Resource.String.ReloadADR);
            }
            else if (menuFlow == RouteConstants.TRIPCOMPLETE)
            {
                value = Resources.GetString(Resource.String.Uploading);
            }
            return value;
        }
        private async Task ProcessToProcessingScreen()
        {
            Android.App.ProgressDialog progressDialog = null;
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.generic_popup_Loading));
            // The selected row's number is read before the connectivity call, so the request
            // targets the row that was selected when start was tapped.
            var deliveryInfo = new Dictionary<string, object>()
            {
                { "DeliveryNumber", adapter.deliveryData[selecteditemPos].DeliveryNo },
                { "IsPaperLessDelivery", isPaperLessDelivery }
            };
            // On NIPP the controller keeps whether the device is online, which its cylinder lookups need.
            await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.CheckConnectivity, null);
            // Only this reply goes through ProcessResult, and the connectivity reply is not
            // inspected.
            var result = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.ProcessToProcessingScreen, deliveryInfo);
            HideProgressBar(progressDialog);
            await ProcessResult(result);
        }

        private void SetRecyclerView()
        {
            // The second SetLayoutManager call replaces the first. Both lay the rows out
            // vertically, top to bottom.
            this.itemCycler = FindViewById<RecyclerView>(Resource.Id.scheduleView);
            itemCycler.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            totaldelivery = FindViewById<TextView>(Resource.Id.txt_delivery);
            // The count label needs deliveryData to be set, so SetTripData must have run.
            totaldelivery.Text = string.Format(GetString(Resource.String.Deliveries), Convert.ToString(deliveryData.Count));
            itemCycler.SetAdapter(adapter);
            itemCycler.HasFixedSize = true;
            itemCycler.SetLayoutManager(new LinearLayoutManager(this));
        }



        private async Task SetTripData()
        {
            // Keys are read by name, so a missing key throws. An entry of a different type becomes
            // null through the as casts.
            var tripAndDeliveryList = await this.GetController().GetInteractionData(deliveryData, (int)TripDeliveryController.TripDeliveryEvents.GetTripData, (int)TripDeliveryController.TripDeliveryProccessUI.OptionsMenu);

            deliveryData = tripAndDeliveryList[DataKeys.DeliveryData] as List<ItemModel>;
            lstTripDelivery = tripAndDeliveryList[DataKeys.TripDeliveryDetails] as List<Model.Delivery>;
            dataModel = tripAndDeliveryList[DataKeys.ReasonCode] as List<ReasonCodeModel>;

            // Convert.ToString turns a null trip number into an empty string, which OnCreate shows
            // as "0".
            tripNumber = Convert.ToString(tripAndDeliveryList[DataKeys.TripNumber]);

            // The adapter is built only on the first call, around the list fetched here, and later
            // calls leave it alone.
            if (adapter == null) adapter = new ItemAdapter(this, deliveryData);
        }

        private async Task<ProgressDialog> UploadTripAfterMsg(ProgressDialog progressDialog)
        {
            // The guard and the button are locked for the whole upload and unlocked after the
            // reply is processed.
            isFinaliseProcess = false;
            finalizeTrip.Enabled = false;

            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.Uploading));

            // Same delivered-or-canceled filter as the upload button, and null when the adapter
            // has no list.
            var existingDelivery = adapter?.deliveryData?.Where(d => d.Status == Draravo.LiMA_NG.Common.DeliveryConstants.DELIVERED_OR_COMPLETED_DELIVERY_STATUS || d.isCanceld == 1).ToList();

            // to get trip details
            var diData = new Dictionary<string, object>()
            {
                { "TripNumber", txtTripNum.Text},
                {"DeliveryItem",existingDelivery }
            };

            // TripNumber in diData carries the text shown in txtTripNum, label prefix included,
            // not the tripNumber field. As in BtnUpload_Click, StartNew returns a Task of Task:
            // the first await yields the controller task and the second waits for its reply.
            var finaliseTripTask = await Task.Factory.StartNew(() =>
            {
                return this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.FinaliseTrip, diData);
            });

            await finaliseTripTask;
            HideProgressBar(progressDialog);
            await ProcessResult(finaliseTripTask.Result);
            isFinaliseProcess = true;
            finalizeTrip.Enabled = true;
            // The dialog created here is returned so that callers can hide it in their own catch
            // blocks.
            return progressDialog;
        }

        /// <summary>
        /// Counts rows that are still in process or not started. Any such row shows the start
        /// button and hides finalize: with statuses delivered, not started and uploaded, the count
        /// is 1. A count of 0 hides start and shows finalize. An empty list shows finalize enabled,
        /// and a null list changes nothing.
        /// </summary>
        private void EnableFinalizerButton()
        {
            if (deliveryData != null)
            {
                if (deliveryData.Count() > 0)
                {
                    //enbale diable start and finaize button based on delivery status
                    Int32 processCount = deliveryData.Where(t => t.Status == Draravo.LiMA_NG.Common.DeliveryConstants.DELIVERY_IN_PROCESS || t.Status == Draravo.LiMA_NG.Common.DeliveryConstants.NOT_STARTED_DELIVERY_STATUS).Count();

                    if (processCount > 0)
                    {
                        startDelivery.Visibility = ViewStates.Visible;
                        startDelivery.Enabled = true;

                        finalizeTrip.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        startDelivery.Visibility = ViewStates.Gone;
                        startDelivery.Enabled = true;
                        finalizeTrip.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    startDelivery.Visibility = ViewStates.Gone;
                    finalizeTrip.Visibility = ViewStates.Visible;
                    // Only the empty case enables finalize here. Otherwise its enabled state stays
                    // as the finalize flow left it.
                    finalizeTrip.Enabled = true;
                }
            }
        }

        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            Android.App.ProgressDialog dialog = null;
            ShowProgressBar(ref dialog, Resources.GetString(Resource.String.PrintStatus));
            var dictionary = new Dictionary<string, object>();
            // Printing targets deliveryNumber, not the row at selecteditemPos. The local
            // deliveryData shadows the field and holds the matching Delivery model, or null.
            var deliveryData = lstTripDelivery.Where(t => t.delivery_number == deliveryNumber).FirstOrDefault();
            dictionary.Add("IsPaperLessDelivery", isPaperLessDelivery);
            dictionary.Add("DeliveryData", deliveryData);
            var printResult = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.PrintDelivery, dictionary);
            HideProgressBar(dialog);
            await ProcessResult(printResult);
        }


        // to upload delivery
        private async Task<LNGControllerResult> UploadDeliveredData()
        {
            // The whole adapter list goes to the controller, not the filtered list that
            // BtnUpload_Click checked.
            NGLog.Logger("UploadDeliveredData").Information("Start Uploading the Trip of " + txtTripNum.Text
                + " for delivery number - " + adapter.deliveryData[selecteditemPos].DeliveryNo + ".");

            return await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.UploadDelivery, adapter.deliveryData);
        }

        private FragmentTransaction GetFragmentManager(string tag)
        {
            // Any fragment already shown under the tag is removed in the same transaction, and the
            // new one goes on the back stack. DialogFragment.Show with this transaction adds the
            // dialog and commits it.
            FragmentTransaction ft = FragmentManager.BeginTransaction();
            Android.App.Fragment prev = FragmentManager.FindFragmentByTag(tag);
            if (prev != null)
            {
                ft.Remove(prev);
            }
            ft.AddToBackStack(tag);
            return ft;
        }

        /// <summary>
        /// Sends the given number, not the selected row, together with the paperless flag. The
        /// reply is handled by ProcessResult.
        /// </summary>
        internal async Task NavigateToDeliveryDetails(string deliveryNumber)
        {
            var navData = new Dictionary<string, object>()
            {
                { "DeliveryNumber", deliveryNumber },
                { "IsPaperLessDelivery", isPaperLessDelivery }
            };

            var result = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.NavigateToDeliveryDetails, navData);
            await ProcessResult(result);
        }

        /// <summary>
        /// Runs the cancel request with code "C" on a thread-pool task and waits for it. The result
        /// is assigned inside the task and read only after the await, so the placeholder object is
        /// replaced before ProcessResult sees it.
        /// </summary>
        internal async Task<ProgressDialog> HandleAndRestoreForRspTrip()
        {
            // when creating delivery through Forms. Delivery deletion/trip cancellation operation is carried on in SAP
            ProgressDialog progressDialog = null;
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.CancelingDelivery));
         
            var result = new LNGControllerResult();
            await Task.Run(async () =>
            {
                result = await HandleRestoreAndReasonCode("C", true);
            });
            HideProgressBar(progressDialog);
            await ProcessResult(result);
         
            return progressDialog;
        }


        internal async Task<LNGControllerResult> HandleRestoreAndReasonCode(string reasonCode, bool isCanceled)
        {
            // Sends both current lists, the code, the flag and deliveryNumber. Both callers pass
            // the reply to ProcessResult.
            var restoreData = new Dictionary<string, object>()
            {
                { DataKeys.TripDeliveryDetails, lstTripDelivery },
                { DataKeys.DeliveryData, deliveryData },
                { DataKeys.ReasonCode, reasonCode },
                { DataKeys.IsCanceled , isCanceled},
                { DataKeys.DeliveryNumber, deliveryNumber }
            };
            var restoreResult = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ScheduleTrip, (int)TripDeliveryController.TripDeliveryEvents.RestoreOrCancelDelivery, restoreData);
            return restoreResult;
        }

        internal void OpenReasonCodePopup()
        {
            // Repeats the route check from ProcessOnCancellingDelivery, so a direct call also
            // skips the dialog for paperless or IsIntouch setups.
            if (!isPaperLessDelivery && !ConfigurationManager.Instance.ConfiguredBackendType.IsIntouch)
            {
                string selectedStatus = adapter.deliveryData[selecteditemPos].Status;
                // Reason codes are asked only for deliveries that are not finished. Delivered and
                // uploaded deliveries are skipped without any message.
                if (selectedStatus.Equals(Draravo.LiMA_NG.Common.DeliveryConstants.DELIVERED_OR_COMPLETED_DELIVERY_STATUS) || 
                    selectedStatus.Equals(Draravo.LiMA_NG.Common.DeliveryConstants.UPLOADED_DELIVERY_STATUS))
                {
                    return;
                }
                // The dialog gets the delivery, the reason codes, the adapter and the list view.
                reasonCodeLayout reasonCode = new reasonCodeLayout();
                reasonCode.NewInstance(null, deliveryNumber, dataModel, adapter, itemCycler);
                reasonCode.Show(GetFragmentManager("ReasonCodeDialog"), "ReasonCodeDialog");
                // The buttons are recomputed right after the dialog is shown, before any code is
                // chosen.
                EnableFinalizerButton();
            }
        }
    }
}
