/*
 * Binds a list of delivery items to RecyclerView rows and keeps the screen's shared delivery and
 * completion buttons in step with the row data and the selected row. OnCreateViewHolder inflates
 * each row and hands it OnItemClick. OnBindViewHolder fills the row, highlights the selected one
 * and wires the click listeners. Address and status taps go through DeliveryDueListDetailClick,
 * which either asks the activity for customer details or routes to OnItemClick, while the info
 * button opens a customer preview. OnItemClick lets the activity choose the new selection, stores
 * it in the static SelectedPosition and rebinds every row.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Business;
using Switch = Android.Widget.Switch;
using Android.Support.Design.Widget;
namespace Draravo.LiMA_NG.Droid
{
    public class DeliveryDueListItemAdapter : RecyclerView.Adapter
    {
        private DeliveryDueListActivity parentActivity;

        /// <summary>
        /// Static, so the selection is shared by every adapter instance; it is written only in
        /// OnItemClick, from the activity's HandleItemClick result.
        /// </summary>
        public static int SelectedPosition;

        /// <summary>
        /// Overwritten on every bind, so it refers to the most recently bound row rather than to
        /// any particular one.
        /// </summary>
        private itemViewHolder viewHolder;

        /// <summary>
        /// Assigned outside this class and may be null, hence the guards. Every row's bind resets
        /// and may then lock it, so the last row bound decides its final state.
        /// </summary>
        internal static Button deliveryBtn;

        private event EventHandler<int> ItemClick;

        public List<ItemModel> deliveryItems { get; set; }

        /// <summary>
        /// Reads deliveryItems directly, so the list passed to the constructor or SetData must not
        /// be null.
        /// </summary>
        public override int ItemCount => deliveryItems.Count;

        public DeliveryDueListItemAdapter(Activity ctx, List<ItemModel> delvieryItems)
        {
            this.deliveryItems = delvieryItems;
            // Any activity other than DeliveryDueListActivity makes this cast throw.
            // parentActivity is needed for selection handling, navigation and the detail
            // listeners.
            this.parentActivity = (DeliveryDueListActivity)ctx;
        }

        public void SetData(List<ItemModel> deliveryDa)
        {
            // Only swaps the list; the caller must notify the adapter for the rows to redraw.
            deliveryItems = deliveryDa;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                viewHolder = (itemViewHolder)holder;
                // This reads the status of the delivery being bound. Any status longer than one
                // character then locks the completion button.
                var deliveryStatus = (deliveryItems[position].Status ?? string.Empty).ToCharArray();
                // Rows are recycled, so non-selected rows must be reset to white explicitly or
                // they would keep an old highlight.
                viewHolder.ItemView.SetBackgroundColor(SelectedPosition == position ? CommonBase.ColorCodes.BackgroundSelected : Color.White);
                // Looks the button up through the root view, so it finds the screen-level
                // completion button rather than a view inside the row.
                var deliverCompletedBtn = viewHolder.ItemView.RootView.FindViewById<Button>(Resource.Id.deliveryComplete);
                // Both buttons are first reset to enabled and blue and then locked again below if
                // the data calls for it; without the reset, a lock from an earlier bind would
                // stick.
                if (deliveryBtn != null)
                {
                    deliveryBtn.Clickable = true;
                    deliveryBtn.Enabled = true;
                    deliveryBtn.SetBackgroundColor(CommonBase.ColorCodes.Blue);
                }
                if (deliverCompletedBtn != null)
                {
                    deliverCompletedBtn.Clickable = true;
                    deliverCompletedBtn.Enabled = true;
                    deliverCompletedBtn.SetBackgroundColor(CommonBase.ColorCodes.Blue);
                }
                if (deliveryStatus.Length > 1)
                {
                    if (deliverCompletedBtn != null)
                    {
                        deliverCompletedBtn.Clickable = false;
                        deliverCompletedBtn.Enabled = false;
                        deliverCompletedBtn.SetBackgroundColor(CommonBase.ColorCodes.DeliveredDelivery);
                    }
                }
                // The position is captured at bind time, and the listener reads the item at that
                // index when tapped.
                viewHolder.infoBtn.SetOnClickListener(new InfoClickListener(this, viewHolder, position));
                viewHolder.CustName.Text = deliveryItems[position].Name;
                viewHolder.CustAddress.Text = deliveryItems[position].Address;
                viewHolder.PhoneNo.Text = Convert.ToString(deliveryItems[position].PhoneNo);
                viewHolder.DeliveryNo.Text = Convert.ToString(deliveryItems[position].DeliveryNo);
                viewHolder.DeliveryNo.TextSize = 13.6f;
                viewHolder.Status.Text = deliveryItems[position].Status;
                viewHolder.deliveryId = deliveryItems[position].deliveryId;
                // Built without a status, so a tap on the address takes the customer-details path
                // in DeliveryDueListDetailClick.
                viewHolder.CustAddress.SetOnClickListener(new DeliveryDueListDetailClick(parentActivity, viewHolder.DeliveryNo.Text));
                // A non-empty status makes a tap select the row through OnItemClick, and an empty
                // one falls back to customer details. The index passed is the holder's own
                // Position, not the position argument.
                viewHolder.Status.SetOnClickListener(new DeliveryDueListDetailClick(parentActivity, viewHolder.DeliveryNo.Text, viewHolder.Position, viewHolder.Status.Text, this));
                viewHolder.Memo.Visibility = ViewStates.Invisible;
                viewHolder.isSplcInstrc.Visibility = ViewStates.Invisible;
                // On the first row, a status starting with 'D' (for example "D" or "DX") hides the
                // activity's cancel button and locks the delivery button.
                if (position == 0)
                {
                    if (viewHolder.Status.Text.ToCharArray()[0] == 'D')
                    {
                        DeliveryDueListActivity.btnCancel.Visibility = ViewStates.Invisible;
                        if (deliveryBtn != null)
                        {
                            deliveryBtn.Enabled = false;
                            deliveryBtn.Clickable = false;
                            deliveryBtn.SetBackgroundColor(CommonBase.ColorCodes.DeliveredDelivery);
                        }
                    }
                }
                else
                {
                    // Other rows check the selected item's status, not the bound item's, and only
                    // an exact "D" locks the button. SelectedPosition must therefore be a valid
                    // index into deliveryItems here.
                    if (deliveryItems[SelectedPosition].Status == "D" && deliveryBtn != null)
                    {
                        deliveryBtn.Enabled = false;
                        deliveryBtn.Clickable = false;
                        deliveryBtn.SetBackgroundColor(CommonBase.ColorCodes.DeliveredDelivery);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex, "Exception");
            }
        }

        private class InfoClickListener : Java.Lang.Object, View.IOnClickListener
        {
            private readonly DeliveryDueListItemAdapter adapter;
            private readonly itemViewHolder holder;
            private readonly int position;

            public InfoClickListener(DeliveryDueListItemAdapter adapter, itemViewHolder holder, int position)
            {
                this.adapter = adapter;
                this.holder = holder;
                this.position = position;
            }

            public void OnClick(View v)
            {
                // Uses the holder's current delivery-number text only as a guard; navigation uses
                // the DeliveryNo from the list at the captured position.
                if (!string.IsNullOrEmpty(holder.DeliveryNo.Text))
                {
                    adapter.parentActivity.NavigatetoCustomerPreview(adapter.deliveryItems[position].DeliveryNo);
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            try
            {
                // attachToRoot is false because RecyclerView attaches the row itself. OnItemClick
                // is passed to the holder as its callback.
                return new itemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.dd_listitems, parent, false), OnItemClick);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex, "Exception");
            }
            // Reached only when inflation threw and the exception was logged.
            return null;
        }

        public void OnItemClick(int position)
        {
            try
            {
                ItemClick?.Invoke(this, position);
                // The activity decides which index becomes selected, and that value drives the
                // highlight and button checks in later binds.
                SelectedPosition = parentActivity.HandleItemClick(position);

                NotifyItemChanged(SelectedPosition);

                // Rebinds every row so the previously selected row loses its highlight and the
                // shared buttons are recomputed; NotifyItemChanged alone refreshes only the new
                // row.
                this.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex, "Exception");
            }
        }
    }

    /// <summary>
    /// The constructor used decides what a tap does: without a status it requests customer details,
    /// and with one it forwards the stored position to the adapter.
    /// </summary>
    internal class DeliveryDueListDetailClick : Java.Lang.Object, View.IOnClickListener
    {
        private Activity activity;
        private DeliveryDueListItemAdapter adapter;

        private string deliveryNumber { get; set; }

        private string status { get; set; }

        private int position { get; set; }

        public DeliveryDueListDetailClick(Activity cntx, string deliNum)
        {
            deliveryNumber = deliNum;
            activity = cntx;
        }

        public DeliveryDueListDetailClick(Activity activity, string deliveryNumber, int position, string status, DeliveryDueListItemAdapter adapter)
        {
            this.deliveryNumber = deliveryNumber;
            this.activity = activity;
            this.position = position;
            this.status = status;
            this.adapter = adapter;
        }

        public void OnClick(View v)
        {
            try
            {
                var drvryList = activity as DeliveryDueListActivity;

                // For example, an address tap leaves status null and fetches customer details,
                // while a status tap on "D" calls adapter.OnItemClick with the stored position.
                if (string.IsNullOrEmpty(status))
                {
                    drvryList.GetCustomerDetails(deliveryNumber);
                }
                else
                {
                    adapter.OnItemClick(position);
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex, "Exception");
            }
        }
    }
}
