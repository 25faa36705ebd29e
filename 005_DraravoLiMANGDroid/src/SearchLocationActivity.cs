/*
 * Lets the user choose the storage location for a plant inventory, either from a spinner of the
 * plant's locations or by scanning a barcode, and reports it to the plant inventory controller.
 * The controller's interaction data supplies the location list and the starting position when the
 * screen opens. The OK button and the barcode path both pass their answers through ProcessResult.
 * A FinishWithResult answer ends the screen with success, and any other non-null answer is shown
 * as an error with an error sound. Back tells the controller to cancel before finishing.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// First screen of the plant inventory: the storage location counted, picked from the plant's
    /// locations or scanned (plant inventory controller, the search location view). The plant
    /// inventory flow goes on with ACTION_RESULT_TASK_SUCCESS, or ends with
    /// ACTION_RESULT_TASK_CANCEL.
    /// </summary>
    [Activity(Label = "SearchLocationActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SearchLocationActivity : LNGActivity
    {
        private const int Screen = (int)PlantInventoryController.Views.SearchLocation;

        private ILNGController controller;
        private Spinner spLocation;
        private TextView errMsgLocation;
        private List<string> locations = new List<string>();

        /// <summary>
        /// Returning true opts this screen into barcode input, which then arrives at
        /// ProcessBarcode.
        /// </summary>
        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.SearchLocation);
                controller = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.PlantInventory);
                spLocation = FindViewById<Spinner>(Resource.Id.spSearchLocation);
                errMsgLocation = FindViewById<TextView>(Resource.Id.errMsgSearchLocation);
                spLocation.ItemSelected += (s, e) => errMsgLocation.Visibility = ViewStates.Gone;

                // A null context asks for the screen's opening data. With null data the list is
                // empty and row 0 is selected. A negative position such as -1 is raised to 0 by
                // Math.Max.
                var data = await controller.GetInteractionData(null, Screen);
                locations = data?["Location"] as List<string> ?? new List<string>();
                spLocation.Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, locations);
                spLocation.SetSelection(Math.Max(0, Convert.ToInt32(data?["Position"] ?? 0)));

                FindViewById<Button>(Resource.Id.btnSearchLocationOk).Click += async (s, e) =>
                {
                    // With no locations an empty string is submitted. Otherwise a
                    // SelectedItemPosition of -1 (nothing selected) is raised to 0, so the first
                    // location is sent.
                    string picked = locations.Count > 0 ? locations[Math.Max(0, spLocation.SelectedItemPosition)] : string.Empty;
                    ProcessResult(await controller.ProcessUserEvent(Screen, (int)PlantInventoryController.UserEvents.Submit, picked));
                };
                RegisterForBarcodes();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // The work is moved to the UI thread because ProcessResult changes views.
            RunOnUiThread(async () =>
            {
                // The list shown in the spinner goes with the raw scanned content, so the
                // controller gets both the scan and the locations it may be checked against.
                ProcessResult(await controller.ProcessUserEvent(Screen, (int)PlantInventoryController.UserEvents.Scan,
                    new Dictionary<string, object> { { "Location", locations }, { "ScannedReference", barcode.Content } }));
                // Scanning resumes once the controller's answer has been handled, also after an
                // error answer, so the user can scan again.
                ContinueWithBarcodeScanning();
            });
        }

        private void ProcessResult(LNGControllerResult result)
        {
            // A null result is ignored and the screen stays as it is.
            if (result == null)
            {
                return;
            }
            if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                Finish(actionResultCode.ACTION_RESULT_TASK_SUCCESS);
                return;
            }
            // Any result other than FinishWithResult counts as a refusal. Its Data is shown as the
            // message, and Data that is not a string leaves the label empty.
            CommonBase.playRumble(CommonBase.Sound.Error);
            errMsgLocation.Text = result.Data as string;
            errMsgLocation.Visibility = ViewStates.Visible;
        }

        /// <summary>Leaving drops the location and the counted items; the inventory ends.</summary>
        public override async void OnBackPressed()
        {
            // The controller is told of the cancel and awaited first; only then does the activity
            // finish with the task cancel code.
            await controller.ProcessUserEvent(Screen, (int)PlantInventoryController.UserEvents.Cancel, null);
            Finish(actionResultCode.ACTION_RESULT_TASK_CANCEL);
        }
    }
}
