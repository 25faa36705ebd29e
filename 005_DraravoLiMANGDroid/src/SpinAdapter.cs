/*
 * Styles a spinner's text views with an Arial typeface loaded from the app's assets. The
 * closed-spinner view and each drop-down row both start from the base adapter's view for the
 * position. Each then gets its own padding, gravity, text size and text. All sizes passed to
 * SetPadding and to the layout height are raw pixels, so they do not scale with screen density.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Droid
{
    public class SpinAdapter : ArrayAdapter<string>
    {
        /// <summary>
        /// Loaded once for each adapter instance, when the adapter is constructed, and then shared
        /// by every view it returns.
        /// </summary>
        private Typeface customFontTypeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIAL.TTF");
        public SpinAdapter(Context ctx, int resourceId, List<string> items) : base(ctx, resourceId, items)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            TextView v = (TextView)base.GetView(position, convertView, parent);
            v.Gravity = GravityFlags.CenterVertical;
            // The right padding (80 px) is five times the other sides (16 px).
            v.SetPadding(16, 16, 80, 16);
            v.SetTextColor(Color.Black);
            v.SetTextSize(ComplexUnitType.Sp, 16);
            v.SetText(GetItem(position),TextView.BufferType.Normal);
            v.SetTypeface(customFontTypeface, TypefaceStyle.Normal);
            return v;
        }
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
             // Starts from base.GetView rather than the base drop-down view, so drop-down rows are
             // inflated from the same resourceId as the closed view.
             TextView v = (TextView)base.GetView(position, convertView, parent);
            v.SetPadding(13, 13, 13, 13);
            v.SetTextSize(ComplexUnitType.Sp, 16);
            v.Gravity = GravityFlags.FillHorizontal;
            v.SetText(GetItem(position), TextView.BufferType.Normal);
            v.SetTypeface(customFontTypeface, TypefaceStyle.Normal);
            var layoutParams = v.LayoutParameters;
            // The height is in pixels, so every drop-down row is 90 px tall on any density.
            // Writing LayoutParameters back makes the view take the changed height.
            layoutParams.Height = 90; // set the layout parameters as required
            v.LayoutParameters = layoutParams;
            return v;
        }
    }

}
