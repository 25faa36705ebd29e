/*
 * Takes a vehicle code typed by the driver for a paperless trip and sends it to the trip
 * controller as a successful manual entry. The screen reuses the select_vehicle layout with its
 * spinner hidden, so the text field is the entry. SelectVehicleActivity.NextStep reads the
 * controller's answer. It either shows a refusal under the field or gives the sub-flow code this
 * activity finishes with. Back finishes with Cancel.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// The vehicle of a paperless (RSP) trip, typed by the driver (trip delivery controller,
    /// screen 41). It goes on as the vehicle selection does.
    /// </summary>
    [Activity(Label = "RSPEnterVehicleNumber", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RSPEnterVehicleNumber : LNGActivity
    {
        private const int Screen = (int)TripDeliveryController.TripViews.RSPTripEnterVehicle;

        private EditText etVehicleCode;
        private TextView tvVehicleError;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.select_vehicle);
                // The shared layout also holds the vehicle list spinner; hiding it leaves the text
                // field as the entry on this screen.
                FindViewById<Spinner>(Resource.Id.spVehicleCode).Visibility = ViewStates.Gone;
                etVehicleCode = FindViewById<EditText>(Resource.Id.etVehicleCode);
                etVehicleCode.Hint = Resources.GetString(Resource.String.EnterVehicleCode);
                tvVehicleError = FindViewById<TextView>(Resource.Id.tvVehicleError);
                // Any edit hides an earlier refusal, so an old error does not stay next to a
                // corrected code.
                etVehicleCode.TextChanged += (s, e) => tvVehicleError.Visibility = ViewStates.Gone;
                FindViewById<Button>(Resource.Id.btnVehicleSubmit).Click += async (s, e) =>
                {
                    // The code is trimmed and upper-cased before it is sent, so " abc1 " reaches
                    // the controller as "ABC1"; IsManualEntry marks it as typed.
                    var result = await GetController().ProcessUserEvent(Screen, (int)ProcessStatus.Successful, new Dictionary<string, object>
                    {
                        { "vehicleCode", etVehicleCode.Text.Trim().ToUpper() },
                        { "IsManualEntry", true }
                    });
                    // A null step (no result, a refusal, or an unexpected result) keeps the screen
                    // open for another try.
                    var next = SelectVehicleActivity.NextStep(result, tvVehicleError);
                    if (next.HasValue)
                    {
                        Finish(next.Value);
                    }
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnBackPressed()
        {
            Finish(actionResultCode.Cancel);
        }
    }
}
