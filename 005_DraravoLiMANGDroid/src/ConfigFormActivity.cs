/*
 * Shows a configurable HTML form in a WebView, sends the page's response plus a typed comment to
 * the controller, and drives printing from the result. OnCreate fills the title, customer and
 * account from the controller and loads the form from UTF-8 bytes. Submit runs the page's
 * renderResponse() script, and ConfigForm relays the script's result into HandleConfigForm.
 * ProcessResult maps each result code to a popup, a print run or closing the activity. Print
 * passes its own result back into ProcessResult, so print failures and questions go through the
 * same handling.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Draravo.LiMA_NG.Common;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Draravo.LiMA_NG.Controllers;
using Android.Webkit;
using Android.Views;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "ConfigFormActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConfigFormActivity : LNGActivity
    {
        /// <summary>
        /// Identifies this screen to the controller in GetInteractionData and in every
        /// ProcessUserEvent call in this class.
        /// </summary>
        private const int ConfigFormTaskID = 10;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.ConfigFormType);
                InitializeBurgerMenu(Resource.Id.nav_view, Resource.Id.menu_toolbar, Resource.Id.drawer_layout);

                var configFormTitle = FindViewById<TextView>(Resource.Id.txtFormTitle);
                var configFormHtml = FindViewById<WebView>(Resource.Id.configFormHtml);
                Button btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
                TextView customerName = FindViewById<TextView>(Resource.Id.txtCustomerName);
                TextView accountNumber = FindViewById<TextView>(Resource.Id.txtAccountNumber);

                // The dictionary must hold Title, CustomerName, AccountNumber and FormData. A
                // missing key throws KeyNotFoundException, which the catch logs, leaving the
                // screen only partly set up and the submit handler unattached.
                var configFormData = await GetController().GetInteractionData(null, ConfigFormTaskID, (int)TripDeliveryController.TripDeliveryProccessUI.OptionsMenu) as Dictionary<string, object>;

                configFormTitle.Text = Convert.ToString(configFormData[ProcessFlowConstants.Title]);
                customerName.Text = "  " + Convert.ToString(configFormData[ProcessFlowConstants.CustomerName]);
                accountNumber.Text = Convert.ToString(configFormData[ProcessFlowConstants.AccountNumber]);
                // FormData is raw bytes decoded as UTF-8. If the value is not a byte array, the
                // cast yields null and GetString throws.
                var configFormDataContent = Encoding.UTF8.GetString(configFormData[ProcessFlowConstants.FormData] as byte[]);

                configFormHtml.LoadDataWithBaseURL(string.Empty, configFormDataContent, "text/html", "utf - 8", null);
                configFormHtml.Settings.BuiltInZoomControls = false;
                // JavaScript must be enabled for the page's own scripts and for the
                // renderResponse() call made on submit.
                configFormHtml.Settings.JavaScriptEnabled = true;
                configFormHtml.Settings.DomStorageEnabled = true;
                configFormHtml.Settings.LoadWithOverviewMode = true;
                configFormHtml.Settings.SetTextSize(WebSettings.TextSize.Larger);

                // EvaluateJavascript returns before its callback runs, so the button stays disabled
                // until HandleConfigForm has processed the response.
                btnSubmit.Click += (s, e) =>
                {
                    btnSubmit.Enabled = false;
                    // The comment is read when the button is pressed, so the text present at that
                    // moment is the one sent with the response.
                    EditText txtComments = FindViewById<EditText>(Resource.Id.txtInputComment);
                    configFormHtml.EvaluateJavascript("javascript:renderResponse();", new ConfigForm(this, txtComments.Text));
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Back closes the screen with Success whether or not the form was submitted.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                Finish(ProcessFlowConstants.actionResultCode.Success);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        
        /// <summary>
        /// Packs the page's response and the comment under FormResponse and Comment, sends them as
        /// a HandleConfigForm event, and acts on the result. Exceptions are not caught here; they
        /// reach ConfigForm's catch.
        /// </summary>
        internal async Task HandleConfigForm(string value, string comment)
        {
            Dictionary<string, object> csAttr = new Dictionary<string, object>
            {
                { ProcessFlowConstants.FormResponse, value },
                {ProcessFlowConstants.Comment, comment }
            };

            try
            {
                LNGControllerResult userEventResult = await GetController().ProcessUserEvent(ConfigFormTaskID, TripDeliveryController.TripUserEvents.HandleConfigForm, csAttr);
                // ProcessResult may await Print, so the submit button stays disabled until
                // printing and its result handling finish.
                await ProcessResult(userEventResult);
            }
            finally
            {
                // Re-enabling in finally means a controller exception still gives the user back
                // the button so they can resubmit.
                FindViewById<Button>(Resource.Id.btnSubmit).Enabled = true;
            }
        }

        /// <summary>
        /// Shows a progress dialog while the controller prints, with no attributes, then hides it
        /// before handling the result, so any follow-up popup is not hidden behind the progress
        /// dialog.
        /// </summary>
        private async Task Print()
        {
            ProgressDialog dialog = null;
            ShowProgressBar(ref dialog, Resources.GetString(Resource.String.msgPrinting));
            LNGControllerResult result = await GetController()
                .ProcessUserEvent(ConfigFormTaskID, TripDeliveryController.TripUserEvents.Print, null);
            HideProgressBar(dialog);
            await ProcessResult(result);
        }

        private async Task ProcessResult(LNGControllerResult result)
        {
            // Error (an unfilled page, a failed print) shows a message. Warning (the controller's
            // question whether to print) asks: yes prints, no closes with RetryPrint. Navigate
            // closes with the code from the result. Success starts printing.
            if (result.Result == LNGControllerResult.ResultCode.Error)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                ShowPopupOk(Convert.ToString(result.Data));
            }
            else if (result.Result == LNGControllerResult.ResultCode.Warning)
            {
                ShowPopupYesNo(Convert.ToString(result.Data),
                    async (s, e) => { await Print(); },
                    (s, e) => { Finish(ProcessFlowConstants.actionResultCode.RetryPrint); });
            }
            else if (result.Result == LNGControllerResult.ResultCode.Navigate)
            {
                // For Navigate, Data carries the actionResultCode to finish with; any other
                // payload makes this cast throw.
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            else if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                await Print();
            }
        }

    }
}
