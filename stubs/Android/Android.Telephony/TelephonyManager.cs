// Stand-in for the Android host (Mono.Android): the phone's telephony state.
namespace Android.Telephony
{
    public partial class TelephonyManager : Java.Lang.Object
    {
        public virtual string DeviceId { get; }
    }
}
