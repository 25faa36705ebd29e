/*
 * Shows delivery rows in a RecyclerView on the schedule-trip activity and keeps one row selected.
 * The constructor sorts the items so that rows with status U or P come first, then orders them by
 * sort_sequence and DeliveryNo. OnBindViewHolder fills each row, highlights the selected one and
 * sets the activity's StartDelivery button from the selected row's status. A row tap from
 * itemViewHolder, or a tap on the status text through DetailClick, reaches OnItemClick, which
 * moves the selection, sets btnDelivery and the activity toolbar, then asks for a rebind. A tap on
 * the address opens the customer details instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    public class ItemAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Sorted once in the constructor; every position in binding and clicking indexes this
        /// list, not the list the caller passed in.
        /// </summary>
        internal List<ItemModel> deliveryData;
        /// <summary>
        /// Index into deliveryData of the highlighted row; it starts at 0, which is a U or P row
        /// whenever one exists.
        /// </summary>
        internal int SelectedPosition;

        private SchduleTripActivity context;
        /// <summary>
        /// Assigned from outside this adapter; OnItemClick changes it only when it is not null.
        /// </summary>
        internal Button btnDelivery;
        /// <summary>
        /// Keyed by holder so a rebound holder can detach the info handler it got on its earlier
        /// bind.
        /// </summary>
        private readonly Dictionary<itemViewHolder, EventHandler> infoHandlers = new Dictionary<itemViewHolder, EventHandler>();

        public ItemAdapter(Activity ctx, List<ItemModel> deliveryDa)
        {
            context = (SchduleTripActivity)ctx;
            // OrderByDescending on a bool puts true first, so statuses D(seq 1), U(seq 3), P(seq
            // 2) come out as P(2), U(3), D(1).
            deliveryData = deliveryDa.OrderByDescending(s => s.Status == "U" || s.Status == "P").ThenBy(d => d.sort_sequence).ThenBy(d => d.DeliveryNo).ToList();
            SelectedPosition = 0;
        }

        public override int ItemCount => this.deliveryData.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var viewHolder = holder as itemViewHolder;
                // The status is taken from the item at this position, not from the recycled view.
                string status = deliveryData[position].Status;

                viewHolder.ItemView.SetBackgroundColor(SelectedPosition == position ? CommonBase.ColorCodes.BackgroundSelected : Color.White);
                // RootView reaches the activity's StartDelivery button; only the selected row sets
                // that one shared button, other rows pass null and are skipped.
                Button startDevBtn = position == SelectedPosition ? viewHolder.ItemView.RootView.FindViewById<Button>(Resource.Id.StartDelivery) : null;
                // U and P rows are still open, so the start button is enabled in blue; any other
                // status disables it.
                if (status.Equals("U") || status.Equals("P"))
                {
                    SetStartButton(startDevBtn, true, CommonBase.ColorCodes.Blue);
                }
                else
                {
                    SetStartButton(startDevBtn, false, CommonBase.ColorCodes.DeliveredDelivery);
                }

                // Each bind replaces the handler of the earlier bind of the same recycled view, so
                // one tap calls NavigateToDeliveryDetails once.
                EventHandler oldInfoHandler;
                if (infoHandlers.TryGetValue(viewHolder, out oldInfoHandler))
                {
                    viewHolder.infoBtn.Click -= oldInfoHandler;
                }
                // The handler reads deliveryData at the position captured when this bind ran, and
                // it does nothing while the delivery number text is empty.
                EventHandler infoHandler = async (a, b) =>
                {
                    if (!string.IsNullOrEmpty(viewHolder.DeliveryNo.Text))
                    {
                        await context.NavigateToDeliveryDetails(deliveryData[position].DeliveryNo);
                    }
                };
                infoHandlers[viewHolder] = infoHandler;
                viewHolder.infoBtn.Click += infoHandler;
                viewHolder.CustName.Text = deliveryData[position].Name;

                viewHolder.CustAddress.Text = deliveryData[position].AddressLine1;

                // A null or empty pincode hides the pincode view.
                if (!string.IsNullOrEmpty(deliveryData[position].Pincode))
                {
                    viewHolder.CustPinCode.Text = deliveryData[position].Pincode;
                }
                else
                {
                    viewHolder.CustPinCode.Visibility = ViewStates.Gone;
                }

                viewHolder.PhoneNo.Text = Convert.ToString(deliveryData[position].PhoneNo);
                viewHolder.DeliveryNo.Text = Convert.ToString(deliveryData[position].DeliveryNo);
                viewHolder.DeliveryNo.TextSize = 13.6f;
                viewHolder.Status.Text = deliveryData[position].Status;
                viewHolder.deliveryId = deliveryData[position].deliveryId;

                // This listener gets no status, so DetailClick shows the customer details.
                viewHolder.CustAddress.SetOnClickListener(new DetailClick(this.context, viewHolder.DeliveryNo.Text));
                // This listener gets the status, so a tap selects the row through OnItemClick.
                viewHolder.Status.SetOnClickListener(new DetailClick(this.context, viewHolder.DeliveryNo.Text, viewHolder.Position, viewHolder.Status.Text, this));
                // Invisible keeps the icon's space, so the row layout does not shift.
                viewHolder.Memo.Visibility = deliveryData[position].Memo ? ViewStates.Visible : ViewStates.Invisible;
                if (deliveryData[position].isSplcInstrc)
                {
                    // Rows with special instructions show the customer name in the bold asset
                    // font.
                    viewHolder.CustName.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF"), TypefaceStyle.Normal);
                    viewHolder.isSplcInstrc.Visibility = ViewStates.Visible;
                }
                else
                {
                    viewHolder.isSplcInstrc.Visibility = ViewStates.Invisible;
                }

                // U and P rows sort first, so a D row at position 0 means no open row exists, and
                // the activity's cancel button is hidden. An empty status throws here and is
                // caught below.
                if (position == 0 && viewHolder.Status.Text.ToCharArray()[0] == "D".ToCharArray()[0])
                {
                    context.btnCancel.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception e)
            {
                // A failure is logged, and the row stays bound only up to the failing step.
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// Non-selected rows pass null, so only the selected row changes the shared button.
        /// </summary>
        private void SetStartButton(Button startDevBtn, bool value, Color color)
        {
            if (startDevBtn != null)
            {
                startDevBtn.Clickable = value;
                startDevBtn.Enabled = value;
                startDevBtn.SetBackgroundColor(color);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            try
            {
                // attachToRoot is false because the RecyclerView attaches the view itself.
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.itemscheduletrip, parent, false);
                CardView frameLayout1 = itemView.FindViewById<CardView>(Resource.Id.frameLayout1);
                // OnItemClick becomes the row click listener, which links row taps to the
                // selection.
                return new itemViewHolder(itemView, OnItemClick);
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
                // On an inflate failure this returns null after logging.
                return null;
            }
        }

        /// <summary>
        /// Maps the tapped row's status to toolbar flags. P gives dev, D gives start, S gives
        /// isSkipped, and any other non-U status gives del. For example, P passes (false, pos,
        /// false, true, false) to SetToolBarItems. Outside U and P the flags are set only while
        /// btnDelivery is not null; when it is null they all stay false.
        /// </summary>
        public void OnItemClick(int position)
        {
            try
            {
                bool start = false;
                bool del = false;
                bool dev = false;
                bool isSkipped = false;
                // The activity's delivery number is set before the status is checked.
                context.deliveryNumber = deliveryData[position].DeliveryNo;

                string status = string.Empty;
                if (position >= 0)
                {
                    status = deliveryData[position].Status;
                }

                if (status.Equals("U") || status.Equals("P"))
                {
                    if (btnDelivery != null)
                    {
                        btnDelivery.Clickable = true;
                        btnDelivery.Enabled = true;
                        btnDelivery.SetBackgroundColor(CommonBase.ColorCodes.Blue);
                        start = false;
                    }
                    if (status.Equals("P"))
                    {
                        dev = true;
                        start = false;
                    }
                }
                else
                {
                    if (btnDelivery != null)
                    {
                        if (status == "D")
                        {
                            start = true;
                        }
                        else if (status.Equals("S"))
                        {
                            isSkipped = true;
                            start = false;
                        }
                        else
                        {
                            del = true;
                        }
                        btnDelivery.Clickable = false;
                        btnDelivery.Enabled = false;
                        btnDelivery.SetBackgroundColor(CommonBase.ColorCodes.DeliveredDelivery);
                    }
                }
                // The new index is stored before the notify calls, so the rebind highlights this
                // row and sets the start button from it.
                SelectedPosition = position;
                context.SetToolBarItems(del, SelectedPosition, start, dev, isSkipped);
                NotifyItemChanged(SelectedPosition);
                NotifyDataSetChanged();
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception");
            }
        }

        /// <summary>
        /// With a status it selects the row and may open the reason popup; without one it shows
        /// customer details.
        /// </summary>
        internal class DetailClick : Java.Lang.Object, View.IOnClickListener
        {
            private int position;
            private Activity context;
            private ItemAdapter adapter;
            private string deliveryNumber = string.Empty;
            private string status = string.Empty;

            public DetailClick(Activity cntx, string deliNum)
            {
                deliveryNumber = deliNum;
                context = cntx;
            }

            public DetailClick(Activity cntx, string deliNum, int position, string status, ItemAdapter adapter)
            {
                deliveryNumber = deliNum;
                context = cntx;
                this.position = position;
                this.status = status;
                this.adapter = adapter;
            }

            /// <summary>
            /// async void: exceptions after an await are still caught by the try below and logged.
            /// </summary>
            public async void OnClick(View v)
            {
                try
                {
                    SchduleTripActivity sd = context as SchduleTripActivity;

                    if (string.IsNullOrWhiteSpace(status))
                    {
                        await sd.ShowCustomerDetails(deliveryNumber);
                    }
                    else
                    {
                        this.adapter.OnItemClick(this.position);
                        // The check ignores case. After selecting, any status other than U or D,
                        // such as P or S, opens the reason code popup.
                        if (!status.ToUpper().Equals("U") && !status.ToUpper().Equals("D"))
                        {
                            sd.OpenReasonCodePopup();
                        }
                    }
                }
                catch (Exception e)
                {
                    NGLog.Logger().Error(e, "Exception");
                }
            }
        }
    }
}
