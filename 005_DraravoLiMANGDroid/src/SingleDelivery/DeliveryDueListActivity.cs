/*
 * Lists the deliveries due in the single delivery flow and runs the actions on them. OnCreate
 * loads Delivery models and list item models from the controller and binds the item models to a
 * RecyclerView. HandleItemClick keeps selecteditemPos and deliveryNumber on the chosen row. Most
 * actions first call ValidateUserInput with a Mode to get a confirmation text or an error, then
 * send ProcessUserEvent with a state and trigger once the user says yes. ProcessResult turns
 * results into popups or finishes the activity with an action code. When the list is replaced,
 * ReloadAdapter rebuilds the adapter and resets the selection to the first row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.OS;
using Android.Support.V7.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using Serilog;
using Draravo.LiMA_NG.HardwareAbstraction;
using Xamarin.Essentials;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Draravo.LiMA_NG.Droid
{
    [Android.App.Activity(Label = "DeliveryDueListActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeliveryDueListActivity : LNGActivity
    {
        /// <summary>
        /// The single delivery controller's views this list talks to: the due list, and the
        /// start screen the service triggers go to.
        /// </summary>
        private static class LNGState
        {
            public const int DeliveryDueListState = (int)SingleDeliveryController.Interaction.MultipleDeliveryDueList;
            public const int StartScreen = (int)SingleDeliveryController.Interaction.DownloadDelivery;
        }

        /// <summary>
        /// The events this list sends, as the controller's due list takes them
        /// (Constants.actionResultCode); logoff and the service start and stop have no due list
        /// event of their own.
        /// </summary>
        private static class LNGTrigger
        {
            public const int Back = (int)Constants.actionResultCode.CancelTripDelivery;
            public const int PrintADR = (int)Constants.actionResultCode.PrintTripADR;
            public const int VerifyADR = (int)Constants.actionResultCode.CheckTripForADR;
            public const int DeleteADR = (int)Constants.actionResultCode.DeleteADRofTrip;
            public const int streamAssignDueDeliveryData = (int)Constants.actionResultCode.UpdateDelivery;
            public const int streamDeleteDueDeliveryData = (int)Constants.actionResultCode.DeleteTripDelivery;
            public const int streamUploadDueListPoD = (int)Constants.actionResultCode.UploadCompleted;
            public const int IntelliDeliver = (int)Constants.actionResultCode.SelectedDelivery;
            public const int CustomerPreview = (int)Constants.actionResultCode.GetCustomerAddress;
            /// <summary>
            /// Same code as CustomerPreview, so both send one event and differ only in the data
            /// passed with it.
            /// </summary>
            public const int streamDLDAddressLookup = (int)Constants.actionResultCode.GetCustomerAddress;
            /// <summary>
            /// Worked: Logoff is UploadCompleted + 1, ESBStartup is UploadCompleted + 2 and
            /// ESShutdown is UploadCompleted + 3.
            /// </summary>
            public const int Logoff = (int)Constants.actionResultCode.UploadCompleted + 1;
            public const int ESBStartup = Logoff + 1;
            public const int ESShutdown = ESBStartup + 1;
        }

        /// <summary>
        /// Static, so each new instance overwrites it in OnCreate and every instance shares the
        /// last view assigned.
        /// </summary>
        public static ImageButton btnCancel;
        private ImageButton btnUpload;
        private Button btnStartDelivery;

        private AlertDialog dialog;
        /// <summary>
        /// Rows shown in the list; replaced wholesale by the controller results in
        /// ChangeDeliveryStatus, delete, upload and OnCreate.
        /// </summary>
        private List<ItemModel> deliveryItemModels = new List<ItemModel>();
        private RecyclerView itemCycler;
        private ProgressDialog progressDialog;
        private DeliveryDueListItemAdapter adapter;

        /// <summary>
        /// Index of the selected row in deliveryItemModels and in the adapter's list. It starts at
        /// 0, is set by HandleItemClick and is reset to 0 by ReloadAdapter.
        /// </summary>
        private int selecteditemPos;
        /// <summary>
        /// Delivery that the menu, delete and status actions act on; set to empty when the list
        /// becomes empty.
        /// </summary>
        private string deliveryNumber;
        /// <summary>
        /// Set while an ADR print is awaiting the controller, so a second print request is ignored.
        /// </summary>
        bool printingNow;
        /// <summary>
        /// Full delivery records, used by GetCustomerDetails to look one up by number.
        /// </summary>
        private List<Model.Delivery> deliveries;

        /// <summary>
        /// Back goes to the controller as the Back trigger and is not passed to the base class; a
        /// Restart or FinishWithResult reply is what closes the list.
        /// </summary>
        public override async void OnBackPressed()
        {
            var result = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.Back, null);
            this.ProcessResult(result);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Runs on every return to the foreground, not only on first start.
            CommonBase.ClearSignModel();
        }

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Draravo.LiMA_NG.Droid.Resource.Layout.DeliveryListDue);

                // Pairs each drawer menu item id with the string resource it is given to
                // InitializeBurgerMenu with.
                Dictionary<int, int> menuIDs = new Dictionary<int, int>
                {
                    { Draravo.LiMA_NG.Droid.Resource.Id.menu_DD_Delivery_List, Draravo.LiMA_NG.Droid.Resource.String.nav_DD_Delivery_List },
                    { Draravo.LiMA_NG.Droid.Resource.Id.menu_DD_Print_ADR, Draravo.LiMA_NG.Droid.Resource.String.nav_DD_Print_ADR },
                    { Draravo.LiMA_NG.Droid.Resource.Id.menu_Logoff, Draravo.LiMA_NG.Droid.Resource.String.nav_Logoff },
                    { Draravo.LiMA_NG.Droid.Resource.Id.menu_ES_Startup, Draravo.LiMA_NG.Droid.Resource.String.nav_ES_Startup },
                    { Draravo.LiMA_NG.Droid.Resource.Id.menu_DD_Delete_ADR, Draravo.LiMA_NG.Droid.Resource.String.nav_DD_Delete_ADR },
                    { Draravo.LiMA_NG.Droid.Resource.Id.menu_ES_Shutdown, Draravo.LiMA_NG.Droid.Resource.String.nav_ES_Shutdown },
                    { Draravo.LiMA_NG.Droid.Resource.Id.menu_Help, Draravo.LiMA_NG.Droid.Resource.String.nav_Help }
                };
                InitializeBurgerMenu(
                    Draravo.LiMA_NG.Droid.Resource.Id.main_drawer_layout,
                    Draravo.LiMA_NG.Droid.Resource.Id.nav_view_main,
                    Draravo.LiMA_NG.Droid.Resource.Id.btnMenuIcon,
                    menuIDs);

                // get hold of POP data store
                var data = await GetController().GetInteractionData(null, (int)SingleDeliveryController.ControllerInteraction.SelectDelivery);

                // Both casts give null if the controller stores another type. A null item list
                // makes the Count on the subtitle throw, and the catch below only logs it.
                this.deliveries = data[ProcessFlowConstants.DeliveryItems] as List<Model.Delivery>;
                this.deliveryItemModels = data[ProcessFlowConstants.ModelItems] as List<ItemModel>;
                btnCancel = FindViewById<ImageButton>(Resource.Id.btnLeft);
                btnUpload = FindViewById<ImageButton>(Resource.Id.btnRight);
                btnStartDelivery = FindViewById<Button>(Resource.Id.btnDDForward);
                var btnSearch = FindViewById<ImageButton>(Resource.Id.btnSearch);

                var btnDDInfo = FindViewById<ImageButton>(Resource.Id.btnDDNext);
                var btnScan = FindViewById<Button>(Resource.Id.btnScan);
                // Search, info and scan buttons of the shared layout are not used on this screen.
                btnSearch.Visibility = ViewStates.Gone;
                btnDDInfo.Visibility = ViewStates.Gone;
                btnScan.Visibility = ViewStates.Gone;

                var tvTitle = FindViewById<TextView>(Resource.Id.tvTitle);
                tvTitle.SetText(Resource.String.DeliveryDueListActivityTitle);
                var tvSubTitle = FindViewById<TextView>(Resource.Id.tvSubtitle);
                // Worked: with 3 item models the subtitle is the resource text followed by "3".
                tvSubTitle.Text = Resources.GetString(Resource.String.DeliveryDueListActivityDeliveries) + deliveryItemModels.Count.ToString();

                if (adapter == null)
                {
                    adapter = new DeliveryDueListItemAdapter(this, deliveryItemModels);
                }

                if (deliveryItemModels != null && deliveryItemModels.Count > 0)
                {
                    btnCancel.SetImageResource(Resource.Drawable.delete);

                    // Both branches give the first row when selecteditemPos is 0, as on a fresh
                    // instance; with 2 it takes row 2's number.
                    deliveryNumber = selecteditemPos != 0
                        ? deliveryItemModels[selecteditemPos].DeliveryNo : deliveryItemModels.First().DeliveryNo;
                }
                else
                {
                    // An empty list hides delete, upload and start, though their click handlers
                    // are still attached below.
                    btnCancel.Visibility = btnUpload.Visibility = btnStartDelivery.Visibility = ViewStates.Gone;
                }

                btnUpload.Click += OnUploadDeliveryClick;
                btnCancel.Click += OnDeleteDeliveryClick;
                btnStartDelivery.Click += OnStartDeliveryClick;

                itemCycler = FindViewById<RecyclerView>(Resource.Id.lvDueList);

                itemCycler.SetAdapter(adapter);

                // Tells the RecyclerView that item changes do not alter its own size.
                itemCycler.HasFixedSize = true;

                itemCycler.SetLayoutManager(new LinearLayoutManager(this));

                // Passes the start button and the current selection to the adapter through its
                // static fields.
                DeliveryDueListItemAdapter.deliveryBtn = btnStartDelivery;
                DeliveryDueListItemAdapter.SelectedPosition = selecteditemPos;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Returns true for items handled here and defers all others to the base class. The status
        /// and ADR items first take the number of the currently selected row.
        /// </summary>
        protected async override Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            switch (itemID)
            {
                case Resource.Id.menu_DD_Delivery_List:
                    deliveryNumber = deliveryItemModels[selecteditemPos].DeliveryNo;
                    ChangeDeliveryStatus();
                    break;
                case Resource.Id.menu_DD_Print_ADR:
                    deliveryNumber = deliveryItemModels[selecteditemPos].DeliveryNo;
                    CheckAndPrintADR();
                    break;
                case Resource.Id.menu_DD_Delete_ADR:
                    deliveryNumber = deliveryItemModels[selecteditemPos].DeliveryNo;
                    DeleteADRInfo();
                    break;
                case Resource.Id.menu_Logoff:
                    var result_logoff = await this.GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.Logoff);
                    this.ProcessResult(result_logoff);
                    break;
                case Resource.Id.menu_ES_Startup:
                    // The service start and stop triggers are sent with the start screen state,
                    // not the due list state.
                    var result_ESStart = await this.GetController().ProcessUserEvent(LNGState.StartScreen, LNGTrigger.ESBStartup);
                    this.ProcessResult(result_ESStart);
                    break;
                case Resource.Id.menu_ES_Shutdown:
                    var result_ESShutdown = await this.GetController().ProcessUserEvent(LNGState.StartScreen, LNGTrigger.ESShutdown);
                    this.ProcessResult(result_ESShutdown);
                    break;
                default:
                    return await base.HandleBurgerMenuItemSelection(itemID);
            }

            return true;
        }

        /// <summary>
        /// Two steps: validation in ChangeStatus mode gives the confirmation text, and Yes sends
        /// the assign event with the number and the current list. On success the returned list
        /// replaces the rows and the same delivery is selected again.
        /// </summary>
        private void ChangeDeliveryStatus()
        {
            var input = new Dictionary<string, object>
            {
                { ProcessFlowConstants.Mode, ProcessFlowConstants.ChangeStatus },
                { ProcessFlowConstants.DeliveryNumber, this.deliveryNumber },
                { "DeliveryItems", this.deliveryItemModels },
            };

            var response = GetController().ValidateUserInput((int)SingleDeliveryController.ControllerInteraction.MultipleDeliveryDueList, input);
            if (response.Result == LNGControllerResult.ResultCode.Success)
            {
                this.dialog = this.ShowPopupYesNo(response.Data as string,
                async (s, e) =>
                {
                    this.DismissDialog(this.dialog);
                    input = new Dictionary<string, object>
                    {
                        { ProcessFlowConstants.DeliveryNumber, this.deliveryNumber },
                        { "DeliveryItems", this.deliveryItemModels }
                    };
                    var result = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.streamAssignDueDeliveryData, input);
                    if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        this.deliveryItemModels = result.Data as List<ItemModel>;
                        this.adapter.SetData(this.deliveryItemModels);
                        // Selects by delivery number rather than by the old position, so the same
                        // delivery is picked in the list the controller returned.
                        this.adapter.OnItemClick(this.adapter.deliveryItems.FindIndex(x => x.DeliveryNo == this.deliveryNumber));
                        this.adapter.NotifyDataSetChanged();

                        // After a successful assign the delete button is shown again, whatever
                        // HandleItemClick decided for that row.
                        btnCancel.Visibility = ViewStates.Visible;
                    }
                },
                null);
            }
            else
            {
                this.ProcessResult(response);
            }
        }

        /// <summary>
        /// Call after deliveryItemModels is replaced. It refreshes the count, selects the first
        /// delivery or clears the number and hides the actions when the list is empty, then swaps
        /// in a new adapter.
        /// </summary>
        private void ReloadAdapter()
        {
            var tvSubTitle = FindViewById<TextView>(Resource.Id.tvSubtitle);
            tvSubTitle.Text = Resources.GetString(Resource.String.DeliveryDueListActivityDeliveries) + deliveryItemModels.Count.ToString();

            if (this.deliveryItemModels.Count <= 0)
            {
                btnCancel.Visibility = btnUpload.Visibility = btnStartDelivery.Visibility = ViewStates.Gone;
                deliveryNumber = string.Empty;
            }
            else
            {
                deliveryNumber = deliveryItemModels.FirstOrDefault().DeliveryNo;
            }

            // A fresh adapter on the new list; SwapAdapter with true also removes and recycles the
            // old adapter's views.
            adapter = new DeliveryDueListItemAdapter(this, this.deliveryItemModels);
            adapter.SetData(adapter.deliveryItems);
            // Kept in step with deliveryNumber, which was set from the first row above.
            selecteditemPos = 0;
            itemCycler.SwapAdapter(adapter, true);
        }

        /// <summary>
        /// Printing happens only when the ADR check returns Success; any other result goes to
        /// ProcessResult.
        /// </summary>
        private async void CheckAndPrintADR()
        {
            var result = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.VerifyADR, this.deliveryNumber);

            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                // print the report
                await PrintADRReport(deliveryNumber);
            }
            else
            {
                // either there was a problem, or it is not an ADR delivery
                this.ProcessResult(result);
            }
        }

        /// <summary>
        /// Shows a progress bar while the controller prints. Failure or ShowMessage gives an error
        /// sound and an OK popup with the returned text.
        /// </summary>
        private async Task PrintADRReport(string deliveryNumber)
        {
            // Guards against a second click while the first print is still awaiting the
            // controller.
            if (this.printingNow)
            {
                NGLog.Logger().Warning("Prining already in process - ignoring print button click!");
                return;
            }

            this.printingNow = true;

            // Passed by ref so the created dialog is stored in progressDialog, which the later
            // HideProgressBar uses.
            this.ShowProgressBar(ref this.progressDialog, Resources.GetString(Resource.String.STR_PRINT_ADR));

            var result = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.PrintADR, deliveryNumber);

            // Failure and the controller's messages (ShowMessage) get a popup; other non-success
            // results close the progress bar with no message.
            if (result.Result == LNGControllerResult.ResultCode.Failure || result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);

                this.dialog = this.ShowPopupOk(result.Data as string,
                    (s, ev) =>
                    {
                        this.DismissDialog(this.dialog);
                    });
            }

            // Reached for every result once the await returns, so the next print is allowed again.
            this.printingNow = false;
            this.HideProgressBar(this.progressDialog);
        }

        /// <summary>
        /// Validation in DeleteADR mode gives the confirmation text; Yes sends the delete ADR event
        /// for the current delivery.
        /// </summary>
        private void DeleteADRInfo()
        {
            var input = new Dictionary<string, object>
                {
                    { ProcessFlowConstants.Mode, ProcessFlowConstants.DeleteADR },
                    { ProcessFlowConstants.DeliveryNumber, this.deliveryNumber }
                };

            var response = GetController().ValidateUserInput((int)SingleDeliveryController.ControllerInteraction.MultipleDeliveryDueList, input);

            if (response.Result == LNGControllerResult.ResultCode.Success)
            {
                this.dialog = this.ShowPopupYesNo(response.Data as string,
                    (s, e) =>
                    {
                        this.DismissDialog(this.dialog);
                        GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.DeleteADR, this.deliveryNumber);
                    },
                    null);
            }
            else
            {
                this.ProcessResult(response);
            }
        }

        /// <summary>
        /// Validation in DeleteDelivery mode gives the confirmation text. Yes sends the number and
        /// current list to the controller. On success, the list it returns replaces the rows and
        /// ReloadAdapter resets the selection.
        /// </summary>
        private void OnDeleteDeliveryClick(object sender, EventArgs e)
        {
            var input = new Dictionary<string, object>
            {
                { ProcessFlowConstants.Mode, ProcessFlowConstants.DeleteDelivery },
                { ProcessFlowConstants.DeliveryNumber, this.deliveryNumber }
            };

            var response = GetController().ValidateUserInput((int)SingleDeliveryController.ControllerInteraction.MultipleDeliveryDueList, input);
            if (response.Result == LNGControllerResult.ResultCode.Success)
            {
                this.dialog = this.ShowPopupYesNo(response.Data as string,
                async (s, ev) =>
                {
                    this.DismissDialog(this.dialog);
                    var data = new Dictionary<string, object>
                    {
                        { ProcessFlowConstants.DeliveryNumber, this.deliveryNumber },
                        { ProcessFlowConstants.DeliveryItems, this.deliveryItemModels }
                    };

                    // Delete Delivery
                    var result = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.streamDeleteDueDeliveryData, data);
                    if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        var list = result.Data as List<ItemModel>; ;
                        this.deliveryItemModels = list;
                        ReloadAdapter();
                    }
                },
                null);
            }
            else
            {
                this.ProcessResult(response);
            }
        }

        /// <summary>
        /// Reads the number from the adapter's list at the selected position rather than from
        /// deliveryNumber; the controller's reply usually ends the list through ProcessResult.
        /// </summary>
        private async void OnStartDeliveryClick(object sender, EventArgs e)
        {
            var result = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.IntelliDeliver, this.adapter.deliveryItems[selecteditemPos].DeliveryNo);

            this.ProcessResult(result);
        }

        /// <summary>
        /// Validates the whole list in UploadDelivery mode before any upload. On success the
        /// returned Delivery models and item models replace both lists. Error and ShowMessage
        /// results appear as a toast rather than a popup, and the progress bar is hidden whatever
        /// the upload result.
        /// </summary>
        private async void OnUploadDeliveryClick(object sender, EventArgs e)
        {
            var input = new Dictionary<string, object>
            {
                {ProcessFlowConstants.Mode, ProcessFlowConstants.UploadDelivery},
                {ProcessFlowConstants.DeliveryItems, this.deliveryItemModels }
            };

            // validate the Delivery status before uploading
            var response = GetController().ValidateUserInput((int)SingleDeliveryController.ControllerInteraction.MultipleDeliveryDueList, input);
            if (response.Result == LNGControllerResult.ResultCode.Success)
            {
                this.ShowProgressBar(ref this.progressDialog, Resources.GetString(Resource.String.deliveryPointDeliveryDLUpload));
                var result = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.streamUploadDueListPoD);
                if (result.Result == LNGControllerResult.ResultCode.Success)
                {
                    var dict = result.Data as Dictionary<string, object>;

                    this.deliveries = dict[ProcessFlowConstants.DeliveryItems] as List<Model.Delivery>;
                    this.deliveryItemModels = dict[ProcessFlowConstants.ModelItems] as List<ItemModel>;
                    ReloadAdapter();
                    Toast.MakeText(this, Resources.GetString(Resource.String.DeliveryDueListUploadSuccessText), ToastLength.Long).Show();
                }
                else if (result.Result == LNGControllerResult.ResultCode.Error || result.Result == LNGControllerResult.ResultCode.ShowMessage)
                {
                    Toast.MakeText(this, result.Data as string, ToastLength.Long).Show();
                }
                this.HideProgressBar(progressDialog);
            }
            else
            {
                this.ProcessResult(response);
            }
        }

        /// <summary>
        /// Records the row as the selection and sets the start and delete buttons from its status.
        /// A status starting with D disables start with the delivered colour and hides delete. Any
        /// other status longer than one character also does so. A one-character status other than D
        /// leaves start enabled in blue and delete visible. An empty status throws on index 0, and
        /// the catch logs it and returns 0.
        /// </summary>
        public int HandleItemClick(int position)
        {
            try
            {
                if (btnStartDelivery != null)
                {
                    btnStartDelivery.Clickable = true;
                    btnStartDelivery.Enabled = true;
                    btnStartDelivery.SetBackgroundColor(CommonBase.ColorCodes.Blue);
                }
                selecteditemPos = position;
                deliveryNumber = deliveryItemModels[position].DeliveryNo;
                // Worked: "O" leaves start enabled and delete visible. "D" and "DX" disable start
                // with the delivered colour and hide delete. "XY" does the same through the length
                // check.
                var sDelvStatus = deliveryItemModels[position].Status.ToCharArray();
                if (sDelvStatus.Length > 1)
                {
                    btnStartDelivery.Enabled = false;
                    btnStartDelivery.SetBackgroundColor(CommonBase.ColorCodes.DeliveredDelivery);
                }
                if (btnStartDelivery.Enabled && sDelvStatus[0] == "D".ToCharArray()[0])
                {
                    btnStartDelivery.Enabled = false;
                }
                if (sDelvStatus.Count() > 1 && sDelvStatus[0] != "D".ToCharArray()[0])
                {
                    btnCancel.Visibility = ViewStates.Gone;
                }
                else if (sDelvStatus[0] == "D".ToCharArray()[0])
                {
                    btnCancel.Visibility = ViewStates.Gone;
                    btnStartDelivery.Enabled = false;
                    btnStartDelivery.SetBackgroundColor(CommonBase.ColorCodes.DeliveredDelivery);
                }
                else
                {
                    btnCancel.Visibility = ViewStates.Visible;
                }
                return position;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                return 0;
            }
        }

        /// <summary>
        /// Error and the controller's messages (ShowMessage) show a popup and Restart finishes with
        /// the action code; every other result does nothing here.
        /// </summary>
        private void ProcessResult(LNGControllerResult response, LNGActivityResultBundle bundle = null)
        {
            if (response.Result == LNGControllerResult.ResultCode.Error || response.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                ShowPopupOk(response.Data as string, null);
            }
            // The controller ends the list with FinishWithResult (the selected delivery's AdrCheck).
            else if (response.Result == LNGControllerResult.ResultCode.Restart || response.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // Data must hold an action code; the bundle, when given, is handed on with it.
                Finish((ProcessFlowConstants.actionResultCode)response.Data, bundle);
            }
        }

        /// <summary>
        /// Looks up the delivery record by number, giving null if there is none, and asks the
        /// controller for its address. On success a details dialog shows the returned
        /// SpecialInstructions and Address.
        /// </summary>
        internal async void GetCustomerDetails(string delivNum)
        {
            var input = new Dictionary<string, object>
            {
                {ProcessFlowConstants.DeliveryNumber, delivNum},
                {ProcessFlowConstants.DeliveryItem, this.deliveries.FirstOrDefault(s => s.delivery_number == delivNum) }
            };

            var response = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.streamDLDAddressLookup, input);
            if (response.Result == LNGControllerResult.ResultCode.Success)
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                // Removing an earlier dialog with the same tag keeps a single details dialog on
                // screen.
                Android.App.Fragment prev = FragmentManager.FindFragmentByTag("DetailsDialog");
                if (prev != null)
                {
                    transaction.Remove(prev);
                }
                transaction.SetCustomAnimations(Draravo.LiMA_NG.Droid.Resource.Animation.slide_in_up, Draravo.LiMA_NG.Droid.Resource.Animation.slide_out_down,
                                                Draravo.LiMA_NG.Droid.Resource.Animation.slide_in_up, Draravo.LiMA_NG.Droid.Resource.Animation.slide_out_down);
                // On the back stack, so Back pops the transaction and closes the dialog with the
                // slide-out animation.
                transaction.AddToBackStack("DetailsDialog");

                var customerDetails = response.Data as Dictionary<string, object>;

                var customerDetailsDialog = CustomerDetailsModal.NewInstance(null,
                                                                            customerDetails["SpecialInstructions"] as string,
                                                                            customerDetails["Address"] as string);
                // With Cancelable false, neither Back nor a tap outside cancels the dialog.
                customerDetailsDialog.Cancelable = false;
                customerDetailsDialog.Show(transaction, "DetailsDialog");
            }
        }

        internal async void NavigatetoCustomerPreview(string deliveryNumber)
        {
            // The CallingPage entry only travels on when the controller answers with Restart or
            // FinishWithResult, since only then does ProcessResult pass the bundle to Finish.
            var bundle = LNGActivityResultBundle.Create(null);
            bundle["CallingPage"] = "DueList";

            var result = await GetController().ProcessUserEvent(LNGState.DeliveryDueListState, LNGTrigger.CustomerPreview, deliveryNumber);
            this.ProcessResult(result, bundle);
        }
    }
}
