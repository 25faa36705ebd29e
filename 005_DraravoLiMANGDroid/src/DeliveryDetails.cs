/*
 * OnCreate sets up the layout, then awaits the single delivery controller's LoadDeliveryDetails
 * data and fills the header texts and the item list from it. Both the layout's back button and the
 * system back key end in OnBackPressed. Any exception is logged, and whatever was filled before it
 * stays on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The delivery opened in the single or multiple delivery flow, before processing: its number,
    /// customer, supplied and returned quantities (actual/planned) and planned items (single
    /// delivery controller). Leaving it gives resultCancelled, back to the customer preview.
    /// </summary>
    [Activity(Label = "DeliveryDetails", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeliveryDetails : LNGActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.delivery_details);
                // The layout's back button takes the same path as the system back key, so both
                // report the same result.
                FindViewById<Button>(Resource.Id.btnDetailsBack).Click += (s, e) => OnBackPressed();

                // OnCreate is async void, so the screen is already shown while this call runs, and
                // the texts fill in when it returns.
                var data = await GetController().GetInteractionData(null, (int)SingleDeliveryController.ControllerInteraction.LoadDeliveryDetails);
                // Without a delivery the screen stays as laid out, with no texts set.
                if (data == null || !data.ContainsKey("Delivery"))
                {
                    return;
                }
                var delivery = data["Delivery"] as Delivery;
                FindViewById<TextView>(Resource.Id.tvDetailsDeliveryNumber).Text = Resources.GetString(Resource.String.tvDelivery) + " " + delivery?.delivery_number;
                FindViewById<TextView>(Resource.Id.tvDetailsCustomer).Text = delivery?.customerInfo?.name1;
                // The four counts are read by indexer, so a missing one throws, and the catch
                // leaves the remaining fields empty. For example, ActualSupply 3 and PlannedSupply
                // 5 give the supply label followed by "3/5".
                FindViewById<TextView>(Resource.Id.tvDetailsSupply).Text = string.Format("{0} {1}/{2}", Resources.GetString(Resource.String.supply), data["ActualSupply"], data["PlannedSupply"]);
                FindViewById<TextView>(Resource.Id.tvDetailsReturn).Text = string.Format("{0} {1}/{2}", Resources.GetString(Resource.String.returnTab), data["ActualReturn"], data["PlannedReturn"]);
                // Items are sorted by is_return and then by item number, so with values 0 and 1
                // the supply lines come first. Only is_return 1 gets the return label.
                var items = (delivery?.DeliveryItemPlanned ?? new List<DeliveryItemPlanned>())
                    .OrderBy(item => item.is_return).ThenBy(item => item.delivery_item_number)
                    .Select(item => string.Format("{0}  {1} - {2}  {3} {4}",
                        Resources.GetString(item.is_return == 1 ? Resource.String.returnTab : Resource.String.supply),
                        item.material_number, item.material_description, item.quantity, item.material_uom))
                    .ToList();
                FindViewById<ListView>(Resource.Id.lvDetailsItems).Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, items);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called, so the screen closes only through Finish with this
            // result code.
            Finish(actionResultCode.resultCancelled);
        }
    }
}
