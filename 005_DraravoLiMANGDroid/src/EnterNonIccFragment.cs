/*
 * Dialog fragment in which the user types a material number and a quantity and passes them to its
 * owning activity. The material is checked through the owner's ValidateMaterial when its field
 * loses focus and again on Submit. The quantity is checked on every text change against a lower
 * and an upper bound. An error clears the field, turns it red and shows a message, and typing into
 * a focused field turns it grey and hides the message. Submit and Close both report to the owner
 * through ProcessFragmentResult with the EnterMaterialNumber id; only Close finishes the dialog
 * itself.
 */
using System;

using Android.App;
using Android.OS;
using Android.Support.V4.Widget;

using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.Droid.DirectDelivery;

using Android.Text;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using Android.Content;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Draravo.LiMA_NG.Droid
{
    public class EnterNonIccFragment : LNGFragment
    {
        protected EditText qntyEntry;
        protected EditText materialEntry;
        protected Button submit;
        protected ImageButton close;
        protected TextView quntyErrtxt;
        protected TextView materialErrTxt;
        /// <summary>
        /// A separate typeface is loaded from the assets for each instance when the fragment is
        /// constructed.
        /// </summary>
        protected Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");

        /// <summary>
        /// The owner is set only through this factory, and both buttons report to it.
        /// </summary>
        public static EnterNonIccFragment Create(IFragmentOwner o)
        {
            return new EnterNonIccFragment { owner = o };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.ProcessResultDialogStyle);
        }

        public override void OnStart()
        {
            try
            {
                base.OnStart();
                submit.Typeface = customFontTypeMed;
                // Full screen width and screen height minus 460 pixels; for example, 1920 becomes
                // 1460. submit is already assigned, because OnCreateView runs before OnStart.
                Dialog.Window.SetLayout(base.Resources.DisplayMetrics.WidthPixels, (base.Resources.DisplayMetrics.HeightPixels) - 460);
            }
            catch (Exception sex) { NGLog.Logger().Error(sex, "Exception"); }

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.EnterNonIccView, container, false);

            quntyErrtxt = rootView.FindViewById<TextView>(Resource.Id.lblQntyErrMessage);
            materialErrTxt = rootView.FindViewById<TextView>(Resource.Id.lblMaterialErrMessage);
            // The material message view is visible from the start but holds no text.
            materialErrTxt.Visibility = ViewStates.Visible;
            materialErrTxt.Text = string.Empty;
            qntyEntry = rootView.FindViewById<EditText>(Resource.Id.enterQnty);
            qntyEntry.LongClickable = false;
            // The quantity field refuses long-click actions and uses a DecimalFilter built with 3.
            qntyEntry.SetFilters(new IInputFilter[] { new DecimalFilter(3) });
            qntyEntry.TextChanged += QntyEntry_TextChanged;
            materialEntry = rootView.FindViewById<EditText>(Resource.Id.enterMaterial);
            materialEntry.TextChanged += MaterialEntry_TextChanged;
            materialEntry.FocusChange += MaterialEntry_FocusChange;
            submit = rootView.FindViewById<Button>(Resource.Id.btnPageSubmit);
            submit.Click += (s, e) =>
            {
                // owner must be a DirectDeliveryMainActivity; otherwise the as cast yields null
                // and this call throws.
                LNGControllerResult resultStatus = (owner as DirectDeliveryMainActivity).ValidateMaterial(materialEntry.Text.Trim());
                if (resultStatus.Result == LNGControllerResult.ResultCode.Error)
                {
                    ShowMaterialEntryErrorMessage(Convert.ToString(resultStatus.Data));
                }
                else
                {
                    // Any non-Error result submits the untrimmed material text and the raw
                    // quantity text as a pair. This handler does not check the quantity again and
                    // does not close the dialog.
                    owner.ProcessFragmentResult((int)FragmentProcessID.EnterMaterialNumber, (int)ProcessAction.Submit, new LNGFragmentResultPack(this, new Tuple<string, string>(materialEntry.Text, qntyEntry.Text)));
                }
            };

            close = rootView.FindViewById<ImageButton>(Resource.Id.lblCloseBtn);
            close.Click += (s, e) =>
            {
                // Cancel carries no data, and the dialog closes after the owner has been told.
                owner.ProcessFragmentResult((int)FragmentProcessID.EnterMaterialNumber, (int)ProcessAction.Cancel, new LNGFragmentResultPack(this, null));
                Finish(null);
            };

            // The material field gets a numeric keyboard only when the EnterCylinder section's
            // ProdCodeType is Num, and a text keyboard otherwise, without suggestions in both
            // cases.
            if (ConfigurationManager.Instance.checkByKeyInSection("EnterCylinder", "ProdCodeType", "Num"))
            {
                materialEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
            }
            else
            {
                materialEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
            }
            // Open application keypad only
            InputMethodManager inputMethodManager = Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // Forces the soft keyboard to show as soon as the view is built.
            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            return rootView;
        }

        /// <summary>
        /// Validates only when the field loses focus with non-blank text. An Error clears the
        /// entry, and None with a message shows that message while keeping the entry. Any other
        /// result leaves the field as it is.
        /// </summary>
        protected virtual void MaterialEntry_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus && !string.IsNullOrWhiteSpace(materialEntry.Text))
            {
                LNGControllerResult resultStatus = (owner as DirectDeliveryMainActivity).ValidateMaterial(materialEntry.Text.Trim());
                if (resultStatus.Result == LNGControllerResult.ResultCode.Error)
                {
                    ShowMaterialEntryErrorMessage(Convert.ToString(resultStatus.Data));
                }
                else if (resultStatus.Result == LNGControllerResult.ResultCode.None)
                {
                    string upMessage = Convert.ToString(resultStatus.Data);
                    if (!string.IsNullOrEmpty(upMessage))
                    {
                        materialErrTxt.Text = upMessage;
                        materialErrTxt.Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        private void ShowMaterialEntryErrorMessage(string errorMsg)
        {
            // Clearing the text comes first because it fires MaterialEntry_TextChanged. If the
            // field is focused, that reset runs before the red background and message are applied,
            // so the error stays visible.
            materialEntry.Text = string.Empty;
            materialEntry.SetBackgroundResource(Resource.Drawable.LIMA_NG_TextBoxRed);
            materialErrTxt.Text = errorMsg;
            materialErrTxt.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The local variable shadows the field of the same name. Resets apply only while the field
        /// has focus, so clears made in code from the focus-loss path do not hide an error.
        /// </summary>
        protected void MaterialEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText materialEntry = sender as EditText;
            if (materialEntry.HasFocus)
            {
                materialErrTxt.Error = null;
                materialErrTxt.Visibility = ViewStates.Invisible;
                materialEntry.SetBackgroundResource(Resource.Drawable.LIMA_NG_TextBoxGrey);
            }
        }

        protected void QntyEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText qntyEntry = sender as EditText;

            // Check if quantity entry is not empty
            if (!string.IsNullOrEmpty(qntyEntry.Text))
            {
                // Check if entry is less than 1
                if (string.IsNullOrEmpty(qntyEntry.Text.Split('.')[0]))
                {
                    ShowNiccQuantityError(GetString(Resource.String.ErrQntyTooLow));
                    return;
                }

                // Check if entry exceeds max quantity value
                double qntyEntryInput;
                // Text that cannot be parsed leaves 0, which passes the upper check.
                double.TryParse(qntyEntry.Text, out qntyEntryInput);
                // For example, "100000" parses above 99999.999 and is rejected, while "99999.999"
                // passes.
                if (qntyEntryInput > 99999.999)
                {
                    ShowNiccQuantityError(GetString(Resource.String.ErrQntyTooHigh));
                    return;
                }
            }

            // The range checks run with or without focus, but the reset runs only while the field
            // is focused.
            if (qntyEntry.HasFocus)
            {
                quntyErrtxt.Error = null;
                quntyErrtxt.Visibility = ViewStates.Invisible;
                qntyEntry.SetBackgroundResource(Resource.Drawable.LIMA_NG_TextBoxGrey);
            }
        }

        private void ShowNiccQuantityError(string errorMsg)
        {
            // Setting the text to empty re-enters QntyEntry_TextChanged with empty text, which
            // skips the checks and may reset the field. The red background and message below are
            // applied after that reset, so they stay.
            qntyEntry.Text = string.Empty;
            qntyEntry.SetBackgroundResource(Resource.Drawable.LIMA_NG_TextBoxRed);
            quntyErrtxt.Text = errorMsg;
            quntyErrtxt.Visibility = ViewStates.Visible;
        }
    }
}
