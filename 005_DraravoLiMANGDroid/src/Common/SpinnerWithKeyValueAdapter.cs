/*
 * Shows LNGSpinnerKeyValuePair items in a spinner. Each closed view and drop-down row is the base
 * adapter's view cast to TextView, with the text set to the item's GetName and drawn in Arial
 * loaded once per adapter. The closed view gets black text and a wide right padding. Drop-down
 * rows get even padding and a fixed height.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Droid.Common;

namespace Draravo.LiMA_NG.Droid.Common {
public class SpinnerWithKeyValueAdapter : ArrayAdapter<LNGSpinnerKeyValuePair>
    {
        private Android.Graphics.Typeface customFontTypeface = Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIAL.TTF");
        public SpinnerWithKeyValueAdapter(Context ctx, int resourceId, List<LNGSpinnerKeyValuePair> items) : base(ctx, resourceId, items)
        {
           
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The cast needs a resourceId whose layout root is a TextView; any other root throws
            // here.
            var view = (TextView)base.GetView(position, convertView, parent);
            view.Gravity = GravityFlags.CenterVertical;
            // SetPadding takes pixels, so these values do not scale with screen density.
            view.SetPadding(16, 16, 80, 16);
            view.SetTextColor(Android.Graphics.Color.Black);
            view.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            // Replaces the ToString text that the base adapter put in the view.
            view.SetText(GetItem(position).GetName(), TextView.BufferType.Normal);
            view.SetTypeface(customFontTypeface, Android.Graphics.TypefaceStyle.Normal);
            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // Built from base.GetView rather than base.GetDropDownView, so drop-down rows use the
            // same resource layout as the closed view.
            var view = (TextView)base.GetView(position, convertView, parent);
            view.SetPadding(13, 13, 13, 13);
            view.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
            view.Gravity = GravityFlags.FillHorizontal;
            view.SetText(GetItem(position).GetName(), TextView.BufferType.Normal);
            view.SetTypeface(customFontTypeface, Android.Graphics.TypefaceStyle.Normal);
            var param = view.LayoutParameters;
            // Row height is fixed at 90 pixels through the existing layout parameters.
            param.Height = 90;
            view.LayoutParameters = param;
            return view;
        }

    }
}
