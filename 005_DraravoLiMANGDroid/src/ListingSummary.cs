/*
 * Shows the audit summary for a customer: the summed quantity of holding items next to that of
 * inventory items, and a list of the holding items. OnCreate loads both lists from
 * CustomerBlindAuditController for the ListingSummary view. Continue sends Submit and the back key
 * sends Cancel, and each reply goes to ProcessControllerResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Views;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.CommonBase;

using Draravo.LiMA_NG;


namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "ListingSummary", Icon = "@drawable/icon", MainLauncher = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ListingSummary : LNGActivity
    {
        public override async void OnBackPressed()
        {

            try
            {
                // Back sends Cancel at once, with no confirmation popup; a failed call is only
                // logged.
                ProcessControllerResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.ListingSummary,
                                                                                (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.Cancel,
                                                                                null));
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
            protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Create your application here
                SetContentView(Resource.Layout.ListingSummary);

                InitializeBurgerMenu(Resource.Id.DrawerLayout, Resource.Id.NavigationView, Resource.Id.ToolBar, null);
                FindViewById<TextView>(Resource.Id.lblGoverningQunatityHeader).SetTextColor(CommonBase.ColorCodes.HeaderLabelColor);
                FindViewById<TextView>(Resource.Id.lblAuditQunatityHeader).SetTextColor(CommonBase.ColorCodes.HeaderLabelColor);
                FindViewById<TextView>(Resource.Id.lblMaterialDescriptionHeader).SetTextColor(CommonBase.ColorCodes.HeaderLabelColor);

                FindViewById<Button>(Resource.Id.btnContinue).Click += async delegate (object sender, EventArgs eventArgs)
                {
                    try
                    {
                        // Continue sends Submit with no data. Errors here are logged rather than
                        // shown.
                        ProcessControllerResult(await GetController().ProcessUserEvent((int)CustomerBlindAuditController.CustomerBlindAuditViews.ListingSummary,
                                                                                       (int)CustomerBlindAuditController.CustomerBlindAuditUserEvents.Submit,
                                                                                       null));
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Exception");
                    }
                };
                // HoldingItems and InventoryItems must both be present as
                // List<CustomerInventoryItem>. A missing key or another type throws, leaving the
                // screen without totals or list.
                var response = await GetController().GetInteractionData(null, (int)CustomerBlindAuditController.CustomerBlindAuditViews.ListingSummary);
                // "n3" formats with group separators and three decimals per the current culture; a
                // sum of 1234.5 shows as 1,234.500 in an English culture.
                FindViewById<TextView>(Resource.Id.lblGoverningTotalQuantity).Text = ((List<CustomerInventoryItem>)response["HoldingItems"]).Sum(x => x.quantity).ToString("n3");
                FindViewById<TextView>(Resource.Id.lblAuditTotalQuantity).Text = ((List<CustomerInventoryItem>)response["InventoryItems"]).Sum(x => x.quantity).ToString("n3");
                // Only holding items are listed, and inventory items appear only in their total.
                // The sort compares material numbers as strings, so "10" comes before "9".
                var customerHoldingItems = ((List<CustomerInventoryItem>)response["HoldingItems"]).OrderBy(x => x.material_number).ToList();
                var listViewSummary = FindViewById<ListView>(Resource.Id.SummaryListView);
                listViewSummary.Adapter = new ListingSummaryAdapter(this, customerHoldingItems);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            
        }
    }
}
