/*
 * Adapts a Zebra EMDK barcode scanner to the IBarcodeEngine interface and turns its scan results
 * into LNGBarcode events. Configure reads an optional XML file and keeps the first Zebra element;
 * Enable then initializes the default device if needed, enables it, applies that XML (or built-in
 * defaults) and starts a read. Each decode arrives in OnZebraBarcode, which cancels the pending
 * read and raises OnBarcode once per scanned item, so the caller must call Scan or Continue to arm
 * the next read. Disable unhooks and releases the device, and ShutDown also releases the shared
 * barcode manager. Configure has to run before Enable, because the XML is applied only at the
 * moment the scanner is enabled.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draravo.LiMA_NG.Common;
using Serilog;
using Symbol.XamarinEMDK.Barcode;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid
{
    public class BarcodeEngine_Zebra : IBarcodeEngine
    {
        /// <summary>
        /// The finalizer routes through Dispose, which runs ShutDown at most once. Releasing the
        /// scanner and the barcode manager can therefore also happen on the finalizer thread if the
        /// owner never shuts the engine down.
        /// </summary>
        ~BarcodeEngine_Zebra()
        {
            Dispose(false);
        }

        /// <summary>
        /// Set after the first Dispose so that a second Dispose call, such as the finalizer running
        /// after an explicit dispose, does not call ShutDown again.
        /// </summary>
        private bool disposedValue = false;
        /// <summary>
        /// Obtained from ZebraEMDKManager in Initialize and handed back through
        /// ReleaseBarcodeEngine in ShutDown; Disable leaves it alone.
        /// </summary>
        private BarcodeManager barcodeManager;
        /// <summary>
        /// Stays null until Initialize finds a default device, and Disable sets it back to null.
        /// While it is null, Scan throws, Continue does nothing and the next Enable runs Initialize
        /// again.
        /// </summary>
        private Scanner scanner;
        /// <summary>
        /// The first Zebra element from the configuration file, or null when none was loaded; null
        /// makes ConfigureScanner fall back to ConfigureScannerDefault.
        /// </summary>
        private XElement scannerConfig;

        /// <summary>
        /// Raised once for every item in a successful scan result. With no subscriber the data
        /// handler returns without cancelling the pending read.
        /// </summary>
        public event EventHandler<LNGBarcodeAvailableEventArgs> OnBarcode;
        public event EventHandler OnDeviceHardwareButton;

        /// <summary>
        /// Constant false; whether a read is armed is tracked through scanner.IsReadPending in Scan
        /// and Continue instead.
        /// </summary>
        public bool IsScanning => false;

        public bool HasUI => false;

        /// <summary>
        /// Loads BarcodescannerConfig.xml from the Configuration directory and keeps its first
        /// Zebra element. A failed or empty load leaves scannerConfig unchanged, which is null on
        /// the first call.
        /// </summary>
        public void Configure()
        {
            var path = LNGFileManager.Instance.GetDirectoryPath("Configuration");
            // The file name is appended with a forward slash to the directory's absolute path, so
            // the file must sit directly in that directory.
            var configPath = LNGFileManager.Instance.GetDirectoryPath("Configuration").AbsolutePath + "/BarcodescannerConfig.xml";

            try
            {
                // A missing file surfaces as FileNotFoundException. A missing directory, malformed
                // XML or any other load error reaches the general handler. Both are only logged,
                // so Configure never throws.
                var doc = XDocument.Load(configPath);
                // Descendants matches Zebra elements at any depth, not just the root, and only the
                // first match in document order is used.
                var r = doc.Descendants("Zebra").FirstOrDefault();
                if (r != null)
                {
                    scannerConfig = r;
                }
            }
            catch (FileNotFoundException)
            {
                NGLog.Logger().Warning("Barcode scanner configuration not found - default configuration used");
            }
            catch (Exception ex)
            {
                NGLog.Logger().Warning(ex, "Barcode sscanner configuration parsing error!");
            }

        }

        /// <summary>
        /// Tears the scanner down in a fixed order: cancel any pending read, disable, unsubscribe
        /// from Data and only then Release, so no data event is delivered to the handler for a
        /// released device. Calling it while scanner is null does nothing.
        /// </summary>
        public void Disable()
        {
            if (scanner != null)
            {
                if (scanner.IsEnabled)
                {
                    // The read is cancelled before Disable so the device is not disabled while a
                    // read is still outstanding.
                    scanner.CancelRead();
                    scanner.Disable();
                }

                scanner.Data -= OnZebraBarcode;
                scanner.Release();
                // Clearing the field makes the next Enable call Initialize and obtain a fresh
                // device.
                scanner = null;
            }
        }

        /// <summary>
        /// Brings the scanner to the reading state: Initialize if there is no device, then enable,
        /// configure and arm a read. Any failure, including one from Initialize that is already
        /// wrapped, is wrapped in a new LNGBarcodeScannerException with a localized message.
        /// </summary>
        public void Enable()
        {
            try
            {
                if (scanner == null)
                {
                    // If Initialize finds no default device, scanner stays null and the IsEnabled
                    // check below throws; that exception is caught and wrapped like any other.
                    Initialize();
                }

                // An already enabled scanner is left as it is, so calling Enable again neither
                // reapplies the configuration nor arms an extra read.
                if (!scanner.IsEnabled)
                {
                    scanner.Enable();
                    // The configuration is applied after Enable and before Read, so the first read
                    // already uses the XML or default decoder settings.
                    ConfigureScanner(scanner);
                    scanner.Read();
                }
            }
            catch (Exception ex)
            {
                throw new LNGBarcodeScannerException(LNGResourceManager.Instance.GetString("BarcodeScannerEnableException"), ex);
            }
        }

        /// <summary>
        /// Arms a new read on request. It throws when no device exists and does nothing when the
        /// scanner is disabled or a read is already pending, so repeated calls never stack reads.
        /// </summary>
        public void Scan()
        {
            if (scanner == null)
            {
                throw new LNGBarcodeScannerException(LNGResourceManager.Instance.GetString("AtemptToUseUninitializedBarcodeScanner"));
            }
            else if (scanner.IsEnabled && !scanner.IsReadPending)
            {
                scanner.Read();
            }
        }

        /// <summary>
        /// Gets the barcode manager and selects the first device it reports as the default scanner.
        /// If no device is the default, scanner stays null without an exception. Errors from the
        /// manager are wrapped with a localized initialization message.
        /// </summary>
        public void Initialize()
        {
            try
            {
                barcodeManager = ZebraEMDKManager.Instance.GetBarcodeEngine();

                foreach (var device in this.barcodeManager.SupportedDevicesInfo)
                {

                    if (device.IsDefaultScanner)
                    {
                        scanner = this.barcodeManager.GetDevice(device);
                        // A hard trigger type means an armed Read is completed by pressing the
                        // device's hardware trigger rather than starting a scan by itself.
                        scanner.TriggerType = Scanner.TriggerTypes.Hard;
                        // The handler is attached once per device obtained here and removed again
                        // in Disable before the device is released.
                        scanner.Data += OnZebraBarcode;
                        // Stops at the first default device, so only one scanner is ever held.
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                throw new LNGBarcodeScannerException(LNGResourceManager.Instance.GetString("BarcodeManagerInitializationFailed"), ex);
            }
        }

        /// <summary>
        /// Disable runs first so the device is released while the barcode manager it came from is
        /// still held.
        /// </summary>
        public void ShutDown()
        {
            Disable();
            ZebraEMDKManager.Instance.ReleaseBarcodeEngine();
        }

        /// <summary>
        /// Re-arms a read after a barcode was delivered; unlike Scan it silently ignores a missing
        /// or disabled scanner and does nothing if a read is already pending.
        /// </summary>
        public void Continue()
        {
            if (scanner != null)
            {
                if (scanner.IsEnabled)
                {
                    if (!scanner.IsReadPending)
                    {
                        scanner.Read();
                    }
                }
            }
        }

        /// <summary>
        /// Runs ShutDown only on the first call whatever the disposing flag, then records that the
        /// engine has been disposed.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                ShutDown();
                disposedValue = true;
            }
        }

        /// <summary>
        /// Handles the device's Data event. It cancels the current read and forwards each
        /// successful item, but does not arm a new read; Scan or Continue must do that. Results
        /// whose Result is not Success, or a null collection, produce no event.
        /// </summary>
        private void OnZebraBarcode(object sender, Scanner.DataEventArgs e)
        {
            if (OnBarcode != null)
            {
                // The read is cancelled before any subscriber runs, so a subscriber that calls
                // Scan or Continue finds no pending read and can arm a new one.
                scanner.CancelRead();
                var scanData_collection = e.P0;
                if (scanData_collection != null)
                {
                    if (scanData_collection.Result == ScannerResults.Success)
                    {
                        // A collection with two items, for example, raises OnBarcode twice, each
                        // with that item's data and translated symbology.
                        foreach (var scanData in scanData_collection.GetScanData())
                        {
                            OnBarcode(this, new LNGBarcodeAvailableEventArgs(
                                new LNGBarcode(
                                    scanData.Data,
                                    TranslateZebraBarcodeSymbology(scanData.LabelType))));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the EMDK label type to the library's BarcodeSymbology by checking each supported
        /// type in turn. Any label type not matched by one of the checks returns BC_UNKNOWN rather
        /// than throwing.
        /// </summary>
        private BarcodeSymbology TranslateZebraBarcodeSymbology(ScanDataCollection.LabelType labelType)
        {
            if (labelType == ScanDataCollection.LabelType.Code128)
            {
                return BarcodeSymbology.BC_Code128;
            }
            if (labelType == ScanDataCollection.LabelType.Ean13)
            {
                return BarcodeSymbology.BC_Ean13;
            }
            if (labelType == ScanDataCollection.LabelType.Ean8)
            {
                return BarcodeSymbology.BC_Ean8;
            }
            // The EMDK I2of5 label is reported as the interleaved 2 of 5 symbology.
            if (labelType == ScanDataCollection.LabelType.I2of5)
            {
                return BarcodeSymbology.BC_Interleaved2Of5;
            }
            if (labelType == ScanDataCollection.LabelType.Auspostal)
            {
                return BarcodeSymbology.BC_AustralianPostal;
            }
            if (labelType == ScanDataCollection.LabelType.Aztec)
            {
                return BarcodeSymbology.BC_Aztec;
            }
            if (labelType == ScanDataCollection.LabelType.Bookland)
            {
                return BarcodeSymbology.BC_Bookland;
            }
            if (labelType == ScanDataCollection.LabelType.Canpostal)
            {
                return BarcodeSymbology.BC_CanadianPostal;
            }
            if (labelType == ScanDataCollection.LabelType.Chinese2of5)
            {
                return BarcodeSymbology.BC_Chinese2of5;
            }
            if (labelType == ScanDataCollection.LabelType.Codabar)
            {
                return BarcodeSymbology.BC_Codabar;
            }
            if (labelType == ScanDataCollection.LabelType.Code11)
            {
                return BarcodeSymbology.BC_Code11;
            }
            if (labelType == ScanDataCollection.LabelType.Code32)
            {
                return BarcodeSymbology.BC_Code32;
            }
            if (labelType == ScanDataCollection.LabelType.Code39)
            {
                return BarcodeSymbology.BC_Code39;
            }
            if (labelType == ScanDataCollection.LabelType.Code93)
            {
                return BarcodeSymbology.BC_Code93;
            }
            if (labelType == ScanDataCollection.LabelType.CompositeAb)
            {
                return BarcodeSymbology.BC_CompositeAB;
            }
            if (labelType == ScanDataCollection.LabelType.CompositeC)
            {
                return BarcodeSymbology.BC_CompositeC;
            }
            if (labelType == ScanDataCollection.LabelType.Coupon)
            {
                return BarcodeSymbology.BC_Coupon;
            }
            if (labelType == ScanDataCollection.LabelType.D2of5)
            {
                return BarcodeSymbology.BC_D2of5;
            }
            if (labelType == ScanDataCollection.LabelType.DatabarCoupon)
            {
                return BarcodeSymbology.BC_DatabarCoupon;
            }
            if (labelType == ScanDataCollection.LabelType.Datamatrix)
            {
                return BarcodeSymbology.BC_Datamatrix;
            }
            if (labelType == ScanDataCollection.LabelType.Dutchpostal)
            {
                return BarcodeSymbology.BC_DutchPostal;
            }
            if (labelType == ScanDataCollection.LabelType.Gs1Databar)
            {
                return BarcodeSymbology.BC_GS1Databar;
            }
            if (labelType == ScanDataCollection.LabelType.Gs1DatabarExp)
            {
                return BarcodeSymbology.BC_GS1DatabarExp;
            }
            if (labelType == ScanDataCollection.LabelType.Gs1DatabarLim)
            {
                return BarcodeSymbology.BC_GS1DatabarLim;
            }
            if (labelType == ScanDataCollection.LabelType.Hanxin)
            {
                return BarcodeSymbology.BC_Hanxin;
            }
            if (labelType == ScanDataCollection.LabelType.Iata2of5)
            {
                return BarcodeSymbology.BC_IATA2of5;
            }
            if (labelType == ScanDataCollection.LabelType.Isbt128)
            {
                return BarcodeSymbology.BC_ISBT128;
            }
            if (labelType == ScanDataCollection.LabelType.Jappostal)
            {
                return BarcodeSymbology.BC_JapanesePostal;
            }
            if (labelType == ScanDataCollection.LabelType.Korean3of5)
            {
                return BarcodeSymbology.BC_Korean3of5;
            }
            if (labelType == ScanDataCollection.LabelType.Mailmark)
            {
                return BarcodeSymbology.BC_Mailmark;
            }
            if (labelType == ScanDataCollection.LabelType.Matrix2of5)
            {
                return BarcodeSymbology.BC_Matrix2of5;
            }
            if (labelType == ScanDataCollection.LabelType.Maxicode)
            {
                return BarcodeSymbology.BC_Maxicode;
            }
            if (labelType == ScanDataCollection.LabelType.Micropdf)
            {
                return BarcodeSymbology.BC_Micropdf;
            }
            if (labelType == ScanDataCollection.LabelType.Microqr)
            {
                return BarcodeSymbology.BC_Microqr;
            }
            if (labelType == ScanDataCollection.LabelType.Msi)
            {
                return BarcodeSymbology.BC_MSI;
            }
            if (labelType == ScanDataCollection.LabelType.Ocr)
            {
                return BarcodeSymbology.BC_OCR;
            }
            if (labelType == ScanDataCollection.LabelType.Pdf417)
            {
                return BarcodeSymbology.BC_PDF417;
            }
            if (labelType == ScanDataCollection.LabelType.Qrcode)
            {
                return BarcodeSymbology.BC_QRCODE;
            }
            if (labelType == ScanDataCollection.LabelType.Signature)
            {
                return BarcodeSymbology.BC_Signature;
            }
            if (labelType == ScanDataCollection.LabelType.Tlc39)
            {
                return BarcodeSymbology.BC_TLC39;
            }
            if (labelType == ScanDataCollection.LabelType.Trioptic39)
            {
                return BarcodeSymbology.BC_Trioptic39;
            }
            if (labelType == ScanDataCollection.LabelType.Ukpostal)
            {
                return BarcodeSymbology.BC_UKPostal;
            }
            if (labelType == ScanDataCollection.LabelType.Upca)
            {
                return BarcodeSymbology.BC_UPCA;
            }
            // UPC-E0 and UPC-E1 stay separate symbologies here, matching the two separate decoders
            // configured below.
            if (labelType == ScanDataCollection.LabelType.Upce0)
            {
                return BarcodeSymbology.BC_UPCE0;
            }
            if (labelType == ScanDataCollection.LabelType.Upce1)
            {
                return BarcodeSymbology.BC_UPCE1;
            }
            if (labelType == ScanDataCollection.LabelType.Us4state)
            {
                return BarcodeSymbology.BC_US4State;
            }
            // The FICS variant of the US four-state code gets its own value rather than being
            // folded into BC_US4State.
            if (labelType == ScanDataCollection.LabelType.Us4stateFics)
            {
                return BarcodeSymbology.BC_US4StateFics;
            }
            if (labelType == ScanDataCollection.LabelType.Usplanet)
            {
                return BarcodeSymbology.BC_USPlanet;
            }

            // Reached for every label type not checked above, so consumers must expect BC_UNKNOWN
            // for decodes that do succeed.
            return BarcodeSymbology.BC_UNKNOWN;
        }

        /// <summary>
        /// Built-in settings used when no usable XML exists: haptic feedback on, audio and LED
        /// feedback both, Code128 and interleaved 2 of 5 on, QR off, Code128 at security level 2.
        /// Decoders not named here keep whatever the device's current config holds, and the result
        /// is written back with SetConfig.
        /// </summary>
        private void ConfigureScannerDefault(Scanner s)
        {
            ScannerConfig config = s.GetConfig();
            config.ScanParams.DecodeHapticFeedback = true;
            config.ScanParams.DecodeAudioFeedbackMode = ScannerConfig.DecodeAudioFeedbackMode.Both;
            config.ScanParams.DecodeLEDFeedbackMode = ScannerConfig.DecodeLEDFeedbackMode.Both;

            config.DecoderParams.Code128.Enabled = true;
            config.DecoderParams.I2of5.Enabled = true;
            config.DecoderParams.QrCode.Enabled = false;

            config.DecoderParams.Code128.SecurityLevel = ScannerConfig.SecurityLevel.Level2;
            s.SetConfig(config);
        }

        /// <summary>
        /// Chooses the XML section for this scanner. An element named after the device identifier
        /// wins, then an element named Default, and otherwise the built-in defaults apply with a
        /// warning. With no Zebra element loaded at all, the built-in defaults apply without a
        /// warning.
        /// </summary>
        private void ConfigureScanner(Scanner scanner)
        {

            if (scannerConfig != null)
            {
                ScannerConfig config = scanner.GetConfig();
                // The identifier's name is used directly as an XML element name, and XML names are
                // case sensitive, so the file must spell it exactly as the identifier does.
                var deviceid = scanner.ScannerInfo.DeviceIdentifier.Name();

                // Descendants searches the whole Zebra element at any depth, and Take(1) keeps
                // only the first matching section.
                var scannerXml = from scnr in scannerConfig.Descendants(deviceid).Take(1)
                                 select scnr;

                if (scannerXml.Any())
                {
                    ConfigureScanner(config, scannerXml.First());
                }
                else
                {
                    var scannerXmlDefault = from scnr in scannerConfig.Descendants("Default").Take(1)
                                            select scnr;

                    if (scannerXmlDefault.Any())
                    {
                        ConfigureScanner(config, scannerXmlDefault.First());
                    }
                    else
                    {
                        NGLog.Logger().Warning("No default barcode scanner configuration found!");
                        ConfigureScannerDefault(scanner);
                    }
                }

                // The XML branches only edit the local config object; nothing reaches the device
                // until SetConfig is called with it.
                scanner.SetConfig(config);
            }
            else
            {
                ConfigureScannerDefault(scanner);
            }
        }

        /// <summary>
        /// Applies one XML section to a ScannerConfig. The feedback settings are always
        /// overwritten, so a section without those child elements turns haptic feedback off and
        /// sets audio and LED feedback to Disable. Decoder settings change only if a Symbology
        /// child exists.
        /// </summary>
        private void ConfigureScanner(ScannerConfig sc, XElement scannerConfig)
        {


            sc.ScanParams.DecodeHapticFeedback = TestIfValueIsTrue(scannerConfig, "DecodeHapticFeedback");
            // For example, a child element DecodeAudioFeedbackMode with the text local selects
            // Local, because the comparison ignores case.
            sc.ScanParams.DecodeAudioFeedbackMode = DecodeAudioFeedbackMode(scannerConfig, "DecodeAudioFeedbackMode");
            sc.ScanParams.DecodeLEDFeedbackMode = DecodeLEDFeedbackMode(scannerConfig, "DecodeLEDFeedbackMode");

            // Without a Symbology element every decoder keeps the setting the device already had.
            var syms = scannerConfig.Element("Symbology");

            if (syms != null)
            {
                // When DisableNotListed is true, every decoder is switched off first, so only
                // symbologies that have their own element with Enabled set to true end up on. This
                // block must come before the per-symbology calls below, or it would undo them.
                if (TestIfValueIsTrue(syms, "DisableNotListed"))
                {
                    sc.DecoderParams.AustralianPostal.Enabled = false;
                    sc.DecoderParams.Aztec.Enabled = false;
                    sc.DecoderParams.CanadianPostal.Enabled = false;
                    sc.DecoderParams.Chinese2of5.Enabled = false;
                    sc.DecoderParams.CodaBar.Enabled = false;
                    sc.DecoderParams.Code11.Enabled = false;
                    sc.DecoderParams.Code128.Enabled = false;
                    sc.DecoderParams.Code39.Enabled = false;
                    sc.DecoderParams.Code93.Enabled = false;
                    sc.DecoderParams.CompositeAB.Enabled = false;
                    sc.DecoderParams.CompositeC.Enabled = false;
                    sc.DecoderParams.D2of5.Enabled = false;
                    sc.DecoderParams.DataMatrix.Enabled = false;
                    sc.DecoderParams.DutchPostal.Enabled = false;
                    sc.DecoderParams.Ean13.Enabled = false;
                    sc.DecoderParams.Ean8.Enabled = false;
                    sc.DecoderParams.Gs1Databar.Enabled = false;
                    sc.DecoderParams.Gs1DatabarExp.Enabled = false;
                    sc.DecoderParams.Gs1DatabarLim.Enabled = false;
                    sc.DecoderParams.HanXin.Enabled = false;
                    sc.DecoderParams.I2of5.Enabled = false;
                    sc.DecoderParams.JapanesePostal.Enabled = false;
                    sc.DecoderParams.Korean3of5.Enabled = false;
                    sc.DecoderParams.MailMark.Enabled = false;
                    sc.DecoderParams.Matrix2of5.Enabled = false;
                    sc.DecoderParams.MaxiCode.Enabled = false;
                    sc.DecoderParams.MicroPDF.Enabled = false;
                    sc.DecoderParams.MicroQR.Enabled = false;
                    sc.DecoderParams.Msi.Enabled = false;
                    sc.DecoderParams.Pdf417.Enabled = false;
                    sc.DecoderParams.QrCode.Enabled = false;
                    sc.DecoderParams.Signature.Enabled = false;
                    sc.DecoderParams.Tlc39.Enabled = false;
                    sc.DecoderParams.TriOptic39.Enabled = false;
                    sc.DecoderParams.UkPostal.Enabled = false;
                    sc.DecoderParams.Upca.Enabled = false;
                    sc.DecoderParams.Upce0.Enabled = false;
                    sc.DecoderParams.Upce1.Enabled = false;
                    sc.DecoderParams.Us4State.Enabled = false;
                    sc.DecoderParams.Us4StateFics.Enabled = false;
                    sc.DecoderParams.UsPlanet.Enabled = false;
                    sc.DecoderParams.UsPostNet.Enabled = false;
                }

                // Each call below does nothing when its element is missing. An element that is
                // present but lacks a true Enabled attribute switches that decoder off even when
                // DisableNotListed is false.
                ConfigureAustralianPostal(sc.DecoderParams.AustralianPostal, syms.Element("AustralianPostal"));
                ConfigureAztec(sc.DecoderParams.Aztec, syms.Element("Aztec"));
                ConfigureCanadianPostal(sc.DecoderParams.CanadianPostal, syms.Element("CanadianPostal"));
                ConfigureChinese2of5(sc.DecoderParams.Chinese2of5, syms.Element("Chinese2of5"));
                ConfigureCodabar(sc.DecoderParams.CodaBar, syms.Element("Codabar"));
                ConfigureCode11(sc.DecoderParams.Code11, syms.Element("Code11"));
                // Code128 is the only symbology whose element is read for more than the Enabled
                // attribute.
                ConfigureCode128(sc.DecoderParams.Code128, syms.Element("Code128"));
                ConfigureCode39(sc.DecoderParams.Code39, syms.Element("Code39"));
                ConfigureCode93(sc.DecoderParams.Code93, syms.Element("Code93"));
                ConfigureCompositeAB(sc.DecoderParams.CompositeAB, syms.Element("CompositeAB"));
                ConfigureCompositeC(sc.DecoderParams.CompositeC, syms.Element("CompositeC"));
                // The element names are matched case sensitively and are not uniform: D2OF5, EAN13
                // and EAN8 are written in capitals here while the others use mixed case, and the
                // file must match each spelling.
                ConfigureD2of5(sc.DecoderParams.D2of5, syms.Element("D2OF5"));
                ConfigureDataMatrix(sc.DecoderParams.DataMatrix, syms.Element("DataMatrix"));
                ConfigureDutchPostal(sc.DecoderParams.DutchPostal, syms.Element("DutchPostal"));
                ConfigureEAN13(sc.DecoderParams.Ean13, syms.Element("EAN13"));
                ConfigureEAN8(sc.DecoderParams.Ean8, syms.Element("EAN8"));
                ConfigureI2of5(sc.DecoderParams.I2of5, syms.Element("I2of5"));
                ConfigureGs1Databar(sc.DecoderParams.Gs1Databar, syms.Element("Gs1Databar"));
                ConfigureGs1DatabarExp(sc.DecoderParams.Gs1DatabarExp, syms.Element("Gs1DatabarExp"));
                ConfigureGs1DatabarLim(sc.DecoderParams.Gs1DatabarLim, syms.Element("Gs1DatabarLim"));
                ConfigureHanXin(sc.DecoderParams.HanXin, syms.Element("HanXin"));
                ConfigureJapanesePostal(sc.DecoderParams.JapanesePostal, syms.Element("JapanesePostal"));
                ConfigureKorean3of5(sc.DecoderParams.Korean3of5, syms.Element("Korean3of5"));
                ConfigureMailMark(sc.DecoderParams.MailMark, syms.Element("MailMark"));
                ConfigureMatrix2of5(sc.DecoderParams.Matrix2of5, syms.Element("Matrix2of5"));
                ConfigureMaxiCode(sc.DecoderParams.MaxiCode, syms.Element("MaxiCode"));
                ConfigureMicroPDF(sc.DecoderParams.MicroPDF, syms.Element("MicroPDF"));
                ConfigureMicroQR(sc.DecoderParams.MicroQR, syms.Element("MicroQR"));
                ConfigureMsi(sc.DecoderParams.Msi, syms.Element("Msi"));
                ConfigurePdf417(sc.DecoderParams.Pdf417, syms.Element("Pdf417"));
                ConfigureQrCode(sc.DecoderParams.QrCode, syms.Element("QrCode"));
                ConfigureSignature(sc.DecoderParams.Signature, syms.Element("Signature"));
                ConfigureTlc39(sc.DecoderParams.Tlc39, syms.Element("Tlc39"));
                ConfigureTriOptic39(sc.DecoderParams.TriOptic39, syms.Element("TriOptic39"));
                ConfigureUkPostal(sc.DecoderParams.UkPostal, syms.Element("UkPostal"));
                ConfigureUpca(sc.DecoderParams.Upca, syms.Element("Upca"));
                ConfigureUpce0(sc.DecoderParams.Upce0, syms.Element("Upce0"));
                ConfigureUpce1(sc.DecoderParams.Upce1, syms.Element("Upce1"));
                ConfigureUs4State(sc.DecoderParams.Us4State, syms.Element("Us4State"));
                ConfigureUs4StateFics(sc.DecoderParams.Us4StateFics, syms.Element("Us4StateFics"));
                ConfigureUsPlanet(sc.DecoderParams.UsPlanet, syms.Element("UsPlanet"));
                ConfigureUsPostNet(sc.DecoderParams.UsPostNet, syms.Element("UsPostNet"));
            }
        }

        /// <summary>
        /// Reads the LED feedback mode from the text of child element v. BOTH, LOCAL and REMOTE are
        /// accepted in any letter case; a missing element or any other text yields Disable.
        /// </summary>
        private ScannerConfig.DecodeLEDFeedbackMode DecodeLEDFeedbackMode(XElement e, string v)
        {
            var el = e.Element(v);
            if (el != null)
            {
                // The text is not trimmed, so a value written as " both " with spaces does not
                // match and ends up as Disable.
                if (string.Equals(el.Value, "BOTH", StringComparison.OrdinalIgnoreCase))
                {
                    return ScannerConfig.DecodeLEDFeedbackMode.Both;
                }
                else if (string.Equals(el.Value, "LOCAL", StringComparison.OrdinalIgnoreCase))
                {
                    return ScannerConfig.DecodeLEDFeedbackMode.Local;
                }
                else if (string.Equals(el.Value, "REMOTE", StringComparison.OrdinalIgnoreCase))
                {
                    return ScannerConfig.DecodeLEDFeedbackMode.Remote;
                }
            }

            return ScannerConfig.DecodeLEDFeedbackMode.Disable;
        }

        /// <summary>
        /// Same rules as DecodeLEDFeedbackMode, but producing the audio feedback enum; a missing
        /// element silences the decode beep.
        /// </summary>
        private ScannerConfig.DecodeAudioFeedbackMode DecodeAudioFeedbackMode(XElement e, string v)
        {
            var el = e.Element(v);
            if (el != null)
            {
                if (string.Equals(el.Value, "BOTH", StringComparison.OrdinalIgnoreCase))
                {
                    return ScannerConfig.DecodeAudioFeedbackMode.Both;
                }
                else if (string.Equals(el.Value, "LOCAL", StringComparison.OrdinalIgnoreCase))
                {
                    return ScannerConfig.DecodeAudioFeedbackMode.Local;
                }
                else if (string.Equals(el.Value, "REMOTE", StringComparison.OrdinalIgnoreCase))
                {
                    return ScannerConfig.DecodeAudioFeedbackMode.Remote;
                }
            }

            return ScannerConfig.DecodeAudioFeedbackMode.Disable;
        }

        /// <summary>
        /// Like each single-flag Configure method below, it leaves the decoder untouched when e is
        /// null and otherwise sets Enabled only from the Enabled attribute. Other attributes on the
        /// element are ignored.
        /// </summary>
        private void ConfigureUsPostNet(ScannerConfig.DecoderParameters.UsPostNetDecoder usPostNet, XElement e)
        {
            if (e != null)
            {
                usPostNet.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// Called with the UsPlanet element; an element with Enabled="yes" disables the decoder,
        /// since only the text true counts.
        /// </summary>
        private void ConfigureUsPlanet(ScannerConfig.DecoderParameters.UsPlanetDecoder usPlanet, XElement e)
        {
            if (e != null)
            {
                usPlanet.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureUs4StateFics(ScannerConfig.DecoderParameters.Us4StateFicsDecoder us4StateFics, XElement e)
        {
            if (e != null)
            {
                us4StateFics.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureUs4State(ScannerConfig.DecoderParameters.Us4StateDecoder us4State, XElement e)
        {
            if (e != null)
            {
                us4State.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// UPC-E1 is configured independently of UPC-E0 from its own Upce1 element.
        /// </summary>
        private void ConfigureUpce1(ScannerConfig.DecoderParameters.Upce1Decoder upce1, XElement e)
        {
            if (e != null)
            {
                upce1.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureUpce0(ScannerConfig.DecoderParameters.Upce0Decoder upce0, XElement e)
        {
            if (e != null)
            {
                upce0.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureUpca(ScannerConfig.DecoderParameters.UpcaDecoder upca, XElement e)
        {
            if (e != null)
            {
                upca.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureUkPostal(ScannerConfig.DecoderParameters.UkPostalDecoder ukPostal, XElement e)
        {
            if (e != null)
            {
                ukPostal.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureTriOptic39(ScannerConfig.DecoderParameters.TriOptic39Decoder triOptic39, XElement e)
        {
            if (e != null)
            {
                triOptic39.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureTlc39(ScannerConfig.DecoderParameters.Tlc39Decoder tlc39, XElement e)
        {
            if (e != null)
            {
                tlc39.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureSignature(ScannerConfig.DecoderParameters.SignatureDecoder signature, XElement e)
        {
            if (e != null)
            {
                signature.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// Turning QR on requires a QrCode element with Enabled set to true, since both the
        /// built-in defaults and DisableNotListed switch it off.
        /// </summary>
        private void ConfigureQrCode(ScannerConfig.DecoderParameters.QrCodeDecoder qrCode, XElement e)
        {
            if (e != null)
            {
                qrCode.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigurePdf417(ScannerConfig.DecoderParameters.Pdf417Decoder pdf417, XElement e)
        {
            if (e != null)
            {
                pdf417.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureMsi(ScannerConfig.DecoderParameters.MsiDecoder msi, XElement e)
        {
            if (e != null)
            {
                msi.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// Reads the MicroQR element and is independent of the QrCode setting.
        /// </summary>
        private void ConfigureMicroQR(ScannerConfig.DecoderParameters.MicroQrDecoder microQR, XElement e)
        {
            if (e != null)
            {
                microQR.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureMicroPDF(ScannerConfig.DecoderParameters.MicroPdfDecoder microPDF, XElement e)
        {
            if (e != null)
            {
                microPDF.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureMaxiCode(ScannerConfig.DecoderParameters.MaxiCodeDecoder maxiCode, XElement e)
        {
            if (e != null)
            {
                maxiCode.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureMatrix2of5(ScannerConfig.DecoderParameters.Matrix2of5Decoder matrix2of5, XElement e)
        {
            if (e != null)
            {
                matrix2of5.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureMailMark(ScannerConfig.DecoderParameters.MailMarkDecoder mailMark, XElement e)
        {
            if (e != null)
            {
                mailMark.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureKorean3of5(ScannerConfig.DecoderParameters.Korean3of5Decoder korean3of5, XElement e)
        {
            if (e != null)
            {
                korean3of5.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureJapanesePostal(ScannerConfig.DecoderParameters.JapanesePostalDecoder japanesePostal, XElement e)
        {
            if (e != null)
            {
                japanesePostal.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureHanXin(ScannerConfig.DecoderParameters.HanXinDecoder hanXin, XElement e)
        {
            if (e != null)
            {
                hanXin.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureGs1DatabarLim(ScannerConfig.DecoderParameters.Gs1DatabarLimDecoder gs1DatabarLim, XElement e)
        {
            if (e != null)
            {
                gs1DatabarLim.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureGs1DatabarExp(ScannerConfig.DecoderParameters.Gs1DatabarExpDecoder gs1DatabarExp, XElement e)
        {
            if (e != null)
            {
                gs1DatabarExp.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureGs1Databar(ScannerConfig.DecoderParameters.Gs1DatabarDecoder gs1Databar, XElement e)
        {
            if (e != null)
            {
                gs1Databar.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// Reached through the element name EAN8, written in capitals.
        /// </summary>
        private void ConfigureEAN8(ScannerConfig.DecoderParameters.Ean8Decoder ean8, XElement e)
        {
            if (e != null)
            {
                ean8.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureDutchPostal(ScannerConfig.DecoderParameters.DutchPostalDecoder dutchPostal, XElement e)
        {
            if (e != null)
            {
                dutchPostal.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureDataMatrix(ScannerConfig.DecoderParameters.DataMatrixDecoder dataMatrix, XElement e)
        {
            if (e != null)
            {
                dataMatrix.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// Reached through the element name D2OF5, written in capitals, unlike the D2of5 spelling
        /// of the decoder itself.
        /// </summary>
        private void ConfigureD2of5(ScannerConfig.DecoderParameters.D2of5Decoder d2of5, XElement e)
        {
            if (e != null)
            {
                d2of5.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureCompositeC(ScannerConfig.DecoderParameters.CompositeCDecoder compositeC, XElement e)
        {
            if (e != null)
            {
                compositeC.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureCompositeAB(ScannerConfig.DecoderParameters.CompositeABDecoder compositeAB, XElement e)
        {
            if (e != null)
            {
                compositeAB.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureCode11(ScannerConfig.DecoderParameters.Code11Decoder code11, XElement e)
        {
            if (e != null)
            {
                code11.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureCodabar(ScannerConfig.DecoderParameters.CodaBarDecoder codaBar, XElement e)
        {
            if (e != null)
            {
                codaBar.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureChinese2of5(ScannerConfig.DecoderParameters.Chinese2of5Decoder chinese2of5, XElement e)
        {
            if (e != null)
            {
                chinese2of5.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureCanadianPostal(ScannerConfig.DecoderParameters.CanadianPostalDecoder canadianPostal, XElement e)
        {
            if (e != null)
            {
                canadianPostal.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureAztec(ScannerConfig.DecoderParameters.AztecDecoder aztec, XElement e)
        {
            if (e != null)
            {
                aztec.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureAustralianPostal(ScannerConfig.DecoderParameters.AustralianPostalDecoder australianPostal, XElement e)
        {
            if (e != null)
            {
                australianPostal.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// Reads the I2of5 element, whose decoder the built-in defaults switch on; a present
        /// element without Enabled set to true switches it off here.
        /// </summary>
        private void ConfigureI2of5(ScannerConfig.DecoderParameters.I2of5Decoder i2of5, XElement e)
        {
            if (e != null)
            {
                i2of5.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// Reached through the element name EAN13, written in capitals.
        /// </summary>
        private void ConfigureEAN13(ScannerConfig.DecoderParameters.Ean13Decoder ean13, XElement e)
        {
            if (e != null)
            {
                ean13.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureCode93(ScannerConfig.DecoderParameters.Code93Decoder code93, XElement e)
        {
            if (e != null)
            {
                code93.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        private void ConfigureCode39(ScannerConfig.DecoderParameters.Code39Decoder code39, XElement e)
        {
            if (e != null)
            {
                code39.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
            }
        }

        /// <summary>
        /// Besides Enabled, it reads the EAN128, ISBT128 and Plain sub-options from attributes, and
        /// each missing attribute turns its option off. For example, Code128 with Enabled="true"
        /// and Plain="true" enables the decoder and plain Code128 while EAN128 and ISBT128 are
        /// turned off.
        /// </summary>
        private void ConfigureCode128(ScannerConfig.DecoderParameters.Code128Decoder code128, XElement e)
        {
            if (e != null)
            {
                code128.Enabled = TestIfAttributeIsTrue(e.Attribute("Enabled"));
                code128.EnableEan128 = TestIfAttributeIsTrue(e.Attribute("EAN128"));
                code128.EnableIsbt128 = TestIfAttributeIsTrue(e.Attribute("ISBT128"));
                code128.EnablePlain = TestIfAttributeIsTrue(e.Attribute("Plain"));
                // The security level is fixed at Level2 whenever a Code128 element is present and
                // cannot be set from the XML; without the element the device's level is left as it
                // was.
                code128.SecurityLevel = ScannerConfig.SecurityLevel.Level2;
            }
        }

        /// <summary>
        /// True only when the attribute exists and its value is true in any letter case. A missing
        /// attribute, 1, yes or a padded value such as " true " all count as false.
        /// </summary>
        private bool TestIfAttributeIsTrue(XAttribute a)
        {
            return (a != null && string.Equals(a.Value, "TRUE", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Applies the same true test to the text of child element v of e; a missing child counts
        /// as false.
        /// </summary>
        private bool TestIfValueIsTrue(XElement e, string v)
        {
            var el = e.Element(v);
            return (el != null && string.Equals(el.Value, "TRUE", StringComparison.OrdinalIgnoreCase));
        }
    }
}
