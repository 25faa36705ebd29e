/*
 * Handles goods receipt by barcode. A code arrives from a hardware or camera scan through
 * ProcessBarcode or is typed into the field, and Continue sends it to the GoodsRecepit controller
 * as an Edit event. ProcessResult routes each reply and can call itself through
 * SendGoodsReceiptToServer, so a confirmed barcode leads to a Save whose reply comes back through
 * the same method. IsScannedInput is state shared between the scan path and the upload. A
 * navigation drawer offers an About item that opens the AboutDetails dialog; every other item only
 * shows a notice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "GoodsReceiptActivity",  Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class GoodsReceiptActivity : LNGActivity
    {
        /// <summary>
        /// Loaded from the app assets once per activity instance, when the field is initialised; it
        /// is applied to the Continue button.
        /// </summary>
        private Typeface customFontTypeMed = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
        private DrawerLayout drawerLayout;
        private NavigationView navigationView;
        private AlertDialog alertDialog;
        private EditText txtBarcode;
        private TextView lblBarcode, title, errMsgBarcode;
        private ILNGController goodsReceiptController = LNGControllerFactory.Instance.GetController(LNGControllerFactory.Controllers.GoodsRecepit);
        /// <summary>
        /// Set to true by a hardware or camera scan and sent as IsScanned on upload; a successful
        /// upload resets it.
        /// </summary>
        string firstEnteredBarcode;
        private bool IsScannedInput;
        private ProgressDialog progressDialog;

        public override void OnBackPressed()
        {
            try
            {
                // The controller event runs only after a Yes answer; a Cancelled reply then closes
                // the activity through ProcessResult.
                ShowPopupYesNo(Resource.String.NavigateBackMessage
                               , async (s, e) =>
                               {
                                   LNGControllerResult res = await goodsReceiptController.ProcessUserEvent(0, 1, null);
                                   await ProcessResult(res);
                               }
                              );
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }

        }

        /// <summary>
        /// The flag is set before the UI update, so it is already true when the queued block runs.
        /// The field work goes through RunOnUiThread because views may only be changed on the UI
        /// thread. Setting Text fires OnBarcodeTextChanged, which clears any error display first.
        /// </summary>
        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            try
            {
                IsScannedInput = true;
                RunOnUiThread(() =>
                {
                    txtBarcode.Text = barcode.Content;
                    ContinueWithBarcodeScanning();
                    txtBarcode.Focusable = true;
                });
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.goodsreceipt);
                drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                var toolbar = FindViewById<Android.Widget.Toolbar>(Resource.Id.toolbar);
                SetActionBar(toolbar);

                ActionBar.SetDisplayShowTitleEnabled(false);
                // Replaces the up arrow with the menu icon; the toolbar's navigation click then
                // opens the drawer.
                ActionBar.SetHomeAsUpIndicator(Resources.GetDrawable(Resource.Drawable.ic_menu));
                ActionBar.SetDisplayHomeAsUpEnabled(true);
                ActionBar.SetHomeButtonEnabled(true);

                navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
                navigationView.GetHeaderView(0).FindViewById<ImageButton>(Resource.Id.btnCloseNavView).Click += BtnCloseNavigationBar_Click;

                toolbar.NavigationOnClick += ToolBar_NavigationOnClick;
                navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;

                title = FindViewById<TextView>(Resource.Id.title);
                title.Text = GetString(Resource.String.GoodsReceiteTxt);
                lblBarcode = FindViewById<TextView>(Resource.Id.lblBarcode);
                lblBarcode.Text = GetString(Resource.String.scanBarcode);
                errMsgBarcode = FindViewById<TextView>(Resource.Id.graerrbarcode_tv);

                txtBarcode = FindViewById<EditText>(Resource.Id.graBarcode);
                txtBarcode.Hint = GetString(Resource.String.scanBarcode);

                CreateDividerLineBetweenMenuItem();
                // A null tint list lets the menu icons draw in their own colours instead of being
                // tinted.
                navigationView.ItemIconTintList = null;
                ChangeMenuItemFontSize();
                var btnContinue = FindViewById<Button>(Resource.Id.btnGotoContinue);
                btnContinue.Click += BtnContinue_Click;
                btnContinue.Typeface = customFontTypeMed;

                var btnBarCode = FindViewById<ImageButton>(Resource.Id.btnGotoBarCode);
                btnBarCode.Enabled = true;
                // Invisible rather than Gone, so the button keeps its place in the layout when the
                // scanner has no UI.
                btnBarCode.Visibility = LNGBarcodeScanner.Instance.HasUI ? ViewStates.Visible : ViewStates.Invisible;
                btnBarCode.Click += (s, e) =>
                {
                    Scan();
                };
                txtBarcode.TextChanged += OnBarcodeTextChanged;
                // Registered last, after txtBarcode and its TextChanged handler exist, since
                // ProcessBarcode writes to that field.
                RegisterForBarcodes();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private async void BtnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                // The progress dialog stays up for the whole chain, including the Save that
                // ProcessResult may await. The finally block hides it even when a call throws.
                ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.GoodsreceiptUploadMessage));
                var data = new Dictionary<string, string>();
                data.Add("Barcode", txtBarcode.Text);
                // Edit only validates the barcode: Ok with owner BarcodeConfirm triggers the
                // actual Save, Failed highlights the error.
                LNGControllerResult res = await goodsReceiptController.ProcessUserEvent((int)ILNGController.NGEvents.Edit, 0, data);
                await ProcessResult(res);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
            finally
            {
                HideProgressBar(progressDialog);
            }
        }

        private async Task ProcessResult(LNGControllerResult result)
        {
            // A reply with any other result, or an Ok or ShowMessage whose owner does not match,
            // is ignored.
            if (result.Result == LNGControllerResult.ResultCode.Failed)
            {
                ShowUIValidation(result);
            }

            else if (result.Result == LNGControllerResult.ResultCode.Ok
                     && result.Owner == GoodsReceiptController.Owner.BarcodeConfirm.ToString())
            {
                // A confirmed barcode triggers the actual Save.
                await SendGoodsReceiptToServer();
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessage
                     && result.Owner == GoodsReceiptController.Owner.NetworkFailureMessage.ToString())
            {
                // The offline case: upload is refused and the user is warned.
                HandleNetworkFailureMessage(result);
            }
            else if (result.Result == LNGControllerResult.ResultCode.Cancelled)
            {
                // result.Data must hold a boxed actionResultCode, or the cast throws.
                Finish((ProcessFlowConstants.actionResultCode)result.Data);
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                // Uploaded: the message is shown and the field cleared for the next receipt.
                Toast.MakeText(this, result.Data as string, ToastLength.Long).Show();
                txtBarcode.Text = string.Empty;
                // Typing after a scan does not touch the flag, so such an entry is still sent as
                // scanned.
                IsScannedInput = false;
            }
        }
        private void HandleNetworkFailureMessage(LNGControllerResult result)
        {
            ShowPopupOk(result.Data as string);
            NGLog.Logger().Information("Connection Offline-Cannot Upload Goods Receipt.");
            CommonBase.playRumble(CommonBase.Sound.OddSound);
        }

        private async Task SendGoodsReceiptToServer()
        {
            var data = new Dictionary<string, object>();
            data.Add("Barcode", txtBarcode.Text);
            // IsScanned is stored as a boxed bool, which is why this dictionary takes object
            // values while the Edit request uses strings.
            data.Add("IsScanned", IsScannedInput);

            LNGControllerResult res = await goodsReceiptController.ProcessUserEvent((int)ILNGController.NGEvents.Save, 0, data);
            await ProcessResult(res);
        }
        private void ShowUIValidation(LNGControllerResult result)
        {
            CommonBase.playRumble(CommonBase.Sound.OddSound);
            // Owner "Barcode" marks an error about the field itself; a message from any other
            // owner is shown as a toast and the field is left as it is.
            if (result.Owner == "Barcode")
            {
                HighlightUiError(result.Data as string);
            }
            else
            {
                Toast.MakeText(this, result.Data as string, ToastLength.Long).Show();
            }
        }
        private void HighlightUiError(string msg)
        {
            // Clearing the text comes first because it fires OnBarcodeTextChanged, which resets
            // the frame and hides the label. Doing it afterwards would undo the error display at
            // once.
            txtBarcode.Text = string.Empty;
            txtBarcode.SetBackgroundResource(Resource.Drawable.edittext_frame_error);
            errMsgBarcode.Visibility = ViewStates.Visible;
            errMsgBarcode.SetText(msg, TextView.BufferType.Normal);
        }
        private void OnBarcodeTextChanged(object sender, TextChangedEventArgs e)
        {
            clearUIErrorMode();
        }
        void clearUIErrorMode()
        {
            txtBarcode.SetBackgroundResource(Resource.Drawable.edittext_frame);
            // The error is cleared on the message label, not on the barcode field.
            errMsgBarcode.Error = null;
            errMsgBarcode.Visibility = ViewStates.Invisible;
        }
        private void ChangeMenuItemFontSize()
        {
            // Each item with a non-empty title gets the CustomTypefaceSpan and a 1.2 relative size
            // over its whole text, so a title drawn at 15sp shows at 18sp. Every such item also
            // gets the user icon. Items with an empty title keep their original title and icon.
            for (int count = 0; count < navigationView.Menu.Size(); count++)
            {
                int img_resource = Resource.Drawable.user;
                Android.Views.IMenuItem menuItem = navigationView.Menu.GetItem(count);
                string menuItemTxt = System.Convert.ToString(navigationView.Menu.GetItem(count).TitleFormatted);
                if (!string.IsNullOrEmpty(menuItemTxt))
                {
                    SpannableString s = new SpannableString(menuItemTxt);
                    s.SetSpan(new CustomTypefaceSpan(string.Empty), 0, s.Length(), SpanTypes.InclusiveExclusive);
                    s.SetSpan(new Android.Text.Style.RelativeSizeSpan(1.2f), 0, s.Length(), SpanTypes.InclusiveExclusive);
                    menuItem.SetTitle(s);
                    menuItem.SetIcon(img_resource);
                    navigationView.Menu.GetItem(count).SetTitle(s);
                }
            }
        }
        private void BtnCloseNavigationBar_Click(object sender, EventArgs e)
        {
            // Closes only when the drawer is open, so a tap while the drawer is already closed
            // does nothing.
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
            if (e.MenuItem.ItemId == Resource.Id.info_nav_menu)
            {
                FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
                // Any fragment still tagged "dialog" is removed in the same transaction, so
                // repeated selections leave one About dialog.
                Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                if (prev != null)
                {
                    fragmentTransaction.Remove(prev);
                }
                // Added to the back stack under the name "dailog", which is separate from the
                // "dialog" tag used to find the fragment.
                fragmentTransaction.AddToBackStack("dailog");

                AboutDetails aboutDialog = AboutDetails.NewInstance(null, true);
                // Not cancelable, so touching outside or pressing Back does not dismiss it; its
                // close button does.
                aboutDialog.Cancelable = false;
                aboutDialog.Show(fragmentTransaction, "dialog");
                drawerLayout.CloseDrawer(navigationView);
            }
            else
            {
                drawerLayout.CloseDrawer(navigationView);
                Toast.MakeText(this, Resources.GetString(Resource.String.upcoming_features), ToastLength.Long).Show();
            }
        }
    }
}
