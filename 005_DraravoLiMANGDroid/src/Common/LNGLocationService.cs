/*
 * Foreground Android service that tracks the device position with the fused location provider and
 * turns movement into geolocation events. OnCreate reads the update interval from configuration,
 * builds the location request, asks once for the last known location and creates a notification
 * channel. OnStartCommand starts periodic updates and promotes the service to the foreground. Each
 * update reaches OnNewLocation through LocationCallbackImpl, and building the refreshed
 * notification also checks whether the device moved far enough to create an event and whether
 * events should be uploaded. The static flags are shared with other code and gate that processing.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Gms.Location;
using Android.Gms.Tasks;
using Android.Locations;
using Android.Support.V4.App;
using Android.Net;
using Java.Lang;
using Serilog;
using Draravo.LiMA_NG.Business.ParagonEventHandler;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Common.LNGNetworkStatusUtility;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid.Common
{

    [Service(Name = "com.draravo.LNGLocationService")]
    public class LNGLocationService : Service
    {
        public const string ActionBroadcast = "ServiceBroadcast";
        public const string ExtraLocation = "ServiceLocation";
        private const string ExtraStartedFromNotification = "Started_from_notification";

        IBinder Binder;

        /// <summary>
        /// The desired interval for location updates. Inexact. Updates may be more or less frequent.
        /// </summary>
        private long updateIntervalInMilliseconds;

        /// <summary>
        /// The fastest rate for active location updates. Exact. Updates will never be more frequent
        /// than this value.
        /// </summary>
        private long fastestUpdateIntervalInMilliseconds;

        /// <summary>
        /// The identifier for the notification displayed for the foreground service.
        /// </summary>
        const int NotificationId = 12345678;

        NotificationManager NotificationManager;
        string ChannelId = "channel_01";

        /// <summary>
        /// Contains parameters used by <see cref="FusedLocationProviderClient"/>.
        /// </summary>
        LocationRequest LocationRequest;
        FusedLocationProviderClient FusedLocationClient;
        LocationCallback LocationCallback;
        Handler ServiceHandler;
        public Location Location;
        public Location LastLocation;
        public object PragonEventManager { get; private set; }

        /// <summary>
        /// Sets up the client, callback and request before OnStartCommand, which uses them when it
        /// requests updates.
        /// </summary>
        public override void OnCreate()
        {
            FusedLocationClient = LocationServices.GetFusedLocationProviderClient(this);
            LocationCallback = new LocationCallbackImpl { Service = this };

            // The configured interval is read in seconds and scaled to milliseconds, for example
            // 30 becomes 30000; the fastest interval is set equal to it.
            updateIntervalInMilliseconds = Convert.ToInt64(ConfigurationManager.Instance.GetKeyAsString(@"Common\GeoCodeCapturingInterval")) * 1000;
            fastestUpdateIntervalInMilliseconds = updateIntervalInMilliseconds;

            CreateLocationRequest();
            GetLastLocation();
            var handlerThread = new HandlerThread("LocationUpdatesService");
            handlerThread.Start();
            ServiceHandler = new Handler(handlerThread.Looper);
            NotificationManager = (NotificationManager)GetSystemService(NotificationService);
            // Notification channels exist only from API level 26; the channel is created silent
            // and without vibration.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                var name = LNGResourceManager.Instance.GetString("app_name");
                NotificationChannel nChannel = new NotificationChannel(ChannelId,
                                   name, NotificationImportance.Min);

                nChannel.EnableVibration(false);
                nChannel.SetSound(null, null);

                NotificationManager.CreateNotificationChannel(nChannel);
            }
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            NGLog.Logger().Information("Service started");            
            RequestLocationUpdates();
            isLocationTrackingStarted = true;
            // The first notification is built here, so GetNotification's geolocation and upload
            // checks also run once at start.
            StartForeground(NotificationId, GetNotification());
            // Sticky asks the system to restart the service if it is killed.
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            RemoveLocationUpdates();
            ServiceHandler.RemoveCallbacksAndMessages(null);
        }
       
        public void RequestLocationUpdates()
        {
            NGLog.Logger().Information("Requesting location updates");
            try
            {
                // Looper.MyLooper() is the looper of the calling thread, so updates are delivered
                // on the thread that requested them.
                FusedLocationClient.RequestLocationUpdates(LocationRequest, LocationCallback, Looper.MyLooper());
                
            }
            catch (SecurityException e)
            {
                // Without permission tracking is marked as not started, which stops
                // GetNotification and OnNewLocation from processing locations.
                isLocationTrackingStarted = false;
                NGLog.Logger().Error("Lost location permission. Could not request updates. " + e);
            }
        }
        /// <summary>
        /// Static, so the state is shared with the rest of the app and survives across service
        /// instances in the same process.
        /// </summary>
        public static bool isLocationTrackingStarted = false;
        /// <summary>
        /// This class never sets it to true; only outside code can enable event generation in
        /// CaptureGeoLocationAfterConfiguredDistance.
        /// </summary>
        public static bool startCapturingGeoLocation = false;
        public static void SetLocationTracking()
        {
            isLocationTrackingStarted = true;
        }

        /// <summary>
        /// Removes location updates before delegating to the base call.
        /// </summary>
        public override bool StopService(Intent name)
        {
            RemoveLocationUpdates();
            return base.StopService(name);
        }

        public void RemoveLocationUpdates()
        {
            NGLog.Logger().Information("Removing location updates");
            try
            {
                FusedLocationClient.RemoveLocationUpdates(LocationCallback);
                isLocationTrackingStarted = false;
                // After updates are removed the service also stops itself.
                StopSelf();
            }
            catch (SecurityException e)
            {
                isLocationTrackingStarted = true;
                NGLog.Logger().Error("Lost location permission. Could not remove updates. " + e);
            }
        }

        private Notification GetNotification()
        {
            // The service intent carries the started-from-notification extra; tapping the
            // notification opens LNGActivity.
            var intent = new Intent(this, typeof(LNGLocationService));

            intent.PutExtra(ExtraStartedFromNotification, true);

            var servicePendingIntent = PendingIntent.GetService(this, 0, intent, PendingIntentFlags.UpdateCurrent);
            var activityPendingIntent = PendingIntent.GetActivity(this, 0, new Intent(this, typeof(LNGActivity)), 0);

            var builder = new NotificationCompat.Builder(this)
                .SetContentText($"Latitude {(Location == null ? 0 : Location.Latitude)} And Longitude {(Location == null ? 0 : Location.Longitude)}")
                .SetContentTitle("LimaNg")
                .SetOngoing(true)
                .SetPriority((int)NotificationPriority.Min)
                .SetSmallIcon(Resource.Drawable.notification_icon_background)
                .SetSound(null)
                .SetWhen(JavaSystem.CurrentTimeMillis());

            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                builder.SetChannelId(ChannelId);
            }
            

            // Building the notification doubles as the per-update processing step: the distance
            // check and the upload check run only when a location is known and tracking is on.
            if (Location != null && isLocationTrackingStarted)
            {
                CaptureGeoLocationAfterConfiguredDistance();
                UploadEventAfterConfiguredInterval();               
            }
            else
            {
                NGLog.Logger().Information("Location cannot be captured");
            }

            return builder.Build();

        }

        private void UploadEventAfterConfiguredInterval()
        {
            // The configuration key is built as Common\GeoCodeUploadInterval with an empty
            // default, and the decision is left to IsUploadRequired.
            var geoCodeUploadInterval = Draravo.LiMA_NG.Common.CommonBase.IsUploadRequired(ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", "Common","GeoCodeUploadInterval"),""));
            if (geoCodeUploadInterval)
            {
                ParagonEventManager.Instance.UploadEvents();
            }
        }

        private void CaptureGeoLocationAfterConfiguredDistance()
        {
            // Distance threshold taken from configuration; it is compared with a
            // Location.DistanceTo result, which is in metres.
            var configuredDistanceForUploadGeoCode = Convert.ToSingle(ConfigurationManager.Instance.GetKeyAsString(@"Common\GeoCodeDifference"));

            // IsGeoLocationCapturingAllowed runs first and may move the stored baseline location
            // even when startCapturingGeoLocation is false.
            if (IsGeoLocationCapturingAllowed(Location, configuredDistanceForUploadGeoCode) && startCapturingGeoLocation)
            {              
                 ParagonEventManager.Instance.GenerateEvent(EventType.GeoLocationCode, TripDeliveryInfo.Instance.shipmentNumber);              
            }
        }

        private void GetLastLocation()
        {
            try
            {
                // Asynchronous; the listener stores the result on this service when the task
                // completes.
                FusedLocationClient.LastLocation.AddOnCompleteListener(new GetLastLocationOnCompleteListener { Service = this });
            }
            catch (SecurityException exe)
            {
                NGLog.Logger().Error("Lost location permission." + exe);
            }
        }

        /// <summary>
        /// Called from LocationCallbackImpl for each result; the location is always stored, but the
        /// notification and its checks refresh only while running in the foreground with tracking
        /// on.
        /// </summary>
        public void OnNewLocation(Location location)
        {
            Location = location;
            if (ServiceIsRunningInForeground(this) && isLocationTrackingStarted)
            {
                NGLog.Logger().Debug("Updating service content");
                NotificationManager.Notify(NotificationId, GetNotification());
            }
        }

        private void CreateLocationRequest()
        {
            LocationRequest = new LocationRequest();
            LocationRequest.SetInterval(updateIntervalInMilliseconds);
            LocationRequest.SetFastestInterval(fastestUpdateIntervalInMilliseconds);
            // High accuracy priority, using the intervals read in OnCreate.
            LocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
        }

        public bool ServiceIsRunningInForeground(Context context)
        {
            var manager = (ActivityManager)context.GetSystemService(Context.ActivityService);
            foreach (var service in manager.GetRunningServices(int.MaxValue))
            {
                // Compares against this object's Java class name, so only this service's entry
                // counts, and only if it runs in the foreground.
                if (Class.Name.Equals(service.Service.ClassName) && service.Foreground)
                {
                    return true;
                }
            }
            return false;
        }

        public override IBinder OnBind(Intent intent)
        {
            // Binding is not supported; the service is used only through start commands.
            return null;
        }

        private bool IsGeoLocationCapturingAllowed(Location location, float configuredDistanceForUpload)
        {
            // The stored baseline moves only when a new location is farther than the threshold,
            // for example 150 m with a threshold of 100 returns true and resets the baseline,
            // while 80 m returns false and keeps the old one, so small moves add up against it.
            if (LNGLocationManger.Instance.GeoLocation != null)
            {
                var lastGeoLocation = LNGLocationManger.Instance.GeoLocation;
                if (location.DistanceTo(lastGeoLocation) > configuredDistanceForUpload)
                {
                    LNGLocationManger.Instance.GeoLocation = location;
                    return true;
                }
              
                return false;
            }
            else
            {
                // The first location only becomes the baseline and back-fills events without a
                // geolocation; it never creates an event itself.
                LNGLocationManger.Instance.GeoLocation = location;
                NGLog.Logger().Information(string.Format("Latitude ={0}, longitude ={1}, accuracy= {2}", location?.Latitude, location?.Longitude, location?.Accuracy));
                ParagonEventManager.Instance.UpdateEventsWithNoGeoLocation();
                return false;
            }
        }      
       
        /// <summary>
        /// Forwards the most recent location of each batch to the owning service.
        /// </summary>
        class LocationCallbackImpl : LocationCallback
        {
            public LNGLocationService Service { get; set; }
            public override void OnLocationResult(LocationResult result)
            {
                base.OnLocationResult(result);
                Service.OnNewLocation(result.LastLocation);
            }
          
        }
    }
}
