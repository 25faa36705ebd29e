/*
 * Shows a note's rendered text in a WebView, with a burger menu, and returns to whichever screen
 * opened it. Flags on the shared TripDeliveryInfo singleton decide both whether printing is
 * offered (TDG or cross-dock only) and which result OnBackPressed reports. OnCreate takes the text
 * either from the controller's rendering contexts or from an intent extra. BtnPrint_Click prints
 * the trip's parsed layout, guarded against overlapping clicks by printingNow. The navigation menu
 * opens the About dialog, returns with the preview-menu result, or reports the option as not
 * implemented.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Business;
using static Android.Support.Design.Widget.NavigationView;
using static Draravo.LiMA_NG.PrintController;
using Android.Content;

namespace Draravo.LiMA_NG.Droid
{
    [Activity(Label = "PreviewNoteActivity", MainLauncher = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class PreviewNoteActivity : LNGActivity
    {
        /// <summary>
        /// Raw codes passed to SetResult instead of Finish(actionResultCode). The opening activity
        /// has to test for these exact values.
        /// </summary>
        private const int ResultUnplannedComplaint = 17400;
        private const int ResultCrossDock = 18100;
        private const int ResultPrintPreviewMenu = 4500;

        DrawerLayout drawerLayout;
        NavigationView navigationView;
        WebView printPreviewWebviewControl;
        ImageButton btnPrint;
        TripDeliveryInfo tripDeliveryInfo;
        /// <summary>
        /// Only set and cleared on the UI thread in BtnPrint_Click. It stays true for the whole
        /// awaited print.
        /// </summary>
        bool printingNow;
        /// <summary>
        /// Static, so it holds the header view of the most recently created instance.
        /// </summary>
        public static TextView tvPreviewHeader;
        bool isPaperLessDelivery;
        private ILNGController controller;

        /// <summary>
        /// Picks the result from where the preview was opened, checked in the order shown. The
        /// cross-dock branch answers on its own, after its pop-up when one is shown; for the
        /// others there is no return after each branch, so execution always goes on to set
        /// IsReturnFromPrintPreview and call Finish with Back as well.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (tripDeliveryInfo.IsFromTDG)
                {
                    Finish(ProcessFlowConstants.actionResultCode.PreviewNote);
                }
                else if (tripDeliveryInfo.isFromConfigForms)
                {
                    Finish(ProcessFlowConstants.actionResultCode.PreviewConfigForms);
                }
                else if (tripDeliveryInfo.IsFromCustomerBlindAudit)
                {
                    Finish(ProcessFlowConstants.actionResultCode.Back);
                }
                else if (tripDeliveryInfo.IsFromCrossDock)
                {
                    // Cleared first so a later back press no longer takes this branch.
                    tripDeliveryInfo.IsFromCrossDock = false;
                    NavigateToCrossDockScreen();
                    CommonBase.IsReturnFromPrintPreview = true;
                    // Returning here keeps the later Back finish from overriding the cross-dock
                    // result. If the incomplete pop-up is shown, the activity stays open until its
                    // OK is pressed.
                    return;
                }
                else if (tripDeliveryInfo.IsFromUnplannedComplaint)
                {
                    // Casts the raw code to Result so a value outside the standard results can be
                    // returned.
                    base.SetResult((Result)ResultUnplannedComplaint);
                    Finish();
                }
                else if (tripDeliveryInfo.IsFromTripProcessing)
                {
                    Finish(ProcessFlowConstants.actionResultCode.PreviewTripProcessingNote);
                }
                CommonBase.IsReturnFromPrintPreview = true;
                Finish(ProcessFlowConstants.actionResultCode.Back);
            }
            catch (Exception exc)
            {
                NGLog.Logger().Error(exc, "Exception");
            }
        }

        /// <summary>
        /// The first rendering context of the controller that holds text, Rendering first.
        /// </summary>
        private static string RenderedText(ILNGController controller)
        {
            // Enum.GetValues lists members sorted by numeric value, so the lowest-valued context
            // holding a string wins. A null context fails the type test and is skipped.
            foreach (ControllerContexts slot in Enum.GetValues(typeof(ControllerContexts)))
            {
                if (controller.GetContext((int)slot) is string text)
                {
                    return text;
                }
            }
            return null;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(Intent.Extras);
                SetContentView(Resource.Layout.Common_PrintPreview);
                isPaperLessDelivery = CommonBase.isRspTrip;
                drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                navigationView = FindViewById<NavigationView>(Resource.Id.navigation_view);
                Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                tripDeliveryInfo = TripDeliveryInfo.Instance;
                btnPrint = FindViewById<ImageButton>(Resource.Id.btnPrint);
                // Printing is wired only for TDG and cross dock. Otherwise the button is hidden
                // but keeps its layout space.
                if (tripDeliveryInfo.IsFromTDG || tripDeliveryInfo.IsFromCrossDock)
                {
                    btnPrint.Click += BtnPrint_Click;
                }
                else
                {
                    btnPrint.Visibility = ViewStates.Invisible;
                }
                SetActionBar(toolbar);
                ActionBar.SetDisplayShowTitleEnabled(false);
                ActionBar.SetHomeAsUpIndicator(Resources.GetDrawable(Resource.Drawable.burger));
                ActionBar.SetDisplayHomeAsUpEnabled(true);
                ActionBar.SetHomeButtonEnabled(true);
                // The close button lives in the drawer's first header view, not in the activity
                // layout.
                View headerView = navigationView.GetHeaderView(0);
                ImageButton btnCloseNavigationBar = headerView.FindViewById<ImageButton>(Resource.Id.btnCloseNavigationBar);
                btnCloseNavigationBar.Click += BtnCloseNavigationBar_Click;
                toolbar.NavigationOnClick += ToolBar_NavigationOnClick;
                navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
                CreateDividerLineBetweenMenuItem();
                //Disable the default FillTint Icons
                navigationView.ItemIconTintList = null;
                ChangeMenuItemFontSize();

                // The text comes from the controller's rendering contexts when a controller exists,
                // and otherwise from the "renderedText" intent extra (a screen started without a
                // controller ID, as cross dock starts it, has no controller: GetController throws).
                string htmlString = (Intent.HasExtra("controllerID") && GetController() != null) ? RenderedText(GetController()) : Intent.GetStringExtra("renderedText");
                printPreviewWebviewControl = FindViewById<WebView>(Resource.Id.PreviewWebView);
                // Loaded as text/plain with an empty base URL, so the WebView shows the text as it
                // is instead of rendering markup.
                printPreviewWebviewControl.LoadDataWithBaseURL(string.Empty, htmlString, "text/plain", "utf - 8", null);
                printPreviewWebviewControl.Settings.BuiltInZoomControls = true;
                //We set larger value in WebView Settings.
                printPreviewWebviewControl.Settings.SetTextSize(WebSettings.TextSize.Larger);
                // Single-column layout, overview mode and a wide viewport together fit the text to
                // the screen width, with the built-in zoom set above.
                printPreviewWebviewControl.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
                printPreviewWebviewControl.Settings.LoadWithOverviewMode = true;
                printPreviewWebviewControl.Settings.UseWideViewPort = true;
                printPreviewWebviewControl.ScrollbarFadingEnabled = true;

                tvPreviewHeader = FindViewById<TextView>(Resource.Id.tvPreviewHeader);
                // When DeliveryType is blank, the header keeps the text from the layout.
                if (!string.IsNullOrWhiteSpace(PrintController.DeliveryType))
                {
                    tvPreviewHeader.Text = PrintController.DeliveryType;
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            // A click during a running print is only logged, so one print runs at a time.
            if (printingNow)
            {
                NGLog.Logger().Warning("Prining already in process - ignoring print button click!");
                return;
            }

            printingNow = true;
            ProgressDialog progressDialog = ProgressDialog.Show(this, string.Empty, Resources.GetString(Resource.String.msg_Printing), false);
            progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);

            try
            {
                var printController = new PrintController();
                // The layout name is fetched only for this log line; the print below uses the
                // trip's ParsedLayout, not the WebView text.
                NGLog.Logger().Information("Started printing template layout type - TripDeliveryNG and layout name - " + printController.GetLayoutNameForPrint("TripDeliveryNG", 0) + " for delivery number " + TripDeliveryInfo.Instance.shipmentNumber + ".");
                // Start Print
              
                  await PrintController.Print(tripDeliveryInfo.ParsedLayout);

            }
            catch (PrintControllerException delEx)
            {
                NGLog.Logger().Warning("Printing failed with message: " + delEx.Message);
                CommonBase.playRumble(CommonBase.Sound.ERROR);
                Toast.MakeText(this, delEx.Message, ToastLength.Long).Show();
                return;
            }
            catch (Exception )
            {
                Toast.MakeText(this,Resources.GetString(Resource.String.msg_Printing_FailedError), ToastLength.Long).Show();
                return;
            }
            finally
            {
                progressDialog.Dismiss();
                printingNow = false;
            }

            NGLog.Logger().Information("Printing completed successfully.");
        }

        private void NavigateToCrossDockScreen()
        {
            AlertDialog alertDialog;
            // When the cross-dock TDG is incomplete, the result is set only after the pop-up's OK.
            // Otherwise the screen finishes at once with the cross-dock code.
            if (tripDeliveryInfo.IsCrossDockTDGIncomplete)
            {
                View view = new View(this);
                view = LayoutInflater.Inflate(Resource.Layout.popup_ok, null);
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetView(view);
                alert.Create();
                // Show builds and displays a dialog from the builder. The instance it returns is
                // the one the OK handler dismisses.
                alertDialog = alert.Show();
                var typeFace = Typeface.CreateFromAsset(Application.Context.Assets, "fonts/ARIALBD.TTF");

                TextView textview = (TextView)view.FindViewById(Resource.Id.popupmsg);
                textview.Text = Resources.GetString(Resource.String.cross_dock_tdg_not_completed);

                Button buttonOk = (Button)view.FindViewById(Resource.Id.ButtonOK);
                buttonOk.Typeface = typeFace;
                buttonOk.Click += (btnOkSender, btnOkEventArgs) =>
                 {
                     alertDialog.Dismiss();
                     alertDialog = null;
                     base.SetResult((Result)ResultCrossDock);
                     Finish();
                 };
            }
            else
            {
                base.SetResult((Result)ResultCrossDock);
                Finish();
            }
        }
        /// <summary>
        /// Call back of the burger menu close button click.
        /// Closes the burger menu
        /// This method is called back when the burger menu close button
        /// in the title bar is clicked
        /// </summary>
        /// <param name="sender">event caller</param>
        /// <param name="e">event arguments</param>
        private void BtnCloseNavigationBar_Click(object sender, EventArgs e)
        {
            if (drawerLayout.IsDrawerOpen(navigationView))
            {
                drawerLayout.CloseDrawer(navigationView);
            }
        }

        /// <summary>
        /// Event Listener for the NavigationIconClick event.
        /// This event is triggered when the burger menu icon on the
        /// left hand side of the application title bar is clicked.
        /// Opens the burger menu.
        /// This method is a callback and is called when the burger
        /// menu icon is clicked
        /// </summary>
        /// <param name="sender">event caller</param>
        /// <param name="e">Event arguments</param>
        private void ToolBar_NavigationOnClick(object sender, System.EventArgs e)
        {
            drawerLayout.OpenDrawer(navigationView);
        }

        /// <summary>
        /// Rebuilds each non-empty menu title as a span carrying CustomTypefaceSpan and a 1.2×
        /// relative size, so every title is shown at 120% of its normal size. Items with empty
        /// titles keep their original text.
        /// </summary>
        private void ChangeMenuItemFontSize()
        {
            for (int i = 0; i < navigationView.Menu.Size(); i++)
            {
                IMenuItem item = navigationView.Menu.GetItem(i);
                string sItemText = Convert.ToString(navigationView.Menu.GetItem(i).TitleFormatted);
                if (!string.IsNullOrEmpty(sItemText))
                {
                    SpannableString spannablePopUpMessageText = new SpannableString(sItemText);
                    spannablePopUpMessageText.SetSpan(new CustomTypefaceSpan(string.Empty), 0, spannablePopUpMessageText.Length(),
                     SpanTypes.ExclusiveExclusive);
                    spannablePopUpMessageText.SetSpan(new RelativeSizeSpan(1.2f), 0, spannablePopUpMessageText.Length(),
                    SpanTypes.ExclusiveExclusive);
                    item.SetTitle(spannablePopUpMessageText);
                    navigationView.Menu.GetItem(i).SetTitle(spannablePopUpMessageText);
                }
            }
        }

        private void NavigationView_NavigationItemSelected(object sender, NavigationItemSelectedEventArgs e)
        {
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.nav_about:
                    // Any fragment already tagged "dialog" is removed in the same transaction, so
                    // only one About dialog is shown at a time.
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
                    if (prev != null)
                    {
                        ft.Remove(prev);
                    }
                    ft.AddToBackStack("dailog");
                    AboutDetails aboutTextFragment = AboutDetails.NewInstance(null,true);
                    aboutTextFragment.Cancelable = false;
                    aboutTextFragment.Show(ft, "dialog");
                    drawerLayout.CloseDrawer(navigationView);
                    break;
                case Resource.Id.nav_preview:
                    // Flags the return on the shared singleton before finishing, so the opening
                    // screen can tell that the menu item was used.
                    TripDeliveryInfo.Instance.isFromPrintPreview = true;
                    SetResult((Result)ResultPrintPreviewMenu);
                    this.Finish();
                    drawerLayout.CloseDrawer(navigationView);
                    break;
                // Every other menu item just closes the drawer and shows the not-implemented
                // toast.
                default:
                    drawerLayout.CloseDrawer(navigationView);
                    Toast.MakeText(this, Resources.GetString(Resource.String.msg_OptionNotImplemented), ToastLength.Long).Show();
                    break;
            }
        }
    }
}
