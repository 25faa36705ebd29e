/*
 * Shows a dialog where the user keys in a cylinder barcode by hand, optionally a second time to
 * confirm it, and hands the entry to the host MaterialMovementDtlsActivity for checking.
 * UpdateControls reads configuration to pick the keypad type and to decide whether the confirm
 * field is shown. When the first field loses focus, its text is checked at once through the host's
 * ValidateBarcode. Save sends both fields through ValidateUserInput; ProcessResult then marks the
 * field named by the result's Owner, or on OK calls ProcessSaveManualData, which validates the
 * barcode again and calls Finish on success. Any edit to either field clears that field's error
 * styling.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using static Android.Views.View;

namespace Draravo.LiMA_NG.Droid
{
	public class MaterialMovementEnterICCManually : LNGFragment
    {
		private EditText barcodeEntry;
		private EditText barcodeConEntry;
		private TextView tvBarcodeConEntry;
		private TextView barcodeErrTxt;
		private TextView barcodeConErrTxt;
		private Context contx;
		private string confirmBarcodeRequired;
		/// <summary>
		/// Static, so every instance shares it and each NewInstance call overwrites it.
		/// </summary>
		private static Android.App.Activity _parentActivity;

		/// <summary>
		/// Stores the activity in the static field and attaches the bundle as Arguments on a
		/// fragment built with the parameterless constructor.
		/// </summary>
		public static MaterialMovementEnterICCManually NewInstance(Android.App.Activity context, Bundle bundle)
        {
			_parentActivity = context;
			var fragment = new MaterialMovementEnterICCManually();
			fragment.Arguments = bundle;
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
				// Applies the frameless style with the custom dialog theme. This is done in
				// OnCreate because a DialogFragment's style has to be set before its dialog is
				// built.
				SetStyle(DialogFragmentStyle.NoFrame, Resource.Style.CustomDialogTheme);
				Dialog d = this.Dialog;
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = null;
			try
			{
				view = inflater.Inflate(Resource.Layout.layout_fragment_enter_icc_manually, container, false);
				barcodeEntry = view.FindViewById<EditText>(Resource.Id.barcodeEntry);
				barcodeConEntry = view.FindViewById<EditText>(Resource.Id.barcodeConEntry);
				barcodeErrTxt = view.FindViewById<TextView>(Resource.Id.barcodeErrTxt);
				barcodeConErrTxt = view.FindViewById<TextView>(Resource.Id.barcodeConErrTxt);
				tvBarcodeConEntry = view.FindViewById<TextView>(Resource.Id.tvBarcodeConEntry);
				// With long-click turned off on both fields, a long press does not open the text
				// selection menu.
				barcodeEntry.LongClickable = false;
				barcodeConEntry.LongClickable = false;
				barcodeEntry.TextChanged += BarcodeEntry_TextChanged;
				barcodeEntry.FocusChange += BarcodeEntry_FocusChange;
				barcodeEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
				barcodeConEntry.CustomSelectionActionModeCallback = new TextEditorCallBack();
				barcodeConEntry.TextChanged += BarcodeConEntry_TextChanged;
				if (contx!= null)
				{
					Dialog d = new Dialog(contx);
				}
				var saveBtn = view.FindViewById<Button>(Resource.Id.saveBtn);
				saveBtn.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
				saveBtn.Click += (sender, e) =>
				 {
					 SaveManualData();
				 };
				var closeBtn = view.FindViewById<ImageButton>(Resource.Id.closeBtn);
				closeBtn.Click += (sender, e) =>
				 {
					 this.Finish(null);
				 };
				// This runs only after every view has been looked up, because it sets InputType
				// and Visibility on those views.
				UpdateControls();
			}
			catch (Exception e)
			{
				NGLog.Logger().Error(e, "Exception");
			}
			return view;
		}
		protected void UpdateControls()
		{
			try
			{
				// When this configuration check is true, both fields get a numeric keypad;
				// otherwise they get a text keypad. Suggestions are turned off in both cases.
				if (ConfigurationManager.Instance.checkForKeyPadType("EnterCylinder", "ValidSerialChar"))
				{
					this.barcodeEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
					this.barcodeConEntry.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
				}
				else
				{
					this.barcodeConEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
					this.barcodeEntry.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
				}
				// The string acts as a flag: it is non-empty only when the configured value is
				// exactly "Yes". Any other value, including a missing one, leaves it empty, which
				// hides the confirm field here and turns off masking in BarcodeEntry_FocusChange.
				confirmBarcodeRequired = ConfigurationManager.Instance.GetKeyAsString("DeliverCylinder\\ConfirmKeyedSerial") == "Yes" ? "confirm required" : string.Empty;
				if (string.IsNullOrEmpty(confirmBarcodeRequired))
				{
					// Gone removes the confirm label and field from the layout entirely instead of
					// only hiding them.
					barcodeConEntry.Visibility = ViewStates.Gone;
					tvBarcodeConEntry.Visibility = ViewStates.Gone;
				}
				else
				{
					tvBarcodeConEntry.Visibility = ViewStates.Visible;
					barcodeConEntry.Visibility = ViewStates.Visible;
				}

			}
			catch (Exception e)
			{
				NGLog.Logger().Error(e, "Exception");
			}
		}
		/// <summary>
		/// On gaining focus, the first field shows its text plainly again. On losing focus,
		/// non-empty text is trimmed and validated by the host. An Error result empties both fields
		/// and shows the returned message in red with the error sound. An OK result, when
		/// confirmation is required, masks the field with password dots while the confirmation is
		/// keyed.
		/// </summary>
		private async void BarcodeEntry_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
		{
			EditText txtBarcode = sender as EditText;
			if (e.HasFocus)
			{
				barcodeEntry.TransformationMethod = HideReturnsTransformationMethod.Instance;
			}
			else
			{
				try
				{
				// An empty field is not validated, so leaving it blank shows no error.
				if (!string.IsNullOrEmpty(txtBarcode.Text))
				{
					// If the host is not a MaterialMovementDtlsActivity, this cast throws, and the
					// exception is logged below.
					var res = await ((MaterialMovementDtlsActivity)Activity).ValidateBarcode(txtBarcode.Text.Trim());
					if (res.Result == LNGControllerResult.ResultCode.Error)
					{
						barcodeEntry.Text = string.Empty;
						barcodeConEntry.Text = string.Empty;
						barcodeEntry.SetBackgroundResource(Resource.Drawable.border_red_background);
						barcodeErrTxt.Visibility = ViewStates.Visible;
						barcodeErrTxt.Text = res.Data as string;
						CommonBase.playRumble(CommonBase.Sound.ERROR_SOUND);
					}
					else if (res.Result == LNGControllerResult.ResultCode.OK && !string.IsNullOrEmpty(confirmBarcodeRequired))
					{
						this.barcodeEntry.TransformationMethod = PasswordTransformationMethod.Instance;
					}

				}
				}
				catch (Exception ex)
				{
					NGLog.Logger().Error(ex, "Exception");
				}
			}
		}

		/// <summary>
		/// Any edit clears the error text and error state and puts back the white bordered
		/// background, so a red mark lasts only until the user types again.
		/// </summary>
		void BarcodeEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			var barcodeEntry = sender as EditText;
			if (!barcodeEntry.HasFocus)
			{
				barcodeErrTxt.Error = null;
				barcodeErrTxt.Visibility = ViewStates.Invisible;
				barcodeEntry.SetBackgroundResource(Resource.Drawable.square_border_dropdown_white_background);
			}
			else
			{
				barcodeErrTxt.Error = null;
				barcodeErrTxt.Visibility = ViewStates.Invisible;
				barcodeEntry.SetBackgroundResource(Resource.Drawable.square_border_dropdown_white_background);
			}
		}

		/// <summary>
		/// Does the same reset for the confirm field, and ignores a sender that is not an EditText.
		/// </summary>
		void BarcodeConEntry_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			var barcodeConEntry = sender as EditText;
			if (barcodeConEntry != null)
			{
				if (!barcodeConEntry.HasFocus)
				{
					barcodeConErrTxt.Error = null;
					barcodeConErrTxt.Visibility = ViewStates.Invisible;
					barcodeConEntry.SetBackgroundResource(Resource.Drawable.square_border_dropdown_white_background);
				}
				else
				{
					barcodeConErrTxt.Error = null;
					barcodeConErrTxt.Visibility = ViewStates.Invisible;
					barcodeConEntry.SetBackgroundResource(Resource.Drawable.square_border_dropdown_white_background);
				}
			}
		}
		/// <summary>
		/// Keeps the attaching context in contx for use by OnCreateView.
		/// </summary>
		public override void OnAttach(Context context)
		{
			try
			{
				base.OnAttach(context);
				contx = context;
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}

		public override void OnStart()
		{
			try
			{
				base.OnStart();
				if (Dialog != null)
				{
					// Sizes the dialog window to the full screen width and the screen height less
					// 260 pixels; on a 1920-pixel-high screen that gives 1660. This is done in
					// OnStart because the dialog window exists by then.
					Dialog.Window.SetLayout(this.Resources.DisplayMetrics.WidthPixels, (this.Resources.DisplayMetrics.HeightPixels - 260));
				}
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}
		/// <summary>
		/// Builds the input from the Manual_Button mode and both trimmed field texts, lets the host
		/// validate it, and passes the result to ProcessResult. Because the method is async void,
		/// exceptions are caught and logged here, including any thrown inside ProcessResult.
		/// </summary>
		private async void SaveManualData()
		{
			try
			{
			MaterialMovementDtlsActivity parentActivity = (MaterialMovementDtlsActivity)this.Activity;
			Dictionary<string, object> inputData = new Dictionary<string, object>()
			{
				{ "Mode", MaterialMovementController.Owner.Manual_Button },
				{ "Barcode",barcodeEntry.Text.Trim()},
				{ "ConfirmBarcode",barcodeConEntry.Text.Trim()}
			};
			LNGControllerResult res = await parentActivity.ValidateUserInput(inputData);
			ProcessResult(res);
			inputData.Clear();
			}
			catch (Exception ex)
			{
				NGLog.Logger().Error(ex, "Exception");
			}
		}


		/// <summary>
		/// SoftError and Error are handled alike, and Owner decides which field is marked.
		/// "Barcode" and "ConfirmBarcode" each mark their own field and move focus to it.
		/// "BarcodeDoesNotMatch" empties both fields, shows the message under the first field and
		/// hides the confirm error, so only one message is visible. Any other Owner changes nothing
		/// on screen.
		/// </summary>
		private void ProcessResult(LNGControllerResult result)
		{
			
			if (result.Result == LNGControllerResult.ResultCode.SoftError || result.Result == LNGControllerResult.ResultCode.Error)
			{
				if (result.Owner == "Barcode")
				{
					barcodeEntry.SetBackgroundResource(Resource.Drawable.border_red_background);
					barcodeErrTxt.SetText(result.Data.ToString(), TextView.BufferType.Normal);
					barcodeErrTxt.Visibility = ViewStates.Visible;
					barcodeEntry.RequestFocus();
					CommonBase.playRumble(CommonBase.Sound.ERROR_SOUND);
				}
				else if (result.Owner == "ConfirmBarcode")
				{
					barcodeConEntry.SetBackgroundResource(Resource.Drawable.border_red_background);
					barcodeConErrTxt.SetText(result.Data.ToString(), TextView.BufferType.Normal);
					barcodeConErrTxt.Visibility = ViewStates.Visible;
					barcodeConEntry.RequestFocus();
					CommonBase.playRumble(CommonBase.Sound.ERROR_SOUND);
				}
				else if(result.Owner== "BarcodeDoesNotMatch")
				{
					barcodeEntry.Text = barcodeConEntry.Text = string.Empty;
					barcodeErrTxt.SetText(result.Data.ToString(), TextView.BufferType.Normal);
					barcodeErrTxt.Visibility = ViewStates.Visible;
					barcodeConErrTxt.Visibility = ViewStates.Invisible;
					barcodeEntry.SetBackgroundResource(Resource.Drawable.border_red_background);
					CommonBase.playRumble(CommonBase.Sound.ERROR_SOUND);
				}
			}
			else if (result.Result == LNGControllerResult.ResultCode.OK)
			{
				// On OK, Data must be a dictionary with a "Barcode" key. If Data is null, indexing
				// throws a NullReferenceException; if the key is missing, it throws a
				// KeyNotFoundException. Either is caught by SaveManualData.
				var data = result.Data as Dictionary<string, object>;
				ProcessSaveManualData(data["Barcode"] as string);
			}
		}

		/// <summary>
		/// Validates the barcode again through the host. An Error result with Owner "ValidateItem"
		/// shows a popup and leaves the fields as they are; any other Error empties and marks them.
		/// An OK result with Owner "ValidateItem" only calls Finish. An OK result whose Data text
		/// contains "Valid" calls Finish and then has the host display the barcode. Any other OK
		/// result does nothing.
		/// </summary>
		private async Task ProcessSaveManualData(string barcode)
		{
			try
			{
				MaterialMovementDtlsActivity parent = (MaterialMovementDtlsActivity)this.Activity;
				var res = await parent.ValidateBarcode(barcode);
				if (res.Result == LNGControllerResult.ResultCode.Error )
				{
					if (res.Owner == "ValidateItem")
					{
						ShowPopupOk(res.Data as string);
					}
					else
					{
						barcodeEntry.Text = string.Empty;
						barcodeConEntry.Text = string.Empty;
						barcodeEntry.SetBackgroundResource(Resource.Drawable.border_red_background);
						barcodeErrTxt.Visibility = ViewStates.Visible;
						barcodeErrTxt.Text = res.Data as string;
						CommonBase.playRumble(CommonBase.Sound.ERROR_SOUND);
					}

				}
				else if (res.Result == LNGControllerResult.ResultCode.OK && res.Owner == "ValidateItem")
				{
					this.Finish(null);
				}
				else if (res.Result == LNGControllerResult.ResultCode.OK && res.Data.ToString().Contains("Valid"))
				{
					this.Finish(null);
					// Uses the parent reference taken at the start of the method instead of
					// reading Activity again after Finish.
					parent.ProcessDisplayData(barcode, "1", 0);
				}
			}
			catch (Exception ex)
			{
				// Any exception empties both fields, marks both in red and shows the exception
				// message under the first field.
				barcodeEntry.Text = barcodeConEntry.Text = string.Empty;
				barcodeEntry.SetBackgroundResource(Resource.Drawable.border_red_background);
				barcodeErrTxt.SetText(ex.Message, TextView.BufferType.Normal);
				barcodeErrTxt.Visibility = ViewStates.Visible;
				barcodeConEntry.SetBackgroundResource(Resource.Drawable.border_red_background);
				CommonBase.playRumble(CommonBase.Sound.ERROR_SOUND);
			}
		}
	}
}
