/*
 * List adapter that shows each customer inventory item as a row with its material number,
 * description and quantity. Every GetView call inflates a fresh row without reusing convertView,
 * and the item id is simply the position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    public class CustomerHoldingAdapter : BaseAdapter<CustomerInventoryItem>
    {
        private Activity context;
        private List<CustomerInventoryItem> customerHoldingItems;

        public CustomerHoldingAdapter(Activity context, List<CustomerInventoryItem> customerHoldingItems)
        {
            this.context = context;
            this.customerHoldingItems = customerHoldingItems;
        }

        public override CustomerInventoryItem this[int position]
        {
            get { return customerHoldingItems[position]; }
        }

        public override int Count
        {
            get { return customerHoldingItems.Count; }
        }

        /// <summary>
        /// Ids equal positions, so they stay stable only while the list is unchanged.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.trip_customer_holding_row, parent, false);
                CustomerInventoryItem customeritem = customerHoldingItems[position];
                // The bold font is loaded from assets once per row and applied to all three
                // labels.
                Typeface customFont = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                var lblMatNo = view.FindViewById<TextView>(Resource.Id.lblCustomerHoldingsRowMaterialNo);
                lblMatNo.Typeface = customFont;
                lblMatNo.Text = customeritem.material_number;
                var lblMatDesc = view.FindViewById<TextView>(Resource.Id.lblCustomerHoldingsRowMaterialDescription);
                lblMatDesc.Typeface = customFont;
                lblMatDesc.Text = customeritem.material_text;
                var lblQty = view.FindViewById<TextView>(Resource.Id.lblCustomerHoldingsRowQty);
                lblQty.Typeface = customFont;
                // Quantity shows three decimals, e.g. 2.5 becomes 2.500.
                lblQty.Text = (customeritem.quantity).ToString("n3");
            }
            catch (System.Exception ex)
            {
                // The error is logged and the view is returned as far as it was built, which is
                // null if inflation failed.
                NGLog.Logger().Error(ex);
            }
            return view;
        }
    }

}
