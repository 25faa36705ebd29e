/*
 * Shows a home care patient's details and lets the driver start the delivery or move on within the
 * trip flow. OnCreate wires the buttons first, then loads the patient from the data card view for
 * the trip's current customer and lists each filled-in string detail. Only starting the delivery
 * and going back report an event to the controller. Holdings and customer details finish directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The patient of a home care delivery (trip delivery controller, screen 39): the patient's
    /// data from the data card, then starting the delivery, the customer's holdings or details,
    /// or back to the trip. The trip flow goes on with TripDeliveryProcessActivity,
    /// CustomerHolding, ViewCustomerAverage or ScheduledTrip.
    /// </summary>
    [Activity(Label = "HomeCareDetailsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeCareDetailsActivity : LNGActivity
    {
        /// <summary>
        /// Both controller events of this screen are sent under this view id.
        /// </summary>
        private const int Screen = (int)TripDeliveryController.TripViews.HomeCareDetails;
        private const int StartDeliveryEvent = 24, BackToTripEvent = 20;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.homecare_details);
                FindViewById<Button>(Resource.Id.btnHomeCareStart).Click += async (s, e) =>
                {
                    // The screen finishes only on FinishWithResult; any other or null result keeps
                    // the driver here.
                    var result = await GetController().ProcessUserEvent(Screen, StartDeliveryEvent, null);
                    if (result?.Result == LNGControllerResult.ResultCode.FinishWithResult)
                    {
                        Finish(actionResultCode.TripDeliveryProcessActivity);
                    }
                };
                FindViewById<Button>(Resource.Id.btnHomeCareHoldings).Click += (s, e) => Finish(actionResultCode.CustomerHolding);
                FindViewById<Button>(Resource.Id.btnHomeCareCustomer).Click += (s, e) => Finish(actionResultCode.ViewCustomerAverage);

                // Patient data is looked up by the customer id kept in TripDeliveryInfo, so it
                // belongs to whichever customer the trip has selected.
                var data = await GetController().GetInteractionData(TripDeliveryInfo.Instance.CustomerId,
                    (int)TripDeliveryController.UIView.DataCardView, (int)TripDeliveryController.DataCardUI.LoadPatientData);
                var patient = data?["PatientDetails"] as PatientDetails;
                // With no patient data the list is simply empty.
                FindViewById<ListView>(Resource.Id.lvHomeCareDetails).Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, Lines(patient));
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Each filled-in detail as "name: value", e.g. "date of birth: 1950-02-03".
        /// </summary>
        private static List<string> Lines(PatientDetails patient)
        {
            // Null gives an empty list rather than failing reflection on a null instance.
            if (patient == null)
            {
                return new List<string>();
            }
            // Only string properties are listed, with underscores in their names shown as spaces.
            // Properties whose value is null, empty or whitespace are skipped. The order follows
            // GetProperties, which .NET does not guarantee.
            return typeof(PatientDetails).GetProperties()
                .Where(property => property.PropertyType == typeof(string))
                .Select(property => new { Name = property.Name.Replace('_', ' '), Value = property.GetValue(patient) as string })
                .Where(detail => !string.IsNullOrWhiteSpace(detail.Value))
                .Select(detail => detail.Name + ": " + detail.Value)
                .ToList();
        }

        public override async void OnBackPressed()
        {
            // The back event is awaited before returning to the scheduled trip.
            await GetController().ProcessUserEvent(Screen, BackToTripEvent, null);
            Finish(actionResultCode.ScheduledTrip);
        }
    }
}
