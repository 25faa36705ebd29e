/*
 * Lets the user add a delivery to a trip by its number, typed or scanned, and hands the work to
 * the controller from GetController. Continue, or a scan that fills the field and runs the same
 * handler, first has the controller validate the number. It then either runs a data-source check
 * and a download under a progress dialog, or, for manual entry, starts the process directly. A
 * downloaded delivery goes through a yes/no popup, and the answer is sent back to the controller
 * as a direction choice. Controller results either end the screen with a result code or show an
 * error under the field or in a popup.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using System.Collections.Generic;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "AddDeliveryToTrip", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddDeliveryToTripActivity : LNGActivity
    {
        /// <summary>
        /// Input whose text is sent to validation and the controller under DeliveryNumber; scanned
        /// barcodes are written into it too.
        /// </summary>
        private EditText deliveryNumberText;
        private LinearLayout manualEntryLayout;
        /// <summary>
        /// Chooses the path in BtnContinue_Click: true runs CheckDataSource and then
        /// DownloadDelivery, false sends the typed number straight to StartProcess. Only the
        /// data-source radio handler changes it.
        /// </summary>
        bool downloadDelivery = true;
        /// <summary>
        /// Its checked button sets IsDeliveryTypeCustomer, which is true only when the customer
        /// button is checked.
        /// </summary>
        private RadioGroup deliveryType;
        /// <summary>
        /// Progress dialog shared by OnCreate's error path, DownloadDelivery and
        /// ProcessDeliveryDirection; ShowProgressBar writes it by ref.
        /// </summary>
        private ProgressDialog dialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.delivery_to_trip);

                InitializeBurgerMenu(Resource.Id.layoutBurgerDrawer, Resource.Id.layoutBurgerButton, Resource.Id.imgbtn_Project);

                deliveryNumberText = FindViewById<EditText>(Resource.Id.LoadDelivery_Txt_DeliveryNumber);
                // Any edit clears a shown error: the message is hidden and emptied, and the normal
                // border replaces the error border that ShowErrorMessage set.
                deliveryNumberText.TextChanged += delegate
                {
                    FindViewById<TextView>(Resource.Id.txtErrorMessage).Visibility = ViewStates.Invisible;
                    FindViewById<TextView>(Resource.Id.txtErrorMessage).Text = string.Empty;
                    FindViewById<EditText>(Resource.Id.LoadDelivery_Txt_DeliveryNumber).SetBackgroundResource(Resource.Drawable.txt_border);
                };

                var deliverydataFrom = FindViewById<RadioGroup>(Resource.Id.LoadDelivery_RG_DataSource);
                // manualEntryLayout is assigned further down, but this handler reads it only when
                // the selection changes, after OnCreate has set it.
                deliverydataFrom.CheckedChange += delegate
                {
                    switch (deliverydataFrom.CheckedRadioButtonId)
                    {
                        case Resource.Id.LoadDelivery_Rbtn_Cloud:
                            downloadDelivery = true;
                            manualEntryLayout.Visibility = ViewStates.Gone;
                            HideSoftKeyPad();
                            break;
                        // Manual entry reveals the input area and raises the keyboard; the cloud
                        // option hides both.
                        case Resource.Id.LoadDelivery_Rbtn_Manual:
                            downloadDelivery = false;
                            manualEntryLayout.Visibility = ViewStates.Visible;
                            ShowSoftKeyPad();
                            break;
                    }
                };

                manualEntryLayout = FindViewById<LinearLayout>(Resource.Id.LN_ManualEntry);
                deliveryType = FindViewById<RadioGroup>(Resource.Id.LoadDeliveryTo_Tank_RG_DataSource);

                var btnBarcode = (ImageButton)FindViewById(Resource.Id.ibtnBarcode);
                btnBarcode.Click += (s, e) => Scan();
                // Shown only when the scanner reports a UI; Invisible still keeps the button's
                // layout space.
                btnBarcode.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;

                var btnContinue = FindViewById<Button>(Resource.Id.LoadDeliveryTo_ButtonSkip);
                btnContinue.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnContinue.Click += BtnContinue_Click;
            }
            catch (Exception ex)
            {
                // A setup failure is logged, and the activity stays open with whatever views were
                // wired before the failure.
                NGLog.Logger().Error(ex, "Exception");
                HideProgressBar(dialog);
            }
        }

        /// <summary>
        /// Opting in makes the base class pass scans to ProcessBarcode.
        /// </summary>
        protected override bool BarcodeScannerEnabled() { return true; }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // Runs on the UI thread because it touches views. The scanned content replaces the
                // field text and the continue handler runs as if clicked; since that handler is
                // async void, scanning resumes as soon as it returns at its first await or its
                // end.
                base.RunOnUiThread(() =>
                {
                    deliveryNumberText.Text = barcode.Content;
                    BtnContinue_Click(null, null);
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Validation receives only DeliveryNumber. DownloadType and IsDeliveryTypeCustomer are
        /// added after it passes, so StartProcess sees all three keys. Validation results other
        /// than Success and ShowError do nothing.
        /// </summary>
        private async void BtnContinue_Click(object sender, EventArgs e)
        {
            HideSoftKeyPad();
            var data = new Dictionary<string, object>() {
                { "DeliveryNumber", deliveryNumberText.Text }
            };

            var event1 = GetController().ValidateUserInput((int)Constants.Name.AddDelivery, data);

            if (event1.Result == LNGControllerResult.ResultCode.Success)
            {
                data.Add("DownloadType", downloadDelivery);
                data.Add("IsDeliveryTypeCustomer", deliveryType.CheckedRadioButtonId == Resource.Id.LoadDeliveryTo_RB_Customer);

                if (downloadDelivery)
                {
                    // The data-source check carries no data, and only its Success lets the
                    // download start.
                    event1 = await GetController().ProcessUserEvent((int)TripDeliveryController.UserEvent.AddTrip, (int)TripDeliveryController.RequestEvent.CheckDataSource);

                    if (event1.Result == LNGControllerResult.ResultCode.Success)
                    {
                        // Not awaited: DownloadDelivery is async void and handles its own results.
                        DownloadDelivery(data);
                    }
                    else
                    {
                        ShowErrorMessage(Resources.GetString(Resource.String.String_GeneralErrorMessage));
                    }
                }
                else
                {
                    // Manual entry skips the download and its progress dialog and goes straight to
                    // shared result handling.
                    var resp = await GetController().ProcessUserEvent((int)TripDeliveryController.UserEvent.AddTrip,
                        (int)TripDeliveryController.RequestEvent.StartProcess, data);
                    ProcessResult(resp);
                }
            }
            else if (event1.Result == LNGControllerResult.ResultCode.ShowError)
            {
                // ShowError is expected to carry a dictionary with a message key; that text is
                // shown under the field.
                ShowErrorMessage((event1.Data as Dictionary<string, object>)["message"] as string);
            }
        }

        private void ShowSoftKeyPad()
        {
            ((InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService)).ShowSoftInput(deliveryNumberText, 0);
        }

        private void HideSoftKeyPad()
        {
            ((InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService)).HideSoftInputFromWindow(deliveryNumberText.WindowToken, 0);
        }

        private void ShowErrorMessage(string errorMessage)
        {
            // Plays the popup sound, shows the message and swaps in the error border; the
            // TextChanged handler in OnCreate reverses the last two on the next edit.
            CommonBase.playRumble(CommonBase.Sound.PopUpDialog);
            FindViewById<TextView>(Resource.Id.txtErrorMessage).Visibility = ViewStates.Visible;
            FindViewById<TextView>(Resource.Id.txtErrorMessage).SetText(errorMessage, TextView.BufferType.Normal);
            FindViewById<EditText>(Resource.Id.LoadDelivery_Txt_DeliveryNumber).SetBackgroundResource(Resource.Drawable.txt_error_border);
        }

        /// <summary>
        /// Shows progress while fetching. Success asks whether the delivery is already loaded,
        /// Warning without a message closes with a precondition cancel, Error (and a Warning with
        /// a message) shows a popup, Cancelled shows the message under the field.
        /// </summary>
        private async void DownloadDelivery(Dictionary<string, object> data)
        {
            ShowProgressBar(ref dialog, Resources.GetString(Resource.String.String_LoadingDelivery));
            var event1 = await GetController().ProcessUserEvent((int)TripDeliveryController.UserEvent.AddTrip, (int)TripDeliveryController.RequestEvent.StartProcess, data);
            
            if (event1.Result == LNGControllerResult.ResultCode.Success)
            {
                HideProgressBar(dialog);

                // The answer to the already-loaded question is passed on to the controller as the
                // direction string Yes or No.
                ShowPopupYesNo(Resource.String.String_MsgbxQuestionDeliveryAlreadyLoaded, async (s, f) =>
                {
                    await ProcessDeliveryDirection(data, "Yes");
                }, async (s, f) =>
                {
                    await ProcessDeliveryDirection(data, "No");
                });
            }
            else if (event1.Result == LNGControllerResult.ResultCode.Warning && event1.Data == null)
            {
                // A Warning with no data ends the screen at once as a cancelled precondition
                // check.
                Finish(ProcessFlowConstants.actionResultCode.TripPreconditionCheckCancel);
            }
            // The controller's ShowError, and its ShowMessage with the message of a download that threw.
            else if (event1.Result == LNGControllerResult.ResultCode.Error || event1.Result == LNGControllerResult.ResultCode.Warning)
            {
                HideProgressBar(dialog);
                ShowPopupOk(event1.Data as string);
            }
            else if (event1.Result == LNGControllerResult.ResultCode.Cancelled)
            {
                HideProgressBar(dialog);
                ShowErrorMessage(event1.Data as string);
            }
            else
            {
                // Any other code falls back to the generic error message under the field.
                ShowErrorMessage(Resources.GetString(Resource.String.String_GeneralErrorMessage));
            }
        }

        /// <summary>
        /// Adds the popup answer and asks the controller for the DeliverydirectionChoosen step,
        /// hiding the progress dialog before the shared result handling runs.
        /// </summary>
        private async System.Threading.Tasks.Task ProcessDeliveryDirection(Dictionary<string, object> data, string direction)
        {
            ShowProgressBar(ref dialog, Resources.GetString(Resource.String.StringTaskProcessingPleaseWait));
            // Dictionary.Add throws if the key already exists, so each data dictionary can take
            // one answer; every continue click builds a new dictionary.
            data.Add("AskForDirectionPopup", direction);
            var event1 = await GetController().ProcessUserEvent((int)TripDeliveryController.UserEvent.AddTrip,
                (int)TripDeliveryController.RequestEvent.DeliverydirectionChoosen, data);
            HideProgressBar(dialog);
            ProcessResult(event1);
        }

        /// <summary>
        /// Shared by the manual path and the direction step. A Warning ends the screen, Cancelled
        /// shows data's message under the field, and FinishWithResult ends the screen with the
        /// controller's code. Any other code leaves the screen as it is.
        /// </summary>
        private void ProcessResult(LNGControllerResult result)
        {
            var data = result.Data as Dictionary<string, object>;

            if (result.Result == LNGControllerResult.ResultCode.Warning)
            {
                // A vehicle-owned trip ends as a cancelled precondition check and passes no result
                // bundle.
                if (result.Owner == TripDeliveryController.TripOwner.TripOwnerVehicle.ToString())
                {
                    Finish(ProcessFlowConstants.actionResultCode.TripPreconditionCheckCancel);
                }
                else
                {
                    var resultPack = LNGActivityResultBundle.Create();
                    // Stored as text, so the receiver gets True or False; for example, a stored
                    // true converts to true and prints as True.
                    resultPack["IsDeliveryTypeCustomer"] = Convert.ToBoolean(data["IsDeliveryTypeCustomer"]).ToString();
                    // data's Data entry must hold a boxed actionResultCode, because the unboxing
                    // cast fails for any other type.
                    Finish((ProcessFlowConstants.actionResultCode)data["Data"], resultPack);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.Cancelled)
            {
                ShowErrorMessage(data["message"] as string);
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // The stock delivery's direction is set: the screen ends with the controller's code.
                Finish((ProcessFlowConstants.actionResultCode)data["Data"]);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // Back always finishes with PageBackWithoutLoad, and base.OnBackPressed is not
                // called.
                Finish(ProcessFlowConstants.actionResultCode.PageBackWithoutLoad);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
    }
}
