/*
 * Shows a questionnaire form, delivered as HTML bytes, in a WebView, with a title, customer and
 * account header and a comment field, all taken from one GetInteractionData call. On submit the
 * page's renderResponse script runs and its value comes back through ScriptValue. Save then passes
 * that value and the comment to ProcessUserEvent for this screen. FinishWithResult closes with
 * ACTION_RESULT_TASK_SUCCESS, any other non-null result plays the error sound and shows the
 * returned data, and Back closes with ACTION_RESULT_TASK_CANCEL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The questionnaire of a service material: a configurable form (HTML) the driver fills in,
    /// with a comment, for the delivery's customer (trip delivery controller, screen 37). It is
    /// laid out as the configurable form screen. The trip flow goes back to the processing screen
    /// with ACTION_RESULT_TASK_SUCCESS once it is saved, or ACTION_RESULT_TASK_CANCEL.
    /// </summary>
    [Activity(Label = "questionnairesFormActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class questionnairesFormActivity : LNGActivity
    {
        /// <summary>
        /// The screen id under which Save submits, so the controller handles the event as the
        /// questionnaire form.
        /// </summary>
        private const int Screen = (int)TripDeliveryController.TripViews.QuestionnaireForm;

        /// <summary>
        /// As an async void method, the code after the awaited call resumes inside the try, so its
        /// exceptions are logged there; nothing awaits OnCreate itself.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ConfigFormType);
                var formHtml = FindViewById<WebView>(Resource.Id.configFormHtml);
                var txtComments = FindViewById<EditText>(Resource.Id.txtInputComment);
                Button btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);

                // The header texts and the form come from one dictionary, keyed by constants
                // brought in through the static using of ProcessFlowConstants.
                var form = await GetController().GetInteractionData(null, (int)TripDeliveryController.TripUI.CheckOutView, (int)TripDeliveryController.TripDeliveryProccessUI.OptionsMenu);
                FindViewById<TextView>(Resource.Id.txtFormTitle).Text = Convert.ToString(form[Title]);
                FindViewById<TextView>(Resource.Id.txtCustomerName).Text = "  " + Convert.ToString(form[CustomerName]);
                FindViewById<TextView>(Resource.Id.txtAccountNumber).Text = Convert.ToString(form[AccountNumber]);
                txtComments.Text = Convert.ToString(form[Comment]);

                // JavaScript must be on for the renderResponse call that submit makes.
                formHtml.Settings.JavaScriptEnabled = true;
                formHtml.Settings.DomStorageEnabled = true;
                // The form bytes are decoded as UTF-8; when FormData is missing or not a byte
                // array, an empty page loads.
                formHtml.LoadDataWithBaseURL(string.Empty, Encoding.UTF8.GetString(form[FormData] as byte[] ?? new byte[0]), "text/html", "utf-8", null);

                btnSubmit.Click += (s, e) =>
                {
                    // The comment is read at click time, before the script answers, so edits made
                    // afterwards are not sent with this submit.
                    string comment = txtComments.Text;
                    // The page gives its answers through renderResponse ("false" when incomplete).
                    formHtml.EvaluateJavascript("javascript:renderResponse();", new ScriptValue(async response => await Save(Convert.ToString(response), comment)));
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private async System.Threading.Tasks.Task Save(string response, string comment)
        {
            var result = await GetController().ProcessUserEvent(Screen, (int)TripDeliveryController.ViewEvent.ActionEvents.Submit, new Dictionary<string, object>
            {
                { FormResponse, response },
                { Comment, comment },
                { "IsReturn", 0 }
            });
            // A null result does nothing and leaves the form open for another submit.
            if (result?.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                Finish(actionResultCode.ACTION_RESULT_TASK_SUCCESS);
            }
            else if (result != null)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                // Any other result keeps the form open and shows result.Data as text.
                ShowPopupOk(Convert.ToString(result.Data));
            }
        }

        public override void OnBackPressed()
        {
            Finish(actionResultCode.ACTION_RESULT_TASK_CANCEL);
        }

        /// <summary>The value the page's script gives back.</summary>
        private class ScriptValue : Java.Lang.Object, IValueCallback
        {
            /// <summary>
            /// Receives the script's value as WebView returns it, JSON-encoded, so a string result
            /// arrives with quotes.
            /// </summary>
            private readonly Action<Java.Lang.Object> received;

            /// <summary>
            /// Deriving from Java.Lang.Object lets this C# class implement the Java IValueCallback
            /// interface that EvaluateJavascript expects.
            /// </summary>
            public ScriptValue(Action<Java.Lang.Object> received)
            {
                this.received = received;
            }

            /// <summary>
            /// WebView calls this on the UI thread; it only forwards the value to the stored
            /// action.
            /// </summary>
            public void OnReceiveValue(Java.Lang.Object value)
            {
                received(value);
            }
        }
    }
}
