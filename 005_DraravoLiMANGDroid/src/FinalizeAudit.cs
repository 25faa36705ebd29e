/*
 * Final audit screen that shows customer and contact details and lets the user edit the contact
 * fields, then finalize or open a print preview. Both actions send the contact name and phone to
 * the controller while a progress dialog is shown. ProcessResult handles the controller's replies.
 * A message result shows an OK popup or a yes/no popup whose answers send EvaluatePart2 or
 * CancelEvaluatePart2 and return through ProcessResult. A finished result ends the activity with
 * the given code and an IsFromTrip flag.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using TextView = Android.Widget.TextView;
using Button = Android.Widget.Button;
using ImageButton = Android.Widget.ImageButton;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = nameof(FinalizeAudit), Icon = "@drawable/icon", MainLauncher = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class FinalizeAudit : LNGActivity
    {
		private TextView txtContactName;
		private TextView txtContactPhone;
		/// <summary>
		/// Shared by finalize, preview and the yes-answer handler. ShowProgressBar takes it by ref
		/// so each call can store the dialog it shows.
		/// </summary>
		private ProgressDialog progressDialog;

        public override async void OnBackPressed()
        {
            // Unlike OnCreate, this handler has no try/catch around the controller call.
            var result = await GetController().ProcessUserEvent((int)EventGroup.FinalizeAudit, (int)EventGroup.FinalizeAuditEvents.Cancel, null);
            ProcessResult(result);
        }

        protected override async void OnCreate(Bundle savedInstanceState)
		{
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.FinalizeAudit);

                InitializeBurgerMenu(Resource.Id.SideMenu, Resource.Id.DrawerLayout, Resource.Id.toolbar, null);

                txtContactName = FindViewById<TextView>(Resource.Id.txtContactName);
                txtContactPhone = FindViewById<TextView>(Resource.Id.txtContactPhone);

                var btnFinalize = FindViewById<Button>(Resource.Id.btnFinalize);
                btnFinalize.Click += OnFinalizeClick;

                var btnPrint = FindViewById<ImageButton>(Resource.Id.btnPrint);
                btnPrint.Click += OnPrintPreviewClick;

                var data = await (Task<Dictionary<string, object>>)GetController().GetInteractionData(null, (int)EventGroup.FinalizeAudit, (int)EventGroup.FinalizeAuditEvents.Default);

                // When no data comes back, the fields keep their layout defaults. When data comes
                // back, all six keys must be present.
                if (data != null)
                {
                    FindViewById<TextView>(Resource.Id.txtCustomerName).Text = data["CustomerName"] as String;
                    FindViewById<TextView>(Resource.Id.txtCustomerNumber).Text = data["CustomerNumber"] as String;
                    FindViewById<TextView>(Resource.Id.txtCustomerAddress).Text = data["CustomerAddress"] as string;
                    // The city view is filled with the postal code value.
                    FindViewById<TextView>(Resource.Id.txtCustomerCity).Text = data["PostalCode"] as string;
                    txtContactName.Text = data["ContactName"] as string;
                    txtContactPhone.Text = data["ContactPhone"] as string;
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        protected override Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            if (itemID == Resource.Id.menuDeleteAudit)
            {
                this.GetController().ProcessUserEvent((int)EventGroup.FinalizeAudit, (int)EventGroup.FinalizeAuditEvents.DeleteAudit);

                // Finishes at once with Audit_DELETED, without awaiting the delete event's result.
                Finish(ProcessFlowConstants.actionResultCode.Audit_DELETED, null);
                return new Task<bool>(() => { return true; });
            }
            return base.HandleBurgerMenuItemSelection(itemID);
        }

        async void OnPrintPreviewClick(object sender, EventArgs e)
        {
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.Label_Generating_Preview));

            var contactData = new Dictionary<string, string>
            {
                {"ContactName", txtContactName.Text},
                {"ContactPhone", txtContactPhone.Text}
            };

            var result = await this.GetController().ProcessUserEvent((int)EventGroup.FinalizeAudit, (int)EventGroup.FinalizeAuditEvents.PrintPreview, contactData);

            // Only a finished result leaves the screen. For any other result, the progress dialog
            // is simply hidden.
            if (result.Result==LNGControllerResult.ResultCode.FinishedWithData)
            {
                var extra = LNGActivityResultBundle.Create();
                var data = result.Data as Dictionary<string, object>;

                extra["RenderedText"] = data["RenderedText"] as string;

                Finish(ProcessFlowConstants.actionResultCode.RESULT_START_PRINT_PREVIEW, extra);
            }

            HideProgressBar(progressDialog);

        }

        async void OnFinalizeClick(object sender, EventArgs e)
        {
            ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.INFORMATION_FINALIZING_AUDIT));

            var contactData = new Dictionary<string, string> {{"ContactName", txtContactName.Text},
                                                              {"ContactPhone", txtContactPhone.Text}};

            var result = await GetController().ProcessUserEvent((int)EventGroup.FinalizeAudit, (int)EventGroup.FinalizeAuditEvents.Finalize, contactData);

            ProcessResult(result);
            HideProgressBar(progressDialog);
        }

        /// <summary>
        /// Result codes other than ShowMessage and FinishedWithData are ignored here.
        /// </summary>
        void ProcessResult(LNGControllerResult result)
        {
            if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                // Owner "OkPopUp" marks a message that only needs acknowledging; any other owner
                // turns the message into a yes/no question.
                if ((result.Owner != null) && (result.Owner == "OkPopUp"))
                {
                    ShowPopupOk(result.Data as string, null);
                }
                else
                {
                    Android.App.AlertDialog dialog = null;
                    dialog = ShowPopupYesNo(result.Data as string, new EventHandler(async (object sender, EventArgs eventArgs) =>
                    {
                        ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.INFORMATION_FINALIZING_AUDIT));
                        // On yes, the controller continues the evaluation and its result comes
                        // back into ProcessResult, so further questions can follow one after
                        // another.
                        var result2 = await GetController().ProcessUserEvent((int)EventGroup.FinalizeAudit, (int)EventGroup.FinalizeAuditEvents.EvaluatePart2);
                        ProcessResult(result2);
                        DismissDialog(dialog);
                        HideProgressBar(progressDialog);
                        return;
                    }), new EventHandler(async (object sender, EventArgs eventArgs) =>
                    {
                        // On no, the cancel result still goes through ProcessResult and can show
                        // another message or finish the screen.
                        var result3 = await GetController().ProcessUserEvent((int)EventGroup.FinalizeAudit, (int)EventGroup.FinalizeAuditEvents.CancelEvaluatePart2);
                        ProcessResult(result3);
                        DismissDialog(dialog);
                    }));
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishedWithData)
            {
                Dictionary<string, object> data = result.Data as Dictionary<string, object>;
                LNGActivityResultBundle bundle = LNGActivityResultBundle.Create();
                // Normalised to a boolean and stored as text, because the result bundle holds
                // strings.
                bundle["IsFromTrip"] = Convert.ToBoolean(data["IsFromTrip"]).ToString();
                Finish((ProcessFlowConstants.actionResultCode)data["Data"], bundle);
            }
        }
    }
}
