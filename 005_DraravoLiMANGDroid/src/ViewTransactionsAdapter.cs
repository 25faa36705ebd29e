/*
 * Supplies the transactions list view with one row per ViewTransactions entry and uses the list
 * position as the item id. GetView inflates a new transaction_row on each call and fills its
 * labels. The type label shows the localized string for TransactionType, and the long-click
 * handler later parses the Id label's text back into a number.
 */
using Android.Widget;
using System;
using System.Collections.Generic;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    public class ViewTransactionsAdapter : BaseAdapter<ViewTransactions>
    {
        Android.App.Activity context;
        internal List<ViewTransactions> TransactionList;

        public ViewTransactionsAdapter(Android.App.Activity context, List<ViewTransactions> transactionList)
        {
            this.context = context;
            this.TransactionList = transactionList;
        }
        public override ViewTransactions this[int position] {  get { return TransactionList[position];} }
        public override int Count {  get { return TransactionList.Count;}}
        public override long GetItemId(int position)
        {
            // The position doubles as the row id, so an item's id changes if the list order
            // changes.
            return position;
        }
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            Android.Views.View view = null;
            try
            {               
                ViewTransactions transaction = TransactionList[position];
                view = context.LayoutInflater.Inflate(Resource.Layout.transaction_row, parent, false);
                TextView lblId = view.FindViewById(Resource.Id.lblId) as TextView;
                TextView lblTsn = view.FindViewById(Resource.Id.lblTSN) as TextView;
                TextView lblTransactionType = view.FindViewById(Resource.Id.lblTransactionType) as TextView;
                TextView lblSequenceNumber = view.FindViewById(Resource.Id.lblSequenceNumber) as TextView;
                TextView lblDeliveryNumber = view.FindViewById(Resource.Id.lblDeliveryNumber) as TextView;
                TextView lblStatus = view.FindViewById(Resource.Id.lblStatus) as TextView;
                lblId.Text = transaction.Id.ToString();
                lblTsn.Text = transaction.TSN;
                lblTransactionType.Text = LNGResourceManager.Instance.GetString(transaction.TransactionType);
                lblDeliveryNumber.Text = transaction.DeliveryNumber;
                lblSequenceNumber.Text = transaction.SequenceNumber;
                lblStatus.Text = transaction.Status;
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and the method returns the view inflated so
                // far, or null if inflation itself failed.
                NGLog.Logger("GetView").Error(ex,"Exception");
            }
            return view;
        }
    }
}
