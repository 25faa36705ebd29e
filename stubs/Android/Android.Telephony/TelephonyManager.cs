// Stand-in for the Android host (Mono.Android): the phone's telephony state.
namespace Android.Telephony
{
    public partial class TelephonyManager : Java.Lang.Object
    {
        /// <summary>The device's IMEI (15 digits), made once and kept in the device folder.</summary>
        public virtual string DeviceId => Android.App.ActivityThread.DeviceValue("imei", random => "35" + random.Next(100000000, 999999999).ToString() + random.Next(1000, 9999).ToString());
    }
}
