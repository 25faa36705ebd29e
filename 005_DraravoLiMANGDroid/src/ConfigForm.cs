/*
 * Receives the value that the WebView's EvaluateJavascript produces, and hands it as a string to
 * ConfigFormActivity.HandleConfigForm, together with the comment captured when the callback was
 * created. Exceptions from that call are logged.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    public class ConfigForm : LNGActivity, IValueCallback
    {
        Activity cnfgForm;
        string txtComment;
        public ConfigForm(Activity cnfgFormActivity, string txtComment)
        {
            cnfgForm = cnfgFormActivity;
            this.txtComment = txtComment;
        }

        public async void OnReceiveValue(Java.Lang.Object value)
        {
            try
            {
                await((ConfigFormActivity)cnfgForm).HandleConfigForm(Convert.ToString(value), txtComment);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
