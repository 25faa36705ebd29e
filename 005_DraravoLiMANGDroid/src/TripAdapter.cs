/*
 * Shows trips as list cells, each holding the shipment number without leading zeros and a
 * one-letter status. Rows come straight from the trip list passed to the constructor, and the row
 * position doubles as the item id. Every call inflates a fresh cell, sets the bold font and fills
 * the two text views.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Java.Lang;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Trip adapter class.
    /// </summary>
    public class TripAdapter : BaseAdapter<Trip>
    {
        Activity context;

        List<Trip> ListTrips;

        /// <summary>
        /// Trip adapter class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="listTrips">List trips.</param>
        public TripAdapter(Activity context, List<Trip> listTrips)
        {
            this.context = context;
            this.ListTrips = listTrips;
        }

        /// <summary>
        /// Gets the <see cref="T:Draravo.LiMA_NG.Droid.TripAdapter"/> at the specified position.
        /// </summary>
        /// <param name="position">Position.</param>
        public override Trip this[int position]
        {
            get { return ListTrips[position]; }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get { return ListTrips.Count; }
        }

        /// <summary>
        /// Gets the item identifier.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                Trip item = ListTrips[position];
                Typeface customFontTypeBold = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                // A new cell is inflated on every call and convertView is not reused.
                view = context.LayoutInflater.Inflate(Resource.Layout.cell_trip, parent, false);
                TextView shipmentNumber = view.FindViewById(Resource.Id.txtshipmentnumber) as TextView;
                shipmentNumber.Typeface = customFontTypeBold;
                TextView txttripStatus = view.FindViewById(Resource.Id.txttripStatus) as TextView;
                txttripStatus.Typeface = customFontTypeBold;
                // The trimmed value is written back onto the Trip object itself, so the caller's
                // list changes too. For example, "0000123" becomes "123", and trimming it again
                // later changes nothing. A null shipment_number throws, and the exception is
                // logged. The cell inflated so far is still returned.
                item.shipment_number = item.shipment_number.TrimStart('0');
                shipmentNumber.SetText(item.shipment_number, TextView.BufferType.Editable);

                // "TripCreated" shows "U" and "P" shows "S". Any other status leaves the status
                // view with its layout's text.
                if (item.status == "TripCreated")
                {

                    txttripStatus.SetText("U", TextView.BufferType.Normal);



                }
                else if (item.status == "P")
                {

                    txttripStatus.SetText("S", TextView.BufferType.Normal);
                }

            }
            catch (System.Exception Ex)
            {
                NGLog.Logger().Error(Ex, "Exception");

            }
            return view;
        }
    }
}
