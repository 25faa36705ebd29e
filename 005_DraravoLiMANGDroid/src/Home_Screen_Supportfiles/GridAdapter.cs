/*
 * Fills a home-screen grid from a GridItems array. Each cell is inflated from adapter_home_grid,
 * and its three child views are cached in a ViewHolder kept on the view's Tag. setCatImage then
 * copies one item's icon, label and menu type into those views. Errors while building a cell or
 * reading an id are logged and swallowed, so a failing cell comes back as the recycled or freshly
 * inflated view without new content.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System;
using System.Linq;

namespace Draravo.LiMA_NG.Droid.Home_Screen_Supportfiles
{
    public class GridAdapter : BaseAdapter
    {
        Context context;
        GridItems[] items;
        LayoutInflater mInflater;

        public GridAdapter(Context context, GridItems[] locations) : base()
        {
            mInflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);

            this.context = context;
            this.items = locations;
        }

        /// <summary>
        /// Deriving from Java.Lang.Object lets an instance be stored in View.Tag, which takes a
        /// Java object. Recycled cells hand the holder back in GetView, so FindViewById runs only
        /// once per inflated cell.
        /// </summary>
        public class ViewHolder : Java.Lang.Object
        {
            public SquareImageView imageView;
            public TextView textTitle;
            public TextView textMenuType;
        }

        /// <summary>
        /// A null array counts as empty, so the grid shows no cells instead of failing.
        /// </summary>
        public override int Count
        {
            get
            {
                if (items != null)
                {
                    return items.Length;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// No per-position object is exposed; callers get a tile's data through GetItemId or their
        /// own copy of the array.
        /// </summary>
        public override Java.Lang.Object GetItem(int pos)
        {
            return null;
        }

        /// <summary>
        /// The row id is the item's drawable resource id, so position 2 yields items[2].imageIcon.
        /// A null array, or a position outside 0 to Count-1, yields 0.
        /// </summary>
        public override long GetItemId(int position)
        {
            try
            {
                if ((null != items) && (position >= 0) && (position < this.Count))
                {
                    return items[position].imageIcon;
                }
            }

            catch (Exception exception)
            {
                //log.
                NGLog.Logger().Error(exception, "Exception");
            }
            return 0;
        }

        public override View GetView(int pos, View convertView, ViewGroup parent)
        {
            View v = convertView;

            try
            {
                ViewHolder holder;
                // convertView is null only when the grid has no recycled cell to offer. The layout
                // is then inflated with attachToRoot false, because the grid attaches the cell
                // itself.
                if (v == null)
                {
                    v = mInflater.Inflate(Resource.Layout.adapter_home_grid, parent, false);
                    holder = new ViewHolder();
                    holder.imageView = (SquareImageView)v.FindViewById(Resource.Id.imageView);
                    holder.textTitle = (TextView)v.FindViewById(Resource.Id.textTitle);
                    holder.textMenuType = (TextView)v.FindViewById(Resource.Id.textMenuType);
                    v.Tag = holder;
                }
                else
                {
                    holder = (ViewHolder)v.Tag;
                }
                GridItems gridItems = items[pos];
                setCatImage(pos, holder, gridItems);
            }

            catch (Exception exception)
            {
                //log.
                NGLog.Logger().Error(exception, "Exception");
            }
            return v;
        }

        private void setCatImage(int pos, ViewHolder viewHolder, GridItems gridItems)
        {
            Typeface arrialbold = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");

            viewHolder.imageView.SetImageResource(gridItems.imageIcon);
            viewHolder.textTitle.SetText(gridItems.label, TextView.BufferType.Normal);
            viewHolder.textTitle.Typeface = arrialbold;
            // The size is in scale-independent pixels, so it follows the user's font-size setting.
            viewHolder.textTitle.SetTextSize(Android.Util.ComplexUnitType.Sp, 11.9f);
            // The third view shows the menu type's hash code as text, next to the icon and label.
            viewHolder.textMenuType.Text = Convert.ToString(gridItems.menuType.GetHashCode());
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }
    }
}
