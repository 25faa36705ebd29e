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

                PrintController.DescriptorToPrinterConfig(PrintController.PrinterDescriptor, out string currentType, out string currentTransport, out string currentAddress);
                spPrinterType.SetSelection(Math.Max(0, printers.IndexOf(currentType)));
                spPrinterTransport.SetSelection(Math.Max(0, transports.IndexOf(currentTransport)));
                etPrinterAddress.Text = currentAddress;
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
                        // The page's image is a black bar, so the test shows graphics print too.
                        var bar = Android.Graphics.Bitmap.CreateBitmap(384, 24, Android.Graphics.Bitmap.Config.Argb8888);
                        new Android.Graphics.Canvas(bar).DrawColor(Android.Graphics.Color.Black);
                        await PrintController.PrintTestPage(printer, Resources.GetString(Resource.String.PrinterTestPageText), bar);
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
            FinishWith(false);
        }

        /// <summary>
        /// The printer chosen, or null (with the address marked) when a Bluetooth printer's
        /// address is not six hex pairs.
        /// </summary>
        private PrinterDescriptor Descriptor()
        {
            // The lists hold the configuration's names ("Toshiba B-EP", "Bluetooth"), not the enums'.
            var printer = PrintController.PrinterConfigToDescriptor(PrintController.ImplementedPrinters[Math.Max(0, spPrinterType.SelectedItemPosition)],
                PrintController.ImplementedTransports[Math.Max(0, spPrinterTransport.SelectedItemPosition)], etPrinterAddress.Text.Trim().ToUpper());
            if (printer.Transport == PrinterFactory.TransportType.BluetoothRFCOMM && printer.Type != PrinterFactory.PrinterType.Virtual && !printer.IsPrinterConfigured)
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
