/*
 * NewInstance builds the dialog with the non-ICC lines already on the screen. OnCreateView wires
 * the fields and buttons, and all the work happens in Submit when the create button is pressed.
 * Submit checks the fields, asks the controller to validate, and registers an unknown material
 * when that is allowed. It then hands the line to the hosting activity through DisplayData and
 * closes with the material number. Every failure stops Submit, sounds an error and shows a message
 * under one field, and that message clears as soon as the field is edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Dialog of the cross dock processing screen for keying a non-ICC material and its quantity
    /// by hand. The material is checked as a scanned one is (CrossDockController); a known
    /// material, or an unknown one where unknown product codes are allowed, is added to the
    /// non-ICC list, where a material already listed gets the quantity added to it.
    /// </summary>
    public class CrossDockNICCManualAddFragment : LNGFragment
    {
        private readonly CrossDockController controller = new CrossDockController();
        private List<CrossDockProcessingLineItem> listedMaterials;
        private EditText txtMaterial, txtQuantity;
        private TextView errorMaterial, errorQuantity;

        public static CrossDockNICCManualAddFragment NewInstance(Bundle bundle, List<CrossDockProcessingLineItem> nonIccItems)
        {
            // A null list becomes an empty one, so the description lookup in Submit always has a
            // list to search.
            return new CrossDockNICCManualAddFragment { Arguments = bundle, listedMaterials = nonIccItems ?? new List<CrossDockProcessingLineItem>() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.manualMaterialNo, container, false);
            try
            {
                txtMaterial = view.FindViewById<EditText>(Resource.Id.txtMaterialNo);
                txtQuantity = view.FindViewById<EditText>(Resource.Id.txtQuantity);
                errorMaterial = view.FindViewById<TextView>(Resource.Id.errorMaterialNumber);
                errorQuantity = view.FindViewById<TextView>(Resource.Id.errorQuantity);
                // Invisible rather than Gone keeps the messages' space, so the dialog does not
                // change size when an error appears.
                errorMaterial.Visibility = ViewStates.Invisible;
                errorQuantity.Visibility = ViewStates.Invisible;
                txtQuantity.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
                // Quantities take at most three decimals: "2.125" is accepted, but typing that
                // would make "2.1255" is refused.
                txtQuantity.SetFilters(new Android.Text.IInputFilter[] { new DecimalFilter(3) });
                txtMaterial.TextChanged += (s, e) => errorMaterial.Visibility = ViewStates.Invisible;
                txtQuantity.TextChanged += (s, e) => errorQuantity.Visibility = ViewStates.Invisible;
                view.FindViewById<Button>(Resource.Id.btnCreateMaterial).Click += (s, e) => Submit();
                // Closing passes null as the result, where a successful add passes the material
                // number.
                view.FindViewById<ImageButton>(Resource.Id.btnCloseDialog).Click += (s, e) => Finish(null);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        private void Submit()
        {
            // The typed text is trimmed and upper-cased before it is checked or listed, so " m123
            // " becomes "M123".
            string materialNumber = txtMaterial.Text.Trim().ToUpper();
            string quantity = txtQuantity.Text.Trim();
            // The material is checked first, so when both fields are empty only the material error
            // shows.
            if (string.IsNullOrEmpty(materialNumber))
            {
                ShowError(errorMaterial, Resources.GetString(Resource.String.PleaseEnterMaterialNumber));
                return;
            }
            if (string.IsNullOrEmpty(quantity))
            {
                ShowError(errorQuantity, Resources.GetString(Resource.String.QuantityGreatherThanZero));
                return;
            }

            string[] description;
            try
            {
                // Any exception from validation stops the add, and its own message is shown under
                // the quantity field.
                description = controller.ValidateNICCMaterial(materialNumber, quantity);
            }
            catch (Exception ex)
            {
                ShowError(errorQuantity, ex.Message);
                return;
            }
            // A null result, or a first entry of "UNKNOWN", counts as an unknown material.
            bool known = description != null && description[0] != "UNKNOWN";
            if (!known && !controller.AllowUnknownProdCodes())
            {
                ShowError(errorMaterial, Resources.GetString(Resource.String.invalidMatNo));
                return;
            }
            if (!known)
            {
                // An unknown material that is allowed through is registered before it is added to
                // the list.
                controller.InsertUnknownMaterial(materialNumber, 0);
            }

            // A material already listed keeps its listed description.
            string listedDescription = listedMaterials.FirstOrDefault(item => string.Equals(item.MaterialNumber, materialNumber, StringComparison.OrdinalIgnoreCase))?.MaterialDesc;
            ((CrossDockProcessingActivity)Activity).DisplayData(null, materialNumber, listedDescription ?? (known ? description[0] : "UNKNOWN"), quantity, false);
            // The dialog closes only after DisplayData has added the line. The host activity must
            // be a CrossDockProcessingActivity for that cast to succeed.
            Finish(materialNumber);
        }

        private void ShowError(TextView error, string message)
        {
            // Every error plays the same error sound before its message shows.
            CommonBase.playRumble(CommonBase.Sound.Error);
            error.Text = message;
            error.Visibility = ViewStates.Visible;
        }
    }
}
