/*
 * Base dialog fragment for screens that show popups and may take barcode scans. Popup calls go to
 * a PopUpDisplayService built in OnCreate, so OnCreate must have run before any popup is shown.
 * When a subclass turns scanning on by overriding BarcodeScannerEnabled, each popup first
 * unsubscribes from the shared scanner's OnBarcode event and sets popupActive. DismissDialog later
 * clears that flag and subscribes again. OnPause and OnResume do the same around the lifecycle,
 * except while the scanner's own UI is scanning. Each scan arrives at ProcessBarcode, which such a
 * subclass must override.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views.InputMethods;
using Android.Text;
using Android.Util;
using Java.Util;
using Android.Content;
using Android.Content.Res;

using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.Droid.Common;
using Draravo.LiMA_NG.HardwareAbstraction;
using Android.Widget;
using View = Android.Views.View;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Implements IPopUpDisplayService by wrapping the service held in popupDisplayService, so code
    /// that uses this fragment as that service gets the barcode handling below instead of the plain
    /// service.
    /// </summary>
    public class LNGFragment : DialogFragment, IPopUpDisplayService, IBarcodeScannerEnabled
    {
        /// <summary>
        /// Raised by Finish after Dismiss has been called, carrying the additionalData passed to
        /// Finish.
        /// </summary>
        public event EventHandler<LNGExtendedEventArgs> OnFinished;

        protected IFragmentOwner owner;

        /// <summary>
        /// Created in OnCreate for the hosting Activity; every popup method forwards to it.
        /// </summary>
        protected IPopUpDisplayService popupDisplayService;

        /// <summary>
        /// Set by OnPause when the pause happens while a scanner with its own UI is scanning, so
        /// the next OnResume skips re-registering; that OnResume clears it again.
        /// </summary>
        private bool returnFromBarcodeScannerUI = false;

        /// <summary>
        /// Tracks whether LNGBarcodeScanner_OnBarcode is subscribed to the scanner's OnBarcode
        /// event, so Register and Deregister add or remove the handler at most once each.
        /// </summary>
        private bool registeredForBarcode = false;

        /// <summary>
        /// True from the moment a scanner-aware popup is shown until DismissDialog runs; while set,
        /// OnResume leaves barcode events off so a scan cannot reach the screen behind the popup.
        /// </summary>
        private bool popupActive = false;

        #region Fragment related methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Runs on every create; see SetInvariantCulture for its process-wide effect.
            SetInvariantCulture();

            popupDisplayService = new PopUpDisplayService(Activity);
        }

        #endregion

        #region IPopUpDisplayService implementation

        public virtual AlertDialog ShowPopupOk(int msgid, EventHandler onOK = null)
        {
            // With scanning off, the call goes straight to the service with the caller's handler
            // unchanged.
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                // Set before the popup is shown, so a pause and resume while it is open does not
                // re-register for barcodes.
                popupActive = true;
                if (onOK == null)
                {
                    // The handler reads alert only when the button is clicked, after ShowPopupOk
                    // has returned and assigned it, so the closure sees the real dialog rather
                    // than null.
                    AlertDialog alert = null;
                    // With no caller handler, OK goes through DismissDialog, which closes the
                    // popup and re-registers for barcodes.
                    alert = popupDisplayService.ShowPopupOk(msgid, (s, e) => { DismissDialog(alert); });
                    return alert;
                }
            }
            // Reached when scanning is off, or when the caller gave a handler; in the latter case
            // barcodes stay deregistered and popupActive stays true until the caller itself calls
            // DismissDialog.
            return popupDisplayService.ShowPopupOk(msgid, onOK);
        }

        public virtual AlertDialog ShowPopupOk(string msg, EventHandler onOK = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onOK == null)
                {
                    AlertDialog alert = null;
                    alert = popupDisplayService.ShowPopupOk(msg, (s, e) => { DismissDialog(alert); });
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupOk(msg, onOK);
        }

        public virtual AlertDialog ShowPopupYesNo(int msgid, EventHandler onYesOk = null, EventHandler onNo = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                // Only the missing handlers are replaced: with onYesOk given and onNo null, Yes
                // runs only the caller's code and No runs the dismiss handler, so only No restores
                // barcode registration on its own.
                if (onYesOk == null || onNo == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupYesNo(msgid, onYesOk ?? ehDismiss, onNo ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupYesNo(msgid, onYesOk, onNo);
        }

        public virtual AlertDialog ShowPopupYesNo(string msg, EventHandler onYesOk = null, EventHandler onNo = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onYesOk == null || onNo == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupYesNo(msg, onYesOk ?? ehDismiss, onNo ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupYesNo(msg, onYesOk, onNo);
        }

        /// <summary>
        /// The remaining popup variants follow the same pattern: deregister, mark popupActive, and
        /// when any callback is null, substitute the dismiss handler for each missing one.
        /// </summary>
        public AlertDialog ShowPopupBreakCancel(int msgid, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onBreak == null || onCancel == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupBreakCancel(msgid, onBreak ?? ehDismiss, onCancel ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupBreakCancel(msgid, onBreak, onCancel);
        }

        public AlertDialog ShowPopupBreakCancel(string msg, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onBreak == null || onCancel == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupBreakCancel(msg, onBreak ?? ehDismiss, onCancel ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupBreakCancel(msg, onBreak, onCancel);
        }

        public AlertDialog ShowPopupAssignAll(int msgid, EventHandler onAssignAll = null, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onAssignAll == null || onBreak == null || onCancel == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupAssignAll(msgid, onAssignAll ?? ehDismiss, onBreak ?? ehDismiss, onCancel ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupAssignAll(msgid, onAssignAll, onBreak, onCancel);
        }

        public AlertDialog ShowPopupAssignAll(string msg, EventHandler onAssignAll = null, EventHandler onBreak = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onAssignAll == null || onBreak == null || onCancel == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupAssignAll(msg, onAssignAll ?? ehDismiss, onBreak ?? ehDismiss, onCancel ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupAssignAll(msg, onAssignAll, onBreak, onCancel);
        }

        public AlertDialog ShowPopupRemoveAll(int msgid, EventHandler onRemoveAll = null, EventHandler onRemove = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onRemoveAll == null || onRemove == null || onCancel == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupRemoveAll(msgid, onRemoveAll ?? ehDismiss, onRemove ?? ehDismiss, onCancel ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupRemoveAll(msgid, onRemoveAll, onRemove, onCancel);
        }

        public AlertDialog ShowPopupRemoveAll(string msg, EventHandler onRemoveAll = null, EventHandler onRemove = null, EventHandler onCancel = null)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onRemoveAll == null || onRemove == null || onCancel == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupRemoveAll(msg, onRemoveAll ?? ehDismiss, onRemove ?? ehDismiss, onCancel ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupRemoveAll(msg, onRemoveAll, onRemove, onCancel);
        }

        /// <summary>
        /// Here onOk and onCancel have no defaults, but null is still accepted and replaced by the
        /// dismiss handler when scanning is on.
        /// </summary>
        public AlertDialog ShowPopupOkCancel(int msgid, EventHandler onOk, EventHandler onCancel)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onOk == null || onCancel == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupOkCancel(msgid, onOk ?? ehDismiss, onCancel ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupOkCancel(msgid, onOk, onCancel);
        }

        public AlertDialog ShowPopupOkCancel(string msg, EventHandler onOk, EventHandler onCancel)
        {
            if (BarcodeScannerEnabled())
            {
                DeregisterForBarcodes();
                popupActive = true;
                if (onOk == null || onCancel == null)
                {
                    AlertDialog alert = null;
                    EventHandler ehDismiss = (s, e) => { DismissDialog(alert); };
                    alert = popupDisplayService.ShowPopupOkCancel(msg, onOk ?? ehDismiss, onCancel ?? ehDismiss);
                    return alert;
                }
            }
            return popupDisplayService.ShowPopupOkCancel(msg, onOk, onCancel);
        }


        #endregion

        #region LNGDialogFragment methods

        /// <summary>
        /// Closing path for scanner-aware popups: closes the dialog through the service and, when
        /// scanning is on, clears popupActive and re-subscribes, which is how a barcode screen gets
        /// its events back after a popup.
        /// </summary>
        public void DismissDialog(AlertDialog dialog) {
            popupDisplayService.DismissDialog(dialog);
            if (BarcodeScannerEnabled())
            {
                popupActive = false;
                RegisterForBarcodes();
            }
        }
        #endregion

        /// <summary>
        /// Starts barcode scanning
        /// </summary>
        public void Scan()
        {
            try
            {
                // Errors from the scanner are logged here and not passed on to the caller.
                LNGBarcodeScanner.Instance.Scan();
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception while starting barcode scanning");
            }
        }

        /// <summary>
        /// Continues barcode scanning
        /// </summary>
        public void ContinueWithBarcodeScanning()
        {
            try
            {
                // Errors are logged and swallowed, as in Scan.
                LNGBarcodeScanner.Instance.Continue();
            }
            catch (Exception e)
            {
                NGLog.Logger().Error(e, "Exception while re-starting barcode scanning after barcode processing");
            }
        }

        /// <summary>
        /// Deregisters from barcode events
        /// </summary>
        public bool DeregisterForBarcodes()
        {
            // Returns the state before the call, so true means this call removed the handler and
            // false means nothing was subscribed.
            bool result = registeredForBarcode;

            if (registeredForBarcode)
            {
                LNGBarcodeScanner.Instance.OnBarcode -= LNGBarcodeScanner_OnBarcode;
                registeredForBarcode = false;
            }

            return result;
        }

        /// <summary>
        /// Registers for barcode events
        /// </summary>
        public void RegisterForBarcodes()
        {
            // Guarded by the flag so repeated calls from OnResume and DismissDialog never add the
            // handler twice, which would deliver each barcode twice.
            if (!registeredForBarcode)
            {
                LNGBarcodeScanner.Instance.OnBarcode += LNGBarcodeScanner_OnBarcode;
                registeredForBarcode = true;
            }
        }

        /// <summary>
        /// Called when fragment goes in background mode. Here we deregister from
        /// the barcode scanning service.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            // if this screen doesn't require barcode scanning
            // we do not deal with it.
            if (!BarcodeScannerEnabled())
            {
                return;
            }

            try
            {
                // When the pause comes while a scanner with its own UI is scanning, the
                // subscription is kept so the scan result still reaches this fragment, and the
                // flag tells the next OnResume not to act.
                if (LNGBarcodeScanner.Instance.HasUI)
                {
                    if (LNGBarcodeScanner.Instance.IsScanning)
                    {
                        returnFromBarcodeScannerUI = true;
                        return;
                    }
                }
                // Any other pause drops the subscription, so a backgrounded screen does not
                // receive barcodes.
                DeregisterForBarcodes();
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while deregistering from barcode scanner service");
            }
        }

        /// <summary>
        /// Called when fragment returns to foreground mode. Here we register for
        /// the barcode scanning service.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // if this screen doesn't require barcode scanning
            // we do not deal with it.
            if (!BarcodeScannerEnabled())
            {
                return;
            }

            try
            {
                // Coming back from the scanner UI, the handler is still subscribed from before the
                // pause, so only the flag is reset.
                if (returnFromBarcodeScannerUI)
                {
                    returnFromBarcodeScannerUI = false;
                    return;
                }
                // With a popup open, registration is left to DismissDialog.
                if (!popupActive)
                {
                    RegisterForBarcodes();
                }
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception while registering for barcode scanner service");
            }
        }

        /// <summary>
        /// Is called on a barcode is available. It delegates to specialized
        /// processing method. If you want to catch the barcode, derive
        /// from ProcessBarcode() function.
        /// </summary>
        /// <param name="sender">Sender of event</param>
        /// <param name="e">Event arguments</param>
        protected void LNGBarcodeScanner_OnBarcode(object sender, LNGBarcodeAvailableEventArgs e)
        {
            try
            {
                // Exceptions from ProcessBarcode, including the default NotImplementedException,
                // are logged with the barcode content and symbology and do not reach the scanner.
                ProcessBarcode(e.Barcode);
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, $"Exception while processing the barcode [{e.Barcode.Content}] of type {e.Barcode.Symbology.ToString()}");
            }
        }


        /// <summary>
        /// Process the barcode. If you want to catch the barcode, overload this method with the proper functionality.
        /// </summary>
        /// <param name="barcode">Scanned barcode</param>
        protected virtual void ProcessBarcode(LNGBarcode barcode)
        {
            // Reached by screens that enable scanning without overriding this; the throw is caught
            // and logged by LNGBarcodeScanner_OnBarcode, so each scan produces an error log entry.
            throw new NotImplementedException("Barcode processing is not implemented in barcode scanning enable fragment!");
        }

        /// <summary>
        /// Override carefully. This method defines if the screen is capable of handling with barcode scan events.
        /// </summary>
        protected virtual bool BarcodeScannerEnabled()
        {
            // With false, every popup call passes straight through and OnPause and OnResume leave
            // the scanner alone.
            return false;
        }

        protected virtual void Finish(object additionalData=null)
        {
            try
            {
                // OnFinished is raised only after Dismiss returns; if Dismiss throws, the event is
                // not raised and the exception is only logged.
                this.Dismiss();
                OnFinished?.Invoke(this, new LNGExtendedEventArgs(additionalData));
            }
            catch(Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public void ShowProgressBar(Context context, ref ProgressDialog dialog, string dialogMessage)
        {
            // The new dialog is written back through ref so the caller can later pass it to
            // HideProgressBar; ProgressDialog.Show already displays it, and its last argument
            // false makes it not indeterminate.
            dialog = ProgressDialog.Show(context, string.Empty, dialogMessage, false);
            dialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            dialog.Show();
        }
        
        public void HideProgressBar(ProgressDialog dialog)
        {
            // A null dialog, for example when ShowProgressBar was never called, is ignored.
            dialog?.Dismiss();
        }
        
        /// <summary>
        /// Signature of the async click bodies run by SafeOnClick.
        /// </summary>
        protected delegate Task OnSafeClickDelegate(object sender, EventArgs args);

        protected void SafeOnClick(OnSafeClickDelegate handler, object s, EventArgs e, string progressMessage=null)
        {
            ProgressDialog pd = null;
            // The clicked view is disabled while the handler runs, so further taps on it are
            // ignored until the handler completes or fails.
            if (s is View)
            {
                (s as View).Enabled = false;
            }

            // A spinner is shown only when a message is given; with null or empty the click runs
            // without one, and pd stays null for the ?.Dismiss below.
            if (!String.IsNullOrEmpty(progressMessage))
            {
                pd = ProgressDialog.Show(Activity, string.Empty, progressMessage, false);
                pd.SetProgressStyle(ProgressDialogStyle.Spinner);
            }

            // The handler is posted to the current looper, so the click returns first and the
            // spinner can draw. If the handler throws, the exception is logged and the view and
            // spinner are restored as usual.
            new Handler().Post(async () =>
            {
                try
                {
                    await handler(s, e);
                }
                catch (Exception ex)
                {
                    NGLog.Logger().Error(ex, "Exception");
                }
                if (s is View)
                {
                    (s as View).Enabled = true;
                }
                pd?.Dismiss();
            });
        }
        /// <summary>
        /// Reads LanguageID from ConfigurationManager and applies it to this fragment's Resources;
        /// if creating the locale or updating the configuration throws, English is applied instead
        /// and the error is logged.
        /// </summary>
        protected void ChangeCultureForUser()
        {
            Resources resource = Resources;
            DisplayMetrics dm = resource.DisplayMetrics;
            Configuration config = resource.Configuration;

            try
            {
                config.SetLocale(new Locale(ConfigurationManager.Instance.LanguageID));
                resource.UpdateConfiguration(config, dm);
            }
            catch (Exception e)
            {
                config.SetLocale(new Locale("en"));
                resource.UpdateConfiguration(config, dm);
                NGLog.Logger().Error(e, "Not able to set NGUser Language");
            }
        }

        private void SetInvariantCulture()
        {
            // Sets the default culture for every thread in the app domain that has not set its
            // own, not just for this fragment; number formatting then ignores the device locale,
            // e.g. 1.5.ToString() gives "1.5" even where the locale uses a decimal comma.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        }

     }
}
