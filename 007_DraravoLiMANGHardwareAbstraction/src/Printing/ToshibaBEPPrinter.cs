using Android.Graphics;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid.Printing
{
    /// <summary>
    /// Toshiba B-EP mobile printer in its ESC/POS command mode. The layout is turned into one
    /// command stream, which is sent through the transport when the job ends.
    /// </summary>
    public class ToshibaBEPPrinter : Printer
    {
        #region Class constructor(s).

        public ToshibaBEPPrinter(ITransport transport, Dictionary<string, object> parameters)
            : base(transport, parameters)
        { }

        #endregion

        #region Class public properties.

        public override string Descriptor
        {
            get { return "Toshiba B-EP [" + Transport.Descriptor + "]"; }
        }

        #endregion

        #region Class protected properties.

        /// <summary>
        /// The printer reports no status in this mode.
        /// </summary>
        protected override string LastPrinterStatusAsString
        {
            get { return String.Empty; }
        }

        #endregion

        #region Class methods.

        /// <summary>
        /// Starts the command stream: printer reset, then Windows-1252 as character table, which
        /// matches the Latin-1 bytes the text is sent in.
        /// </summary>
        protected override Task BeginPrintJob(Common.ParsedLayout pl)
        {
            job = new MemoryStream();
            font = new LayoutBlockReader.FontStyle();
            Append(ESC, (byte)'@');
            Append(ESC, (byte)'t', 16);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Feeds the paper past the tear bar and sends the whole stream.
        /// </summary>
        protected override async Task EndPrintJob()
        {
            Append(ESC, (byte)'d', 4);
            var bytes = job.ToArray();
            await Transport.Write(bytes, bytes.Length);
        }

        protected override Task PrintText(String text)
        {
            var bytes = Encoding.Latin1.GetBytes(LayoutBlockReader.NormalizeLineEnding(text));
            job.Write(bytes, 0, bytes.Length);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Emphasis (ESC E), underline (ESC -) and character size (GS !) of the following text.
        /// </summary>
        protected override Task SetFont(Dictionary<string, object> fontBlock)
        {
            LayoutBlockReader.ApplyFont(font, fontBlock);
            Append(ESC, (byte)'E', (byte)(font.Bold ? 1 : 0));
            Append(ESC, (byte)'-', (byte)(font.Underline ? 1 : 0));
            Append(GS, (byte)'!', (byte)(((font.WidthFactor - 1) << 4) | (font.HeightFactor - 1)));
            return Task.CompletedTask;
        }

        /// <summary>
        /// The paper is continuous: a page block has no command of its own.
        /// </summary>
        protected override Task SetPage(Dictionary<string, object> page)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Linear codes with GS k (height GS h, module width GS w, text below GS H), QR codes with
        /// the GS ( k function set; each on a line of its own.
        /// </summary>
        protected override Task PrintBarcode(Dictionary<string, object> barcodeBlock)
        {
            var barcode = LayoutBlockReader.ReadBarcode(barcodeBlock);
            var data = Encoding.Latin1.GetBytes(barcode.Data);

            if (barcode.Type == "QR" || barcode.Type == "QRCODE")
            {
                Append(GS, (byte)'(', (byte)'k', 4, 0, 49, 65, 50, 0);
                Append(GS, (byte)'(', (byte)'k', 3, 0, 49, 67, (byte)Math.Max(1, Math.Min(16, barcode.ModuleWidth * 2)));
                Append(GS, (byte)'(', (byte)'k', 3, 0, 49, 69, 48);
                Append(GS, (byte)'(', (byte)'k', (byte)((data.Length + 3) % 256), (byte)((data.Length + 3) / 256), 49, 80, 48);
                job.Write(data, 0, data.Length);
                Append(GS, (byte)'(', (byte)'k', 3, 0, 49, 81, 48);
            }
            else
            {
                byte system = BarcodeSystem(barcode.Type);
                if (system == 73)
                {
                    // CODE128 data starts with the code set: "{B" for all printable characters.
                    data = Encoding.Latin1.GetBytes("{B" + barcode.Data);
                }
                Append(GS, (byte)'h', (byte)Math.Max(1, Math.Min(255, barcode.Height)));
                Append(GS, (byte)'w', (byte)Math.Max(2, Math.Min(6, barcode.ModuleWidth)));
                Append(GS, (byte)'H', (byte)(barcode.PrintText ? 2 : 0));
                Append(GS, (byte)'k', system, (byte)data.Length);
                job.Write(data, 0, data.Length);
            }
            Append(LF);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Layout binaries are commands for the printer itself and go into the stream unchanged.
        /// </summary>
        protected override Task PrintBinary(Dictionary<string, object> binary)
        {
            var bytes = binary["data"] as byte[];
            if (bytes != null)
            {
                job.Write(bytes, 0, bytes.Length);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The image as a black and white raster (GS v 0).
        /// </summary>
        protected override Task PrintImage(Dictionary<string, object> image)
        {
            var bitmap = image["data"] as Bitmap;
            if (bitmap != null)
            {
                int bytesPerRow;
                var rows = LayoutBlockReader.ToMonochromeRows(bitmap, out bytesPerRow);
                Append(GS, (byte)'v', (byte)'0', 0, (byte)(bytesPerRow % 256), (byte)(bytesPerRow / 256), (byte)(bitmap.Height % 256), (byte)(bitmap.Height / 256));
                job.Write(rows, 0, rows.Length);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The printer takes commands as soon as the link is up.
        /// </summary>
        protected override Task WaitUntilPrinterIsReady(int timeout)
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Class private fields.

        private const byte LF = 0x0A;
        private const byte ESC = 0x1B;
        private const byte GS = 0x1D;

        /// <summary>
        /// Commands of the current job.
        /// </summary>
        private MemoryStream job;

        /// <summary>
        /// Text style of the current job.
        /// </summary>
        private LayoutBlockReader.FontStyle font;

        #endregion

        #region Class private methods.

        private void Append(params byte[] bytes)
        {
            job.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// GS k barcode system (function B) of a layout barcode type.
        /// </summary>
        private byte BarcodeSystem(string type)
        {
            switch (type)
            {
                case "UPCA": return 65;
                case "UPCE": return 66;
                case "EAN13": return 67;
                case "EAN8": return 68;
                case "39": case "CODE39": return 69;
                case "I2OF5": case "ITF": case "I25": return 70;
                case "CODABAR": return 71;
                case "93": case "CODE93": return 72;
                case "128": case "CODE128": return 73;
                default: throw new PrinterException("Barcode type " + type + " is not supported by " + Descriptor);
            }
        }

        #endregion
    }
}
