/*
 * Routes each event passed to GenerateEvent: it is dropped unless capturing is switched on and its
 * type is configured, position events go to the interval-throttled CapturePositionEvent, and other
 * events are either stored locally or uploaded in the background after the stored backlog.
 * GenerateEvent first writes the event type and order id into the shared base-class fields that
 * GetDataToCapture reads. One shared instance lives in Instance, and the base class saves position
 * events through it.
 */
using Android.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.DataAccess;
using Draravo.LiMA_NG.Integration;
using Draravo.LiMA_NG.Model;
using LNGLocationManger = Draravo.LiMA_NG.Common.LNGNetworkStatusUtility.LNGLocationManger;

namespace Draravo.LiMA_NG.Business.ParagonEventHandler
{
    public class ParagonEventManager : ParagonHandler
    {
        public static ParagonEventManager Instance;

        /// <summary>
        /// Creates the shared instance on the first call and returns that same one afterwards; it
        /// must run before a position event is captured, because CapturePositionEvent saves through
        /// Instance.
        /// </summary>
        public static ParagonEventManager Initialize()
        {
            if (Instance == null)
            {
                Instance = new ParagonEventManager();
            }

            return Instance;
        }

        public void GenerateEvent(EventType pEventType, string orderId)
        {
            // GetDataToCapture reads these two fields, so they must be set before it is called.
            eventType = pEventType;
            eventOrderId = orderId;
            List<ParagonEvent> eventToCapture = new List<ParagonEvent>();
            if (isParagonEventCapturingAllowed)
            {
                if (IsEventAllowed)
                {
                    if (pEventType == EventType.GeoLocationCode)
                    {
                            // A position event needs a location that has already been received;
                            // without one it is logged and discarded, not stored.
                            if (LNGLocationManger.Instance.GeoLocation != null) 
                            {
                                NGLog.Logger().Information("Capturing Event type 5");
                                this.CapturePositionEvent(this.GetDataToCapture());
                            }
                            else
                            {
                                NGLog.Logger().Information("Event 5 cannot be captured as we have not received any geo location till now");
                            }
                            return;
                    }
                    else
                    {
                        eventToCapture = GetDataToCapture();

                        // A TripStart with latitude and longitude both zero means no position was
                        // known yet, so it is stored, and UpdateEventsWithNoGeoLocation later
                        // fills in the position and uploads it.
                        if (eventToCapture.Where(x => x.latitude == 0 && x.longitude == 0 && (x.event_id == (int)EventType.TripStart)).ToList().Count > 0)
                        {
                            SaveParagonEvent(eventToCapture);
                        }
                        else
                        {
                            var dataAccessManager = new DataAccessManager();
                            List<ParagonEvent> paragonEventToBeUpload = dataAccessManager.GetParagonEvents();
                            if (paragonEventToBeUpload.Count > 0)
                            {
                                // While such a zero-position TripStart is still stored, the bulk
                                // upload refuses to send anything, so the new event is stored
                                // behind it instead of being sent ahead of it.
                                if (paragonEventToBeUpload.Any(x => x.latitude == 0 && x.longitude == 0 && (x.event_id == (int)EventType.TripStart)))
                                {
                                    SaveParagonEvent(eventToCapture);
                                    return;
                                }
                            }

                            // Fire-and-forget: GenerateEvent returns before the upload ends, the
                            // stored backlog is sent before the new event, and if sending fails
                            // UploadEvent stores the event for a later retry.
                            Task.Run(async () =>
                            {

                                if(new IntegrationManager().CheckForConnectivity())
                                {
                                    await UploadEventsInBulk();
                                    await UploadEvent(eventToCapture);
                                }
                                else
                                {
                                    SaveParagonEvent(eventToCapture);
                                }
                            });
                        }
                    }
                }
            }
        }


        /// <summary>
        /// call by timer
        /// </summary>
        public async Task UploadEvents()
        {
           var integrationManager = new IntegrationManager();
            if(integrationManager.CheckForConnectivity())
            {
                try
                {
                    NGLog.Logger().Information("uploading paragon events after configured interval");
                    await UploadEventsInBulk();
                }
                catch(Exception e)
                {
                    NGLog.Logger().Error("Error while uploading paragon event, error details ==>"+e.StackTrace);
                }
            }
        }


        public async Task UpdateEventsWithNoGeoLocation()
        {
            await UpdateDataWithNoGeoLocation();
        }
    }
}
