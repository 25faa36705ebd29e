/*
 * Lists trips from the controller and lets the driver open one, delete checked trips, print an ADR
 * report for one checked trip, sync, or leave. Almost every action sends an event code to the
 * TripSelectionActivity interaction and passes the answer to ProcessResult. ProcessResult picks a
 * reaction from the result code and the Owner string: rebuild the list, show a toast or popup, or
 * finish with a screen code. A long press on a row enters a selection mode in which row checkboxes
 * and the delete and print buttons are shown. Back and the toolbar navigation then read the delete
 * button's visibility as the flag for that mode. Two listener classes hold the activity and
 * forward clicks to its internal methods.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "TripSelectionActivity", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TripSelectionActivity : LNGActivity
    {
        /// <summary>
        /// Created only when ProcessResult gets an Ok result from the "tripAdapter" owner; code
        /// that calls NotifyDataSetChanged relies on a list having been shown first.
        /// </summary>
        private TripAdapter tripAdapter;
        /// <summary>
        /// Shared by Sync and the delete confirmation; PrintADRReport uses its own local dialog
        /// instead.
        /// </summary>
        private ProgressDialog progressDialog;
        private ListView listTrips;
        private List<Trip> trips;
        private bool isPaperlessDelivery;
        /// <summary>
        /// Read from configuration in OnCreate; when true, the location service is started there if
        /// it is not already tracking.
        /// </summary>
        private bool isParagonEventCapturingAllowed;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.tripSelection);

                InitializeBurgerMenu(Resource.Id.mToolbar);

                // The task is awaited, so the UI thread is not blocked while the controller
                // answers.
                var result = await ChekKeyEnabledForPrintTripADR();
                // The ADR, feedback and fleet-stats menu entries are loaded only when both the
                // IsImpress flag and the controller's ADR key are true; otherwise
                // LoadNavigationView is not called here.
                if (TripDeliveryController.IsImpress && result)
                {
                    Dictionary<int, int> keyValuePairs = new Dictionary<int, int>();
                    keyValuePairs.Add(Resource.Id.miADR, Resource.String.adr_options);
                    keyValuePairs.Add(Resource.Id.miFeedback, Resource.String.Feedbck);
                    keyValuePairs.Add(Resource.Id.miFleetStats, Resource.String.FleetStats);
                  

                    LoadNavigationView(keyValuePairs);
                }

                listTrips = FindViewById<ListView>(Resource.Id.listTrips);
                isPaperlessDelivery = CommonBase.isRspTrip;

                // Both listeners keep a reference to this activity; a tap opens a trip and a long
                // press enters selection mode.
                listTrips.OnItemClickListener = new AItemListner(this);
                listTrips.OnItemLongClickListener = new OnListViewLongClick(this);

                //Show Trips. sync would be called if not paperless delivery
                ProcessResult(await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, 4));

                // A Finish call inside ProcessResult does not stop this method, so the location
                // check below still runs when the list request closes the screen.
                isParagonEventCapturingAllowed = ConfigurationManager.Instance.GetKeyAsBoolOrDefault("Common\\ParagonEventCapturing", false);

                if (isParagonEventCapturingAllowed && !LNGLocationService.isLocationTrackingStarted)
                {
                    this.StartService(new Intent(this.ApplicationContext, typeof(LNGLocationService)));
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        public async override void OnBackPressed()
        {
            try
            {
                // The visible delete button marks selection mode; Back then leaves that mode and
                // reloads the list with event 4 instead of leaving the screen.
                if (FindViewById<ImageButton>(Resource.Id.btnDeleteTrip).Visibility == ViewStates.Visible)
                {
                    FindViewById<ImageButton>(Resource.Id.btnDeleteTrip).Visibility = ViewStates.Invisible;
                    FindViewById<ImageButton>(Resource.Id.btnPrintADR).Visibility = ViewStates.Invisible;
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_burger);
                    //Refresh tripSelection
                    ProcessResult(await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, 4));
                }
                else
                {
                    // Outside selection mode, event 20 asks the controller where to go; the direct
                    // cast throws if Data is not an actionResultCode, and the catch only logs it.
                    LNGControllerResult result = await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, 20);
                    Finish((ProcessFlowConstants.actionResultCode)result.Data);
                }

            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        protected override void OnResume()
        {
            base.OnResume();
            // The GPS check runs on every return to the foreground, not only on first creation.
            CheckGpsConnection();
        }

        protected  override async System.Threading.Tasks.Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            // SelectADRLanugaes is async void, so true is returned before the controller answers,
            // while fleet stats awaits the whole sync. Any other item, feedback included, goes to
            // the base handler.
            switch (itemID)
            {
                case Resource.Id.miADR:
                {
                    SelectADRLanugaes();
                        return true;
                }
                case Resource.Id.miFleetStats:
                {
                        await Sync();
                        return true;
                }
            }

            return await base.HandleBurgerMenuItemSelection(itemID);
        }

        private async void SelectADRLanugaes()
        {
            try
            {  
                // When no exception occurs, the controller's answer finishes this screen with the
                // returned code.
                LNGControllerResult result = await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity,(int) ProcessFlowConstants.actionResultCode.ADROptionsSelected);
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public async System.Threading.Tasks.Task<bool> ChekKeyEnabledForPrintTripADR()
        {
            LNGControllerResult result = await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, (int)ProcessFlowConstants.actionResultCode.ADRKeyEnabled);
            // Convert.ToBoolean turns null Data into false and parses a "True" or "False" string;
            // other strings throw to the caller.
            return Convert.ToBoolean(result.Data);
        }

        private async System.Threading.Tasks.Task PrintADRReport(string tripNumber)
        {
            // The dialog is local, so the retry path below shows and hides its own bar without
            // touching the field used by sync and delete.
            ProgressDialog progressDialog = null;
            try
            {
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.printingADR));
            Dictionary<string, string> data = new Dictionary<string, string>();
            // The trip number is left-padded with zeros to ten characters, so "12345" becomes
            // "0000012345"; a number already ten or more characters long is sent unchanged.
            data.Add("TripNumber", tripNumber.PadLeft(10, '0'));
            LNGControllerResult result = await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, (int)ProcessFlowConstants.actionResultCode.PrintADRReport, data);

            // The controller's ShowError: no ADR layout, or the printer failed.
            if (result.Result == LNGControllerResult.ResultCode.Error)
            {
                CommonBase.playRumble(CommonBase.Sound.alert);
                // The OK handler hides this call's progress bar; HideProgressBar is also called
                // once more below after either branch, whatever the result.
                ShowPopupOk(result.Data as string, new EventHandler((s, ev) =>
                {
                    HideProgressBar(progressDialog);
                }));
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessageInPopup)
            {
                // Yes repeats the whole print for the same trip through a recursive call. No opens
                // the trip instead, sending the padded number with IsFromADR set to true under the
                // same event code a row tap uses.
                ShowPopupYesNo(result.Data as string, new EventHandler(async (s, ev) =>
                {
                    await PrintADRReport(tripNumber);
                }),
                      new EventHandler(async (s, e) =>
                      {
                          HideProgressBar(progressDialog);
                          Dictionary<string, object> itemData = new Dictionary<string, object>();
                          itemData.Add("TripNumber", tripNumber.PadLeft(10, '0'));
                          itemData.Add("IsFromADR", true);
                          LNGControllerResult results = await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, (int)InteractionTypeCodes.OnItemClickTripSelectionActivity, itemData);
                          ProcessResult(results);
                      }));
            }
            // Reached for every result code, including Ok and codes not handled above.
            HideProgressBar(progressDialog);
            }
            catch (Exception ex)
            {
                HideProgressBar(progressDialog);
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public void ProcessResult(LNGControllerResult result)
        {
            // Owner tells which request produced the result; a result whose code and owner match
            // none of the branches below is ignored.
            string owner = result.Owner;

            if (result.Result == LNGControllerResult.ResultCode.CloseActivityOk)
            {
                //Initiate location service here
                //Below condition added to track the tasks received from TDAL processing in TripSelection screen
                if ((ProcessFlowConstants.actionResultCode)result.Data == ProcessFlowConstants.actionResultCode.TaskReceivedFromTDAL)
                {
                    //Start location service
                    if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault("Common\\ParagonEventCapturing", false))
                    {
                        // Starting the service is skipped when tracking is already running, the
                        // same guard OnCreate uses.
                        if (!LNGLocationService.isLocationTrackingStarted)
                            this.StartService(new Intent(this.ApplicationContext, typeof(LNGLocationService)));
                    }
                }
                // Every CloseActivityOk result finishes the screen; the direct cast throws to the
                // caller if Data holds no actionResultCode.
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessageInPopup)
            {
                if (owner == "DeleteTrip")
                {
                    // For a DeleteTrip message, Data is a dictionary holding a resource key under
                    // "message" and the screen code to finish with under "screenCode"; the screen
                    // closes only after OK.
                    var returnData = result.Data as Dictionary<string, object>;

                    ShowPopupOk(LNGResourceManager.Instance.GetString(returnData["message"] as string), new EventHandler((a, b) =>
                    {
                        Finish((ProcessFlowConstants.actionResultCode)returnData["screenCode"]);
                    }));
                }
            }
            // The controller's ShowError: no network for the sync, or a trip that has delivered
            // or cancelled deliveries and is not deleted.
            else if (result.Result == LNGControllerResult.ResultCode.Error)
            {
                //If sn is called from a session and it send a message then it will be shown as Toast.
                if (owner == "sync")
                {
                    // A sync error is shown as a toast with a rumble and leaves the screen as it
                    // is.
                    CommonBase.playRumble(CommonBase.Sound.alert);
                    Toast.MakeText(this, (result.Data as string), ToastLength.Long).Show();
                }
                else if (owner == "DeleteTrip")
                {
                    CommonBase.playRumble(CommonBase.Sound.alert);
                    // The OK handler leaves selection mode and reloads the list with event 4,
                    // whose answer comes back through this method.
                    ShowPopupOk(LNGResourceManager.Instance.GetString("DeleteTripHaveCanceledOrDeliveredDels"), new EventHandler(async (s, ev) =>
                    {
                        FindViewById<ImageButton>(Resource.Id.btnDeleteTrip).Visibility = ViewStates.Invisible;
                        ActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_burger);
                        //Refresh tripSelection
                        ProcessResult(await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, 4));
                    }));
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Ok)
            {
                if (owner == "sync")
                {
                    // A successful sync only shows the controller's message; the list itself is
                    // not rebuilt in this branch.
                    Toast.MakeText(this, result.Data as string, ToastLength.Long).Show();                    
                }
                else if (owner == "tripAdapter")
                {
                    listTrips = null;
                    listTrips = FindViewById<ListView>(Resource.Id.listTrips);
                    // Every list result replaces the adapter, so the rows are built fresh from the
                    // returned trips.
                    tripAdapter = new TripAdapter(this, result.Data as List<Trip>);
                    listTrips.SetAdapter(tripAdapter);
                }
            }
        }

        //Perform sync by calling SN in GetController
        //Update trip list with new data
        private async System.Threading.Tasks.Task Sync()
        {
            try
            {
                // Event 3 runs the sync and its answer is handled by ProcessResult like any other
                // result; any exception hides the bar and shows the sync-failed toast.
                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.sync));
                ProcessResult(await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, 3));
                HideProgressBar(progressDialog);
            }
            catch (Exception ex)
            {
                HideProgressBar(progressDialog);
                NGLog.Logger().Error(ex, "Exception");
                CommonBase.playRumble(CommonBase.Sound.alert);
                Toast.MakeText(this, Resources.GetString(Resource.String.sn_sync_failed), ToastLength.Long).Show();
            }
        }
        internal async void OnItemClick(int position)
        {
            // The controller receives a list position here, whereas the ADR path opens a trip by
            // its padded trip number with IsFromADR true.
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("Position", position);
            data.Add("IsFromADR", false);
            ProcessResult(await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, (int)InteractionTypeCodes.OnItemClickTripSelectionActivity, data));
        }

        internal void DeleteTrip(List<string> tripToBeDeletd)
        {
            try
            {
                // An empty selection only shows a prompt; nothing is sent to the controller.
                if (tripToBeDeletd.Count == 0)
                {
                    ShowPopupOk(Resources.GetString(Resource.String.pleaseTickCheckBox), null);
                }
                else
                {
                    ShowPopupYesNo(Resource.String.qAreYouSureYouWantToDel,
                      new EventHandler(async (s, argument) =>
                      {
                          try
                          {
                          // Yes sends the list of trip numbers with event 6 and lets ProcessResult
                          // show the outcome, then hides the bar.
                          ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.deletingTrip));
                          LNGControllerResult result = await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, 6, tripToBeDeletd);
                          ProcessResult(result);
                          HideProgressBar(progressDialog);
                          }
                          catch (Exception ex)
                          {
                              HideProgressBar(progressDialog);
                              NGLog.Logger().Error(ex, "Exception");
                          }
                      }),
                      new EventHandler(async (s, e) =>
                      {
                          // No leaves selection mode if it is still on and reloads the list with
                          // event 4.
                          ImageButton btnDelTrip = FindViewById<ImageButton>(Resource.Id.btnDeleteTrip);
                          if (btnDelTrip.Visibility == ViewStates.Visible)
                          {
                              btnDelTrip.Visibility = ViewStates.Invisible;
                              tripAdapter.NotifyDataSetChanged();
                              ActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_burger);
                          }
                          LNGControllerResult result = await GetController().ProcessUserEvent((int)InteractionTypeCodes.TripSelectionActivity, 4);
                          ProcessResult(result);
                      }));
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers only building and showing the confirmation; exceptions
                // inside the Yes handler are caught there.
                HideProgressBar(progressDialog);
                NGLog.Logger().Error(ex, "Exception");
                CommonBase.playRumble(CommonBase.Sound.alert);
                Toast.MakeText(this, Resources.GetString(Resource.String.sn_sync_failed), ToastLength.Long).Show();
            }
        }

        internal async void PrintTripADR(string tripNumber)
        {
            // The user must confirm first; the No handler is null, so declining leaves the
            // selection as it is.
            ShowPopupYesNo(Resource.String.thisWillTakeSomeTimeWouldYouLikeToContinue,
                     new EventHandler(async (s, e) =>
                     {
                         await PrintADRReport(tripNumber);
                     }), null);
        }

        protected override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            //If DelTrip icon is visible then change to original settings
            ImageButton btnDelTrip = FindViewById<ImageButton>(Resource.Id.btnDeleteTrip);
            ImageButton btnPrintADR= FindViewById<ImageButton>(Resource.Id.btnPrintADR);
            // Each visible button is hidden on its own, and the base navigation runs only when the
            // print button is not visible at the time of its check.
            if (btnDelTrip.Visibility == ViewStates.Visible)
            {
                btnDelTrip.Visibility = ViewStates.Invisible;
                tripAdapter.NotifyDataSetChanged();
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_burger);
            }
            if (btnPrintADR.Visibility == ViewStates.Visible)
            {
                btnPrintADR.Visibility = ViewStates.Invisible;
                tripAdapter.NotifyDataSetChanged();
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_burger);
            }
            else
                base.ToolBar_NavigationOnClick(sender, e);
        }
    }

    /// <summary>
    /// Forwards the tapped row position to the activity; because OnItemClick is async void, this
    /// catch sees only exceptions thrown before its first await.
    /// </summary>
    class AItemListner : Java.Lang.Object, AdapterView.IOnItemClickListener
    {
        private TripSelectionActivity tripSelection;

        public AItemListner(TripSelectionActivity tripSelection)
        {
            this.tripSelection = tripSelection;
        }
        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            try
            {
                tripSelection.OnItemClick(position);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }

    class OnListViewLongClick : Java.Lang.Object, AdapterView.IOnItemLongClickListener
    {
        private TripSelectionActivity tripSelection;
        /// <summary>
        /// These keep the last handlers attached, so each long press removes them before attaching
        /// new ones and a click never also runs an older handler.
        /// </summary>
        private EventHandler deleteTripClick;
        private EventHandler printADRClick;

        public OnListViewLongClick(TripSelectionActivity tripSelection)
        {
            this.tripSelection = tripSelection;

        }

        bool AdapterView.IOnItemLongClickListener.OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            try
            {
                //If Trip is not in progress then LongPress to make checboxes visible to delete the trip
                ImageButton delTrip = tripSelection.FindViewById<ImageButton>(Resource.Id.btnDeleteTrip);
                // The delete button is shown at once, while the print button appears only after
                // the ADR key check completes.
                delTrip.Visibility = ViewStates.Visible;
                ImageButton printADR = tripSelection.FindViewById<ImageButton>(Resource.Id.btnPrintADR);
                // The enabled check is awaited in a helper, so the UI thread is not blocked.
                ShowPrintADRIfEnabled(printADR);
                tripSelection.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);

                // ChildCount covers only the row views the list currently holds, which for a
                // ListView are the rows laid out on screen; rows scrolled out of view are not
                // changed here.
                for (int i = 0; i < parent.ChildCount; i++)
                {
                    View v = parent.GetChildAt(i);
                    CheckBox chkdelList = v.FindViewById<CheckBox>(Resource.Id.chkDelTrip);
                    chkdelList.Visibility = ViewStates.Visible;
                }
                //Handle Select All items and delete onClick of delete icon
                if (deleteTripClick != null)
                    delTrip.Click -= deleteTripClick;
                if (printADRClick != null)
                    printADR.Click -= printADRClick;
                // The new handlers capture this long press's parent, so a click reads the
                // checkboxes of that same list.
                deleteTripClick = (s, ev) => { OnDeleteTripClick(parent); };
                printADRClick = (s, ev) => { OnPrintTripADRClick(parent); };
                delTrip.Click += deleteTripClick;
                printADR.Click += printADRClick;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            // Returning true consumes the long press, even after an exception, so no ordinary item
            // click follows it.
            return true;
        }

        private async void ShowPrintADRIfEnabled(ImageButton printADR)
        {
            try
            {
                // The button stays hidden when the key is off; this method only ever makes it
                // visible.
                if (await tripSelection.ChekKeyEnabledForPrintTripADR())
                {
                    printADR.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private void OnDeleteTripClick(AdapterView parent)
        {
            List<string> tripToBeDeletd = new List<string>();
            // Only the checked rows among the current children are collected; the activity handles
            // an empty list with a prompt.
            for (int i = 0; i < parent.ChildCount; i++)
            {
                View currentChild = parent.GetChildAt(i);
                CheckBox chkdelList = currentChild.FindViewById<CheckBox>(Resource.Id.chkDelTrip);
                if (chkdelList.Checked)
                {
                    TextView text = currentChild.FindViewById<TextView>(Resource.Id.txtshipmentnumber);
                    // The trip number is taken from the row's shipment number, which TripAdapter sets.
                    tripToBeDeletd.Add(text.Text);
                }
            }
            tripSelection.DeleteTrip(tripToBeDeletd);
        }

        private void OnPrintTripADRClick(AdapterView parent)
        {
            List<string> printTrip = new List<string>();
            for (int i = 0; i < parent.ChildCount; i++)
            {
                View currentChild = parent.GetChildAt(i);
                CheckBox chkdelList = currentChild.FindViewById<CheckBox>(Resource.Id.chkDelTrip);
                if (chkdelList.Checked)
                {
                    TextView text = currentChild.FindViewById<TextView>(Resource.Id.txtshipmentnumber);
                    printTrip.Add(text.Text);
                }
            }
            // Exactly one ticked row is required: two or more ticked rows show the
            // one-trip-at-a-time toast, and none shows the tick-a-box toast.
            if (printTrip.Count > 1)
            {
                Toast.MakeText(tripSelection, Resource.String.CanPrintOneTripAtTime, ToastLength.Long).Show();
            }
            else if(printTrip.Count == 0)
            {
                Toast.MakeText(tripSelection, Resource.String.pleaseTickCheckBox, ToastLength.Long).Show();
            }
            else
                tripSelection.PrintTripADR(printTrip[0]);
        }
    }
}
