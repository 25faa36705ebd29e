/*
 * Lets the user enter or scan a material number for a list of barcodes and submit them in two
 * stages against the hosting delivery activity. NewInstance copies the material number and
 * delivery mode from AddMaterialInfo and the barcode list from the bundle, and OnCreateView reads
 * them. The first submit asks the activity to validate the material number and, when batch
 * handling is enabled, reveals the batch field. The second submit resolves the barcodes with the
 * batch value and, on success, closes the fragment and calls Bind on the activity. The
 * batchValidationchecked flag switches Submit_Click between the two stages, and touching the
 * material field resets it to the first.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Draravo.LiMA_NG.Business;
using System;
using System.Collections.Generic;
using System.Linq;
using Draravo.LiMA_NG.Common;
using Object = Java.Lang.Object;
using Draravo.LiMA_NG.Business.Utilities;
using Draravo.LiMA_NG.HardwareAbstraction;
using static Draravo.LiMA_NG.Common.NGLog;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Entering cylinders.
    /// </summary>
    public class AddMaterialFragmentBatch : LNGFragment
    {
        /// <summary>
        /// The add material"s material number.
        /// </summary>
        protected string addMaterialMaterialNumber = string.Empty;

        /// <summary>
        /// The Submit Button;
        /// </summary>
        protected Button submit;

        /// <summary>
        /// Scanner button
        /// </summary>
        protected ImageButton btnScan;

        /// <summary>
        /// Chooses the activity type Activity is cast to: true means SingleDeliveryProcessing,
        /// false means TripDeliveryProcessing. It is copied from AddMaterialInfo in NewInstance.
        /// </summary>
        protected bool isSingleDelivery;
        /// <summary>
        /// The shared AddMaterialInfo instance that NewInstance reads the initial material number
        /// and delivery mode from.
        /// </summary>
        protected AddMaterialInfo addMaterialInfo;

        /// <summary>
        /// Material Number TextBox
        /// </summary>
        protected EditText materialNumber;

        /// <summary>
        /// Batch Number TextBox
        /// </summary>
        protected EditText BatchNumber;

        /// <summary>
        /// Error message
        /// </summary>
        protected TextView materialNumberErrMsg;

        /// <summary>
        /// Customer Name
        /// </summary>
        protected TextView customerName;

        /// <summary>
        /// Delivery Number
        /// </summary>
        protected TextView deliverynumber;

        /// <summary>
        /// Material Description
        /// </summary>
        protected TextView materialNumberDesc;

        /// <summary>
        /// Batch Number label
        /// </summary>
        protected TextView BatchNumberForNicc;

        /// <summary>
        /// Batch Number error message
        /// </summary>
        protected TextView returnBatchNumberErrMsg;

        /// <summary>
        /// Barcodes read from the bundle's "list" entry, passed unchanged to the activity's
        /// resolution and Bind calls.
        /// </summary>
        List<string> barcodes = new List<string>();

        /// <summary>
        /// When false, the next submit validates the material number; when true, it resolves
        /// barcodes with the batch number. A successful material check sets it, and touching the
        /// material field clears it.
        /// </summary>
        bool batchValidationchecked;

        public static AddMaterialFragmentBatch NewInstance(Bundle bundle)
        {
            AddMaterialFragmentBatch fragment = null;
            try
            {
                fragment = new AddMaterialFragmentBatch();
                fragment.addMaterialInfo = AddMaterialInfo.Instance;
                fragment.addMaterialMaterialNumber = fragment.addMaterialInfo.MaterialNumber;
                fragment.isSingleDelivery = fragment.addMaterialInfo.IsSingleDelivery;
            }
            catch (Exception ex)
            {
                Logger("NewInstance")
                    .Error(ex, "Exception");
            }
            // The bundle must carry the string list under the key "list"; it is copied into the
            // barcodes field.
            fragment.barcodes = bundle.GetStringArrayList("list").ToList();
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                view = inflater.Inflate(Resource.Layout.LNGAddMaterialBatch, container, false);

                materialNumber = view.FindViewById<EditText>(Resource.Id.txtMaterialNumber);
                materialNumberDesc = view.FindViewById<TextView>(Resource.Id.txtMaterialNumberDesc);
                materialNumberErrMsg = view.FindViewById<TextView>(Resource.Id.txtMaterialNumberErrMsg);
                BatchNumberForNicc = view.FindViewById<TextView>(Resource.Id.tvBatchNumberForNicc);
                BatchNumber = view.FindViewById<EditText>(Resource.Id.txtBatchNumber);
                returnBatchNumberErrMsg = view.FindViewById<TextView>(Resource.Id.txtReturnBatchNumberErrMsg);
                // The batch label, field and error start hidden, and only a successful material
                // check with batch handling enabled shows them.
                BatchNumberForNicc.Visibility = ViewStates.Gone;
                BatchNumber.Visibility = ViewStates.Gone;
                returnBatchNumberErrMsg.Visibility = ViewStates.Gone;
                ImageButton btnScan = view.FindViewById<ImageButton>(Resource.Id.btnScan);
                btnScan.Click += delegate
                {
                    Scan();
                };
                // The scan button is visible only when add-material was not already called and the
                // scanner reports its own UI; otherwise it is Invisible, so it still takes layout
                // space.
                if (CommonBase.isAddMaterialCalled == false)
                {
                    btnScan.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                }
                else
                {
                    btnScan.Visibility = ViewStates.Invisible;
                }
                customerName = view.FindViewById<TextView>(Resource.Id.txtcustomerName);
                deliverynumber = view.FindViewById<TextView>(Resource.Id.txtdeliverynumber);

                // Needs customerName and deliverynumber bound first, since it writes the
                // delivery's customer name and number into them.
                AssignDeliveryDetails();

                // This prefill happens before the TextChanged handler is attached, so it is not
                // upper-cased or used to clear errors.
                materialNumber.Text = addMaterialMaterialNumber;


                // below will make sure that user are comming out the activity

                ImageButton btnClose = view.FindViewById<ImageButton>(Resource.Id.btnClose);
                btnClose.Click += delegate
                {
                    Finish(null);
                };

                materialNumber.Touch += MaterialNumber_Touch;
                materialNumber.TextChanged += MaterialNumber_TextChanged;

                BatchNumber.FocusChange += BatchNumber_FocusChange;

                // The submit action is bound to the view with id btnCancel in this layout.
                submit = view.FindViewById<Button>(Resource.Id.btnCancel);

                submit.Click += Submit_Click;
            }
            catch (Exception ex)
            {
                Logger("OnCreateView")
                    .Error(ex, "Exception");
            }
            return view;
        }

        private void BatchNumber_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            returnBatchNumberErrMsg.Visibility = ViewStates.Gone;
        }



        /// <summary>
        /// Editing the material number again returns the form to the first stage: the batch inputs
        /// are hidden and batchValidationchecked is cleared, so the next submit re-validates the
        /// material. The keyboard is numeric only when the config key EnterCylinder\ProdCodeType
        /// equals "Num".
        /// </summary>
        private void MaterialNumber_Touch(object sender, View.TouchEventArgs e)
        {
            materialNumber.RequestFocusFromTouch();
            materialNumber.Focusable = true;
            BatchNumber.Visibility = ViewStates.Gone;
            BatchNumberForNicc.Visibility = ViewStates.Gone;
            batchValidationchecked = false;
            bool isNumeric = ConfigurationManager.Instance.GetKeyAsStringOrDefault("EnterCylinder\\ProdCodeType", "") == "Num";
            LNGUIManager.Instance.ShowSoftKeyboard(materialNumber, isNumeric, false, false);
        }

        #region private
        /// <summary>
        ///Assigns delivery details such as name , delivery number , supplier etc
        /// </summary>

        protected virtual void AssignDeliveryDetails()
        {
            try
            {

                if (isSingleDelivery == true)
                {
                    customerName.Text = SingleDeliveryProcessing.deliveryModel.customerInfo.name1;
                    deliverynumber.Text = SingleDeliveryProcessing.deliveryModel.delivery_number;


                }

                else
                {
                    // Here Activity has to be a TripDeliveryProcessing; if the cast or lookup
                    // throws, the error is logged and both text views keep their previous text.
                    customerName.Text = ((TripDeliveryProcessing)Activity).tripDelivery.customerInfo.name1;
                    deliverynumber.Text = ((TripDeliveryProcessing)Activity).tripDelivery.delivery_number;

                }


            }
            catch (Exception ex)
            {
                Logger("AssignDeliveryDetails")
                    .Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Plays the error sound, shows msg in errorView, gives errorBox the error background and
        /// moves focus to it.
        /// </summary>
        void ShowError(string msg, TextView errorView, EditText errorBox)
        {
            CommonBase.playRumble(CommonBase.Sound.Error);
            errorView.Text = msg;
            errorView.Visibility = ViewStates.Visible;
            errorBox.SetBackgroundResource(Resource.Drawable.erroredit);
            errorBox.RequestFocus();
        }

        /// <summary>
        /// For each letter changed to Upper
        /// </summary>
        private void MaterialNumber_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            //material number should be in upper case always
            if (!string.IsNullOrWhiteSpace(materialNumber.Text))
            {
                // Assigning Text inside this handler raises TextChanged again. The nested pass
                // finds no lowercase letters and does not reassign, so it stops after one level.
                // For example, "ab1" becomes "AB1" and the nested call only moves the cursor and
                // clears the errors.
                if (materialNumber.Text.Any((p) => char.IsLower(p)) == true)
                {
                    materialNumber.Text = materialNumber.Text.ToUpper();
                }
                // Keeps the cursor at the end after the text may have been replaced.
                materialNumber.SetSelection(materialNumber.Text.Length);
                // Any non-blank edit clears both error texts and restores the normal field
                // background.
                materialNumberErrMsg.Text = string.Empty;

                returnBatchNumberErrMsg.Text = string.Empty;

                materialNumber.SetBackgroundResource(Resource.Drawable.cusedittext);
            }
        }


        #endregion

        /// <summary>
        /// Validates material numbers and batch number if validation enabled.
        /// different error messages will appear when 
        /// 
        /// Material Number tapped empty
        /// Material Number not found
        /// Batch Numbert tapped empty
        /// 
        /// If the fields are filled and validation success the cylinder is added to the load table
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        protected virtual void Submit_Click(object sender, EventArgs e)
        {
            try
            {
                // This is the first stage, where the material number is validated by the delivery
                // activity.
                if (batchValidationchecked == false)
                {
                    if (!string.IsNullOrEmpty(materialNumber.Text))
                    {
                        LNGControllerResult result;
                        if (isSingleDelivery == true)
                        {
                            result = ((SingleDeliveryProcessing)Activity).CheckForValidMaterialNumberForICC(materialNumber.Text);
                        }
                        else
                        {
                            result = ((TripDeliveryProcessing)Activity).CheckForValidMaterialNumberForICC(materialNumber.Text);
                        }
                        // Data is read as a string-keyed dictionary: "ErrorMsg" on failure, and
                        // "MaterialDescription" and "BatchEnalbled" on success.
                        var resultData = result.Data as Dictionary<string, object>;
                        if (result.Result == LNGControllerResult.ResultCode.Failed)
                        {
                            CommonBase.playRumble(CommonBase.Sound.Error);
                            // On failure the typed number is cleared and the method returns, so
                            // the form stays in the first stage.
                            materialNumber.Text = string.Empty;
                            materialNumberErrMsg.Visibility = ViewStates.Visible;
                            materialNumberDesc.Visibility = ViewStates.Invisible;
                            materialNumberErrMsg.Text = Convert.ToString(resultData["ErrorMsg"]);
                            materialNumber.SetBackgroundResource(Resource.Drawable.erroredit);
                            return;
                        }
                        else if (result.Result == LNGControllerResult.ResultCode.Success)
                        {
                            resultData = result.Data as Dictionary<string, object>;
                            materialNumberDesc.Visibility = ViewStates.Visible;
                            materialNumberErrMsg.Visibility = ViewStates.Invisible;
                            materialNumberDesc.Text = Convert.ToString(resultData["MaterialDescription"]);
                            //batchvalidation start                            
                            if (Convert.ToBoolean(resultData["BatchEnalbled"]) == true)
                            {
                                BatchNumber.Visibility = ViewStates.Visible;
                                BatchNumberForNicc.Visibility = ViewStates.Visible;
                                batchValidationchecked = true;

                            }
                            batchValidationchecked = true;
                            //batchvalidation end 
                        }
                    }
                    else
                    {
                        // An empty material number shows the resource error message and leaves the
                        // form in the first stage.
                        CommonBase.playRumble(CommonBase.Sound.Error);
                        materialNumber.Text = string.Empty;
                        materialNumberErrMsg.Visibility = ViewStates.Visible;
                        materialNumberDesc.Visibility = ViewStates.Invisible;
                        materialNumberErrMsg.Text = Resources.GetString(Resource.String.materialNumberErrorMsg);
                        materialNumber.SetBackgroundResource(Resource.Drawable.erroredit);
                    }
                }
                else//Batchvalidation
                {
                    // This is the second stage, where the barcodes are resolved with the material
                    // and batch numbers.
                    LNGControllerResult result1 = new LNGControllerResult();
                    if (isSingleDelivery == true)
                    {
                        if (BatchNumber.Visibility == ViewStates.Visible)
                        {
                            BatchNumber.Text = BatchNumber.Text;
                        }
                        else
                        {
                            // When the batch field is hidden, the literal "notBatchmanaged" is
                            // written into it and passed as the batch value.
                            BatchNumber.Text = "notBatchmanaged";
                        }
                        // Single deliveries use BarcodeResolutionForsingleDelivery, while trips
                        // use BarcodeResolution; both take the same three arguments.
                        result1 = ((SingleDeliveryProcessing)Activity).BarcodeResolutionForsingleDelivery(materialNumber.Text, barcodes, BatchNumber.Text);
                    }
                    else
                    {
                        if (BatchNumber.Visibility == ViewStates.Visible)
                        {
                            BatchNumber.Text = BatchNumber.Text;
                        }
                        else
                        {
                            BatchNumber.Text = "notBatchmanaged";
                        }
                        result1 = ((TripDeliveryProcessing)Activity).BarcodeResolution(materialNumber.Text, barcodes, BatchNumber.Text);
                    }
                    var resultData1 = result1.Data as Dictionary<string, object>;
                    // On failure the resolver's "ErrorMsg" is shown under the batch field.
                    // batchValidationchecked stays true, so pressing submit again retries
                    // resolution.
                    if (result1.Result == LNGControllerResult.ResultCode.Failed)
                    {
                        //failed

                        returnBatchNumberErrMsg.Visibility = ViewStates.Visible;
                        returnBatchNumberErrMsg.Text = resultData1["ErrorMsg"] as string;
                        returnBatchNumberErrMsg.SetBackgroundResource(Resource.Drawable.erroredit);
                        returnBatchNumberErrMsg.RequestFocus();
                    }
                    else if (result1.Result == LNGControllerResult.ResultCode.Success)
                    {
                        //barcode verification valid   

                        Finish(null);
                        // On success Finish is called first, and then Bind is called on the
                        // matching activity with the same material, barcodes and batch.
                        if (isSingleDelivery == false)
                        {
                            ((TripDeliveryProcessing)Activity).Bind(materialNumber.Text, barcodes, BatchNumber.Text);
                        }
                        else
                        {
                            ((SingleDeliveryProcessing)Activity).Bind(materialNumber.Text, barcodes, BatchNumber.Text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger("Submit_Click")
                    .Error(ex, "Exception");
            }
        }


        #region private Add Cylinder




        /// <summary>
        /// Turns on hardware barcode scanning for this fragment so ProcessBarcode receives scans.
        /// </summary>
        protected override bool BarcodeScannerEnabled()
        {
            return true;
        }

        /// <summary>
        /// The scan is applied on the UI thread. The content replaces the material number, so
        /// TextChanged upper-cases it and clears errors, and then ContinueWithBarcodeScanning is
        /// called. Unlike a touch, a scan does not reset batchValidationchecked.
        /// </summary>
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    materialNumber.Text = barcode.Content;

                    ContinueWithBarcodeScanning();
                });
            }
            catch (Exception ex)
            {
                Logger("ProcessBarcode")
                    .Error(ex, "Exception");
            }
        }


        #endregion
    }
}
