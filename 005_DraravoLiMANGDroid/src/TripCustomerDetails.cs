/*
 * A portrait screen that shows the customer details, memo and special instructions for a trip's
 * deliveries in read-only fields. OnCreate sets up the toolbar and takes the delivery list saved
 * in the controller context under ShowTripDeliveryListScreen. It then awaits the controller's
 * CustomerDetails request and copies the non-blank values into the three fields. Pressing back
 * finishes the activity with the result code None.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Android.OS;
using Android.Views;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "TripCustomerDetails", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TripCustomerDetails : LNGActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.TripCustomerDetails);
                SetToolBar();

                // EditText views are used through TextView references.
                TextView CustomerDetails = FindViewById<EditText>(Resource.Id.CustomerDetails);
                TextView MemoInfo = FindViewById<EditText>(Resource.Id.MemoInfo);
                TextView SpecialInstruction = FindViewById<EditText>(Resource.Id.SpecialInstruction);

                // Clearing the key listener stops the fields from being edited by typing.
                CustomerDetails.KeyListener = null;
                MemoInfo.KeyListener = null;
                SpecialInstruction.KeyListener = null;

                List<Delivery> dataModel = GetController().GetContext((int)ProcessFlowConstants.actionResultCode.ShowTripDeliveryListScreen) as List<Delivery>;
                // OnCreate is async void, so the screen can appear with empty fields until this
                // call completes.
                LNGControllerResult result = await GetController()
                             .ProcessUserEvent((int)TripDeliveryController.TripViews.CustomerDetails,
                                               (int)ProcessFlowConstants.processAction.processActionTripDeliveryLoadingService, dataModel);

                // All three keys must be present. A missing key throws KeyNotFoundException, which
                // is caught and logged, and any fields after it stay unfilled. Blank or
                // whitespace-only values keep the layout's text.
                Dictionary<string, string> customerDetailsDict = result.Data as Dictionary<string, string>;

                if (!string.IsNullOrWhiteSpace(customerDetailsDict["SpecialInstruction"]))
                {
                    SpecialInstruction.Text = Convert.ToString(customerDetailsDict["SpecialInstruction"]);
                }
                if (!string.IsNullOrWhiteSpace(customerDetailsDict["CustomerDetails"]))
                {
                    CustomerDetails.Text = Convert.ToString(customerDetailsDict["CustomerDetails"]);
                }
                if (!string.IsNullOrWhiteSpace(customerDetailsDict["memo"]))
                {
                    MemoInfo.Text = Convert.ToString(customerDetailsDict["memo"]);
                }
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }
        }


        void SetToolBar()
        {
            var mToolBar = FindViewById<Toolbar>(Resource.Id.toolBar);
            SetActionBar(mToolBar);
            ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrowLeft);
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetDisplayShowTitleEnabled(false);
            ActionBar.SetDisplayShowHomeEnabled(true);
            // Navigation taps on the toolbar are handled by NavClick, which is given this
            // activity.
            mToolBar.SetNavigationOnClickListener(new NavClick(this));
        }
        public override void OnBackPressed()
        {
            try
            {
                // The activity closes through LNGActivity's Finish with result code None, and
                // base.OnBackPressed is not called.
                Finish(ProcessFlowConstants.actionResultCode.None, null);
            }
            catch (Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");
            }
        }
    }
}
