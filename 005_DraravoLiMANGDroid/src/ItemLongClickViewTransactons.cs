/*
 * Puts the transactions list into a multi-select delete mode on a long press and tracks which rows
 * the user checks. OnItemLongClick switches the activity's buttons and home icon. Then, for each
 * row currently on screen, it shows the row's checkbox and stores a ViewTransactionsHolder in the
 * checkbox's Tag. CheckBox_Click reads that Tag. Checking a box asks the activity whether the
 * transaction can be deleted: if it can, the transaction is added to lstViewTransaction; if not,
 * the box is unchecked again. Unchecking a box removes the entry with the same Id from that list.
 */
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draravo.LiMA_NG.Droid
{
    public class ItemLongClickViewTransactons : Java.Lang.Object, AdapterView.IOnItemLongClickListener
    {
        private ViewTransactionsActivity viewTransactionsActivity;
        /// <summary>
        /// Indexed by absolute list position. It is used only to read each visible row's
        /// transaction type.
        /// </summary>
        List<ViewTransactions> transactionList;

        public ItemLongClickViewTransactons(ViewTransactionsActivity viewTransactionsActivity, List<ViewTransactions> transactionList)
        {
            this.viewTransactionsActivity = viewTransactionsActivity;
            this.transactionList = transactionList;
        }
        /// <summary>
        /// A snapshot of one row's values, taken when the long press happens and attached to that
        /// row's checkbox Tag.
        /// </summary>
        public class ViewTransactionsHolder : Java.Lang.Object
        {
            public int Position;

            public int Id;
            public string Type;
            public string SequenceNumber;
            public string status;
            public View convertView;
            public string TSN;
        }

        bool AdapterView.IOnItemLongClickListener.OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            try
            {
                viewTransactionsActivity.IsDeleteMode = true;
                viewTransactionsActivity.BtnPrint.Visibility = ViewStates.Gone;
                viewTransactionsActivity.BtnDelete.Visibility = ViewStates.Visible;
                viewTransactionsActivity.Parent = parent;
                viewTransactionsActivity.View = view;
                // Set to -1 so that, in delete mode, no single row stays recorded as the selected
                // position.
                viewTransactionsActivity.Position = -1;
                viewTransactionsActivity.ActionBar.SetHomeAsUpIndicator(Resource.Drawable.icons_cancel);
                // Only the rows currently attached to the list view are visited, so x indexes
                // visible children and is offset by the first visible position to reach
                // transactionList.
                for (var x = 0; x < parent.ChildCount; x++)
                {
                    View convertView = ((ViewGroup)parent).GetChildAt(x);
                    // Clears any selection highlight left by an earlier item click.
                    convertView.SetBackgroundColor(Android.Graphics.Color.White);
                    CheckBox chkview = convertView.FindViewById<CheckBox>(Resource.Id.maincheck);
                    chkview.Visibility = ViewStates.Visible;
                    // The handler is detached before being added, so a row long-pressed more than
                    // once still runs CheckBox_Click once per click.
                    chkview.Click -= CheckBox_Click;
                    chkview.Click += CheckBox_Click;
                    TextView lblId = convertView.FindViewById<TextView>(Resource.Id.lblId);
                    TextView lblTransactionType = convertView.FindViewById<TextView>(Resource.Id.lblTransactionType);
                    TextView lblSequenceNumber = convertView.FindViewById<TextView>(Resource.Id.lblSequenceNumber);
                    TextView lblStatus = convertView.FindViewById<TextView>(Resource.Id.lblStatus);
                    TextView lblTsn = convertView.FindViewById<TextView>(Resource.Id.lblTSN);
                    ViewTransactionsHolder viewTransactionsHolder = new ViewTransactionsHolder();
                    // The Id is parsed back from the row label. Convert.ToInt32 throws on
                    // non-numeric text; the catch logs it, and any rows after that one are not set
                    // up.
                    viewTransactionsHolder.Id = Convert.ToInt32(lblId.Text);
                    // The type is read from the list, not from the label, because the adapter
                    // fills the label with localized text. For example, a first visible position
                    // of 5 with x = 2 reads transactionList[7].
                    viewTransactionsHolder.Type = transactionList[parent.FirstVisiblePosition + x].TransactionType;
                    viewTransactionsHolder.SequenceNumber = lblSequenceNumber.Text;
                    viewTransactionsHolder.status = lblStatus.Text;
                    viewTransactionsHolder.TSN = lblTsn.Text;
                    viewTransactionsHolder.convertView = view;
                    chkview.Tag = viewTransactionsHolder;
                }
            }

            catch (Exception ex)
            {
                NGLog.Logger("OnItemLongClick").Error(ex, "Exception");
            }

            // Returning true consumes the long press, so no ordinary item click follows it.
            return true;
        }

        private async void CheckBox_Click(object sender, EventArgs e)
        {
            View view = (View)sender;
            ViewTransactionsHolder viewTransactionsHolder = (ViewTransactionsHolder)view.Tag;
            var chkview = viewTransactionsHolder.convertView.FindViewById<CheckBox>(Resource.Id.maincheck);
            if (((CheckBox)sender).Checked)
            {
                var checkedItem = new ViewTransactions
                {
                    Id = viewTransactionsHolder.Id,
                    TransactionType = viewTransactionsHolder.Type,
                    Status = viewTransactionsHolder.status,
                    TSN = viewTransactionsHolder.TSN,
                    SequenceNumber = viewTransactionsHolder.SequenceNumber
                };
                // The box stays checked while this check runs; if deletion is refused, it is
                // unchecked again.
                var IsCanBeDeleted = await viewTransactionsActivity.IsTransactionCanBeDeleted(checkedItem);
                if (IsCanBeDeleted)
                {
                    viewTransactionsActivity.lstViewTransaction.Add(checkedItem);
                }
                else
                {
                    ((CheckBox)sender).Checked = false;
                }
            }
            else
            {

                if (viewTransactionsActivity.lstViewTransaction.Count > 0)
                {
                    // If no entry has this Id, FirstOrDefault yields null and Remove removes
                    // nothing.
                    ViewTransactions t = viewTransactionsActivity.lstViewTransaction.FirstOrDefault(x => x.Id == viewTransactionsHolder.Id);
                    viewTransactionsActivity.lstViewTransaction.Remove(t);

                }
            }
        }

    }
}
