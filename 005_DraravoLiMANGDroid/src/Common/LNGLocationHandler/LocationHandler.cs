/*
 * Creates a shared handler for an activity that owns a LocationServiceApi and copies each location
 * it reports into DeviceLocation.Instance.Location. Initialize must run before Instance is used,
 * and each call replaces Instance with a new handler; StartLocationTracking then starts the
 * location connection and initializes DeviceLocation.
 */
namespace Draravo.LiMA_NG.Droid.Common.LNGLocationHandler
{
    public class LocationHandler
    {
        private LocationServiceApi locationApi;

        public static LocationHandler Instance { get; protected set; }
        public static void Initialize(Android.App.Activity activity)
        {
            Instance = new LocationHandler(activity);
        }

        public void StartLocationTracking()
        {
          locationApi.StartTracking(); Draravo.LiMA_NG.Common.LNGNetworkStatusUtility.DeviceLocation.Initialize();
        }

        private LocationHandler(Android.App.Activity activity)
        {
            locationApi = new LocationServiceApi(activity);
            // Subscribing here, before any tracking starts, means every location the api raises is
            // passed on to DeviceLocation.
            locationApi.onLocationChange += LocationApi_onLocationChange;
        }

        private void LocationApi_onLocationChange(object sender, Android.Locations.Location e)
        {
            Draravo.LiMA_NG.Common.LNGNetworkStatusUtility.DeviceLocation.Instance.Location = e;
        }
    }
}
