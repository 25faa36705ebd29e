/*
 * Adapts a list of system entries for a spinner. Entries whose type equals the delimiter marker
 * are drawn grey and cannot be picked; all others show their name in black. The closed spinner and
 * the open list both restyle the base adapter's row view with one shared typeface.
 */
using System.Collections.Generic;
using Draravo.LiMA_NG.Model;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace Draravo.LiMA_NG.Droid
{
    public class CountrySelectionSpinAdapter : ArrayAdapter<system>
    {
        /// <summary>
        /// Loaded from the app assets once, when the adapter is created; every row reuses this
        /// instance instead of reading the font file again.
        /// </summary>
        private Typeface customFontTypeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIAL.TTF");
        /// <summary>
        /// Items whose type matches this marker act as separators rather than real choices.
        /// </summary>
        const string delimiter = "DELIMITER";
        
        public CountrySelectionSpinAdapter(Context ctx, int resourceId, IList<system> items) : base(ctx, resourceId, items as IList<system>)
        {
            
        }
        
        public override bool IsEnabled(int position)
        {
            // Returning false makes the spinner ignore clicks on delimiter rows, so they can never
            // become the selection.
            return this.GetItem(position).type != delimiter;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            system the_item = this.GetItem(position);
            TextView view = (TextView) base.GetView(position, convertView, parent);
            view.Gravity = GravityFlags.CenterVertical;
            // Padding is in pixels: 16 on the left, top and bottom, and a wider 80 on the right.
            view.SetPadding(0x10, 0x10, 80, 0x10);
            view.SetTextColor(the_item.type == delimiter ? Android.Graphics.Color.Gray : Android.Graphics.Color.Black);
            view.SetTextSize(ComplexUnitType.Sp, 16f);
            view.SetText(the_item.name, TextView.BufferType.Normal);
            view.SetTypeface(customFontTypeface, TypefaceStyle.Normal);
            return (View) view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            system the_item = this.GetItem(position);
            // A recycled convertView gets every text attribute set again, so it never keeps
            // another row's colour or text.
            TextView view = (TextView) base.GetView(position, convertView, parent);
            view.SetPadding(13, 13, 13, 13);
            view.SetTextColor(the_item.type == delimiter ? Android.Graphics.Color.Gray : Android.Graphics.Color.Black);
            view.SetTextSize(ComplexUnitType.Sp, 16f);
            view.Gravity = GravityFlags.FillHorizontal;
            view.SetText(the_item.name, TextView.BufferType.Normal);
            view.SetTypeface(customFontTypeface, TypefaceStyle.Normal);
            ViewGroup.LayoutParams layoutParameters = view.LayoutParameters;
            // Every dropdown row gets a fixed height of 90 pixels, whatever the text size.
            layoutParameters.Height = 90;
            view.LayoutParameters = layoutParameters;
            return (View) view;
        }
    }
}
