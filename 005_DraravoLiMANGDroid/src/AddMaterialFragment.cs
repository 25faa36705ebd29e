/*
 * Lets the user add a material to a delivery through a form with a material number, supply and
 * return quantities and an optional batch number, and shows the customer and delivery number.
 * Validation and the actual adding are handed to the hosting activity. It is cast to
 * SingleDeliveryProcessing when isSingleDelivery is set and to TripDeliveryProcessing otherwise,
 * so the host must match that flag. Leaving the material-number field looks the material up and
 * sets the hard-good and batch flags that the quantity handlers then read. Submit validates
 * everything again, shows any error on the field named by the result's Owner, and on success
 * closes the form and adds the material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Business.DataObjects;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Model;
using static Draravo.LiMA_NG.Business.ConfigurationManager;
using static Draravo.LiMA_NG.Common.LNGUIManager;
using Product = Draravo.LiMA_NG.Business.DataObjects.Product;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Form fragment whose state comes from the shared AddMaterialInfo at creation and from the
    /// material lookup made when the number field loses focus.
    /// </summary>
    public class AddMaterialFragment : LNGFragment
    {
        /// <summary>
        /// The material type the controller reports for a material: 0 a cylinder, 1 a hard good;
        /// the other kinds follow.
        /// </summary>
        private enum MATERIALTYPE
        {
            Cylinder,
            HardGood,
            /// <summary>
            /// Members are compared with the controller's MaterialType by position: Domino is 2,
            /// Tank 3, Dewar 4 and Artifacts 5.
            /// </summary>
            Domino,
            Tank,
            Dewar,
            Artifacts
        }

        protected Button submit;
        protected ImageButton btnScan;
        /// <summary>
        /// Chooses which activity type every call casts base.Activity to; copied from
        /// AddMaterialInfo in NewInstance.
        /// </summary>
        protected bool isSingleDelivery;
        /// <summary>
        /// Set by the material lookup; when true, both quantity handlers also run the activity's
        /// decimal validation.
        /// </summary>
        protected bool isHardGoodMaterial;
        /// <summary>
        /// Set only in the lookup's general branch: true for any material type other than Cylinder,
        /// including values outside the enum.
        /// </summary>
        protected bool isNICCMaterial;
        /// <summary>
        /// Set by SupplyQuantity_TextChanged when the supply text fails a check, and cleared when
        /// it passes.
        /// </summary>
        protected bool isSupplyQuatityError = false;
        protected bool isReturnQuatityError = false;
        /// <summary>
        /// Material number preset through AddMaterialInfo; when it is non-empty and
        /// HideQuantityField is set, UpdateControl locks the field.
        /// </summary>
        protected string addMaterialMaterialNumber = string.Empty;
        protected AddMaterialInfo addMaterialInfo;
        protected TextView supplyQuantityLabel;
        protected TextView returnQuantityLabel;
        protected EditText materialNumber, supplyQuantity, returnQuantity, BatchNumber;
        protected TextView materialNumberErrMsg;
        protected TextView returnQuantityErrMsg;
        protected TextView supplyQuantityErrMsg;
        protected TextView customerName;
        protected TextView deliverynumber;
        protected TextView materialNumberDesc;
        protected TextView BatchNumberForNicc;
        protected TextView returnBatchNumberErrMsg;
        /// <summary>
        /// Becomes true only in Impress mode, from the lookup's "BatchEnalbled" value; touching the
        /// number field resets it. While true, a valid supply quantity shows the batch fields.
        /// </summary>
        private bool batchEnabledKey = false;

        /// <summary>
        /// Copies the preset number and delivery mode from the AddMaterialInfo singleton when the
        /// fragment is created, not when its view is built. On an exception the error is logged and
        /// the fragment is returned as far as it was built, which may be null.
        /// </summary>
        public static AddMaterialFragment NewInstance(Bundle bundle)
        {
            AddMaterialFragment fragment = null;
            try
            {
                fragment = new AddMaterialFragment();
                fragment.addMaterialInfo = AddMaterialInfo.Instance;
                fragment.addMaterialMaterialNumber = fragment.addMaterialInfo.MaterialNumber;
                fragment.isSingleDelivery = fragment.addMaterialInfo.IsSingleDelivery;
                fragment.Arguments = bundle;
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return fragment;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = null;
            try
            {
                // The view and every field are looked up here, and the handlers below depend on
                // all of them being non-null.
                v = inflater.Inflate(Resource.Layout.AddMaterial, container, false);
                materialNumber = v.FindViewById<EditText>(Resource.Id.MaterialNumber);
                materialNumberDesc = v.FindViewById<TextView>(Resource.Id.MaterialNumberDesc);
                materialNumberErrMsg = v.FindViewById<TextView>(Resource.Id.MaterialNumberErrMsg);
                supplyQuantity = v.FindViewById<EditText>(Resource.Id.supply_input);
                supplyQuantityErrMsg = v.FindViewById<TextView>(Resource.Id.supply_errMsg);
                supplyQuantityLabel = v.FindViewById<TextView>(Resource.Id.supply_label);
                returnQuantity = v.FindViewById<EditText>(Resource.Id.return_input);
                returnQuantityErrMsg = v.FindViewById<TextView>(Resource.Id.return_errMsg);
                returnQuantityLabel = v.FindViewById<TextView>(Resource.Id.return_label);
                BatchNumberForNicc = v.FindViewById<TextView>(Resource.Id.BatchNumberForNicc);
                BatchNumber = v.FindViewById<EditText>(Resource.Id.batchNumber);
                returnBatchNumberErrMsg = v.FindViewById<TextView>(Resource.Id.batchNumberErrMsg);
                // Batch fields start hidden; only SupplyQuantity_TextChanged shows them again, and
                // only after a lookup has set batchEnabledKey.
                BatchNumberForNicc.Visibility = BatchNumber.Visibility = returnBatchNumberErrMsg.Visibility = ViewStates.Gone;
                btnScan = v.FindViewById<ImageButton>(Resource.Id.btnScan);
                btnScan.Click += (s, e) => Scan();
                // When CommonBase.isAddMaterialCalled is set, the scan button is always hidden.
                // Otherwise it is shown only if the scanner has a UI. Invisible keeps the button's
                // layout space.
                if (!CommonBase.isAddMaterialCalled)
                {
                    btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                    
                }
                else
                {
                    btnScan.Visibility = ViewStates.Invisible;
                }

                customerName = v.FindViewById<TextView>(Resource.Id.customer_ship_to);
                deliverynumber = v.FindViewById<TextView>(Resource.Id.delivery_number);
                // Needs customerName and deliverynumber, which are looked up just above.
                AssignDeliveryDetails();

                // The text is set before the TextChanged handler is attached below, so this preset
                // value is neither uppercased nor used to reset the quantity boxes.
                materialNumber.Text = addMaterialMaterialNumber;

                v.FindViewById<ImageButton>(Resource.Id.btnClose).Click += (s, e) => Finish();

                materialNumber.Touch += MaterialNumber_Touch;
                materialNumber.TextChanged += MaterialNumber_TextChanged;
                materialNumber.FocusChange += MaterialNumber_FocusChange;
                BatchNumber.FocusChange += BatchNumber_FocusChange;
                supplyQuantity.TextChanged += SupplyQuantity_TextChanged;
                returnQuantity.TextChanged += ReturnQuantity_TextChanged;
                submit = v.FindViewById<Button>(Resource.Id.submit);
                submit.Click += Submit_Click;
                // Runs last because it may hide views, lock the number field and hide btnScan,
                // overriding the visibility chosen above.
                UpdateControl();
            }
            catch (Exception ex)
            {
                // On failure the partly wired view, or null, is still returned.
                NGLog.Logger().Error(ex, "Exception");
            }
            return v;
        }

        private void BatchNumber_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Any focus change on the batch field, gaining or losing, hides the batch error left
            // by Submit_Click.
            returnBatchNumberErrMsg.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// add material number touch event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MaterialNumber_Touch(object sender, View.TouchEventArgs e)
        {
            // Starts a fresh entry: clearing batchEnabledKey keeps the batch fields hidden until a
            // new lookup enables them again.
            materialNumber.RequestFocusFromTouch();
            materialNumber.Focusable = true;
            batchEnabledKey = false;
            BatchNumber.Visibility = BatchNumberForNicc.Visibility = ViewStates.Gone;
            // The flag passed to the keyboard is true only when the configured value is exactly
            // "Num"; a missing key gives "" and so false.
            bool alphaEnabled = ConfigurationManager.Instance.GetKeyAsStringOrDefault("EnterCylinder\\ProdCodeType", "") == "Num";
            LNGUIManager.Instance.ShowSoftKeyboard(materialNumber, alphaEnabled, false, false);
        }

        /// <summary>
        /// Chooses which quantity inputs are shown from the delivery and AddMaterialInfo. For STO
        /// deliveries, type "ts" keeps only supply and any other type keeps only return. Type "cr"
        /// hides supply whether or not it is STO. Only the input boxes are hidden in these cases,
        /// and the labels stay.
        /// </summary>
        private void UpdateControl()
        {
            if (addMaterialInfo.Delivery.IsSTO)
            {
                if (addMaterialInfo.Delivery.delivery_type == "ts")
                {
                    returnQuantity.Visibility = ViewStates.Gone;
                }
                else
                {
                    supplyQuantity.Visibility = ViewStates.Gone;
                }
            }

            if (addMaterialInfo.Delivery.delivery_type == "cr")
            {
                supplyQuantity.Visibility = ViewStates.Gone;
            }

            // In hide-quantity mode, only one quantity with its label stays: return when IsReturn
            // is set, otherwise supply.
            if (addMaterialInfo.HideQuantityField)
            {
                if (!string.IsNullOrEmpty(addMaterialMaterialNumber))
                {
                    materialNumber.Enabled = false;
                    // Fixed background colour marking the locked field; MaterialNumber_TextChanged
                    // never re-enables this field.
                    materialNumber.SetBackgroundColor(new Android.Graphics.Color(228, 236, 238));
                    btnScan.Visibility = ViewStates.Invisible;
                }

                if (addMaterialInfo.IsReturn)
                {
                    supplyQuantityLabel.Visibility = ViewStates.Gone;
                    supplyQuantity.Visibility = ViewStates.Gone;
                }
                else
                {
                    returnQuantityLabel.Visibility = ViewStates.Gone;
                    returnQuantity.Visibility = ViewStates.Gone;
                }
            }

            // For NIPP back ends, decimal entry is allowed in single delivery when group 1 of the
            // activity's list is expanded. A later lookup replaces these input types.
            if (ConfigurationController.ConfiguredBackendType.IsNIPP)
            {
                // The cast happens only when IsSingleDelivery is true, because && stops evaluating
                // when that check is false.
                if(addMaterialInfo.IsSingleDelivery && ((SingleDeliveryProcessing)Activity).expListView.IsGroupExpanded(1))
                {
                    supplyQuantity.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    returnQuantity.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                }
               
            }
        }

        /// <summary>
        /// Single delivery reads the static SingleDeliveryProcessing.deliveryModel, while trip
        /// delivery reads the hosting activity's tripDelivery. On an exception the text views keep
        /// their layout defaults.
        /// </summary>
        protected virtual void AssignDeliveryDetails()
        {
            try
            {
                if (isSingleDelivery)
                {
                    customerName.Text = SingleDeliveryProcessing.deliveryModel.customerInfo.name1;
                    deliverynumber.Text = SingleDeliveryProcessing.deliveryModel.delivery_number;
                }
                else
                {
                    customerName.Text = ((TripDeliveryProcessing)base.Activity).tripDelivery.customerInfo.name1;
                    deliverynumber.Text = ((TripDeliveryProcessing)base.Activity).tripDelivery.delivery_number;
                }
            }
            catch (System.Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        // return quantity text change handler
        private void ReturnQuantity_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The upper limit is checked first for every material type. For example, "100000" or
            // "99999.5" parse above 99999 and raise the error. Text that does not parse skips this
            // check.
            if (!string.IsNullOrEmpty(returnQuantity.Text) && float.TryParse(returnQuantity.Text, out float returnQty) && returnQty > 99999f)
            {
                ShowError(GetString(Resource.String.MixInput_MaxQty4sigDig), returnQuantityErrMsg, returnQuantity);
                isReturnQuatityError = true;
            }
            /* do the quantity validation for hardgoods only */
            else if (isHardGoodMaterial)
            {
                LNGControllerResult result = null;
                if (isSingleDelivery)
                {
                    result = ((SingleDeliveryProcessing)base.Activity).ValidateDecimalQuantity(returnQuantity.Text, false);
                }
                else
                {
                    result = ((TripDeliveryProcessing)base.Activity).ValidateDecimalQuantity(returnQuantity.Text, false);
                }

                if (result.Result == LNGControllerResult.ResultCode.Invalid)
                {
                    Dictionary<string, object> responseData = result.Data as Dictionary<string, object>;
                    ShowError(responseData["ErrorMsg"] as string, returnQuantityErrMsg, returnQuantity);
                    isReturnQuatityError = true;
                }
                else
                {
                    isReturnQuatityError = false;
                    returnQuantityErrMsg.Text = string.Empty;
                    returnQuantityErrMsg.Visibility = ViewStates.Invisible;
                    returnQuantity.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector);
                }
            }
            else
            {
                // Non-hard-goods have no further check here, so any text within the limit clears
                // the error, and empty text does too.
                isReturnQuatityError = false;
                returnQuantityErrMsg.Text = string.Empty;
                returnQuantityErrMsg.Visibility = ViewStates.Invisible;
                returnQuantity.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector);
            }
        }

        /// <summary>
        /// Plays the error sound, shows the message, gives the box the error background and moves
        /// focus to it. Because it runs on each keystroke that fails, focus returns to the box each
        /// time.
        /// </summary>
        private void ShowError(string msg, TextView errorView, EditText errorBox)
        {
            CommonBase.playRumble(CommonBase.Sound.ERROR);
            errorView.Text = msg;
            errorView.Visibility = ViewStates.Visible;
            errorBox.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error);
            errorBox.RequestFocus();
        }

        // supply quantity text change handler
        private void SupplyQuantity_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the return handler, empty supply text does not clear the supply error. It
            // hides and empties the batch number and returns.
            if (!string.IsNullOrEmpty(supplyQuantity.Text))
            {
                if (float.TryParse(supplyQuantity.Text, out float supplyQty) && supplyQty > 99999f)
                {
                    ShowError(GetString(Resource.String.MixInput_MaxQty4sigDig), supplyQuantityErrMsg, supplyQuantity);
                    isSupplyQuatityError = true;
                    return;
                }
            }
            else
            {
                BatchNumber.Visibility = BatchNumberForNicc.Visibility = ViewStates.Gone;
                BatchNumber.Text = string.Empty;
                return;
            }
            /* do the quantity validation for hardgoods only */
            if (isHardGoodMaterial)
            {
                LNGControllerResult result = null;
                if (isSingleDelivery)
                {
                    result = ((SingleDeliveryProcessing)base.Activity).ValidateDecimalQuantity(supplyQuantity.Text, false);
                }
                else
                {
                    result = ((TripDeliveryProcessing)base.Activity).ValidateDecimalQuantity(supplyQuantity.Text, false);
                }

                if (result.Result == LNGControllerResult.ResultCode.Invalid)
                {
                    Dictionary<string, object> responseData = result.Data as Dictionary<string, object>;
                    ShowError(responseData["ErrorMsg"] as string, supplyQuantityErrMsg, supplyQuantity);
                    isSupplyQuatityError = true;
                    return;
                }
            }

            // Batch fields appear only after the supply passes every check. For example, with a
            // batch-enabled material, typing "5" shows them and deleting it hides and clears them.
            if (batchEnabledKey)
            {
                BatchNumber.Visibility = ViewStates.Visible;
                BatchNumberForNicc.Visibility = ViewStates.Visible;
            }
            isSupplyQuatityError = false;
            supplyQuantityErrMsg.Text = string.Empty;
            supplyQuantityErrMsg.Visibility = ViewStates.Invisible;
            supplyQuantity.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector);
        }

        /// <summary>
        /// focus change event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void MaterialNumber_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            supplyQuantity.Text = string.Empty;
            returnQuantity.Text = string.Empty;
            try
            {
                if (!(e.HasFocus) && !string.IsNullOrEmpty(materialNumber.Text))
                {
                    LNGControllerResult result;
                    if (isSingleDelivery)
                    {
                        result = ((SingleDeliveryProcessing)base.Activity).CheckForValidMaterialNumber(materialNumber.Text);
                    }
                    else
                    {
                        result = ((TripDeliveryProcessing)base.Activity).CheckForValidMaterialNumber(materialNumber.Text);
                    }

                    Dictionary<string, object> responseData = result.Data as Dictionary<string, object>;

                    // Clearing the number fires MaterialNumber_TextChanged with empty text, which
                    // does nothing, so the error shown here stays.
                    if (result.Result == LNGControllerResult.ResultCode.Invalid)
                    {
                        CommonBase.playRumble(CommonBase.Sound.ERROR);
                        materialNumber.Text = string.Empty;
                        materialNumberErrMsg.Visibility = ViewStates.Visible;
                        materialNumberDesc.Visibility = ViewStates.Invisible;
                        materialNumberErrMsg.Text = Convert.ToString(responseData["ErrorMsg"]);
                        materialNumber.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error);
                    }
                    else if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        /* Get material type */
                        responseData = result.Data as Dictionary<string, object>;
                        materialNumberDesc.Visibility = ViewStates.Visible;
                        materialNumberErrMsg.Visibility = ViewStates.Invisible;
                        materialNumberDesc.Text = Convert.ToString(responseData["MaterialDescription"]);
                        // The batch flag is taken only in Impress mode; otherwise it keeps its
                        // current value.
                        if (TripDeliveryController.IsImpress)
                        {
                            batchEnabledKey = Convert.ToBoolean(responseData["BatchEnalbled"]);
                        }
                        // Domino (2), Tank (3) and Artifacts (5) disable return entry, and Dewar
                        // (4) disables supply entry. In these branches isHardGoodMaterial,
                        // isNICCMaterial and the input types keep their earlier values.
                        if (Convert.ToInt32(responseData["MaterialType"]) == (int)MATERIALTYPE.Domino || Convert.ToInt32(responseData["MaterialType"]) == (int)MATERIALTYPE.Tank || Convert.ToInt32(responseData["MaterialType"]) == (int)MATERIALTYPE.Artifacts)
                        {
                            returnQuantity.Enabled = false;
                            returnQuantity.SetBackgroundColor(new Android.Graphics.Color(228, 236, 238));
                        }
                        else if (Convert.ToInt32(responseData["MaterialType"]) == (int)MATERIALTYPE.Dewar)
                        {
                            supplyQuantity.Enabled = false;
                            supplyQuantity.SetBackgroundColor(new Android.Graphics.Color(228, 236, 238));
                        }
                        else
                        {
                            if (Convert.ToInt32(responseData["MaterialType"]) != (int)MATERIALTYPE.Cylinder)
                            {
                                /* NICC Material */
                                isNICCMaterial = true;
                            }
                            else
                            {
                                isNICCMaterial = false;
                            }

                            // Hard goods accept decimals and get the decimal validation in the
                            // text handlers; every other type accepts whole numbers only.
                            if (Convert.ToInt32(responseData["MaterialType"]) == (int)MATERIALTYPE.HardGood)
                            {
                                /* hardgood */
                                isHardGoodMaterial = true;
                                supplyQuantity.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                                returnQuantity.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                            }
                            else
                            {
                                isHardGoodMaterial = false;
                                supplyQuantity.InputType = InputTypes.ClassNumber;
                                returnQuantity.InputType = InputTypes.ClassNumber;
                            }
                        }
                    }
                    else if (result.Result == LNGControllerResult.ResultCode.ShowPopup)
                    {
                        responseData = result.Data as Dictionary<string, object>;
                        AlertDialog dialog = null;
                        // On Yes, the material is registered as a product before the form carries
                        // on; on No, the user stays on the number field to correct it.
                        dialog = ShowPopupYesNo(
                            responseData["message"] as string,
                        async (s, e1) =>
                        {
                            Material material = new Material();

                            materialNumberDesc.Visibility = ViewStates.Visible;
                            materialNumberErrMsg.Visibility = ViewStates.Invisible;
                            materialNumberDesc.Text = Convert.ToString(responseData["MaterialDescription"]);

                            // Here the raw type maps to two kinds only: 0 becomes Cylinder and any
                            // other value becomes HardGood. For example, raw 4 (Dewar) is treated
                            // as a hard good.
                            var materialType = Convert.ToInt32(responseData["MaterialType"]) == 0 ? (int)MATERIALTYPE.Cylinder : (int)MATERIALTYPE.HardGood;
                            material.description = string.Empty;
                            // icc_container is 1 for cylinders and 0 otherwise. The check below
                            // then gives every non-cylinder material type "01".
                            material.icc_container = materialType == (int)MATERIALTYPE.Cylinder ? 1 : 0;
                            material.sales_uom = string.Empty;
                            material.volume_uom = string.Empty;
                            if (material.icc_container == 0 && Convert.ToInt32(responseData["MaterialType"]) != 0)
                            {
                                material.material_type = "01";
                            }
                            // Awaited before the input types are set and the dialog is closed. The
                            // dialog variable is assigned by the time either handler runs.
                            await Product.GetProductByNumber(responseData["MaterialNumber"] as string, true, false, material, false);
                            if (materialType == (int)MATERIALTYPE.HardGood)
                            {
                                /* hardgood */
                                isHardGoodMaterial = true;
                                supplyQuantity.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                                returnQuantity.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                            }
                            else
                            {
                                isHardGoodMaterial = false;
                                supplyQuantity.InputType = InputTypes.ClassNumber;
                                returnQuantity.InputType = InputTypes.ClassNumber;
                            }
                            DismissDialog(dialog);
                        },
                        (s, e1) =>
                        {
                            // Moving focus off the supply box and putting the caret at the end of
                            // the number lets the user edit it, so the next focus loss runs the
                            // lookup again.
                            supplyQuantity.ClearFocus();
                            materialNumber.Focusable = true;
                            materialNumber.SetSelection(materialNumber.Text.Length);
                            materialNumber.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error); // required to trigger again
                            DismissDialog(dialog);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        // material number text change event handler
        private void MaterialNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty or blank text leaves everything unchanged, including errors set by a rejected
            // lookup.
            if (!string.IsNullOrWhiteSpace(materialNumber.Text))
            {
                // if user enters a lower case material number, convert it to upper case and display
                if (materialNumber.Text.Any(char.IsLower))
                {
                    // Assigning Text fires this handler again; the second pass finds no lowercase
                    // letters and only moves the caret.
                    materialNumber.Text = materialNumber.Text.ToUpper();
                }
                // Replacing Text moves the caret, so it is put back at the end to keep typing
                // natural.
                materialNumber.SetSelection(materialNumber.Text.Length);

                // clear the existing error messages
                materialNumberErrMsg.Text = string.Empty;
                returnBatchNumberErrMsg.Text = string.Empty;

                // remove the red border around the edit boxes
                if (!supplyQuantity.Enabled)
                {
                    supplyQuantity.Enabled = true;
                    supplyQuantity.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                    supplyQuantity.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector);
                }
                if (!returnQuantity.Enabled)
                {
                    returnQuantity.Enabled = true;
                    returnQuantity.SetBackgroundColor(CommonBase.ColorCodes.BackgroundUnSelected);
                    returnQuantity.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector);
                }
                materialNumber.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector);
            }
        }

        /// <summary>
        /// submit clicked event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual async void Submit_Click(object sender, EventArgs e)
        {
            try
            {
                submit.Enabled = false;
                LNGControllerResult result;
                if (isSingleDelivery)
                {
                    // The batch number is passed only while the batch field is visible; otherwise
                    // null is passed, even if the field still holds text.
                    if (BatchNumber.Visibility == ViewStates.Visible)
                        result = ((SingleDeliveryProcessing)base.Activity).ValidateAddMaterialInput(materialNumber.Text, supplyQuantity.Text, returnQuantity.Text, BatchNumber.Text);
                    else
                        result = ((SingleDeliveryProcessing)base.Activity).ValidateAddMaterialInput(materialNumber.Text, supplyQuantity.Text, returnQuantity.Text, null);
                }
                else
                {
                    if (BatchNumber.Visibility == ViewStates.Visible)
                        result = ((TripDeliveryProcessing)base.Activity).ValidateAddMaterialInput(materialNumber.Text, supplyQuantity.Text, returnQuantity.Text, BatchNumber.Text);
                    else
                        result = ((TripDeliveryProcessing)base.Activity).ValidateAddMaterialInput(materialNumber.Text, supplyQuantity.Text, returnQuantity.Text, null);
                }

                Dictionary<string, object> responseData = result.Data as Dictionary<string, object>;

                if (result.Result == LNGControllerResult.ResultCode.Invalid)
                {
                    // The error goes to the field named by result.Owner. The view-holder names
                    // AddMaterial or "MaterialNumber" point to the number field, and SupplyQty and
                    // ReturnQty to the quantities.
                    if (TripDeliveryController.TripUIViewHolder.AddMaterial.ToString() == result.Owner || "MaterialNumber" == result.Owner)
                    {
                        materialNumberErrMsg.Visibility = ViewStates.Visible;
                        materialNumberErrMsg.Text = responseData["ErrorMsg"] as string;
                        materialNumber.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error);
                        materialNumber.RequestFocus();
                    }
                    else if (TripDeliveryController.TripUIViewHolder.SupplyQty.ToString() == result.Owner)
                    {
                        supplyQuantityErrMsg.Text = responseData["ErrorMsg"] as string;
                        supplyQuantityErrMsg.Visibility = ViewStates.Visible;
                        supplyQuantity.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error);
                    }
                    else if (TripDeliveryController.TripUIViewHolder.ReturnQty.ToString() == result.Owner)
                    {
                        returnQuantityErrMsg.Text = responseData["ErrorMsg"] as string;
                        returnQuantityErrMsg.Visibility = ViewStates.Visible;
                        returnQuantity.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error);
                    }
                    else if ("InvalidMaterial" == result.Owner)
                    {
                        // Invalid-material errors also hide the batch fields and the description,
                        // because they belonged to the rejected number.
                        materialNumberErrMsg.Visibility = ViewStates.Visible;
                        materialNumberErrMsg.Text = responseData["ErrorMsg"] as string;
                        materialNumber.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error);
                        materialNumber.RequestFocus();
                        BatchNumber.Visibility = BatchNumberForNicc.Visibility = ViewStates.Gone;
                        materialNumberDesc.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        // Any other owner is treated as a batch number error.
                        returnBatchNumberErrMsg.Visibility = ViewStates.Visible;
                        returnBatchNumberErrMsg.Text = responseData["ErrorMsg"] as string;
                        returnBatchNumberErrMsg.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error);
                        returnBatchNumberErrMsg.RequestFocus();
                    }
                }
                else if (result.Result == LNGControllerResult.ResultCode.Success)
                {
                    // The form is closed before the material is added. The single-delivery call is
                    // not awaited, while the trip call is awaited before ClearInfo.
                    Finish();

                    if (isSingleDelivery)
                    {
                        ((SingleDeliveryProcessing)base.Activity).AddMaterialToDelivery(materialNumber.Text.ToUpper(), supplyQuantity.Text, returnQuantity.Text,BatchNumber.Text, AddMaterialScreen: true);
                    }
                    else
                    {
                        await ((TripDeliveryProcessing)base.Activity).AddMaterialToDelivery(materialNumber.Text.ToUpper(), supplyQuantity.Text, returnQuantity.Text, BatchNumber.Text);
                    }
                    // Clears the shared AddMaterialInfo after the material is added.
                    AddMaterialInfo.Instance.ClearInfo();

                    // For manually added deliveries or load updates, the section for the new
                    // material is worked out. Trip deliveries show the amend-load popup unless the
                    // section is "Return".
                    if (CommonBase.IsManuallyAddedDelivery || CommonBase.IsLoadUpdate)
                    {
                        string returnVal = isSingleDelivery ? ((SingleDeliveryProcessing)base.Activity).GetSectionToAddMaterial(supplyQuantity.Text, returnQuantity.Text) : ((TripDeliveryProcessing)base.Activity).GetSectionToAddMaterial(supplyQuantity.Text, returnQuantity.Text);

                        if (returnVal != "Return" && !isSingleDelivery)
                        {
                            ((TripDeliveryProcessing)base.Activity).showAmmendLoadPopup();
                        }
                    }
                    // Opens the material-selection dialog at most once per request, since the flag
                    // is cleared below. Any earlier "selectMaterial" fragment is removed first.
                    if (CommonBase.displaySelectMaterialScreen && !isSingleDelivery)
                    {
                        FragmentTransaction transact = FragmentManager.BeginTransaction();
                        Fragment prev = FragmentManager.FindFragmentByTag("selectMaterial");
                        if (prev != null)
                        {
                            transact.Remove(prev);
                        }
                        Bundle bundle = new Bundle();
                        bundle.PutBoolean("isSingleDelivery", false);
                        int materialType = await ((TripDeliveryProcessing)Activity).GetMaterialType(materialNumber.Text);
                        // Material type 3, the position of Tank in MATERIALTYPE, is passed as "l";
                        // every other type is passed as an empty string.
                        bundle.PutString("MaterialType", materialType == 3  ? "l" : string.Empty);
                        transact.AddToBackStack("selectMaterial");
                        SelectMaterialActivity newFragment = SelectMaterialActivity.NewInstance(bundle, null);
                        newFragment.Cancelable = false;
                        newFragment.Show(transact, "selectMaterial");
                        CommonBase.displaySelectMaterialScreen = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from validation or from adding, is reported on the number field
                // with a generic message, and the number is cleared so it can be entered again.
                NGLog.Logger().Error(ex, "Exception");
                CommonBase.playRumble(CommonBase.Sound.ERROR);
                materialNumber.Text = string.Empty;
                materialNumberErrMsg.Visibility = ViewStates.Visible;
                materialNumberErrMsg.SetText(Resource.String.GenericError);
                materialNumber.SetBackgroundResource(Resource.Drawable.edittext_backgrond_selector_error);
                materialNumber.RequestFocus();
            }
            finally
            {
                // Re-enables submit on every path, including validation errors, so the user can
                // correct the fields and try again.
                submit.Enabled = true;
            }
        }

        protected override bool BarcodeScannerEnabled()
        {
            // The scanner is always active while this fragment is shown.
            return true;
        }

        /// <summary>
        /// Puts the scanned content into the number field on the UI thread. Setting Text uppercases
        /// it, while the lookup still waits until the field loses focus.
        /// </summary>
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                // The try block covers only posting the action. Exceptions inside the posted
                // action happen later and are not caught here.
                Activity.RunOnUiThread(() =>
                {
                    materialNumber.Text = barcode.Content;
                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }
    }
}
