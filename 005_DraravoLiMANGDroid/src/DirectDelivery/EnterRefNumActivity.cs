/*
 * Shows a screen where the user types or scans a delivery number or a reference number for a
 * direct delivery, and passes that input to the direct-delivery controller. OnCreate reads the
 * controller's EnterRefNumContext, decides which of the two fields is shown, and attaches the
 * text, scan and continue handlers. Typed input goes through OnContinueClick, which packs the
 * visible field or fields, asks the controller to validate them and, on success, sends a CONTINUE
 * event. A scanned barcode goes through ProcessBarcode and comes back as a result that fills a
 * field and calls OnContinueClick with isScanned set. ProcessControllerResult acts on every
 * controller result and finishes the activity once data entry is done.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Controllers;
using Draravo.LiMA_NG.HardwareAbstraction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.Droid.DirectDelivery
{
    [Activity(Label = "Draravo.LiMA_NG.Droid.DirectDelivery.EnterRefNum", MainLauncher = false, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EnterRefNumActivity : LNGActivity
    {
        private EditText etDeliveryNumber;
        private EditText etReferenceNumber;
        /// <summary>
        /// Controller state for this view, read once in OnCreate. SetControlsVisibilty may rewrite
        /// its visibility flags, and every later handler reads the rewritten values.
        /// </summary>
        private Controllers.DirectDelivery.EnterRefNumContext context;
        /// <summary>
        /// Copied from CommonBase.isRspTrip in OnCreate. When true, the delivery number comes from
        /// PaperlessDeliveryInfo, the field is read-only and barcode scanning is disabled.
        /// </summary>
        private Boolean isPaperLessDelivery;
        public override int UserEventViewID { get { return 0; } }
        [Android.Runtime.Register("onBackPressed", "()V", "GetOnBackPressedHandler")]
        public override async void OnBackPressed()
        {
            NGLog.Logger("OnBackPressed").Information("NAVIGATION BACK");

            // Back is not handled here: it goes to the controller as a CANCEL event, with the
            // paperless flag as its data, and the returned result decides where navigation goes.
            ProcessControllerResult(await GetController().ProcessUserEvent(Controllers.DirectDelivery.DirectDeliveryController.ControllerViews.EnterRefNumView, Controllers.DirectDelivery.DirectDeliveryController.CommandId.CANCEL, isPaperLessDelivery));
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, including a return to this screen from a later one, so the
            // sign model is cleared each time the screen reappears.
            CommonBase.ClearSignModel();
        }
        protected override void OnCreate(Bundle bundle)
        {
            // Window features must be requested before any content is added, so this comes before
            // base.OnCreate and SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(bundle);

            try
            {                
                SetContentView(Resource.Layout.EnterRefNumView);
                
                isPaperLessDelivery = CommonBase.isRspTrip;
                context = GetController().GetContext(Controllers.DirectDelivery.DirectDeliveryController.ControllerViews.EnterRefNumView) as Controllers.DirectDelivery.EnterRefNumContext;

                // Only the delivery-number field's keyboard type follows IsRefNumberNumeric; the
                // reference field keeps its layout default.
                SetInputPanelType(context.IsRefNumberNumeric);
                // Must run before the fields are set up below, because it may change
                // DeliveryNumVisible, and every visibility and text choice that follows reads that
                // flag.
                SetControlsVisibilty(context);

                //Burger Menu
                InitializeBurgerMenu(Resource.Id.toolbar, Resource.Id.drawer_layout, Resource.Id.nav_view);

                // Delivery Number
                TextView tvDeliveryNum = FindViewById<TextView>(Resource.Id.text_enterrefnumview_deliveryNumLabel);
                tvDeliveryNum.SetText(Resource.String.strId01079);

                tvDeliveryNum.Visibility = context.DeliveryNumVisible ? ViewStates.Visible : ViewStates.Gone;

                etDeliveryNumber = FindViewById<EditText>(Resource.Id.edit_enterrefnumview_deliveryNumValue);
                // Text is filled only when the field is shown. On a paperless trip it comes from
                // PaperlessDeliveryInfo, not from the context. The TextChanged handler is attached
                // afterwards, so this initial text is not passed through the uppercase handler.
                etDeliveryNumber.Text = context.DeliveryNumVisible ? (isPaperLessDelivery ? PaperlessDeliveryInfo.Instance.DeliveryNumber : context.DeliveryNumber) : string.Empty;
                etDeliveryNumber.TextChanged += EtDeliveryNumber_TextChanged;
                etDeliveryNumber.Visibility = context.DeliveryNumVisible ? ViewStates.Visible : ViewStates.Gone;

                if (isPaperLessDelivery)
                {
                    // Making the field non-focusable and greying it out keeps the paperless
                    // delivery number from being edited by hand.
                    etDeliveryNumber.Focusable = false;
                    etDeliveryNumber.SetBackgroundColor(CommonBase.ColorCodes.DarkGrey);

                }

                // RefNum
                TextView tvRefNum = FindViewById<TextView>(Resource.Id.text_enterrefnumview_refNumLabel);
                tvRefNum.SetText(Resource.String.strId01111);

                tvRefNum.Visibility = context.RefNumVisible ? ViewStates.Visible : ViewStates.Gone;

                etReferenceNumber = FindViewById<EditText>(Resource.Id.edit_enterrefnumview_refNumValue);
                etReferenceNumber.Text = context.RefNumVisible ? (isPaperLessDelivery ? PaperlessDeliveryInfo.Instance.DeliveryNumber : context.ReferenceNumber) : string.Empty;
                etReferenceNumber.TextChanged += EtReferenceNumber_TextChanged;
                etReferenceNumber.Visibility = context.RefNumVisible ? ViewStates.Visible : ViewStates.Gone;

                // On a paperless trip the scan button gets neither a visibility change nor a click
                // handler, and BarcodeScannerEnabled also returns false.
                if (!isPaperLessDelivery)
                {
                    // Scanning Button (only shown if a scanner UI is configured)
                    View scanButton = FindViewById<ImageButton>(Resource.Id.btnEnterRefScan);
                    // Invisible keeps the button's space in the layout, unlike Gone.
                    scanButton.Visibility = IsUIBarcodeScanner ? ViewStates.Visible : ViewStates.Invisible;

                    scanButton.Click += delegate
                    {
                        Scan();
                    };
                }
                // Continue Button
                Button btnContinue = FindViewById<Button>(Resource.Id.btnEnterRefContinue);
                btnContinue.Typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "fonts/ARIALBD.TTF");
                btnContinue.Click += async delegate
                {
                    await OnContinueClick(context);
                };
            }
            catch (Exception ex)
            {
                // On any setup failure the exception is shown in a popup, and the popup's callback
                // finishes the activity with an Error result.
                ShowPopupOk("Exception '" + ex.GetType().ToString() + "' while initializing EnterRefNum activity - " + ex.Message, delegate { Finish(ProcessFlowConstants.actionResultCode.Error, null); });
                NGLog.Logger("OnCreate").Error(ex, "Exception while initializing EnterRefNum activity");
            }
        }

        protected override void InitializeBurgerMenu(int toolbarResourceID, int drawerResourceID, int navigationResourceID, Dictionary<int, int> menuItems = null)
        {

            // The menuItems argument is not passed on; the base method is always called with null.
            base.InitializeBurgerMenu(toolbarResourceID, drawerResourceID, navigationResourceID, null);
            if (ConfigurationController.ConfiguredBackendType.IsLiMA)
            {
                // On a LiMA backend the change-server-connection entry is removed, so its case in
                // HandleBurgerMenuItemSelection can only be reached on other backends.
                navigationView.Menu.RemoveItem(Resource.Id.nav_change_serverconnection);
            }
        }

        protected override async System.Threading.Tasks.Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            // Returns true for the items handled here and false for any other item.
            switch (itemID)
            {
                case Resource.Id.nav_change_serverconnection:
                    // Changing the server connection is sent to the controller as a BACK command.
                    ProcessControllerResult(await GetController().ProcessUserEvent(Controllers.DirectDelivery.DirectDeliveryController.ControllerViews.EnterRefNumView, Controllers.DirectDelivery.DirectDeliveryController.CommandId.BACK, null));
                    return true;
                case Resource.Id.nav_about_box:
                    ShowAboutBox();
                    return true;
                case Resource.Id.nav_menu_viewTransaction:
                    ProcessControllerResult(await GetController().ProcessUserEvent(Controllers.DirectDelivery.DirectDeliveryController.ControllerViews.EnterRefNumView, Controllers.DirectDelivery.DirectDeliveryController.CommandId.VISITTRANSACTION, null));
                    return true;
                default:
                    return false;
            }
        }

        protected override void ProcessBarcode(LNGBarcode barcode)
        {
            // Runs on the UI thread because handling the result writes into the EditText fields
            // and may start the continue flow.
            RunOnUiThread(async () =>
            {
                LNGControllerResult result = await GetController().ProcessUserEvent(Controllers.DirectDelivery.DirectDeliveryController.ControllerViews.EnterRefNumView, Controllers.DirectDelivery.DirectDeliveryController.CommandId.SCAN, barcode);
                ProcessControllerResult(result);
            });
        }

        protected override bool BarcodeScannerEnabled()
        {
            
            // Scanning is switched off for paperless trips, matching OnCreate, which attaches no
            // scan handler in that case.
            if (isPaperLessDelivery)
            {
                return false;
            }
            return true;
        }

        protected override async void ProcessControllerResult(LNGControllerResult result)
        {

            NGLog.Logger("ProcessControllerResult").Information($"Processing Controller result: Code=[{result.Result}] Owner=[{result.Owner}] Data=[{result.Data}]");

            // A scan fills the matching field and then goes straight to continue, marked as
            // scanned: a delivery number (TakeOverCommand) the field it is read from (on LiMA the
            // one shown), a reference number (SwitchViews) the reference field.
            if (result.Result == LNGControllerResult.ResultCode.TakeOverCommand)
            {
                (context.DeliveryNumVisible ? etDeliveryNumber : etReferenceNumber).Text = (result.Data as LNGBarcode).Content;
                await OnContinueClick(context, true);
            }
            else if (result.Result == LNGControllerResult.ResultCode.SwitchViews)
            {
                etReferenceNumber.Text = (result.Data as LNGBarcode).Content;
                await OnContinueClick(context, true);
            }
            else if (result.Result == LNGControllerResult.ResultCode.DataEntryDone)
            {
                // The controller has completed interaction with this view and data entry is complete
                // The owner/message might be different meaning that this data entry has completed another end user process
                // Pass both, data entry mode and control over to the next activity

                bool geoEnabled = ConfigurationManager.Instance.GetKeyAsBoolOrDefault(string.Format("{0}\\{1}", "EnterCylinder", "EnableGeoLocCap"), false);
                // The location service starts only when the EnterCylinder\EnableGeoLocCap key is
                // true (the default is false) and tracking is not already running, so it is not
                // started a second time.
                if (geoEnabled && !Common.LNGLocationService.isLocationTrackingStarted)
                {
                    this.StartService(new Android.Content.Intent(this.ApplicationContext, typeof(Droid.Common.LNGLocationService)));
                }
                // For DataEntryDone, the result's Data is cast to an actionResultCode and becomes
                // this activity's finish code.
                Finish((ProcessFlowConstants.actionResultCode)result.Data, null);
            }
            else
            {
                // Any other result code is left to the base activity.
                base.ProcessControllerResult(result);
            }
        }

        private async Task OnContinueClick(Controllers.DirectDelivery.EnterRefNumContext context, bool isScanned = false)
        {
            NGLog.Logger("OnContinueClick").Information("NAVIGATION FORWARD -> User input RefNum=[" + etReferenceNumber.Text + "] DeliveryNum=[" + etDeliveryNumber.Text + "]");

            // Validation gets the bare packed object, while the CONTINUE event gets a dictionary
            // that also carries the paperless and scanned flags.
            object data = PackUserInput(context);

            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("Data", data);
            dictionary.Add("IsPaperLessDelivery", isPaperLessDelivery);
            dictionary.Add("IsScanned", isScanned);

            // Validate user input against the available controller context prior to pass it to the controller
            LNGControllerResult vldResult = GetController().ValidateUserInput(Controllers.DirectDelivery.DirectDeliveryController.ControllerViews.EnterRefNumView, data);

            if (vldResult.Result == LNGControllerResult.ResultCode.Success)
            {
                // Pass the captured data to the controller and validate it
                ProcessControllerResult(await GetController().ProcessUserEvent(Controllers.DirectDelivery.DirectDeliveryController.ControllerViews.EnterRefNumView, Controllers.DirectDelivery.DirectDeliveryController.CommandId.CONTINUE, dictionary));
            }
            else
                // Data did not pass the controller validation; let the controller process the validation result further (e.g. show a popup)
                ProcessControllerResult(vldResult);

        }

        private void EtReferenceNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any lowercase letter makes the whole text uppercase. Assigning Text raises
            // TextChanged again; that second call finds no lowercase letters, so the recursion
            // ends after one extra call.
            if (!string.IsNullOrWhiteSpace(etReferenceNumber.Text) && etReferenceNumber.Text.Any(char.IsLower))
            {
                etReferenceNumber.Text = etReferenceNumber.Text.ToUpper();
            }
            // The cursor is moved to the end because assigning Text resets it, and without this,
            // typing would continue from the wrong place.
            etReferenceNumber.SetSelection(etReferenceNumber.Text.Length);
        }

        private void EtDeliveryNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(etDeliveryNumber.Text) && etDeliveryNumber.Text.Any(char.IsLower))
            {
                etDeliveryNumber.Text = etDeliveryNumber.Text.ToUpper();
            }
            etDeliveryNumber.SetSelection(etDeliveryNumber.Text.Length);
        }
        private void SetControlsVisibilty(Controllers.DirectDelivery.EnterRefNumContext context)
        {
            // On NIPP both flags are kept, except that the delivery field is forced on when
            // neither field is visible. On other backends exactly one field is shown. For example,
            // RefNumVisible true with DeliveryNumVisible true hides the delivery field, and
            // RefNumVisible false shows it.
            if (context.BackendType.IsNIPP)
            {
                if (!context.DeliveryNumVisible && !context.RefNumVisible)
                {
                    context.DeliveryNumVisible = true;
                }
            }
            else
            {
                if (context.RefNumVisible)
                {
                    context.DeliveryNumVisible = false;
                }
                else
                {
                    context.DeliveryNumVisible = true;
                }
            }
        }
        private object PackUserInput(Controllers.DirectDelivery.EnterRefNumContext context)
        {
            string userInput = string.Empty;
            // NIPP gets both trimmed fields. Other backends get only the visible field's trimmed
            // text, always in DeliveryNumber, so a reference number entered there arrives as
            // DeliveryNumber.
            if (context.BackendType.IsNIPP)
            {
                return new Controllers.DirectDelivery.EnterRefNumResultContainer
                {
                    DeliveryNumber = etDeliveryNumber.Text.Trim(),
                    ReferenceNumber = etReferenceNumber.Text.Trim(),
                };
            }
            else
            {
                if (context.DeliveryNumVisible)
                {
                    userInput = etDeliveryNumber.Text.Trim();
                }
                else
                {
                    userInput = etReferenceNumber.Text.Trim();
                }

                return new Controllers.DirectDelivery.EnterRefNumResultContainer
                {
                    DeliveryNumber = userInput,
                };
            }
        }
        private void SetInputPanelType(bool isNumericOnly)
        {
            // Looked up directly by id because this runs in OnCreate before etDeliveryNumber is
            // assigned.
            EditText deliveryNum = FindViewById<EditText>(Resource.Id.edit_enterrefnumview_deliveryNumValue);
            if (isNumericOnly)
            {
                // TextFlagNoSuggestions is set in both branches, so the keyboard never offers word
                // suggestions for this field.
                deliveryNum.InputType = InputTypes.ClassNumber | InputTypes.TextFlagNoSuggestions;
            }
            else
            {
                deliveryNum.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
            }
        }
    }
}
