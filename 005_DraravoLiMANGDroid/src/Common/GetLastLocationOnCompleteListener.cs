/*
 * Receives the result of the one-off last-location request from LNGLocationService. On success it
 * stores the location on the service and on LNGLocationManger and asks the event manager to fill
 * in events still missing a geolocation; otherwise it only logs a warning.
 */
using Android.Gms.Tasks;
using Android.Locations;
using Java.Lang;
using Draravo.LiMA_NG.Business.ParagonEventHandler;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Common.LNGNetworkStatusUtility;

namespace Draravo.LiMA_NG.Droid.Common
{
    public class GetLastLocationOnCompleteListener : Object, IOnCompleteListener
    {
        /// <summary>
        /// Must be set before the task completes, because a successful result is written into it.
        /// </summary>
        public LNGLocationService Service { get; set; }
        public void OnComplete(Task task)
        {
            if (task.IsSuccessful && task.Result != null)
            {

                Service.Location = (Location)task.Result;
                NGLog.Logger().Information(string.Format("Latitude ={0}, longitude ={1}, accuracy= {2}", Service.Location?.Latitude, Service.Location?.Longitude, Service.Location?.Accuracy));
                LNGLocationManger.Instance.GeoLocation = (Location)task.Result;
                NGLog.Logger().Information("Location captured for the first time");               
                ParagonEventManager.Instance.UpdateEventsWithNoGeoLocation();
                return;

            }

            NGLog.Logger().Warning("Failed to get location.");

        }
    }
}
