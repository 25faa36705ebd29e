/*
 * Holds the views of one delivery row, looked up once when the holder is created, and turns a tap
 * on the row into a call to the listener with the row's adapter position. ItemAdapter passes its
 * OnItemClick as that listener and fills these views on every bind.
 */
using System;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Draravo.LiMA_NG.Droid
{
    public class itemViewHolder : RecyclerView.ViewHolder
    {
        public TextView CustName { get; set; }

        public TextView CustAddress { get; set; }

        public TextView CustPinCode { get; set; }

        public TextView DeliveryNo { get; set; }

        public TextView PhoneNo { get; set; }

        public TextView Status { get; set; }

        public ImageView isHazordious { get; set; }

        public ImageView isSplcInstrc { get; set; }

        public ImageView Memo { get; set; }

        public ImageView infoBtn { get; set; }

        public int deliveryId { get; set; }

        public ImageButton drgBtn { get; set; }

        /// <summary>
        /// Each holder loads this typeface from the assets when it is created. It is applied to the
        /// name, address, pincode and status views.
        /// </summary>
        Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");

        private Action<int> _listener;
        /// <summary>
        /// Click is subscribed once per holder, so rebinding a recycled holder adds no extra row
        /// handlers.
        /// </summary>
        public itemViewHolder(View itemView, Action<int> listener) : base(itemView)
        {
            CustName = itemView.FindViewById<TextView>(Resource.Id.custName);
            CustName.Typeface = customFontTypeMed;
            CustAddress = itemView.FindViewById<TextView>(Resource.Id.custAddr);
            CustAddress.Typeface = customFontTypeMed;
            CustPinCode = itemView.FindViewById<TextView>(Resource.Id.custPinCode);
            CustPinCode.Typeface = customFontTypeMed;
            DeliveryNo = itemView.FindViewById<TextView>(Resource.Id.deliveryNumber);
            PhoneNo = itemView.FindViewById<TextView>(Resource.Id.Phone);
            Memo = itemView.FindViewById<ImageView>(Resource.Id.Memo);
            isSplcInstrc = itemView.FindViewById<ImageView>(Resource.Id.splInst);
            Status = itemView.FindViewById<TextView>(Resource.Id.StatusText);
            Status.Typeface = customFontTypeMed;
            infoBtn = itemView.FindViewById<ImageView>(Resource.Id.custInfo);
            _listener = listener;
            itemView.Click += OnClick;
        }

        private void OnClick(object sender, EventArgs e)
        {
            // AdapterPosition is -1 when the holder's item was removed or a layout is pending;
            // such taps are dropped rather than passed on as an index.
            int position = AdapterPosition;
            if (position != -1)
            {
                _listener(position);
            }
        }
    }
}
