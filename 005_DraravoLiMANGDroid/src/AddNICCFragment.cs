/*
 * A full-screen dialog fragment where the user enters a material number, a quantity and, for
 * batch-managed materials, a batch number, and picks a stock type. Leaving the material field
 * validates it through the host ShipmentControlProcessingActivity, and the submit button posts the
 * fields as a string dictionary. Both calls return an LNGControllerResult that ProcessResult
 * routes by result code and Owner to field errors, a yes/no popup, or handing the item to the host
 * and closing. The descriptionEmpty flag joins them: any material edit sets it true, and only
 * while it is true does a successful validation show the description and set up the batch field.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using Android.Media;
using System.Collections.Generic;
using System;
using Draravo.LiMA_NG.Common;
using Android.Graphics.Drawables;
using Draravo.LiMA_NG.Model;
using Xamarin.Essentials;
using Android.Locations;
using Android.Telephony;
using Draravo.LiMA_NG.HardwareAbstraction;
using Java.IO;
using InputTypes = Android.Text.InputTypes;
using System.Linq;
using static Android.Widget.RadioGroup;
using Android.Text;
using static Android.Widget.AdapterView;
using Android.Text.Method;

namespace Draravo.LiMA_NG.Droid
{
    public class AddNICCFragment : LNGFragment
    {
        #region global variables
        /// <summary>
        /// True while the material text has not yet received a description; it is reset by every
        /// material edit and passed to the validation call.
        /// </summary>
        bool descriptionEmpty = true;
        private Dialog dialog;
        private EditText qntyEntry;
        private EditText materialEntry;
        private EditText batchEntry;
        private Button submit;
        private ImageButton close;
        private TextView quntyErrtxt;
        private TextView materialErrTxt;
        private TextView batchErrTxt;
        private RadioGroup rgStockType;
        View view;
        private StockType stockType;
        /// <summary>
        /// The hosting activity, which does all validation and saving; the fragment only shows the
        /// results.
        /// </summary>
        private ShipmentControlProcessingActivity activity;
        /// <summary>
        /// Set only by ManageBatchVisibility and cleared by DisableBatchEntry; it decides whether
        /// Batch_Touch opens the keyboard and is posted as "T" or "F" on submit.
        /// </summary>
        private bool isBatchEntryAllowed;
        #endregion

        /// <summary>
        /// Method used to Initialize NICC delivery
        /// </summary>
        /// <param name="bundle"></param>
        /// <returns></returns>
        public static AddNICCFragment NewInstance(Bundle bundle, StockType stType)
        {
            AddNICCFragment fragment = null;
            try
            {
                fragment = new AddNICCFragment();
                fragment.Arguments = bundle;
                // The stock type is held in a field and kept in the saved instance state, so a
                // fragment recreated by the system gets it back in OnCreate.
                fragment.stockType = stType;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return fragment;
        }
        /// <summary>
        /// Numeric flag of the current material's batch, kept so Batch_Touch can reapply the same
        /// input type on every touch.
        /// </summary>
        private bool isBatchNumeric;

        /// <summary>
        /// Method used to create AddNICCFragment
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Pairs with OnSaveInstanceState: the int stored under "stockType" is cast back to
                // the enum, overriding whatever NewInstance set.
                if (savedInstanceState != null && savedInstanceState.ContainsKey("stockType"))
                    stockType = (StockType)savedInstanceState.GetInt("stockType");
                SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.CustomDialogFragment);
                // The host must be a ShipmentControlProcessingActivity; any other host makes the
                // cast throw, which is logged and leaves activity null for the later validation
                // and save calls.
                activity = (ShipmentControlProcessingActivity)Activity;
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt("stockType", (int)stockType);
        }

        /// <summary>
        /// Onstart method
        /// </summary>
        public override void OnStart()
        {
            try
            {
                base.OnStart();

                // Runs after OnCreateView, so submit is already bound; if view creation failed,
                // the null reference is caught and logged here.
                submit.Typeface = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
                int width = WindowManagerLayoutParams.MatchParent;
                int height = WindowManagerLayoutParams.MatchParent;
                // Stretches the dialog window to fill the screen in both directions.
                Dialog.Window.SetLayout(width, height);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Method OnCreateView
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                view = inflater.Inflate(Resource.Layout.AddNICCFragment, container, false);
                submit = view.FindViewById<Button>(Resource.Id.btnSubmit);
                submit.Click += (s, e) =>
                {
                    saveManualData();
                };
                close = view.FindViewById<ImageButton>(Resource.Id.btnClose);
                close.Click += (s, e) =>
                {
                    Finish();
                };
                materialEntry = view.FindViewById<EditText>(Resource.Id.editMaterialNumber);
                materialEntry.TextChanged += MaterialEntry_TextChanged;
                materialEntry.FocusChange += MaterialEntry_FocusChange;
                qntyEntry = view.FindViewById<EditText>(Resource.Id.editQuantity);
                qntyEntry.LongClickable = false;
                qntyEntry.TextChanged += QntyEntry_TextChanged;
                quntyErrtxt = view.FindViewById<TextView>(Resource.Id.txtQntyError);
                materialErrTxt = view.FindViewById<TextView>(Resource.Id.txtMaterialError);
                batchErrTxt = view.FindViewById<TextView>(Resource.Id.txtBatchNumError);
                rgStockType = view.FindViewById<RadioGroup>(Resource.Id.radioButtonGrp2);
                // The handler is attached before the matching radio button is checked, so the
                // initial check also runs StockType_CheckChange and sets stockType from that
                // button's tag.
                rgStockType.CheckedChange += StockType_CheckChange;
                ((RadioButton)rgStockType.GetChildAt(stockType.GetHashCode() - 1)).Checked = true;
                batchEntry = view.FindViewById<EditText>(Resource.Id.editBatch);
                // Initial batch state: gray with no hint, and isBatchEntryAllowed stays false
                // until a validation marks the material as batch managed.
                batchEntry.Enabled = true;
                batchEntry.SetBackgroundColor(Color.LightGray);
                batchEntry.Hint = string.Empty;
                batchEntry.TextChanged += BatchEntry_TextChanged;

                dialog = new Dialog(Activity.ApplicationContext);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
            return view;
        }

        #region EVENTS
        private void StockType_CheckChange(object sender, CheckedChangeEventArgs e)
        {
            string type = view.FindViewById<RadioButton>(e.CheckedId).Tag.ToString();
            // Each radio button's Tag has to hold the int value of a StockType, as the shipment
            // screen's group does. Any tag other than Full or Empty maps to Complaint.
            if (Convert.ToInt32(type) == (int)StockType.Full)
                stockType = StockType.Full;
            else if (Convert.ToInt32(type) == (int)StockType.Empty)
                stockType = StockType.Empty;
            else
                stockType = StockType.Complaint;
        }

        private async void MaterialEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Validation runs only when focus leaves a material field holding non-blank text; the
            // current quantity text and descriptionEmpty go along, and the answer takes the same
            // ProcessResult path as a submit.
            if (!e.HasFocus && !string.IsNullOrEmpty(materialEntry.Text.Trim()))
            {
                LNGControllerResult result = await activity.ValidateNiccHGMaterial(
                    materialEntry.Text.Trim(), qntyEntry.Text, descriptionEmpty);
                ProcessResult(result);
            }
        }
        #endregion

        #region methods
        void ShowUIErrorMessage(string message)
        {
            // The target field is picked by looking for the English word "Material" or "Quantity"
            // in the message, in either case. A message with neither word is not shown.
            if (message.Contains("Material", StringComparison.OrdinalIgnoreCase))
            {
                // The text is cleared first: clearing raises MaterialEntry_TextChanged, which hides
                // the error while the field has focus.
                materialEntry.Text = string.Empty;
                materialErrTxt.Text = message;
                materialErrTxt.SetTextColor(Resources.GetColor(Resource.Color.RedText));
                materialErrTxt.Visibility = ViewStates.Visible;
                materialEntry.SetBackgroundResource(Resource.Drawable.edit_text_background_border_light_red);
            }
            else if (message.Contains("Quantity", StringComparison.OrdinalIgnoreCase))
            {
                qntyEntry.Text = string.Empty;
                quntyErrtxt.Text = message;
                quntyErrtxt.Visibility = ViewStates.Visible;
                qntyEntry.SetBackgroundResource(Resource.Drawable.edit_text_background_border_light_red);
            }
        }

        /// <summary>
		/// Are the Batch visible.
		/// </summary>
        void ManageBatchVisibility(string materialNumber, bool isBatchManagedMaterial, bool isBatchNumeric)
        {
            // The batch field is reset and focused on each call so the user is led straight to it
            // after a batch-managed material validates.
            TextView numericbatchtoggle = view.FindViewById<TextView>(Resource.Id.textViewAllowNumbers);
            if (isBatchManagedMaterial)
            {
                //input should trigger keyboard
                batchEntry.Enabled = true;
                batchEntry.RequestFocus();
                batchEntry.RequestFocusFromTouch();
                batchEntry.SetHint(Resource.String.text_hint_batch_number);
                batchEntry.SetBackgroundResource(Resource.Drawable.edit_text_background_border_blue);
                batchEntry.Text = "";
                batchEntry.Touch += Batch_Touch;
                batchEntry.TextChanged += BatchEntry_TextChanged;
                // From here on the batch field accepts touches and the submit sends "T" for
                // isBatchEntryAllowed.
                isBatchEntryAllowed = true;
                // Numeric batches get a decimal number keyboard; all others get plain text input.
                if(isBatchNumeric)
                    batchEntry.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                else
                    batchEntry.InputType= InputTypes.ClassText;
            }
            else
            {
                DisableBatchEntry();
            }
        }
        private async void saveManualData()
        {
            // Values go as entered, except the material number, which is trimmed; the boolean is
            // sent as "T" or "F".
            Dictionary<string, string> collToPost = new Dictionary<string, string>()
                {
                    { "MaterialNumber", materialEntry.Text.Trim()},
                    { "Quantity",       qntyEntry.Text },
                    { "batchEntry",     batchEntry.Text },
                    { "isBatchEntryAllowed",isBatchEntryAllowed?"T":"F"}
                };

            LNGControllerResult result = await activity.SaveNiccManualData(collToPost);

        ProcessResult(result);
        }

        /// <summary>
		/// Responsible to take action based on the result.
		/// </summary>
		/// <param name="result">Result.</param>
		private void ProcessResult(LNGControllerResult result)
        {
            string materialDescription;
            AlertDialog dialog;
            // Owner names the check that produced the result, and decides which field shows a
            // validation error.
            string owner = result.Owner;
            if (result.Result == LNGControllerResult.ResultCode.Success)
            {
                Dictionary<string, string> resultResponse = result.Data as Dictionary<string, string>;

                string materialCompleteDesc = resultResponse["MaterialDescription"];
                // Flags in the response come as the strings "T" or "F"; any other value reads as
                // false.
                bool noDescription = resultResponse["descriptionEmpty"] == "T" ? true : false;
                bool isValidHGMaterial = resultResponse["isValidHGMaterial"] == "T" ? true : false;
                // The description and batch state are applied only once per material entry, while
                // descriptionEmpty is still true. A repeat validation with the description already
                // shown leaves the batch entry as it is.
                if (descriptionEmpty && !string.IsNullOrEmpty(materialCompleteDesc))
                {
                    materialErrTxt.SetText(Convert.ToString(materialCompleteDesc), TextView.BufferType.Normal);
                    materialErrTxt.Visibility = ViewStates.Visible;
                    materialErrTxt.SetTextColor(Color.Black);
                    // The response's own descriptionEmpty flag is taken over, so a response of "F"
                    // stops later validations from resetting the batch field until the material
                    // text changes again.
                    descriptionEmpty = noDescription;

                    //Manage Batch field visibility
                    bool isBatchManagedMaterial = resultResponse["isBatchManagedMaterial"] == "T" ? true : false;
                    isBatchNumeric = resultResponse["isBatchNumeric"] == "T" ? true : false;
                    //To receive numeric batch number
                    ManageBatchVisibility(materialEntry.Text.Trim(), isBatchManagedMaterial, isBatchNumeric);
                }
                else if (descriptionEmpty)
                    DisableBatchEntry();
            }
            else if (result.Result == LNGControllerResult.ResultCode.ValidationError)
            {
                // Each known owner puts the message under its own field with a red border; an
                // unknown owner falls back to keyword matching in ShowUIErrorMessage.
                if (owner == "materialErrTxt")
                {
                    materialEntry.SetBackgroundResource(Resource.Drawable.edit_text_background_border_light_red);
                    materialErrTxt.Text = result.Data as string;
                    materialErrTxt.Visibility = ViewStates.Visible;
                }
                else if (owner == "checkBatchEntry")
                {
                    batchEntry.SetBackgroundResource(Resource.Drawable.edit_text_background_border_light_red);
                    batchErrTxt.Text = result.Data as string;
                    batchErrTxt.Visibility = ViewStates.Visible;
                }
                else if (owner == "validateQuantity")
                {
                    qntyEntry.SetBackgroundResource(Resource.Drawable.edit_text_background_border_light_red);
                    quntyErrtxt.Text = result.Data as string;
                    quntyErrtxt.Visibility = ViewStates.Visible;
                }
                else
                {
                    string msg = result.Data as string;
                    ShowUIErrorMessage(msg);
                }
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                // An unknown material needs the user's consent: Yes inserts it through the host,
                // No clears the material field.
                if (owner == "AcceptUnknownMaterial")
                {
                    Dictionary<string, string> resultResponse = result.Data as Dictionary<string, string>;

                    materialDescription = resultResponse["MaterialDescription"];
                    string msg = resultResponse["message"];
                    // The local dialog is captured by both click handlers; they run only after
                    // ShowPopupYesNo has returned and assigned it, so they dismiss the shown
                    // popup.
                    dialog = null;
                    //Show Confermation pop up with Yes/No                    
                    dialog = ShowPopupYesNo(msg,
                        //Handle the Yes Click
                        new EventHandler(async (s1, e1) =>
                        {
                                Dictionary<string, string> collToPost = new Dictionary<string, string>()
                            {
                                { "MaterialNumber",  materialEntry.Text.Trim()}
                            };
                            LNGControllerResult insertResult = await activity.InsertUnknownMaterial(collToPost);
                            // Only a ShowMessage result adds the item and closes the fragment.
                            // Any other result leaves the popup open.
                            if (insertResult.Result == LNGControllerResult.ResultCode.ShowMessage)
                            {
                                // The item goes to the host with the current stock type, the
                                // upper-cased material number, the description from the first
                                // response, quantity and batch text.
                                activity.DisplayData(stockType, null, materialEntry.Text.ToUpper(), Convert.ToString(materialDescription), qntyEntry.Text, 0, batchEntry.Text);
                                DismissDialog(dialog);
                                Finish();
                            }
                        }),
                        //Handle No click
                        new EventHandler((s1, e1) =>
                        {
                            // Declining clears the material number and returns focus to it so
                            // another number can be typed.
                            materialEntry.Text = string.Empty;
                                materialEntry.RequestFocus();
                            DismissDialog(dialog);
                        })
                    );


                }
                else if (owner == "DisplayData")
                {
                    // A validated material whose save needs no question is handed to the host and
                    // the fragment closes at once.
                    Dictionary<string, string> dmData = result.Data as Dictionary<string, string>;

                    materialDescription = dmData["MaterialDescription"];
                    activity.DisplayData(stockType, null, materialEntry.Text.ToUpper(), Convert.ToString(materialDescription), qntyEntry.Text, 0, batchEntry.Text);
                    Finish();

                }
            }
        }

        private void MaterialEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText editText = sender as EditText;
            // Any edit, including the clearing done by error handling, re-arms the one-time
            // description and batch setup in ProcessResult.
            descriptionEmpty = true;

            //BUG9034- All the letters in the material number text field should be capital.
            if (materialEntry.Text.Any(char.IsLower))
            {
                // Assigning Text raises this handler again; the second pass finds no lower-case
                // letter, so the recursion stops after one extra call.
                materialEntry.Text = materialEntry.Text.ToUpper();
            }
            // Keeps the caret at the end of the text, also after the upper-case rewrite above.
            materialEntry.SetSelection(materialEntry.Text.Length);
            // Error styling is removed only while the user is in the field, so text changes made
            // by code on an unfocused field keep an error visible.
            if (editText.HasFocus)
            {
                materialErrTxt.Error = null;
                materialErrTxt.Visibility = ViewStates.Invisible;
                editText.SetBackgroundResource(Resource.Drawable.edit_text_background_border_blue);

                batchEntry.Enabled = true;
            }
        }

        private void BatchEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText editText = sender as EditText;
            
            if (editText.HasFocus)
            {
                batchErrTxt.Error = null;
                batchErrTxt.Visibility = ViewStates.Invisible;
                editText.SetBackgroundResource(Resource.Drawable.edit_text_background_border_blue);

            }
        }
        private void QntyEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText editText = sender as EditText;
            // Example: typing "10000" gives 10000 > 9999, so the field is cleared and the cap
            // message shown; "9999" passes and only clears any earlier error.
            if (!string.IsNullOrEmpty(qntyEntry.Text) && int.Parse(qntyEntry.Text) > 9999)
            {
                ShowNiccQuantityError(GetString(Resource.String.Msg_Error_NICC_Quantity_Cap));
                return;
            }
            if (editText.HasFocus)
            {
                quntyErrtxt.Error = null;
                quntyErrtxt.Visibility = ViewStates.Invisible;
                editText.SetBackgroundResource(Resource.Drawable.edit_text_background_border_blue);
            }
        }
        /// <summary>
        /// The text is cleared first: that raises QntyEntry_TextChanged, which may hide the error,
        /// and the error styling set afterwards is what stays.
        /// </summary>
        private void ShowNiccQuantityError(string errorMsg)
        {
            qntyEntry.Text = string.Empty;
            qntyEntry.SetBackgroundResource(Resource.Drawable.edit_text_background_border_light_red);
            quntyErrtxt.Text = errorMsg;
            quntyErrtxt.Visibility = ViewStates.Visible;
        }

        private void Batch_Touch(object sender, View.TouchEventArgs e)
        {
            // Focus is taken from the other two fields so the keyboard and input type apply to the
            // batch field.
            materialEntry.ClearFocus();
            qntyEntry.ClearFocus();
            if (isBatchEntryAllowed)
            {
                batchEntry.RequestFocusFromTouch();
                batchEntry.Focusable = true;
                batchEntry.Enabled = true;
                // The input type is set again on every touch from the stored isBatchNumeric flag.
                batchEntry.InputType = isBatchNumeric?InputTypes.ClassNumber | InputTypes.NumberFlagDecimal : InputTypes.ClassText;
                LNGUIManager.Instance.ShowSoftKeyboard(batchEntry);
            }
            else
            {
                batchEntry.Enabled = false;
            }
        }

        /// <summary>
        /// Returns the batch field to its initial gray, empty, disabled-for-input state, and makes
        /// the next submit send "F" for isBatchEntryAllowed.
        /// </summary>
        private void DisableBatchEntry()
        {
            isBatchEntryAllowed = false;
            batchEntry.Text = string.Empty;
            batchEntry.Enabled = false;
            batchEntry.Hint = string.Empty;
            batchEntry.SetBackgroundColor(Color.LightGray);
        }

        #endregion
    }
}
