/*
 * Draws one row per InventoryItem barcode and lets the user mark rows for deletion. A long press
 * on any barcode turns on bEditableMode, changes the host MaterialMovementDtlsActivity's action
 * bar icon and buttons, and redraws every row with a visible checkbox. After that, tapping a
 * barcode or its checkbox toggles that barcode in SelectionListICC. GetView reads the selection
 * list and the mode flag each time it draws a row, so the selection survives redraws. If the item
 * list is empty when GetView runs, a no-data message is shown instead of a row.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using static Android.Views.View;

namespace Draravo.LiMA_NG.Droid
{
	public class MaterialMovementICCAdapter : BaseAdapter<InventoryItem>
	{
		Activity context;
		/// <summary>
		/// Holds barcodes rather than positions. Rows that share a barcode therefore share one
		/// entry, and all of them show as selected on redraw.
		/// </summary>
		public List<string> SelectionListICC = new List<string>();
		List<InventoryItem> ListInventoryItems;
		public bool bEditableMode;
		/// <summary>
		/// Keeps a reference to the given list and starts outside editable mode.
		/// </summary>
		public MaterialMovementICCAdapter(Activity context, List<InventoryItem> lstInventoryItems, int iccTotalCount)
		{
			this.context = context;
			this.ListInventoryItems = lstInventoryItems;
			bEditableMode = false;
		}
		public override InventoryItem this[int position]
		{
			get
			{
				return ListInventoryItems[position];
			}
		}
		public override int Count => ListInventoryItems.Count;
		public override long GetItemId(int position)
		{
			return position;
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView;
			try
			{
				Typeface face = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/LINDEDAXOMED.TTF");
				// A new row is inflated on every call and convertView is never reused, so checkbox
				// and highlight state is set again below from SelectionListICC when the list redraws.
				view = context.LayoutInflater.Inflate(Resource.Layout.movement_icclist_row, parent, false);
				var tvNoData = view.FindViewById<TextView>(Resource.Id.tvNoData);
				var UILinearLayout = view.FindViewById<LinearLayout>(Resource.Id.ui_linear_layout);
				UILinearLayout.SetPadding(7, 0, 0, 0);
				// With no items, the row container is hidden and only the no-data text is shown.
				if (ListInventoryItems.Count == 0)
				{
					UILinearLayout.Visibility = ViewStates.Gone;
					tvNoData.SetText(Resource.String.no_data, TextView.BufferType.Normal);
					tvNoData.Typeface = face;
				}
				else
				{
					var item = this[position];
					UILinearLayout.Visibility = ViewStates.Visible;
					tvNoData.Visibility = ViewStates.Gone;
					LinearLayout childlayout = new LinearLayout(context);
					int nRowId = 0;
					// These counters start fresh on every call, so every row gets the same ids 0,
					// 1000 and 2000.
					int nCheckBoxId = 1000;
					int nTextId = 2000;
					LinearLayout.LayoutParams parentLLparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
					LinearLayout.LayoutParams.MatchParent);
					parentLLparams.SetMargins(0, 0, 0, 0);
					parentLLparams.Gravity = Android.Views.GravityFlags.Center;
					childlayout.LayoutParameters = parentLLparams;
					childlayout.Orientation = Orientation.Horizontal;
					// The weights split the row width so the checkbox takes 0.5 of 7.5, one
					// fifteenth of the width, and the barcode text takes the other 7.
					childlayout.WeightSum = 7.5f;
					childlayout.SetPadding(10, 15, 0, 15);
					childlayout.Id = nRowId;

					LinearLayout.LayoutParams lparamsChkBox = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 0.5f);
					LinearLayout.LayoutParams lparamsBarcodeText = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 7f);

					CheckBox cbSelection1 = new CheckBox(context);
					cbSelection1.SetButtonDrawable(Resource.Drawable.check_box);
					cbSelection1.LayoutParameters = lparamsChkBox;
					cbSelection1.SetPadding(25, 0, 0, 10);
					cbSelection1.Id = nCheckBoxId;
					// Invisible rather than Gone keeps the checkbox's weighted space, so the
					// barcode text stays in place when edit mode changes.
					if (bEditableMode)
						cbSelection1.Visibility = ViewStates.Visible;
					else
						cbSelection1.Visibility = ViewStates.Invisible;
					// The highlight is shown only in edit mode. Outside it, the selection list
					// keeps its entries but rows are drawn unselected.
					if (bEditableMode && SelectionListICC.Contains(item.barcode))
					{
						childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
						cbSelection1.Checked = true;
					}

					TextView tvBarcode = new TextView(context);
					tvBarcode.TextSize = 17;
					tvBarcode.TextAlignment = TextAlignment.ViewStart;
					tvBarcode.SetTextColor(Android.Graphics.Color.Black);
					tvBarcode.Gravity = Android.Views.GravityFlags.Left;
					tvBarcode.Text = item.barcode;
					tvBarcode.SetPadding(0, 0, 0, 10);
					tvBarcode.LayoutParameters = lparamsBarcodeText;
					tvBarcode.Id = nTextId;
					tvBarcode.Typeface = face;

					++nCheckBoxId;
					++nTextId;
					++nRowId;
					childlayout.AddView(cbSelection1);
					childlayout.AddView(tvBarcode);

					UILinearLayout.AddView(childlayout);


					// A long press enters edit mode for the whole list: Finalize is hidden, Delete
					// is shown, and NotifyDataSetChanged redraws every row with its checkbox.
					tvBarcode.LongClick += (sender, e) =>
					{
						bEditableMode = true;
						context.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.arrow_back);
						(context as MaterialMovementDtlsActivity).SetFinalizeBtnVisibility(ViewStates.Invisible);
						(context as MaterialMovementDtlsActivity).SetDeleteBtnVisibility(ViewStates.Visible);
						this.NotifyDataSetChanged();
					};

					// A plain tap goes through ToggleItemForDelete, which does nothing until a
					// long press has turned on edit mode.
					tvBarcode.Click += (sender, e) =>
					{
						ToggleItemForDelete(childlayout, cbSelection1, tvBarcode);
					};

					cbSelection1.Click += (sender, e) =>
					{
						ToggleItemForDelete(childlayout, cbSelection1, tvBarcode);
					};
				}
				if (convertView != null)
				{
					convertView.Invalidate();
				}
			}
			catch (System.Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
			return view;
		}



		/// <summary>
		/// Uses the displayed barcode text as the key. If it is already selected, the row is
		/// unhighlighted, unchecked and removed; otherwise it is highlighted, checked and added.
		/// For example, tapping "A" twice first adds it and then removes it.
		/// </summary>
		void ToggleItemForDelete(LinearLayout childlayout, CheckBox cbSelection, TextView tvBarcode)
		{
			if (bEditableMode)
			{
				cbSelection.Visibility = ViewStates.Visible;
				if (SelectionListICC.Count != 0 && SelectionListICC.Contains(tvBarcode.Text))
				{
					childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
					cbSelection.Checked = false;
					SelectionListICC.Remove(tvBarcode.Text);
				}
				else
				{
					childlayout.SetBackgroundColor(CommonBase.ColorCodes.BackgroundSelected);
					cbSelection.Checked = true;
					SelectionListICC.Add(tvBarcode.Text);
				}
			}
		}
	}
}
