/*
 * Wraps a Google Play services fused location client. StartTracking builds a GoogleApiClient with
 * this object as its connection and failure listener and calls Connect; once OnConnected fires, it
 * asks for high-accuracy updates about once a second, and each non-null location is raised through
 * onLocationChange. A failed connection disconnects the client and stops the service, while a
 * suspended connection or a missing location permission is only logged. The Context passed to the
 * constructor is what StartTracking uses to build the client.
 */
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Draravo.LiMA_NG.Common;
using System;

namespace Draravo.LiMA_NG.Droid.Common.LNGLocationHandler
{
    public class LocationServiceApi : Service, GoogleApiClient.IConnectionCallbacks,
        GoogleApiClient.IOnConnectionFailedListener, Android.Gms.Location.ILocationListener
    {
        /// <summary>
        /// Raised from OnLocationChanged with this instance as sender; LocationHandler subscribes
        /// to it.
        /// </summary>
        public event EventHandler<Location> onLocationChange;

        private LocationRequest locationRequest;
        private GoogleApiClient googleApiClient;
        private Context context;

        public LocationServiceApi(Context context)
        {
            this.context = context;
        }

        public void StartTracking()
        {
            // Each call builds a new client and overwrites the previous one in the field.
            googleApiClient = new GoogleApiClient.Builder(context)
                .AddApi(LocationServices.API)
                .AddConnectionCallbacks(this) 
                .AddOnConnectionFailedListener(this)
                .Build();
            if (!googleApiClient.IsConnected || !googleApiClient.IsConnecting)
            {
                googleApiClient.Connect();
            }
        }
        
        public override IBinder OnBind(Intent intent)
        {
            // Returning null means the service offers no binding.
            return null;
        }

        public void OnConnected(Bundle connectionHint)
        {
            locationRequest = LocationRequest.Create();
            // Both intervals are in milliseconds, so 1000 asks for roughly one update per second,
            // and none faster.
            locationRequest.SetInterval(1000);
            locationRequest.SetFastestInterval(1000);
            locationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
            try
            {
                // Passing this as the listener routes every update to OnLocationChanged.
                LocationServices.FusedLocationApi.RequestLocationUpdates(googleApiClient, locationRequest, this);
            }

            catch (System.Security.SecurityException)
            {
                // The exception comes from missing location permission; it is logged, so no
                // updates are requested and no error reaches the caller.
                NGLog.Logger().Information("Go into settings and find Gps Tracker app and enable Location.");
            }


        }

        public void OnConnectionFailed(ConnectionResult result)
        {
            StopLocationUpdates();
            StopSelf();

        }

        private void StopLocationUpdates()
        {
            // Only a client that exists and is already connected is disconnected.
            if (googleApiClient != null && googleApiClient.IsConnected)
            {
                googleApiClient.Disconnect();
            }
        }

        public void OnConnectionSuspended(int cause)
        {
            NGLog.Logger().Information("Connection suspended");
        }

        public void OnLocationChanged(Location location)
        {
            // Null locations are dropped, so subscribers never receive null.
            if (location != null)
            {
                onLocationChange?.Invoke(this, location);
            }
        }
    }
}
