/*
 * Shows and edits a trip's vehicle load as an expandable list, passing user actions to the trip
 * controller as AmendLoad events and applying the replies in ProcessResult. ProcessResult picks a
 * branch from the reply's result code and owner string, copies the returned list, headers, counts
 * and weight into fields, and rebuilds the adapter. The adapter, the manual-entry fragment and
 * other callers reach back through the public fields and the save, validation and update methods.
 * Several of those methods return the controller's reply to the caller instead of handling it.
 * Back presses do not call the base handler, so the screen is left through the Finish calls in
 * ProcessResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using ProcessFlowConstants = Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "AmendVehicleLoadActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AmendVehicleLoadActivity : LNGActivity
    {
        /// <summary>
        /// Current load entries. The field is replaced whenever a controller reply carries
        /// amendLoadDataLst, and it is sent with submit, delete, navigation and material events, so
        /// outside callers see the latest list only through this field.
        /// </summary>
        public List<AmendLoadData> amendLoadDataLst = new List<AmendLoadData>();
        /// <summary>
        /// Sent with NavigateBack so the reply can depend on it. ProcessResult only ever sets it
        /// back to false.
        /// </summary>
        public bool isDataChanged = false;
        /// <summary>
        /// Gone at start. Its visibility is sent as an int on toolbar navigation, and leaving edit
        /// mode sets it Invisible rather than Gone.
        /// </summary>
        public ImageButton btnDelete;

        /// <summary>
        /// Group titles for the expandable list, taken from controller replies and passed to each
        /// new adapter.
        /// </summary>
        public List<string> listDataHeader;

        /// <summary>
        /// Index of the open group. It starts at 0, is kept up to date by the GroupExpand handler,
        /// and is expanded again after every adapter rebuild.
        /// </summary>
        private int expandedGroup = 0;
        private TextView loadedItemCount;
        private TextView loadedItemWeight;
        /// <summary>
        /// Counts for the adapter, parsed from strings in controller replies. A value that is not a
        /// string gives 0, because Convert treats a null string as 0.
        /// </summary>
        public int iccLoadItemTotalCount;
        public float niccLoadItemTotalCount;
        private ExpandableListView expListView;
        private AmendVehicleLoadAdapter listAdapter;
        /// <summary>
        /// Last known total weight. It is shown only when above 0 and is sent to the controller
        /// when a quantity changes.
        /// </summary>
        private float totalWeight = 0;

        /// <summary>
        /// Wires up the views and handlers before asking the controller for the initial load,
        /// because the Start reply fills the count and weight labels and builds the adapter. Any
        /// exception is logged and the screen stays as far as it got.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(Intent.Extras);
                this.SetContentView(Resource.Layout.AmendVehicleLoadlayout);
                this.InitializeBurgerMenu(Resource.Id.drawer_layout, Resource.Id.toolbar, Resource.Id.nav_view);

                Android.Graphics.Typeface arialBoldFont = Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");

                this.expListView = FindViewById<ExpandableListView>(Resource.Id.lvAmendLoadExp);
                this.loadedItemCount = FindViewById<TextView>(Resource.Id.tvLoadItem);
                this.loadedItemCount.Typeface = arialBoldFont;
                this.loadedItemWeight = FindViewById<TextView>(Resource.Id.tvLoadItemWeight);
                this.loadedItemWeight.Typeface = arialBoldFont;
                Button buttonContinue = FindViewById<Button>(Resource.Id.btnContinue);
                buttonContinue.Typeface = arialBoldFont;
                buttonContinue.Click += this.BtnContinue_Click;
                FloatingActionButton fabManualAdd = FindViewById<FloatingActionButton>(Resource.Id.fabManualAdd);
                fabManualAdd.Click += fabManualAdd_Click;
                this.btnDelete = FindViewById<ImageButton>(Resource.Id.btnDelete);
                this.btnDelete.Visibility = ViewStates.Gone;
                this.btnDelete.Click += this.BtnDelete_Click;
                // The Start event carries the weight label's text as it stands in the layout.
                this.ProcessResult(await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                    (int) TripDeliveryController.ViewEvent.ActionEvents.Start, this.loadedItemWeight.Text));
                // Adds the one-open-group rule once the initial list exists.
                this.FnClickEvents();
                // AfterDescendants lets the controls inside the rows take focus before the list
                // itself does.
                this.expListView.DescendantFocusability = DescendantFocusability.AfterDescendants;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Dispatches a controller reply. The result code picks error, OK, confirmation or leave
        /// handling, and within it the Owner string names the event that produced the reply. An OK
        /// reply with an owner not listed here changes nothing.
        /// </summary>
        private void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.e_Error)
            {
                CommonBase.playRumble(CommonBase.Sound.e_Error);
                this.ShowPopupOk(result.Data as string);
            }
            else if (result.Result == LNGControllerResult.ResultCode.e_OK)
            {
                if (result.Owner == "GetAmendLoad")
                {
                    Dictionary<string, object> retrunValues = result.Data as Dictionary<string, object>;
                    // Uses the label's current text as the format string, so the count fills a
                    // placeholder left in the layout text. The delete path formats the LoadCount
                    // resource instead.
                    this.loadedItemCount.Text =
                        string.Format(this.loadedItemCount.Text, retrunValues["loadedItemCount"] as string);
                    this.totalWeight = Convert.ToSingle(retrunValues["loadedItemWeight"]);
                    // A weight of 0 or less leaves the label as it was. For example, 12.5 replaces
                    // NA in the LoadWeight text with 12.5.
                    if (totalWeight > 0)
                    {
                        this.loadedItemWeight.Text = GetString(Resource.String.LoadWeight).Replace("NA", totalWeight.ToString());
                    }

                    this.amendLoadDataLst = retrunValues["amendLoadDataLst"] as List<AmendLoadData>;
                    this.listDataHeader = retrunValues["listDataHeader"] as List<string>;
                    this.iccLoadItemTotalCount =
                        Convert.ToInt32(retrunValues["iccLoadItemTotalCount"] as string);
                    this.niccLoadItemTotalCount =
                        Convert.ToSingle(retrunValues["niccLoadItemTotalCount"] as string);
                    // Called only after all fields are set, because the adapter takes them in its
                    // constructor.
                    this.SetupAdaptor();
                }
                else if (result.Owner == "ToolBarNavigation")
                {
                    Dictionary<string, object> retrunValues = result.Data as Dictionary<string, object>;
                    // CallToBase hands the click to the base toolbar handler and skips the
                    // edit-mode reset.
                    if (retrunValues.ContainsKey("CallToBase"))
                    {
                        base.ToolBar_NavigationOnClick(null, null);
                        return;
                    }
                    else
                    { 
                    // Leaves edit mode by clearing the selection, hiding the delete button and
                    // restoring the menu icon, then rebuilds with new headers and counts. The load
                    // list itself is kept.
                    listAdapter.bEditMode = false;
                    this.listAdapter.selectLoadItems.Clear();
                    this.btnDelete.Visibility = ViewStates.Invisible;
                    this.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.flowerMenu);

                    this.listDataHeader = retrunValues["listDataHeader"] as List<string>;
                    this.iccLoadItemTotalCount =
                        Convert.ToInt32(retrunValues["iccLoadItemTotalCount"] as string);
                    this.niccLoadItemTotalCount =
                        Convert.ToSingle(retrunValues["niccLoadItemTotalCount"] as string);
                    this.SetupAdaptor();
                    }
                }
                else if (result.Owner == "OnBackPressed")
                {
                    Dictionary<string, object> retrunValues = result.Data as Dictionary<string, object>;
                    // Only the presence of each key matters here; the values are not read.
                    if (retrunValues.ContainsKey("amendLoadDataLst"))
                    {
                        this.amendLoadDataLst.Clear();
                    }

                    if (retrunValues.ContainsKey("isDataChanged"))
                    {
                        this.isDataChanged = false;
                    }

                    // screenCode arrives as a number and is converted to the result code passed to
                    // Finish.
                    this.Finish((ProcessFlowConstants.actionResultCode) Convert.ToInt32(retrunValues["screenCode"]));
                }
                else if (result.Owner == "IsReadyToDelete")
                {
                    // Data is a boolean here; false shows nothing.
                    if (Convert.ToBoolean(result.Data))
                    {
                        this.ShowPopupYesNo(Resource.String.AmendLoadDataDeleteConfirmation, this.BtnYes_Click);
                    }
                }
                else if (result.Owner == "AmendLoadDelete")
                {
                    Dictionary<string, object> retrunValues = result.Data as Dictionary<string, object>;
                    this.listDataHeader = retrunValues["listDataHeader"] as List<string>;
                    this.iccLoadItemTotalCount =
                        Convert.ToInt32(retrunValues["iccLoadItemTotalCount"] as string);
                    this.niccLoadItemTotalCount =
                        Convert.ToSingle(retrunValues["niccLoadItemTotalCount"] as string);
                    this.amendLoadDataLst = retrunValues["amendLoadDataLst"] as List<AmendLoadData>;
                    this.loadedItemCount.Text =
                        string.Format(this.GetString(Resource.String.LoadCount), retrunValues["loadedItemCount"] as string);
                    this.totalWeight = Convert.ToSingle(retrunValues["loadedItemWeight"]);
                    if (totalWeight > 0)
                    {
                        this.loadedItemWeight.Text = GetString(Resource.String.LoadWeight).Replace("NA", totalWeight.ToString());
                    }
                    // SetupAdaptor creates a new adapter, so edit mode and selection are reset on
                    // that new instance after it is built.
                    this.SetupAdaptor();
                    listAdapter.bEditMode = false;
                    this.listAdapter.selectLoadItems.Clear();
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.e_UserInteraction)
            {
                if (result.Owner == "OnBackPressed")
                {
                    Dictionary<string, object> retrunValues = result.Data as Dictionary<string, object>;
                    // On Yes, pending changes are discarded and edit mode is left before finishing
                    // with the reply's screenCode.
                    this.ShowPopupYesNo(retrunValues["Message"] as string, (sender, e) =>
                    {
                        this.isDataChanged = false;
                        this.amendLoadDataLst.Clear();
                        listAdapter.bEditMode = false;
                        this.listAdapter.selectLoadItems.Clear();
                        this.Finish((ProcessFlowConstants.actionResultCode) Convert.ToInt32(
                            retrunValues["screenCode"]));
                    });
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.e_UserAction)
            {
                if (result.Owner == "RefreshAmendLoad")
                {
                    this.amendLoadDataLst.Clear();
                }
                // Here Data carries the result code itself rather than a dictionary.
                this.Finish((ProcessFlowConstants.actionResultCode) result.Data);
            }
        }
        /// <summary>
        /// Returns the controller reply to the caller without going through ProcessResult, so the
        /// caller handles errors and display.
        /// </summary>
        internal async Task<LNGControllerResult> AddUnknownMaterial(Dictionary<string, object> resultData)
        {
            return await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                (int)TripDeliveryController.ViewEvent.ActionEvents.AddUnknownMaterialToAmendLoad, resultData);
        }

        /// <summary>
        /// Opens the manual-entry dialog. It first removes any fragment already tagged "dialog" in
        /// the same transaction so that only one is shown. Show commits the transaction, and
        /// Cancelable false keeps back presses and outside taps from closing the dialog.
        /// </summary>
        protected void fabManualAdd_Click(object sender, EventArgs e)
        {
            try
            {
                FragmentTransaction fragmentTx = FragmentManager.BeginTransaction();
                Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    fragmentTx.Remove(prev);
                }

                fragmentTx.AddToBackStack("dailog");

                AmendloadFragment frag = AmendloadFragment.NewInstance(null);
                frag.Cancelable = false;
                frag.Show(fragmentTx, "dialog");
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Submits the current list. The reply, through ProcessResult, decides what follows.
        /// </summary>
        private async void BtnContinue_Click(object sender, EventArgs e)
        {
            this.ProcessResult(await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                (int) TripDeliveryController.ViewEvent.ActionEvents.Submit, this.amendLoadDataLst));
        }

        /// <summary>
        /// Sends a Refresh event with no payload and handles the reply like any other.
        /// </summary>
        public async void UpdateView()
        {
            this.ProcessResult(await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                (int) TripDeliveryController.ViewEvent.ActionEvents.Refresh, null));
        }

        /// <summary>
        /// Tells the controller whether any rows are selected. A true reply with owner
        /// IsReadyToDelete leads to the delete confirmation.
        /// </summary>
        protected async void BtnDelete_Click(object sender, EventArgs e)
        {
            LNGControllerResult result= await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                (int)TripDeliveryController.ViewEvent.ActionEvents.ChangeSelectedItem, listAdapter.selectLoadItems != null && listAdapter.selectLoadItems.Count>0);
            this.ProcessResult(result);
        }

        /// <summary>
        /// Runs after the user confirms deletion. It sends the adapter's selection together with
        /// the full list, and the reply goes through ProcessResult.
        /// </summary>
        private async void BtnYes_Click(object sender, EventArgs e)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("selectLoadItems", listAdapter.selectLoadItems);
            data.Add("amendLoadDataLst", this.amendLoadDataLst);
            this.ProcessResult(await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                (int)TripDeliveryController.ViewEvent.ActionEvents.DeleteAmendLoadItem, data));

        }
        
        /// <summary>
        /// Each call builds a fresh adapter from the current fields, so any selection or edit mode
        /// held by the old adapter is dropped. The remembered group is expanded again.
        /// </summary>
        public void SetupAdaptor()
        {
            this.listAdapter = new AmendVehicleLoadAdapter(this, this.listDataHeader,
                this.amendLoadDataLst,
                this.iccLoadItemTotalCount, this.niccLoadItemTotalCount);
            this.expListView.SetAdapter(this.listAdapter);
            this.expListView.ExpandGroup(this.expandedGroup);
            // Right and Width are 0 before layout, so OnWindowFocusChanged sets the same bounds
            // again once the list has a size. When the list starts at the left edge, this places
            // the indicator in its rightmost 100 pixels.
            this.expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
        }
        
        /// <summary>
        /// Adds the current list to the caller's dictionary, so that dictionary must not already
        /// hold amendLoadDataLst or Add throws. When the reply's Data includes a list, that list
        /// replaces the field before the reply is returned.
        /// </summary>
        public async Task<LNGControllerResult> SaveManualData(Dictionary<string, object> data)
        {
            data.Add("amendLoadDataLst", this.amendLoadDataLst);
            LNGControllerResult result =
                await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                    (int)TripDeliveryController.ViewEvent.ActionEvents.AmendLoadAddCylinder, data);
            Dictionary<string, object> retVal = result.Data as Dictionary<string, object>;
            if (retVal.ContainsKey("amendLoadDataLst"))
            {
                this.amendLoadDataLst = retVal["amendLoadDataLst"] as List<AmendLoadData>;
            }

            return result;
        }
        
        /// <summary>
        /// Checks locally that a section is open before asking the controller. With group 0 open,
        /// ExpandedGroup is sent as 1; with only group 1 open, it is sent as 0. With neither open,
        /// the method returns an e_Error result with owner materialEntry and an errMessage, without
        /// calling the controller.
        /// </summary>
        public async Task<LNGControllerResult> MaterialValidation(string materialNumber)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("MaterialNumber", materialNumber);
            data.Add("amendLoadDataLst", this.amendLoadDataLst);
            data.Add("ExpandedGroup", this.expListView.IsGroupExpanded(0) == true ? 1 : 0);
            if (!this.expListView.IsGroupExpanded(0) && !this.expListView.IsGroupExpanded(1))
            {
                Dictionary<string, object> retVal = new Dictionary<string, object>();
                retVal.Add("errMessage", LNGResourceManager.Instance.GetString("SectionExpandMessage"));
                return new LNGControllerResult()
                {
                    Result = LNGControllerResult.ResultCode.e_Error,
                    Owner = "materialEntry",
                    Data = retVal
                };
            }
            else
            {
                return await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                    (int)TripDeliveryController.ViewEvent.ActionEvents.MaterialValidate, data);
            }
        }

        /// <summary>
        /// Does not call the base back handling. ProcessResult either finishes directly or asks for
        /// confirmation first.
        /// </summary>
        public override async void OnBackPressed()
        {
           try
            {
                this.ProcessResult(await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                    (int) TripDeliveryController.ViewEvent.ActionEvents.NavigateBack, this.isDataChanged));
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Sends the delete button's visibility and the list. ProcessResult then either calls the
        /// base handler or leaves edit mode.
        /// </summary>
        protected async override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            try
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("Visibility", (int)this.btnDelete.Visibility);
                data.Add("amendLoadDataLst", this.amendLoadDataLst);
                LNGControllerResult result = await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                    (int)TripDeliveryController.ViewEvent.ActionEvents.ToolBarNavigation, data);
               
                this.ProcessResult(result);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Asks the controller for the new total weight after a quantity change. A reply of 0 or
        /// less leaves totalWeight and both labels unchanged, so totalItems appears only when the
        /// weight is updated. For example, a change from 4 to 6 units with totalItems 6 shows a
        /// count of 6 once the reply is above 0.
        /// </summary>
        internal async void UpdateTotalWeight(int newquantity, string materialNumber, float totalItems, int oldQty)
        {
            try
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("MaterialNumber", materialNumber);
                data.Add("NewQuantity", newquantity);
                data.Add("OldQuantity", oldQty);
                data.Add("loadedItemWeight", this.totalWeight);

                float newWeight = Convert.ToSingle((await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad,
                    (int)TripDeliveryController.ViewEvent.ActionEvents.ReturnValues, data)).Data);
                if(newWeight>0)
                { 
                this.totalWeight = newWeight;
                this.loadedItemWeight.Text = this.GetString(Resource.String.LoadWeight).Replace("NA", totalWeight.ToString());
                this.loadedItemCount.Text = string.Format(this.GetString(Resource.String.LoadCount), totalItems.ToString());
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Keeps one group open at a time. Expanding another group collapses the remembered one,
        /// then remembers the new index for later rebuilds. For example, with group 0 open,
        /// expanding group 1 collapses group 0 and sets expandedGroup to 1.
        /// </summary>
        protected void FnClickEvents()
        {
            try
            {
                this.expListView.GroupExpand += (sender, e) =>
                {
                    if (e.GroupPosition != expandedGroup)
                    {
                        expListView.CollapseGroup(expandedGroup);
                    }

                    expandedGroup = e.GroupPosition;
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // Reapplies the indicator bounds now that the list has been measured.
                expListView.SetIndicatorBoundsRelative(expListView.Right - 100, expListView.Width);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Sends a changed material number and returns the raw reply to the caller.
        /// </summary>
        internal async Task<LNGControllerResult> GetMaterialType(string materialNumber)
        {
            return await this.GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.AmendLoad, (int)TripDeliveryController.ViewEvent.ActionEvents.MaterialNumberChange, materialNumber);
        }
    }
}
