/*
 * Adapter that gives the listing summary one row per holding item, with material number,
 * description and quantity in bold. Row ids are the positions, and each GetView call builds a new
 * row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.CommonBase;

namespace Draravo.LiMA_NG.Droid
{
	public class ListingSummaryAdapter : BaseAdapter<CustomerInventoryItem> {
		private Activity context = null;
		private List<CustomerInventoryItem> customerHoldingItems = null;
		public ListingSummaryAdapter(Activity context, List<CustomerInventoryItem> customerHoldingItems) : base()
		{
			this.context = context; this.customerHoldingItems = customerHoldingItems;
		}

		
		public override CustomerInventoryItem this[int position] {
			get { return this.customerHoldingItems[position]; }
		}

		public override int Count {
			get { return this.customerHoldingItems.Count; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Inflates a new row on every call instead of reusing convertView, and loads the bold font
		/// from assets for each row. If anything throws, the error is logged and the partly filled
		/// row is returned, or null when inflating failed.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
            View view = null;
            
           
            try
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.ListingSummaryRow, parent, false);

                CustomerInventoryItem item = this.customerHoldingItems[position];

                Typeface boldFont = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                TextView txtMaterial = view.FindViewById<TextView>(Resource.Id.txtItemNumber);
                txtMaterial.Typeface = boldFont;
                txtMaterial.Text = item.material_number; ;
                TextView txtMaterialDescription = view.FindViewById<TextView>(Resource.Id.txtMatDescription);
                txtMaterialDescription.Typeface = boldFont;
                txtMaterialDescription.Text = item.material_text;
                TextView txtQuantity = view.FindViewById<TextView>(Resource.Id.txtGoverningQty);
                txtQuantity.Typeface = boldFont;
                // Uses the same n3 format as the screen totals, so rows and totals agree to three
                // decimals.
                txtQuantity.Text = item.quantity.ToString("n3");
            
            
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
		}
	}
}
