/*
 * Shows each MaterialMovementType as a tappable text row and keeps a single highlighted selection.
 * Each row's TextView carries a ViewHolder tag holding its position and row view. The click
 * handler uses that tag to move the highlight from the previously tapped TextView to the new one
 * and to pass the new position to the host MaterialMovementTypeActivity. lastSelectedRow persists
 * across redraws, so GetView can reapply the highlight.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
	/// <summary>
	/// Derives from Java.Lang.Object so it can be stored in a view's Tag.
	/// </summary>
	public class ViewHolder : Java.Lang.Object
	{
		public TextView MMdescription { get; set; }
		public int DifPosition;
		public View convertView;
	}
	public class MaterialMovemntTypeAdapter : BaseAdapter<MaterialMovementType>
    {
		Android.App.Activity context;
		List<MaterialMovementType> ListMMType;
		private TextView LastChildTv;
		/// <summary>
		/// A value of -1 means no row has been tapped yet.
		/// </summary>
		private int lastSelectedRow = -1;

		public MaterialMovemntTypeAdapter(Android.App.Activity context, List<MaterialMovementType> listType)
		{
			this.context = context;
			ListMMType = listType;
		}
		public override MaterialMovementType this[int position]
		{
			get
			{
				return ListMMType[position];
			}
		}
		public override int Count => ListMMType.Count;
		public override long GetItemId(int position)
		{
			return position;
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView;
			try
			{
				
				MaterialMovementType mType = ListMMType[position];
				// A new row is inflated on every call, so the selection highlight is
				// reapplied below when this row is the selected one.
				view = context.LayoutInflater.Inflate(Resource.Layout.movementtypes, parent, false);
				var MMTxtViewItem = view.FindViewById<TextView>(Resource.Id.textMMType);
				MMTxtViewItem.SetPadding(25, 0, 0, 0);
				MMTxtViewItem.Click += TvMaterialMovement_Click;
				MMTxtViewItem.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/LINDEDAXOMED.TTF");
				var viewHolder = new ViewHolder();
				viewHolder.DifPosition = position;
				viewHolder.convertView = view;
				MMTxtViewItem.Tag = viewHolder;
				viewHolder.MMdescription = MMTxtViewItem;
				((ViewHolder)MMTxtViewItem.Tag).MMdescription.SetText(mType.label_translation_key, TextView.BufferType.Normal);
				if (position == lastSelectedRow)
				{
					LastChildTv = MMTxtViewItem;
					LastChildTv.SetBackgroundColor(CommonBase.ColorCodes.LightGery);
				}
			}
			catch (System.Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
			return view;
		}

		/// <summary>
		/// If a different row was highlighted before, its TextView is painted white first. The
		/// tapped row is then painted light grey, recorded, and reported to the activity. For
		/// example, tapping row 2 and then row 5 leaves row 2 white, row 5 grey and lastSelectedRow
		/// at 5. Tapping the same row again skips the white reset.
		/// </summary>
		void TvMaterialMovement_Click(object sender, EventArgs e)
		{
			ViewHolder viewHolder = (ViewHolder)((View)sender).Tag;

			if (lastSelectedRow != -1 && lastSelectedRow != viewHolder.DifPosition)
			{
				LastChildTv.SetBackgroundColor(Android.Graphics.Color.White);
			}
			LastChildTv = viewHolder.convertView.FindViewById<TextView>(Resource.Id.textMMType);
			LastChildTv.SetBackgroundColor(CommonBase.ColorCodes.LightGery);
			lastSelectedRow = viewHolder.DifPosition;
			(context as MaterialMovementTypeActivity).UpdateSelectedItemPosition(viewHolder.DifPosition);
		}
	}
}
