/*
 * Shows a list of DIFOT items with reason-code choices and hands the user's choices back to the
 * controller. OnCreate reads the delivery mode and the call date, then loads the items and reason
 * codes for either the single-delivery or the multi-drop interaction and binds them to the list.
 * The mode flag chosen there decides which interaction code every later call sends. Continue
 * validates and then processes the items, Back sends a cancel code, and
 * UpdateReasonCodeForAllItems passes a bulk reason-code update. The result code the controller
 * answers with decides whether a popup appears or the activity finishes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "DifotSummery", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DifotSummeryActivity : LNGActivity
    {
        /// <summary>
        /// Filled once in OnCreate; the same list object is given to the adapter and later sent for
        /// validation, processing and cancel.
        /// </summary>
        private List<DifotItem> difotItems;
        private ILNGController controller;
        /// <summary>
        /// Set from the interaction data before the single-delivery or multi-drop code is chosen
        /// anywhere; it stays false if OnCreate fails before that point.
        /// </summary>
        private bool isSingleDelivery;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.difot_summery);

                InitializeBurgerMenu(Resource.Id.mToolbar);

                Button btnContinue = FindViewById<Button>(Resource.Id.btnContinue);
                btnContinue.Click += BtnContinue_Click;
                controller = GetController();
                Dictionary<string, object> data = await controller.GetInteractionData(null, 999);
                // The indexer throws if the key is missing, and the catch below then logs it,
                // leaving the list without an adapter.
                isSingleDelivery = Convert.ToBoolean(data[Constants.IsSingleDelivery]);
                // When no call time is stored, the current time is used instead; the format string
                // keeps its spaces, so the four-digit year, month and day are separated by " - ".
                FindViewById<TextView>(Resource.Id.tvDifotSummery).Text = Resources.GetString(Resource.String.difotFrogEye) + " " + Convert.ToDateTime(data.TryGetValue(Constants.DifotCallTime, out object callTime) ? callTime : DateTime.Now).ToString("yyyy - MM - dd");
                Dictionary<string, object> interactionData;

                if (isSingleDelivery)
                    interactionData = await controller.GetInteractionData(null, (int)InteractionTypeCodes.DifotSummeryActivity);
                else
                    interactionData = await controller.GetInteractionData(null, (int)InteractionTypeCodes.MultiDropDifotSummeryActivity);
                // The as casts give null instead of throwing when a stored value has another type,
                // so the adapter can receive null lists.
                difotItems = interactionData[Constants.DifotItems] as List<DifotItem>;
                FindViewById<ListView>(Resource.Id.difotSummery_list).Adapter = new DifotItemAdapter(this, difotItems, interactionData[Constants.DataModel] as List<ReasonCodeModel>, interactionData[Constants.MostUsed] as List<ReasonCodeModel>);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private async void BtnContinue_Click(object sender, EventArgs e)
        {
            // Validation runs first; only an Ok result leads to processing with event 0, a
            // ShowMessageInPopup result shows its text and keeps the screen open, and any other
            // result does nothing.
            LNGControllerResult resultOfValidate;
            if (isSingleDelivery)
                resultOfValidate = controller.ValidateUserInput((int)InteractionTypeCodes.DifotSummeryActivity, difotItems);
            else
                resultOfValidate = controller.ValidateUserInput((int)InteractionTypeCodes.MultiDropDifotSummeryActivity, difotItems);

            if (resultOfValidate.Result == LNGControllerResult.ResultCode.ShowMessageInPopup)
            {
                ShowPopupOk(resultOfValidate.Data as string, null);
            }
            else if (resultOfValidate.Result == LNGControllerResult.ResultCode.Ok)
            {
                if (isSingleDelivery)
                    resultOfValidate = await controller.ProcessUserEvent((int)InteractionTypeCodes.DifotSummeryActivity, 0, difotItems);
                else
                    resultOfValidate = await controller.ProcessUserEvent((int)InteractionTypeCodes.MultiDropDifotSummeryActivity, 0, difotItems);
                if (resultOfValidate.Result == LNGControllerResult.ResultCode.CloseActivityOk)
                {
                    // If Data is not an actionResultCode, GetValueOrDefault passes the enum's zero
                    // value to Finish.
                    Finish((resultOfValidate.Data as ProcessFlowConstants.actionResultCode?).GetValueOrDefault());
                }
            }
        }

        /// <summary>
        /// Returns a transaction that the caller must commit, for example by showing the dialog
        /// with it; on an exception it logs and returns null.
        /// </summary>
        public FragmentTransaction getFragmentTransaction()
        {
            try
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                //Remove fragment else it will crash as it is already added to backstack
                Android.App.Fragment prev = FragmentManager.FindFragmentByTag("ReasonCodeDialog");

                if (prev != null)
                {
                    // The removal is carried by the returned transaction and committed with the
                    // dialog when it is shown.
                    transaction.Remove(prev);
                }
                // Because the transaction goes on the back stack under the same tag, pressing back
                // pops it and removes the dialog again.
                transaction.AddToBackStack("ReasonCodeDialog");
                return transaction;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                return null;
            }
        }

        /// <summary>
        /// The base back behaviour is not called, so the screen closes only when the controller
        /// answers CloseActivityOk to the cancel code sent for the current mode.
        /// </summary>
        public async override void OnBackPressed()
        {
            try
            {
                LNGControllerResult result;
                if (isSingleDelivery)
                    result = await controller.ProcessUserEvent((int)InteractionTypeCodes.DifotSummeryActivity, (int)ProcessFlowConstants.actionResultCode.RequestCancelled, difotItems);
                else
                    result = await controller.ProcessUserEvent((int)InteractionTypeCodes.MultiDropDifotSummeryActivity, (int)ProcessFlowConstants.actionResultCode.RequestCancelledForMultiDropDifotSummary, difotItems);
                if (result.Result == LNGControllerResult.ResultCode.CloseActivityOk)
                {
                    Finish((result.Data as ProcessFlowConstants.actionResultCode?).GetValueOrDefault());
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        /// <summary>
        /// There is no try/catch here: controller exceptions surface at the caller's await, and the
        /// result is returned unchanged for the caller to act on.
        /// </summary>
        internal async System.Threading.Tasks.Task<LNGControllerResult> UpdateReasonCodeForAllItems(Dictionary<string, object> data)
        {
            //isAll true update all the  items with the same reason code
            if (isSingleDelivery)
                return await controller.ProcessUserEvent((int)InteractionTypeCodes.DifotSummeryActivity, 43, data);
            else
                return await controller.ProcessUserEvent((int)InteractionTypeCodes.MultiDropDifotSummeryActivity, 84, data);
        }
    }
}
