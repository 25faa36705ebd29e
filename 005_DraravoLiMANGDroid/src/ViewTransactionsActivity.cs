using System;
using Android.App;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Android.OS;
using Draravo.LiMA_NG.Common;
using Serilog;
using Xamarin.Essentials;
using Android.Graphics;
using Android.Content.PM;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "ViewTransactionsActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ViewTransactionsActivity : LNGActivity
    {
        /// <summary>
        /// -1 means no row is picked; print and edit refuse to run while it is -1.
        /// </summary>
        internal int Position = -1;
        internal AdapterView Parent;
        internal View View;
        internal ImageButton BtnDelete;
        internal ImageButton BtnPrint;
        internal bool IsDeleteMode;
        internal int LastSelectedposition;
        private ViewTransactionsAdapter TransactionsAdapter;
        private ProgressDialog progressDialog;
        /// <summary>
        /// Transactions collected for deletion; DeleteBtn_Click sends copies of them, and it is
        /// cleared after a successful delete.
        /// </summary>
        internal List<ViewTransactions> lstViewTransaction = new List<ViewTransactions>();
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ViewTransactions);

                InitializeBurgerMenu(Resource.Id.toolBar, Resource.Id.drawer_layout, Resource.Id.nav_view, null);
                //Check whether NIPP configured, If not configured remaove Receipt Delivery tab from the burger menu
                if (ConfigurationController.ConfiguredBackendType.IsNIPP == false)
                    this.navigationView.Menu.RemoveItem(Resource.Id.nav_receipt);

                BtnPrint = FindViewById<ImageButton>(Resource.Id.BtnPrint);
                BtnDelete = FindViewById<ImageButton>(Resource.Id.BtnDelete);

                BtnDelete.Click += DeleteBtn_Click;
                BtnPrint.Click += BtnPrint_Click;

                // The progress bar is hidden both after loading and in the catch, so a failed load
                // does not leave it showing.
                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.imv_txt_loading_tranactions));
                await LoadTransaction();
                HideProgressBar(progressDialog);
                LastSelectedposition = 0;
                IsDeleteMode = false;

            }
            catch (Exception excp)
            {
                NGLog.Logger().Error(excp, "Exception");
                HideProgressBar(progressDialog);
            }
        }

        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            // After printing, the pick is cleared and the remembered row view is set back to
            // white.
            if(Position > -1)
            {
                ViewTransactions transaction = TransactionsAdapter.TransactionList[Position];
                await ProcessPrintTransaction(transaction);
                Position = -1;
                View.SetBackgroundColor(Android.Graphics.Color.White);
            }
            else
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                ShowPopupOk(Resources.GetString(Resource.String.imv_txt_select_a_transcation), null);
            }
        }

        private async Task ProcessPrintTransaction(ViewTransactions transaction)
        {
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.imv_txt_printing));
            LNGControllerResult result = await GetController().ProcessUserEvent((int)LNGController.UserEventView.DispatchViewTransactions,
                (int)LNGController.ViewTransactionEvent.View_Print, transaction);

            HideProgressBar(progressDialog);
            ProcessResult(result, transaction);
        }

        /// <summary>
        /// The transaction argument is only used for print results; delete and confirm paths pass
        /// null.
        /// </summary>
        private void ProcessResult(LNGControllerResult result, ViewTransactions transaction)
        {
            AlertDialog dialog;
            Tuple<string, List<ViewTransactions>> tpResult;
            if (result.Result == LNGControllerResult.ResultCode.VIEW_TSN_ERROR)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                ShowPopupOk(System.Convert.ToString(result.Data), null);
            }
            else if (result.Result == LNGControllerResult.ResultCode.VIEW_TSN_SHOW_POPUP)
            {
                // A popup result carries a message and the transactions to delete; choosing yes
                // sends them back as View_Delete_Confirm and handles that result with this same
                // method.
                tpResult = result.Data as Tuple<string, System.Collections.Generic.List<ViewTransactions>>;
                // Set to null first so the lambda can capture the variable before ShowPopupYesNo
                // assigns it.
                dialog = null;
                dialog = ShowPopupYesNo(tpResult.Item1,
                            new EventHandler(
                                async (s, ev) =>
                                {
                                    DismissDialog(dialog);
                            LNGControllerResult confirmResult = await GetController().ProcessUserEvent((int)LNGController.UserEventView.DispatchViewTransactions,
                                (int)LNGController.ViewTransactionEvent.View_Delete_Confirm,
                                            tpResult.Item2);
                                    ProcessResult(confirmResult, null);
                                }
                            ), null);
            }
            else if (result.Result == LNGControllerResult.ResultCode.VIEW_TSN_LOADED)
            {
                if (result.Owner == ViewTransactionController.TransactionOwner.Print.ToString())
                {
                    transaction.Printed = System.Convert.ToString(result.Data);
                    TransactionsAdapter.NotifyDataSetChanged();

                }
                else if (result.Owner == ViewTransactionController.TransactionOwner.Delete.ToString())
                {
                    // A successful delete replaces the whole list, leaves delete mode visually,
                    // and empties the pending selection.
                    TransactionsAdapter.TransactionList = result.Data as List<ViewTransactions>;
                    BtnDelete.Visibility = ViewStates.Gone;
                    BtnPrint.Visibility = ViewStates.Visible;
                    ShowPopupOk(Resources.GetString(Resource.String.imv_txt_delete_transcation_sucess), null);
                    ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_burger);
                    TransactionsAdapter.NotifyDataSetChanged();
                    lstViewTransaction.Clear();
                }
                else if (result.Owner == ViewTransactionController.TransactionOwner.Edit.ToString())
                {
                    // This only rebinds the local parameter; the adapter list is not changed by
                    // this assignment.
                    transaction = result.Data as ViewTransactions;
                    TransactionsAdapter.NotifyDataSetChanged();
                    ShowPopupOk(Resources.GetString(Resource.String.imv_txt_transcation_completed), null);
                }
            }
        }

        /// <summary>
        /// Only Id, type, TSN and sequence number are copied into the request for each transaction.
        /// </summary>
        private async void DeleteBtn_Click(object sender, EventArgs e)
        {
                Position = -1;
                List<ViewTransactions> lstTransactions = new List<ViewTransactions>();
                ViewTransactions transaction;
                foreach (ViewTransactions trans in lstViewTransaction)
                {
                    transaction = new ViewTransactions();
                    transaction.Id = System.Convert.ToInt32(trans.Id);
                    transaction.TransactionType = trans.TransactionType;
                    transaction.TSN = trans.TSN;
                    transaction.SequenceNumber = trans.SequenceNumber;
                    lstTransactions.Add(transaction);
                }

                ProcessResult(await GetController().ProcessUserEvent((int)LNGController.UserEventView.DispatchViewTransactions,
                    (int)LNGController.ViewTransactionEvent.View_Delete, lstTransactions), null);
        }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            if (Position > -1)
            {
                ViewTransactions transaction = TransactionsAdapter.TransactionList[Position];
                ProcessResult(
                    await GetController().
                    ProcessUserEvent((int)LNGController.UserEventView.DispatchViewTransactions,
                    (int)LNGController.ViewTransactionEvent.View_Edit, transaction), transaction);
                Position = -1;
                View.SetBackgroundColor(Android.Graphics.Color.White);
            }
            else
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                ShowPopupOk(Resources.GetString(Resource.String.imv_txt_select_a_transcation), null);
            }
        }

        private async Task LoadTransaction()
        {
            Dictionary<string, object> interactionData = await (Task<Dictionary<string, object>>)GetController().GetInteractionData(null,
                (int)LNGController.UserEventView.DispatchViewTransactions, (int)LNGController.ViewTransactionEvent.View_Transaction);
            TransactionsAdapter = new ViewTransactionsAdapter(this, interactionData["TransactionList"] as List<ViewTransactions>);
            ListView lvViewTransactions = FindViewById<ListView>(Resource.Id.lvViewTransaction);
            lvViewTransactions.Adapter = TransactionsAdapter;
            lvViewTransactions.OnItemClickListener = new ItemClickViewTransaction(this);
            // The long-click listener gets the same list instance the adapter was built with, so
            // both see the same items until a delete replaces the adapter's list.
            lvViewTransactions.OnItemLongClickListener = new ItemLongClickViewTransactons(this, interactionData["TransactionList"] as List<ViewTransactions>);

        }

        public override void OnBackPressed()
        {
            try
            {
                // Back always leaves this screen with the ExitViewTransactions code its flow state reads.
                Finish(ProcessFlowConstants.actionResultCode.ExitViewTransactions);

            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        protected async override Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            switch (itemID)
            {
                case Resource.Id.nav_receipt :
                    {
                        // The receipt screen is chosen through this context key before finishing
                        // with its result code.
                        GetController().SetContext(Common.LNGDataConstants.CONTEXT_KEY_DISPLATERECEIPTDELIVERY, "DirectDeliveryReceiptNG");
                        Finish(ProcessFlowConstants.actionResultCode.DisplatchReceiptDelivery);
                        return await Task.Run(() => { return true; });
                    }
                case Resource.Id.nav_logout:
                    {
                        LNGControllerResult result = await GetController().ProcessUserEvent(
                            (int)LNGController.UserEventView.DispatchViewTransactions,
                            (int)LNGController.ViewTransactionEvent.View_Logout, null);
                        // The controller's logout result supplies the action code this screen
                        // finishes with.
                        Finish((ProcessFlowConstants.actionResultCode)result.Data);
                        return await Task.Run(() => { return true; });
                    }
            }
            return await base.HandleBurgerMenuItemSelection(itemID);
        }

        /// <summary>
        /// In delete mode the home icon exits that mode instead of opening the menu; pending
        /// selections in lstViewTransaction are kept.
        /// </summary>
        protected override void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            if (IsDeleteMode)
            {
                IsDeleteMode = false;
                BtnDelete.Visibility = ViewStates.Gone;
                BtnPrint.Visibility = ViewStates.Visible;  
                ActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_burger);
                TransactionsAdapter.NotifyDataSetChanged();
            }
            else
            { 
                base.ToolBar_NavigationOnClick(sender, e);
            }
        }

        /// <summary>
        /// Returns false and shows the controller's message when it answers with a popup; any other
        /// result allows deletion.
        /// </summary>
        internal async Task<bool> IsTransactionCanBeDeleted(ViewTransactions transactions)
        {
            LNGControllerResult result = await GetController().ProcessUserEvent(
                   (int)LNGController.UserEventView.DispatchViewTransactions,
                   (int)LNGController.ViewTransactionEvent.View_IsCanDelete,
                   transactions);

            if (result.Result == LNGControllerResult.ResultCode.VIEW_TSN_SHOW_POPUP)
            {
                ShowPopupOk(System.Convert.ToString(result.Data), null);
                return false;
            }
            return true;
        }
    }
}
