/*
 * A base Android activity that gives every screen shared behaviour for popups, barcode scanning,
 * controllers, the burger menu and auto-logout. Every popup goes through a PopUpDisplayService.
 * While a popup is open, barcode events are switched off, and they are switched back on when it is
 * dismissed. Three flags coordinate the ShowPopup methods, DismissDialog, OnPause and OnResume:
 * registeredForBarcode, popupActive and returnFromBarcodeScannerUI. OnCreate restores a controller
 * ID, which GetController then uses to look up the controller. ProcessControllerResult turns that
 * controller's results into finishing the activity or showing a dialog. Subclasses opt in to
 * scanning by overriding BarcodeScannerEnabled and ProcessBarcode.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Serilog.Events;
using System.Threading.Tasks;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;
using Draravo.LiMA_NG.Integration.Communication;
using Draravo.LiMA_NG.Business;
using Android.Locations;
using System.Windows.Input;
using Xamarin.Essentials;
using Android.Content.Res;
using System.Globalization;
using Java.Util;
using Android.Text.Style;
using Android.Graphics;
using Android.Text;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Subclasses choose whether scanning applies through BarcodeScannerEnabled, and answer popups
    /// through the IPopUpDisplayService members below, each of which wraps the shared service.
    /// </summary>
    public abstract class LNGActivity : Activity, IPopUpDisplayService, IBarcodeScannerEnabled
    {
        /// <summary>
        /// Signature of the async click handlers that SafeOnClick runs after disabling the clicked
        /// view.
        /// </summary>
        protected delegate Task OnSafeClickDelegate(object sender, EventArgs args);

        /// <summary>
        /// Reports whether the scanner shows its own screen; OnPause checks the same HasUI flag to
        /// decide whether to keep the barcode subscription.
        /// </summary>
        protected bool IsUIBarcodeScanner => LNGBarcodeScanner.Instance.HasUI;

        /// <summary>
        /// Set in OnPause while the scanner's own screen is scanning; OnResume consumes it once and
        /// returns early, because the subscription was never removed.
        /// </summary>
        private bool returnFromBarcodeScannerUI = false;

        /// <summary>
        /// Guards the event handlers so that repeated Register or Deregister calls add or remove
        /// them at most once; a second += would deliver each barcode twice.
        /// </summary>
        private bool registeredForBarcode = false;

        /// <summary>
        /// Set by every ShowPopup method and cleared by DismissDialog; OnResume reads it so that
        /// barcodes are not accepted behind an open dialog. It is a single flag, so dismissing any
        /// popup clears it.
        /// </summary>
        private bool popupActive = false;

        /// <summary>
        /// Builds and dismisses the actual dialogs; it is created with this activity as its owner.
        /// </summary>
        private IPopUpDisplayService popupDisplayService;

        /// <summary>
        /// Comes from the saved bundle or the launching intent; the value Default means no
        /// controller, and GetController throws for it.
        /// </summary>
        private LNGControllerFactory.Controllers controllerID;

        protected DrawerLayout burgerMenu;

        protected NavigationView navigationView;

        bool itemSelected = false;

        long lastClickTime = 0;

        /// <summary>
        /// Owned by Default_OnProgressUpdate, where null means no progress dialog is currently
        /// shown.
        /// </summary>
        protected ProgressDialog defaultProgressDialog;

        /// <summary>
        /// Holds the Yes/No dialog from ShowQuestion so that its No callback can dismiss it.
        /// </summary>
        AlertDialog dialog;

        public LNGActivity() : base()
        {
            popupDisplayService = new PopUpDisplayService(this);
        }

        #region Virtual Members
        /// <summary>
        /// Sent with every ShowQuestion answer so the controller knows which view replied; -1
        /// unless a subclass overrides it.
        /// </summary>
        public virtual int UserEventViewID
        {
            get { return -1; }
        }

        /// <summary>
        /// Every ShowPopup method follows this pattern: stop barcode events if scanning is enabled,
        /// mark a popup as active, and wrap each button callback so it first calls DismissDialog
        /// (which re-registers) and then the caller's callback, which may be null.
        /// </summary>
        public virtual AlertDialog ShowPopupOk(int msgid, EventHandler onOK = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            // The variable is declared before it is assigned so the button lambdas can capture it;
            // they run only on a click, by which time alert holds the returned dialog.
            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupOk(msgid, (s, e) =>
            {
                DismissDialog(alert);
                onOK?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Same flow as the resource-id overload, but takes the message text directly.
        /// </summary>
        public virtual AlertDialog ShowPopupOk(string msg, EventHandler onOK = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupOk(msg, (s, e) =>
            {
                DismissDialog(alert);
                onOK?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Two-button variant; both the Yes and No paths dismiss through DismissDialog before the
        /// caller's handler runs.
        /// </summary>
        public virtual AlertDialog ShowPopupYesNo(int msgid, EventHandler onYesOk = null, EventHandler onNo = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupYesNo(msgid, (s, e) =>
            {
                DismissDialog(alert);
                onYesOk?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onNo?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Break/Cancel variant with a text message; the wrapping is the same as for the other
        /// popups.
        /// </summary>
        public virtual AlertDialog ShowPopupBreakCancel(string msg, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupBreakCancel(msg, (s, e) =>
            {
                DismissDialog(alert);
                onBreak?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onCancel?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Break/Cancel variant with a string resource id.
        /// </summary>
        public virtual AlertDialog ShowPopupBreakCancel(int msgid, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupBreakCancel(msgid, (s, e) =>
           {
               DismissDialog(alert);
               onBreak?.Invoke(s, e);
           }, (s, e) =>
           {
               DismissDialog(alert);
               onCancel?.Invoke(s, e);
           });

            return alert;
        }

        /// <summary>
        /// OK/Cancel variant with a string resource id.
        /// </summary>
        public virtual AlertDialog ShowPopupOkCancel(int msgid, EventHandler onOk = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupOkCancel(msgid, (s, e) =>
            {
                DismissDialog(alert);
                onOk?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onCancel?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Unlike its siblings this overload is not virtual and has no default arguments, but
        /// passing null handlers is still allowed because of the ?.Invoke calls.
        /// </summary>
        public AlertDialog ShowPopupOkCancel(string msg, EventHandler onOk, EventHandler onCancel)
        {

            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupOkCancel(msg, (s, e) =>
            {
                DismissDialog(alert);
                onOk?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onCancel?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Three-button variant; each of the three callbacks is wrapped so the dialog is dismissed
        /// first.
        /// </summary>
        public virtual AlertDialog ShowPopupAssignAll(int msgid, EventHandler onAssignAll = null, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;
            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupAssignAll(msgid, (s, e) =>
            {
                DismissDialog(alert);
                onAssignAll?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onBreak?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onCancel?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Text overload of the three-button Assign All popup.
        /// </summary>
        public virtual AlertDialog ShowPopupAssignAll(string msg, EventHandler onAssignAll = null, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;
            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupAssignAll(msg, (s, e) =>
            {
                DismissDialog(alert);
                onAssignAll?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onBreak?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onCancel?.Invoke(s, e);
            });

            return alert;

        }

        /// <summary>
        /// Three-button Remove All variant with a string resource id.
        /// </summary>
        public virtual AlertDialog ShowPopupRemoveAll(int msgid, EventHandler onRemoveAll = null, EventHandler onRemove = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupRemoveAll(msgid, (s, e) =>
            {
                DismissDialog(alert);
                onRemoveAll?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onRemove?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onCancel?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Text overload of the Remove All popup.
        /// </summary>
        public virtual AlertDialog ShowPopupRemoveAll(string msg, EventHandler onRemoveAll = null, EventHandler onRemove = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupRemoveAll(msg, (s, e) =>
            {
                DismissDialog(alert);
                onRemoveAll?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onRemove?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onCancel?.Invoke(s, e);
            });

            return alert;
        }

        /// <summary>
        /// Clears popupActive before re-registering, so a later OnResume also registers; a
        /// re-registration while already registered does nothing because of the guard.
        /// </summary>
        public void DismissDialog(AlertDialog dialog)
        {
            popupActive = false;
            popupDisplayService.DismissDialog(dialog);

            if (BarcodeScannerEnabled())
            {
                RegisterForBarcodes();
            }
        }

        /// <summary>
        /// Starts a scan on the shared scanner; failures are logged instead of rethrown, so the
        /// hardware-button handler never throws back into the scanner's event.
        /// </summary>
        public void Scan()
        {
            try
            {
                LNGBarcodeScanner.Instance.Scan();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while starting barcode scanning");
            }
        }

        /// <summary>
        /// Resumes scanning after a barcode has been handled; errors are logged only.
        /// </summary>
        public void ContinueWithBarcodeScanning()
        {
            try
            {
                LNGBarcodeScanner.Instance.Continue();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while re-starting barcode scanning after barcode processing");
            }
        }

        /// <summary>
        /// Returns whether the activity was registered before the call. For example, the first call
        /// on a registered activity returns true and unsubscribes; a second call returns false and
        /// does nothing.
        /// </summary>
        public bool DeregisterForBarcodes()
        {
            bool returnValue = registeredForBarcode;

            if (registeredForBarcode)
            {
                NGLog.Logger().Information("Deregistered for barcode");

                LNGBarcodeScanner.Instance.OnBarcode -= LNGBarcodeScanner_OnBarcode;
                LNGBarcodeScanner.Instance.OnDeviceHardwareButton -= Instance_OnDeviceHardwareButton;

                registeredForBarcode = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Subscribes to both scanned barcodes and the device scan button; the guard keeps this
        /// idempotent.
        /// </summary>
        public void RegisterForBarcodes()
        {
            if (!registeredForBarcode)
            {
                NGLog.Logger().Information("Registered for barcode");

                LNGBarcodeScanner.Instance.OnBarcode += LNGBarcodeScanner_OnBarcode;
                LNGBarcodeScanner.Instance.OnDeviceHardwareButton += Instance_OnDeviceHardwareButton;

                registeredForBarcode = true;
            }
        }

        /// <summary>
        /// A hardware button press starts a scan; this only happens while the activity is
        /// registered for barcodes.
        /// </summary>
        private void Instance_OnDeviceHardwareButton(object sender, EventArgs e)
        {
            Scan();
        }

        /// <summary>
        /// On recreation the saved bundle wins; on first launch the intent extra is read, and
        /// Default is used when it is missing.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            //Set invariant culture while NG is using different code languages
            SetInvariantCulture();


            if (savedInstanceState != null)
            {
                // Reads the same key that OnSaveInstanceState writes.
                controllerID = (LNGControllerFactory.Controllers)savedInstanceState.GetInt("controllerID");
            }
            else
            {
                controllerID = (LNGControllerFactory.Controllers)Intent.GetIntExtra("controllerID", (int)LNGControllerFactory.Controllers.Default);
            }
        }

        /// <summary>
        /// When the logout service is running and location tracking is not, this works out how long
        /// the app was away and finishes the activity if that exceeds the auto-logout limit. For
        /// example, a limit of 8 with 9.5 hours elapsed gives 9.5 &gt; 8, so the transaction is
        /// committed and the activity finishes as cancelled. A limit of 0 disables this.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (LNGLogoutService.isLogoutServiceStarted && !LNGLocationService.isLocationTrackingStarted)
            {
                string loggedInTime = Application.Context.GetSharedPreferences("AutoLogout", FileCreationMode.Private).GetString("LoggedInTime", string.Empty);

                TimeSpan time = DateTime.Now - Convert.ToDateTime(loggedInTime);
                // The flag is reset and the service stopped before the time check, so the service
                // stops whether or not logout happens.
                LNGLogoutService.isLogoutServiceStarted = false;
                StopService(new Intent(this.ApplicationContext, typeof(LNGLogoutService)));

                var autoLogoutTime = Communicator.Instance.GetAutoLogoutTime();

                if ((autoLogoutTime != 0) && (time.TotalHours > autoLogoutTime))
                {
                    NGLog.Logger().Information("NG app logging out. App was inactive since last " + time.TotalHours + " hours");

                    try
                    {
                        // GetController throws InvalidOperationException for activities started
                        // without a controller ID, which is what the catch below absorbs.
                        GetController().CommitTransaction();
                    }
                    catch (InvalidOperationException)
                    {
                        //try catch bcz this flow is not applicable for all activities
                    }

                    // Finishes with ActionCanceled and no result extras.
                    Finish(actionResultCode.ActionCanceled, null);
                }
            }

            // While location tracking runs, this listens to the controller's start/stop and
            // capture events; OnStop removes them under the same condition.
            if (LNGLocationService.isLocationTrackingStarted)
            {
                try
                {
                    GetController().OnControllerStartStop += LNGActivity_OnControllerStartStop;
                    GetController().OnParagonEventCapture += LNGActivity_OnStartTripEventCapture;
                }
                catch
                {
                    //try catch bcz this flow is not applicable for all activities
                }
                

            }
        }

        #region ParagonEventCapturingModuleTripEvents
        /// <summary>
        /// Expects StatusUpdateEventArgs and copies its status into the shared capture flag on
        /// LNGLocationService: true starts capturing positions and false stops it.
        /// </summary>
        private void LNGActivity_OnStartTripEventCapture(object sender, EventArgs e)
        {
            bool status = (e as StatusUpdateEventArgs).status;

            if(status == true)
            {
                NGLog.Logger().Information("Position capturing started now");
                LNGLocationService.startCapturingGeoLocation = true;

            }
            else
            {
                NGLog.Logger().Information("Position capturing disabled now");
                LNGLocationService.startCapturingGeoLocation = false;
            }

        }

        /// <summary>
        /// When the controller signals a start or stop during tracking, both tracking flags are
        /// cleared before the location service is stopped.
        /// </summary>
        private void LNGActivity_OnControllerStartStop(object sender, EventArgs e)
        {
            if (LNGLocationService.isLocationTrackingStarted)
            {
                NGLog.Logger().Information("Service stopped");
                LNGLocationService.isLocationTrackingStarted = false;

                NGLog.Logger().Information("Position capturing disabled now");
                LNGLocationService.startCapturingGeoLocation = false;

                StopService(new Intent(this.ApplicationContext, typeof(LNGLocationService)));

            }
        }
        #endregion
        /// <summary>
        /// Unsubscribes the controller handlers added in OnStart; failures are ignored for the same
        /// reason as there.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            if (LNGLocationService.isLocationTrackingStarted)
            {
                try
                {
                    GetController().OnControllerStartStop -= LNGActivity_OnControllerStartStop;
                    GetController().OnParagonEventCapture -= LNGActivity_OnStartTripEventCapture;
                }
                catch
                {
                    //try catch bcz this flow is not applicable for all activities
                }
            }
        }

        /// <summary>
        /// Persists the controller ID so that OnCreate can restore it after the activity is
        /// recreated.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt("controllerID", (int)controllerID);
        }

        /// <summary>
        /// Starts the logout service whenever an auto-logout time is configured, so OnStart can
        /// measure how long the app was inactive. Barcode events are kept while the scanner's own
        /// screen is scanning, so the result still reaches this activity; otherwise they are
        /// dropped.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            if (Communicator.Instance.GetAutoLogoutTime() > 0)
            {
                StartService(new Intent(ApplicationContext, typeof(LNGLogoutService)));
            }

            if (!BarcodeScannerEnabled())
                return;

            try
            {
                if (LNGBarcodeScanner.Instance.HasUI && LNGBarcodeScanner.Instance.IsScanning)
                {
                    returnFromBarcodeScannerUI = true;
                }
                else
                {
                    DeregisterForBarcodes();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Re-registers for barcodes unless returning from the scanner's screen (still registered)
        /// or a popup is open (DismissDialog will register later).
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (!BarcodeScannerEnabled())
                return;

            try
            {
                if (returnFromBarcodeScannerUI)
                {
                    returnFromBarcodeScannerUI = false;

                    return;
                }

                if (!popupActive)
                {
                    RegisterForBarcodes();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        /// <summary>
        /// Exceptions from ProcessBarcode, including the base NotImplementedException, are logged
        /// with the barcode content and symbology rather than propagated to the scanner.
        /// </summary>
        protected void LNGBarcodeScanner_OnBarcode(object sender, LNGBarcodeAvailableEventArgs e)
        {
            try
            {
                ProcessBarcode(e.Barcode);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, string.Format("Exception while processing the barcode [{0}] of type {1}", e.Barcode.Content, e.Barcode.Symbology.ToString()));
            }
        }

        /// <summary>
        /// Has to be implemented by all activities which has registered for barcode events
        /// </summary>
        /// <param name="barcode"></param>
        protected virtual void ProcessBarcode(LNGBarcode barcode)
        {
            throw new NotImplementedException("Barcode processing is not implemented in barcode scanning enable activity!");
        }
       
        /// <summary>
        /// A result Intent is created only when a bundle is given; actionResultCode is cast
        /// straight to Android's Result before the activity finishes.
        /// </summary>
        protected void Finish(actionResultCode resultCode, LNGActivityResultBundle bundle = null)
        {
            Intent i = null;
            if (bundle != null)
            {
                i = new Intent();
                i.PutExtras(bundle.ToBundle() as Bundle);
            }

            SetResult((Result)resultCode, i);
            Finish();
        }


        /// <summary>
        /// Maps controller results to actions. FINISH and Cancel finish the activity, and
        /// FinishWithResult needs Data to hold an actionResultCode for the cast. ShowError passes
        /// Data through "as string", while ShowMessage converts it; both play the error sound.
        /// ShowQuestion passes Owner along, and any unknown code shows a popup naming it.
        /// </summary>
        protected virtual void ProcessControllerResult(LNGControllerResult result)
        {
            NGLog.Logger().Information(string.Format("Processing Controller result: Code=[{0}] Owner=[{1}] Data=[{2}]", result.Result, result.Owner, result.Data));

            if (result.Result == LNGControllerResult.ResultCode.FINISH)
            {
                Finish(actionResultCode.ActionSucceeded);
            }
            else if (result.Result == LNGControllerResult.ResultCode.Cancel)
            {
                Finish(actionResultCode.ActionAborted);
            }
            else if (result.Result == LNGControllerResult.ResultCode.FinishWithResult)
            {
                Finish((actionResultCode)result.Data);
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowError)
            {
                CommonBase.playRumble(CommonBase.Sound.ERROR);

                ShowPopupOk(result.Data as string);
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowMessage)
            {
                CommonBase.playRumble(CommonBase.Sound.ERROR);

                ShowPopupOk(Convert.ToString(result.Data));
            }
            else if (result.Result == LNGControllerResult.ResultCode.ShowQuestion)
            {
                ShowQuestion(result.Data as string, result.Owner);
            }
            else if (result.Result == LNGControllerResult.ResultCode.DoNothing)
            {
                //do nothing
            }
            else
            {
                ShowPopupOk("Unexpected controller result " + result.Result.ToString());
            }
        }

        /// <summary>
        /// Looks up the controller from the factory by the ID restored in OnCreate; it throws
        /// InvalidOperationException when that ID is Default.
        /// </summary>
        protected ILNGController GetController()
        {
            if (controllerID == LNGControllerFactory.Controllers.Default)
            {
                throw new InvalidOperationException("No controller ID defined!");
            }
            return LNGControllerFactory.Instance.GetController(controllerID);
        }

        /// <summary>
        /// Always throws, with the result's Data in the message.
        /// </summary>
        protected void HandleControllerResultDefault(LNGControllerResult res)
        {
            throw new InvalidOperationException("Unexpected result: " + res.Data.ToString());
        }

        /// <summary>
        /// Takes the dialog by ref so that the caller's field, such as defaultProgressDialog,
        /// receives the new instance.
        /// </summary>
        protected void ShowProgressBar(ref ProgressDialog dialog, string dialogMessage)
        {
            dialog = ProgressDialog.Show(this, string.Empty, dialogMessage, false);
            dialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            dialog.Show();
        }

        /// <summary>
        /// Accepts null, so callers can hide unconditionally; the caller is responsible for
        /// clearing its own reference.
        /// </summary>
        protected void HideProgressBar(ProgressDialog dialog)
        {
            if (dialog != null)
            {
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// Removes any earlier fragment tagged "dialog" before showing a new non-cancelable About
        /// box under that tag, so only one is shown at a time.
        /// </summary>
        protected void ShowAboutBox()
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            Android.App.Fragment prev = FragmentManager.FindFragmentByTag("dialog");
            if (prev != null)
            {
                transaction.Remove(prev);
            }
            transaction.AddToBackStack("dailog");

            AboutDetails aboutDetails = AboutDetails.NewInstance(null, true);
            aboutDetails.Cancelable = false;

            aboutDetails.Show(transaction, "dialog");
        }
        
        /// <summary>
        /// False by default; every popup method and the pause/resume barcode steps check this, so
        /// subclasses that scan must override it to return true.
        /// </summary>
        protected virtual bool BarcodeScannerEnabled()
        {
            return false;
        }

        /// <summary>
        /// Text overload of the Yes/No popup; ShowQuestion uses it.
        /// </summary>
        public virtual AlertDialog ShowPopupYesNo(string msg, EventHandler onYesOk = null, EventHandler onNo = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
            }

            popupActive = true;

            AlertDialog alert = null;

            alert = popupDisplayService.ShowPopupYesNo(msg, (s, e) =>
            {
                DismissDialog(alert);
                onYesOk?.Invoke(s, e);
            }, (s, e) =>
            {
                DismissDialog(alert);
                onNo?.Invoke(s, e);
            });

            return alert;
        }
        #endregion

        /// <summary>
        /// Disables the clicked view so repeated taps cannot start the handler twice; a spinner is
        /// shown only when progressMessage is non-empty. Exceptions from the handler are logged,
        /// not rethrown.
        /// </summary>
        protected void SafeOnClick(OnSafeClickDelegate handler, object s, EventArgs e, string progressMessage = null)
        {
            ProgressDialog pd = null;

            if (s is View)
            {
                (s as View).Enabled = false;
            }

            if (!string.IsNullOrEmpty(progressMessage))
            {
                pd = ProgressDialog.Show(this, string.Empty, progressMessage, false);
                pd.SetProgressStyle(ProgressDialogStyle.Spinner);
            }

            // Posting to the looper lets this click event return first, so the disabled state and
            // the progress dialog are drawn before the handler starts. The view is re-enabled and
            // the dialog dismissed even if the handler throws.
            new Handler().Post(async () =>
            {
                try
                {
                    await handler(s, e);
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error(ex, "Exception while processing click");
                }
                finally
                {
                    if (s is View)
                    {
                        (s as View).Enabled = true;
                    }

                    if (pd != null)
                    {
                        pd.Dismiss();
                    }
                }
            });
        }

        /// <summary>
        /// Runs on the UI thread and does nothing once the activity is finishing. There are three
        /// cases: no dialog with a message shows one; an empty message hides and clears it, even
        /// when none exists; an existing dialog with a message only updates its text.
        /// </summary>
        protected void Default_OnProgressUpdate(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                if (!IsFinishing)
                {
                    string dialogMessage = (e as ProgressUpdateEventArgs).Data as string;

                    if (defaultProgressDialog == null && !string.IsNullOrEmpty(dialogMessage))
                    {
                        ShowProgressBar(ref defaultProgressDialog, dialogMessage);
                    }
                    else if (string.IsNullOrEmpty(dialogMessage))
                    {
                        HideProgressBar(defaultProgressDialog);
                        defaultProgressDialog = null;
                    }
                    else
                    {
                        defaultProgressDialog.SetMessage(dialogMessage);

                    }
                }
            });
        }

        /// <summary>
        /// The owner is returned to the controller with the user's answer so it can tell which
        /// question was answered; its result goes back through ProcessControllerResult, which may
        /// show another question.
        /// </summary>
        protected void ShowQuestion(string msg, string owner)
        {
            dialog = ShowPopupYesNo(msg, async (object s, EventArgs e) =>
            {
                // The wrapper from ShowPopupYesNo has already dismissed the dialog before this
                // runs.
                LNGControllerResult res = await GetController().ProcessUserEvent(UserEventViewID, (int)CommonBase.UserEvent.DialogYesSelected, owner);

                ProcessControllerResult(res);

            }, async (object s, EventArgs e) =>
            {
                // Dismisses the stored dialog explicitly before informing the controller.
                DismissDialog(dialog);

                LNGControllerResult res = await GetController().ProcessUserEvent(UserEventViewID, (int)CommonBase.UserEvent.DialogNoSelected, owner);

                ProcessControllerResult(res);
            });
        }


        #region Navigation View 

        /// <summary>
        /// Binds the screen's burger menu: the three ids name its toolbar (or the button that opens
        /// the drawer), its drawer layout and its navigation view, in whatever order the screen
        /// lists them, so each view is taken by its type. Tapping the toolbar or button opens the
        /// drawer, a chosen item goes to HandleBurgerMenuItemSelection, and menuItems, when given,
        /// replace the navigation view's items.
        /// </summary>
        protected virtual void InitializeBurgerMenu(int toolbarResourceID, int drawerResourceID, int navigationResourceID, Dictionary<int, int> menuItems = null)
        {
            View opener = null;
            // Each id is classified by the type of view it finds. The first view that is neither a
            // drawer nor a navigation view becomes the opener, and ids that find no view are
            // skipped. With the single-id overload all three ids are the same, so an opener exists
            // only if that view is neither kind.
            foreach (int resourceID in new[] { toolbarResourceID, drawerResourceID, navigationResourceID })
            {
                View view = FindViewById(resourceID);
                if (view is DrawerLayout)
                {
                    burgerMenu = view as DrawerLayout;
                }
                else if (view is NavigationView)
                {
                    navigationView = view as NavigationView;
                }
                else if (view != null && opener == null)
                {
                    opener = view;
                }
            }

            // Without a navigation view nothing is wired, although burgerMenu may already have
            // been set.
            if (navigationView == null)
            {
                return;
            }
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
            if (menuItems != null)
            {
                LoadNavigationView(menuItems);
            }

            // The opener is wired only when a drawer exists, because ToolBar_NavigationOnClick
            // opens burgerMenu.
            if (burgerMenu != null)
            {
                if (opener is Android.Widget.Toolbar)
                {
                    (opener as Android.Widget.Toolbar).NavigationOnClick += ToolBar_NavigationOnClick;
                }
                else if (opener is Android.Support.V7.Widget.Toolbar)
                {
                    (opener as Android.Support.V7.Widget.Toolbar).NavigationOnClick += ToolBar_NavigationOnClick;
                }
                else if (opener != null)
                {
                    opener.Click += ToolBar_NavigationOnClick;
                }
            }
        }

        /// <summary>
        /// For screens that name only the view holding their burger menu.
        /// </summary>
        protected void InitializeBurgerMenu(int burgerMenuResourceID)
        {
            InitializeBurgerMenu(burgerMenuResourceID, burgerMenuResourceID, burgerMenuResourceID);
        }

        /// <summary>
        /// Draws a line under each item of the navigation view; its items are shown by the list
        /// that is its first child.
        /// </summary>
        protected void CreateDividerLineBetweenMenuItem()
        {
            CreateDividerLineBetweenMenuItem(this, navigationView);
        }

        internal static void CreateDividerLineBetweenMenuItem(Context context, NavigationView navigationView)
        {
            // Treats the navigation view's first child as its item list; if it is not a
            // RecyclerView, or the view is null, nothing is added.
            Android.Support.V7.Widget.RecyclerView menuList = navigationView?.GetChildAt(0) as Android.Support.V7.Widget.RecyclerView;
            menuList?.AddItemDecoration(new Android.Support.V7.Widget.DividerItemDecoration(context, Android.Support.V7.Widget.DividerItemDecoration.Vertical));
        }

        /// <summary>
        /// Opens the drawer only when it is closed; burgerMenu must be set, which
        /// InitializeBurgerMenu ensures before wiring this handler.
        /// </summary>
        protected virtual void ToolBar_NavigationOnClick(object sender, EventArgs e)
        {
            if (burgerMenu.IsDrawerOpen(navigationView) == false)
            {
                burgerMenu.OpenDrawer(navigationView);
            }
        }

        /// <summary>
        /// Closes the drawer before awaiting the handler, so the menu disappears straight away; a
        /// false result shows a long error toast.
        /// </summary>
        async void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            burgerMenu.CloseDrawer(navigationView);


            if (await HandleBurgerMenuItemSelection(e.MenuItem.ItemId, Convert.ToString(e.MenuItem.TitleFormatted)) == false)
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.Error_BurgerMenu), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// The base version handles only the About item and reports false for all others, which
        /// triggers the toast.
        /// </summary>
        protected virtual Task<bool> HandleBurgerMenuItemSelection(int itemID)
        {
            if (itemID == Resource.Id.aboutMenuItem)
            {
                ShowAboutBox();
                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Rebuilds the menu. Each key is an item id and each value a string resource id for its
        /// title, with the running counter as the order. The menu is cleared and filled in order,
        /// so GetItem(itemID) finds the item just added. The caller must pass a non-null
        /// dictionary, as InitializeBurgerMenu does.
        /// </summary>
        protected void LoadNavigationView(Dictionary<int, int> menuItems = null)
        {
            int itemID = 0;

            if (navigationView != null)
            {
                if (navigationView.Menu != null)
                {
                    navigationView.Menu.Clear();
                }
            }

            foreach (KeyValuePair<int, int> item in menuItems)
            {
                navigationView.Menu.Add(0, item.Key, itemID, item.Value);

                IMenuItem newItem = navigationView.Menu.GetItem(itemID);
                string title = Convert.ToString(newItem.TitleFormatted);
                // Title-cases with fixed en-US rules, so "log out" becomes "Log Out" on any device
                // language; words already in all capitals stay unchanged.
                SpannableString sString = new SpannableString(new CultureInfo("en-US", false).TextInfo.ToTitleCase(title));

                sString.SetSpan(new CustomTypefaceSpan(string.Empty), 0, sString.Length(), SpanTypes.InclusiveExclusive);
                // Enlarges the title text to 1.2 times the normal size across the whole span.
                sString.SetSpan(new RelativeSizeSpan(1.20f), 0, sString.Length(), SpanTypes.InclusiveExclusive);

                // These settings apply to the whole view rather than the item, so repeating them
                // on each pass gives the same result.
                navigationView.ItemTextColor = ColorStateList.ValueOf(Android.Graphics.Color.White);
                navigationView.SetPadding(5, 0, 0, 0);
                navigationView.ItemIconTintList = null;

                newItem.SetIcon(Resource.Drawable.burger_menu_item_expand);
                newItem.SetTitle(sString);

                itemID++;
            }
        }



        /// <summary>
        /// This is the overload the selection handler calls; by default it ignores the title and
        /// defers to the id-only version, so subclasses can override either one.
        /// </summary>
        protected virtual Task<bool> HandleBurgerMenuItemSelection(int itemID, string titleFormatted)
        {

            return HandleBurgerMenuItemSelection(itemID);
        }

        #endregion

        #region Foreground Service Methods

        /// <summary>
        /// Sets the default culture for threads to invariant, so number and date formatting no
        /// longer follows the device language.
        /// </summary>
        private void SetInvariantCulture()
        {
            CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        }
        /// <summary>
        /// Asks the system LocationManager whether the GPS provider is enabled.
        /// </summary>
        internal bool IsGpsOn()
        {
            //Determines is GPS is on or not            
            LocationManager locationManager = (LocationManager)GetSystemService(Context.LocationService);
            if (locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        #endregion

        /// <summary>
        /// Acts only when the Common\ParagonEventCapturing setting equals "Yes", compared
        /// case-insensitively. If GPS is then off, a popup appears whose OK opens the system
        /// location settings as a new task.
        /// </summary>
        public void CheckGpsConnection()
        {
            var paragonEventCapturing = Convert.ToString(ConfigurationManager.Instance.GetKeyAsString(string.Format("{0}\\{1}", "Common", "ParagonEventCapturing")));

            if (paragonEventCapturing.Equals("Yes", StringComparison.OrdinalIgnoreCase))
            {

                if (IsGpsOn() == false)
                {
                    ShowPopupOk(LNGResourceManager.Instance.GetString("TurnOnGps"), (s, e) =>
                    {
                        var intent = new Android.Content.Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                        intent.SetFlags(ActivityFlags.NewTask);
                        StartActivity(intent);
                        return;
                    });
                }
            }
        }

        /// <summary>
        /// Closes the drawer if it is still open, leaving the menu closed after the About box goes
        /// away.
        /// </summary>
        private void AboutDetails_Dismiss(object sender, EventArgs eventArgs)
        {
            if (burgerMenu.IsDrawerOpen(navigationView) == true)
            {
                burgerMenu.CloseDrawer(navigationView);
            }
        }
    }
}
