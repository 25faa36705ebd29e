/*
 * Renders layouts through PrinterFactoryDroid printers and checks the bytes they produce. The
 * image-file printer's PNG is measured from its header. Bluetooth printers are pointed by an
 * environment variable at a temp device folder, and the per-address files they leave are searched
 * for exact command sequences. Layout and Text build ParsedLayout blocks as dictionaries keyed by
 * "type".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Draravo.LiMA_NG.HardwareAbstraction.Droid;
using Draravo.LiMA_NG.HardwareAbstraction.Printing;
using Xunit;

namespace LiMANG.Tests.HardwareAbstraction.Droid
{
    /// <summary>
    /// Shares a collection with the other Android-host tests, so xUnit runs them one after another
    /// rather than in parallel.
    /// </summary>
    [Collection("Android host")]
    public class DroidPrintingTests
    {
        private static ParsedLayout Layout(params Dictionary<string, object>[] blocks)
        {
            var layout = new ParsedLayout();
            foreach (var block in blocks)
                layout.PushBlock(block);
            return layout;
        }

        private static Dictionary<string, object> Text(string text)
        {
            return new Dictionary<string, object> { { "type", "text" }, { "data", text } };
        }

        private static async Task<byte[]> RenderImage(ParsedLayout layout)
        {
            // The image printer on the Dummy transport keeps its output, and GetPrintedImageStream
            // returns it once Print has completed.
            var printer = new PrinterFactoryDroid().CreatePrinter(PrinterFactory.PrinterType.ImageFilePrinter, PrinterFactory.TransportType.Dummy, new Dictionary<string, object>());
            await printer.Print(layout);
            return printer.GetPrintedImageStream();
        }

        // Width and height from the PNG's IHDR chunk.
        private static (int Width, int Height) PngSize(byte[] png)
        {
            // Fails early when the output does not begin with the PNG signature.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png[0..4]);
            // The 8-byte signature is followed by the IHDR length and type, so width sits
            // big-endian at offsets 16 to 19 and height at 20 to 23. For example, bytes 00 00 01
            // 2C give 300.
            return ((png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19], (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
        }

        // A layout printed to the image printer comes out as a PNG as wide as its longest line
        // and a line high per line; blank lines at the end of the label are left out, and a label
        // with nothing on it is a printer error.
        [Fact]
        public async Task ImageFilePrinterWritesTheLayoutAsPngWithoutTrailingBlankLines()
        {
            var oneLine = PngSize(await RenderImage(Layout(Text("12 cylinders of propane"))));
            // Four lines, of which the last two are empty or only spaces. The longest line is the
            // same text as oneLine's, so the widths agree and only two lines count toward height.
            var label = PngSize(await RenderImage(Layout(Text("Delivery 4711\n12 cylinders of propane\n\n  \n"))));

            Assert.Equal(oneLine.Width, label.Width);
            Assert.Equal(2 * oneLine.Height, label.Height);
            // A text block of only blank lines leaves nothing to print, which must raise
            // PrinterException.
            await Assert.ThrowsAsync<PrinterException>(() => RenderImage(Layout(Text("\n \n"))));
        }

        // A printer on Bluetooth gets the layout in its own language; the stand-in radio keeps
        // what the printer would receive in the device folder.
        [Fact]
        public async Task BluetoothPrintersReceiveTheLayoutInTheirLanguage()
        {
            var deviceFolder = Path.Combine(Path.GetTempPath(), "limang-device-" + Guid.NewGuid().ToString("N"));
            // Cleared again in the finally block so later tests don't write into the deleted
            // folder.
            Environment.SetEnvironmentVariable("LIMANG_DEVICE_DIR", deviceFolder);
            var layout = Layout(
                new Dictionary<string, object> { { "type", "font" }, { "data", "bold" } },
                Text("Delivery 4711\n"),
                new Dictionary<string, object> { { "type", "barcode" }, { "barcodetype", "EAN13" }, { "barcodeheight", "60" }, { "data", "4006381333931" } });

            try
            {
                var factory = new PrinterFactoryDroid();
                await factory.CreatePrinter(PrinterFactory.PrinterType.ToshibaBEP, PrinterFactory.TransportType.BluetoothRFCOMM, new Dictionary<string, object> { { "btaddress", "00:11:22:33:44:55" } }).Print(layout);
                await factory.CreatePrinter(PrinterFactory.PrinterType.ZebraZQ, PrinterFactory.TransportType.BluetoothRFCOMM, new Dictionary<string, object> { { "btaddress", "00:11:22:33:44:66" }, { "printmode", "ZPL" } }).Print(layout);

                // Each address becomes a file name with its colons replaced by dashes, placed
                // under a bluetooth subfolder.
                var escPos = File.ReadAllBytes(Path.Combine(deviceFolder, "bluetooth", "00-11-22-33-44-55.bin"));
                var zpl = File.ReadAllText(Path.Combine(deviceFolder, "bluetooth", "00-11-22-33-44-66.bin"));

                Assert.Equal(new byte[] { 0x1B, (byte)'@' }, escPos[0..2]);
                var escPosText = Encoding.Latin1.GetString(escPos);
                // Both searches match exact runs of bytes, so the font block's commands must come
                // directly before the text, and the barcode's setup directly before its data.
                Assert.Contains("\x1B" + "E\x01" + "\x1B-\x00" + "\x1D!\x00" + "Delivery 4711\n", escPosText);
                Assert.Contains("\x1Dh\x3C" + "\x1Dw\x02" + "\x1DH\x00" + "\x1Dk\x43\x0D" + "4006381333931", escPosText);

                Assert.StartsWith("^XA^CI28^LL", zpl);
                Assert.Contains("^FO10,10^A0N,24,24^FH^FDDelivery 4711^FS", zpl);
                // The barcode field carries the block's height of 60 and its data, 30 dots below
                // the text field's origin.
                Assert.Contains("^FO10,40^BY2^BEN,60,N,N^FH^FD4006381333931^FS", zpl);
                // The label ends with a newline after its closing command.
                Assert.EndsWith("^XZ\n", zpl);
            }
            finally
            {
                Environment.SetEnvironmentVariable("LIMANG_DEVICE_DIR", null);
                Directory.Delete(deviceFolder, true);
            }
        }
    }
}
