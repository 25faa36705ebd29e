/*
 * Abstract contract for a shared location source; a subclass supplies the coordinates and the
 * settable Location and must assign Instance itself.
 */
using Android.Locations;

namespace Draravo.LiMA_NG.Common.LNGNetworkStatusUtility
{
    public abstract class LNGLocationManger
    {
        public static LNGLocationManger Instance { get; protected set; }

        protected LNGLocationManger() { }

        public abstract double Latitude { get; }
        public abstract double Longitude { get; }
        public abstract Location GeoLocation { get; set; }
    }
}
