/*
 * Lets the user pick a country from a spinner and fills a device-ID field whose value depends on
 * the chosen country's backend type. OnCreate inflates the layout, looks up the views, then awaits
 * the controller's interaction data to fill the spinner and preselect the last country. Choosing a
 * real entry (any position above 0) derives and locks the device ID, while position 0 clears and
 * unlocks it. Submit builds a CountrySelectionDataPack from the selection and the ID, validates it
 * with the controller, and only sends the Submit event when validation succeeds. Back either asks
 * before cancelling or completes, depending on whether a country is already configured.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;

using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;

namespace Draravo.LiMA_NG.Droid
{
    [ActivityAttribute(Label = "CountrySelectActivity", ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    public class CountrySelectActivity : LNGActivity
    {
        private Spinner spinner;
        /// <summary>
        /// Bold font loaded once per activity instance and applied to the labels and buttons in
        /// InitializeLayout.
        /// </summary>
        readonly Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        private CountrySelectionSpinAdapter adapter;
        private TextView deviceIdTxt;
        private EditText etDeviceId;
        private TextView etDeviceIdErrTxt;
        /// <summary>
        /// Returns 0 for the view ID used for user events.
        /// </summary>
        public override int UserEventViewID { get { return 0; } }

        public override void OnBackPressed()
        {
            // Until a country has been configured, leaving needs a yes/no confirmation and ends
            // with a cancel result; once configured, back just finishes as complete.
            if(!ConfigurationController.CountryConfigured)
            {
                ShowPopupYesNo(Resource.String.ConfirmClose, (s,e)=>
                {
                    Finish(ProcessFlowConstants.actionResultCode.ACTION_CANCEL);
                },null);
            }
            else
            {
                Finish(ProcessFlowConstants.actionResultCode.ACTION_COMPLETE);
            }
        }

        /// <summary>
        /// async void, so any exception thrown after the await is caught and logged here rather
        /// than reaching the caller.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                // The layout must be set before InitializeLayout looks up views, and spinner must
                // be assigned before PopulateCountrySelection uses it.
                SetContentView(Resource.Layout.Country);
                InitiliaseActionBar();
                InitializeLayout();
                await PopulateCountrySelection();
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private async System.Threading.Tasks.Task PopulateCountrySelection()
        {
            // The controller result is cast to a dictionary that must hold a "Countries" list of
            // system items and an int "LastCountry".
            Dictionary<string, object> countryData = await (System.Threading.Tasks.Task<Dictionary<string, object>>)GetController().GetInteractionData(null, 0, 0);
            adapter = new CountrySelectionSpinAdapter(this, Resource.Layout.CountryListItem, (IList<system>)countryData["Countries"]);
            adapter.SetDropDownViewResource(Resource.Layout.CountryListItem);
            spinner.Adapter = adapter;

            // LastCountry is 1-based here: a stored value of 3 selects spinner position 2.
            spinner.SetSelection((int)countryData["LastCountry"] - 1);
        }

        private void InitializeLayout()
        {
            spinner = FindViewById<Spinner>(Resource.Id.country_spinner); 

            Button btnSubmit = FindViewById<Button>(Resource.Id.deviceIdSubmitBtn);
            TextView selCountryTxt = FindViewById<TextView>(Resource.Id.selCountryTxt);
            Button btnExit = FindViewById<Button>(Resource.Id.cancel_btn);
            TextView closeLbl = FindViewById<TextView>(Resource.Id.closeLbl);
           
            etDeviceIdErrTxt = FindViewById<TextView>(Resource.Id.etDeviceIdErrTxt);
            deviceIdTxt = FindViewById<TextView>(Resource.Id.deviceIdTxt);
            etDeviceId = FindViewById<EditText>(Resource.Id.etDeviceId);
            Button btnDone = FindViewById<Button>(Resource.Id.deviceIdSubmitBtn);
            Button btnCancel = FindViewById<Button>(Resource.Id.cancel_btn);
            // Any edit to the device ID hides its error text and restores the normal underline.
            etDeviceId.TextChanged += DeviceIdEt_TextChanged;
            btnDone.Click += (s, e) =>
            {
                // The submit handler is run through SafeOnClick rather than attached directly.
                SafeOnClick(BtnSubmit_Click, s, e);
            } ;

            spinner.ItemSelected += Spinner_ItemSelected;

            deviceIdTxt.Typeface = closeLbl.Typeface = btnCancel.Typeface = selCountryTxt.Typeface = customFontTypeMed;
            btnSubmit.Typeface = customFontTypeMed;

        }
        private void DeviceIdEt_TextChanged(object sender, TextChangedEventArgs e)
        {
            etDeviceIdErrTxt.Visibility = ViewStates.Invisible;
            etDeviceId.SetBackgroundResource(Resource.Drawable.TextEditBlueLine);
        }

        private void InitiliaseActionBar()
        {
            var toolbar = FindViewById<Android.Widget.Toolbar>(Droid.Resource.Id.toolbar);
            SetActionBar(toolbar);
            ActionBar.SetDisplayShowTitleEnabled(false);
            ActionBar.SetDisplayUseLogoEnabled(true);
        }

        private async System.Threading.Tasks.Task BtnSubmit_Click(object sender, EventArgs e)
        {
            // Position 0 is treated as no choice, so the data pack gets a null country and
            // validation decides how to report it.
            CountrySelectionDataPack ccp = new CountrySelectionDataPack(spinner.SelectedItemPosition > 0 ? adapter.GetItem(spinner.SelectedItemPosition) : null, etDeviceId.Text);
            LNGControllerResult r = GetController().ValidateUserInput((int)CountryController.Views.CountrySelection,ccp);
            // Only a successful validation reaches ProcessUserEvent; a failed result goes straight
            // to ProcessControllerResult so the UI can show it.
            if (r.Result == LNGControllerResult.ResultCode.Success)
            {
                ProcessControllerResult(await GetController().ProcessUserEvent((int)CountryController.Views.CountrySelection,
                    (int)CountryController.UserEvents.Submit, ccp));            
            }
            else
            {
                ProcessControllerResult(r);
            }
        }

        private void Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Java.Lang.Object obj = this.spinner.GetItemAtPosition(e.Position);
            if (e.Position > 0 && obj != null)
            {
                // The spinner hands back a Java wrapper; its Instance property is read by
                // reflection to get the underlying system item.
                system countryItem = obj.GetType().GetProperty("Instance").GetValue(obj) as system;
                BackendType backendType = new BackendType(countryItem.type);
                string deviceId = HardwareAbstractionManager.DeviceID;
                switch (backendType.TypeOfBackend)
                {
                    case BackendType.BackendTypes.DECOS:
                    case BackendType.BackendTypes.LIMA:
                    case BackendType.BackendTypes.VERCELLI:
                    case BackendType.BackendTypes.BACKEMD_NIPP_INTOUCH:
                    case BackendType.BackendTypes.BACKEND_NIPP_IMPRESS:
                        etDeviceId.Text = deviceId;
                        SetDeviceIDField();
                        break;
                    case BackendType.BackendTypes.LOCATRONIC:
                        // The hardware ID is parsed as hexadecimal and only the last 10 decimal
                        // digits are kept, e.g. "FFFFFFFFFF" becomes 1099511627775 and then
                        // "9511627775".
                        string costID = Convert.ToInt64(deviceId, 16).ToString();
                        etDeviceId.Text = costID.Substring(costID.Length - 10);
                        SetDeviceIDField();
                        break;
                    default:
                        // Any backend type not listed stops the selection with an exception that
                        // carries the unexpected type value.
                        throw new InvalidOperationException(this.Resources.GetString(Resource.String.ExUnexpectedSwitchValue) + countryItem.type);
                }
            }
            else
            {
                EmptyDeviceId();
            }
        }
        /// <summary>
        /// A derived device ID is greyed out and disabled so it can't be edited.
        /// </summary>
        private void SetDeviceIDField()
        {
            etDeviceId.Enabled = false;
            etDeviceId.SetBackgroundColor(Color.LightGray);
        }
        /// <summary>
        /// Resets the field to an empty, editable state with its hint and small-edit background.
        /// </summary>
        private void EmptyDeviceId()
        {
            etDeviceId.Text = string.Empty;
            etDeviceId.Hint = GetString(Resource.String.DeviceId);
            etDeviceId.SetBackgroundColor(Color.White);
            etDeviceId.SetBackgroundResource(Resource.Drawable.TextEditExtraSmall);
            etDeviceId.Enabled = true;
        }
    }
}
