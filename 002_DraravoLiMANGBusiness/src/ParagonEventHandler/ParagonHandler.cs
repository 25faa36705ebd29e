/*
 * Builds Paragon events from the current trip, position and configuration, stores them in the
 * local database when they cannot be sent, and uploads that stored backlog. The constructor
 * registers a connectivity receiver, so regaining a network triggers a bulk upload. The bulk
 * upload is held back while any stored TripStart has a zero position, until
 * UpdateDataWithNoGeoLocation writes in the current position and sends everything. Stored events
 * are deleted only after UploadEvent reports success.
 */
using Android.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Newtonsoft.Json;
using Draravo.LiMA_NG.Model;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using LNGLocationManger = Draravo.LiMA_NG.Common.LNGNetworkStatusUtility.LNGLocationManger;

namespace Draravo.LiMA_NG.Business.ParagonEventHandler
{
    using Delivery = Draravo.LiMA_NG.Model.Delivery;
    public class ParagonHandler
    {
        /// <summary>
        /// Shared state set by the derived GenerateEvent and read by GetDataToCapture to choose the
        /// event id and the delivery to look up.
        /// </summary>
        protected EventType eventType;
        protected string eventOrderId;
        private readonly LNGBroadcastReceiver networkStatusProvider;

        protected ParagonHandler()
        {
            networkStatusProvider = new LNGBroadcastReceiver();
            networkStatusProvider.OnBroadCastRecive += NetworkStatusProvider_onNetworkChange;
            // Registered on the application context with a filter for connectivity-change
            // broadcasts; each change runs NetworkStatusProvider_onNetworkChange.
            Android.App.Application.Context.RegisterReceiver(networkStatusProvider, new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE"));
        }

        public bool IsEventAllowed
        {
            get
            {
                // The event type's numeric value must appear in the configured list; for example,
                // with the list "1;4;5" and a type whose value is 4, this returns true. An empty
                // list allows nothing, and an entry that is not a number makes Convert.ToInt64
                // throw.
                return GetAllowedEventList().Any(x => Convert.ToInt64(x).Equals((long)(int)eventType));
            }
        }

        public bool isParagonEventCapturingAllowed
        {
            get
            {
                return ConfigurationManager.Instance.checkByKeyInSection("Common", "ParagonEventCapturing", "Yes");
            }
        }

        public bool IsShiftCapturingEnabled
        {
            get
            {
                return ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Join("\\", new List<string>() { "LiMATrip", "CaptureShiftDateTime" }), false);
            } 
        }

        private bool IsOdometerCapturingRequired
        {
            get
            {
                return ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Join("\\", new List<string>() { "LiMATrip", "AskForOdometer" }), false);
            }
        }

        public DateTime lastUploadedTime
        {
            get
            {
                // Reads the shared CommonBase.LastUploadedTime; DateTime.MinValue means no upload
                // time has been recorded yet.
                return CommonBase.LastUploadedTime;
            }
        }

        public List<ParagonEvent> GetDataToCapture()
        {
            // The trip is looked up by the current shipment number and may be null, which is why
            // every trip field below is read with ?.
            var trip = new DataAccessManager().GetTripDeliveryDataByTripNumber(TripDeliveryInfo.Instance.shipmentNumber);
            var eventToCapture = new List<ParagonEvent>();
            // Every event gets the current UTC time and the location manager's latitude and
            // longitude, which are zero when no position is known.
            ParagonEvent paragonEvent = new ParagonEvent()
            {
                event_id = (int)eventType,
                time_stamp = DateTime.UtcNow,
                driver_id = Convert.ToString(trip?.driver_id),
                user_id = ConfigurationManager.Instance.CurrentUser.userId,
                latitude = LNGLocationManger.Instance.Latitude,
                longitude = LNGLocationManger.Instance.Longitude,
                protocol = 1,
            };

            switch (eventType)
            {
                case EventType.TripStart:
                    paragonEvent = CaptureTripDetails(EventType.TripStart, trip, paragonEvent);
                    break;
                case EventType.TripEnd:
                    paragonEvent = CaptureTripDetails(EventType.TripEnd, trip, paragonEvent);
                    break;
                case EventType.DeliveryStart:
                case EventType.DeliveryEnd:
                    // Delivery events take their order id from the delivery found by eventOrderId,
                    // not from the trip.
                    Delivery deliveryInfo = new DataAccessManager().GetDeliveryDataByNumber(eventOrderId, false);
                    paragonEvent.order_id = Convert.ToString(deliveryInfo.geocode_delivery_Id);
                    break;
                case EventType.GeoLocationCode:
                    paragonEvent.order_id = Convert.ToString(trip?.order_id);
                    break;
            }
            eventToCapture.Add(paragonEvent);
            // The list always holds exactly one event; types with no case above carry no order id.
            return eventToCapture;
        }

        /// <summary>
        /// For trip_start and trip_stop event, the odometer and shift date time data is captured if respective configuration
        /// is allowed in configuration
        /// </summary>
        private ParagonEvent CaptureTripDetails(EventType eventType, Trip tripData, ParagonEvent eventData)
        {
            if (IsOdometerCapturingRequired)
            {
                // TripStart takes the trip's start odometer and TripEnd the end one; with no trip,
                // the reading is null.
                eventData.odometerReading = eventType == EventType.TripStart ? tripData?.odometer_start : tripData?.odometer_end;
            }
            if (IsShiftCapturingEnabled)
            {
                // A missing trip or shift value gives DateTime.MinValue from Convert.ToDateTime
                // before the conversion to UTC.
                eventData.shiftDateTime = Convert.ToDateTime(tripData?.shiftDateTime).ToUniversalTime();
            }
            eventData.order_id = Convert.ToString(tripData?.order_id);
            return eventData;
        }

        private List<string> GetAllowedEventList()
        {
            // The configured value is split on semicolons; a missing or empty value yields an
            // empty list.
            string eventList = ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", new List<string>() { "Common", "ParagonEventsTypes" }), "");
            List<string> evList = new List<string>();
            if (!string.IsNullOrEmpty(eventList))
            {
                evList = eventList.Split(';').ToList();
            }
            return evList;
        }

        /// <summary>
        /// fetch records from database and upload
        /// </summary>
        protected async Task UploadEventsInBulk()
        {
            var dataAccessManager = new DataAccessManager();
            List<ParagonEvent> paragonEvents = dataAccessManager.GetParagonEvents();
            // For example, if a stored TripStart is at latitude 0 and longitude 0, nothing is
            // uploaded or deleted on this pass.
            var flag = !paragonEvents.Any(x => x.latitude == 0 && x.longitude == 0 && (x.event_id == (int)EventType.TripStart));
            if (flag)
            {
                flag = await UploadEvent(paragonEvents);
            }
            // Deletion needs a successful upload; an empty table also makes UploadEvent return
            // false, so nothing is deleted.
            if (flag)
            {
                dataAccessManager.DeleteParagonEvent(paragonEvents);
            }
        }

        /// <summary>
        /// on network change handler
        /// </summary>
        protected async void NetworkStatusProvider_onNetworkChange(object sender, EventArgs e)
        {
            IntegrationManager integrationManager = new IntegrationManager();
            if (integrationManager.CheckForConnectivity())
            {
                try
                {
                    NGLog.Logger().Information("Device network back, will try to upload events saved in databse if any");
                    await UploadEventsInBulk();
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error("Error while uploading paragon event, error details ==>" + ex.StackTrace);
                }
            }
        }

        protected void CapturePositionEvent(List<ParagonEvent> pEvent)
        {
            // Whether the upload interval has passed is decided by CommonBase.IsUploadRequired
            // from the configured GeoCodeUploadInterval string; otherwise the event is stored.
            if (CommonBase.IsUploadRequired(ConfigurationManager.Instance.GetKeyAsStringOrDefault(string.Join("\\", new List<string>() { "Common", "GeoCodeUploadInterval" }), "")))
            {
                try
                {
                    var integrationManager = new IntegrationManager();
                    if (integrationManager.CheckForConnectivity())
                    {
                        // The backlog goes first and the new event second; failures inside
                        // UploadEvent are caught there and store the events.
                        var result = Task.Run(async () =>
                        {
                            await UploadEventsInBulk();
                            await UploadEvent(pEvent);
                        });

                        while (!result.IsCompleted);
                        // RanToCompletion only means no exception escaped the task; a send failure
                        // caught in UploadEvent still counts and updates the time.
                        if (result.Status == TaskStatus.RanToCompletion)
                        {
                            CommonBase.LastUploadedTime = DateTime.UtcNow;
                        }
                    }
                    else
                    {
                        ParagonEventManager.Instance.SaveParagonEvent(pEvent);
                    }
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error("Error while uploading paragon event, error details ==>" + ex.StackTrace);
                }
            }
            else
            {
                
                // With no upload time recorded yet, the interval starts counting from now.
                if (lastUploadedTime.Equals(DateTime.MinValue))
                {
                    CommonBase.LastUploadedTime = DateTime.UtcNow;
                }
                    // Events within the interval wait in the database until a bulk upload sends
                    // them.
                    ParagonEventManager.Instance.SaveParagonEvent(pEvent);
            }
        }

        protected void SaveParagonEvent(List<ParagonEvent> eventList)
        {
            NGLog.Logger().Information("events are getting saved in db");
            DataAccessManager dataAccessManager = new DataAccessManager();
            dataAccessManager.SaveParagonEvent(eventList);
        }

        protected async Task UpdateDataWithNoGeoLocation()
        {
            DataAccessManager dataAccessManager = new DataAccessManager();
            NGLog.Logger().Information("Updating lat/lon whose position is zero");
            // Writing the current position into the stored events clears the zero-position
            // TripStart that blocks UploadEventsInBulk.
            dataAccessManager.UpdateParagonEvents(LNGLocationManger.Instance.Latitude, LNGLocationManger.Instance.Longitude);
            var integrationManger = new IntegrationManager();
            if (integrationManger.CheckForConnectivity())
            {
                List<ParagonEvent> eventWithNoLatLon = dataAccessManager.GetParagonEvents();
                // Sends through UploadEvent directly, so the zero-position check in
                // UploadEventsInBulk is not applied here.
                var isFlag = await UploadEvent(eventWithNoLatLon);
                if (isFlag)
                {
                    dataAccessManager.DeleteParagonEvent(eventWithNoLatLon);
                }
            }
        }

        /// <summary>
        /// upload events
        /// </summary>
        protected async Task<bool> UploadEvent(List<ParagonEvent> paragonEvents)
        {
            DataAccessManager dataAccessManager = new DataAccessManager();
            
            // An empty list returns false without contacting the server, so callers delete
            // nothing.
            if (paragonEvents.Count > 0)
            {
                try
                {
                    NGLog.Logger().Information(JsonConvert.SerializeObject(paragonEvents));
                    await ServerManagerFactory.Instance.Manager.UploadEvent(paragonEvents);
                    return true;
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error("Error while uploading paragon event, error details ==>" + ex.StackTrace);
                    // Failed events are written to the database so a later bulk upload can retry
                    // them; callers see false and skip deletion.
                    SaveParagonEvent(paragonEvents);
                    return false;
                }
            }
            return false;
        }
    }
}
