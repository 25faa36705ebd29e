using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Draravo.LiMA_NG.Business;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using static Draravo.LiMA_NG.Common.ProcessFlowConstants;

namespace Draravo.LiMA_NG.Droid
{
    /// <summary>
    /// Chooses the printer: its type, its connection and its Bluetooth address, prints a test page
    /// on it and saves it (PrintController). Many flows show this screen and each waits for its own
    /// result codes, so the screen answers by the request code it was shown with: the code for a
    /// saved printer and the code for leaving without saving.
    /// </summary>
    [Activity(Label = "PrinterConfiguration", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PrinterConfiguration : LNGActivity
    {
        /// <summary>
        /// Result codes (saved, left) by request code, as the flows showing the screen switch on
        /// them.
        /// </summary>
        private static readonly Dictionary<int, Tuple<actionResultCode, actionResultCode>> resultsByRequest = new Dictionary<int, Tuple<actionResultCode, actionResultCode>>
        {
            { 7630, Tuple.Create(actionResultCode.Close, actionResultCode.Close) },
            { 8600, Tuple.Create(actionResultCode.resultCancelled, actionResultCode.resultCancelled) },
            { 19700, Tuple.Create(actionResultCode.resultCancelled, actionResultCode.resultCancelled) },
            { (int)ActivityRequestCode.AUDIT_PRINT_CONFIG_SCREEN, Tuple.Create(actionResultCode.RESULT_CANCEL, actionResultCode.RESULT_CANCEL) },
            { (int)RequestCode.ViewTransPrinterConfig, Tuple.Create(actionResultCode.PrinterConfigurationSave, actionResultCode.Back) },
            { (int)REQUEST_CODE.PROCESSING, Tuple.Create(actionResultCode.ACTION_RESULT_TASK_SUCCESS, actionResultCode.ACTION_RESULT_TASK_CANCEL) }
        };

        private Spinner spPrinterType, spPrinterTransport;
        private EditText etPrinterAddress;
        private TextView tvPrinterAddressError;
        private ProgressDialog progressDialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.printer_configuration);
                spPrinterType = FindViewById<Spinner>(Resource.Id.spPrinterType);
                spPrinterTransport = FindViewById<Spinner>(Resource.Id.spPrinterTransport);
                etPrinterAddress = FindViewById<EditText>(Resource.Id.etPrinterAddress);
                tvPrinterAddressError = FindViewById<TextView>(Resource.Id.tvPrinterAddressError);

                var printers = PrintController.ImplementedPrinters;
                var transports = PrintController.ImplementedTransports;
                spPrinterType.Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, printers);
                spPrinterTransport.Adapter = new ArrayAdapter<string>(this, Resource.Layout.dialog_list_row, transports);

                var current = PrintController.PrinterDescriptor;
                spPrinterType.SetSelection(Math.Max(0, printers.IndexOf(current.Type.ToString())));
                spPrinterTransport.SetSelection(Math.Max(0, transports.IndexOf(current.Transport.ToString())));
                etPrinterAddress.Text = current.BTAddress;
                etPrinterAddress.TextChanged += (s, e) => tvPrinterAddressError.Visibility = ViewStates.Gone;

                FindViewById<Button>(Resource.Id.btnPrinterTest).Click += async (s, e) =>
                {
                    var printer = Descriptor();
                    if (printer == null)
                    {
                        return;
                    }
                    ShowProgressBar(ref progressDialog, Resources.GetString(Resource.String.ConnectingPrinter));
                    try
                    {
                        await PrintController.PrintTestPage(printer, Resources.GetString(Resource.String.PrinterTestPageText), null);
                    }
                    catch (Exception ex)
                    {
                        NGLog.Logger().Error(ex, "Test page");
                        ShowPopupOk(Resources.GetString(Resource.String.PrinterGeneralFailure));
                    }
                    finally
                    {
                        HideProgressBar(progressDialog);
                    }
                };
                FindViewById<Button>(Resource.Id.btnPrinterSave).Click += async (s, e) =>
                {
                    var printer = Descriptor();
                    if (printer == null)
                    {
                        return;
                    }
                    await PrintController.SavePrinterConfiguration(printer);
                    CommonBase.IsReturnFromPrinterConfiguration = true;
                    FinishWith(true);
                };
            }
            catch (Exception ex)
            {
                NGLog.Logger().Error(ex, "Exception");
            }
        }

        public override void OnBackPressed()
        {
            CommonBase.IsReturnFromPrinterConfiguration = true;
            FinishWith(false);
        }

        /// <summary>
        /// The printer chosen, or null (with the address marked) when a Bluetooth printer's
        /// address is not six hex pairs.
        /// </summary>
        private PrinterDescriptor Descriptor()
        {
            var type = (PrinterFactory.PrinterType)Enum.Parse(typeof(PrinterFactory.PrinterType), PrintController.ImplementedPrinters[Math.Max(0, spPrinterType.SelectedItemPosition)]);
            var transport = (PrinterFactory.TransportType)Enum.Parse(typeof(PrinterFactory.TransportType), PrintController.ImplementedTransports[Math.Max(0, spPrinterTransport.SelectedItemPosition)]);
            var printer = new PrinterDescriptor(type, transport, etPrinterAddress.Text.Trim().ToUpper());
            if (transport == PrinterFactory.TransportType.BluetoothRFCOMM && type != PrinterFactory.PrinterType.Virtual && !printer.IsPrinterConfigured)
            {
                CommonBase.playRumble(CommonBase.Sound.Error);
                tvPrinterAddressError.Text = Resources.GetString(Resource.String.PrinterAddressInvalid);
                tvPrinterAddressError.Visibility = ViewStates.Visible;
                return null;
            }
            return printer;
        }

        /// <summary>
        /// Answers the flow that showed the screen: the direct delivery flows wait for
        /// Success/Finished (FORWARD/BACK when paperless), the others as listed above; any other
        /// caller gets Success or Back.
        /// </summary>
        private void FinishWith(bool saved)
        {
            int requestCode = Intent.GetIntExtra("requestCode", 0);
            Tuple<actionResultCode, actionResultCode> results;
            if (requestCode == (int)screenCodeDirectDelivery.printerConfiguration)
            {
                bool paperless = Intent.GetIntExtra("controllerID", 0) == (int)actionResults.PAPERLESSDELIVERY;
                results = paperless ? Tuple.Create(actionResultCode.FORWARD, actionResultCode.BACK) : Tuple.Create(actionResultCode.Success, actionResultCode.Finished);
            }
            else if (!resultsByRequest.TryGetValue(requestCode, out results))
            {
                results = Tuple.Create(actionResultCode.Success, actionResultCode.Back);
            }
            Finish(saved ? results.Item1 : results.Item2);
        }
    }
}
