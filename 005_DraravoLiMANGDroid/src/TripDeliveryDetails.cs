/*
 * Shows a trip's delivery as an expandable list with two tabs, supply and return. OnCreate asks
 * the trip delivery controller for the delivery and its per-direction counts, then builds the
 * group headers. The controller's adapterType picks the opening tab and can disable the other one.
 * Each tab click recolours the tab bar and rebuilds the list through SetAdapter, which calls
 * ExpandSection to choose the open group and stores it in the shared expandedGroup field. Back,
 * from the screen button or the system, goes through FinishResult, which reports the event to the
 * controller and finishes with the result code it returns.
 */
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Content.PM;
using Draravo.LiMA_NG.Model;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{

    /// <summary>
    /// Displays trip delivery details with a supply tab and a return tab.
    /// </summary>
    [Activity(Label = "Draravo.LiMA_NG.Droid", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TripDeliveryDetails : LNGActivity
    {
        private ExpandableListView expLVTripDetails;
        /// <summary>
        /// Index of the list group to open. ExpandSection writes it and SetAdapter reads it right
        /// after, so it only holds a value for the tab shown last.
        /// </summary>
        private int expandedGroup;
        /// <summary>
        /// Copied from CommonBase.isRspTrip on create and passed to the controller both when
        /// loading and on back.
        /// </summary>
        private bool isPaperLessDelivery;
        /// <summary>
        /// The three constants are compared with the controller's adapterType string to choose the
        /// opening tab.
        /// </summary>
        private const string DisableReturnTabText = "DisableReturnTab";
        private const string DisableSupplyTabText = "DisableSupplyTab";
        private const string SetAdapterText = "SetAdapter";

        protected async override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            try
            {
                // The plain counts belong to the supply tab and the R-suffixed counts to the
                // return tab. NICC counts are floats, while ICC and service counts are integers.
                int iccTotalCount = 0;
                float niccTotalCount = 0;
                int serviceTotalCount = 0;
                int iccRTotalCount = 0;
                float niccRTotalCount = 0;
                int serviceRTotalCount = 0;
                var listDataHeader = new List<string>();
                Delivery delivery = new Delivery();
                // Android only accepts window features before content is added, so this must come
                // before SetContentView.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.trip_delivery_details);
                isPaperLessDelivery = CommonBase.isRspTrip;
                expLVTripDetails = FindViewById<ExpandableListView>(Resource.Id.expLVTripDetails);
                var btnSupply = FindViewById<ImageButton>(Resource.Id.btnTripDeliveryDetailSupply);
                btnSupply.SetImageResource(Resource.Drawable.tab_lnr_supply_btn);
                var btnBack = FindViewById<ImageButton>(Resource.Id.btnTripDeliveryDetailsBack);
                btnBack.Click += async delegate
                {
                    await FinishResult();
                };
                var btnReturn = FindViewById<ImageButton>(Resource.Id.btnTripDeliveryDetailReturn);
                var tvSupplyCounter = FindViewById<TextView>(Resource.Id.tvSupplyCounter);
                var tvReturnCounter = FindViewById<TextView>(Resource.Id.tvReturnCounter);
                var lnrLayoutBtn = FindViewById<LinearLayout>(Resource.Id.lnrLayoutTripDetailsButton);
                var lnrLayoutTextView = FindViewById<LinearLayout>(Resource.Id.lnrLayoutTripDetailsTextView);
                // Every value below comes from this one controller call. A missing key throws, and
                // the exception is caught and logged at the end, which leaves the rest of the
                // setup, including the tab click handlers, undone.
                var dictOutput = await (Task<Dictionary<string, object>>)GetController().GetInteractionData(isPaperLessDelivery, (int)TripDeliveryController.TripDeliveryScreenId.TripDeliveryDetailScreenId, (int)TripDeliveryController.TripDeliveryEvent.OnTripDetailsLoad);
                delivery = (Delivery)dictOutput["Delivery"];
                iccTotalCount = Convert.ToInt32(dictOutput["iccTotalCount"]);
                niccTotalCount = Convert.ToSingle(dictOutput["niccTotalCount"]);
                serviceTotalCount = Convert.ToInt32(dictOutput["serviceTotalCount"]);
                serviceRTotalCount = Convert.ToInt32(dictOutput["serviceRTotalCount"]);
                iccRTotalCount = Convert.ToInt32(dictOutput["iccRTotalCount"]);
                niccRTotalCount = Convert.ToSingle(dictOutput["niccRTotalCount"]);
                var plannedSupQty = Convert.ToSingle(dictOutput["plannedSupQty"]);
                var plannedRetQty = Convert.ToSingle(dictOutput["plannedRetQty"]);
                tvSupplyCounter.Text = (dictOutput["tvSupplyCounterText"] as string);
                tvReturnCounter.Text = (dictOutput["tvReturnCounterText"] as string);
                string adaptertype = dictOutput["adapterType"] as string;
                bool isHomecareDelivery = Convert.ToBoolean(dictOutput["IsHomecareDelivery"]);
                // Headers are positional, with supply first and return second. A third Services
                // group is added when either direction has services, or when the delivery is
                // homecare even with zero services.
                listDataHeader.Add(Resources.GetString(Resource.String.RequestSupply));
                listDataHeader.Add(Resources.GetString(Resource.String.RequestReturn));
                if (serviceTotalCount > 0 || serviceRTotalCount > 0 || isHomecareDelivery)
                {
                    listDataHeader.Add(Resources.GetString(Resource.String.Services));
                }
                // If adapterType matches none of the three constants, no adapter is set and the
                // list stays empty until a tab is clicked.
                if (adaptertype == DisableReturnTabText)
                {
                    var listAdapter = DisableReturnTab(listDataHeader, delivery, btnReturn, iccTotalCount, niccTotalCount, lnrLayoutBtn, lnrLayoutTextView, serviceTotalCount);  
                }
                else if (adaptertype == DisableSupplyTabText)
                {
                    var listAdapter = DisableSupplyTab(listDataHeader, delivery, btnSupply, btnReturn, iccRTotalCount, niccRTotalCount, lnrLayoutBtn, lnrLayoutTextView, serviceRTotalCount);
                }
                else if (adaptertype == SetAdapterText)
                {
                    var listAdapter = SetAdapter(listDataHeader, iccTotalCount, niccTotalCount, delivery, false, serviceTotalCount);
                }                
                // The handlers capture the local counts, headers and delivery, so each click
                // rebuilds the adapter from the same data loaded here. The controller is not
                // called again.
                btnSupply.Click += delegate
                {
                    btnSupply.SetImageResource(Resource.Drawable.tab_lnr_supply_btn);
                    // Restores the return button's image for its state. The tab bar colour it sets
                    // is replaced by the next line, so the final colour is always the supply
                    // colour.
                    EnableDisableReturnButton(btnReturn, lnrLayoutBtn, lnrLayoutTextView);
                    SetTabBackGroundColor(CommonBase.ColorCodes.SupplyTabBackground, lnrLayoutBtn, lnrLayoutTextView);
                    var listAdapter = SetAdapter(listDataHeader, iccTotalCount, niccTotalCount, delivery, false, serviceTotalCount);
                };
                btnReturn.Click += delegate
                {
                    // The background this sets is replaced by the next line, so the final colour
                    // is always the return colour.
                    EnableDisableSupplyButton(btnSupply, lnrLayoutBtn, lnrLayoutTextView);
                    SetTabBackGroundColor(CommonBase.ColorCodes.ReturnTabBackground, lnrLayoutBtn, lnrLayoutTextView);
                    btnReturn.SetImageResource(Resource.Drawable.tab_lnr_return_btn);
                    var listAdapter = SetAdapter(listDataHeader, iccRTotalCount, niccRTotalCount, delivery, true, serviceRTotalCount);
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate", "TripDeliveryDetails.cs", 115).Error(ex, "Exception");
            }
        }
        /// <summary>
        /// Sets the result value when finishing the current activity.
        /// </summary>
        /// <returns>The result.</returns>
        private async Task FinishResult()
        {
            // Reports the back click to the controller. The Data it returns is cast to an action
            // result code and passed to Finish, so Data must hold that code.
            LNGControllerResult ret = await GetController().ProcessUserEvent((int)TripDeliveryController.TripDeliveryScreenId.TripDeliveryDetailScreenId, (int)TripDeliveryController.TripDeliveryEvent.OnTripDetailsBackClick, isPaperLessDelivery);
            Finish((ProcessFlowConstants.actionResultCode)ret.Data);
        }

        /// <summary>
        /// Builds a fresh adapter for one tab and shows it. The returned adapter is not kept by any
        /// caller.
        /// </summary>
        private TripDeliveryDetailsListAdapter SetAdapter(List<string> listDataHeader, int iccCount, float niccCount, Delivery delivery, bool isReturn,
            int serviceCount)
        {
            // The bool is mapped onto the items' is_return values that the adapter compares with:
            // 1 for return, 0 for supply.
            var listAdapter = new TripDeliveryDetailsListAdapter(this, listDataHeader, iccCount, niccCount, delivery,
                (isReturn ? 1 : 0), serviceCount);
            expLVTripDetails.SetAdapter(listAdapter);
            // Must run before ExpandGroup, because it computes the expandedGroup value that line
            // reads.
            ExpandSection(isReturn, delivery);
            expLVTripDetails.ExpandGroup(expandedGroup);
            return listAdapter;
        }

        /// <summary>
        /// Sets the tab back ground color.
        /// </summary>
        /// <param name="color">Color.</param>
        /// <param name="lnrLayoutBtn">Lnr layout button (supply/return buttons).</param>
        /// <param name="lnrLayoutTextView">Lnr layout text view (supply/return text views).</param>
        private void SetTabBackGroundColor(Android.Graphics.Color color, LinearLayout lnrLayoutBtn, LinearLayout lnrLayoutTextView)
        {
            lnrLayoutBtn.SetBackgroundColor(color);
            lnrLayoutTextView.SetBackgroundColor(color); 
        }

        /// <summary>
        /// Enables the disable supply button.
        /// </summary>
        /// <param name="btnSupply">Button supply.</param>
        /// <param name="lnrLayoutBtn">Lnr layout button.</param>
        /// <param name="lnrLayoutTextView">Lnr layout text view.</param>
        private void EnableDisableSupplyButton(ImageButton btnSupply, LinearLayout lnrLayoutBtn, LinearLayout lnrLayoutTextView)
        {
            // Called when the return tab is chosen. A supply button disabled by DisableSupplyTab
            // keeps its disabled image, and an enabled one gets the unselected left tab image.
            if (!btnSupply.Enabled)
            {
                btnSupply.SetImageResource(Resource.Drawable.btn_lnr_disable_supply);
                SetTabBackGroundColor(CommonBase.ColorCodes.ReturnTabBackground, lnrLayoutBtn, lnrLayoutTextView);
            }
            else
            {
                btnSupply.SetImageResource(Resource.Drawable.tab_lnr_request_left_small_small);
                SetTabBackGroundColor(CommonBase.ColorCodes.SupplyTabBackground, lnrLayoutBtn, lnrLayoutTextView);
            }
        }

        /// <summary>
        /// Enables the disable return button.
        /// </summary>
        /// <param name="btnReturn">Button return.</param>
        /// <param name="lnrLayoutBtn">Lnr layout button.</param>
        /// <param name="lnrLayoutTextView">Lnr layout text view.</param>
        private void EnableDisableReturnButton(ImageButton btnReturn, LinearLayout lnrLayoutBtn, LinearLayout lnrLayoutTextView)
        {
            // Mirror of EnableDisableSupplyButton for the return button, called when the supply
            // tab is chosen. An enabled return button gets the unselected right tab image.
            if (!btnReturn.Enabled)
            {
                btnReturn.SetImageResource(Resource.Drawable.btn_lnr_disable_return);
                SetTabBackGroundColor(CommonBase.ColorCodes.ReturnTabBackground, lnrLayoutBtn, lnrLayoutTextView);
            }
            else
            {
                btnReturn.SetImageResource(Resource.Drawable.tab_lnr_request_right_small_small);
                SetTabBackGroundColor(CommonBase.ColorCodes.SupplyTabBackground, lnrLayoutBtn, lnrLayoutTextView);
            }
        }

        /// <summary>
        /// Disables the supply tab.
        /// </summary>
        /// <returns>The supply tab.</returns>
        /// <param name="listDataHeader">List data header.</param>
        /// <param name="delivery">Delivery.</param>
        /// <param name="btnSupply">Button supply.</param>
        /// <param name="btnReturn">Button return.</param>
        /// <param name="iccRTotalCount">Icc r total count.</param>
        /// <param name="niccRTotalCount">Nicc r total count.</param>
        /// <param name="lnrLayoutBtn">Lnr layout button.</param>
        /// <param name="lnrLayoutTextView">Lnr layout text view.</param>
        /// <param name="serviceRTotalCount">Service r total count.</param>
        private TripDeliveryDetailsListAdapter DisableSupplyTab(List<string> listDataHeader, Delivery delivery, ImageButton btnSupply,
            ImageButton btnReturn, int iccRTotalCount, float niccRTotalCount, LinearLayout lnrLayoutBtn, LinearLayout lnrLayoutTextView, int serviceRTotalCount)
        {
            // Used when adapterType says the supply tab is disabled. The screen opens on the
            // return tab, using return counts and is_return 1. Android does not deliver clicks to
            // a disabled button, so the supply click handler does not run afterwards.
            SetTabBackGroundColor(CommonBase.ColorCodes.ReturnTabBackground, lnrLayoutBtn, lnrLayoutTextView);
            btnSupply.Clickable = false;
            btnSupply.Enabled = false;
            btnSupply.SetImageResource(Resource.Drawable.btn_lnr_disable_supply);
            btnReturn.SetImageResource(Resource.Drawable.tab_lnr_return_btn);
            return SetAdapter(listDataHeader, iccRTotalCount, niccRTotalCount, delivery, true, serviceRTotalCount);
        }

        /// <summary>
        /// Disables the return tab.
        /// </summary>
        /// <returns>The return tab.</returns>
        /// <param name="listDataHeader">List data header.</param>
        /// <param name="delivery">Delivery.</param>
        /// <param name="btnReturn">Button return.</param>
        /// <param name="iccTotalCount">Icc total count.</param>
        /// <param name="niccTotalCount">Nicc total count.</param>
        /// <param name="lnrLayoutBtn">Lnr layout button.</param>
        /// <param name="lnrLayoutTextView">Lnr layout text view.</param>
        /// <param name="serviceTotalCount">Service total count.</param>
        private TripDeliveryDetailsListAdapter DisableReturnTab(List<string> listDataHeader, Delivery delivery, ImageButton btnReturn,
            int iccTotalCount, float niccTotalCount, LinearLayout lnrLayoutBtn, LinearLayout lnrLayoutTextView, int serviceTotalCount)
        {
            // Used when adapterType says the return tab is disabled. The screen opens on the
            // supply tab with supply counts and is_return 0. The return button is made unclickable
            // and shows its disabled image.
            SetTabBackGroundColor(CommonBase.ColorCodes.SupplyTabBackground, lnrLayoutBtn, lnrLayoutTextView);
            btnReturn.Clickable = false;
            btnReturn.Enabled = false;
            btnReturn.SetImageResource(Resource.Drawable.btn_lnr_disable_return);
            return SetAdapter(listDataHeader, iccTotalCount, niccTotalCount, delivery, false, serviceTotalCount);
        }

        /// <summary>
        /// Handles the back button press.
        /// </summary>
        public async override void OnBackPressed()
        {
            try
            {
                // Shares FinishResult with the on-screen back button, so both paths report the
                // same event to the controller. The base OnBackPressed is not called.
                await FinishResult();
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnBackPressed", "TripDeliveryDetails.cs", 198).Error(ex, "Exception");
            }
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            try
            {
                base.OnWindowFocusChanged(hasFocus);
                // Moves the group expand indicator to the right edge, spanning from 100 px left of
                // the list's Right to its Width. For example, a list at Left 0 with Width 720 gets
                // bounds 620 to 720. This runs here and not in OnCreate because Right and Width
                // are still 0 before layout.
                expLVTripDetails.SetIndicatorBoundsRelative(expLVTripDetails.Right - 100, expLVTripDetails.Width);
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnWindowFocusChanged", "TripDeliveryDetails.cs", 211).Error(ex, "Exception");
            }
        }
        /// <summary>
        /// This is to expand and position the list group according to the tab selected.
        /// </summary>
        /// <param name="isReturnClicked"></param>
        /// <param name="delivery"></param>
        private void ExpandSection(bool isReturnClicked, Delivery delivery)
        {
            // Converts the tab choice to the same 0/1 form as the items' is_return field.
            int isReturn = isReturnClicked ? 1 : 0;
            // Counts every planned item of material type i or l in the chosen direction. Any such
            // item makes the ICC group open.
            var iccIncompleteCount = delivery.DeliveryItemPlanned.Where(s => (s.material_type == "i" || s.material_type == "l") && s.is_return == isReturn).Count();
            if (iccIncompleteCount > 0)
            {
                expandedGroup = (int)TripDeliveryController.TripDetailsScreenGroup.ICC;
            }
            else
            {
                // Checked only when no ICC-type item exists. Types n, h and c in the chosen
                // direction open the NICC group, and with none of either the ICC group is used.
                // For example, a return tab whose only return items are of type n opens NICC.
                var niccIncompleteCount = delivery.DeliveryItemPlanned.Where(s => (s.material_type == "n" || s.material_type == "h" || s.material_type == "c")
                        && s.is_return == isReturn).Count();
                expandedGroup = niccIncompleteCount > 0 ? (int)TripDeliveryController.TripDetailsScreenGroup.NICC : (int)TripDeliveryController.TripDetailsScreenGroup.ICC;
            }
        }
    }
}
