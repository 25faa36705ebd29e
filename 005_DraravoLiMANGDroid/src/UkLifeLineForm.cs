/*
 * Hands a value received through the Android value callback to the life-line activity's form
 * handler as a string, together with the comment given at construction.
 */
using Android.App;
using Android.Webkit;
using Draravo.LiMA_NG.Common;
using Java.Lang;
using System;
using Android.Runtime;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Integration;
using Xamarin.Essentials;
namespace Draravo.LiMA_NG.Droid
{
    public class UkLifeLineForm : Activity, IValueCallback
    {
        UkLifeLineActivity UkLifeLine;
        string txtComment;
        public UkLifeLineForm(Activity lifeLineActivity, string comment)
        {
            // The `as` cast gives null for any other activity type. The later call then throws,
            // and OnReceiveValue catches and logs that exception.
            UkLifeLine = lifeLineActivity as UkLifeLineActivity;
            txtComment = comment;
        }
        public async void OnReceiveValue(Java.Lang.Object value)
        {
            try
            {
                await UkLifeLine.HandleUkLifeForm(Convert.ToString(value), txtComment);
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
