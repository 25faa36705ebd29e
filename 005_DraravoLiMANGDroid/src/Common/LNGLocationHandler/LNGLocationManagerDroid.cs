/*
 * Android side of the shared location manager. Initialize puts a new instance into the base type's
 * static Instance, replacing any earlier one. The position lives in one Location field, which
 * GeoLocation reads and writes directly and SetLocation fills from location events. Latitude and
 * Longitude read that field and report 0 while no location is stored.
 */
using Android.Content;
using Android.Locations;
using Android.Runtime;
using Xamarin.Essentials;
using Android.OS;
using Android.Util;

namespace Draravo.LiMA_NG.Droid.Common.LNGLocationHandler
{
    class LNGLocationManagerDroid : Draravo.LiMA_NG.Common.LNGNetworkStatusUtility.LNGLocationManger
    {
        private Android.Locations.Location _location;
        
        public static void Initialize(Context c)
        {
            Draravo.LiMA_NG.Common.LNGNetworkStatusUtility.LNGLocationManger.Instance = new LNGLocationManagerDroid();
        }

        public override double Latitude
        {
            get
            {
                // With no stored location the result is 0, the same value as a real position on
                // the equator or prime meridian.
                if (_location == null)
                {
                    return 0.000000;
                }
                return _location.Latitude;
            }
        }

        public override double Longitude
        {
            get
            {
                if (_location == null)
                {
                    return 0.000000;
                }
                return _location.Longitude;
            }
        }
        public override Android.Locations.Location GeoLocation
        {
            get
            {
                return _location;
            }

            set
            {
                _location = value;
            }
        }

        /// <summary>
        /// Takes the (sender, location) shape of an event handler; a null location is ignored, so
        /// the last stored position stays.
        /// </summary>
        void SetLocation(object sender,Android.Locations.Location e )
        {
            if (e != null)
            {
                _location = e;
            }
        }
    }

}
