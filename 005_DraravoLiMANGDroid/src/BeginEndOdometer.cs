/*
 * Collects an odometer reading for a trip, at either its start or its end, and passes it to the
 * trip delivery controller. OnCreate wires the fields and reads from the intent's data bundle
 * whether this is the begin screen. It then may show a second confirmation field and, for the end
 * screen, switches the layout and loads the stored readings. Submit sends the entries with the
 * CaptureOdometer action, and ProcessResult turns the returned code and owner into a popup, an
 * inline message, a further controller call or finishing with an action result code. Every
 * controller call passes currentTripView, so it must be set before the stored readings are
 * fetched.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Model;

using static Draravo.LiMA_NG.TripDeliveryController;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Portrait only, with no title bar; the same activity serves both the begin and the end
    /// reading.
    /// </summary>
    [Activity(Label = "TripBeginOdometer", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BeginEndOdometer : LNGActivity
    {
        #region CONTROLS

        private EditText etodometer;
        /// <summary>
        /// Stays false unless the data bundle carries BeginOdometer set to true, so a missing flag
        /// leads to the end-odometer layout.
        /// </summary>
        private bool isBeginOdometer;
        private bool isPaperLessDelivery;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Window features must be requested before SetContentView, so this call stays
                // ahead of the layout inflation.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.BeginEndOdometerScreen);
                InitializeBurgerMenu(Resource.Id.imgBurgerMenu, Resource.Id.imgBtnBack, Resource.Id.BurgerMenuLayout, null);
                etodometer = FindViewById<EditText>(Resource.Id.edtBarometer);
                txtReconfirmOdometer = FindViewById<TextView>(Resource.Id.txtReconfirmOdometer);
                edtReconfirmOdometer = FindViewById<EditText>(Resource.Id.edtReconfirmOdometer);

                // Any edit to the first reading resets its background and hides the inline message
                // that the Decision branch of ProcessResult may have shown.
                etodometer.TextChanged += etBarometer_TextChanged;

                LNGUIManager.Instance.ShowSoftKeyboard(etodometer, true, false, false);
                Button btnContinue = FindViewById<Button>(Resource.Id.btnPageSubmit);
                btnContinue.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                // The click goes through SafeOnClick along with the submit message resource, and
                // BtnContinue_Click does the actual work.
                btnContinue.Click += (s, e) => SafeOnClick(BtnContinue_Click, s, e, Resources.GetString(Resource.String.btnSubmitMsg));

                // If the extras hold no data bundle or no BeginOdometer key, isBeginOdometer keeps
                // its default false.
                Bundle data = Intent.Extras.GetBundle("data");
                if (data != null && data.ContainsKey("BeginOdometer"))
                {
                    isBeginOdometer = data.GetBoolean("BeginOdometer");
                    isPaperLessDelivery = CommonBase.isRspTrip;
                }
                // The confirmation field is set up first, then the end layout, which sets
                // currentTripView before it fetches the stored readings.
                PopulateReEnterOdometerField();
                SetLayoutForEndOdometerScreen();
            }
            catch (Exception ex)
            {
                NGLog.Logger("OnCreate").Error(ex, "Exception");
                // Do not show error popup as a result of boiler plate logic
            }
        }

        /// <summary>
        /// Attached to the confirmation field's focus events, but it changes the first entry field.
        /// When the confirmation field gains focus, the first reading is masked, and when it loses
        /// focus the first reading becomes readable again.
        /// </summary>
        private void Etodometer_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                etodometer.TransformationMethod = PasswordTransformationMethod.Instance;
            }
            else
            {
                etodometer.TransformationMethod = HideReturnsTransformationMethod.Instance;
            }
        }

        /// <summary>
        /// Does nothing on the begin screen. On the end screen it swaps the instruction text and
        /// shows the previous reading in a grey field.
        /// </summary>
        private void SetLayoutForEndOdometerScreen()
        {
            if (!isBeginOdometer)
            {
                TextView lblInstruction = FindViewById<TextView>(Resource.Id.Instruction);
                lblInstruction.Text = Resources.GetString(Resource.String.lblEnterEndOdometer);

                var lblPreviousOdometer = FindViewById<TextView>(Resource.Id.lblPreviousOdometer);
                lblPreviousOdometer.Visibility = ViewStates.Visible;

                var txtPreviousOdometer = FindViewById<EditText>(Resource.Id.txtPreviousOdometer);
                txtPreviousOdometer.Visibility = ViewStates.Visible;
                txtPreviousOdometer.SetBackgroundColor(CommonBase.ColorCodes.DarkGrey);

                // This must be set before the next call, because SetExistingOdometerReading sends
                // currentTripView to GetInteractionData.
                currentTripView = TripViews.EndOdometer;
                SetExistingOdometerReading(etodometer, txtPreviousOdometer);
            }
        }

        #endregion CONTROLS

        #region EVENTS

        private TripViews currentTripView = TripViews.BeginOdometer;

        private TextView txtReconfirmOdometer;
        private EditText edtReconfirmOdometer;

        private void PopulateReEnterOdometerField()
        {
            // Reads the key LiMATrip\AskforOdometerTwice and treats it as false if it is missing,
            // so by default the confirmation field stays hidden.
            if (ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Join("\\", new string[] { "LiMATrip", "AskforOdometerTwice" }), false))
            {
                txtReconfirmOdometer.Visibility = ViewStates.Visible;
                edtReconfirmOdometer.Visibility = ViewStates.Visible;

                edtReconfirmOdometer.FocusChange += Etodometer_FocusChange;
                LNGUIManager.Instance.ShowSoftKeyboard(edtReconfirmOdometer, true, false, false);
            }
        }

        /// <summary>
        /// async void, so OnCreate does not wait for it: the fields fill in once the controller
        /// answers, and any failure is only logged here. Example: a stored start of 1200 and no end
        /// value put "1200" in the previous field and leave the current field empty.
        /// </summary>
        private async void SetExistingOdometerReading(EditText currentScreenOdometer, EditText defaultOdometer)
        {
            try
            {
                var odometerControllerResult = await GetController().GetInteractionData(null, (int)currentTripView, (int)TripInteractions.DeliveryToSap);
                // If the entry is not a Trip, the as cast yields null, and the next line throws
                // into the catch below.
                var currentTrip = odometerControllerResult["TripDeliveryDetails"] as Trip;
                defaultOdometer.Text = currentTrip.odometer_start.HasValue ? Convert.ToString(currentTrip.odometer_start) : string.Empty;
                currentScreenOdometer.Text = currentTrip.odometer_end.HasValue ? Convert.ToString(currentTrip.odometer_end) : string.Empty;
            }
            catch (Exception ex)
            {
                NGLog.Logger("SetExistingOdometerReading").Error(ex, "Exception");
            }
        }

        private async System.Threading.Tasks.Task BtnContinue_Click(object sender, EventArgs e)
        {
            ProgressDialog progressDialog = null;
            try
            {
                // The reading goes under the key BeginOdometer on both screens. The confirmation
                // text is sent even when that field is hidden, and the paperless flag comes
                // straight from CommonBase.isRspTrip.
                var data = new Dictionary<string, object>
                {
                    { "BeginOdometer", etodometer.Text },
                    { "ConfirmOdometer", edtReconfirmOdometer.Text },
                    { "IsPaperLessDelivery", CommonBase.isRspTrip}
                };

                // The controller receives the current view, either begin or end, so it can tell
                // which reading is being captured.
                var result = await GetController().ProcessUserEvent((int)currentTripView, (int)TripActions.CaptureOdometer, data);

                result = ProcessResult(result);
            }
            catch (Exception ex)
            {
                HideProgressBar(progressDialog);
                CommonBase.playRumble(CommonBase.Sound.Error);
                NGLog.Logger("BtnContinue_Click").Error(ex, "Exception");

                ShowPopupOk(Resources.GetString(Resource.String.errTechnicalError), null);
            }
            finally
            {
                // Runs on success and on failure, so the catch block and this line both hide the
                // dialog when an exception occurs.
                HideProgressBar(progressDialog);
            }
        }

        /// <summary>
        /// Maps the controller's answer to UI: an error popup, a yes/no decision, an inline
        /// message, or finishing with an action result code. It returns the result it was given;
        /// the popup callbacks assign result later, after this method has returned.
        /// </summary>
        private LNGControllerResult ProcessResult(LNGControllerResult result)
        {
            switch (result.Result)
            {
                case LNGControllerResult.ResultCode.Error:
                    ShowPopupOk(Convert.ToString(result.Data), (s, e) =>
                    {
                        // After the user confirms the error popup, each visible entry field is
                        // cleared so both readings are typed again.
                        if (etodometer.Visibility.Equals(ViewStates.Visible))
                        {
                            etodometer.Text = string.Empty;
                        }

                        if (edtReconfirmOdometer.Visibility.Equals(ViewStates.Visible))
                        {
                            edtReconfirmOdometer.Text = string.Empty;
                        }
                    });
                    break;

                case LNGControllerResult.ResultCode.Decision:

                    // The owner is compared with the enum member's name as a string. Only the Trip
                    // owner gets a yes/no popup; any other owner gets the inline message and an
                    // error sound.
                    if (result.Owner == TripOwner.Trip.ToString())
                    {
                        // Choosing Yes sends InitiateTrip with the entered reading, and the
                        // activity finishes only if that call returns Complete.
                        ShowPopupYesNo(Convert.ToString(result.Data), null, async (s, ev) =>
                        {
                            // Initiate trip
                            result = await GetController().ProcessUserEvent((int)currentTripView, (int)TripActions.InitiateTrip, etodometer.Text);

                            // Check if trip is initiated, finish current activity
                            if (result.Result == LNGControllerResult.ResultCode.Complete)
                            {
                                // This cast requires Data to hold an actionResultCode for a
                                // Complete result.
                                Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
                            }
                        });
                    }
                    else
                    {
                        CommonBase.playRumble(CommonBase.Sound.Error);

                        // The message stays visible until the first reading is edited, because
                        // etBarometer_TextChanged hides it again.
                        FindViewById<TextView>(Resource.Id.txtNoConfimRspOdometer).Visibility = ViewStates.Visible;
                        FindViewById<TextView>(Resource.Id.txtNoConfimRspOdometer).SetText(Convert.ToString(result.Data), TextView.BufferType.Normal);
                    }
                    break;

                case LNGControllerResult.ResultCode.Complete:

                    if (result.Owner == TripOwner.Trip.ToString())
                    {
                        // Choosing Yes sends the Default action with the reading. The answer to
                        // that call is stored in result, and this method does not act on it.
                        ShowPopupYesNo(Convert.ToString(result.Data), null, async (s, ev) =>
                        {
                            // Prompt to Deliver Cylinders
                            result = await GetController().ProcessUserEvent((int)currentTripView, (int)TripActions.Default, etodometer.Text);
                        });
                    }
                    else if (result.Owner == TripOwner.TripDelivery.ToString())
                    {
                        // The activity finishes with TripDeliveryView only after the user
                        // dismisses the popup.
                        ShowPopupOk(Convert.ToString(result.Data), (s, ev) =>
                        {
                            // Send back ActionResultCode, Redirect to next activity
                            Finish(ProcessFlowConstants.actionResultCode.TripDeliveryView, null);
                        });
                    }
                    else if (result.Owner == TripOwner.CommonView.ToString())
                    {
                        // Send back ActionResultCode, Redirect to next activity
                        Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
                    }
                    else if (result.Owner == TripOwner.EndOdometer.ToString() || result.Owner == TripOwner.ScheduleTrip.ToString())
                    {
                        // A message, not a code: the end reading is not above the begin reading,
                        // or not all deliveries were uploaded. Shown as an error, and the driver
                        // enters the reading again.
                        goto case LNGControllerResult.ResultCode.Error;
                    }
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Each change also restores the normal text box background of the field that raised the
        /// event.
        /// </summary>
        private void etBarometer_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText barometerText = (EditText)sender;
            barometerText.SetBackgroundResource(Resource.Drawable.LIMA_NG_TextBox);
            FindViewById<TextView>(Resource.Id.txtNoConfimRspOdometer).Visibility = ViewStates.Invisible;
        }
        /// <summary>
        /// The empty override leaves the user no back navigation from this screen; the activity
        /// ends only through ProcessResult calling Finish.
        /// </summary>
        public override void OnBackPressed()
        {
            //Disables the back navigation 
        }
        #endregion EVENTS
    }
}
