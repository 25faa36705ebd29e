/*
 * Background service that, each time it is started, marks itself as started in a static flag and
 * saves the current local time as text under LoggedInTime in the private AutoLogout shared
 * preferences. Each start overwrites the saved time.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid.Common
{
    [Service(Label = "LNGLogoutService", Enabled = true, Exported = false)]
    public class LNGLogoutService : Service
    {

        IBinder Binder;
        public static bool isLogoutServiceStarted = false;


        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            isLogoutServiceStarted = true;
            SaveLoggedInTime();
            return StartCommandResult.Sticky;
        }


        private void SaveLoggedInTime()
        {
            if (isLogoutServiceStarted)
            {
                ISharedPreferencesEditor editor = Application.Context.GetSharedPreferences("AutoLogout", FileCreationMode.Private).Edit();
                // DateTime.ToString uses the current culture's format, so readers have to parse
                // the value with the same culture.
                editor.PutString("LoggedInTime", DateTime.Now.ToString());
                // Apply writes the preferences asynchronously without waiting for the disk.
                editor.Apply();
            }
        }

        public override void OnDestroy()
        {           
            base.OnDestroy();
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}
