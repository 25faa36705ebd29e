/*
 * Lets the driver set the trip's vehicle by picking a code from a spinner or typing one, then
 * turns the trip controller's answer into the sub-flow code the activity finishes with. On start
 * the controller is asked for the vehicle codes and the preselected index, and each spinner
 * selection is reported to it at once. Submit sends either the typed code with the current list,
 * or the spinner choice followed by a success event. NextStep, also used by RSPEnterVehicleNumber,
 * maps the result to odometer, shift start or final confirmation. Back finishes with Cancel.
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
    /// The vehicle of the trip: chosen from the trip's vehicle codes, or typed when it is not in
    /// the list (trip delivery controller, screen 6). What the controller says comes next is
    /// passed to the flow as its sub-flow codes: odometer, shift start, or the scheduled trip.
    /// </summary>
    [Activity(Label = "SelectVehicleActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SelectVehicleActivity : LNGActivity
    {
        private const int Screen = (int)TripDeliveryController.TripViews.SelectVehicle;

        private Spinner spVehicleCode;
        private EditText etVehicleCode;
        private TextView tvVehicleError;
        /// <summary>
        /// Holds the vehicle codes in spinner order; spinner positions index into it.
        /// </summary>
        private List<string> vehicleCodes = new List<string>();

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.select_vehicle);
                spVehicleCode = FindViewById<Spinner>(Resource.Id.spVehicleCode);
                etVehicleCode = FindViewById<EditText>(Resource.Id.etVehicleCode);
                tvVehicleError = FindViewById<TextView>(Resource.Id.tvVehicleError);
                etVehicleCode.TextChanged += (s, e) => tvVehicleError.Visibility = ViewStates.Gone;

                // The first load is sent as a FinishWithResult event. The answer's Data dictionary
                // carries "lstVehicleCode" and "selectedIndex". With null Data the list is empty
                // and index 0 is selected.
                var vehicles = await GetController().ProcessUserEvent(Screen, (int)actionResultCode.FinishWithResult, null);
                var data = vehicles?.Data as Dictionary<string, object>;
                vehicleCodes = data?["lstVehicleCode"] as List<string> ?? new List<string>();
                spVehicleCode.Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, vehicleCodes);
                spVehicleCode.SetSelection(Math.Max(0, Convert.ToInt32(data?["selectedIndex"] ?? 0)));
                spVehicleCode.ItemSelected += async (s, e) =>
                {
                    tvVehicleError.Visibility = ViewStates.Gone;
                    // Each selection is forwarded straight away, so the controller holds the
                    // current choice before Submit.
                    await GetController().ProcessUserEvent(Screen, (int)actionResultCode.ListItemSelected, vehicleCodes[e.Position]);
                };
                FindViewById<Button>(Resource.Id.btnVehicleSubmit).Click += async (s, e) => await Submit();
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

        /// <summary>
        /// A typed code is added as a new vehicle; otherwise the one chosen in the list is taken.
        /// </summary>
        private async System.Threading.Tasks.Task Submit()
        {
            LNGControllerResult result;
            // Any non-blank text takes precedence over the spinner. For example, " ab12 " is sent
            // as "AB12" under the Back event, together with the full list.
            if (!string.IsNullOrWhiteSpace(etVehicleCode.Text))
            {
                result = await GetController().ProcessUserEvent(Screen, (int)actionResultCode.Back, new Dictionary<string, object>
                {
                    { "vehicleCode", etVehicleCode.Text.Trim().ToUpper() },
                    { "lstVehicleCode", vehicleCodes }
                });
            }
            else
            {
                // The spinner choice is sent again just before the success event, so the
                // controller receives the current code even if no ItemSelected event came. An
                // empty list sends null, and a position of -1 is raised to 0.
                await GetController().ProcessUserEvent(Screen, (int)actionResultCode.ListItemSelected, vehicleCodes.Count > 0 ? vehicleCodes[Math.Max(0, spVehicleCode.SelectedItemPosition)] : null);
                // The success event carries SelectedItemPosition as it is, without the clamping
                // used on the line above.
                result = await GetController().ProcessUserEvent(Screen, (int)ProcessStatus.Successful, spVehicleCode.SelectedItemPosition);
            }
            var next = NextStep(result, tvVehicleError);
            if (next.HasValue)
            {
                Finish(next.Value);
            }
        }

        /// <summary>
        /// Shows a refused vehicle under the entry, or gives the sub-flow that comes next.
        /// </summary>
        internal static actionResultCode? NextStep(LNGControllerResult result, TextView error)
        {
            // Returning null keeps the calling screen open.
            if (result == null)
            {
                return null;
            }
            // A refusal shows Data as the message under the entry and plays the error sound.
            if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                error.Text = result.Data as string;
                error.Visibility = ViewStates.Visible;
                return null;
            }
            // Data must be an actionResultCode. successWithAskOdometer leads to
            // BeginOdometerSubflow, successWithCaptureShiftDateTime to ConfirmShiftStartSubflow,
            // and any other code to ConfirmFinalSubFlow.
            if (result.Result == LNGControllerResult.ResultCode.FinishWithResult && result.Data is actionResultCode next)
            {
                return next == actionResultCode.successWithAskOdometer ? actionResultCode.BeginOdometerSubflow
                    : next == actionResultCode.successWithCaptureShiftDateTime ? actionResultCode.ConfirmShiftStartSubflow
                    : actionResultCode.ConfirmFinalSubFlow;
            }
            // Other result codes, or FinishWithResult without an actionResultCode in Data, keep
            // the screen open.
            return null;
        }
    }
}
