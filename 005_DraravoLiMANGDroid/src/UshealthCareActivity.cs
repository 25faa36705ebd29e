/*
 * Shows a healthcare check form and, on submit, gathers its answers into a dictionary keyed by
 * field label that it hands to the trip controller. The screen closes only when the controller
 * reports the check finished. OnCreate binds the views, pre-fills the date with today and wires
 * the calendar picker. BtnSubmit_Click uses CheckHealthCareFilled to decide whether to collect
 * anything at all. A back press sends a separate close event and finishes with whatever code the
 * controller returns. Each handler logs exceptions instead of letting them escape.
 */
using Android.App;
using Android.Content.PM;
using Draravo.LiMA_NG.Common;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Locations;
using Draravo.LiMA_NG.Integration;
using Serilog;
using Draravo.LiMA_NG.Business;
using Java.Lang;
using System.Collections.Generic;
using Android.Gms.Location;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using Android.Text;
using System.Globalization;
using System;
using static Draravo.LiMA_NG.TripDeliveryController;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "UshealthCareActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UshealthCareActivity : LNGActivity
    {
        #region UI Elements
        /// <summary>
        /// The label TextViews are read at submit time and used as dictionary keys, so the layout's
        /// label text becomes the key the controller receives.
        /// </summary>
        TextView txtPrescribedSetting;
        CheckBox cbPrescribedSettingNo;
        CheckBox cbPrescribedSettingNA;
        CheckBox cbPrescribedSettingYes;
        TextView txtEquipmentFlowCheck;
        EditText etEquipmentFlowCheckValue;
        TextView txtHomeCareSaftey;
        CheckBox cbHomeCareSafteyNA;
        CheckBox cbHomeCareSafteyNo;
        CheckBox cbHomeCareSafteyYes;
        EditText etDate;
        TextView tvAddress;
        EditText etAddressValue;
        TextView tvPatientRelationship;
        EditText etPatientRelationship;
        EditText etComment;
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.us_healthcare_form);
				// The null last argument is passed unchanged to the base activity's menu setup.
				InitializeBurgerMenu(Resource.Id.layout_Burgermenu_include,
					Resource.Id.include_toolbar_hamburger,
					Resource.Id.clickable_view_hamburger,
					null);
				txtPrescribedSetting = FindViewById<TextView>(Resource.Id.txtPrescribedSetting);
                cbPrescribedSettingNo = FindViewById<CheckBox>(Resource.Id.cbPrescribedSettingNo);
                cbPrescribedSettingYes = FindViewById<CheckBox>(Resource.Id.cbPrescribedSettingYes);
                cbPrescribedSettingNA = FindViewById<CheckBox>(Resource.Id.cbPrescribedSettingNA);
                txtEquipmentFlowCheck = FindViewById<TextView>(Resource.Id.txtEquipmentFlowCheck);
                etEquipmentFlowCheckValue = FindViewById<EditText>(Resource.Id.etEquipmentFlowCheckValue);
                txtHomeCareSaftey = FindViewById<TextView>(Resource.Id.txtHomeCareSaftey);
                cbHomeCareSafteyNo = FindViewById<CheckBox>(Resource.Id.cbHomeCareSafteyNo);
                cbHomeCareSafteyYes = FindViewById<CheckBox>(Resource.Id.cbHomeCareSafteyYes);
                cbHomeCareSafteyNA = FindViewById<CheckBox>(Resource.Id.cbHomeCareSafteyNA);
                etDate = FindViewById<EditText>(Resource.Id.etDate);
                tvAddress = FindViewById<TextView>(Resource.Id.tvAddress);
                etAddressValue = FindViewById<EditText>(Resource.Id.etAddressValue);
                tvPatientRelationship = FindViewById<TextView>(Resource.Id.tvPatientRelationship);
                etPatientRelationship = FindViewById<EditText>(Resource.Id.etPatientRelationship);
                etComment = FindViewById<EditText>(Resource.Id.etComment);
                ImageButton imgCalender = FindViewById<ImageButton>(Resource.Id.imgCalender);
                var btnNext = FindViewById<Button>(Resource.Id.btnSubmit);
                btnNext.Click += BtnSubmit_Click;

                etDate.Clickable = true;
                // The date starts as today, so the date entry always has text unless the user
                // clears it.
                etDate.Text = GetDateInCurrentStringFormat(DateTime.Now.Date);

                // Picking a date in the fragment overwrites the field through the same formatter,
                // so typed and picked dates share one format.
                imgCalender.Click += ((sender, e) =>
                {
                    DatePickerFragment.NewInstance(delegate (DateTime time)
                    {
                        try
                        {
                            etDate.Text = GetDateInCurrentStringFormat(time);
                        }
                        catch (System.Exception ex)
                        {
                            NGLog.Logger().Error(ex, "Exception");

                        }
                    })
                .Show(FragmentManager, DatePickerFragment.TAG);
                });


            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Pads single-digit day and month for the two common short patterns. Under M/d/yyyy, month
        /// 3 day 5 gives 03/05/yyyy instead of 3/5/yyyy. Any other culture pattern is used
        /// unchanged.
        /// </summary>
        private string GetDateInCurrentStringFormat(DateTime datetime)
        {
            string formatStr = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            if (formatStr == "M/d/yyyy")
            {
                formatStr = "MM/dd/yyyy";
            }
            if (formatStr == "d/M/yyyy")
            {
                formatStr = "dd/MM/yyyy";
            }
            // Formatting with the invariant culture renders each slash in the pattern as a literal
            // slash, whatever separator the device culture uses.
            return datetime.ToString(formatStr, CultureInfo.InvariantCulture);
        }

        async void BtnSubmit_Click(object sender, EventArgs e)
        {
            try
            {
            // The dictionary is sent to the controller even when the form is empty, so an
            // untouched form submits an empty dictionary.
            Dictionary<string, string> HealthcareData = new Dictionary<string, string>();
            // Only collect the form data when something has been filled in
            if (CheckHealthCareFilled())
            {
                if (cbPrescribedSettingNo.Checked || cbPrescribedSettingNA.Checked || cbPrescribedSettingYes.Checked)
                {
                    // When several boxes in a group are checked, the first true test wins in the
                    // order No, NA, Yes. The Yes answer is stored as the strPerScribedSetting
                    // resource text. The empty-string fallback is never reached because the
                    // enclosing condition requires a checked box.
                    HealthcareData.Add(txtPrescribedSetting.Text, cbPrescribedSettingNo.Checked ? Resources.GetString(Resource.String.strno) :
                        cbPrescribedSettingNA.Checked ? Resources.GetString(Resource.String.strNA) :
                        cbPrescribedSettingYes.Checked ? Resources.GetString(Resource.String.strPerScribedSetting) : string.Empty);
                }

                if (!string.IsNullOrWhiteSpace(etEquipmentFlowCheckValue.Text))
                {
                    HealthcareData.Add(txtEquipmentFlowCheck.Text, etEquipmentFlowCheckValue.Text);
                }

                if (cbHomeCareSafteyNo.Checked || cbHomeCareSafteyNA.Checked || cbHomeCareSafteyYes.Checked)
                {
                    HealthcareData.Add(txtHomeCareSaftey.Text, cbHomeCareSafteyNo.Checked ? Resources.GetString(Resource.String.strno) :
                        cbHomeCareSafteyNA.Checked ? Resources.GetString(Resource.String.strNA) :
                        cbHomeCareSafteyYes.Checked ? Resources.GetString(Resource.String.strPerScribedSetting) : string.Empty);
                }
                // The date is added only inside the filled block. A form whose only content is the
                // pre-filled date therefore sends no date.
                if (!string.IsNullOrWhiteSpace(etDate.Text))
                {
                    HealthcareData.Add(Resources.GetString(Resource.String.spln_date), etDate.Text);
                }
                if (!string.IsNullOrWhiteSpace(etAddressValue.Text))
                {
                    HealthcareData.Add(tvAddress.Text, etAddressValue.Text);
                }
                if (!string.IsNullOrWhiteSpace(etPatientRelationship.Text))
                {
                    HealthcareData.Add(tvPatientRelationship.Text, etPatientRelationship.Text);
                }
                if (!string.IsNullOrWhiteSpace(etComment.Text))
                {
                    HealthcareData.Add(Resources.GetString(Resource.String.cwt_comment), etComment.Text);
                }
            }


            // The controller's result decides what happens next. Any code other than CheckFinished
            // leaves the activity open for further edits.
            LNGControllerResult result = await this.GetController().ProcessUserEvent((int)LNGController.ControllerIDConstants.TripController, (int)TripDeliveryController.EventConstants.USHealthCareFormFlow, HealthcareData);

            // Process result
            if (result.Result == LNGControllerResult.ResultCode.CheckFinished)
            {
                // result.Data is cast directly to actionResultCode, so the controller must return
                // that enum type for CheckFinished.
                Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
            }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public async override void OnBackPressed()
        {
            try
            {
                // Back sends the close-popup event with no data and finishes with the returned
                // code without checking the result code, unlike submit.
                var Controllerresult = await this.GetController().ProcessUserEvent((int)LNGController.ControllerIDConstants.TripController, (Int32)TripDeliveryController.USHEALTHCAREFORMPOPUPCLOSE, null);
                Finish((ProcessFlowConstants.actionResultCode)Controllerresult.Data, null);
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Returns true as soon as any answer exists. The date field is not among the checks, so
        /// the pre-filled date alone does not count as filled.
        /// </summary>
        private bool CheckHealthCareFilled()
        {
            if (cbPrescribedSettingNo.Checked || cbPrescribedSettingNA.Checked || cbPrescribedSettingYes.Checked)
            {
                return true;
            }
            if (!string.IsNullOrWhiteSpace(etEquipmentFlowCheckValue.Text))
            {
                return true;
            }
            if (cbHomeCareSafteyNo.Checked || cbHomeCareSafteyNA.Checked || cbHomeCareSafteyYes.Checked)
            {
                return true;
            }

            if (!string.IsNullOrWhiteSpace(etAddressValue.Text))
            {
                return true;
            }
            if (!string.IsNullOrWhiteSpace(etPatientRelationship.Text))
            {
                return true;
            }
            if (!string.IsNullOrWhiteSpace(etComment.Text))
            {
                return true;
            }
            return false;
        }
    }
}
