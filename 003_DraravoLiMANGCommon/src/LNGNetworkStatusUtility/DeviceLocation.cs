/*
 * Keeps the last Android location handed to it and serves its coordinates from one shared
 * instance. Instance stays null until Initialize runs, and each Initialize call replaces it,
 * dropping any stored fix.
 */
using Android.Locations;

namespace Draravo.LiMA_NG.Common.LNGNetworkStatusUtility
{
    public class DeviceLocation
    {
        public static DeviceLocation Instance { get; protected set; }

        private Android.Locations.Location location;

        public static void Initialize()
        {
            Instance = new DeviceLocation();
        }

        public double Latitude
        {
            get
            {
                if (location != null)
                {
                    return location.Latitude; 
                }
                // With no fix assigned yet, both coordinates read as 0.
                return 0;
            }
        }
        public double Longitude
        {
            get
            {
                if (location != null)
                {
                    return location.Longitude;
                }
                return 0;
            }
        }
        public Android.Locations.Location Location
        {
            set
            {
                location = value;
            }
        }
    }
}
