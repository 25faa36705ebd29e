/*
 * Creates the Android hardware abstraction manager once. Later Initialize calls are ignored and
 * keep the first context and device ID, which is stored upper-cased, for example "ab12" as "AB12".
 */
using Android.Content;
using System;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class HardwareAbstractionManager_Droid : HardwareAbstractionManager
    {
        private static Context applicationContext;

        private HardwareAbstractionManager_Droid(Context appContext)
        {
            applicationContext = appContext;
        }

        public static void Initialize(Context appContext, String deviceID)
        {
            if (instance == null)
            {
                DeviceID = deviceID.ToUpper();
                instance = new HardwareAbstractionManager_Droid(appContext);
            }
        }
    }
}
