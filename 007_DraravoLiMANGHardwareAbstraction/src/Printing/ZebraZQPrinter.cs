using Android.Graphics;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Draravo.LiMA_NG.HardwareAbstraction.Droid.Printing
{
    /// <summary>
    /// Zebra ZQ mobile printer. The parameter "printmode" chooses its language: "ZPL" (the
    /// default) or "CPCL". The layout becomes one label: its elements are placed one below the
    /// other from the top, and the label is as long as they need.
    /// </summary>
    public class ZebraZQPrinter : Printer
    {
        #region Class constructor(s).

        public ZebraZQPrinter(ITransport transport, Dictionary<string, object> parameters)
            : base(transport, parameters)
        { }

        #endregion

        #region Class public properties.

        public override string Descriptor
        {
            get { return "Zebra ZQ [" + Transport.Descriptor + "]"; }
        }

        #endregion

        #region Class protected properties.

        /// <summary>
        /// The printer reports no status in the label languages used here.
        /// </summary>
        protected override string LastPrinterStatusAsString
        {
            get { return String.Empty; }
        }

        #endregion

        #region Class methods.

        protected override Task BeginPrintJob(Common.ParsedLayout pl)
        {
            object mode;
            Parameters.TryGetValue("printmode", out mode);
            string printMode = (mode as string ?? "ZPL").Trim().ToUpperInvariant();
            if (printMode != "ZPL" && printMode != "CPCL")
            {
                throw new PrinterException("Print mode " + printMode + " is not supported by " + Descriptor);
            }

            zpl = printMode == "ZPL";
            body = new MemoryStream();
            font = new LayoutBlockReader.FontStyle();
            pageWidth = 0;
            y = Margin;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Puts the label's start (with its length, known now) before the elements, ends it and
        /// sends it. Text goes in UTF-8.
        /// </summary>
        protected override async Task EndPrintJob()
        {
            int length = y + Margin;
            string head = zpl
                ? "^XA^CI28" + (pageWidth > 0 ? "^PW" + pageWidth : "") + "^LL" + length + "\n"
                : "! 0 200 200 " + length + " 1\r\nENCODING UTF-8\r\n" + (pageWidth > 0 ? "PAGE-WIDTH " + pageWidth + "\r\n" : "");
            string tail = zpl ? "^XZ\n" : "PRINT\r\n";

            var label = Encoding.UTF8.GetBytes(head).Concat(body.ToArray()).Concat(Encoding.UTF8.GetBytes(tail)).ToArray();
            await Transport.Write(label, label.Length);
        }

        /// <summary>
        /// One text field per line; an empty line only moves down.
        /// </summary>
        protected override Task PrintText(String text)
        {
            var lines = LayoutBlockReader.NormalizeLineEnding(text).Split('\n').ToList();
            if (lines.Count > 0 && lines[lines.Count - 1].Length == 0)
            {
                // The text's last line break ends its last line; it does not start another one.
                lines.RemoveAt(lines.Count - 1);
            }

            int height = FontHeight * font.HeightFactor;
            int width = FontWidth * font.WidthFactor;
            foreach (var line in lines)
            {
                if (line.Trim().Length > 0)
                {
                    if (zpl)
                    {
                        Add("^FO" + Margin + "," + y + "^A0N," + height + "," + width + "^FH^FD" + EscapeZpl(line) + "^FS");
                        if (font.Bold)
                        {
                            // Font 0 has no bold face: the line is printed once more, one dot to the right.
                            Add("^FO" + (Margin + 1) + "," + y + "^A0N," + height + "," + width + "^FH^FD" + EscapeZpl(line) + "^FS");
                        }
                        if (font.Underline)
                        {
                            Add("^FO" + Margin + "," + (y + height) + "^GB" + (line.Length * width * 6 / 10) + ",2,2^FS");
                        }
                    }
                    else
                    {
                        Add("TEXT " + CpclFont + " 0 " + Margin + " " + y + " " + line);
                    }
                }
                y += height + LineGap;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// CPCL has commands for the style; ZPL takes it with each text field.
        /// </summary>
        protected override Task SetFont(Dictionary<string, object> fontBlock)
        {
            LayoutBlockReader.ApplyFont(font, fontBlock);
            if (!zpl)
            {
                Add("SETMAG " + font.WidthFactor + " " + font.HeightFactor);
                Add("SETBOLD " + (font.Bold ? 1 : 0));
                Add("UNDERLINE " + (font.Underline ? "ON" : "OFF"));
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A page block gives the label width in dots.
        /// </summary>
        protected override Task SetPage(Dictionary<string, object> page)
        {
            object data;
            page.TryGetValue("data", out data);
            int width;
            if (Int32.TryParse((data as string ?? String.Empty).Split(',')[0].Trim(), out width))
            {
                pageWidth = width;
            }
            return Task.CompletedTask;
        }

        protected override Task PrintBarcode(Dictionary<string, object> barcodeBlock)
        {
            var barcode = LayoutBlockReader.ReadBarcode(barcodeBlock);

            if (barcode.Type == "QR" || barcode.Type == "QRCODE")
            {
                int magnification = Math.Max(1, Math.Min(10, barcode.ModuleWidth * 2));
                if (zpl)
                {
                    Add("^FO" + Margin + "," + y + "^BQN,2," + magnification + "^FH^FDQA," + EscapeZpl(barcode.Data) + "^FS");
                }
                else
                {
                    Add("BARCODE QR " + Margin + " " + y + " M 2 U " + magnification);
                    Add("MA," + barcode.Data);
                    Add("ENDQR");
                }
                y += QrModules(Encoding.UTF8.GetByteCount(barcode.Data)) * magnification + LineGap;
            }
            else
            {
                string printText = barcode.PrintText ? "Y" : "N";
                if (zpl)
                {
                    Add("^FO" + Margin + "," + y + "^BY" + barcode.ModuleWidth + ZplBarcode(barcode.Type, barcode.Height, printText) + "^FH^FD" + EscapeZpl(barcode.Data) + "^FS");
                }
                else
                {
                    Add(barcode.PrintText ? "BARCODE-TEXT " + CpclFont + " 0 5" : "BARCODE-TEXT OFF");
                    Add("BARCODE " + CpclBarcode(barcode.Type) + " " + barcode.ModuleWidth + " 1 " + barcode.Height + " " + Margin + " " + y + " " + barcode.Data);
                }
                y += barcode.Height + (barcode.PrintText ? FontHeight + LineGap : 0) + LineGap;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Layout binaries are commands for the printer itself and go into the label unchanged.
        /// </summary>
        protected override Task PrintBinary(Dictionary<string, object> binary)
        {
            var bytes = binary["data"] as byte[];
            if (bytes != null)
            {
                body.Write(bytes, 0, bytes.Length);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The image as black and white graphic field, in hexadecimal.
        /// </summary>
        protected override Task PrintImage(Dictionary<string, object> image)
        {
            var bitmap = image["data"] as Bitmap;
            if (bitmap != null)
            {
                int bytesPerRow;
                var rows = LayoutBlockReader.ToMonochromeRows(bitmap, out bytesPerRow);
                string hex = Convert.ToHexString(rows);
                if (zpl)
                {
                    Add("^FO" + Margin + "," + y + "^GFA," + rows.Length + "," + rows.Length + "," + bytesPerRow + "," + hex + "^FS");
                }
                else
                {
                    Add("EG " + bytesPerRow + " " + bitmap.Height + " " + Margin + " " + y + " " + hex);
                }
                y += bitmap.Height + LineGap;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The printer takes a label as soon as the link is up.
        /// </summary>
        protected override Task WaitUntilPrinterIsReady(int timeout)
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Class private fields.

        /// <summary>
        /// Left and top margin, in dots.
        /// </summary>
        private const int Margin = 10;

        /// <summary>
        /// Plain text size in dots (ZPL font 0; CPCL font 7 is 24 dots high).
        /// </summary>
        private const int FontHeight = 24;
        private const int FontWidth = 24;
        private const int CpclFont = 7;

        /// <summary>
        /// Space below each line and element, in dots.
        /// </summary>
        private const int LineGap = 6;

        /// <summary>
        /// Byte capacity of QR versions 1 to 20 at error correction level M.
        /// </summary>
        private static readonly int[] QrCapacity = { 14, 26, 42, 62, 84, 106, 122, 152, 180, 213, 251, 287, 331, 362, 412, 450, 504, 560, 624, 666 };

        private bool zpl;
        private MemoryStream body;
        private LayoutBlockReader.FontStyle font;
        private int pageWidth;

        /// <summary>
        /// Top of the next element, in dots.
        /// </summary>
        private int y;

        #endregion

        #region Class private methods.

        private void Add(string command)
        {
            var bytes = Encoding.UTF8.GetBytes(command + (zpl ? "\n" : "\r\n"));
            body.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Field data goes with ^FH, so "^", "~" and the escape character "_" itself are written
        /// as hexadecimal escapes.
        /// </summary>
        private static string EscapeZpl(string data)
        {
            return data.Replace("_", "_5F").Replace("^", "_5E").Replace("~", "_7E");
        }

        /// <summary>
        /// Modules on each side of the smallest QR code (level M) that holds the bytes.
        /// </summary>
        private static int QrModules(int bytes)
        {
            int version = Array.FindIndex(QrCapacity, capacity => capacity >= bytes) + 1;
            return 17 + 4 * (version > 0 ? version : QrCapacity.Length);
        }

        private string ZplBarcode(string type, int height, string printText)
        {
            switch (type)
            {
                case "128": case "CODE128": return "^BCN," + height + "," + printText + ",N,N";
                case "39": case "CODE39": return "^B3N,N," + height + "," + printText + ",N";
                case "93": case "CODE93": return "^BAN," + height + "," + printText + ",N,N";
                case "EAN13": return "^BEN," + height + "," + printText + ",N";
                case "EAN8": return "^B8N," + height + "," + printText + ",N";
                case "UPCA": return "^BUN," + height + "," + printText + ",N,Y";
                case "UPCE": return "^B9N," + height + "," + printText + ",N,Y";
                case "I2OF5": case "ITF": case "I25": return "^B2N," + height + "," + printText + ",N,N";
                case "CODABAR": return "^BKN,N," + height + "," + printText + ",N,A,A";
                default: throw new PrinterException("Barcode type " + type + " is not supported by " + Descriptor);
            }
        }

        private string CpclBarcode(string type)
        {
            switch (type)
            {
                case "128": case "CODE128": return "128";
                case "39": case "CODE39": return "39";
                case "93": case "CODE93": return "93";
                case "EAN13": return "EAN13";
                case "EAN8": return "EAN8";
                case "UPCA": return "UPCA";
                case "UPCE": return "UPCE";
                case "I2OF5": case "ITF": case "I25": return "I2OF5";
                case "CODABAR": return "CODABAR";
                default: throw new PrinterException("Barcode type " + type + " is not supported by " + Descriptor);
            }
        }

        #endregion
    }
}
