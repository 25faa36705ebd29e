/*
 * Handles the add-material step for a single delivery. NewInstance builds the fragment from the
 * shared AddMaterialInfo singleton and flags it as single-delivery. AssignDeliveryDetails fills
 * the header from the static SingleDeliveryProcessing.deliveryModel. On submit, the material
 * number and both quantity texts go to the hosting SingleDeliveryProcessing activity for
 * validation. The result's Owner string then chooses which field shows the error, or, for a valid
 * material, clears the shared info and finishes with an AddMaterialResultPack. The host activity
 * must be a SingleDeliveryProcessing, because ProcessSaveMaterial casts to it; any other host
 * throws, and Submit_Click catches and logs that.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using System;
using System.Collections.Generic;
using static Draravo.LiMA_NG.Common.CommonBase;

namespace Draravo.LiMA_NG.Droid
{
    public class AddSingleDeliveryMaterialFragment_NIPP : AddMaterialFragment
    {
        #region Attributes

        /// <summary>
        /// Result handed to Finish on success. Both quantities are the raw text of their fields,
        /// not parsed numbers, so an empty field arrives as an empty string.
        /// </summary>
        public struct AddMaterialResultPack
        {
            public string Material { get; set; }
            public string supplyQuantity { get; set; }
            public string returnQuantity { get; set; }
        }

        #endregion Attributes

        #region Methods

        /// <summary>
        /// A failure is logged rather than thrown. If the constructor fails, null is returned; if a
        /// later assignment fails, a partly set-up instance is returned.
        /// </summary>
        public static AddSingleDeliveryMaterialFragment_NIPP NewInstance(Bundle bundle)
        {
            AddSingleDeliveryMaterialFragment_NIPP fragment = null;
            try
            {
                fragment = new AddSingleDeliveryMaterialFragment_NIPP();
                fragment.addMaterialInfo = AddMaterialInfo.Instance;
                // Takes a snapshot of the singleton's material number when the fragment is
                // created; later changes to the singleton do not reach this field.
                fragment.addMaterialMaterialNumber = fragment.addMaterialInfo.MaterialNumber;
                fragment.isSingleDelivery = true;
                fragment.Arguments = bundle;
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
            }
            return fragment;
        }

        /// <summary>
        /// If deliveryModel or its customerInfo is null, the dereference throws and is logged, and
        /// both labels keep their previous text.
        /// </summary>
        protected override void AssignDeliveryDetails()
        {
            try
            {
                this.customerName.Text = SingleDeliveryProcessing.deliveryModel.customerInfo.name1;
                this.deliverynumber.Text = SingleDeliveryProcessing.deliveryModel.delivery_number;
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
            }
        }

        /// <summary>
        /// The handler does not check e.HasFocus, so both quantity fields are cleared when the
        /// material field gains focus and again when it loses it.
        /// </summary>
        protected override void MaterialNumber_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                //reset quantities on Material focus
                supplyQuantity.Text = string.Empty;
                returnQuantity.Text = string.Empty;
            }
            catch (Exception Err)
            {
                NGLog.Logger().Error(Err, "Exception");
            }
        }

        /// <summary>
        /// The finally block runs after a successful Finish too, so submit is always re-enabled,
        /// whether validation failed, nothing matched or an exception was caught.
        /// </summary>
        protected override void Submit_Click(object sender, EventArgs e)
        {
            try
            {
                this.ProcessSaveMaterial();
            }
            catch (Exception Err)
            {
                CommonBase.playRumble(Sound.Error);
                NGLog.Logger().Error(Err, "Exception");
            }
            finally
            {
                submit.Enabled = true;
            }
        }

        private void ProcessSaveMaterial()
        {
            // Kept disabled for the whole validation so a second tap cannot start a second save
            // while this one runs.
            this.submit.Enabled = false;
            var ret = ((SingleDeliveryProcessing)this.Activity).ValidateAddMaterialInput(
                materialNumber.Text,
                supplyQuantity.Text,
                returnQuantity.Text, 
                null);

            // If Data is not this dictionary type, resultPack is null and the first index below
            // throws; so does a missing "ErrorMsg" key. Submit_Click catches both and plays the
            // error rumble.
            Dictionary<string, object> resultPack = ret.Data as Dictionary<string, object>;

            // An Error result whose Owner matches none of the five branches shows nothing; the
            // user only sees the button come back.
            if (ret.Result == LNGControllerResult.ResultCode.Error)
            {
                if (ret.Owner == "SectionExpandMessage")
                {
                    ShowPopupOk(resultPack["ErrorMsg"] as string, null);
                }
                else if (ret.Owner == "MaterialNumber")
                {
                    materialNumberErrMsg.Visibility = ViewStates.Visible;
                    materialNumberErrMsg.Text = resultPack["ErrorMsg"] as string;
                    this.materialNumber.SetBackgroundResource(Resource.Drawable.borderoutline);
                    materialNumber.RequestFocus();
                }
                else if (ret.Owner == "SupplyQty")
                {
                    supplyQuantityErrMsg.Text = resultPack["ErrorMsg"] as string;
                    supplyQuantityErrMsg.Visibility = ViewStates.Visible;
                    this.supplyQuantity.SetBackgroundResource(Resource.Drawable.borderoutline);
                }
                else if (ret.Owner == "ReturnQty")
                {
                    returnQuantityErrMsg.Text = resultPack["ErrorMsg"] as string;
                    returnQuantityErrMsg.Visibility = ViewStates.Visible;
                    this.returnQuantity.SetBackgroundResource(Resource.Drawable.borderoutline);
                }
                else if (ret.Owner == "InvalidMaterial")
                {
                    // Unlike the "MaterialNumber" case, an invalid material also wipes the typed
                    // number before the error is shown and focus returns.
                    this.materialNumber.Text = string.Empty;
                    materialNumberErrMsg.Visibility = ViewStates.Visible;
                    materialNumberErrMsg.Text = resultPack["ErrorMsg"] as string;
                    this.materialNumber.SetBackgroundResource(Resource.Drawable.borderoutline);
                    materialNumber.RequestFocus();
                }
            }
            else if (ret.Result == LNGControllerResult.ResultCode.Ok)
            {
                // An Ok result with any other Owner leaves the fragment open and does nothing.
                if (ret.Owner == "ValidMaterial")
                {
                    // Clears the same singleton that NewInstance reads its material number from,
                    // before the result is returned.
                    AddMaterialInfo.Instance.ClearInfo();
                    // Material comes from the validator's "ValidMaterial" entry, not from the
                    // typed text, while the quantities are copied from the fields as typed.
                    AddMaterialResultPack dataValue = new AddMaterialResultPack
                    {
                        Material = resultPack["ValidMaterial"] as string,
                        supplyQuantity = this.supplyQuantity.Text,
                        returnQuantity = this.returnQuantity.Text
                    };
                    Finish(dataValue);
                }
            }
        }
        #endregion
    }
}
