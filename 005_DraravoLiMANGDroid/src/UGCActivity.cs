/*
 * Handles a UGC barcode in two passes through the UGC controller: enter or scan it, re-enter it to
 * confirm, then upload it. Continue first sends the barcode to ValidationPopup. An OK owned by
 * BarcodeReconfirm keeps that entry, clears the field and changes the prompt to ask for a rescan.
 * The next Continue sends both entries to RevalidationPopup, and an OK owned by BarcodeConfirm
 * uploads the barcode with a scanned-or-typed flag. The prompt label's text is the only record of
 * which pass is active. ProcessResult dispatches every controller answer and may chain further
 * controller calls, show errors or close the activity with a result code. A navigation drawer
 * offers About, Reset and placeholder items.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using System.Threading.Tasks;
using Android;
using Android.Text.Style;
using Java.Lang;
using Android.Text;
using Android.Graphics;
using Android.Content.PM;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Draravo.LiMA_NG.HardwareAbstraction;
using Draravo.LiMA_NG.Common;
using Android.Support.V7.Widget;
using Java.Util;
using Toolbar = Android.Widget.Toolbar;
using Android.Support.Design.Widget;
namespace Draravo.LiMA_NG.Droid
{
	[Activity(Label = "UGCActivity", Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
	public partial class UGCActivity : LNGActivity
	{
		private Android.Support.V4.Widget.DrawerLayout drawerLayout;
		private Android.Support.Design.Widget.NavigationView navigationView;
		private Android.App.AlertDialog alertDialog;
		/// <summary>
		/// Loaded when the activity object is constructed and used for the Continue button.
		/// </summary>
		private Android.Graphics.Typeface customFontTypeMed = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");
		ILNGController ugcController = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.UGC);
		private EditText txtBarcode;
		private TextView lblBarcode;
		private TextView errMsgBarcode;
		/// <summary>
		/// Set when the first entry is accepted and sent as "Barcode" during the confirming pass,
		/// paired with the field text as "BarcodeReConfirm".
		/// </summary>
		private string firstEnteredBarcode;
		/// <summary>
		/// Only ProcessBarcode sets this, to true. The upload reports it as IsScanned "1" or "0".
		/// </summary>
		private bool IsScannedInput;
		private ProgressDialog progressDialog;

		public override void OnBackPressed()
		{
			try
			{
				// While the label shows the rescan prompt, back returns to the first pass instead
				// of leaving. firstEnteredBarcode is kept and is overwritten on the next accepted
				// entry.
				if (lblBarcode.Text == Resources.GetString(Resource.String.strPlzRescanBarcode))
				{
					lblBarcode.Text = Resources.GetString(Resource.String.strEnterUGCBarcode);
					clearUIErrorMode();
				}
				else
				{
					// Yes sends a RevalidationPopup submit with null data and handles the answer
					// like any other result. No does nothing.
					ShowPopupYesNo(Resource.String.UGCQuestionWhenClickBackButton, new EventHandler(async (s, e) =>
					{
						var result = await ugcController.ProcessUserEvent((int)UGCController.Views.RevalidationPopup, (int)UGCController.UserEvents.Submit, null);
						await ProcessResult(result);
					}), null);
				}
			}
			catch (System.Exception ex)
			{
				NGLog.Logger(nameof(OnBackPressed)).Error(ex, "Exception");
			}
		}

		protected override void ProcessBarcode(LNGBarcode barcode)
		{
			try
			{
				// The flag is set before the UI update that writes the text.
				IsScannedInput = true;
				RunOnUiThread(() =>
				{
					// Setting Text raises OnBarcodeTextChanged, which clears any error display.
					txtBarcode.Text = barcode.Content;
					ContinueWithBarcodeScanning();
					txtBarcode.Focusable = true;
				});
			}
			catch (System.Exception ex)
			{
				NGLog.Logger(nameof(ProcessBarcode)).Error(ex, "Exception");
			}
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			try
			{
				base.OnCreate(savedInstanceState);
				SetContentView(Resource.Layout.tan_write_off_ugc);
				drawerLayout = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawerLayout);
				var toolbar = FindViewById<Toolbar>(Resource.Id.toolBar);
				SetActionBar(toolbar);
				ActionBar.SetDisplayShowTitleEnabled(false);
				ActionBar.SetHomeAsUpIndicator(Resources.GetDrawable(Resource.Drawable.icon_hamburger));
				ActionBar.SetDisplayHomeAsUpEnabled(true);
				ActionBar.SetHomeButtonEnabled(true);
				navigationView = FindViewById<NavigationView>(Resource.Id.nav);
				ImageButton btnClose = navigationView.GetHeaderView(0).FindViewById<ImageButton>(Resource.Id.btnCloseNavigationBar);
				btnClose.Click += BtnCloseNavigationBar_Click;
				toolbar.NavigationOnClick += ToolBar_NavigationOnClick;
				navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
				lblBarcode = FindViewById<TextView>(Resource.Id.tanWriteOff_lblBarcode);
				errMsgBarcode = FindViewById<TextView>(Resource.Id.errMsgBarcode);
				txtBarcode = FindViewById<EditText>(Resource.Id.tan_write_off_ugc_txtEnterUGCBarcode);
				CreateDividerLineBetweenMenuItem();
				navigationView.ItemIconTintList = null;
				ChangeMenuItemFontSize();
				Button btnContinue = FindViewById<Button>(Resource.Id.tan_write_btnContinue);
				btnContinue.Click += BtnContinue_Click;
				btnContinue.Typeface = customFontTypeMed;

				View scanButton = FindViewById<ImageButton>(Resource.Id.tan_write_off_ugc_imgScanUGCBarcode);
				scanButton.Enabled = true;
				scanButton.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
				scanButton.Click += (s, e) =>
				{
					Scan();
				};

				txtBarcode.TextChanged += OnBarcodeTextChanged;
				RegisterForBarcodes();
			}
			catch (System.Exception ex)
			{
				NGLog.Logger(nameof(OnCreate)).Error(ex, "Exception");
			}
		}

		async void BtnContinue_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog stays up while nested ProcessResult calls await the upload, and the
				// finally block hides it in every outcome. An exception is also logged and shown
				// as a toast.
				ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.ugc_validity_message));
				if (lblBarcode.Text == Resources.GetString(Resource.String.strPlzRescanBarcode))
				{
					var useData = new Dictionary<string, string> { { "Barcode", firstEnteredBarcode }, { "BarcodeReConfirm", txtBarcode.Text } };
					var result = await ugcController.ProcessUserEvent((int)UGCController.Views.RevalidationPopup, (int)UGCController.UserEvents.Submit, useData);
					await ProcessResult(result);
				}
				else
				{
					var useData = new Dictionary<string, string> { { "Barcode", txtBarcode.Text } };
					var result = await ugcController.ProcessUserEvent((int)UGCController.Views.ValidationPopup, (int)UGCController.UserEvents.Submit, useData);
					await ProcessResult(result);
				}
			}
			catch (System.Exception ex)
			{
				NGLog.Logger(nameof(BtnContinue_Click)).Error(ex, "Exception");
				Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
			}
			finally
			{
				HideProgressBar(progressDialog);
			}

		}

		async Task ProcessResult(LNGControllerResult result)
		{
			if (result.Result == LNGControllerResult.ResultCode.Warning)
			{
				ShowUIValidation(result);
			}
			else if (result.Result == LNGControllerResult.ResultCode.OK)
			{
				// Enum.Parse throws ArgumentException when Owner is not an enum member name.
				// Owners other than these two cases fall through with no effect.
				switch ((UGCController.Owner)System.Enum.Parse(typeof(UGCController.Owner), result.Owner))
				{
					case UGCController.Owner.BarcodeConfirm:
						await ProcessUGCBarcodeToServer();
						break;
					case UGCController.Owner.BarcodeReconfirm:
						HandleBarcodeReconfirmation();
						break;
				}
			}
			else if (result.Result == LNGControllerResult.ResultCode.InvalidNetwork)
			{
				// The controller's ShowError: a barcode that is empty, invalid or not confirmed
				// (owner Barcode). Its network failures come as ShowMessage, the branch above.
				ShowUIValidation(result);
			}
			else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
			{
				// FinishWithResult data must be a Dictionary<string,object> with "Msg" and
				// "NextScreen". NextScreen is unboxed to actionResultCode only when the user
				// closes the popup.
				var valuesForAction = result.Data as Dictionary<string, object>;
				var msg = valuesForAction["Msg"];
				ShowPopupOk(valuesForAction["Msg"] as string, new EventHandler((s, e) =>
				{
					var nextScreen = valuesForAction["NextScreen"];
					Finish((ProcessFlowConstants.actionResultCode)nextScreen);
				}));
			}
			else if (result.Result == LNGControllerResult.ResultCode.Cancelled)
			{
				// For Cancelled, the Data itself is the actionResultCode to finish with.
				Finish((ProcessFlowConstants.actionResultCode)result.Data);
			}
		}

		private void HandleBarcodeReconfirmation()
		{
			// The entry is copied before the field is cleared. Clearing raises TextChanged, so the
			// error state is reset too.
			firstEnteredBarcode = txtBarcode.Text;
			txtBarcode.Text = string.Empty;
			lblBarcode.Text = Resources.GetString(Resource.String.strPlzRescanBarcode);
			txtBarcode.ClearFocus();
		}

		/// <summary>
		/// ShowUIValidation already plays the error sound, so this path plays it twice.
		/// </summary>
		private void HandleNetworkFailureMessage(LNGControllerResult result)
		{
			txtBarcode.ClearFocus();
			ShowUIValidation(result);
			NGLog.Logger(nameof(HandleNetworkFailureMessage)).Information("Connection Offline-Cannot Process UGC.");
			CommonBase.playRumble(CommonBase.Sound.Error);
		}

		private async Task ProcessUGCBarcodeToServer()
		{
			var useData = new Dictionary<string, string> { { "Barcode", txtBarcode.Text }, { "IsScanned", IsScannedInput ? "1" : "0" } };
			var result = await ugcController.ProcessUserEvent((int)UGCController.Views.UploadTransactionPopUp, (int)UGCController.UserEvents.Submit, useData);
			await ProcessResult(result);
		}

		private void ShowUIValidation(LNGControllerResult result)
		{
			{
				CommonBase.playRumble(CommonBase.Sound.Error);
				// "Barcode" and "NetworkFailureMessage" errors are shown inline under the field.
				// Any other owner gets a toast of Data as a string, which is null when Data is not
				// a string.
				switch (result.Owner)
				{
					case "Barcode":
					case "NetworkFailureMessage":
						HighlightUiError(result.Data as string);
						break;
					default:
						Toast.MakeText(this, result.Data as string, ToastLength.Long).Show();
						break;
				}
			}
		}

		private void HighlightUiError(string msg)
		{
			// Clearing the text first raises OnBarcodeTextChanged, which runs clearUIErrorMode.
			// Setting the border and message after that keeps them visible; the reverse order
			// would wipe them at once.
			txtBarcode.Text = string.Empty;
			txtBarcode.SetBackgroundResource(Resource.Drawable.ErrorBorder);
			errMsgBarcode.Visibility = ViewStates.Visible;
			errMsgBarcode.SetText(msg, TextView.BufferType.Normal);
		}

		private void OnBarcodeTextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			clearUIErrorMode();
		}

		private void clearUIErrorMode()
		{
			txtBarcode.SetBackgroundResource(Resource.Drawable.EditBoxBackground);
			errMsgBarcode.Error = null;
			errMsgBarcode.Visibility = ViewStates.Invisible;
		}

		private void ResetBarcodes()
		{
			// Yes clears only the text. The prompt label is left as it is, so a reset during the
			// confirming pass stays in that pass.
			ShowPopupYesNo(Resource.String.strOIResetJobMessage, new EventHandler((s, e) =>
			{
				txtBarcode.Text = string.Empty;
			}), null);
		}

		private void ChangeMenuItemFontSize()
		{
			// Every item with a non-empty title gets a title 1.2 times larger and the same home
			// icon.
			for (int i = 0; i < navigationView.Menu.Size(); i++)
			{
				var iconID = Resource.Drawable.icon_home;
				var menuItem = navigationView.Menu.GetItem(i);
				var s = System.Convert.ToString(navigationView.Menu.GetItem(i).TitleFormatted);
				{
					if (!string.IsNullOrEmpty(s))
					{
						var title = new SpannableString(s);
						// Both spans cover the whole title, from 0 to its length.
						title.SetSpan(new CustomTypefaceSpan(""), 0, title.Length(), SpanTypes.InclusiveExclusive);
						title.SetSpan(new RelativeSizeSpan(1.2f), 0, title.Length(), SpanTypes.InclusiveExclusive);
						menuItem.SetTitle(title);
						menuItem.SetIcon(iconID);
						navigationView.Menu.GetItem(i).SetTitle(title);
					}
				}
			}
		}

		private void BtnCloseNavigationBar_Click(object sender, EventArgs e)
		{
			if (drawerLayout.IsDrawerOpen(navigationView))
			{
				drawerLayout.CloseDrawer(navigationView);
			}
		}

		private void ToolBar_NavigationOnClick(object sender, EventArgs e)
		{
			drawerLayout.OpenDrawer(navigationView);
		}

		private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
		{
			{
				switch (e.MenuItem.ItemId)
				{
					case (Resource.Id.nav_about):
						{
							var trans = FragmentManager.BeginTransaction();
							// Any earlier "dialog" fragment is removed before About is shown, so
							// only one is open. The transaction is also added to the back stack.
							Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
							if (prev != null)
							{
								trans.Remove(prev);
							}
							trans.AddToBackStack("dailog");
							var fragment = AboutDetails.NewInstance(null, true);
							fragment.Cancelable = false;
							fragment.Show(trans, "dialog");
							drawerLayout.CloseDrawer(navigationView);
							break;
						}
					case (Resource.Id.nav_reset):
						{
							// The reset prompt appears only when the field has text, and the
							// drawer closes either way.
							if (!string.IsNullOrEmpty(txtBarcode.Text))
							{
								ResetBarcodes();
							}

							drawerLayout.CloseDrawer(navigationView);
							break;
						}
					// Any menu item not handled above only closes the drawer and shows a "coming
					// soon" toast.
					default:
						{
							drawerLayout.CloseDrawer(navigationView);
							Toast.MakeText(this, Resources.GetString(Resource.String.strMenuComingSoon), ToastLength.Long).Show();
							break;
						}
				}
			}
		}
	}
}
