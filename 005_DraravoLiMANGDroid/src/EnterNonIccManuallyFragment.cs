/*
 * Runs a full-screen dialog in which the user types a material code and a quantity for a delivery.
 * The hosting activity checks the input, and on success the material is added to the delivery.
 * OnCreate restores the two flags and sets the style. OnCreateView binds the views and wires their
 * handlers. Leaving the material field checks the code alone and shows its description or an
 * error. Submit checks both fields and, on success, closes the dialog and hands the material to
 * the activity. isSingleDelivery decides which activity type the host is cast to, and isReturn
 * decides whether the quantity counts as ordered or returned.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using System;
using System.Collections.Generic;
using Android.Views.InputMethods;

namespace Draravo.LiMA_NG.Droid
{
    public class EnterNonIccManuallyFragment : LNGFragment
    {
        protected EditText qntyEntry;
        protected EditText materialEntry;
        protected Button submit;
        protected ImageButton close;
        protected TextView quntyErrtxt;
        protected TextView materialErrTxt;
        protected TextView materialDesctxt;
        protected Activity context;
        /// <summary>
        /// Each instance loads its own copy of the bold font from assets; OnStart applies it to the
        /// submit button.
        /// </summary>
        protected Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
        protected bool isReturn;
        protected bool isSingleDelivery;
        /// <summary>
        /// Instances are built through this factory, which also stores the flags in the
        /// arguments so they are kept when the system recreates the fragment.
        /// </summary>
        public static EnterNonIccManuallyFragment NewInstance(Activity context, bool isReturn, bool isSingleDelivery)
        {
            var fragment = new EnterNonIccManuallyFragment(context, isReturn, isSingleDelivery);
            var args = new Bundle();
            args.PutBoolean("isReturn", isReturn);
            args.PutBoolean("isSingleDelivery", isSingleDelivery);
            fragment.Arguments = args;
            return fragment;
        }
        /// <summary>
        /// Android uses this public parameterless constructor when it recreates the fragment, so
        /// context stays null and the flags come only from Arguments.
        /// </summary>
        public EnterNonIccManuallyFragment()
        {
        }
        private EnterNonIccManuallyFragment(Activity context, bool isReturn, bool isSingleDelivery)
        {
            this.context = context;
            this.isReturn = isReturn;
            this.isSingleDelivery = isSingleDelivery;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without arguments the flags keep their constructor values, which are false after the
            // parameterless constructor.
            if (Arguments != null)
            {
                isReturn = Arguments.GetBoolean("isReturn");
                isSingleDelivery = Arguments.GetBoolean("isSingleDelivery");
            }
            // The style must be set before the dialog is built, which is why this runs in OnCreate
            // rather than in OnCreateView.
            SetStyle(Android.App.DialogFragmentStyle.NoFrame, Resource.Style.FullScreenDialogStyle);
        }
        public override void OnStart()
        {
            try
            {
                base.OnStart();
                submit.Typeface = customFontTypeMed;
                // The dialog fills the screen width and is 460 pixels shorter than the screen: a
                // 1920-pixel-high display gives a height of 1460. submit is bound in OnCreateView,
                // which runs before OnStart; any exception is logged and not rethrown.
                Dialog.Window.SetLayout(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - 460);

            }
            catch (Exception ex)
            {
                this.Logger().Error(ex, "Exception");
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            var view = inflater.Inflate(Resource.Layout.FragmentEnterNICCManually, container, false);
            quntyErrtxt = view.FindViewById<TextView>(Resource.Id.quantity_error);
            materialErrTxt = view.FindViewById<TextView>(Resource.Id.material_error);
            // The error and the description start hidden and empty; the two Show helpers below
            // switch between them.
            materialErrTxt.Visibility = ViewStates.Invisible;
            materialErrTxt.Text = string.Empty;
            materialDesctxt = view.FindViewById<TextView>(Resource.Id.material_description);
            materialDesctxt.Visibility = ViewStates.Invisible;
            materialDesctxt.Text = string.Empty;
            qntyEntry = view.FindViewById<EditText>(Resource.Id.quantity_entry);
            qntyEntry.LongClickable = false;
            qntyEntry.SetFilters(new IInputFilter[] { new DecimalFilter(3) });
            qntyEntry.TextChanged += QntyEntry_TextChanged;
            materialEntry = view.FindViewById<EditText>(Resource.Id.material_entry);
            qntyEntry.ImeOptions = ImeAction.Done;
            materialEntry.TextChanged += MaterialEntry_TextChanged;
            materialEntry.FocusChange += MaterialEntry_FocusChange;
            submit = view.FindViewById<Button>(Resource.Id.submit);
            submit.Click += Submit_Click;
            close = view.FindViewById<ImageButton>(Resource.Id.close);
            close.Click += (s, e) => Finish();
            // A configuration flag chooses a numeric or a text keyboard for the material code;
            // suggestions are off in both cases.
            if (ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeType", "Num"))
            {
                materialEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
            }

            else materialEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
            InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            // Opens the soft keyboard as soon as the view is created.
            imm.ToggleSoftInput(ShowFlags.Implicit, 0);
            return view;
        }
        private async void Submit_Click(object sender, EventArgs e)
        {
            LNGControllerResult result;
            // The host must be a SingleDeliveryProcessing when isSingleDelivery is set, and a
            // TripDeliveryProcessing otherwise, because the cast uses as and the result is called
            // at once.
            if (isSingleDelivery)
            {
                result = await (Activity as SingleDeliveryProcessing).ValidateNICCMaterialInput(materialEntry.Text, qntyEntry.Text);
            }
            else
            {
                result = await (Activity as TripDeliveryProcessing).ValidateNICCMaterialInput(materialEntry.Text, qntyEntry.Text);
            }
            // On an error result the data must be a dictionary holding "ErrorMsg".
            var response = result.Data as Dictionary<string, object>;
            if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {

                // Two owner values lead to the material error and one to the quantity error; any
                // other owner or result code does nothing.
                if (result.Owner == "materialEntry" || result.Owner == "InvalidMaterial")
                {

                    ShowMaterialEntryErrorMessage(response["ErrorMsg"] as string);
                    materialEntry.RequestFocus();
                }

                else if (result.Owner == "qntyEntry")
                {
                    quntyErrtxt.Text = response["ErrorMsg"] as string;
                    quntyErrtxt.Visibility = ViewStates.Visible;
                    qntyEntry.SetBackgroundResource(Resource.Drawable.round_edit_text_red);

                }
            }

            else if (result.Result == LNGControllerResult.ResultCode.Success)
            {

                // The quantity goes into only one of the two values, and the other stays "0": with
                // isReturn set and "2.5" typed, ordered is "0" and returned is "2.5".
                var orderedQnty = "0";
                var returnedqty = "0";

                if (isReturn)
                {
                    returnedqty = qntyEntry.Text;
                }

                else
                {
                    orderedQnty = qntyEntry.Text;
                }

                // The dialog is dismissed before the material is added, and the material text is
                // still read and upper-cased afterwards.
                Finish();

                if (isSingleDelivery)
                {
                    await (Activity as SingleDeliveryProcessing).AddMaterialToDelivery(materialEntry.Text.ToUpper(),
                    orderedQnty, returnedqty, string.Empty, false);
                }
                else
                {
                    await (Activity as TripDeliveryProcessing).AddMaterialToDelivery(materialEntry.Text.ToUpper(),
                    orderedQnty, returnedqty, string.Empty, true);
                }
            }

        }

        /// <summary>
        /// Checks the material code only when focus leaves a non-empty field. The code is checked
        /// without a quantity, so this differs from the submit check. Because the method is async
        /// void, the catch below is the only place its exceptions are handled.
        /// </summary>
        protected virtual async void MaterialEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            try
            {
                if (!e.HasFocus && !string.IsNullOrEmpty(materialEntry.Text))
                {
                    LNGControllerResult result;
                    if (isSingleDelivery)
                    {
                        result = await (Activity as SingleDeliveryProcessing).ValidateNICCMaterialInput(materialEntry.Text);
                    }
                    else
                    {
                        result = await (Activity as TripDeliveryProcessing).ValidateNICCMaterialInput(materialEntry.Text);
                    }
                    var response = result.Data as Dictionary<string, object>;
                    if (result.Result == LNGControllerResult.ResultCode.ShowError)
                    {
                        // An error plays a sound and clears the field; a popup clears the field
                        // only through its second handler, as the first handler is null.
                        CommonBase.playRumble(CommonBase.Sound.NoAccess);
                        ShowMaterialEntryErrorMessage(Convert.ToString(response["ErrorMsg"]));
                    }
                    else if (result.Result == LNGControllerResult.ResultCode.ShowPopup)
                    {
                        ShowPopupYesNo(Convert.ToString(response["message"]), null, (s, args) =>
                        {
                            materialEntry.Text = string.Empty;
                        });
                    }
                    else if (result.Result == LNGControllerResult.ResultCode.Success)
                    {
                        ShowMaterialDescription(Convert.ToString(response["MaterialDescription"]));

                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex, "Exception");
            }
        }
        
        /// <summary>
        /// The field is cleared first because clearing fires MaterialEntry_TextChanged, which hides
        /// the error when the field has focus. The red background and message are set after that
        /// reset so they stay visible.
        /// </summary>
        private void ShowMaterialEntryErrorMessage(string errorMsg)
        {
            materialEntry.Text = string.Empty;
            materialEntry.SetBackgroundResource(Resource.Drawable.round_edit_text_red);
            materialErrTxt.Text = errorMsg;
            materialDesctxt.Visibility = ViewStates.Invisible;
            materialErrTxt.Visibility = ViewStates.Visible;
        }
        private void ShowMaterialDescription(string description)
        {
            materialDesctxt.Visibility = ViewStates.Visible;
            materialErrTxt.Visibility = ViewStates.Invisible;
            materialDesctxt.Text = description;
        }

        /// <summary>
        /// The error is reset only while the field has focus, so a change made in code from
        /// elsewhere leaves the message in place.
        /// </summary>
        protected void MaterialEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var editText = sender as EditText;
            if (editText.HasFocus)
            {
                materialErrTxt.Error = null;
                materialErrTxt.Visibility = ViewStates.Invisible;
                editText.SetBackgroundResource(Resource.Drawable.round_edit_text);
            }
        }

        protected void QntyEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var editText = sender as EditText;
            if (!string.IsNullOrEmpty(qntyEntry.Text))
            {
                // The whole-number part is empty when the text starts with a dot, so ".5" is
                // rejected as invalid.
                if (string.IsNullOrEmpty(qntyEntry.Text.Split('.')[0]))
                {
                    ShowNiccQuantityError(GetString(Resource.String.validation_qty_invalid));
                    return;
                }
                double qntyInDouble;
                // When the parse fails the value stays 0, so the maximum check passes. "100000"
                // parses above 99999.999, so it is shown as too large and cleared.
                double.TryParse(qntyEntry.Text, out qntyInDouble);
                if (qntyInDouble > 99999.999)
                {
                    ShowNiccQuantityError(GetString(Resource.String.validation_qty_max));
                    return;

                }
            }
            // Reached only when the text is empty or passed both checks; as with the material
            // field, focus is needed before the message is reset.
            if (editText.HasFocus)
            {
                quntyErrtxt.Error = null;
                quntyErrtxt.Visibility = ViewStates.Invisible;
                editText.SetBackgroundResource(Resource.Drawable.round_edit_text);
            }
        }

        /// <summary>
        /// Clearing first re-enters QntyEntry_TextChanged with empty text, which skips the checks
        /// and may hide the message. The message is shown after that, so it remains.
        /// </summary>
        private void ShowNiccQuantityError(string errorMsg)
        {
            qntyEntry.Text = string.Empty;
            qntyEntry.SetBackgroundResource(Resource.Drawable.round_edit_text_red);
            quntyErrtxt.Text = errorMsg;
            quntyErrtxt.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Drops the fragment's references to its fields and message views. It must only run once
        /// no handler above can fire, since each of them uses these fields.
        /// </summary>
        protected void ClearInfo()
        {
            materialEntry = qntyEntry = null;
            quntyErrtxt = materialDesctxt = materialErrTxt = null;
        }
    }
}
