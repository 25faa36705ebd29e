/*
 * Activity listing the materials a customer holds, loaded from the trip-delivery controller for
 * the customer-holding view. OnCreate wires Continue and Back, then fills in the customer name and
 * number, the total quantity and a list sorted by material number. Continue, Back and the hardware
 * back key each send a user action to the controller and pass its reply to
 * ProcessControllerResult. The burger menu adds a blind-audit entry that sends CBA_CLICKED and
 * finishes with the returned code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "CustomerHolding", Icon = "@drawable/icon", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CustomerHolding : LNGActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {

            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.trip_customer_holdings);
                InitializeBurgerMenu(Resource.Id.wrapperCustomerHoldings, Resource.Id.toolbar_burger, Resource.Id.toolbar_shift_status, null);
                LoadNavigationView(AddBurgerMenuItem());
                FindViewById<TextView>(Resource.Id.lblCustomerHoldingsTotalQty).SetTextColor(CommonBase.ColorCodes.HeaderLabelColor);
                FindViewById<TextView>(Resource.Id.lblCustomerHoldingsHeading).SetTextColor(CommonBase.ColorCodes.HeaderLabelColor);

                // The handlers are attached before the data load is awaited, so the buttons
                // respond while data is loading.
                FindViewById<Button>(Resource.Id.btnCustomerHoldingsContinue).Click += async delegate
                {
                    ProcessControllerResult(await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ACT_CUSTOMER_HOLDING, (int)TripDeliveryController.UserActions.ShowNext, null));
                };
                FindViewById<Button>(Resource.Id.btnCustomerHoldingsBack).Click += async delegate
                {
                    ProcessControllerResult(await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ACT_CUSTOMER_HOLDING, (int)TripDeliveryController.UserActions.GoBack, null));
                };
                // A missing key in the returned data throws and is caught below, leaving later
                // fields unset.
                Dictionary<string, object> mappedData = await GetController().GetInteractionData(null, (int)TripDeliveryController.TripViews.ACT_CUSTOMER_HOLDING);
                FindViewById<TextView>(Resource.Id.lblCustomerHoldingsCustomerName).Text = mappedData[NGConstant.KEY_CUSTOMER_NAME] as string;
                FindViewById<TextView>(Resource.Id.lblCustomerHoldingsCustomerId).Text = mappedData[NGConstant.KEY_CUSTOMER_NUMBER] as string;
                // The total is the sum of item quantities with three decimals and group
                // separators, e.g. 1234.5 shows as 1,234.500 in an English culture.
                FindViewById<TextView>(Resource.Id.lblCustomerHoldingsTotalQtyValue).Text = ((List<CustomerInventoryItem>)mappedData[NGConstant.KEY_HOLDING_ITEMS]).Sum(x => x.quantity).ToString("n3");
                // Rows are ordered by material number; the adapter gets a new sorted list.
                var adapter = new CustomerHoldingAdapter(this, ((List<CustomerInventoryItem>)mappedData[NGConstant.KEY_HOLDING_ITEMS]).OrderBy(x => x.material_number).ToList());
                FindViewById<ListView>(Resource.Id.lvCustomerHoldings).Adapter = adapter;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex);
            }
        }
        [Android.Runtime.Register ("onBackPressed", "()V", "GetOnBackPressedHandler")]
        public override async void OnBackPressed()
        {
            // Hardware back sends the same GoBack action as the Back button instead of closing the
            // activity directly.
            ProcessControllerResult(await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ACT_CUSTOMER_HOLDING, (int)TripDeliveryController.UserActions.GoBack, null));
        }
        /// <summary>
        /// Keys are menu item ids and values the string ids for their titles; each key may be added
        /// only once.
        /// </summary>
        private Dictionary<int, int> AddBurgerMenuItem()
        {
            Dictionary<int, int> dict = new Dictionary<int, int>();
            dict.Add(Resource.Id.menu_more_info, Resource.String.btnMoreInfo);
            dict.Add(Resource.Id.menu_customer_holding_blind_audit, Resource.String.menu_customer_holding_blind_audit);
            return dict;
        }
        /// <summary>
        /// Only the blind-audit entry is handled here; every other id goes to the base handler.
        /// </summary>
        protected override Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            if (itemID == Resource.Id.menu_customer_holding_blind_audit)
            {
                return ProcessCustomerBlindAudit();
            }
            return base.HandleBurgerMenuItemSelection(itemID);
        }
        /// <summary>
        /// Passes the current trip delivery details; only ResultAvailable finishes the activity
        /// with the code in Data and returns true, and any other reply returns false.
        /// </summary>
        private async Task<bool> ProcessCustomerBlindAudit()
        {
            LNGControllerResult controllerresult = await GetController().ProcessUserEvent((int)TripDeliveryController.TripViews.ACT_CUSTOMER_HOLDING, (int)TripDeliveryController.UserActions.CBA_CLICKED, TripDeliveryInfo.Instance.tripDeliveryDetails);
            if (controllerresult.Result == LNGControllerResult.ResultCode.ResultAvailable)
            {
                Finish((ProcessFlowConstants.actionResultCode)controllerresult.Data);
                return true;
            }
            return false;
        }
    }

}
