/*
 * Shows an HTML form from the controller in a WebView and submits the form's answer together with
 * a free-text comment. OnCreate decodes the form bytes, loads them with JavaScript enabled, and
 * wires Submit to run the page's renderResponse function. The script's return value goes to a
 * UkLifeLineForm callback along with the comment. HandleUkLifeForm sends the response and comment
 * to the controller and then either shows its message or finishes with the returned screen code.
 */
using System;
using Android.App;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "UkLifeLineActivity", Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class UkLifeLineActivity : LNGActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.ukLifeLine);

                InitializeBurgerMenu(Resource.Id.mToolbar);

                Button btnSubmit = FindViewById<Button>(Resource.Id.ukLifeLine_submit);
                EditText txtComment = FindViewById<EditText>(Resource.Id.commentUkLifeLine);
                WebView UkLifeLineHtml = FindViewById<WebView>(Resource.Id.ukLifeline_html);

                var interactionData = await GetController().GetInteractionData(null, (int)InteractionTypeCodes.UKLifeLineForm, (int)InteractionTypeCodes.UKLifeLineForm);         
                // The form must arrive as a byte array; any other value gives null, the decode
                // throws, and the catch leaves an empty page with Submit not wired.
                string formData = System.Text.Encoding.UTF8.GetString(interactionData[Constants.FormData] as byte[]);

                UkLifeLineHtml.LoadDataWithBaseURL(string.Empty, formData, "text/html", "utf - 8", null);
                UkLifeLineHtml.Settings.BuiltInZoomControls = false;
                // JavaScript must stay enabled for the renderResponse call made on submit.
                UkLifeLineHtml.Settings.JavaScriptEnabled = true;
                UkLifeLineHtml.Settings.DomStorageEnabled = true;
                UkLifeLineHtml.Settings.LoadWithOverviewMode = true;
                UkLifeLineHtml.Settings.SetTextSize(WebSettings.TextSize.Larger);

                // The comment text is read when Submit is pressed, not when the page loads.
                btnSubmit.Click += (s, e) => { UkLifeLineHtml.EvaluateJavascript("javascript:renderResponse();", new UkLifeLineForm(this, txtComment.Text)); };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        /// <summary>
        /// Back always asks the controller with event 20 and finishes with its code; a cast failure
        /// is only logged.
        /// </summary>
        public override async void OnBackPressed()
        {
            try
            {
                LNGControllerResult result = await GetController().ProcessUserEvent((int)InteractionTypeCodes.UKLifeLineForm, 20);
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        public async System.Threading.Tasks.Task HandleUkLifeForm(string value,string comment)
        {
            var data = new System.Collections.Generic.Dictionary<string, string>();
            data.Add("FormResponse", value);
            data.Add("Comment", comment);
            LNGControllerResult result = await GetController().ProcessUserEvent((int)InteractionTypeCodes.UKLifeLineForm, 0, data);
            // A ShowMessageInToast result is shown as an OK popup with a rumble and keeps the form
            // open; any other result except CloseActivityOk is ignored.
            if (result.Result == LNGControllerResult.ResultCode.ShowMessageInToast)
            {
                CommonBase.playRumble(CommonBase.Sound.alert);
                ShowPopupOk(System.Convert.ToString(result.Data), null);
            }
            else if (result.Result == LNGControllerResult.ResultCode.CloseActivityOk)
            {
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
        }
    }
}
